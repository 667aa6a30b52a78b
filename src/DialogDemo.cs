/*
 * A minimal dialog whose close button is registered with id 10001 and dismisses the dialog when
 * clicked.
 */
using UnityEngine;

public class DialogDemo : Dialog, OnButtonClickListener
{
    public UIButton buttonClose;

    public static string DialogName = "DialogDemo";

    public override string Key()
    {
        return DialogName; 
    }

    public override void Awake()
    {
        // The base Awake must run first so that the dismiss listener exists before any click calls
        // Dismiss.
        base.Awake();
        GameHelper.InitButtonClickListener(buttonClose, 10001, this);
    }

    public override void Init(int panelDepth)
    {
        base.Init(panelDepth);
    }

    public void OnButtonClick(string buttonName, int buttonId)
    {
        switch (buttonId)
        {
            case 10001:
                Dismiss();
                break;
            // Clicks with any other id are ignored.
            default:
                break;
        }
    }
}
