namespace GARVIVEX.Base
{
    /// <summary>
    /// 实体基类：主键 id
    /// </summary>
    public class BaseModel<T>
    {
        public T id { get; set; }
    }

    /// <summary>
    /// 树形实体基类（T_Orgs、T_Entrys）
    /// </summary>
    public class TreeBaseModel : BaseModel<int>
    {
        public int parentid { get; set; }
        /// <summary>
        /// 全路径标识，如 "1.2.3."
        /// </summary>
        public string fullid { get; set; }
        public string type { get; set; }
        public string text { get; set; }
        public int sortindex { get; set; }
    }
}
