/*
 * Drives a paged map popup in which each map level is a 720-unit-wide page on one strip under
 * dituRoot, slid horizontally with DOTween. Show(level) opens the popup and calls MovePage, and
 * the left and right buttons step curDituLevel by one and slide to the new page. After every
 * slide, _SetBtn and _SetDituItem refresh the arrows, title, lock text and lock overlay from the
 * current level. Buttons are disabled for the length of each tween so a second click cannot start
 * a slide before the first has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 地图弹窗
/// </summary>
public class DituPopup : PopupManager
{
    /// <summary>
    /// 地图UI根节点
    /// </summary>
    public Transform dituRoot;
    /// <summary>
    /// 左切换地图按钮
    /// </summary>
    public Button leftBtn;
    /// <summary>
    /// 右切换地图按钮
    /// </summary>
    public Button rightBtn;
    /// <summary>
    /// 地图名字
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 锁说明
    /// </summary>
    public Text lockText;
    /// <summary>
    /// 当前地图等级
    /// </summary>
    public int curDituLevel;
    /// <summary>
    /// 地图上的item
    /// </summary>
    public Transform[] dituItems;

    /// <summary>
    /// Listeners are added once here, so both arrow buttons must be assigned before the object
    /// starts.
    /// </summary>
    void Start()
    {
        leftBtn.onClick.AddListener(_OnLeftBtnClick);
        rightBtn.onClick.AddListener(_OnRightBtnClick);
    }

    /// <summary>
    /// 打开地图弹窗
    /// </summary>
    /// <param name="level">进入到几级地图</param>
    public void Show(int level)
    {
        // The popup is shown before MovePage, so the slide starts with the map already visible.
        Show();
        MovePage(level);
    }

    /// <summary>
    /// 隐藏地图弹窗，重写此方法，因为原方法需要传入delayTime，导致整个地图的切换动画时间变长
    /// </summary>
    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化函数，主要是控制地图上的道具的显隐
    /// </summary>
    public void Init()
    {
        //防护服道具图展示
        for(int i=0;i<4;i++)
        {
            // Each of the first four items shows its first child only when its index is above
            // sceneLevel. For example, with sceneLevel 1, items 2 and 3 show it and items 0 and 1
            // hide it.
            if(i > Singleton<GlobaldataManager>.Instance.sceneLevel)
            {
                dituItems[i].GetChild(0)?.gameObject.SetActive(true);
            }else
            {
                dituItems[i].GetChild(0)?.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 移动至指定地图
    /// </summary>
    /// <param name="targetLevel">进入到几级地图</param>
    public void MovePage(int targetLevel)
    {
        // Both arrows stay disabled until the slide's completion callback turns them back on.
        _BtnControl(false);
        //根据目标地图等级计算地图所要移动的分量
        var moveX = targetLevel * 720 * -1;
        // Page offsets are negative multiples of 720, so level 2 gives -1440. Level 0 gives 0, so
        // that move uses a zero duration and lands at once.
        var duration = moveX == 0 ? 0f : 0.5f;

        // Snapping the strip back to x = 0 first means the animation always runs from the first
        // page, whatever page was showing before.
        dituRoot.DOLocalMoveX(0, 0, false);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.flipPage, 1f);

        // curDituLevel is only updated when the tween completes, so it keeps the old level while
        // the slide is running.
        dituRoot.DOLocalMoveX(moveX, duration, false).onComplete = () => {
            _BtnControl(true);
            curDituLevel = targetLevel;
            _SetBtn(targetLevel);
            _SetDituItem();
        };
    }

    /// <summary>
    /// 控制按钮的交互性
    /// </summary>
    /// <param name="b"></param>
    private void _BtnControl(bool b)
    {
        leftBtn.interactable = b;
        rightBtn.interactable = b;
    }

    /// <summary>
    /// 根据地图等级更改按钮的相关参数
    /// </summary>
    /// <param name="level"></param>
    private void _SetBtn(int level)
    {
        // Level 0 is the first page, so only the right arrow shows there; level 4 is the last, so
        // only the left arrow shows.
        if(level == 0)
        {
            leftBtn.gameObject.SetActive(false);
            rightBtn.gameObject.SetActive(true);
            return;
        }

        if(level == 4)
        {
            leftBtn.gameObject.SetActive(true);
            rightBtn.gameObject.SetActive(false);
            return;
        }

        leftBtn.gameObject.SetActive(true);
        rightBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// 更改地图锁定说明（主要是防护服解锁说明）
    /// </summary>
    private void _SetDituItem()
    {
        // Level 4 gets placeholder text for both title and lock and returns before dituItems is
        // touched.
        if(curDituLevel == 4)
        {
            titleText.text = "敬请期待";
            lockText.text = "敬请期待";
            return;
        }

        // The title puts a 1-based number in front of the scene name, so level 3 appears as "4."
        // followed by its name.
        titleText.text = $"{curDituLevel+1}.{Singleton<GetDituCfg>.Instance.GetSceneName(curDituLevel)}";
        // A page counts as locked while oldLevel is below the unlock level configured for it. A
        // locked page shows the lock text and the item's first child; an unlocked page hides that
        // child.
        if(Singleton<GlobaldataManager>.Instance.oldLevel < Singleton<GetDituCfg>.Instance.GetUnlockLevel(curDituLevel))
        {
            lockText.text = $"{Singleton<GetDituCfg>.Instance.GetLevelName(curDituLevel)}解锁";
            dituItems[curDituLevel].GetChild(0)?.gameObject.SetActive(true);
            return;
        }

         lockText.text = "已解锁";
        dituItems[curDituLevel].GetChild(0)?.gameObject.SetActive(false);
    }

    /// <summary>
    /// 左按钮的点击回调
    /// </summary>
    void _OnLeftBtnClick()
    {
        // The level changes before the slide starts, so the target offset and the completion
        // refresh both use the new value.
        curDituLevel--;
        var moveX = curDituLevel * 720 * -1;
        _BtnControl(false);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.flipPage, 1f);
        dituRoot.DOLocalMoveX(moveX, 0.3f, false).onComplete = () => {
            _BtnControl(true);
            _SetBtn(curDituLevel);
            _SetDituItem();
        };
    }

    /// <summary>
    /// 右按钮的点击回调
    /// </summary>
    void _OnRightBtnClick()
    {
        // This mirrors the left handler with +1. The 0.3-second slide is shorter than MovePage's
        // 0.5 seconds.
        curDituLevel++;
        var moveX = curDituLevel * 720 * -1;
        _BtnControl(false);
        SoundManager.Instance.PlayOtherSound(SoundManager.OtherSound.flipPage, 1f);
        dituRoot.DOLocalMoveX(moveX, 0.3f, false).onComplete = () => {
            _BtnControl(true);
            _SetBtn(curDituLevel);
            _SetDituItem();
        };
    }
}
