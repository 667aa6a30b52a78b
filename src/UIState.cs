using UnityEngine;

/// <summary>
/// A screen state entered and left through UIStateManager. Enable is false while a change is in
/// progress; events reach HandleEvent only while it is true.
/// </summary>
public abstract class UIState
{
    public UIState PreState;
    public bool Enable;
    /// <summary>
    /// Seconds between PreExit and Exit for a UICoroutineState.
    /// </summary>
    public float animTime;

    public abstract void InternalEnter(UIState preState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects);

    public abstract void InternalExit(UIState nextState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects);

    public abstract void Enter(UIState preState, bool isBack, params System.Object[] objects);

    public abstract void Exit(UIState nextState, bool isBack, params System.Object[] objects);

    /// <summary>
    /// Starts the exit animation; nothing to do for a state without one.
    /// </summary>
    public virtual void PreExit(UIState nextState, bool isBack, params System.Object[] objects)
    {
    }

    /// <summary>
    /// Receives the events dispatched while this state is current and enabled.
    /// </summary>
    public virtual void HandleEvent(string eventName, int id)
    {
    }
}
