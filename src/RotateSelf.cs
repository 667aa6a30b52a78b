using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public float speed = 10f;
    public Vector3 direction = new Vector3(0, 1, 0);

    void Update()
    {
        // Always turns about world up; the direction field has no effect here.
        transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
