/*
 * Drives the main screen. It copies coin, diamond, stamina and player-name values from
 * GlobaldataManager into UI text, routes the header buttons to their popups, and animates page
 * switching and reward fly-ins. It also regenerates two timed resources from stored start-time
 * strings: stamina gains one point per 300 seconds up to 100, and each of the two compose stations
 * gains one power per 3600 seconds up to 3. On start and whenever focus returns, elapsed real time
 * becomes whole recovered points, the stored start time moves forward by exactly the time used,
 * and a Scheduler countdown carries the rest. Losing focus records when offline time began.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using Random=UnityEngine.Random;
using UnityEngine.Events;

public class NewGameManager : MonoSingleton_OnlyGM<NewGameManager>
{
	//背景 九宫格
	public GameObject bg;
	//金币数量
	public Text coinText;
	//砖石数量
	public Text diamondText;
	//体力数量和恢复时间
	public Text tiliText;
	public Text resumeTiliTimeText;

	//宝箱按钮
	public Button boxBtn;
	//玩家按钮
	public Button playerBtn;
	//设置按钮
	public Button settingsBtn;

	//昵称
	public Text playerName;
	//宝箱弹出弹窗
	public BoxPopUp bPopup;
	//玩家信息弹窗
	public LevelUpPopup lPopup;

	public OffLinePrizePopup opPopup;

	//首页宝箱栏按钮
	public BoxItem bItem;
	public PlayerPopUp pPopup;
	
	//登陆奖励界面
	public LoginPopup loginPopup;
	public SettingsPopup sPopup;

	//主页按钮
	public BtnItem curSelectBtn;
	public List<BtnItem> bList;

	//页面根
	public Transform pageRoot;
	//浮标
	[SerializeField]
	private Transform cursor;

	//金币特效目标
	public Transform coin_target;
	private Vector2 _targetPos = new Vector2(-102.7f,588.4f);
	//砖石特效目标
	public Transform diamond_target;

	//宝箱图片
	public List<Sprite> boxSpriteList;
	//飞金币动画
	public Transform[] flyCoins;
	//飞砖石动画
	public Transform[] flyDiamond;

	//红点提示
	public GameObject[] redPoints;



	//金币获得特效
	public GameObject coinEffect;
	public GameObject diamondEffect;

	public RectTransform bgRect;
	public RectTransform topBgRect;
	
	/// <summary>
	/// Seconds until the next stamina point. ResumeTiliCountDown lowers it by one on each tick and
	/// grants a point once it reaches zero.
	/// </summary>
	private int _restTiliResumeTime;

	public Text energyTimeText_0;
	public Text energyTimeText_1;

	public ComposeUI compose_0;
	public ComposeUI compose_1;

	/// <summary>
	/// Nine fixed local offsets that flying reward icons spread to before heading for their target.
	/// Icon i uses entry i, so a flown array may hold at most nine transforms.
	/// </summary>
	private Vector2[] _spreadPos;

	/// <summary>
	/// Seconds until station 0 and station 1 gain their next power point, counted down by
	/// RestTimeCountDown_0 and RestTimeCountDown_1.
	/// </summary>
	private int restTime_0;
	private int restTime_1;

	

	void Awake()
	{
        // Clears every scheduled callback, so no countdown left over from an earlier load of this
        // screen ticks alongside the ones registered in Start.
        Scheduler.Instance.UnscheduleAll();
        //设置监听函数
        boxBtn.onClick.AddListener(_OnBoxBtnClick);
		playerBtn.onClick.AddListener(_OnPlayerBtnClick);
		settingsBtn.onClick.AddListener(sPopup.Show);
		//通过策划的数据 + 方差的方法 
		_spreadPos = new Vector2[]
		{
			new Vector2(-109f,79f),
			new Vector2(-10f,105f),
			new Vector2(78f,79f),
			new Vector2(107f,-19f),
			new Vector2(49f,-78f),
			new Vector2(-47f,-72f),
			new Vector2(-124f,-59f),
			new Vector2(-114f,5f),
			new Vector2(-17f,33f)
		};
		// Global data is loaded in Awake so that every value Start reads, such as box level,
		// currencies and stored start times, is ready first.
		GlobaldataManager.Instance.Init();
	}

	// Use this for initialization
	void Start ()
	{
		//设置当前宝箱等级
		bPopup.boxLevel = GlobaldataManager.Instance.curBoxLevel;

		// The button of the initially selected page is disabled, so clicking the current page
		// again does nothing.
		curSelectBtn.btn.enabled = false;
      	
      	//设置昵称
      	SetPlayerName();
      	//设置金币和砖石
      	SetCoinText();
      	SetDiamondText();

      	//计算体力恢复时间
      	GetOffLineTiliResume();
      	//计算建造器能量恢复
      	GetOffLineEnergyResume(0);
      	// Offline stamina and both station energies are settled before any popup is shown, so the
      	// counters already include time spent away.
      	GetOffLineEnergyResume(1);

      	//其他API的初始化
      	bPopup.Init();
      	//显示升级界面
      	if (MainPage.Instance.ShowGetBox())
      	{
      		// If MainPage reports that a received box is being shown, the level-up popup waits 1.2
      		// seconds so the two don't overlap; otherwise it opens at once.
      		Scheduler.Instance.RunOnce(lPopup.ShowLevelUp, 1.2f);	
      	}
      	else
      	{
      		lPopup.ShowLevelUp();	
      	}
        
      	
      	SoundManager.Instance.PlayBGSound(SoundManager.BGSound.bgm1);

      	// Start settles the offline reward itself only on a fresh launch. Later,
      	// OnApplicationFocus does it whenever focus returns.
      	if (GlobaldataManager.Instance.isOpenGame)
      	{
      		ShowOffLinePopup();
      	}

      	// The main guide depends on isFirstOpenMain, which the scripted first box open in
      	// _OnBoxBtnClick clears.
      	if (GlobaldataManager.Instance.isFirstOpenMain)
      	{
      		GuideManager.Instance.ShowMainGuide_0();
      	}
      
    }

    

    //设置昵称
	public void SetPlayerName()
	{
		playerName.text = GlobaldataManager.Instance.playerName;
	}


	//设置数值
	public void SetCoinText()
	{
		// Every coin display update also refreshes the compose buttons through ComposeManager.
		coinText.text = ExchangeNumber.GetCoinNum_RestOneSmallNum(GlobaldataManager.Instance.coinNum);
		ComposeManager.instance.SetButton();
	}

	public void SetDiamondText()
	{
		diamondText.text = GlobaldataManager.Instance.DiamondNum.ToString();
		ComposeManager.instance.SetButton();
	}

	//设置恢复时间
	public void SetTiliResumeTimeText(string s)
	{
		resumeTiliTimeText.text = s;
	}

	public void SetTiliText()
	{
		// Stamina is shown against the fixed cap of 100, the same limit that AddTili,
		// ResumeTiliCountDown and GetOffLineTiliResume enforce.
		tiliText.text = GlobaldataManager.Instance.Tili.ToString() + "/100";
	}

	#region 测试
	/// <summary>
	/// Testing shortcuts: they trigger guides, add or remove a box, change stamina by 5, fly
	/// diamonds, play the box-open effect, force level-up popups and print the tick count in
	/// seconds.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.K))
        {
            GuideManager.Instance.ShowComposeGuide_0();
        }
        if (Input.GetKeyUp(KeyCode.L))
        {
            GuideManager.Instance.ShowComposeGuide_1();
        }
        //添加宝箱
        if (Input.GetKeyUp (KeyCode.Space))
		{
			AddBox(0);
		}
		//移除宝箱
		if (Input.GetKeyUp (KeyCode.G))
		{
			SubBox(1);
		}
		//添加体力
		if (Input.GetKeyUp (KeyCode.A))
		{
			AddTili(5);
		}
        //减少体力
        if (Input.GetKeyUp(KeyCode.C))
        {
            ConsumeTili(5);
        }
        //飞砖石
        if (Input.GetKeyUp(KeyCode.D))
        {
            PrizeFly(flyDiamond,diamond_target);
        }

		//开宝箱特效
		if (Input.GetKeyUp(KeyCode.O))
		{
			OpenBoxEffect.Instance.Show(1, true);
		}

		//升级界面
		if (Input.GetKeyUp (KeyCode.R))
        {
        	// R, T and Y set the old and new level pair to 0→1, 1→2 and 8→9 before showing the
        	// level-up popup.
        	GlobaldataManager.Instance.oldLevel = 0;
        	GlobaldataManager.Instance.level = 1;
          	lPopup.ShowLevelUp();
        }
      
      	if (Input.GetKeyUp (KeyCode.T))
        {
        	GlobaldataManager.Instance.oldLevel = 1;
        	GlobaldataManager.Instance.level = 2;
          	lPopup.ShowLevelUp();
        }
        if (Input.GetKeyUp (KeyCode.Y))
        {
        	GlobaldataManager.Instance.oldLevel = 8;
        	GlobaldataManager.Instance.level = 9;
          	lPopup.ShowLevelUp();
        }

        if (Input.GetKeyUp(KeyCode.P))
        {
            print(Environment.TickCount/1000);
        }
    }
    #endregion


	#region 各个界面的入口
		//宝箱界面
		private void _OnBoxBtnClick()
		{
			// With no boxes left, the click only shows a tip and opens nothing.
			if (GlobaldataManager.Instance.boxNum == 0)
			{
				ShowTips.Instance.Show("快去对战赢取宝箱吧！");
				return;
			}

			//如果是打开没讲过的宝箱，需要进行该类型宝箱的第一次开箱操作：如送卡片，先出一次白星宝箱等；
			if (GlobaldataManager.Instance.curBoxLevel < 2)
            {
                if (GlobaldataManager.Instance.isFirstOpenMain)
                {
                    // Scripted first box: it removes a level-0 box, grants fixed parts (two of
                    // 10001, five of 10002) in both the data store and the parts UI, and refreshes
                    // the red points.
                    GlobaldataManager.Instance.SubBox(0);
                    GlobaldataManager.Instance.GetParts(10001, 2, false, 1);
                    ChangePartUI.Instance.GetParts(10001, false);
                    GlobaldataManager.Instance.GetParts(10002, 5, true, 1);
                    ChangePartUI.Instance.GetParts(10002, true);
                    GlobaldataManager.Instance.ReflashRedPointHandBook();
                    ChangePartUI.Instance.ReflashRePoint();

                    // partList is a flat sequence of id, count pairs (here 10001×2 and 10002×5)
                    // for the opening effect to display.
                    List<int> partList = new List<int>();
                    partList.Add(10001);
                    partList.Add(2);
                    partList.Add(10002);
                    partList.Add(5);
                    OpenBoxEffect.Instance.SetProps(partList);
                    OpenBoxEffect.Instance.Show(0, false); 

                    GuideManager.Instance.Hide();

               
                    // Cleared so the scripted box and the main guide each happen only once.
                    GlobaldataManager.Instance.isFirstOpenMain = false;
                }
                else
                {
                    Dictionary<int, int> boxNumDic = GlobaldataManager.Instance.boxNumDic;

                    // Finds the entry for the current box level and lowers its count by one. The
                    // loop breaks right after the write, so the enumerator never advances over the
                    // changed dictionary. Example: {0:3, 1:1} with curBoxLevel 1 becomes {0:3,
                    // 1:0}.
                    Dictionary<int, int>.Enumerator enumerator = boxNumDic.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.Key == GlobaldataManager.Instance.curBoxLevel)
                        {
                            boxNumDic[enumerator.Current.Key] = enumerator.Current.Value - 1;
                            break;
                        }
                    }
                    // The prize is granted and the effect played first. Then the modified counts
                    // are written back, unlocks are recalculated, and the stored unlock time
                    // restarts from now.
                    ShopPage.Instance.GetPrize(GlobaldataManager.Instance.curBoxLevel);
                    OpenBoxEffect.Instance.Show(GlobaldataManager.Instance.curBoxLevel, false);
                    GlobaldataManager.Instance.boxNumDic = boxNumDic;
                    bPopup.UnLockNewBox(boxNumDic);                 //解锁新宝箱
                    GlobaldataManager.Instance.unlockBoxStartTime = DateTime.Now.ToString();
                    bPopup.Show(GlobaldataManager.Instance.curBoxLevel);

                    // Hides main-page red point 2 and refreshes the box item's count, level and
                    // countdown after the open.
                    MainPage.Instance.redPoints[2].SetActive(false);
                    bItem.SetNumText(GlobaldataManager.Instance.boxNum);
                    bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);
                    bItem.ShowCountDown();
                    bPopup.OpenBoxHide();
                }
                
            }
			else
			{
				bPopup.Show(GlobaldataManager.Instance.curBoxLevel);
			}
		}
		
		//玩家信息界面
		private void _OnPlayerBtnClick()
		{
			pPopup.Show();
		}
	#endregion


	//移除宝箱
	public void SubBox(int level)
	{
		// SubBox and AddBox change the data store first, then refresh the box item from the
		// updated values in the same order.
		GlobaldataManager.Instance.SubBox(level);
		bItem.SetNumText(GlobaldataManager.Instance.boxNum);
		bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);
		bItem.ShowCountDown();
	}
	//添加宝箱
	public void AddBox(int level)
	{
		GlobaldataManager.Instance.AddBox(level);
		bItem.SetNumText(GlobaldataManager.Instance.boxNum);
		bItem.SetBoxInfo(GlobaldataManager.Instance.curBoxLevel);
		bItem.ShowCountDown();
	}

	#region 体力

		//体力倒计时恢复
		public void ResumeTiliCountDown()
		{
			// Grants a point only when the countdown has reached zero and stamina is below 100.
			// Otherwise it just counts down by one and updates the text.
			if (_restTiliResumeTime <= 0 && GlobaldataManager.Instance.Tili < 100)
			{
				GlobaldataManager.Instance.Tili ++;
				SetTiliText();
				// At the cap, the countdown shows 00:00, the start time resets to now and this
				// callback unschedules itself.
				if (GlobaldataManager.Instance.Tili >= 100)
				{
					SetTiliResumeTimeText("00:00");
					GlobaldataManager.Instance.resumeTiliStartTime = DateTime.Now.ToString();
					Scheduler.Instance.Unschedule(ResumeTiliCountDown);
				}
				else
				{
					//记录时间
                    GlobaldataManager.Instance.resumeTiliStartTime = DateTime.Now.ToString();
					// The start time has just been set to now, so GetRestTime returns the full 300
					// seconds for the next point.
					_restTiliResumeTime = GetRestTime(GlobaldataManager.Instance.resumeTiliStartTime);
					SetTiliResumeTimeText(ExchangeNumber.ChangeTimeFormatInMinute(_restTiliResumeTime));	 
				}
				
			}
			else
			{
				_restTiliResumeTime --;
				SetTiliResumeTimeText(ExchangeNumber.ChangeTimeFormatInMinute(_restTiliResumeTime));
			}
		}

		

		//恢复体力
		public int GetRestTime(string lastTime)
		{
			// Parses the stored time string and returns 300 minus the whole seconds elapsed. A
			// start 120 seconds ago gives 180; more than 300 seconds gives a negative value.
			var t1 = Convert.ToDateTime(lastTime);
			TimeSpan ts = DateTime.Now.Subtract(t1);
			return (5*60 - (int)ts.TotalSeconds);
		}


		//离线恢复体力
		public void GetOffLineTiliResume()
		{
			int curTili = GlobaldataManager.Instance.Tili;
			var t1 = Convert.ToDateTime(GlobaldataManager.Instance.resumeTiliStartTime);
			TimeSpan ts = DateTime.Now.Subtract(t1);
			// Counts whole 5-minute intervals since the stored start. For example, 1000 seconds
			// gives 3 points with 100 seconds left over.
			int resumeCount = (int)ts.TotalSeconds / 300;

			// If the recovered points would reach 100, stamina is set to the cap and the countdown
			// stops instead of adding the points.
			if (curTili + resumeCount >= 100)
			{
				GlobaldataManager.Instance.Tili = 100;
				SetTiliText();

				SetTiliResumeTimeText("00:00");
				GlobaldataManager.Instance.resumeTiliStartTime = DateTime.Now.ToString();
				Scheduler.Instance.Unschedule(ResumeTiliCountDown);
			}
			else
			{
				GlobaldataManager.Instance.Tili += resumeCount;
				SetTiliText();
				// Only the credited intervals move the start time forward, so leftover time counts
				// toward the next point. In the 1000-second case the start moves 15 minutes later
				// and GetRestTime gives 300−100 = 200.
				t1 = t1.AddMinutes(resumeCount * 5);
				GlobaldataManager.Instance.resumeTiliStartTime = t1.ToString();

				_restTiliResumeTime = GetRestTime(t1.ToString());
				SetTiliResumeTimeText(ExchangeNumber.ChangeTimeFormatInMinute(_restTiliResumeTime));
				// Unscheduling before Run means repeated calls, from Start and every focus gain,
				// leave only one stamina countdown registered.
				Scheduler.Instance.Unschedule(ResumeTiliCountDown);
				Scheduler.Instance.Run(ResumeTiliCountDown, 0, 1);
			}
		}


		//增加/减少体力
		public void AddTili(int num)
		{
			// Adding past 100 clamps to 100 and stops the countdown. Below the cap, stamina rises
			// and the running countdown is left untouched.
			if (GlobaldataManager.Instance.Tili + num >= 100)
			{
				GlobaldataManager.Instance.Tili = 100;
				SetTiliText();

				SetTiliResumeTimeText("00:00");
				GlobaldataManager.Instance.resumeTiliStartTime = DateTime.Now.ToString();

				Scheduler.Instance.Unschedule(ResumeTiliCountDown);
			}
			else
			{
				GlobaldataManager.Instance.Tili += num;
				SetTiliText();
			}
		}


		public void ConsumeTili(int num)
		{
			// If the cost exceeds current stamina, only a tip is shown and nothing is deducted.
			if (GlobaldataManager.Instance.Tili - num < 0)
			{
                ShowTips.Instance.Show("体力不足");
            }
            else
            {
				// At exactly 100 the countdown was stopped, so spending from full resets the start
				// time and schedules ResumeTiliCountDown again. Below 100, only the value changes.
				if (GlobaldataManager.Instance.Tili == 100)
				{
					GlobaldataManager.Instance.Tili -= num;
					SetTiliText();

					//起始恢复时间此时被记录	 
					GlobaldataManager.Instance.resumeTiliStartTime = DateTime.Now.ToString();
					_restTiliResumeTime = GetRestTime(GlobaldataManager.Instance.resumeTiliStartTime);
					Scheduler.Instance.Run(ResumeTiliCountDown, 0, 1);
				}
				else
				{
					GlobaldataManager.Instance.Tili -= num;
					SetTiliText();
				}
			}
		}

	#endregion

	#region 主页各个UI页面的动画效果

		//设置每个按钮是否可以相应点击 此时还可保持按钮开长开的黄框 所以并没有完全禁用按钮
		public void SetBtnListState(bool b)
		{
			for (int i = 0; i < bList.Count;i ++)
			{
				bList[i].btn.enabled = b;
			}
		}

		//换页
		public void MovePage(int index)
		{
			// The cursor moves to −268 + 134·(index+2), so index −2 gives −268, 0 gives 0 and 2
			// gives 268. Pages are 720 wide: pageRoot moves to −720·index, so index −1 puts it at
			// 720.
			cursor.DOLocalMoveX(-268 + 134 * (index + 2), 0.5f);
			pageRoot.DOLocalMoveX(720 * index * -1, 0.5f).onComplete = () =>
			{
			};
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.flipPage);

            //变身页 第一次进去触发烟雾
            if (index+2 == 1 && GlobaldataManager.Instance.level > 0)
            {
                ChangePartUI.Instance.UseEffect.SetActive(false);
                ChangePartUI.Instance.UseEffect.SetActive(true);
                SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.RefitPageSound);
            }
		}

	#endregion


	#region 飞金砖石特效

		//飞金币
		public void PrizeFly(Transform[] ts,Transform target)
		{
			SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.getCoin);
			// Each icon appears and spreads to its _spreadPos offset in 0.3 s. After 0.03 + 0.1·i
			// seconds it flies to the target in 0.45–0.55 s, so icon 3 starts at 0.33 s. On
			// arrival it hides, snaps back to local zero, and the target pulses to 1.1 scale and
			// back in 0.1 s each.
			for (int i = 0; i < ts.Length; i++)
			{
				// The index is copied inside the loop so each deferred lambda captures its own
				// value instead of the shared loop variable.
				int coinIndex = i;
				ts[coinIndex].gameObject.SetActive(true);
				ts[coinIndex].DOLocalMove(_spreadPos[coinIndex], 0.3f);

				Scheduler.Instance.RunOnce(() =>
					{
						ts[coinIndex].DOLocalMove(target.localPosition, Random.Range(0.45f,0.55f)).onComplete =
							() => 
							{
								ts[coinIndex].gameObject.SetActive(false);
								ts[coinIndex].DOLocalMove(Vector2.zero, 0);
								target.DOScale(Vector2.one * 1.1f,0.1f).onComplete = 
								() => 
								{
									target.DOScale(Vector2.one,0.1f);
								};

							};
					}
					,
					0.03f + coinIndex * 0.1f);
				
			}
		}

		//飞加成特效
		public void PrizeFly(int index)
		{
			// Index 0 plays the coin effect and 1 the diamond effect. After 1.66 s the effect
			// hides and the matching text refreshes, so the displayed count changes as the effect
			// ends. Other indices only play sounds.
			if (index == 0)
			{
				coinEffect.SetActive(true);
				Scheduler.Instance.RunOnce(() =>
				{
					coinEffect.SetActive(false);
					SetCoinText();
                },
				1.66f);
			}
			else if (index == 1)
			{
				diamondEffect.SetActive(true);
				Scheduler.Instance.RunOnce(() =>
				{
					diamondEffect.SetActive(false);
					SetDiamondText();
				},
				1.66f);
			}

			// Five coin sounds play at 1.0, 1.1, 1.2, 1.3 and 1.4 seconds, whatever the index.
			for (int i = 0; i < 5; i++)
			{
				Scheduler.Instance.RunOnce(() =>
				{
					SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.getCoin);
				},
				1f + i * 0.1f);
			}
			
		}
		#endregion


	#region 离线收益 系统

		//记录离线开始的时间
		void OnApplicationPause(bool pause)
		{
			// Going into the background stamps the offline start time that ShowOffLinePopup
			// measures from.
			if (pause)
			{
				GlobaldataManager.Instance.OffLineStartTime = DateTime.Now.ToString();
			}
		}

		//恢复时开始结算时间 显示获得的奖励
		void OnApplicationFocus(bool focus)
		{
			// Regaining focus settles the offline reward, stamina and both station energies, then
			// refreshes the box countdown and the main super box. Losing focus stamps the offline
			// start time again.
			if (focus)
			{
				ShowOffLinePopup();
				//离线恢复体力
			    GetOffLineTiliResume();
                //恢复建造器能量
                GetOffLineEnergyResume(0);
                GetOffLineEnergyResume(1);

                bItem.ShowCountDown();

                MainPage.Instance.SetMainSuperBox();
			}
			else
			{
				GlobaldataManager.Instance.OffLineStartTime = DateTime.Now.ToString();
			}
		}

		public void ShowOffLinePopup()
		{
			//从换算为min
			TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime(GlobaldataManager.Instance.OffLineStartTime));
			// Minutes are truncated, so 2 minutes 59 seconds counts as 2.
			int curOffLinMinute = (int)ts.TotalMinutes;

			//小于3min 没有离线收益 只有登陆收益
			if (curOffLinMinute < 3)
			{
				// Under 3 minutes there is no offline reward. After 0.5 s the login popup opens
				// only if a prize is available, this is a fresh launch, the refit first-open flag
				// is cleared and level is above 1. isOpenGame is cleared either way.
				Scheduler.Instance.RunOnce(() =>
					{
						if (
							loginPopup.canGetPrize
                            &&
							GlobaldataManager.Instance.isOpenGame
                            &&
							!GlobaldataManager.Instance.isFirstOpenRefit
                            &&
                            GlobaldataManager.Instance.level > 1
                        )
						{
							loginPopup.Show();
						}
                        GlobaldataManager.Instance.isOpenGame = false;
                    },
                    0.5f);
				
				return;
			}

			//离线收益
			//最大离线收益时间为120min
			curOffLinMinute = curOffLinMinute > 120?120:curOffLinMinute;
			 
			//翻译到离线界面
			opPopup.ShowPopup(curOffLinMinute);

		}

	#endregion


	#region 小红点显示
		/// <summary>
		/// Red points 1, 0 and 3 stay unchanged until level reaches 1, 3 and 2 respectively. Other
		/// indices are always set.
		/// </summary>
		public void ShowRedPoint(int index, bool b)
        {
            //合成
		    if (index == 1 && GlobaldataManager.Instance.level < 1)
            {
                return;
            }
            //图鉴开启
            if (index == 0 && GlobaldataManager.Instance.level < 3)
            {
                return;
            }
            //扩台开启
            if (index == 3 && GlobaldataManager.Instance.level < 2)
            {
                return;
            }
            redPoints[index].SetActive(b);
            
		}
	#endregion

	#region 合成台能量
		//能量离线恢复	
		//暂时写死为小时=3600s
		public void GetOffLineEnergyResume(int index)
		{
			// Index 0 uses the N power and its start time; any other index uses the E pair.
			// Example: 1 power after 7300 s recovers 2 and is full. 0 power after 7300 s reaches
			// 2, the start moves 2 hours later, and the 100 s leftover leaves 3500 s.
			if (index == 0)
			{
				int curEnergy = GlobaldataManager.Instance.NComposePower;
				var t1 = Convert.ToDateTime(GlobaldataManager.Instance.resumeNEnergyStartTime);
				TimeSpan ts = DateTime.Now.Subtract(t1);
				int resumeCount = (int)ts.TotalSeconds / 3600;

				if (curEnergy + resumeCount >= 3)
				{
					GlobaldataManager.Instance.NComposePower = 3;
					compose_0.SetPower();

					EnergyFullCallback(0);
				}
				else
				{
					GlobaldataManager.Instance.NComposePower += resumeCount;
					compose_0.SetPower();

					t1 = t1.AddHours(resumeCount);
					GlobaldataManager.Instance.resumeNEnergyStartTime = t1.ToString();

					restTime_0 = (3600 - (int)(DateTime.Now.Subtract(t1)).TotalSeconds);

					energyTimeText_0.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_0);
					// Unschedule then Run keeps a single countdown for this station across
					// repeated calls.
					Scheduler.Instance.Unschedule(RestTimeCountDown_0);
					Scheduler.Instance.Run(RestTimeCountDown_0, 0, 1);
				}
			}
			else
			{
				int curEnergy = GlobaldataManager.Instance.EComposePower;
				var t1 = Convert.ToDateTime(GlobaldataManager.Instance.resumeEEnergyStartTime);
				TimeSpan ts = DateTime.Now.Subtract(t1);
				int resumeCount = (int)ts.TotalSeconds / 3600;

				if (curEnergy + resumeCount >= 3)
				{
					GlobaldataManager.Instance.EComposePower = 3;
					compose_1.SetPower();

					EnergyFullCallback(1);
				}
				else
				{
					GlobaldataManager.Instance.EComposePower += resumeCount;
					compose_1.SetPower();

					t1 = t1.AddHours(resumeCount);
					GlobaldataManager.Instance.resumeEEnergyStartTime = t1.ToString();

					restTime_1 = (3600 - (int)(DateTime.Now.Subtract(t1)).TotalSeconds);

					energyTimeText_1.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_1);
					Scheduler.Instance.Unschedule(RestTimeCountDown_1);
					Scheduler.Instance.Run(RestTimeCountDown_1, 0, 1);
				}
			}
		}

		//暂时写死为小时=3600s
		public void RestTimeCountDown_0()
		{
			// Same pattern as stamina. After a point is granted below the cap, the countdown
			// restarts at 3599, one below the full hour, from a start time of now.
			if (restTime_0 <= 0 && GlobaldataManager.Instance.NComposePower < 3)
			{
                GlobaldataManager.Instance.NComposePower++;
                compose_0.SetPower();
			    if (GlobaldataManager.Instance.NComposePower >= 3)
			    {
			    	EnergyFullCallback(0);
                }
			    else
                {
                    GlobaldataManager.Instance.resumeNEnergyStartTime = DateTime.Now.ToString();

                    restTime_0 = 3600 - 1;
                    energyTimeText_0.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_0);
                }
                
               
			}
			else
			{
				restTime_0 --;
				energyTimeText_0.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_0);
			}
		}

		//暂时写死为小时=3600s
		public void RestTimeCountDown_1()
		{
			// Station 1 version of RestTimeCountDown_0, using EComposePower,
			// resumeEEnergyStartTime and energyTimeText_1.
			if (restTime_1 <= 0 && GlobaldataManager.Instance.EComposePower < 3)
			{
                GlobaldataManager.Instance.EComposePower++;
                compose_1.SetPower();
			    if (GlobaldataManager.Instance.EComposePower >= 3)
			    {
			    	EnergyFullCallback(1);
                }
			    else
                {
                    GlobaldataManager.Instance.resumeEEnergyStartTime = DateTime.Now.ToString();
                    restTime_1 = 3600 - 1;
                    energyTimeText_1.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_1);
                }
                
               
			}
			else
			{
				restTime_1 --;
				energyTimeText_1.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_1);
			}
		}

		//建造器满 结束倒计时
		public void EnergyFullCallback(int index)
		{
			// Clears the timer text, resets the start time to now and unschedules that station's
			// countdown. Indices other than 0 and 1 do nothing.
			if (index == 0)
			{
				energyTimeText_0.text = "";
				GlobaldataManager.Instance.resumeNEnergyStartTime = DateTime.Now.ToString();
				Scheduler.Instance.Unschedule(RestTimeCountDown_0);
			}
			else if (index == 1)
			{
				energyTimeText_1.text = "";
				GlobaldataManager.Instance.resumeEEnergyStartTime = DateTime.Now.ToString();
				Scheduler.Instance.Unschedule(RestTimeCountDown_1);
			}
		}

		//建造消耗能量
		public void ConsumeEnergyCallback(int index)
		{
			// After power is spent, the station's start time resets to now and a countdown begins
			// at 3599 seconds.
			if (index == 0)
			{
				GlobaldataManager.Instance.resumeNEnergyStartTime = DateTime.Now.ToString();

				restTime_0 = 3600 - 1;
				energyTimeText_0.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_0);
				Scheduler.Instance.Run(RestTimeCountDown_0, 0, 1);
			}
			else if (index == 1)
			{
				GlobaldataManager.Instance.resumeEEnergyStartTime = DateTime.Now.ToString();

				restTime_1 = 3600 - 1;
				energyTimeText_1.text = ExchangeNumber.ChangeTimeFormatInMinute(restTime_1);
				Scheduler.Instance.Run(RestTimeCountDown_1, 0, 1);
			}
		}
	#endregion
}
