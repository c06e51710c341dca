/*
 * Runs a reward popup with three panels: a newly merged car with its coin prize, an offer to watch
 * a rewarded ad for a speed-up, and a newly unlocked scene. Each Show method activates the object
 * and switches on only its own panel. ShowNewcar spawns the car model from a pool, stores the
 * level, prize and car in fields, and schedules _AutoGetPrize after ten seconds. The get button, a
 * later ShowNewcar and the timer all pay that pending prize, while the double button pays twice
 * after an ad. Ad and prize events are sent through JuLiangUN and ALislsUN along the way.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsPageManager : MonoBehaviour
{
    public GameObject newCarTips;

    public GameObject adTips;

    public GameObject adCar;

    public GameObject newSceneTips;

    public Button closeBtn;

    public Button closeBtn_2;

    public Button getBtn;

    public Button getDoubleBtn;

    public Button adBtn;

    public Text coinTxt;

    public Transform newCarRoot;

    public Text sceneName;

    public Button goBtn;

    public Image sceneImg;

    /// <summary>
    /// Level index of the car on show; prizes are read for _curLevel + 1, and the car is despawned
    /// into carPoolList[_curLevel].
    /// </summary>
    private int _curLevel;

    private Car _car;

    /// <summary>
    /// Coins paid by _AutoGetPrize; 0 for levels 40 and up.
    /// </summary>
    private long _prizeNum;

    /// <summary>
    /// Button variants under adTips, one for the first free speed-up and one for later ad-backed
    /// ones.
    /// </summary>
    private GameObject _firstSpeedUp;

    private GameObject _normalSpeedUp;

    private void Awake()
    {
        closeBtn.onClick.AddListener(_OnCloseBtnClick);
        closeBtn_2.onClick.AddListener(_OnCloseBtnClick_2);
        adBtn.onClick.AddListener(_OnAdBtnClick);
        getBtn.onClick.AddListener(_OnGetBtnClick);
        getDoubleBtn.onClick.AddListener(_OnGetDoubleBtnClick);
        goBtn.onClick.AddListener(_OnGoBtnClick);
        // Both paths must exist under adTips, or Find returns null and .gameObject throws.
        _firstSpeedUp = adTips.transform.Find("btn/first").gameObject;
        _normalSpeedUp = adTips.transform.Find("btn/normal").gameObject;
    }

    public void ShowUnlockNewScene()
    {
        gameObject.SetActive(true);
        newCarTips.SetActive(false);
        adTips.SetActive(false);
        newCarRoot.gameObject.SetActive(false);
        newSceneTips.SetActive(true);
        sceneName.text = Singleton<GetGameSceneCfg>.Instance.GetSceneName(Singleton<GlobaldataManager>.Instance.maxSceneLevel);
        // Expects a Texture2D named after maxSceneLevel under Resources/dituSprite; the sprite
        // covers the whole texture with its pivot at the bottom-left corner.
        Texture2D texture2D = Resources.Load("dituSprite/" + Singleton<GlobaldataManager>.Instance.maxSceneLevel) as Texture2D;
        sceneImg.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), Vector2.zero);
    }

    public void ShowAdTips()
    {
        gameObject.SetActive(true);
        newCarTips.SetActive(false);
        newSceneTips.SetActive(false);
        newCarRoot.gameObject.SetActive(true);
        adTips.SetActive(true);
        // The first speed-up is free, so only the normal, ad-backed variant logs an exposure
        // event.
        if (Singleton<GlobaldataManager>.Instance.isFirstUseSpeedUp)
        {
            _firstSpeedUp.SetActive(true);
            _normalSpeedUp.SetActive(false);
        }
        else
        {
            _normalSpeedUp.SetActive(true);
            _firstSpeedUp.SetActive(false);
            MaiDian(0);
        }
    }

    public void ShowNewcar(int level)
    {
        // A car panel still open means an unclaimed prize: it is paid and its car despawned before
        // the panel is reused, and the pending timer is cancelled.
        if (newCarTips.gameObject.activeInHierarchy)
        {
            _AutoGetPrize();
            Scheduler.Instance.Unschedule(_AutoGetPrize);
        }
        // Only cars whose next level is 8 or more get a popup: level 6 gives 7 and shows nothing,
        // level 7 gives 8 and shows it. Below that, the method only settles any earlier prize.
        if (level + 1 >= 8)
        {
            MaiDian(1);
            // The scale loop has infinite loops: the last call's loop is killed and the scale reset
            // first, so only one runs on the transform.
            getDoubleBtn.transform.DOKill();
            getDoubleBtn.transform.localScale = Vector3.one;
            getDoubleBtn.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            _curLevel = level;
            gameObject.SetActive(true);
            newCarTips.SetActive(true);
            newSceneTips.SetActive(false);
            newCarRoot.gameObject.SetActive(true);
            adTips.SetActive(false);
            adCar.SetActive(false);
            // Levels 40 and up hide the coin text and double button and set the prize to 0; no
            // timer is scheduled, so the player must press get, which also sets the special-car
            // flags for 40 and 41.
            if (level >= 40)
            {
                transform.Find("GetNewCar/Text (2)").gameObject.SetActive(false);
                transform.Find("GetNewCar/coin").gameObject.SetActive(false);
                transform.Find("GetNewCar/getDoubleButton").gameObject.SetActive(false);
                _prizeNum = 0L;
            }
            else
            {
                transform.Find("GetNewCar/Text (2)").gameObject.SetActive(true);
                transform.Find("GetNewCar/coin").gameObject.SetActive(true);
                transform.Find("GetNewCar/getDoubleButton").gameObject.SetActive(true);
                _prizeNum = Singleton<GetComposeCarPrizeCfg>.Instance.GetPrize(level + 1);
                coinTxt.text = ExchangeNumber.GetCoinNum(_prizeNum.ToString());
                // Unless the player claims first, the single prize is paid and the panel closed
                // ten seconds later.
                Scheduler.Instance.RunOnce(_AutoGetPrize, 10f);
            }
            Transform carTransform = MonoSingleton_OnlyGM<MyGameManager>.Instance.pMgr.carPoolList[level].Spawn().transform;
            // GetComponentsInChildren includes the root itself, so the whole model moves to layer
            // 16.
            foreach (Transform child in carTransform.GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = 16;
            }
            carTransform.SetParent(newCarRoot);
            carTransform.localScale = Vector3.one * 80f;
            carTransform.localPosition = new Vector3(0f, 12.9f, 270.4f);
            carTransform.localEulerAngles = new Vector3(0f, -80.652f, 0f);
            // Going from -80.652 to -440.652 is one full turn in 3 seconds; FastBeyond360 is
            // needed so DOTween turns the full 360 degrees instead of taking the shortest path,
            // which would be no turn at all.
            carTransform.DOLocalRotate(new Vector3(0f, -440.652f, 0f), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
            _car = carTransform.GetComponent<Car>();
        }
    }

    private void _OnAdBtnClick()
    {
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
        // The first speed-up skips the internet check and the ad and is granted at once; the flag
        // is cleared so later clicks need an ad.
        if (Singleton<GlobaldataManager>.Instance.isFirstUseSpeedUp)
        {
            gameObject.SetActive(false);
            Singleton<GlobaldataManager>.Instance.isFirstUseSpeedUp = false;
            // Stores the current time plus six minutes as a string; the ad callback below stores
            // the same.
            Singleton<GlobaldataManager>.Instance.lastSpeedUpBeginTime = DateTime.Now.AddMinutes(6.0).ToString();
            MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.OnSpeedUpBtnClick();
            return;
        }
        if (!CheckInternet.isConnetInternet())
        {
            MonoSingleton_OnlyGM<MyGameManager>.Instance.ShowNoNetTips();
            return;
        }
        // Events are sent on click, before the ad result arrives; the speed-up itself is only
        // granted inside the callback.
        JuLiangUN.Instance.SendAdShow("jilishipin", "jiasu_hecheng");
        MaiDian_Click(0);
        MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd(delegate
        {
            gameObject.SetActive(false);
            Singleton<GlobaldataManager>.Instance.lastSpeedUpBeginTime = DateTime.Now.AddMinutes(6.0).ToString();
            MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.OnSpeedUpBtnClick();
        });
    }

    private void _OnCloseBtnClick()
    {
        gameObject.SetActive(false);
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
    }

    private void _OnCloseBtnClick_2()
    {
        gameObject.SetActive(false);
        // Unlike closeBtn, this button also calls mainMgr.ShowPlayer.
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.ShowPlayer();
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
    }

    private void _OnGetBtnClick()
    {
        // Only ordinary cars are reported as a level-up with coin gain; the prize is read again
        // from config for _curLevel + 1, the same value ShowNewcar stored.
        if (_curLevel < 40)
        {
            long prize = Singleton<GetComposeCarPrizeCfg>.Instance.GetPrize(_curLevel + 1);
            JuLiangUN.Instance.SendLevelUp(prize.ToString(), _curLevel - 1, _curLevel, "normal");
            JuLiangUN.Instance.SendGetCoins("coin", "hechengxinche_putong", prize.ToString());
        }
        // Pays _prizeNum, which is 0 for special cars, despawns the car and closes; unscheduling
        // right after keeps the ten-second timer from paying a second time.
        _AutoGetPrize();
        Scheduler.Instance.Unschedule(_AutoGetPrize);
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
        // Special cars also confirm through dlMgr and set their flag: 40 sets isGetSpecialCar_1,
        // 41 sets isGetSpecialCar_2, and higher levels set neither.
        if (_curLevel >= 40)
        {
            MonoSingleton_OnlyGM<MyGameManager>.Instance.dlMgr.OnTipsConfirmBtnClick();
            if (_curLevel == 40)
            {
                Singleton<GlobaldataManager>.Instance.isGetSpecialCar_1 = true;
            }
            else if (_curLevel == 41)
            {
                Singleton<GlobaldataManager>.Instance.isGetSpecialCar_2 = true;
            }
        }
    }

    private void _OnGetDoubleBtnClick()
    {
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
        // Without internet the method returns before unscheduling, so the ten-second auto-prize
        // still pays the single prize.
        if (!CheckInternet.isConnetInternet())
        {
            MonoSingleton_OnlyGM<MyGameManager>.Instance.ShowNoNetTips();
            return;
        }
        // Example: a config prize of 500 gives doublePrize 1000, which is logged now and credited
        // in the ad callback.
        long doublePrize = 2 * Singleton<GetComposeCarPrizeCfg>.Instance.GetPrize(_curLevel + 1);
        JuLiangUN.Instance.SendLevelUp(doublePrize.ToString(), _curLevel - 1, _curLevel, "double");
        JuLiangUN.Instance.SendGetCoins("coin", "hechengxinche_shuangbei", doublePrize.ToString());
        JuLiangUN.Instance.SendAdShow("jilishipin", "hechengxinche");
        MaiDian_Click(1);
        // The 10-second auto-prize is unscheduled before the ad, so it cannot pay the single prize
        // and despawn the car while the video runs or after the doubled prize.
        Scheduler.Instance.Unschedule(_AutoGetPrize);
        MonoSingleton_OnlyGM<AdvertManager>.Instance.CreateRewardAd(delegate
        {
            Singleton<GlobaldataManager>.Instance.AddCoin((ulong)doublePrize);
            MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.SetCoinText();
            // The car is despawned into the pool list of the PlatformManager on gMgr.BgModel,
            // indexed by _curLevel.
            MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.BgModel.GetComponent<PlatformManager>().carPoolList[_curLevel].Despawn(_car);
            this.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Shared by the ten-second timer, the get button and ShowNewcar; the long prize is cast to
    /// ulong for AddCoin.
    /// </summary>
    private void _AutoGetPrize()
    {
        Singleton<GlobaldataManager>.Instance.AddCoin((ulong)_prizeNum);
        MonoSingleton_OnlyGM<MyGameManager>.Instance.gMgr.SetCoinText();
        MonoSingleton_OnlyGM<MyGameManager>.Instance.pMgr.carPoolList[_curLevel].Despawn(_car);
        gameObject.SetActive(false);
    }

    private void _OnGoBtnClick()
    {
        gameObject.SetActive(false);
        // Switches the current scene to the highest unlocked one, then redraws the background and
        // shows the player.
        Singleton<GlobaldataManager>.Instance.sceneLevel = Singleton<GlobaldataManager>.Instance.maxSceneLevel;
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.SetBg();
        MonoSingleton_OnlyGM<MyGameManager>.Instance.mainMgr.ShowPlayer();
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click);
        }
    }

    /// <summary>
    /// Logs an ad exposure: index 0 tags it as speed and any other value as unlock, with the same
    /// player stats in both.
    /// </summary>
    private void MaiDian(int index)
    {
        if (index == 0)
        {
            ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "speed", "exposure", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        }
        else
        {
            ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "unlock", "exposure", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        }
    }

    /// <summary>
    /// Same payload as MaiDian, reported as a click event instead of an exposure.
    /// </summary>
    private void MaiDian_Click(int index)
    {
        if (index == 0)
        {
            ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "speed", "click", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        }
        else
        {
            ALislsUN.Instance.SendAdLogInfo("chuanshanjia", "video", "unlock", "click", Singleton<GlobaldataManager>.Instance.firstLoginDay, Singleton<GlobaldataManager>.Instance.currentTimeStamp, Singleton<GlobaldataManager>.Instance.playerGameCount.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.level.ToString(), Singleton<GlobaldataManager>.Instance.carLevelIndex.ToString(), Singleton<GlobaldataManager>.Instance.coinNum, Singleton<GlobaldataManager>.Instance.starNum.ToString());
        }
    }
}
