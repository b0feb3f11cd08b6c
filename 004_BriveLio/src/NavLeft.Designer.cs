using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
    // 主要负责左边小窗口的显示
    // 小窗口显示已经加载的原始观测数据文件以及自检文件列表
    public partial class NavLeft : DockContent
    {
        private System.ComponentModel.IContainer components = null;
        private TreeView treeViewLeftNav;
        private const string tagNode = "AutoCheckFiles";
        SettingsForm settingForm;
        Property property;
        MainForm mainform;

        public NavLeft(Form parent)
        {
            InitializeComponent();
            mainform = (MainForm)parent;
            property = new Property(parent);
        }

        public void SetProperty(Property prop)
        {
            property = prop;
        }

        public void SetSettingForm(SettingsForm settingsform)
        {
            settingForm = settingsform;
        }

        public event SelectedTreeNode OnSelectedTreeNode;
        
        // 初始化一个选树方法，获取当选中的树节点
        public TreeNode GetSelectedNode()
        {
            return  this.treeViewLeftNav.SelectedNode;
        }

        // 判断是否选中某个有效的树节点，即观测文件列表树节点
        public bool IsSelectedNodeObs()
        {
            if(this.treeViewLeftNav.Nodes[0].Nodes.Count == 0)
            {
                return false;
            }
    
            TreeNode obsNode = this.treeViewLeftNav.Nodes[0].Nodes[0];

            if (this.treeViewLeftNav.SelectedNode != null
                && this.treeViewLeftNav.SelectedNode.Parent != null
                && this.treeViewLeftNav.SelectedNode.Parent == obsNode)
            {
                    return true;
            }

            return false;
        }

        // 发送跟随事件方法..
        public void SendSelectedTreeNodeEvent(TreeNodeSelectedEventArgs e)
        {
            if (OnSelectedTreeNode != null)
            {
                OnSelectedTreeNode(this, e);
            }
        }

        public void SelectedObsListRowHandler(object sender, SelectedRowEventArgs e)
        {
            if (e == null)
                return;

            if (this.treeViewLeftNav.InvokeRequired)
                return;

            TreeNode obsNode = treeViewLeftNav.Nodes[0].Nodes[0];
            foreach (TreeNode node in obsNode.Nodes)
            {
                if (node.Text == e.FileName)
                {
                    treeViewLeftNav.SelectedNode = node;
                    
                    // 跟新左侧面板上的文件属性
                    if (settingForm != null && !settingForm.IsDisposed)
                    {
                        settingForm.UpdatePropertyGrid();
                    }
                }               
            }
        }

        // 当观测数据加载完毕后，引发树结构添加文件节点事件
        public void ObsfilesLoadedHandler(object sender, ObsFilesLoadedEventArgs e)
        {
			EventHandler invoker = delegate
            {
            	try
                {
                	this.AddingObsFiles(e.obsFiles, e.ObsPropertyList, e.QCSettingsListList, e.rnxOptionList);
                }
				catch (Exception ex)
                {
					MessageBox.Show(ex.Message);
				}
			};
			BeginInvoke(invoker);

        }

        // 清除所有观测文件节点
        public void ClearObsFileNodes()
        {
            TreeNode obsNode = treeViewLeftNav.Nodes[0].Nodes[0];
            TreeNodeCollection nodes = obsNode.Nodes;
            nodes.Clear();
        }

        public void AddingObsFiles(List<ObsfileInfo> obsFiles, List<ObsFileProperty> ObsPropertyList, 
            List<IxbeVex.QCSettingParamCLR> QCSettingsList, List<RINEXOptionProptery> rnxOptionList)
        {
            bool bFind = false;

            TreeNode obsNode = treeViewLeftNav.Nodes[0].Nodes[0];

            TreeNodeCollection nodes = obsNode.Nodes;
            for (int i = 0; i < obsFiles.Count; i++)
            {
                ObsfileInfo info = obsFiles[i];
                TreeNode node = new TreeNode();

                ObsFileTreeTag tag = new ObsFileTreeTag();
                node.Name = info.FileName;
                node.Text = info.FileName;
                tag.obsFileProperty = ObsPropertyList[i];
                tag.qcSettingParamCLR = QCSettingsList[i];
                tag.rnxOption = rnxOptionList[i];
                node.Tag = tag;

                bFind = false;
                for (int j = 0; j < nodes.Count; j++)
                {
                    if (nodes[j].Name == node.Name)
                    {
                        nodes.RemoveAt(j);
                        nodes.Insert(j, node);
                        bFind = true;
                        break;
                    }
                }
                
                if (!bFind)
                {
                    nodes.Add(node);
                }
            }



            treeViewLeftNav.Nodes[0].Expand();
            obsNode.ExpandAll();

            if (!IsSelectedNodeObs() && nodes.Count > 0)
            {
                //选中树节点中第一个节点
                treeViewLeftNav.SelectedNode = nodes[0];

                // 引发选中树节点加载数据，只是主动引发，并没有点击选中树节点
                TreeViewEventArgs args = new TreeViewEventArgs(treeViewLeftNav.SelectedNode, TreeViewAction.Expand);
                navTree_AfterSelect(this, args);
            }
        }

        public void AddingAutoCheckFiles(List<SqlFirmwareResult> firmresults)
        {
            bool bFind = false;

            TreeNode rootNode = treeViewLeftNav.Nodes[0];
            TreeNode checkFilesNode = rootNode.Nodes[1];

            TreeNodeCollection nodes = checkFilesNode.Nodes;
            for (int i = 0; i < firmresults.Count; i++)
            {
                SqlFirmwareResult info = firmresults[i];
                TreeNode node = new TreeNode();

                AutoCheckFileTreeTag tag = new AutoCheckFileTreeTag();
                node.Name = info.fileName;
                node.Text = info.fileName;
                tag.fileName = node.Name;
                node.Tag = tag;

                bFind = false;
                for (int j = 0; j < nodes.Count; j++)
                {
                    if (nodes[j].Name == node.Name)
                    {
                        nodes.RemoveAt(j);
                        nodes.Insert(j, node);
                        bFind = true;
                        break;
                    }
                }

                if (!bFind)
                {
                    nodes.Add(node);
                }
            }

            treeViewLeftNav.Nodes[0].Expand();
            checkFilesNode.ExpandAll();
        }
        // 当左侧面板树节点选中后触发
        private void navTree_AfterSelect(object sender, TreeViewEventArgs e)
        {

            try
            {
                if (e.Node == null)
                {
                    return;                 
                }

                TreeNode obsNode = treeViewLeftNav.Nodes[0].Nodes[0];
                TreeNode autochecknode = treeViewLeftNav.Nodes[0].Nodes[1];
                TreeNodeCollection nodes = obsNode.Nodes;


                //-------------------------------------
                // 观测文件数据被选中
                if (e.Node.Parent == obsNode)
                {
                    ObsFileTreeTag treetag = e.Node.Tag as ObsFileTreeTag;

                    if (treetag == null)
                        return;

                    this.property.SetPropertyObject(treetag.obsFileProperty);

                    // 更行左侧观测文件列表的属性信息
                    if (settingForm != null && !settingForm.IsDisposed)
                    {
                        settingForm.UpdatePropertyGrid();
                    }

                    // 如果该节点是被单击选中的树节点，该属性值为Mouse
                    // 如果该节点是被选中的，可能是mouble或者展开或者Keyboard的
                    //                               如果从可视像文件列表面板上选中的，该节点就是被选中的
                    if (e.Action != TreeViewAction.Unknown)
                    {
                        TreeNodeSelectedEventArgs tArgs = new TreeNodeSelectedEventArgs((ObsFileTreeTag)e.Node.Tag);

                        SendSelectedTreeNodeEvent(tArgs);
                    }
                }

                //-------------------------------------
                // 自动合并后自检文件被选中
                else if (e.Node.Parent == autochecknode)
                {
                    AutoCheckFileTreeTag treetag = e.Node.Tag as AutoCheckFileTreeTag;
                    if (treetag == null)
                        return;

                    if (e.Action != TreeViewAction.Unknown)
                    {
                        TreeNodeSelectedEventArgs tArgs = new TreeNodeSelectedEventArgs((AutoCheckFileTreeTag)e.Node.Tag);

                        SendSelectedTreeNodeEvent(tArgs);
                    }
                }

            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }
        
        // 树节点被双击后触发
        private void navTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode obsNode = treeViewLeftNav.Nodes[0].Nodes[0];
            TreeNodeCollection nodes = obsNode.Nodes;

            try
            {
                // 判断选中树结构是否为文件节点，如果不是则直接返回
                if (e.Node.Parent == obsNode)
                {
                    // 判断Tagg信息
                    ObsFileTreeTag treetag = e.Node.Tag as ObsFileTreeTag;

                    if (treetag == null)
                        return;

                    this.property.SetPropertyObject(treetag.obsFileProperty);

                    // 显示左侧文件属性
                    this.property.ShowExpanded();

                    if (settingForm != null && !settingForm.IsDisposed)
                    {
                         settingForm.UpdatePropertyGrid();
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }
    

        private void treeViewLeftNav_MouseDown(object sender, MouseEventArgs e)
        {
        }

        private void treeViewLeftNav_MouseUp(object sender, MouseEventArgs e)
        {
            treeViewLeftNav.SelectedNode = treeViewLeftNav.GetNodeAt(e.X, e.Y);
            navTree_AfterSelect(sender, new TreeViewEventArgs(treeViewLeftNav.SelectedNode, TreeViewAction.ByMouse));
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            // 如果关闭该窗口，只是简单的隐藏
            Hide();

            e.Cancel = true;
            base.OnClosing(e);
        }

        /// <summary> 
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavLeft));
            this.treeViewLeftNav = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeViewLeftNav
            // 
            resources.ApplyResources(this.treeViewLeftNav, "treeViewLeftNav");
            this.treeViewLeftNav.HideSelection = false;
            this.treeViewLeftNav.ItemHeight = 20;
            this.treeViewLeftNav.Name = "treeViewLeftNav";
            this.treeViewLeftNav.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewLeftNav.Nodes")))});
            this.treeViewLeftNav.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navTree_AfterSelect);
            this.treeViewLeftNav.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.navTree_NodeMouseDoubleClick);
            this.treeViewLeftNav.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewLeftNav_MouseDown);
            this.treeViewLeftNav.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewLeftNav_MouseUp);
            // 
            // NavLeft
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.treeViewLeftNav);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom));
            this.HideOnClose = true;
            this.Name = "NavLeft";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeftAutoHide;
            this.ResumeLayout(false);

        }
        #endregion

    }
}
