/*
 * UI state whose enter and exit run as coroutines hosted on the UIEventManager singleton, so they
 * finish on later frames rather than inside the call. Enter calls the subclass hook and notifies
 * the state manager, then waits one frame. Exit calls PreExit, waits animTime seconds, then calls
 * Exit. Enable stays false throughout, and onFinish fires only at the end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public abstract class UICoroutineState : UIState
{

    protected UICoroutineState()
    {

    }

    public override void InternalEnter(UIState preState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        // The call returns before onFinish runs; the coroutine stops if the UIEventManager object
        // is destroyed or deactivated.
        UIEventManager.Instance.StartCoroutine(EnterCoroutine(preState, isBack, onStart, onFinish, objects));
    }

    IEnumerator EnterCoroutine(UIState preState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        if (onStart != null)
            onStart();

        Enable = false;

        if (preState != null)
        {
            // When preState already points back to this state, it is not recorded, so the two
            // states do not become each other's predecessor.
            if (preState.PreState != this)
            {
                PreState = preState;
            }
        }

        Debug.Log("===== state enter " + this);

        Enter(preState, isBack, objects);
        UIStateManager.Instance.NotifyStateChange();

        yield return null;

        Enable = true;

        if (onFinish != null)
            onFinish();
    }

    public override void InternalExit(UIState nextState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        UIEventManager.Instance.StartCoroutine(ExitCoroutine(nextState, isBack, onStart, onFinish, objects));
    }

    IEnumerator ExitCoroutine(UIState nextState, bool isBack, System.Action onStart, System.Action onFinish, params System.Object[] objects)
    {
        if (onStart != null)
            onStart();

        Enable = false;

        Debug.Log("===== state exit " + this);

        PreExit(nextState, isBack, objects);

        // Gives the exit animation animTime seconds between PreExit and Exit.
        yield return new WaitForSeconds(animTime);

        Exit(nextState, isBack, objects);

        Enable = true;

        if (onFinish != null)
            onFinish();
    }
}
