/*
 * Both buttons hide this panel, and confirming also asks Global to show the end screen.
 */
using UnityEngine;

public class QuitUI : MonoBehaviour {

	public void CloseBtnClick () {
        this.gameObject.SetActive(false);
	}
	
	public void ConfirmBtnClick()
    {
        this.gameObject.SetActive(false);
        MonoSingleton_OnlyGM<Global>.instance.ShowEnd(false, 0f, -1);
    }
}
