/*
 * Shows file and folder pickers, and opens Telerik windows for view models. File dialogs take
 * their settings from a dialog model and are shown modally; when the user confirms, the chosen
 * names are copied back into that same model and returned. On cancel, an empty string or an empty
 * list is returned. Windows are built from the DataTemplate that the application resources hold
 * under the model's type, are owned by the most recently opened window, and close when a closable
 * data context asks them to.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common
{
    public class WindowingService : IWindowingService
    {
        #region private methos
        /// <summary>
        /// Copies the shared settings from the model onto a fresh dialog; the model's FileOk
        /// handler is attached to each new dialog instance.
        /// </summary>
        private static void SetupFileDialog(FileDialog fd, FileDialogModel m)
        {
            fd.AddExtension = m.AddExtension;
            fd.CheckFileExists = m.CheckFileExists;
            fd.CheckPathExists = m.CheckPathExists;
            fd.DefaultExt = m.DefaultExt;
            fd.DereferenceLinks = m.DereferenceLinks;
            fd.FileName = m.FileName;
            fd.Filter = m.Filter;
            fd.FilterIndex = m.FilterIndex;
            fd.InitialDirectory = m.InitialDirectory;
            fd.Title = m.Title;
            fd.ValidateNames = m.ValidateNames;
            fd.FileOk += m.FileOk;
        }

        /// <summary>
        /// Runs only after the user confirms, so the model ends up holding both its inputs and the
        /// chosen names.
        /// </summary>
        private static void SetupFileModel(FileDialogModel m, FileDialog fd)
        {
            m.FileName = fd.FileName;
            m.FileNames = fd.FileNames;
            m.SafeFileName = fd.SafeFileName;
            m.SafeFileNames = fd.SafeFileNames;
        }
        #endregion
        #region IWindowingService
        public string GetFilePathForOpen(OpenFileDialogModel model)
        {
            var fd = new OpenFileDialog();
            SetupFileDialog(fd, model);
            // Single selection is forced here whatever the model says; GetFilesPathForOpen forces
            // the opposite.
            fd.Multiselect = false;
            fd.ReadOnlyChecked = model.ReadOnlyChecked;
            fd.ShowReadOnly = model.ShowReadOnly;
            // ShowDialog returns a nullable bool, and both false and null are treated as cancel.
            if (fd.ShowDialog() == true)
            {
                SetupFileModel(model, fd);
                return model.FileName;
            }
            return string.Empty;
        }
        public IEnumerable<string> GetFilesPathForOpen(OpenFileDialogModel model)
        {
            var fd = new OpenFileDialog();
            SetupFileDialog(fd, model);
            fd.Multiselect = true;
            fd.ReadOnlyChecked = model.ReadOnlyChecked;
            fd.ShowReadOnly = model.ShowReadOnly;
            if (fd.ShowDialog() == true)
            {
                SetupFileModel(model, fd);
                return model.FileNames;
            }
            return new List<string>();
        }
        public string GetFilePathForWrite(SaveFileDialogModel model)
        {
            var fd = new SaveFileDialog();
            SetupFileDialog(fd, model);
            fd.CreatePrompt = model.CreatePrompt;
            fd.OverwritePrompt = model.OverwritePrompt;
            if (fd.ShowDialog() == true)
            {
                SetupFileModel(model, fd);
                return model.FileName;
            }
            return string.Empty;
        }

        public string GetPath()
        {
            var fbd = new System.Windows.Forms.FolderBrowserDialog();
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = fbd.SelectedPath;
                // Ensures a trailing separator so callers can append a file name directly:
                // "C:\Data" becomes "C:\Data\", while "C:\" stays unchanged.
                if (!path.EndsWith(@"\") && !path.EndsWith(@"/"))
                {
                    path += @"\";
                }
                return path;
            }
            return string.Empty;
        }

        public Window LastWindow
        {
            get
            {
                // With no open windows, the count is 0 and last is -1, so null is returned and a
                // new window gets no owner.
                var last = AppBase.Current.Windows.Count - 1;
                return last >= 0 ? AppBase.Current.Windows[last] : null;
            }
        }

        /// <summary>
        /// Returns null when no template exists for the model's type; otherwise returns the
        /// window's DialogResult after it closes.
        /// </summary>
        public bool? ShowDialog(object dlgModel)
        {
            var dlg=CreateWindow(dlgModel);
            if (dlg != null)
            {
                dlg.ShowDialog();
                return dlg.DialogResult;
            }
            return null;
        }

        /// <summary>
        /// Shows the window without blocking and returns true, or returns false when no template
        /// was found; it never returns null.
        /// </summary>
        public bool? ShowWindow(object windowModel)
        {
            var dlg = CreateWindow(windowModel);
            dlg?.Show();
            return dlg != null;
        }
        #endregion

        private RadWindow CreateWindow(object model)
        {
            var key = new DataTemplateKey(model.GetType());
            var resourceDictionary = AppBase.Current.Resources;
            var template = AppBase.Current.Resources[key] as DataTemplate;
            if (template != null)
            {
                // The template's root element is expected to be a RadWindow.
                var dlg = template.LoadContent() as RadWindow;
                dlg.Owner = LastWindow;
                // Subscribed before DataContext is assigned, so the assignment below fires this
                // handler and links the model's RequestClose event to closing the window.
                dlg.DataContextChanged += (x, y) =>
                {
                    if (dlg.DataContext is IClosable)
                    {
                        (dlg.DataContext as IClosable).RequestClose += (_, __) => dlg.Close();
                    }
                };
                dlg.DataContext = model;
                dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return dlg;
            }
            return null;
        }
    }
}
