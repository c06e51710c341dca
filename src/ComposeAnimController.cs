/*
 * Drives steps of the compose animation on ComposeUI. Show starts the current car's shaking and
 * hides the compose effect. ShowResult stops the compose animation, shows the result and plays the
 * success sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComposeAnimController : MonoBehaviour {
    private Animator animator;
    public  ComposeUI composeUI;

    void Start () {
        animator = GetComponent<Animator>();
	}

    public void ShowCurCarZhendong()
    {
        
    }
    public void Show()
    {
        composeUI.CurCarAnimator.SetBool("ZhenDong",true);
        composeUI.HeChengEffectObj.SetActive(false);
    }

    public void ShowResult()
    {
        composeUI.HeChengAnimator.SetBool("hecheng", false);
        composeUI.ComposeResult();
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.ComposePropsSuccess);

    }
}
