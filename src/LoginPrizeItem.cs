/*
 * Drives one daily sign-in prize slot: a click marks the slot claimed, plays the click sound if
 * enabled, then grants the reward for index through MyGameManager's dlMgr or tpMgr and reports
 * coin rewards through JuLiangUN. The three Set methods switch the slot between its claimed,
 * claimable and upcoming looks. Each one sets the button, three dlMgr sprites, the label and state
 * together, so state matches what is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LoginPrizeItem : MonoBehaviour
{
    public Image topImg;
    public Image bottomImg;
    public Image middleImg;
    public Text bottomText;

    public Button botBtn;
    public LoginPrizeState state;

    public int index;//代表第几天的奖励 0,1,2,3,4,5,6

    // Start is called before the first frame update
    void Start()
    {
        // After any Set call, only SetCanClick's look leaves botBtn enabled to accept clicks.
        botBtn.onClick.AddListener(_OnbtnClick);
    }

    private void _OnbtnClick()
    {
        // Marking the slot claimed comes first, so botBtn is disabled before the reward is granted
        // and a second click cannot grant it again.
        SetHasGot();
        if (Singleton<GlobaldataManager>.Instance.isPlaySound)
        {
            SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.click, 1f);
        }
        // Indexes 0 to 6 map to rising coin amounts; any other value only marks the slot claimed,
        // with no reward and no report.
        switch (index)
        {
            case 0:
                MyGameManager.instance.dlMgr.ShowGetCoinTips(200000);
                // Transform.Find searches direct children only, so the slot needs a child with
                // this exact name or the gameObject access throws.
                transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "200000");
                break;
            case 1:
                MyGameManager.instance.dlMgr.ShowGetCoinTips(2000000);
                transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "2000000");
                break;
            case 2:
                // Past the seventh login day this slot pays coins. Until then it passes 40 to
                // ShowNewcar instead, leaves the effect child active and sends no coin report.
                if (Singleton<GlobaldataManager>.Instance.loginDay>7)
                {
                    MyGameManager.instance.dlMgr.ShowGetCoinTips(5000000);
                    transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                    JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "5000000");
                }
                else
                {
                    MyGameManager.Instance.tpMgr.ShowNewcar(40);
                }
            
                break;
            case 3:
                MyGameManager.instance.dlMgr.ShowGetCoinTips(10000000);
                transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "10000000");
                break;
            case 4:
                MyGameManager.instance.dlMgr.ShowGetCoinTips(20000000);
                transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "20000000");
                break;
            case 5:
                MyGameManager.instance.dlMgr.ShowGetCoinTips(50000000);
                transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "50000000");
                break;
            case 6:
                // Same split as index 2: 80000000 coins after day seven, or ShowNewcar(41) before
                // it.
                if (Singleton<GlobaldataManager>.Instance.loginDay>7)
                {
                    MyGameManager.instance.dlMgr.ShowGetCoinTips(80000000);
                    transform.Find("vfx_ui_qiandao").gameObject.SetActive(false);
                    JuLiangUN.Instance.SendGetCoins("coin", "qian_dao", "80000000");
                }
                else
                {
                    MyGameManager.Instance.tpMgr.ShowNewcar(41);
                }
                break;
            default:
                break;
        }
    }

    public void SetHasGot()
    {
        botBtn.enabled = false;
        topImg.sprite = MyGameManager.Instance.dlMgr.top_3;
        middleImg.sprite = MyGameManager.Instance.dlMgr.middle_3;
        bottomImg.sprite = MyGameManager.Instance.dlMgr.bottom_3;
        bottomText.text = "<color=#E6D5C8FF>" + "已领取" + "</color>";
        state = LoginPrizeState.hasGot;
    }

    public void SetCanClick()
    {
        botBtn.enabled = true;
        topImg.sprite = MyGameManager.Instance.dlMgr.top_2;
        middleImg.sprite = MyGameManager.Instance.dlMgr.middle_2;
        bottomImg.sprite = MyGameManager.Instance.dlMgr.bottom_2;
        bottomText.text = "<color=#ffffff>" + "立即领取" + "</color>";
        state = LoginPrizeState.canGet;
    }

    /// <summary>
    /// Shares SetHasGot's disabled button and _3 sprites and differs only in label text, white
    /// colour and state, so an upcoming slot looks like a claimed one except for its text.
    /// </summary>
    public void SetWillBeClick()
    {
        botBtn.enabled = false;
        topImg.sprite = MyGameManager.Instance.dlMgr.top_3;
        middleImg.sprite = MyGameManager.Instance.dlMgr.middle_3;
        bottomImg.sprite = MyGameManager.Instance.dlMgr.bottom_3;
        bottomText.text = "<color=#ffffff>" + "即将领取" + "</color>";
        state = LoginPrizeState.willGet;
    }
}
