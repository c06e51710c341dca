/*
 * One cell of the daily login strip. SetPrizeText chooses how the prize number is drawn.
 * SetHasGot, SetCanClick and SetWillBeClick set the board sprite, check mark, glow effect and
 * state. The claimable cell registers its effect with LoginPopup so the popup can toggle it on
 * Show and Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginItem : MonoBehaviour
{
    public Sprite board_0;
    public Sprite board_1;
    public Sprite board_2;
    public Image boardImg;
    public GameObject checkGo;
    public GameObject effect;
    public Image prizeImg;
    public Image prizeImg_box;
    public Image prizeImg_prop;
    public Text prizeText_0;
    public Text prizeText_1;
    public Text prizeText_2;
    /// <summary>
    /// Same encoding that LoginPopup.GetPrize grants: above 10 a diamond amount, 0 to 3 a box
    /// index, and 4 to 10 a part count.
    /// </summary>
    public int prizeNum;
    public LoginPrizeState state;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetPrizeText(int num)
    {
        prizeNum = num;
        // For example, 80 shows "x80" on the diamond text, 2 shows the third box, and 5 shows only
        // the prop text and image. Those two are null-checked because the fields may be left
        // unassigned.
        if (prizeNum > 10)
        {
            prizeText_0.gameObject.SetActive(true);
            prizeText_1.gameObject.SetActive(false);
            SetDiamondText(prizeNum);
            prizeImg.gameObject.SetActive(true);
            prizeImg_box.gameObject.SetActive(false);
            if (prizeText_2 != null)
                prizeText_2.gameObject.SetActive(false);
            if (prizeImg_prop != null)
                prizeImg_prop.gameObject.SetActive(false);
        }else if (prizeNum <= 3)
        {
            prizeText_0.gameObject.SetActive(false);
            prizeText_1.gameObject.SetActive(true);
            SetBoxText(prizeNum);
            prizeImg.gameObject.SetActive(false);
            prizeImg_box.gameObject.SetActive(true);
            SetBoxImg(prizeNum);
            if (prizeText_2 != null)
                prizeText_2.gameObject.SetActive(false);
            if (prizeImg_prop != null)
                prizeImg_prop.gameObject.SetActive(false);
        }
        else
        {
            prizeText_0.gameObject.SetActive(false);
            prizeText_1.gameObject.SetActive(false);
            prizeImg.gameObject.SetActive(false);
            prizeImg_box.gameObject.SetActive(false);
            if (prizeText_2 != null)
                prizeText_2.gameObject.SetActive(true);
            if (prizeImg_prop != null)
                prizeImg_prop.gameObject.SetActive(true);
        }
    }

    public void SetDiamondText(int num)
    {
        prizeText_0.text = "x" + num;
    }

    public void ShowCheckGo(bool b)
    {
        checkGo.SetActive(b);
    }

    /// <summary>
    /// Indexes outside 0 to 3 leave the previous label in place.
    /// </summary>
    public void SetBoxText(int index)
    {
        if (index == 0)
        {
            prizeText_1.text = "普通宝箱x1";
        }
        if (index == 1)
        {
            prizeText_1.text = "高级宝箱x1";
        }
        
        if (index == 2)
        {
            prizeText_1.text =  "超级宝箱x1";
        }

        if (index == 3)
        {
            prizeText_1.text =  "传奇宝箱x1";
        }
    }
    
    /// <summary>
    /// Board 0 marks a got prize, 1 the claimable one and 2 an upcoming one.
    /// </summary>
    public void SetImg(int index)
    {
        switch (index)
        {
            case 0:
                boardImg.sprite = board_0;
                break;
            case 1:
                boardImg.sprite = board_1;
                break;
            case 2:
                boardImg.sprite = board_2;
                break;
        }
    }

    /// <summary>
    /// Box 3 takes boxSpriteList[4] instead of a sprite on LoginPopup; other indexes leave the
    /// sprite unchanged.
    /// </summary>
    public void SetBoxImg(int index)
    {
        switch (index)
        {
            case 0:
                prizeImg_box.sprite = LoginPopup.Instance.box_0;
                break;
            case 1:
                prizeImg_box.sprite = LoginPopup.Instance.box_1;
                break;
            case 2:
                prizeImg_box.sprite = LoginPopup.Instance.box_2;
                break;
            
            case 3:
                prizeImg_box.sprite = NewGameManager.Instance.boxSpriteList[4];
                break;
        }
    }

    /// <summary>
    /// Clearing curShowEffect stops LoginPopup.Show from turning this cell's effect back on.
    /// </summary>
    public void SetHasGot()
    {
        SetImg(0);
        ShowCheckGo(true);
        effect.SetActive(false);
        state = LoginPrizeState.hasGot;
        LoginPopup.Instance.curShowEffect = null;
    }
    
    /// <summary>
    /// Registers this cell's effect, so LoginPopup.Show hides it and turns it back on 0.5 s later.
    /// </summary>
    public void SetCanClick()
    {
        SetImg(1);
        ShowCheckGo(false);
        effect.SetActive(true);
        state = LoginPrizeState.canGet;
        LoginPopup.Instance.curShowEffect = effect;
    }
    
    public void SetWillBeClick()
    {
        SetImg(2);
        ShowCheckGo(false);
        effect.SetActive(false);
        state = LoginPrizeState.willGet;
    }
}
