using UnityEngine;

/// <summary>
/// Immediate enter & exit state
/// </summary>
public abstract class UINormalState : UIState
{
    // protected constructor to prevent directly create instance of this class.
    protected UINormalState()
    {

    }

    /// <summary>
    /// Everything completes in the same call, so onFinish runs before this method returns.
    /// </summary>
    public override void InternalEnter(UIState preState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        if (onStart != null)
            onStart();

        Enable = false;

        // Same back-navigation guard as the coroutine state: PreState is not set to a state whose
        // PreState is this one.
        if (preState != null)
        {
            if (preState.PreState != this)
            {
                PreState = preState;
            }
        }

        Enter(preState, isBack, objects);
        UIStateManager.Instance.NotifyStateChange();

        Enable = true;

        if (onFinish != null)
            onFinish();
    }

    public override void InternalExit(UIState nextState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        if (onStart != null)
            onStart();

        // Enable is off only while Exit runs, so it is already true again when the next state
        // enters.
        Enable = false;

        Exit(nextState, isBack, objects);

        Enable = true;

        if (onFinish != null)
            onFinish();
    }
}
