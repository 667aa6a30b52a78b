using UnityEngine;

/// <summary>
/// On the bottle: reports its collisions to GameScene, and goes back to the pool once it has
/// fallen out of sight.
/// </summary>
public class SelfDisable : MonoBehaviour
{
    private const float DISABLE_Y = -20;

    void Update()
    {
        if (transform.position.y < DISABLE_Y)
        {
            gameObject.SetActive(false);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameScene.Instance.CollisionWithPlane(collision.collider);
    }
}
