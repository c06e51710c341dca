/*
 * Runs a step-by-step tutorial overlay. Each Show…Guide method activates the overlay, darkens it
 * through the hollow-out mask, and points the mask's hole at one of the rects. It then types a tip
 * into the text, places a bobbing arrow beside the hole and records the step in curStep.
 * _SetAnchors and _GetArrowPos both read outMask.target, so each step sets the target before
 * positioning the arrow. Update advances from mainStep_2 to the third main step on a mouse
 * release. The compose guide seeds five identical parts and counts clicks on five loaded items.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class GuideManager : MonoBehaviour {
	public static GuideManager Instance;
	public GraphicRaycaster mainGRaycaster;
	public GraphicRaycaster thisGRaycaster;
	public HollowOutMask outMask;
	public Text tips;
	public Transform arrow;
	public Transform tipsFrame;
	/// <summary>
	/// Alpha given to the mask whenever the background is darkened.
	/// </summary>
	private float fade = 0.5529412f;
	public Step curStep;

	/// <summary>
	/// Typing duration for each tip, filled in Awake for tips 0 to 8.
	/// </summary>
	private float[] textTime = new float[9];


	public GameObject[] arrows;
	/// <summary>
	/// Index 7 doubles as the fallback anchor in _GetArrowPos when the mask has no target.
	/// </summary>
	public RectTransform[] rects;    //用于确定ui位置的rect

	public string[] tipsText;

	public Vector2[] arrowPos;
	public Vector2[] tipsFramePos;
	public Vector3[] arrowAngle;

	/// <summary>
	/// Filled by _InitComposePage, so ShowComposeGuide_1 needs that to have run first.
	/// </summary>
	ComBoItem[] cpiList;

	void Awake () {
		Instance = this;
        // Tips type at 0.1 seconds per character, so a 20-character tip takes 2 seconds. tipsText
        // needs at least nine entries.
        for (int i = 0; i < 9; i++)
        {
			textTime[i] = tipsText[i].Length * 0.1f;
        }

		// The overlay starts inactive until a guide step calls Show.
		Hide ();
	}

	void Start () {
		
	}

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Only mainStep_2 advances on a tap; every other step waits for an outside call.
            switch (curStep)
            {
                case Step.mainStep_2:
					ShowMainGuide_3();
                    break;
            }
        }
    }

	//背景
	void _SetBg(int flag)
	{
		// A zero duration applies the alpha at once: flag 0 clears the background, any other flag
		// darkens it to fade.
		if (flag == 0)
		{
			outMask.DOFade(0, 0);
		}
		else 
		{
			outMask.DOFade(fade, 0);
		}
	}


	//介绍金币
	public void ShowMainGuide_0()
	{
		Show();
		_SetBg(1);
		// Clearing the target leaves no hole while the text is typing, and the arrow stays hidden
		// until then.
		outMask.target = null;
		tips.text = "";
		tips.DOKill();
		arrow.gameObject.SetActive(false);
		// When typing completes, the hole opens on rects[0], the arrow appears, and only then does
		// curStep change.
		tips.DOText(tipsText[0], textTime[0]).SetEase(Ease.Linear).onComplete = delegate() {
			arrow.gameObject.SetActive(true);
			outMask.target = rects[0];
			_SetAnchors();
			arrow.localEulerAngles = arrowAngle[0];
			// An arrow with zero z rotation is placed above the target (flag 1); any other
			// rotation places it below (flag -1).
			arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[0].z == 0 ? 1 : -1);
			tipsFrame.localPosition = tipsFramePos[0];
			float arrowPosY = arrow.localPosition.y;
			// The arrow bobs 20 units up and back forever, until a later step kills its tweens.
			arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			curStep = Step.mainStep_0;
		};

	}

	//介绍钻石
	public void ShowMainGuide_1()
	{
		Show();
		// The previous bob is killed before localPosition is read, so the new loop starts from a
		// settled position rather than mid-motion.
		DOTween.Kill(arrow);
		_SetBg(1);
		outMask.target = rects[1];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		// Earlier typing is killed and the text cleared first, so tips never overlap.
		tips.DOText(tipsText[1], textTime[1]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[1];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[1].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[1];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.mainStep_1;
	}

	//介绍碎片仓库
	public void ShowMainGuide_2()
	{
		Show();
		DOTween.Kill(arrow);
		_SetBg(1);
		// The arrow is hidden and the map button disabled; ShowMainGuide_3, reached by a tap in
		// Update, turns both back on.
		arrow.gameObject.SetActive(false);
		MonoSingleton_OnlyGM<MainPage>.Instance.dituBtn.enabled = false;
		// The hole and tip indices differ here: rects[7] pairs with tip 2.
		outMask.target = rects[7];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[2], textTime[2]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[2];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[2].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[2];
		float arrowPosY = arrow.localPosition.y;
		// The bob goes downward, 20 units below the start position.
		arrow.DOLocalMoveY(arrowPosY - 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.mainStep_2;
	}

	//普通提示
	public void ShowMainGuide_3()
	{
		// Re-enables the map button that ShowMainGuide_2 disabled.
		MonoSingleton_OnlyGM<MainPage>.Instance.dituBtn.enabled = true;
		Show();
		arrow.gameObject.SetActive(true);
		DOTween.Kill(arrow);
		_SetBg(1);
		outMask.target = rects[2];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[3], textTime[3]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[3];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[3].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[3];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY - 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.mainStep_3;
	}

	//商城提示
	public void ShowShopGuide()
	{
		Show();
		DOTween.Kill(arrow);
		_SetBg(1);
		// The shop step pairs rects[3] with tip and position index 4.
		outMask.target = rects[3];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[4], textTime[4]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[4];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[4].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[4];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.shopStep;
	}

	//长按重组
	public void ShowRefitGuide_0()
	{
		Show();
		DOTween.Kill(arrow);
		_SetBg(1);
		// The refit steps pair rects 4 to 6 with tips 5 to 7.
		outMask.target = rects[4];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[5], textTime[5]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[5];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[5].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[5];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.refitStep_0;
	}

	public void ShowRefitGuide_1()
	{
		Show();
		DOTween.Kill(arrow);
		_SetBg(1);
		outMask.target = rects[5];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[6], textTime[6]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[6];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[6].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[6];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.refitStep_1;
	}

	public void ShowRefitGuide_2()
	{
		Show();
		DOTween.Kill(arrow);
		_SetBg(1);
		outMask.target = rects[6];
		_SetAnchors();
		tips.text = "";
		tips.DOKill();
		tips.DOText(tipsText[7], textTime[7]).SetEase(Ease.Linear);
		arrow.localEulerAngles = arrowAngle[7];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[7].z == 0 ? 1 : -1);
		tipsFrame.localPosition = tipsFramePos[7];
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY + 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.refitStep_2;
	}

	//引导重组
	public void ShowComposeGuide_0()
	{
		// The compose page must be seeded first because ShowComposeGuide_1 iterates cpiList.
		_InitComposePage();
		ShowComposeGuide_1(); 
	}

	public void ShowComposeGuide_1()
	{
		// Every loaded item's button is disabled before the final compose step is shown.
		foreach(ComBoItem i in cpiList){
			i.GetComponentInChildren<Button>().enabled = false;
		}
		Show();
		DOTween.Kill(arrow);
		arrow.gameObject.SetActive(true);
		_SetBg(1);
		outMask.target = rects[9];
		_SetAnchors();
		// This tip is set whole, with no typing effect.
		tips.text = tipsText[8];
		arrow.localPosition = arrowPos[8];
		arrow.localEulerAngles = arrowAngle[8];
		arrow.GetComponent<RectTransform>().anchoredPosition = _GetArrowPos(arrowAngle[8].z == 0 ? 1 : -1);
		// The frame uses index 9 while the arrow uses angle index 8.
		tipsFrame.localPosition = tipsFramePos[9];
		arrows[0].transform.parent.gameObject.SetActive(false);
		float arrowPosY = arrow.localPosition.y;
		arrow.DOLocalMoveY(arrowPosY - 20, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		curStep = Step.composeStep_1;
	}

	void _InitComposePage()
	{
		// Replaces the global part list with five parts of id 10001.
		Singleton<GlobaldataManager>.Instance.carPartList = new List<CarPartItem>();
		for (int i = 0; i < 5; i++)
		{
			Singleton<GlobaldataManager>.Instance.carPartList.Add(Singleton<GlobaldataManager>.Instance.GetParts(10001, 1, false, 1));
			MonoSingleton_OnlyGM<ChangePartUI>.Instance.GetParts(10001, false);
		}
		// All five click handlers share this one counter, so clicks on any items add to a single
		// total.
		int count = 0;
		cpiList = MonoSingleton_OnlyGM<ComposeManager>.Instance.LoadGuideItems();
		cpiList[0].GetComponentInChildren<Button>().onClick.AddListener(() =>
		{
			// Clicks only count while the first-open-compose flag is set; each handler disables
			// its own button and hides its matching arrow.
			if (!Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) return;
			cpiList[0].GetComponentInChildren<Button>().enabled = false;
			arrows[0].SetActive(false);
			count ++;
			// The fifth counted click shows the final compose step again.
			if (count >= 5)
			{
				ShowComposeGuide_1();
			}
		});
		cpiList[1].GetComponentInChildren<Button>().onClick.AddListener(() =>
		{
			if (!Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) return;
			cpiList[1].GetComponentInChildren<Button>().enabled = false;
			arrows[1].SetActive(false);
			count ++;
			if (count >= 5)
			{
				ShowComposeGuide_1();
			}
		});
		cpiList[2].GetComponentInChildren<Button>().onClick.AddListener(() =>
		{
			if (!Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) return;
			cpiList[2].GetComponentInChildren<Button>().enabled = false;
			arrows[2].SetActive(false);
			count ++;
			if (count >= 5)
			{
				ShowComposeGuide_1();
			}
		});
		cpiList[3].GetComponentInChildren<Button>().onClick.AddListener(() =>
		{
			if (!Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) return;
			cpiList[3].GetComponentInChildren<Button>().enabled = false;
			arrows[3].SetActive(false);
			count ++;
			if (count >= 5)
			{
				ShowComposeGuide_1();
			}
		});
		cpiList[4].GetComponentInChildren<Button>().onClick.AddListener(() =>
		{
			if (!Singleton<GlobaldataManager>.Instance.isFirstOpenCompose) return;
			cpiList[4].GetComponentInChildren<Button>().enabled = false;
			arrows[4].SetActive(false);
			count ++;
			if (count >= 5)
			{
				ShowComposeGuide_1();
			}
		});
	}

	void _SetAnchors()
	{
		// With no target, the arrow keeps whatever anchors it already had.
		if (outMask.target != null)
		{
			arrow.GetComponent<RectTransform>().anchorMin = outMask.target.anchorMin;
			arrow.GetComponent<RectTransform>().anchorMax = outMask.target.anchorMax;
		}
	}

	//箭头位置
	Vector2 _GetArrowPos(int flag)
	{
		float x, y;
		// The offset is half the target's height plus 92, and 40 more when a real target exists.
		// For a target at y 0 with height 100, flag 1 gives y 182 and flag -1 gives -182.
		if (outMask.target == null)
		{
			x = rects[7].anchoredPosition.x;
			y = rects[7].anchoredPosition.y + (rects[7].rect.height / 2 + 92) * flag;
			return new Vector2(x, y);
		}
		else
		{
			x = outMask.target.anchoredPosition.x;
			y = outMask.target.anchoredPosition.y + (outMask.target.rect.height / 2 + 92 + 40) * flag;
			return new Vector2(x, y);
		}
	}


}
