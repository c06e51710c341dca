/*
 * A panel of buttons that alter the player's progress held in GlobaldataManager. It adds 10000
 * coins or diamonds and refreshes their text through NewGameManager, calls ConsumeTili(5), steps
 * the level up or down, reloads through the Loading scene and deletes PlayerPrefs. The two level
 * buttons move level and star total together, cap them at level 79 and 440 stars, then redraw the
 * rank label and the stars counted within the current level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Util;

public class GMPopup : PopupManager
{
    public static GMPopup Instance;

    public Button coinBtn;
    public Button diamondBtn;
    public Button tiliBtn;
    public Button levelBtn;
    public Button subtractLevelBtn;
    public Button confirmBtn;

    public Text levelText;
    public Text starText;

    void Start()
    {
        // Instance is set before the popup hides itself, so other code can reach it while it is
        // inactive; Start only runs if the object begins active.
        Instance = this;
        gameObject.SetActive(false);
    }

    public void OnCoinBtnClick()
    {
        Singleton<GlobaldataManager>.Instance.AddCoin(10000);
        MonoSingleton_OnlyGM<NewGameManager>.Instance.SetCoinText();
    }

    public void OnDiamondBtnClick()
    {
        Singleton<GlobaldataManager>.Instance.DiamondNum = Singleton<GlobaldataManager>.Instance.DiamondNum + 10000;
        MonoSingleton_OnlyGM<NewGameManager>.Instance.SetDiamondText();
    }

    public void OnTiliBtnClick()
    {
        MonoSingleton_OnlyGM<NewGameManager>.Instance.ConsumeTili(5);
    }

    public void OnLevelBtnClick()
    {
        int starNum = Singleton<GlobaldataManager>.Instance.starNum;
        // Below 300 stars each level-up adds 5 stars, and from 300 on it adds 7. This matches 5
        // stars per level for levels 0 to 59 (60 × 5 = 300) and 7 per level after that.
        if (starNum < 300)
        {
            Singleton<GlobaldataManager>.Instance.starNum += 5;
            Singleton<GlobaldataManager>.Instance.level++;
        }
        else
        {
            Singleton<GlobaldataManager>.Instance.starNum += 7;
            Singleton<GlobaldataManager>.Instance.level++;
        }
        // The star cap of 440 is 300 + (80 - 60) × 7, the total the formula below gives at level
        // 80.
        Singleton<GlobaldataManager>.Instance.level = Singleton<GlobaldataManager>.Instance.level>=80 ? 79 : Singleton<GlobaldataManager>.Instance.level;
        Singleton<GlobaldataManager>.Instance.starNum = Singleton<GlobaldataManager>.Instance.starNum>440 ? 440 : Singleton<GlobaldataManager>.Instance.starNum;
        starNum = Singleton<GlobaldataManager>.Instance.starNum;
        int levelStars;
        if (Singleton<GlobaldataManager>.Instance.level < 60)
        {
            // Stars earned inside the current level: level 10 with 53 stars gives 3, and level 60
            // with 300 stars gives 0.
            levelStars = starNum - Singleton<GlobaldataManager>.Instance.level * 5;
        }
        else
        {
            levelStars = starNum - 300 - (Singleton<GlobaldataManager>.Instance.level-60)*7;
        }

        // Ten steps per rank: level 23 shows rankNames[2] followed by 4.
        int rank = Singleton<GlobaldataManager>.Instance.level / 10;
        int step = Singleton<GlobaldataManager>.Instance.level % 10;
        if (rank > 7)
        {
            rank = 7;
            step = 9;
        }
        levelText.text = MonoSingleton_OnlyGM<MainPage>.instance.rankNames[rank] + (step+1);
        starText.text = levelStars + "星";
    }

    public void OnSubtractLevelBtnClick()
    {
        int starNum = Singleton<GlobaldataManager>.Instance.starNum;
        // Nothing changes below 5 stars, and at 307 or more the step is 7, so the star total
        // cannot go negative.
        if (starNum < 5)
        {
            return;
        }
        // The step is the one the level-up took to get here: 5 stars while the lower level is
        // below 300 stars (so from 300 to 306, level 60, back to level 59), 7 above.
        if (starNum - 7 < 300)
        {
            Singleton<GlobaldataManager>.Instance.starNum -= 5;
            Singleton<GlobaldataManager>.Instance.level--;
        }
        else
        {
            Singleton<GlobaldataManager>.Instance.starNum -= 7;
            Singleton<GlobaldataManager>.Instance.level--;
        }
        Singleton<GlobaldataManager>.Instance.level = Singleton<GlobaldataManager>.Instance.level >= 80 ? 79 : Singleton<GlobaldataManager>.Instance.level;
        Singleton<GlobaldataManager>.Instance.starNum = Singleton<GlobaldataManager>.Instance.starNum > 440 ? 440 : Singleton<GlobaldataManager>.Instance.starNum;
        starNum = Singleton<GlobaldataManager>.Instance.starNum;
        int levelStars;
        if (Singleton<GlobaldataManager>.Instance.level < 60)
        {
            levelStars = starNum - Singleton<GlobaldataManager>.Instance.level * 5;
        }
        else
        {
            levelStars = starNum - 300 - (Singleton<GlobaldataManager>.Instance.level - 60) * 7;
        }

        int rank = Singleton<GlobaldataManager>.Instance.level / 10;
        int step = Singleton<GlobaldataManager>.Instance.level % 10;
        if (rank > 7)
        {
            rank = 7;
            step = 9;
        }
        levelText.text = MonoSingleton_OnlyGM<MainPage>.instance.rankNames[rank] + (step + 1);
        starText.text = levelStars + "星";
    }

    public void OnConfirmBtnClick()
    {
        // Scheduled entries are dropped before the Loading scene replaces the current one.
        MonoSingleton<Scheduler>.Instance.UnscheduleAll();
        SceneManager.LoadScene("Loading");  
    }

    public void OnResetBtnClick()
    {
        // Removes every stored PlayerPrefs key; values already loaded into GlobaldataManager are
        // not changed by this call.
        PlayerPrefs.DeleteAll();
    }
}
