/*
 * Popup whose confirm button runs a merge through the linked ComposeUI.
 */
using UnityEngine;

public class HeChengTipsUI : PopupManager {
    public ComposeUI ComposeUI;
    public void ComposeClick()
    {
        ComposeUI.Compose(false);
    }
}
