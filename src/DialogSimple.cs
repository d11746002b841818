using UnityEngine;
using SYVORIX.UIFrame;

/// <summary>
/// Minimal dialog opened by ScreenSimple's Popup Dialog button.
/// </summary>
public class DialogSimple : AY_DialogView {

    public void OnCloseBtnClick()
    {
        Close(0); // btn_Close calls this: the dialog closes
    }
}
