/// <summary>
/// The lobby guide's steps (GuideManager.curStep), in the order the guide shows them.
/// </summary>
public enum Step
{
    //介绍金币
    mainStep_0,
    //介绍钻石，引导打开宝箱
    mainStep_1,
    //介绍碎片仓库
    mainStep_2,
    //普通提示
    mainStep_3,
    //商城提示
    shopStep,
    //长按重组
    refitStep_0,
    refitStep_1,
    refitStep_2,
    //引导重组
    composeStep_1
}
