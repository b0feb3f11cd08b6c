/*
 * Event argument types: one carries a selected file name given at construction, the other an
 * ObsfileInfo set afterwards through its public field.
 */
using System;
using System.Windows.Forms;

namespace BriveLio
{
    public class SelectedRowEventArgs : EventArgs
    {
        public string FileName;

        public SelectedRowEventArgs(string fileName)
        {
            FileName = fileName;
        }
    }

    public class ObsFileEditedEventArgs : EventArgs
    {
        public ObsfileInfo obsfileinfo;

        public ObsFileEditedEventArgs()
        {
        }
    }
}
