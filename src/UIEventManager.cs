/*
 * Singleton that broadcasts a named UI event with an integer id. The event goes first to every
 * registered listener, then to the UIStateManager instance if one exists.
 */
using UnityEngine;

public class UIEventManager : Singleton<UIEventManager>
{
    public delegate void XEventListener(string name, int id);

    event XEventListener xEventListeners;

    protected override void Awake()
    {
        base.Awake();
    }

    public void RegisterListener(XEventListener action)
    {
        xEventListeners += action;
    }

    public void UnRegisterListener(XEventListener action)
    {
        xEventListeners -= action;
    }

    public void HandleEvent(string eventName, int id)
    {
        // With no listeners registered the invocation is skipped, but dispatch to the state
        // manager still happens.
        if (xEventListeners != null)
        {
            xEventListeners(eventName, id);
        }

        if (UIStateManager.Instance != null)
        {
            UIStateManager.Instance.DispatchEvent(eventName, id);
        }
    }

}
