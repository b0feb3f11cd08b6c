/*
 * Manages the photo, voice or video files attached to one property of a map feature. The property
 * stores the attached names, without extensions, joined by '&'. The files themselves live in a
 * Media subfolder next to the GIS project file, in a further folder named after the media type.
 * Init must run first: it parses the property, resolves each name to a file by its name without
 * extension, and fills the observable collection. Add and Delete keep the collection, the name
 * list and the feature property in step, commit the feature, and announce each change through the
 * event broker topics.
 */
using bbv.Common.EventBroker;
using static GARVIVEX.NORVOVIO.Common.Enums;
using GARVIVEX.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class MultiMediaManager
    {
        private string _rootPath = "";

        private string _propertyName;

        /// <summary>
        /// Holds the names in the order they are stored in the feature property; Add and Delete
        /// write this list back to the property.
        /// </summary>
        private List<string> _propertyPaths = new List<string>();

        private ObservableCollection<MultiMedia> _multiMedia = new ObservableCollection<MultiMedia>();

        private Feature _feature;

        [EventPublication("topics://MCO.MultiMediaSetChanged")]
        public event EventHandler<MultiMediaSetEventArgs> MultiMediaSetChanged;

        [EventPublication("topics://MCO.MultiMediaAdded")]
        public event EventHandler<MultiMediaEventArgs> MultiMediaAdded;

        [EventPublication("topics://MCO.MultiMediaRemoved")]
        public event EventHandler<MultiMediaRemovedEventArgs> MultiMediaRemoved;

        public string Type { get; set; }

        public string RootPath
        {
            get
            {
                return _rootPath;
            }
        }

        public ObservableCollection<MultiMedia> ListMultiMedia
        {
            get
            {
                return _multiMedia;
            }
        }

        public MultiMediaManager()
        {
            // Registering in the global scope lets the broker deliver the EventPublication events
            // to subscribers elsewhere.
            Services.EventService.Register(EventScope.GlobalScope, this);
        }

        public void Init(string type, string propertyName, Feature feature)
        {
            Type = type;
            _propertyName = propertyName;
            _feature = feature;
            object value = _feature.GetValue(_propertyName);
            _propertyPaths.Clear();
            // A null value or the text "0" means nothing is attached. For example, "img1&img2&"
            // splits into "img1", "img2" and an empty piece, and only the first two are kept.
            if (value != null && value.ToString() != "0")
            {
                string[] storedPaths = value.ToString().Split('&');
                foreach (string storedPath in storedPaths)
                {
                    if (!string.IsNullOrEmpty(storedPath))
                    {
                        _propertyPaths.Add(storedPath);
                    }
                }
            }
            GISProject gisProject = (ProjectMangerBase.Instance.CurrentProject as NORVOVIOProject).GISProject as GISProject;
            // Without a GIS project, the root path and the collection keep their previous values,
            // even though the name list has already been replaced.
            if (gisProject != null)
            {
                _multiMedia.Clear();
                // The path ends with a backslash, so file names are appended to it directly.
                _rootPath = FileUtils.GetPathFromFullPath(gisProject.FullPath) + "\\Media\\" + Type + "\\";
                foreach (string propertyPath in _propertyPaths)
                {
                    if (string.IsNullOrEmpty(propertyPath))
                    {
                        continue;
                    }
                    // Photos are added only when a matching file exists, because the image must be
                    // decoded. Voice and video entries are added even when no file is found, in
                    // which case Path equals the folder itself. Any other type adds nothing.
                    if (type == "Photos")
                    {
                        string fileName = GetFileName(_rootPath, propertyPath);
                        if (fileName != "")
                        {
                            string filePath = _rootPath + fileName;
                            _multiMedia.Add(new MultiMedia
                            {
                                Name = propertyPath,
                                ImageUri = GenerateImage(filePath),
                                Type = MultiMediaType.Photo
                            });
                        }
                    }
                    else
                    {
                        if (type == "Voice")
                        {
                            _multiMedia.Add(new MultiMedia
                            {
                                Name = propertyPath,
                                Path = _rootPath + GetFileName(_rootPath, propertyPath),
                                Type = MultiMediaType.Audio
                            });
                        }
                        if (type == "Video")
                        {
                            _multiMedia.Add(new MultiMedia
                            {
                                Name = propertyPath,
                                Path = _rootPath + GetFileName(_rootPath, propertyPath),
                                Type = MultiMediaType.Video
                            });
                        }
                    }
                }
            }
        }

        public void GetMultiMedia()
        {
            // Publishes the collection built by Init to subscribers of MultiMediaSetChanged.
            MultiMediaSetChanged(this, new MultiMediaSetEventArgs(_multiMedia));
        }

        public void Add(string orignFile, string newFileName, bool isImage, MultiMediaType type)
        {
            // The copy overwrites any existing file of the same name. The name without extension
            // is what Init and Delete later use to find the file.
            string targetPath = _rootPath + newFileName;
            try
            {
                File.Copy(orignFile, targetPath, true);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(newFileName);
                MultiMedia item = new MultiMedia();
                item.Name = fileNameWithoutExtension;
                item.Type = type;
                item.Path = targetPath;
                if (isImage)
                {
                    item.ImageUri = GenerateImage(targetPath);
                }
                _multiMedia.Add(item);
                // The name is appended even if it is already listed, so a repeated name appears
                // twice in the property.
                _propertyPaths.Add(fileNameWithoutExtension);
                // Rebuilds the property text: names ["a", "b"] give "a&b&", and TrimEnd turns that
                // into "a&b". An empty list stores an empty string.
                string joinedPaths = "";
                foreach (string propertyPath in _propertyPaths)
                {
                    if (!string.IsNullOrEmpty(propertyPath))
                    {
                        joinedPaths = joinedPaths + propertyPath + "&";
                    }
                }
                _feature.SetValue(_propertyName, joinedPaths.TrimEnd(new char[1] { '&' }));
                _feature.CommitEdit();
                // The event is raised only after the feature edit is committed.
                MultiMediaAdded(this, new MultiMediaEventArgs(item));
            }
            catch (IOException ex)
            {
                AppBase.Log.Error("CopyFile:" + ex.Message);
                MessageBoxUtils.ShowFailure(ResourceUtils.GetResourceString("MessageBox_NoOperatingAuth"));
            }
            catch (UnauthorizedAccessException ex)
            {
                AppBase.Log.Error("CopyFile:" + ex.Message);
                MessageBoxUtils.ShowFailure(ResourceUtils.GetResourceString("MessageBox_NoOperatingAuth"));
            }
            catch (Exception ex)
            {
                AppBase.Log.Error("FileUtils.CopyFile():" + ex.Message);
            }
        }

        /// <summary>
        /// The property is rewritten and committed before any file is deleted, so the feature stops
        /// referencing the files even if a deletion throws. Such an exception leaves this method,
        /// and MultiMediaRemoved is then not raised.
        /// </summary>
        public void Delete(List<MultiMedia> multiMedias)
        {
            foreach (MultiMedia multiMedia in multiMedias)
            {
                _multiMedia.Remove(multiMedia);
                // List.Remove drops only the first matching name, which matters when a name was
                // added twice.
                _propertyPaths.Remove(multiMedia.Name);
            }
            string joinedPaths = "";
            foreach (string propertyPath in _propertyPaths)
            {
                if (!string.IsNullOrEmpty(propertyPath))
                {
                    joinedPaths = joinedPaths + propertyPath + "&";
                }
            }
            _feature.SetValue(_propertyName, joinedPaths.TrimEnd(new char[1] { '&' }));
            _feature.CommitEdit();
            foreach (MultiMedia multiMedia in multiMedias)
            {
                // Files are found again by name without extension, and a name with no matching
                // file is skipped.
                string fileName = GetFileName(_rootPath, multiMedia.Name);
                if (fileName != "")
                {
                    File.Delete(_rootPath + fileName);
                }
            }
            MultiMediaRemoved(this, new MultiMediaRemovedEventArgs(multiMedias));
        }

        /// <summary>
        /// Returns the full file name, with extension, of the first file in the folder whose name
        /// without extension equals the given text. It returns an empty string if the folder is
        /// missing or nothing matches. The comparison is case-sensitive, and when two files share a
        /// stem, such as a.jpg and a.png, the one returned depends on enumeration order.
        /// </summary>
        private string GetFileName(string folderFullName, string fileNameWithoutExtension)
        {
            string result = "";
            DirectoryInfo directoryInfo = new DirectoryInfo(folderFullName);
            if (Directory.Exists(folderFullName))
            {
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    if (Path.GetFileNameWithoutExtension(fileInfo.Name) == fileNameWithoutExtension)
                    {
                        result = fileInfo.Name;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the whole file into memory and uses OnLoad caching, so the bitmap is fully decoded
        /// at EndInit and holds no handle on the file. This lets Delete remove the file while the
        /// image is still shown.
        /// </summary>
        private BitmapImage GenerateImage(string filePath)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = new MemoryStream(File.ReadAllBytes(filePath));
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            return bitmapImage;
        }
    }
}
