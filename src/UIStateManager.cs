using UnityEngine;
using System.Collections.Generic;

public class UIStateManager : Singleton<UIStateManager>
{
    private const int DIALOG_DEPTH_BASE = 100;
    private const int DIALOG_DEPTH_STEP = 10;

    /// <summary>
    /// The dialogs of the scene, hidden until shown by key.
    /// </summary>
    public Dialog[] dialogs;

    private UIState currentState;
    private UIState enteringState;
    private List<Dialog> shownDialogs = new List<Dialog>();

    public UIState CurrentState
    {
        get { return currentState; }
    }

    public List<Dialog> ShownDialogs
    {
        get { return shownDialogs; }
    }

    /// <summary>
    /// Exits the current state, then enters the next one; the next one is current once it calls
    /// NotifyStateChange.
    /// </summary>
    public void ChangeState(UIState nextState, bool isBack, params System.Object[] objects)
    {
        UIState preState = currentState;
        enteringState = nextState;

        if (preState == null)
        {
            nextState.InternalEnter(null, isBack, null, null, objects);
            return;
        }

        preState.InternalExit(nextState, isBack, null, delegate ()
        {
            nextState.InternalEnter(preState, isBack, null, null, objects);
        }, objects);
    }

    public void NotifyStateChange()
    {
        currentState = enteringState;
    }

    public void DispatchEvent(string eventName, int id)
    {
        if (currentState != null && currentState.Enable)
        {
            currentState.HandleEvent(eventName, id);
        }
    }

    /// <summary>
    /// Shows the dialog with this key above those already shown.
    /// </summary>
    public Dialog ShowDialog(string key)
    {
        for (int i = 0; i < dialogs.Length; i++)
        {
            if (dialogs[i].Key() == key && !shownDialogs.Contains(dialogs[i]))
            {
                GameHelper.SetActive(dialogs[i], true);
                dialogs[i].Init(DIALOG_DEPTH_BASE + shownDialogs.Count * DIALOG_DEPTH_STEP);
                shownDialogs.Add(dialogs[i]);
                return dialogs[i];
            }
        }
        return null;
    }

    public void DismissDialog(string key)
    {
        shownDialogs.RemoveAll(dialog => dialog.Key() == key);
    }
}
