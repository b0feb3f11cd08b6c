/*
 * Data carriers for the file tree. Each node's Tag holds either an ObsFileTreeTag or an
 * AutoCheckFileTreeTag, and the selection event passes on one of them. The loaded-files arguments
 * carry four lists read together by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
    // 设计一个跟随选中树节点事件的类
    public class TreeNodeSelectedEventArgs : EventArgs
    {
        public ObsFileTreeTag obsTreeTag;
        public AutoCheckFileTreeTag autoCheckTreeTag;

        public TreeNodeSelectedEventArgs(ObsFileTreeTag obstreetag, AutoCheckFileTreeTag autochecktag)
        {
            this.obsTreeTag = obstreetag;
            this.autoCheckTreeTag = autochecktag;
        }

        /// <summary>
        /// Leaves autoCheckTreeTag null, so a receiver can tell which kind of node was selected.
        /// </summary>
        public TreeNodeSelectedEventArgs(ObsFileTreeTag obstreetag)
        {
            this.obsTreeTag = obstreetag;
        }

        public TreeNodeSelectedEventArgs(AutoCheckFileTreeTag autochecktag)
        {
            this.autoCheckTreeTag = autochecktag;
        }
    }

    public class ObsFileTreeTag
    {
        public ObsFileProperty obsFileProperty;
        public IxbeVex.QCSettingParamCLR qcSettingParamCLR;
        public RINEXOptionProptery rnxOption;

        public ObsFileTreeTag()
        {
        }
    }

    public class AutoCheckFileTreeTag
    {
        public string fileName;
    }

    public class ObsFilesLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// AddingObsFiles reads index i from all four lists, so each list must be at least as long
        /// as obsFiles.
        /// </summary>
        public List<ObsfileInfo> obsFiles;
        public List<ObsFileProperty> ObsPropertyList;
        public List<IxbeVex.QCSettingParamCLR> QCSettingsListList;
        public List<RINEXOptionProptery> rnxOptionList;

        public ObsFilesLoadedEventArgs()
        {

        }
    }

}
