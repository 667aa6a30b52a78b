using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public float speed = 10f;
    public Vector3 direction = new Vector3(0, 1, 0);

    void Update()
    {
        // Turns about direction, in local space.
        transform.Rotate(direction * speed * Time.deltaTime);
    }
}
