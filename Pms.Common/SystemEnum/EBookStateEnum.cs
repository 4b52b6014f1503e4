namespace Pms.Common.SystemEnum
{
    /// <summary>
    /// 任务书在工厂中的状态（与 ETaskBookState 同值）
    /// </summary>
    public enum EBookState
    {
        /// <summary>
        /// Default and WaitPrev are both 0, so a name read back from the number can be either one.
        /// Compare values, not names.
        /// </summary>
        Default = ETaskBookState.DEFAULT,
        /// <summary>
        /// 等待前一任务书完成
        /// </summary>
        WaitPrev = ETaskBookState.DEFAULT,
        /// <summary>
        /// 等待解析步骤书
        /// </summary>
        WaitAnalyze = ETaskBookState.Execute,
        /// <summary>
        /// 步骤书已生成，可被调用
        /// </summary>
        Called = ETaskBookState.Ready
    }
}
