/*
 * Lists the outcome codes a result can carry, from Success to Busy.
 */
namespace GARVIVEX.Web
{
    /// <summary>
    /// 返回结果标识
    /// </summary>
    public enum ResultFlag
    {
        Success,
        Faile,
        Faild,
        Error,
        Warning,
        Busy
    }
}
