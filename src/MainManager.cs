/*
 * Runs the main lobby screen. Awake wires each menu button to open another panel through
 * MyGameManager and hide the showcased car, and wires the start button to go either to the
 * first-play scene or to the match page. Start fills the coin, star and best-distance labels,
 * restores the saved name, and loads a background for the current scene level. Most state lives in
 * GlobaldataManager: this code reads it for labels and analytics, and writes to it only the player
 * name and the game mode.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MainManager : MonoBehaviour
{
    public RawImage Bg; 

    public Button dailyLoginBtn;
    public Button garageBtn;
    public Button levelChooseBtn;
    public Button settingBtn;

    public InputField userNameInput;
    public Text coinTxt;
    public Text starTxt;
    public Text maxLengthTxt;

    public Car player;
    public Transform startBtn;
    public Button startBtn_2; 

    public GameObject guide;
    public GameObject notGuideThing;

    void Awake()
    {
 
        // Name edits are committed only when editing ends, through Input_End.
        userNameInput.onEndEdit.AddListener(Input_End   );
        dailyLoginBtn.onClick.AddListener(delegate()
        {
            MyGameManager.Instance.dlMgr.Show();
            ShowPlayer(false);
            if (Singleton<GlobaldataManager>.Instance.isPlaySound)
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
            }
        });
        garageBtn.onClick.AddListener(delegate () 
        {
            MyGameManager.Instance.gMgr.Show();
            // The garage is the only menu here that also hides this lobby panel; the other menus
            // open over it.
            Hide();
            ShowPlayer(false);
            if (Singleton<GlobaldataManager>.Instance.isPlaySound)
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
            }
        });
        levelChooseBtn.onClick.AddListener(delegate ()
        {
            MyGameManager.Instance.lMgr.Show();
            ShowPlayer(false);
            if (Singleton<GlobaldataManager>.Instance.isPlaySound)
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
            }
        });
        settingBtn.onClick.AddListener(delegate ()
        {
            MyGameManager.Instance.sMgr.Show();
            ShowPlayer(false);
            if (Singleton<GlobaldataManager>.Instance.isPlaySound)
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
            }
        });
        startBtn.GetComponent<Button>().onClick.AddListener(delegate () 
        {
            if (Singleton<GlobaldataManager>.Instance.isPlaySound)
            {
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
            }
            // New players go straight to the GameFirst scene. Everyone else gets the wujin mode
            // and the match page is activated, and its Start loads the Game scene once its fill
            // bar completes.
            if (Singleton<GlobaldataManager>.Instance.isNewPlayer)
            {
                // Clears every scheduled callback before the scene changes. LoadScene takes effect
                // on the next frame, so the calls after it in this handler still run.
                Scheduler.Instance.UnscheduleAll();
                SceneManager.LoadScene("GameFirst");
                //广场焕新，带入引导行为数据包
                ALislsUN.Instance.SendGuideInfo("1", Singleton<GlobaldataManager>.Instance.firstLoginDay , Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(),Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),Singleton<GlobaldataManager>.Instance.coinNum,Singleton<GlobaldataManager>.Instance.starNum.ToString());
            }
            else
            {
                Singleton<GlobaldataManager>.Instance.gameMode = GameMode.wujin;
                MyGameManager.Instance.mpMgr.gameObject.SetActive(true);
            }
            
            // Sent for both branches, with the scene name looked up from sceneLevel.
            JuLiangUN.Instance.SendStartPlay( Singleton<GetGameSceneCfg>.Instance.GetSceneName(Singleton<GlobaldataManager>.Instance.sceneLevel),Singleton<GlobaldataManager>.Instance.sceneLevel.ToString(), "chiji");
            
            MaiDian_Fight("1");
        });
        // New players see only the guide objects, and everyone else sees only the normal lobby
        // objects; the two are always set opposite.
        if (Singleton<GlobaldataManager>.Instance.isNewPlayer)
        {
            guide.SetActive(true);
            notGuideThing.SetActive(false);
        }
        else
        {
            guide.SetActive(false); 
            notGuideThing.SetActive(true);
        }
    }

    public void Show() {
        gameObject.SetActive(true);
        // Showing the panel also reactivates the car and restarts its first animation.
        ShowPlayer(true);
        
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowPlayer(bool b = true)
    {
        // Animation 0 is replayed only when the car is shown; hiding the car just deactivates it.
        player.gameObject.SetActive(b);
        if (b)
        {
            player.PlayAnimation(0);
        }
    }

    void Start()
    {
        SetCoinTxt();
        starTxt.text = Singleton<GlobaldataManager>.Instance.starNum.ToString();
        maxLengthTxt.text = "历史最长：" + Singleton<GlobaldataManager>.Instance.maxLength + "米";
        if (Singleton<GlobaldataManager>.Instance.playerName!=null)
        {
            userNameInput.text = Singleton<GlobaldataManager>.Instance.playerName;
        }

        // Pulses the start button forever. Each 0.3 s leg scales it between its starting size and
        // 1.2, and Yoyo reverses every other loop.
        startBtn.DOScale(Vector3.one * 1.2f, 0.3f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
        SetBg();
    }

    private void OnEnable()
    {
        
    }

    public void SetBg()
    {
        // Loads a texture named after the scene level from Resources; for example, sceneLevel 2
        // loads BGTexture/2. A missing asset, or one that is not a texture, leaves the background
        // null.
        Bg.texture = Resources.Load("BGTexture/"+Singleton<GlobaldataManager>.Instance.sceneLevel.ToString()) as Texture;
    }

    public void SetCoinTxt()
    {
        coinTxt.text = Singleton<GlobaldataManager>.Instance.GetCoinNum();
    }

    public void Input_End(string arg0)
    {
        userNameInput.contentType = InputField.ContentType.Standard;
        Debug.Log(userNameInput.text);
        if (userNameInput.text.Length>6)
        {
            // Keeps at most six characters, so abcdefgh becomes abcdef. The log above prints the
            // text before this cut, and both name stores get the trimmed value.
            userNameInput.text = userNameInput.text.Substring(0, 6);
        }
        MyGameManager.Instance.userName = userNameInput.text;
        Singleton<GlobaldataManager>.Instance.playerName = userNameInput.text;
    }

    public void ShowTipsPoints(Transform t,bool isShow)
    {
        t.Find("tipsPoint").gameObject.SetActive(isShow);
    }
    
    private void MaiDian_Fight(string fightType){
        // The enter event sends three empty fields, followed by the same global progress fields as
        // the guide report.
        ALislsUN.Instance.SendFightInfo(fightType,"enter", "", "","", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(),Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(),Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(),Singleton<GlobaldataManager>.Instance.coinNum,Singleton<GlobaldataManager>.Instance.starNum.ToString());
    }
    
}
