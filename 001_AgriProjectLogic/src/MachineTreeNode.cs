using System.Collections.Generic;
using GARVIVEX.Base;

namespace AgriProject.Logic
{
    /// <summary>
    /// 用于页面加载树形控件的节点类。
    /// </summary>
    public class MachineTreeNode
    {
        /// <summary>
        /// 标识
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 全标识
        /// </summary>
        public string fullid { get; set; }
        /// <summary>
        /// 上级标识
        /// </summary>
        public string parentid { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int? sortindex { get; set; }
        /// <summary>
        /// 显示文本
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 节点类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 子节点
        /// </summary>
        public List<MachineTreeNode> children { get; set; }
        /// <summary>
        /// 树的状态
        /// </summary>
        public TreeNodeState state { get; set; }
    }
}
