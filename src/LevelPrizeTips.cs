/*
 * Shows a level's reward as a coin, a diamond or a box sprite, and moves itself up and down in a
 * loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelPrizeTips : MonoBehaviour {
	public Image boxImg;
	public Image otherPrizeImg;

	public Sprite coinSpr;
	public Sprite diamondSpr;

	// Use this for initialization
	void Start () {
		// Moves between its start height and a local y of 85, one second each way.
		transform.DOLocalMoveY(85, 1.0f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	public void InitPrize(int prize)
	{
		// The ten-thousands digit is the type and the rest is the value, so 20050 gives type 2 and
		// value 50.
		int type = prize / 10000;
		int value = prize % 10000;

		// A prize of -1 leaves the images as they were.
		if (prize == -1)
		{
			return;
		}

		SetPrize(type, value);
	}

	public void SetPrize(int flag, int level = 0)
	{
		if (flag == 1)
		{
			boxImg.gameObject.SetActive(false);
			otherPrizeImg.gameObject.SetActive(true);
			otherPrizeImg.sprite = coinSpr;
			otherPrizeImg.SetNativeSize();
		}
		else if (flag == 2)
		{
			boxImg.gameObject.SetActive(false);
			otherPrizeImg.gameObject.SetActive(true);
			otherPrizeImg.sprite = diamondSpr;
			otherPrizeImg.SetNativeSize();
		}
		else
		{
			boxImg.gameObject.SetActive(true);
			otherPrizeImg.gameObject.SetActive(false);
			// Level 3 maps to box sprite 4; other levels index the list directly.
			if (level == 3)
			{
				boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[4];
			}
			else
			{
				boxImg.sprite = MonoSingleton_OnlyGM<NewGameManager>.Instance.boxSpriteList[level];
			}
			boxImg.SetNativeSize();
		}
	}
	

}
