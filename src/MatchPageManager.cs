/*
 * Animates looping dots and fills a bar over a random time, then clears scheduled callbacks and
 * loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MatchPageManager : MonoBehaviour
{
    public Text tipsText;
    public Text dotText;
    public Image fillBar;

    private int _loadTime;

    // Start is called before the first frame update
    void Start()
    {
        dotText.DOText("...",1f,true).SetLoops(-1);
        fillBar.fillAmount = 0;
        // Integer Random.Range excludes its maximum, so the wait is 1 to 4 seconds.
        _loadTime = Random.Range(1,5);
        tipsText.text = "预计用时:"+_loadTime+"s";

        fillBar.DOFillAmount(1, _loadTime).onComplete = delegate()
        {
            Scheduler.Instance.UnscheduleAll();
            SceneManager.LoadScene("Game");
        };


    }

}
