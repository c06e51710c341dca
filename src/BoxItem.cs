/*
 * Drives one chest slot in the UI. SetBoxInfo switches between the filled and empty views and sets
 * the sprite and name. ShowCountDown picks the button label from the remaining time, read from the
 * game manager's popup, and from the global box count. While time remains it starts CountDown on
 * the shared Scheduler, which lowers a local copy of that time and refreshes the label until it
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class BoxItem : MonoBehaviour {
    public GameObject hasBox;
    public GameObject noBox;
    public Button openBtn;
    public Text btnText;
    public Text numText;
    public Text boxNameText;
    public Image boxImg;
    public int boxLevel = 0;
    /// <summary>
    /// Local copy of the remaining time, set by ShowCountDown and lowered by one on each CountDown
    /// tick.
    /// </summary>
    private int _restTime = 0;

    // Use this for initialization
    void Start () {
		
	}

    public void SetNumText(int num)
    {
        numText.text = num.ToString();
    }

    public void SetTimeText(string s)
    {
        btnText.text = s;
    }

    public void SetBoxInfo(int index)
    {
        // Only indices -1 to 3 are handled, and any other value leaves the views, name and sprite
        // as they were; -1 shows the empty view and uses sprite slot 3.
        switch (index)
        {
            case -1:
                hasBox.SetActive(false);
                noBox.SetActive(true);
                boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[3];
                break;
            case 0:
                hasBox.SetActive(true);
                noBox.SetActive(false);
                boxNameText.text = "普通宝箱";
                boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[index];
                break;
            case 1:
                hasBox.SetActive(true);
                noBox.SetActive(false);
                boxNameText.text = "高级宝箱";
                boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[index];
                break;
            case 2:
                hasBox.SetActive(true);
                noBox.SetActive(false);
                boxNameText.text = "超级宝箱";
                boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[index];
                break;
            case 3:
                hasBox.SetActive(true);
                noBox.SetActive(false);
                boxNameText.text = "传奇宝箱";
                boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[index];
                break;
        }
    }

    public void ShowCountDown()
    {
        _restTime = MonoSingleton_OnlyGM<NewGameManager>.Instance.bPopup.GetRestTime();
        if (_restTime <= 0 && Singleton<GlobaldataManager>.Instance.boxNum == 0)
        {
            btnText.text = "没有宝箱";
        }
        else if (_restTime <= 0 && Singleton<GlobaldataManager>.Instance.boxNum > 0)
        {
            btnText.text = "立即开启";
            MonoSingleton_OnlyGM<MainPage>.Instance.redPoints[2].SetActive(true);
        }
        else
        {
            SetTimeText(ExchangeNumber.ChangeTimeFormat(_restTime));
            // Unscheduling first keeps repeated ShowCountDown calls from registering CountDown a
            // second time.
            MonoSingleton<Scheduler>.Instance.Unschedule(CountDown);
            MonoSingleton<Scheduler>.Instance.Run(CountDown, 0f, 1f, false);
        }
    }

    public void CountDown()
    {
        // Starting at 2, the first tick shows 1, the second shows 0 and the third unschedules; the
        // label is not switched to the open-now text here.
        if (_restTime <= 0)
        {
            MonoSingleton<Scheduler>.Instance.Unschedule(CountDown);
            return;
        }
        else
        {
            _restTime--;
            SetTimeText(ExchangeNumber.ChangeTimeFormat(_restTime));
        }
    }
}
