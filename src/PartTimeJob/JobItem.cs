/*
 * Drives one timed job slot of the job panel, chosen by index. Slots 0 and 1 pay coins once their
 * time is up. Slots 2 and up accrue coins per second and a brick per hour up to a cap, and can be
 * collected early. The start time, the profit rate locked in at start and a doubling record live
 * in JobTimeDataManager's per-slot tables, and SetInitTime rebuilds the slot from them. The button
 * cycles through begin, waiting and collect; collecting hands a callback to the shared popup,
 * whose multiplier scales the payout before the job restarts, and an active 12-hour doubling from
 * SetDoubleGet doubles it too.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PartTimeJob
{
    public class JobItem : MonoBehaviour
    {
        public Image jobIcon;
        public Text jobName;
        public Text prizeCoinNum;
        public GameObject brick;
        public Text prizeBrickNum;
        public Button getBtn;
        public Text progressText;
        public Image progressImg;
        public GameObject doubleGetTips;
        public Text restDoubleGetTime;
        public JobItemBtnState btnState;
        public bool isDoubleGet;
        public int index;
        /// <summary>
        /// Payout multiplier: 2 when a doubling is active at collection time, otherwise 1.
        /// </summary>
        private int _beishu=1;
        /// <summary>
        /// Seconds since the job started, taken from the stored start time in SetInitTime and then
        /// advanced by one on each countdown tick.
        /// </summary>
        private int _elapsedTime;
        /// <summary>
        /// Seconds left in the 12-hour doubling window; the doubling ends once this drops below
        /// zero.
        /// </summary>
        private int _doubleGetRestTime;
        private int _spendTime;
        private int _getBrickNum;
        private DateTime _lastStartTime;
        private DateTime _lastDoubleStartTime;
        /// <summary>
        /// These hold the same dictionary objects that JobTimeDataManager's getters cache and
        /// return, so writes through them change that cache too. Assigning them back to the
        /// manager's properties is what writes PlayerPrefs.
        /// </summary>
        private Dictionary<int, string> _jobTimeDic;
        private Dictionary<int, string> _jobProfitDic;
        private Dictionary<int, string> _doubleGetDic;
        private ulong _profit;
        /// <summary>
        /// Set when a stored start time is loaded; lets Update make a one-time switch to the
        /// collect state.
        /// </summary>
        private bool _isCheck;
        void Awake()
        {
            getBtn.onClick.AddListener(OnGetBtnClick);
            _jobTimeDic = Singleton<JobTimeDataManager>.Instance.jobTimeDic;
            _jobProfitDic = Singleton<JobTimeDataManager>.Instance.jobProfitDic;
            _doubleGetDic = Singleton<JobTimeDataManager>.Instance.doubleGetDic;
            // index must already hold the slot number here, because the profit lookup keys on it.
            _SetProfit();
        }
		
        void Start()
        {
            // Read in Start, after partTimeJobManager.Awake has filled jobSpendTime.
            _spendTime = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.jobSpendTime[index];
            _getBrickNum = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.jobBrickGetNum[index];
            SetInitTime();
            SetDoubleGet();
        }

        private void Update()
        {
            // Applies only to slots 2 and up. After more than 3 elapsed seconds the button turns
            // to collect and checking stops; until then the button is held at waiting.
            if (_isCheck&&index>1)
            {
                if (_elapsedTime > 3)
                {
                    SetBtnState(2);
                    _isCheck = false;
                }
                else
                {
                    SetBtnState(1);

                }
            }
        }

        void _SetProfit()
        {
            foreach (var kv in _jobProfitDic)
            {
                if (kv.Key == index)
                {
                   
                    // A value that fails to parse gives 0. If no entry matches index, _profit
                    // keeps its previous value.
                    ulong.TryParse(kv.Value, out var temp);
                    _profit = temp;
                    break;
                    
                }
            }
        }

        public void SetPrizeCoinNume(int time,int brickNum)
        {
            // Slots 0 and 1 show only the full payout, profit × spendTime. Other slots show bricks
            // as earned/cap and coins as earned/full; e.g. profit 10, spendTime 3600 and time 600
            // give 6000 out of 36000 before formatting.
            if (index < 2)
            {
                brick.SetActive(false);
                prizeCoinNum.text ="x"+ExchangeNumber.GetCoinNum_RestThreeNum((_profit*(uint) _spendTime).ToString());
            }
            else
            {
                brick.SetActive(true);
                prizeBrickNum.text = brickNum + "/" + MonoSingleton_OnlyGM<partTimeJobManager>.Instance.jobBrickGetNum[index];
                var fullCoinNum = ulong.Parse(_jobProfitDic[index]) * (uint) _spendTime;
                var curCoinNum = ulong.Parse(_jobProfitDic[index]) * (uint) time;
                prizeCoinNum.text = ExchangeNumber.GetCoinNum_RestThreeNum(curCoinNum.ToString())+"/"+ ExchangeNumber.GetCoinNum_RestThreeNum(fullCoinNum.ToString());
            }
        }

        public void SetProgressImg(float f)
        {
            progressImg.fillAmount = f;
        }

        /// <summary>
        /// The parameter shadows the index field. 0 is begin (start sprite, clickable), 1 is
        /// waiting (Button component disabled, so clicks are ignored) and 2 is collect. The number
        /// is stored as btnState even when no case matches.
        /// </summary>
        public void SetBtnState(int index)
        {
            switch (index)
            {
                 case 0:
                    getBtn.image.sprite = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.startSpr;
                    getBtn.enabled = true;
                    break;
                case 1:
                    getBtn.image.sprite = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.waitingSpr;
                    getBtn.enabled = false;
                    break;
                case 2:
                    getBtn.image.sprite = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.getSpr;
                    getBtn.enabled = true;
                    break;
            }

            btnState = (JobItemBtnState) index;
        }

        public void OnGetBtnClick()
        {
            
            // The collect branches end by calling this method again after SetBtnState(0), so that
            // second call takes the begin branch and restarts the job.
            switch (btnState)
            {
                case JobItemBtnState.begin:
                    // Starting stores now as the start time and snapshots the current global
                    // profit as this slot's rate, then persists both tables before the UI is
                    // rebuilt from them.
                    _jobTimeDic[index]= DateTime.Now.ToString();
                    _jobProfitDic[index] = Singleton<GlobaldataManager>.Instance.curProfit;
                    Singleton<JobTimeDataManager>.Instance.jobTimeDic=_jobTimeDic;
                    Singleton<JobTimeDataManager>.Instance.jobProfitDic=_jobProfitDic;
                    _SetProfit();
                    SetPrizeCoinNume(0,0);
                    // SetInitTime sees the fresh start time and starts the countdown and fill
                    // tween. The lines after it set the button, fill and counter back to a clean
                    // start.
                    SetInitTime();
                    SetBtnState(1);
                    SetProgressImg(0);
                    _elapsedTime = 0;
                    break;
                case JobItemBtnState.standBy:
                    // Switching to begin first makes the recursive OnGetBtnClick calls below
                    // restart the job instead of paying again.
                    SetBtnState(0);
                     // Read at collection time, so a doubling that is active now doubles the whole
                     // run.
                     _beishu = isDoubleGet ? 2 : 1;
                    if (index == 0)
                    {
                        // Slot 0 pays without a popup: profit × 120 (its 2-minute duration) ×
                        // multiplier. Example: profit 5, doubled, gives 1200. It pays before the
                        // restart, which takes the current profit.
                        Singleton<GlobaldataManager>.Instance.AddCoin(_profit*30u*4u*(uint)_beishu);
                        MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetCoin();
                        OnGetBtnClick();
                    }
                    else if(index==1)
                    {
                        // The amount shown already includes the doubling. The popup's multiplier
                        // (1 for get or close, 2 for the ad button) is applied on top in the
                        // callback. Example: profit 4, spendTime 300, doubled and collected by ad
                        // pays 4 × 300 × 2 × 2 = 4800.
                        MonoSingleton_OnlyGM<partTimeJobManager>.Instance.popup.
                            ShowGetPopup(ExchangeNumber.GetCoinNum_RestThreeNum(((_profit*(uint) _spendTime)*(uint)_beishu).ToString()),"");
	                    // The popup holds a single callback, so this replaces whatever the last
	                    // slot set.
	                    MonoSingleton_OnlyGM<partTimeJobManager>.Instance.popup.
		                    getPrizeCallBack = (beishu) =>
	                                         {
		                                         Singleton<GlobaldataManager>.Instance.AddCoin(_profit
			                                         * (uint) _spendTime*(uint)_beishu*(uint)beishu);
		                                         MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetCoin();
		                                         OnGetBtnClick();
	                                         };
                    }
                    else
                    {
                        // If no start time is stored for this slot, both stay 0.
                        var brickNum = 0;
                        ulong coinNum = 0;
                        foreach (var kv in Singleton<JobTimeDataManager>.Instance.jobTimeDic)
                        {
                            if (kv.Key == index)
                            {
                                _lastStartTime = Convert.ToDateTime(kv.Value);
                                var nowDateTime = DateTime.Now;
                                var elapsed = nowDateTime.Subtract(_lastStartTime);
                                // Bricks are whole hours elapsed times the multiplier. Past the
                                // cap, bricks become cap × multiplier and coins profit/6 (integer
                                // division) × 3600 per brick; otherwise coins are elapsed seconds
                                // × profit × multiplier. Example with cap 2, profit 60 and no
                                // doubling: 1.5 hours gives 1 brick and 5400 × 60 = 324000 coins,
                                // while 3.5 hours gives 3, which is over the cap, so 2 bricks and
                                // 10 × 3600 × 2 = 72000 coins.
                                brickNum = (int)Math.Floor(elapsed.TotalHours)*_beishu;
                                if (brickNum > MonoSingleton_OnlyGM<partTimeJobManager>.Instance.jobBrickGetNum[index])
                                {
                                    brickNum = MonoSingleton_OnlyGM<partTimeJobManager>.Instance.jobBrickGetNum[index]*_beishu;
                                    coinNum = _profit / 6 * 3600 * (uint) brickNum;
                                }
                                else
                                {
                                    coinNum = (uint) elapsed.TotalSeconds * _profit*(uint)_beishu;
                                }
                                break;
                            }
                            
                        }

                        MonoSingleton_OnlyGM<partTimeJobManager>.Instance.popup.
                            ShowGetPopup(ExchangeNumber.GetCoinNum_RestThreeNum(coinNum.ToString()),brickNum.ToString());
                        // Payout is the coinNum and brickNum shown, times the popup's multiplier.
                        MonoSingleton_OnlyGM<partTimeJobManager>.Instance.popup.getPrizeCallBack =delegate(int beishu)
                                                                                                  {
	                                                                                                  Singleton<GlobaldataManager>.Instance.AddCoin(coinNum*(uint)beishu);
	                                                                                                  Singleton<GlobaldataManager>.Instance.BrickNum +=brickNum*beishu;
	                                                                                                  MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetCoin();
	                                                                                                  MonoSingleton_OnlyGM<partTimeJobManager>.Instance.SetBrick();
	                                                                                                  // Stops the finished run's countdown and fill tween
	                                                                                                  // before the restart sets up new ones.
	                                                                                                  Scheduler.Instance.Unschedule(SetJobRestTimeText);
	                                                                                                  progressImg.DOKill();
                                                                                                      OnGetBtnClick();   
                                                                                                  
                                                                                                  };
                    }

                    break;
            }
        }

        public void SetInitTime()
        {
            // An empty stored string means no job has been started, which gives the begin state
            // with zero progress.
            foreach (var kv in Singleton<JobTimeDataManager>.Instance.jobTimeDic)
            {
                if (kv.Key == index)
                {
                    if (kv.Value != "")
                    {
                        _lastStartTime = Convert.ToDateTime(kv.Value);
                        var nowDateTime = DateTime.Now;
                        var elapsed = nowDateTime.Subtract(_lastStartTime);
                        // Measured from the stored start time, so time that passed while the game
                        // was closed counts.
                        _elapsedTime =(int) elapsed.TotalSeconds;
                        _isCheck = true;
                        // A finished run shows full progress, a done label and the full prize,
                        // with bricks at the slot's cap.
                        if (_elapsedTime >= _spendTime)
                        {
                            SetBtnState(2);
                            SetProgressImg(1);
                            if(index<2)
                                progressText.text = "可领取";
                            else
                                progressText.text = "已满";
                            SetPrizeCoinNume(_spendTime,_getBrickNum);
                        }
                        else
                        {
                            // Example: spendTime 300 with 120 seconds elapsed gives a fill of 0.4
                            // and a linear tween to full over the remaining 180 seconds. When the
                            // tween completes, the button switches to collect and the countdown
                            // stops.
                            SetPrizeCoinNume(_elapsedTime,(int)Math.Floor(elapsed.TotalHours));
                            SetBtnState(1);
                            SetProgressImg((float)_elapsedTime/_spendTime);
                            Scheduler.Instance.Run(SetJobRestTimeText, 0, 1, true);
                            progressImg.DOFillAmount(1, _spendTime - _elapsedTime).SetEase(Ease.Linear).onComplete +=
                                delegate { SetBtnState(2);
                                    Scheduler.Instance.Unschedule(SetJobRestTimeText);
                                };
                        }
                        
                        // Called once right away, which also advances _elapsedTime by one.
                        SetJobRestTimeText();
                    }
                    else
                    {
                        SetBtnState(0);
                        SetProgressImg(0);
                        progressText.text = 0 + "秒/" + _spendTime + "秒";
                        SetPrizeCoinNume(0, 0);
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// _elapsedTime counts elapsed seconds, incremented each tick; updates stop once it passes
        /// _spendTime.
        /// </summary>
        public void SetJobRestTimeText()
        {
            if (_elapsedTime > _spendTime)
                return;
            string temp="";
            // Slot 0 counts up in seconds, slot 1 counts down as mm:ss, and slots 2 and up count
            // down as hh:mm:ss. E.g. 7200 seconds with 3661 elapsed leaves 3539, shown as
            // 00:58:59.
            if (index == 0)
            {
                temp = _elapsedTime.ToString() + "秒/" + _spendTime + "秒";
            }
            else if (index == 1)
            {
                temp = ((_spendTime - _elapsedTime)/60).ToString("00") +":"+ ((_spendTime - _elapsedTime)%60).ToString("00")+"后可领取";
            }
            else
            {
                temp = ((_spendTime - _elapsedTime)/3600).ToString("00")+":"
                       + ((_spendTime - _elapsedTime)%3600/60).ToString("00")+":"
                       + ((_spendTime - _elapsedTime)%3600%60).ToString("00")+"后全满";
            }

            progressText.text = temp;
            _elapsedTime++;
            // Bricks shown are whole hours elapsed, by integer division by 3600.
            SetPrizeCoinNume(_elapsedTime,_elapsedTime/3600);
        }
        
        public void SetDoubleGet()
        {
            foreach (var kv in _doubleGetDic)
            {
                if (kv.Key == index)
                {
                    // The record is usedToday,active,startTime. An inactive record only hides the
                    // tip and leaves isDoubleGet as it was.
                    var fields = kv.Value.Split(',');
                    if (fields[1] == "0")
                    {
                        doubleGetTips.SetActive(false);
                        break;
                    }
                    doubleGetTips.SetActive(true);
                    isDoubleGet = true;
                    _lastDoubleStartTime = Convert.ToDateTime(fields[2]);
                    var nowDateTime = DateTime.Now;
                    var elapsed = nowDateTime.Subtract(_lastDoubleStartTime);
                    // Remaining time of the 12-hour window. E.g. a start 3 hours ago leaves 43200
                    // − 10800 = 32400 seconds, shown as 09:00:00.
                    _doubleGetRestTime =12*60*60-(int) elapsed.TotalSeconds;
                    SetDoubleGetRestTimeText();
                    Scheduler.Instance.Run(SetDoubleGetRestTimeText, 0, 1, false);
                    break;
                }
            }
        }
        
        public void SetDoubleGetRestTimeText()
        {
            // Below zero the doubling ends: the tip hides, the tick stops, and the record is
            // rewritten as inactive and persisted. usedToday is set to 1 only if the doubling
            // began today, which keeps the slot out of today's ad pool.
            if (_doubleGetRestTime < 0)
            {
                doubleGetTips.SetActive(false);
                isDoubleGet = false;
                Scheduler.Instance.Unschedule(SetDoubleGetRestTimeText);
                foreach (var kv in _doubleGetDic)
                {
                    if (kv.Key == index)
                    {
                        var fields = kv.Value.Split(',');
                        fields[1] = "0";
                        var lastTime=Convert.ToDateTime(fields[2]);
                        lastTime = lastTime.Date;
                        if (lastTime.Equals(DateTime.Now.Date))
                        {
                            fields[0] = "1";
                        }
                        else
                        {
                            fields[0] = "0";
                        }
                        _doubleGetDic[index] = fields[0] + "," + fields[1] + "," + fields[2];
                        Singleton<JobTimeDataManager>.Instance.doubleGetDic = _doubleGetDic;
                        break;
                    }
                }
                return;
            }
            // A remaining time of 0 is still shown; the doubling ends on the next tick.
            restDoubleGetTime.text = ChangeTimeFormat(_doubleGetRestTime);
            _doubleGetRestTime--;
        }

        public string ChangeTimeFormat(int seconds)
        {
            // Hours do not wrap at 24. E.g. 3725 seconds gives 01:02:05.
            return (seconds / 3600).ToString("00")+":"
                          + (seconds%3600/60).ToString("00")+":"
                          + (seconds%3600%60).ToString("00");
        }

        void _OnJobFinished()
        {
            // Same finishing steps as the fill tween's completion handler in SetInitTime.
            SetBtnState(2);
            Scheduler.Instance.Unschedule(SetJobRestTimeText);
										  
        }
    }
}
