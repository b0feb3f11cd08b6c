/*
 * Derives each file and folder path of a GIS project from a root folder and a project name, and
 * computes them all once in the constructor. The workspace file sits at root\name\name plus an
 * extension. The symbol libraries share its base name with other extensions, while the auxiliary
 * database, data dictionary, config and media folders are built under the project folder. Create
 * rebuilds the same layout from an existing workspace file path. The getters return the stored
 * strings, and only the media folder paths can be replaced afterwards.
 */
using Garvivex.Gis;
using GARVIVEX.Common;
using System.IO;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GISProjectInfo
    {
        private string _workspaceFilePath;

        private string _markerSymbolLibPath;

        private string _lineSymbolLibPath;

        private string _fillSymbolLibPath;

        private string _auxiliaryDbPath;

        private string _propertyDictionaryPath;

        private string _projectConfigPath;

        private string _rootPath;

        public GISProjectInfo(string root, string projectName)
            : this(root, projectName, ConstantFile.ProjectGisExtention)
        {
        }

        /// <summary>
        /// Private so that only Create can pass a workspace extension other than the default one.
        /// </summary>
        private GISProjectInfo(string root, string projectName, string workspaceExt)
        {
            _rootPath = root + Path.DirectorySeparatorChar + projectName;
            string path = projectName + workspaceExt;
            _workspaceFilePath = _rootPath + Path.DirectorySeparatorChar + path;
            // ChangeExtension swaps the workspace extension, so the three symbol libraries sit
            // beside the workspace with the same base name.
            _markerSymbolLibPath = Path.ChangeExtension(_workspaceFilePath, ConstantFile.MarkerSymbolLibExtention);
            _lineSymbolLibPath = Path.ChangeExtension(_workspaceFilePath, ConstantFile.LineSymbolLibExtention);
            _fillSymbolLibPath = Path.ChangeExtension(_workspaceFilePath, ConstantFile.FillSymbolLibExtention);
            _auxiliaryDbPath = FileUtils.BuildPath(_rootPath, ConstantFile.AuxiliaryDbName);
            _propertyDictionaryPath = FileUtils.BuildPath(_rootPath, ConstantFile.DataDictionaryName);
            _projectConfigPath = FileUtils.BuildPath(_rootPath, ConstantFile.ProjectConfigName);
            TrackPath = FileUtils.BuildPath(_rootPath, ConstantPath.TrackFilePath);
            ExportPath = FileUtils.BuildPath(_rootPath, ConstantPath.ExportFilePath);
            PhotoPath = FileUtils.BuildPath(_rootPath, ConstantPath.PhotoPath);
            VoicePath = FileUtils.BuildPath(_rootPath, ConstantPath.VoicePath);
            VideoPath = FileUtils.BuildPath(_rootPath, ConstantPath.VideoPath);
        }

        /// <summary>
        /// Treats the folder above the file's folder as the root and the file's base name as the
        /// project name. For example, D:\Work\Survey\Survey.ws gives root D:\Work, name Survey and
        /// extension .ws, which rebuilds D:\Work\Survey\Survey.ws. The name of the file's own
        /// folder is not read, so the rebuilt path matches the input only when that folder has the
        /// same name as the file.
        /// </summary>
        public static GISProjectInfo Create(string projectPathName)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(projectPathName);
            string value = Path.GetDirectoryName(Path.GetDirectoryName(projectPathName));
            // GetDirectoryName keeps the trailing separator for a drive root such as D:\, and it
            // is dropped here so the constructor does not produce a doubled separator.
            if (value.EndsWith(Path.DirectorySeparatorChar.ToString() ?? ""))
            {
                value = value.Substring(0, value.Length - 1);
            }
            return new GISProjectInfo(value, fileNameWithoutExtension, Path.GetExtension(projectPathName));
        }

        public string GetWorkspacePath()
        {
            return _workspaceFilePath;
        }

        public string GetWorkspaceName()
        {
            return Path.GetFileNameWithoutExtension(_workspaceFilePath);
        }

        public string WorkspaceRootPath
        {
            get
            {
                return _rootPath;
            }
        }

        public string DefaultDataSourcePath
        {
            get
            {
                return Path.ChangeExtension(GetWorkspacePath(), ConstantFile.DataSourceExtention);
            }
        }

        public string DefaultCRDPath
        {
            get
            {
                return Path.ChangeExtension(GetWorkspacePath(), ".crd");
            }
        }

        public string TrackPath { get; set; }

        public string ExportPath { get; set; }

        public string PhotoPath { get; set; }

        public string VoicePath { get; set; }

        public string VideoPath { get; set; }

        public string GetMarkerSymbolLibPath()
        {
            return _markerSymbolLibPath;
        }

        public string GetLineSymbolLibPath()
        {
            return _lineSymbolLibPath;
        }

        public string GetFillSymbolLibPath()
        {
            return _fillSymbolLibPath;
        }

        public string GetAuxiliaryDbPath()
        {
            return _auxiliaryDbPath;
        }

        public string GetPropertyDictionaryPath()
        {
            return _propertyDictionaryPath;
        }

        public string GetProjectConfigPath()
        {
            return _projectConfigPath;
        }
    }
}
