/*
 * Data shape for one node of the page's jsTree control. Nodes nest through children, and the
 * lowercase property names are the keys written when a node is serialised for the page.
 */
using System.Collections.Generic;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 页面树形控件(jsTree)的节点
    /// </summary>
    public class TreeNode
    {
        public int id { get; set; }
        public int parentid { get; set; }
        public string fullid { get; set; }
        public int sortindex { get; set; }
        public string text { get; set; }
        public string type { get; set; }
        public TreeNodeState state { get; set; }
        public List<TreeNode> children { get; set; }
    }

    /// <summary>
    /// 树节点状态
    /// </summary>
    public class TreeNodeState
    {
        public bool opened { get; set; }
        public bool selected { get; set; }
        public bool disabled { get; set; }
    }
}
