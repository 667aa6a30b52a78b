using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour
  where T : Singleton<T>
{
    private static Singleton<T> _instance;

    protected Singleton() { }

    public static T Instance
    {
        get { return (T)_instance; }
    }

    public static bool Exist { get; private set; }

    protected virtual void Awake()
    {
        // The first instance to wake becomes Instance; later ones destroy their whole GameObject.
        if (_instance == null)
        {
            _instance = this;
            Exist = true;
        }
        else if (_instance != this)
        {
            Debug.LogWarning("There is already an instance created :" + _instance.name);
            Destroy(gameObject);
            return;
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the registered instance clears Instance, so destroying a duplicate leaves the
        // original in place.
        if (_instance == this)
        {
            _instance = null;
            Exist = false;
        }
    }
}
