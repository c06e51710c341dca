using System;
using ByteDance.Union;
using UnityEngine;

/// <summary>
/// Called once a rewarded video has been watched to the end, with what the ad SDK reported: the
/// reward verified, its amount and its name.
/// </summary>
public delegate void RewardCallBack(bool rewardVerify, int rewardAmount, string rewardName);

/// <summary>
/// Shows rewarded videos through the ByteDance.Union SDK. The reward callback runs after the video
/// closes and only when the SDK verified the reward; without a connection nothing is shown and
/// nothing is granted. It keeps the ad data the analytics last sent (JuLiangUN.SendAdShow,
/// ALislsUN.SendAdLogInfo) and reports the video's show and end with it. The scene must hold one.
/// </summary>
public class AdvertManager : MonoSingleton_OnlyGM<AdvertManager>
{
    /// <summary>
    /// The rewarded-video slot of the app on the ad platform.
    /// </summary>
    public string rewardCodeId;

    private string _adType;
    private string _adPositionType;
    private string _adPosition;
    private string _aliAdType;
    private string _aliAdLocation;

    /// <param name="pauseGame">stop game time while the video plays (a match running behind it)</param>
    /// <param name="rewardAmount">the reward amount the request carries, handed back to callBack</param>
    public void CreateRewardAd(RewardCallBack callBack, bool pauseGame = false, int rewardAmount = 1)
    {
        ShowRewardAd(callBack, null, pauseGame, rewardAmount);
    }

    /// <param name="closeCallBack">called with true when the video is closed before its end, so no reward is given</param>
    public void CreateRewardAd(RewardCallBack callBack, Action<bool> closeCallBack, bool pauseGame)
    {
        ShowRewardAd(callBack, closeCallBack, pauseGame, 1);
    }

    /// <summary>
    /// Keeps the JuLiang ad data sent with an ad's show request.
    /// </summary>
    public void SetData(string adType, string adPositionType, string adPosition)
    {
        _adType = adType;
        _adPositionType = adPositionType;
        _adPosition = adPosition;
    }

    /// <summary>
    /// Keeps the ALi ad type and location sent with an ad's log.
    /// </summary>
    public void SetALiData(string adType, string adLocation)
    {
        _aliAdType = adType;
        _aliAdLocation = adLocation;
    }

    private void ShowRewardAd(RewardCallBack callBack, Action<bool> closeCallBack, bool pauseGame, int rewardAmount)
    {
        if (!CheckInternet.isConnetInternet())
        {
            Debug.Log("AdvertManager: no connection, no video");
            if (ShowTips.Instance != null)
            {
                ShowTips.Instance.Show("广告加载中...");
            }
            return;
        }
        RewardVideoAd.Show(rewardCodeId, new RewardListener(this, callBack, closeCallBack, pauseGame), _adPosition, rewardAmount);
    }

    private void SendAdLog(string state)
    {
        GlobaldataManager data = Singleton<GlobaldataManager>.Instance;
        ALislsUN.Instance.SendAdExLogInfo("chuanshanjia", _aliAdType, _aliAdLocation, state, data.firstLoginDay, data.currentTimeStamp, data.playerGameCount.ToString(), data.level.ToString(), data.level.ToString(), data.carLevelIndex.ToString(), data.coinNum, data.starNum.ToString());
    }

    private void OnShow()
    {
        JuLiangUN.Instance.SendAdShowSucess(_adType, _adPositionType, _adPosition);
        SendAdLog("show");
    }

    /// <summary>
    /// The ad is over: its end is reported and the data kept for it is dropped, so the next ad
    /// is not reported under this one's place.
    /// </summary>
    private void OnEnd(bool rewarded)
    {
        string result = rewarded ? "success" : "fail";
        JuLiangUN.Instance.SendAdEnd(_adType, _adPositionType, _adPosition, result);
        SendAdLog(result);
        SetData(null, null, null);
        SetALiData(null, null);
    }

    private sealed class RewardListener : IRewardVideoAdListener
    {
        private readonly AdvertManager _manager;
        private readonly RewardCallBack _callBack;
        private readonly Action<bool> _closeCallBack;
        private readonly bool _pauseGame;
        private float _timeScale;
        private bool _verified;
        private int _amount;
        private string _name;

        public RewardListener(AdvertManager manager, RewardCallBack callBack, Action<bool> closeCallBack, bool pauseGame)
        {
            _manager = manager;
            _callBack = callBack;
            _closeCallBack = closeCallBack;
            _pauseGame = pauseGame;
        }

        public void OnAdShow()
        {
            if (_pauseGame)
            {
                _timeScale = Time.timeScale;
                Time.timeScale = 0f;
            }
            _manager.OnShow();
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            _verified = rewardVerify;
            _amount = rewardAmount;
            _name = rewardName;
        }

        /// <summary>
        /// Game time runs again before the caller hears of the result.
        /// </summary>
        public void OnAdClose()
        {
            if (_pauseGame)
            {
                Time.timeScale = _timeScale;
            }
            _manager.OnEnd(_verified);
            if (_verified)
            {
                if (_callBack != null)
                {
                    _callBack(_verified, _amount, _name);
                }
            }
            else if (_closeCallBack != null)
            {
                _closeCallBack(true);
            }
        }
    }
}
