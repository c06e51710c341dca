/*
 * Shows a change in a sword value. The new total is written at once, while a signed difference
 * counts up from zero over half a second. The animator's End flag is raised when the count
 * finishes.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.UI;

public class SwordShower : MonoBehaviour {
    public JumpingNumberTextComponent JumpController;
    public Animator animator;

    public int FromNum;
    public int ToNum;

    public Text ChangeText;
    public Text SwordText;

    public void ShowSwordChange(int From, int to) {
        // Cancelling the pending ChangeEnd lets a new change replace one that is still running.
        CancelInvoke("ChangeEnd");
        gameObject.SetActive(false);
        SwordText.text = to.ToString();

        int Distance = to - From;
        string sign = Distance >= 0 ? "+" : "-";
        ChangeText.color = Distance >= 0 ? Color.green : new Color(255f / 255, 0, 14f / 255);
        
        DOGetter<int> fromZero = new DOGetter<int>(() => { return 0; });
        // Counts from 0 to the absolute difference: going from 120 to 80 counts 0 up to 40, shown
        // as "-40".
        DOTween.To(fromZero, value =>
        {
            ChangeText.text = sign + Utility.GetNumString(value);
        }, Distance > 0 ? to - From : From - to, 0.5f);

        gameObject.SetActive(true);
        Invoke("ChangeEnd", 0.5f);
    }

    public void ShowChange() {
        JumpController.Change(0, ToNum - FromNum>0 ? ToNum - FromNum : FromNum - ToNum);
    }

    public void ChangeEnd() {
        animator.SetBool("End", true);
    }
    public void Close() {
        animator.SetBool("End", false);
        gameObject.SetActive(false);
    }
}
