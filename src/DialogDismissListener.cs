/*
 * Plays the child animations forward when enabled and in reverse on Dismiss, then, after 0.19
 * seconds of real time, deactivates the object and runs the finished callbacks. Enabling clears
 * the dismiss flag, so a dialog that is shown again can be dismissed again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogDismissListener : MonoBehaviour
{
    private const float DIALOG_DISMISS_DURATION = 0.19f;

    private List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool dismiss;
    private float startTime;

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(this.onFinished, del);
    }

    void OnEnable()
    {
        this.dismiss = false;
        /// animation
        Animation[] anims = gameObject.transform.GetComponentsInChildren<Animation>();
        for (int i = 0; i < anims.Length; i++)
        {
            foreach (AnimationState state in anims[i])
            {
                state.speed = 1;
                state.time = 0;
            }
            anims[i].Play();
        }
    }

    /// <summary>
    /// 判定dialog是否正在dismiss
    /// </summary>
    public bool IsDismissing()
    {
        return dismiss; 
    }

    ///<summary>
    /// dismiss dialog
    ///</summary>
    public void  Dismiss()
    {
        
        if (dismiss)
        {
            return; 
        }
        dismiss = true;
        
        // Real time keeps the countdown independent of Time.timeScale.
        startTime = Time.realtimeSinceStartup;
        
        /// animation
        Animation[] anims = gameObject.transform.GetComponentsInChildren<Animation>();
        for (int i = 0; i < anims.Length; i++)
        {
            foreach (AnimationState state in anims[i])
            {
                state.speed = -1;
                // Starting at the clip's end with speed -1 plays each state backward, undoing the
                // opening animation.
                state.time = state.length;
            }
            anims[i].Play();
        }
    }

    void Update()
    {
        if (!dismiss)
        {
            return;
        }

        // For example, a dismiss started at 10.0 hides the object on the first frame after 10.19.
        if (Time.realtimeSinceStartup - startTime > DIALOG_DISMISS_DURATION)        
        {
            GameHelper.SetActive(gameObject, false);
            EventDelegate.Execute(this.onFinished);
        }

        
    }
}
