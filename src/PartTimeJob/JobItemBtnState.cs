namespace PartTimeJob
{
    /// <summary>
    /// The state of a job row's button; JobItem.SetBtnState casts 0, 1 and 2 to it.
    /// </summary>
    public enum JobItemBtnState
    {
        //开始打工
        begin = 0,
        //打工中，按钮不可用
        waiting = 1,
        //可领取
        standBy = 2
    }
}
