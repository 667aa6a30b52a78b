using UnityEngine;

public class GameHelper
{
    // Both overloads do nothing for a missing object.
    public static void SetActive(GameObject go, bool active)
    {
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public static void SetActive(Component component, bool active)
    {
        if (component != null)
        {
            component.gameObject.SetActive(active);
        }
    }

    public static void InitButtonClickListener(GameObject go, int buttonId, OnButtonClickListener listener)
    {
        if (go == null)
        {
            return;
        }

        ButtonClickListener clickListener = go.GetComponent<ButtonClickListener>();
        if (clickListener == null)
        {
            clickListener = go.AddComponent<ButtonClickListener>();
        }
        clickListener.buttonId = buttonId;
        clickListener.buttonClickListener = listener;
    }

    public static void InitButtonClickListener(Component component, int buttonId, OnButtonClickListener listener)
    {
        if (component != null)
        {
            InitButtonClickListener(component.gameObject, buttonId, listener);
        }
    }

    /// <summary>
    /// Places go at from, then moves it to to through iTween; onComplete is sent to go at the end.
    /// </summary>
    public static void MoveToPosition(GameObject go, Vector3 from, Vector3 to, iTween.EaseType easeType, float delay, float time, string onComplete)
    {
        go.transform.position = from;
        iTween.MoveTo(go, iTween.Hash("position", to, "easetype", easeType, "delay", delay, "time", time, "oncomplete", onComplete));
    }
}
