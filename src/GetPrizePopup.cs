/*
 * Shows a reward popup for either a diamond count or a car part. Awake stores the component in the
 * static Instance and hides the object, so callers reach it through
 * GetPrizePopup.Instance.ShowPrize. For a part, SetPropInfo pulls name, rarity and owned and
 * needed counts from _GetPropNum, then sets the frame, the name colour and the progress bar. Both
 * reward kinds appear by starting at scale zero and popping up in tweens queued on the Scheduler.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Util;
/// <summary>
/// 领取奖励弹窗
/// </summary>
public class GetPrizePopup : MonoBehaviour
{
    /// <summary>
    /// 确认按钮
    /// </summary>
    public Button confirmBtn;
    /// <summary>
    /// 钻石信息
    /// </summary>
    public Transform diamond;
    /// <summary>
    /// 零件信息
    /// </summary>
    public Transform prop;
    /// <summary>
    /// 钻石数量展示文本
    /// </summary>
    public Text diamondNumText;
    /// <summary>
    /// 零件名字展示文本
    /// </summary>
    public Text propNameText;
    /// <summary>
    /// 零件数量展示文本
    /// </summary>
    public Text propNumText;
    /// <summary>
    /// 升级数量文本（xx/xx）
    /// </summary>
    public Text propUpradeNumText;
    /// <summary>
    /// 零件图片的Image组件
    /// </summary>
    public Image propImg;
    /// <summary>
    /// 零件边框的Image组件
    /// </summary>
    public Image propFrame;
    /// <summary>
    /// 零件进度条的Image组件
    /// </summary>
    public Image propFillBar;
    /// <summary>
    /// 零件升级特效
    /// </summary>
    public GameObject effect_upgrade;
    /// <summary>
    /// 零件光效
    /// </summary>
    public GameObject effect;
    /// <summary>
    /// 不同稀有度对应的零件边框
    /// </summary>
    public Sprite[] frameSprs;
    /// <summary>
    /// 不同稀有度对应的进度条
    /// </summary>
    public Sprite[] fillBarSprs;

    public static GetPrizePopup Instance;

    void Awake()
    {
        // Instance is assigned before the object deactivates itself, so it is reachable even while
        // hidden.
        Instance = this;
        confirmBtn.onClick.AddListener(_OnConfirmBtnClick);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确认按钮的点击回调
    /// </summary>
    void _OnConfirmBtnClick()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 展示领取奖励，类型为1时展示钻石，其余类型展示零件
    /// </summary>
    /// <param name="index"></param>
    public void ShowPrize(int index, int num, int id=-1)
    {
        this.gameObject.SetActive(true);
        effect.SetActive(false);

        // Only index 1 means diamonds; any other value shows a part and requires a valid id.
        if(index == 1)
        {
            prop.gameObject.SetActive(false);
            diamond.gameObject.SetActive(true);

            SetDiamondPrize(num);
            // Zero scale is set immediately, and the 0.1 and 0.6 values passed to RunOnce bring in
            // the light effect before the pop. The pop overshoots to 1.05, dips to 0.95 and
            // settles at 1; the diamond's steps take 0.3, 0.1 and 0.1 seconds.
            diamond.DOScale(Vector2.zero, 0f);
            MonoSingleton<Scheduler>.Instance.RunOnce(() => {
                effect.SetActive(true);
            }, 0.1f, false);
            MonoSingleton<Scheduler>.Instance.RunOnce(() => {
                diamond.DOScale(Vector2.one*1.05f, 0.3f).onComplete = () => {
                    diamond.DOScale(Vector2.one*0.95f, 0.1f).onComplete = () => {
                        diamond.DOScale(Vector2.one, 0.1f);
                    };
                };
            }, 0.6f, false);
        }else
        {
            prop.gameObject.SetActive(true);
            diamond.gameObject.SetActive(false);

            SetPropNumText(num);
            SetPropInfo(id);
            // SetNativeSize resizes the image to the new part sprite, since sprites can differ in
            // size.
            propImg.sprite = Singleton<CarComponentManager>.Instance.GetPartSpriteRes(id);
            propImg.SetNativeSize();
            // Same pop as the diamond, with shorter steps of 0.2, 0.07 and 0.07 seconds.
            prop.DOScale(Vector2.zero, 0f);
            MonoSingleton<Scheduler>.Instance.RunOnce(() => {
                effect.SetActive(true);
            }, 0.1f, false);
            MonoSingleton<Scheduler>.Instance.RunOnce(() => {
                prop.DOScale(Vector2.one*1.05f, 0.2f).onComplete = () => {
                    prop.DOScale(Vector2.one*0.95f, 0.07f).onComplete = () => {
                        prop.DOScale(Vector2.one, 0.07f);
                    };
                };
            }, 0.6f, false);
        }
    
    }

    /// <summary>
    /// 设置钻石数量文本
    /// </summary>
    /// <param name="num"></param>
    public void SetDiamondPrize(int num)
    {
        diamondNumText.text = "x" + num;
    }

    /// <summary>
    /// 设置零件数量文本
    /// </summary>
    /// <param name="num"></param>
    public void SetPropNumText(int num)
    {
        propNumText.text = "x" + num;
    }

    /// <summary>
    /// 设置零件信息（名字、稀有度、数量等）
    /// </summary>
    /// <param name="id">零件ID</param>
    public void SetPropInfo(int id)
    {
        // The array is read by position: name, rarity, owned count and needed count, in the order
        // _GetPropNum builds it.
        var arr = _GetPropNum(id);
        propNameText.text = (string)arr[0];
        propNameText.color = PartRarity.GetRarityColor((int)arr[1]);
        // Rarity is used directly as an index, so frameSprs needs one sprite for every rarity
        // value.
        propFrame.sprite = frameSprs[(int)arr[1]];
        int curNum = (int)arr[2];
        int needNum = (int)arr[3];
        propUpradeNumText.text = $"{curNum}/{needNum}";
        // When owned is at least needed, the bar is full and uses the second sprite. For example,
        // 12/10 gives a full bar, while 3/10 gives fillAmount 0.3 with the first sprite. This
        // check also covers a needed count of 0, so the division below never runs with a zero
        // divisor.
        if(curNum >= needNum)
        {
            propFillBar.fillAmount = 1f;
            propFillBar.sprite = fillBarSprs[1];
        }else
        {
            propFillBar.fillAmount = (float)curNum/needNum;
            propFillBar.sprite = fillBarSprs[0];
        }
    }

    /// <summary>
    /// 根据零件ID获取相关信息（名字、稀有度、数量等）
    /// </summary>
    /// <param name="id">零件ID</param>
    private object[] _GetPropNum(int id)
    {
        // The ten-thousands part of the id selects the part category. For example, id 20015 gives
        // category 2, which reads ParsInfos[1] and the weapon config.
        int index = id / 10000;
        var listPars = Singleton<GlobaldataManager>.Instance.ParsInfos[index-1];
        // Find looks up the owned entry for this id inside that category's list.
        var part = listPars.Find(i=>i.PartID == id);

        int curNum = part.Num;
        int starNum = part.StarNum;
        int rarity = part.Rarity;

        string name = Singleton<GlobaldataManager>.Instance.ParsHandBook[id].Name;

        int needNum;
        switch(index)
        {
            case 1:
                needNum = Singleton<GetCarBodyConfig>.Instance.GetConfig(rarity, starNum).CostChip;
                break;
            case 2:
                needNum = Singleton<GetWeaponConfig>.Instance.GetConfig(rarity, starNum).CostChip;
                break;
            case 3:
                needNum = Singleton<GetCarWhellConfig>.Instance.GetConfig(rarity, starNum).CostChip;
                break;
            // Categories other than 1 to 3 get a needed count of 0, so SetPropInfo shows them with
            // a full bar.
            default:
                needNum = 0;
                break;
        }
        return new object[]{name, rarity, curNum, needNum};
    }
}
