/*
 * Base for dialogs. Each subclass supplies a Key, and dismissal goes to a DialogDismissListener
 * that Awake fetches or adds. Dismiss acts only when no dismiss is running, and reports the key to
 * the UIStateManager singleton if one exists.
 */
using UnityEngine;

[RequireComponent(typeof(DialogDismissListener))]

public abstract class Dialog : MonoBehaviour
{

    protected DialogDismissListener dialogDismissListener;

    public abstract string Key();

    public virtual void Awake()
    {
        this.dialogDismissListener = GetComponent<DialogDismissListener>();
        if (this.dialogDismissListener == null)
        {
            this.dialogDismissListener = gameObject.AddComponent<DialogDismissListener>();
        }
    }

  
    /// <summary>
    /// Needs Awake to have run, since the listener is assigned there.
    /// </summary>
    public void SetOnFinished(EventDelegate del)
    {
        this.dialogDismissListener.SetOnFinished(del);
    }


    /// <summary>
    /// 判定dialog是否正在dismiss
    /// </summary>
    public bool IsDismissing()
    {
        return this.dialogDismissListener.IsDismissing();
    }

    ///<summary>
    /// dismiss dialog
    ///</summary>
    public void Dismiss()
    {
        if (!this.dialogDismissListener.IsDismissing())
        {
            // The listener's Update, which hides the dialog after the timeout, only runs while it
            // is enabled.
            this.dialogDismissListener.enabled = true;
            this.dialogDismissListener.Dismiss();

            if (Singleton<UIStateManager>.Instance != null)
            {
                Singleton<UIStateManager>.Instance.DismissDialog(Key());
            }
        }
    }

    public virtual void Init(int panelDepth)
    {
    }
}
