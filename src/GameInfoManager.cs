/*
 * Drives the in-match HUD: the remaining car count, a timer label, a ranking list and queued kill
 * announcements. ShowKillTips turns each kill event into one or two KillInfo entries in a FIFO
 * list. CheckKillInfo plays them one at a time, using _isPlayKilltips as a busy flag and calling
 * itself again from the banner tween's completion until the queue is drained. Awake caches the
 * pulsing marker child and the banner's starting Y, and Start and CheckKillInfo both depend on
 * these values.
 */
using System.Collections.Generic;
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏内信息组件管理类
///     主要管理：
///         1.详细剩余车数
///         2.击杀提示
///         3.排行榜
/// </summary>


/// <summary>
/// 击杀者 被击杀者 当前精彩击杀数、总击杀数、是否是第一滴血
/// </summary>
public struct KillInfo
{
    public bool FirstBlood;
    /// <summary>
    /// Values above 1 select a streak sprite in CheckKillInfo, and this takes precedence over
    /// TotalKillNum.
    /// </summary>
    public int ContinueKill;
    public int TotalKillNum;
    public string Killername;
    public string BeKillname;
    public KillInfo(bool first,int ckill,int tkill,string killer,string Bekill)
    {
        this.FirstBlood = first;
        this.ContinueKill = ckill;
        this.TotalKillNum = tkill;
        this.Killername = killer;
        this.BeKillname = Bekill;
    }
   
}
public class GameInfoManager : MonoBehaviour
{
    public GameObject killTipsObj;  //击杀提示
    public GameObject tips;         //击杀坐标点
    public Text restNum;            //剩余车数
    public Text killTips;           //击杀提示文字
    public List<RankItem> riList;   //排行榜项数列表
    public Text TimeLabel;
    public GameObject maxLength;

    public Image KillImageTips;
    public Sprite FirstKill;
    /// <summary>
    /// Indexed by streak minus 2 for streaks 2 to 4, so it needs at least three entries; streaks of
    /// 5 or more use the last entry.
    /// </summary>
    public Sprite[] ContinueKill;
    /// <summary>
    /// Indexed by total minus 3 for totals 3 to 6, so it needs at least four entries; totals of 7
    /// or more use the last entry.
    /// </summary>
    public Sprite[] TotalKilll;
    public Sprite Kill;

    public GameObject SuoQuanTips;
    public void SetTime(string timestring)
    {
        TimeLabel.text = timestring;
    }
    public void ShowSuoQuanTips()
    {
        this.SuoQuanTips.SetActive(true);
    }
    /// <summary>
    /// Pending announcements; entries are added at the end and removed from index 0.
    /// </summary>
    private List<KillInfo> _killInfos = new List<KillInfo>();
    
    Transform _tipsBg;
    Transform _tipsText;
    float _initY;
    /// <summary>
    /// Stays true from the moment playback starts until the tween completes, which keeps two
    /// entries from playing at once.
    /// </summary>
    bool _isPlayKilltips;   //击杀提示是否在播放中
      
    /// <summary>
    /// Reused for every count update instead of building a new string each time.
    /// </summary>
    StringBuilder m_StringBuilder = new StringBuilder(20);
    
    #region 生命周期方法
    void Awake()
    {
        // Caches the "tipsText" child of tips, which Start pulses.
        _tipsBg = tips.transform.Find("tipsText");
        // CheckKillInfo tweens the banner to this Y over 1.2 s, and the tween's completion ends
        // each announcement.
        _initY = killTipsObj.transform.localPosition.y;
        _isPlayKilltips = false;
    }
    
    void Start()
    {
        // Loops forever, scaling between 1 and 1.2 with 0.8 s per direction.
        _tipsBg.DOScale(Vector2.one * 1.2f,0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);    //悬赏任务动画
        maxLength.transform.Find("name").GetComponent<Text>().text = Singleton<GlobaldataManager>.Instance.maxLenKeeper;
        maxLength.transform.Find("length").GetComponent<Text>().text = (Singleton<GlobaldataManager>.Instance.maxLength + 12901).ToString();
    }
    #endregion

    /// <summary>
    /// 设置剩余车数
    /// </summary>
    /// <param name="restCarNum">剩余车数</param>
    public void SetRestCarNum(int restCarNum,int totalNum)
    {
        // Cleared first so the previous text is not appended to. For example, 5 and 20 give
        // "5/20".
        m_StringBuilder.Clear();
        restNum.text = m_StringBuilder.AppendFormat("{0:G}/{1:G}",restCarNum,totalNum).ToString();
    }
    /// <summary>
    /// 关闭悬赏提示
    /// </summary>
    public void CloseTips()
    {
        tips.SetActive(false);
    }

    public void CheckKillInfo()
    {
        if (_killInfos.Count > 0 && !_isPlayKilltips)
        {
            KillInfo info = _killInfos[0];
            _killInfos.RemoveAt(0);
            _isPlayKilltips = true;
            killTipsObj.SetActive(true);
            // Sprite priority is first blood, then a streak above 1, then a total of 3 or more,
            // and otherwise the plain Kill sprite.
            if (info.FirstBlood)
            {
                KillImageTips.sprite = FirstKill;
            }
            else if (info.ContinueKill > 1)
            {
                // A streak of 5 or more uses the last streak sprite.
                if (info.ContinueKill >= 5)
                {
                    KillImageTips.sprite = ContinueKill[ContinueKill.Length - 1];
                }
                else
                {
                    KillImageTips.sprite = ContinueKill[info.ContinueKill - 2];
                }
            }
            else
            {
                if (info.TotalKillNum >= 3)
                {
                    if (info.TotalKillNum >= 7)
                    {
                        KillImageTips.sprite = TotalKilll[TotalKilll.Length - 1];
                    }
                    else
                    {
                        KillImageTips.sprite = TotalKilll[info.TotalKillNum - 3];
                    }
                }
                else
                {
                    KillImageTips.sprite = Kill;
                }
            }
            killTips.text = "<color=#FFE616>" + info.Killername + "</color> 击杀了 <color=#F1351B>" + info.BeKillname +
                            "</color>";
            killTipsObj.transform.DOLocalMoveY(_initY, 1.2f).onComplete = () =>
            {
                killTipsObj.SetActive(false);
                _isPlayKilltips = false;
                // Chains to the next queued entry once this one has finished.
                CheckKillInfo();
            };
        }
    }
    /// <summary>
    /// 设置击杀提示
    /// </summary>
    /// <param name="killer">击杀者名字</param>
    /// <param name="bekill">被击杀者名字</param>
    public void ShowKillTips(string killer,string bekill,bool firstblood,int continueKill,int totalKill)
    {
        // When both thresholds are met, the kill becomes two entries: first the streak (total
        // zeroed), then the total (streak zeroed). For example, a streak of 3 with 5 total kills
        // shows ContinueKill[1] and then TotalKilll[2].
        if (continueKill >= 2 && totalKill >= 3)
        {
            _killInfos.Add(new KillInfo(firstblood, continueKill, 0, killer, bekill));
            _killInfos.Add(new KillInfo(firstblood, 0, totalKill, killer, bekill));
        }
        else
        {
            _killInfos.Add(new KillInfo(firstblood, continueKill, totalKill, killer, bekill));
        }
        // Starts playback if idle; otherwise the new entries wait for the running chain.
        CheckKillInfo();
       
    }
    /// <summary>
    /// 设置排行榜数据
    /// </summary>
    /// <param name="infoList">数据列表</param>
    public void SetRankItem(List<RankInfo> infoList)
    {
        for (int i = 0; i < riList.Count; i++)
        {
            // Rows beyond infoList's length, or with isShow false, are hidden.
            if (i < infoList.Count && infoList[i].isShow)
            {     
                riList[i].gameObject.SetActive(true);
                riList[i].SetInfo(infoList[i]);
            }
            else
            {
                riList[i].gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        
    }
    
}
