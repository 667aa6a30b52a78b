/*
 * Relays a click to the assigned listener with the object's name and buttonId, only while a
 * UIButton on the same object exists and is enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonClickListener : MonoBehaviour
{
    public OnButtonClickListener buttonClickListener;

    private UIButton button;

    /// <summary>
    /// Stays -1 unless set, and is passed to the listener unchanged.
    /// </summary>
    public int buttonId = -1;

    private void Awake()
    {
        this.button = base.GetComponent<UIButton>();
    }

    private void OnClick()
    {
        if (this.button == null || !this.button.enabled)
        {
            return;
        }

        if (this.buttonClickListener != null)
        {
            this.buttonClickListener.OnButtonClick(base.gameObject.name, this.buttonId);
        }
    }
}
