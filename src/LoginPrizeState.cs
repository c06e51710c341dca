/// <summary>
/// State of one day's cell on a daily login page (LoginItem, LoginPrizeItem).
/// </summary>
public enum LoginPrizeState
{
    //已领取
    hasGot,
    //今天可领取
    canGet,
    //以后可领取
    willGet
}
