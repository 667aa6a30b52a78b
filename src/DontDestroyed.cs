/*
 * Keeps its object alive across scene loads and destroys it when the application quits.
 */
using UnityEngine;

public class DontDestroyed : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationQuit()
    {
        Destroy(gameObject);
    }
}
