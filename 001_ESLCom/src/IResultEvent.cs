namespace ESL_Com
{
    /// <summary>
    /// 暴露委托
    /// </summary>
    public delegate void Del(string s);

    /// <summary>
    /// 事件接口
    /// </summary>
    public interface IResultEvent
    {
        /// <summary>
        /// 暴露接口内的成员
        /// </summary>
        event Del GetResult;
    }
}
