using UnityEngine;

/// <summary>
/// A fixed set of bottle instances, made in Awake and handed out inactive-first.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
    public GameObject prefab;
    public int count = 5;

    SelfDisable[] instances;

    void Awake()
    {
        instances = new SelfDisable[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.name = prefab.name + i;
            go.SetActive(false);
            instances[i] = go.GetComponent<SelfDisable>();
        }
    }

    /// <summary>
    /// Activates and returns the first inactive instance; null when all are in use.
    /// </summary>
    public SelfDisable GetNextAvailiableInstance()
    {
        for (int i = 0; i < instances.Length; i++)
        {
            if (!instances[i].gameObject.activeSelf)
            {
                instances[i].gameObject.SetActive(true);
                return instances[i];
            }
        }
        return null;
    }

    public void DisableAll()
    {
        for (int i = 0; i < instances.Length; i++)
        {
            instances[i].gameObject.SetActive(false);
        }
    }
}
