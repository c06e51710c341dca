/*
 * Owns the job panel: the per-slot durations and brick caps, the button sprites and popup that
 * each JobItem reads, the coin and brick counters, which slots are shown for the player's level,
 * and the daily pool of doubling ads. The pool is built from doubleGetDic records laid out as
 * usedToday,active,startTime. ResetAdTime clears the flags of records not started today, and
 * SetRestAdTime gathers the shown slots with both flags at 0. Each ad then doubles one random slot
 * from that list through SetDoubleGetJobItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PartTimeJob
{
    public class partTimeJobManager : MonoSingleton_OnlyGM<partTimeJobManager>
    {
        public PopupManager popup;
        public Text coinText;
        public Text brickText;
        public Text restAdTimeText;
        public Button adBtn;
        public Button closeBtn;
        public Sprite startSpr;
        public Sprite getSpr;
        public Sprite waitingSpr;
        public List<JobItem> jList;
        /// <summary>
        /// Brick cap per slot; slots 0 and 1 give no bricks.
        /// </summary>
        public int[] jobBrickGetNum ={0,0,1,2,4,8,8};
        public int[] jobSpendTime;
        public int index;
        public int jobNum;
        public int restAdNum;
        /// <summary>
        /// Slots still eligible for a doubling today, filled by SetRestAdTime and drawn from by
        /// SetDoubleGetJobItem.
        /// </summary>
        private List<int> _jItemIndexList;
        private Dictionary<int, string> _doubleGetDic;
        void Awake()
        {
            // Durations in seconds per slot: 2 and 5 minutes, then 1, 2, 4, 8 and 8 hours. Set in
            // Awake because JobItem.Start reads jobSpendTime[index].
            jobSpendTime=new []{2*60,5*60,60*60,60*60*2,60*60*4,60*60*8,60*60*8};
            adBtn.onClick.AddListener(_OnAdBtnClick);
            closeBtn.onClick.AddListener(_OnCloseBtnClick);
            _jItemIndexList=new List<int>();
            _doubleGetDic = Singleton<JobTimeDataManager>.Instance.doubleGetDic;
        }

        /// <summary>
        /// Order matters. ShowJobItem sets jobNum, the count of shown slots SetRestAdTime picks from.
        /// ResetAdTime clears previous-day flags before counting. SetDoubleAdTime displays the
        /// resulting count.
        /// </summary>
        void Start()
        {
            SetCoin();
            SetBrick();
            ShowJobItem();
            ResetAdTime();
            SetRestAdTime();
            SetDoubleAdTime();
        }

        public void SetCoin()
        {
            coinText.text = ExchangeNumber.GetCoinNum(Singleton<GlobaldataManager>.Instance.coinNum);
        }

        public void SetBrick()
        {
            brickText.text = Singleton<GlobaldataManager>.Instance.BrickNum.ToString();
        }

        public void SetDoubleAdTime()
        {
            restAdTimeText.text = "剩余" + restAdNum + "次";
        }

        /// <summary>
        /// Collects the shown slots (index below jobNum) neither used today nor active as doubling
        /// candidates.
        /// </summary>
        public void SetRestAdTime()
        {
            // Example: jobNum 3 with slot 0 "0,0, ", slot 1 "1,0,t" and slot 2 "0,0,t" adds slots
            // 0 and 2 and gives restAdNum 2.
            restAdNum = 0;
            foreach (var kv in _doubleGetDic)
            {
                var fields = kv.Value.Split(',');
                if (kv.Key < jobNum && fields[0] == "0" && fields[1] == "0")
                {
                    _jItemIndexList.Add(kv.Key);
                    restAdNum ++;
                    if (restAdNum == jobNum)
                        break;
                }
            }
        }

        void _OnCloseBtnClick()
        {
            
        }

        private void _OnBackBtnClick()
        {
       
        }

        private void _OnAdBtnClick()
        {
            // With no ads left the button does nothing; otherwise the double popup shows the
            // remaining count.
            if (restAdNum == 0)
            {
                return;
            }
            popup.ShowDoublePopup(restAdNum);
        }

        public void SetCountDown()
        {
        }

        public void ShowJobItem()
        {
            // Levels below 8 show no slots; 8–10 show 3, 11–14 show 4, 15–18 show 5, 19–22 show 6,
            // and 23 and up show all 7. Example: level 12 sets jobNum to 4 and shows slots 0–3.
            // jobNum is set inside the loop, so an empty jList leaves it unchanged.
            for (int i = 0; i < jList.Count; i++)
            {
                if (Singleton<GlobaldataManager>.Instance.level < 8)
                {
                    jList[i].gameObject.SetActive(false);
                    jobNum = 0;
                }
                else if (Singleton<GlobaldataManager>.Instance.level < 11)
                {
                    jobNum = 3;
                    if (i < 3)
                    {
                        jList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        jList[i].gameObject.SetActive(false);
                    }
                }
                else if (Singleton<GlobaldataManager>.Instance.level < 15)
                {
                    jobNum = 4;
                    if (i < 4)
                    {
                        jList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        jList[i].gameObject.SetActive(false);
                    }
                }
                else if (Singleton<GlobaldataManager>.Instance.level < 19)
                {
                    jobNum = 5;
                    if (i < 5)
                    {
                        jList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        jList[i].gameObject.SetActive(false);
                    }
                }
                else if (Singleton<GlobaldataManager>.Instance.level < 23)
                {
                    jobNum = 6;
                    if (i < 6)
                    {
                        jList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        jList[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    jobNum = 7;
                    jList[i].gameObject.SetActive(true);
                }
            }
        }

        public void SetDoubleGetJobItem()
        {
            // Needs at least one listed slot that is not already doubling, since the loop redraws
            // until it finds one. The upper bound of Random.Range(int, int) is exclusive.
            int random;
            do
            {
                random = UnityEngine.Random.Range(0, _jItemIndexList.Count);
            } while (jList[_jItemIndexList[random]].isDoubleGet==true);
            // Marks the slot as used today and active with the current time, persists it, and has
            // the JobItem start its 12-hour countdown. The slot then leaves the pool.
            _doubleGetDic[_jItemIndexList[random]] = "1,1,"+DateTime.Now.ToString();
            Singleton<JobTimeDataManager>.Instance.doubleGetDic = _doubleGetDic;
            jList[_jItemIndexList[random]].isDoubleGet = true;
            jList[_jItemIndexList[random]].SetDoubleGet();
            _jItemIndexList.RemoveAt(random);
            restAdNum--;

        }

        public void ResetAdTime()
        {
            // Records with a single-space time were never doubled and are skipped. Records from
            // another day get both flags reset to 0 with their time kept, and today's are kept as
            // they are. Changes are staged in temp and copied back after the loop, so the
            // dictionary is not written while it is being enumerated.
            var temp = new Dictionary<int, string>();
            foreach (var kv in _doubleGetDic)
            {
                var fields = kv.Value.Split(',');
                Debug.Log(fields.Length);
                if (fields[2] == " ")
                {
                    continue;
                }
                    var lastTime = Convert.ToDateTime(fields[2]);
                    lastTime = lastTime.Date;
                    if (!lastTime.Equals(DateTime.Now.Date))
                    {
                        temp[kv.Key] = "0,0," + fields[2];
                    }
                    else
                    {
                        temp[kv.Key] = kv.Value;
                    }
            }

            foreach (var kv in temp)
            {
                _doubleGetDic[kv.Key] = kv.Value;
            }

            Singleton<JobTimeDataManager>.Instance.doubleGetDic = _doubleGetDic;
        }
    }
}
