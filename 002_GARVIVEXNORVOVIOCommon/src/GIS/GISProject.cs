/*
 * Manages a survey project's GIS workspace on disk: its folder layout, workspace file, property
 * dictionary, project config and default vector data source. One constructor prepares a new
 * project from a parent path and name for Create; the other only stores a name for Open, which
 * works out the project file location itself. Create and Open both fill the workspace, dictionary,
 * config and GISTemplate, but only Create sets the data source and default map template that
 * CreateDefaultMap reads. SaveAs moves everything to a new root, and Close or Delete release the
 * workspace so Create's open-workspace check passes again.
 */
using Garvivex.Gis;
using GARVIVEX.Common;
using System;
using static System.AppBase;
using System.Drawing;
using System.IO;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 为专业测量客户端服务的工程
    /// </summary>
    public class GISProject : ProjectBase
    {
        /// <summary>
        /// Non-null means a workspace is open. Create throws while it is set, and Save, SaveAs and
        /// Delete return false without it.
        /// </summary>
        private Workspace _workSpace;
        private GISProjectInfo _projectInfo;
        private PropertyDictionary _dictionary;
        /// <summary>
        /// Set only by Create, together with _defaultmapTemplate; CreateDefaultMap reads both, so
        /// it needs Create to have run on this same instance.
        /// </summary>
        private DataSource _ds;
        private GISConfig _gisConfig;
        private GISTemplate _defaultmapTemplate;
        private string _norvovioProjectName;
        /// <summary>
        /// Filled by the parent-path constructor from the first file in the coordinate template
        /// folder; it keeps its initial value when that folder has no files.
        /// </summary>
        private string _prjCoordianteTemplatePath = "";

        public string Name
        {
            get
            {
                return _projectInfo.GetWorkspaceName();
            }
        }

        public string GISPath
        {
            get 
            {
                return _projectInfo.GetWorkspacePath();
            }
        }

        public string FullPath
        {
            get { return _workSpace.Name; }
        }

        public Workspace WorkSpace
        {
            get { return _workSpace; }
        }

        public GISProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
        }

        public PropertyDictionary PropertyDictionary
        {
            get { return _dictionary; }
        }

        public GISConfig GISConfig
        {
            get { return _gisConfig; }
        }

        public GISTemplate GISTemplate { get; private set; }

        /// <summary>
        /// The GIS folder is the parent path plus ConstantPath.GISPath. Nothing is created on disk
        /// until Create runs.
        /// </summary>
        public GISProject(string parentPath, string projectName)
        {
            string GISFolder = parentPath + Path.DirectorySeparatorChar + ConstantPath.GISPath;
            _projectInfo = new GISProjectInfo(GISFolder, projectName);
            GetCoordianteTemplatePath();
        }
        /// <summary>
        /// Only stores the name. ProjectInfo stays null until Open succeeds, so Name and GISPath
        /// cannot be read before then.
        /// </summary>
        public GISProject(string projectName)
        {
            _norvovioProjectName = projectName;
        }

        /// <summary>
        /// The steps run in this order. First the folders are made, which fails if the root already
        /// exists, and the template is loaded. Then the workspace is created and opened, and the
        /// dictionary and config are written from the template. Next the coordinate template is
        /// read and written out as the default CRD file. The data source comes last, because
        /// SetupDataSources adds it to the now-open workspace.
        /// </summary>
        public override void Create(string templatePath)
        {
            if (null != _workSpace)
            {
                throw new ProjectOpenedException();
            }

            MakeDirectoryStructure();

            GISTemplate template = new GISTemplate(templatePath);
            template.Load();

            _workSpace = Workspace.Create(this.ProjectInfo.GetWorkspacePath());
            _workSpace.Open(this.ProjectInfo.GetWorkspacePath());

            string filepath = this.ProjectInfo.GetPropertyDictionaryPath();
            //设置当前属性字典
            _dictionary = template.PropertyDictionaryTemplate.CreateDataSource(filepath, this.ProjectInfo.GetWorkspaceName());

            //设置工程配置文件（最近使用的地图在工程配置文件里面）
            _gisConfig = new GISConfig(ProjectInfo.GetProjectConfigPath(), template.TemplateFileName);
            _gisConfig.Save();

            PrjCoordinateSystemManager.Instance.ReadPrjCoordinateTemplate(_prjCoordianteTemplatePath);
            PrjCoordinateSystemManager.Instance.OutputCRDFile(_projectInfo.DefaultCRDPath);
            //设置数据源
            _ds = SetupDataSources(template.PropertyDictionaryTemplate);

            _defaultmapTemplate = template;

            this.GISTemplate = template;
        }

        /// <summary>
        /// The project file is found from rootPath's directory, not from rootPath itself: for
        /// rootPath "C:\w\a.prj" and name "P" it is "C:\w\" + GISPath + "\P\P" +
        /// ProjectGisExtention. A failed workspace open throws ProjectOpenedException instead of
        /// returning, so the method never returns false.
        /// </summary>
        public override bool Open(string rootPath)
        {
            var debugPath = Path.GetDirectoryName(rootPath) + Path.DirectorySeparatorChar + ConstantPath.GISPath + Path.DirectorySeparatorChar + _norvovioProjectName;
            string filePath = debugPath + Path.DirectorySeparatorChar + _norvovioProjectName + ConstantFile.ProjectGisExtention;

            GISProjectInfo projectInfo = GISProjectInfo.Create(filePath);
            Workspace workspace = new Workspace();

            bool result = workspace.Open(projectInfo.GetWorkspacePath());

            if (result)
            {
                _workSpace = workspace;
                _projectInfo = projectInfo;

                //属性字典
                _dictionary = new PropertyDictionary(projectInfo.GetPropertyDictionaryPath());
                // The workspace and project info are already assigned at this point, so a
                // dictionary or config load failure throws with them still set.
                if (false == _dictionary.Load())
                {
                    throw new LoadPropertyDictionaryException();
                }

                //工程配置文件
                _gisConfig = new GISConfig(projectInfo.GetProjectConfigPath());
                if (false == _gisConfig.Load())
                {
                    throw new LoadProjectConfigException();
                }

                string templatePath = ConstantPath.NORVOVIOProjectTemplatePath;
                // The template file name stored in the config is appended to the shared template
                // folder path, so the template is reloaded from there rather than from the project
                // folder.
                GISTemplate template = new GISTemplate(templatePath + _gisConfig.TemplateName);
                template.Load();
                this.GISTemplate = template;
            }
            else
            {
                throw new ProjectOpenedException("Open Project Error.");
            }
            return result;
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            // Returns false when no workspace is open; otherwise returns whatever the workspace
            // save reports.
            bool result = false;
            if (null != _workSpace)
            {
                result = _workSpace.Save();
            }

            return result;
        }

        /// <summary>
        /// The current workspace is first saved in place and then copied. The new root is
        /// fullPath's directory plus GISPath, and the project name is fullPath's file name without
        /// extension; that folder must not exist yet. The dictionary and config are recreated from
        /// GISTemplate, so Create or Open must have set it, and _projectInfo switches to the new
        /// location only at the end. The value returned is only the result of the first, in-place
        /// save.
        /// </summary>
        public override bool SaveAs(string fullPath)
        {
            bool result = false;
            if (null != _workSpace)
            {
                result = _workSpace.Save();

                string rootPath = FileUtils.GetPathFromFullPath(fullPath);
                string workspacerootPath = rootPath + Path.DirectorySeparatorChar + ConstantPath.GISPath;
                string newProjectName = FileUtils.GetFileNameWithoutExt(fullPath);

                //创建一个临时的path,创建文件必须自定义工作空间文件名
                GISProjectInfo newProjectInfo = new GISProjectInfo(workspacerootPath, newProjectName);

                this.MakeDirectoryStructure(newProjectInfo);

                string newWorkSpaceUri = newProjectInfo.WorkspaceRootPath + Path.DirectorySeparatorChar + newProjectName + ConstantFile.ProjectGisExtention;
                _workSpace.SaveAs(newWorkSpaceUri, true);
                //属性字典
                string filePath = newProjectInfo.GetPropertyDictionaryPath();
                //此处不能直接用this._ds否则源路径影响更改路径
                _dictionary = GISTemplate.PropertyDictionaryTemplate.CreateDataSource(filePath, newProjectInfo.GetWorkspaceName());

                //设置工程配置文件（最近使用的地图在工程配置文件里面）
                _gisConfig = new GISConfig(newProjectInfo.GetProjectConfigPath(), GISTemplate.TemplateFileName);
                _gisConfig.Save();
                _projectInfo = newProjectInfo;
            }
            return result;
        }

        /// <summary>
        /// Only the workspace is released; the project info, dictionary and config stay set, and a
        /// later Create passes its open-workspace check.
        /// </summary>
        public override void Close()
        {
            if (null != _workSpace)
            {
                _workSpace.Close();
                _workSpace = null;
            }
        }

        /// <summary>
        /// Saves and closes the workspace, then removes the whole workspace root folder. If the
        /// folder delete reports failure, it returns false with the workspace already closed and
        /// the project info kept. Any exception is logged and rethrown as
        /// ProjectDeleteErrorException. It also returns false when no workspace is open.
        /// </summary>
        public bool Delete()
        {
            if (null != _workSpace)
            {
                try
                {
                    this._workSpace.Save();
                    this._workSpace.Close();
                    this._workSpace = null;

                    bool isDeleted = FileUtils.DeleteFolder(_projectInfo.WorkspaceRootPath);
                    if (false == isDeleted)
                    {
                        return false;
                    }
                    _projectInfo = null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                    throw new ProjectDeleteErrorException();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 创建地图
        /// </summary>
        /// <param name="mapname"></param>
        public bool CreateDefaultMap(string mapname)
        {
            // Needs a map view. The open map is closed first, then each template layer whose
            // dataset exists in the default data source is added, styled and labelled. The result
            // is saved under mapname.
            if(null != MapViewModel.Instance)
            {
                MapViewModel.Instance.Close();

                //必须先添加面，再添加线，否则线可能被面覆盖掉。。。
                for (int i = _defaultmapTemplate.MapLayers.Count - 1; i > -1; i--)
                {
                    LayerInfo layer = _defaultmapTemplate.MapLayers[i];
                    // Template layers whose dataset name is not found in the default data source
                    // are skipped without notice.
                    Dataset dataset = _ds.GetDataset(layer.DataSetName);
                    if (null != dataset)
                    {
                        //添加图层
                        MapViewModel.Instance.AddLayer(dataset);

                        //设置符号风格
                        Layer createdlayer = MapViewModel.Instance.GetLayerAt(0);
                        // Styles the layer at index 0 of the map and assigns the style back at the
                        // end.
                        if (null != createdlayer)
                        {
                            Style style = createdlayer.Style;

                            // Point, line and region datasets each get fixed opaque colours and
                            // widths. Any other dataset type keeps its style as read.
                            if (createdlayer.Dataset.Type == DatasetType.Point)
                            {
                                style.MarkerSize = 20;//20*0.1 = 2mm;
                                style.LineColor = Color.FromArgb(255, 128, 128, 0);
                            }
                            if (createdlayer.Dataset.Type == DatasetType.Line)
                            {
                                style.LineWidth = 1;
                                style.LineColor = Color.FromArgb(255, 0, 128, 0);
                            }
                            if (createdlayer.Dataset.Type == DatasetType.Region)
                            {
                                style.LineWidth = 2;
                                style.LineColor = Color.FromArgb(255, 0, 0, 0);
                                style.FillBackColor = Color.FromArgb(255, 255, 255, 255);
                                style.FillForeColor = Color.FromArgb(255, 0xf0, 0xca, 0xa6);
                            }
                            createdlayer.Style = style;
                        }

                        //添加专题图
                        if (null != layer.ThemeLabel)
                        {
                            TextStyle wtst = layer.ThemeLabel.LabelStyle;
                            // Label height is set to 9 and width to 0 on the template's own label
                            // style before the theme layer is added, so the template object itself
                            // is changed.
                            wtst.Height = 9;
                            wtst.Width = 0;
                            layer.ThemeLabel.LabelStyle = wtst;

                            MapViewModel.Instance.AddThemeLayer(dataset, layer.ThemeLabel);
                        }
                    }
                }


                //保存地图文件（地图文件名以工程文件名为主）
                bool b = MapViewModel.Instance.SaveAs(mapname);

                // Returns the map save result. When there is no map view the method returns false.
                return b;
            }

            return false;
        }

        /// <summary>
        /// Points the property dictionary manager at this project and its template, then
        /// initialises the auxiliary database. It then loads the symbol libraries; a failure there
        /// only shows a message and does not stop the method. Finally it saves the workspace.
        /// </summary>
        public void SetCurrentProject()
        {
            PropertyDictionaryManager.Instance.Current = PropertyDictionary;
            PropertyDictionaryManager.Instance.Template = GISTemplate.PropertyDictionaryTemplate;

            //先设置DbHelper，然后再设置数据源(计算点号)
            SetDbHelper();

            //加载符号库
            if (false == SetSymbol())
            {
                MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("MessageBox_LoadSymbolFailed"));
            }

            Save();
        }

        private void SetDbHelper()
        {
            // Skipped when the project info gives no auxiliary database path.
            if (null != ProjectInfo.GetAuxiliaryDbPath())
            {
                GISDbHelper.Instance.Init(ProjectInfo.GetAuxiliaryDbPath());
            }
        }

        /// <summary>
        /// Takes the first entry of the coordinate template folder listing and appends it to the
        /// folder path. An empty folder leaves the path as initialised, and a missing folder makes
        /// GetFiles throw inside the constructor.
        /// </summary>
        private void GetCoordianteTemplatePath()
        {
            DirectoryInfo folder = new DirectoryInfo(ConstantPath.NORVOVIOCoordinateTemplatePath);
            if (folder.GetFiles().Length != 0)
            {
                _prjCoordianteTemplatePath = ConstantPath.NORVOVIOCoordinateTemplatePath + folder.GetFiles()[0];
            }
        }

        /// <summary>
        /// The three libraries load in order and short-circuit, so if the point library fails, the
        /// line and fill libraries are not attempted.
        /// </summary>
        private bool SetSymbol()
        {
            bool result = false;
            Resources res = WorkSpace.Resources;
            result = res.MarkerSymbolLib.LoadFromFile(ConstantPath.PointSymbolLibPath)
                    && res.LineSymbolLib.LoadFromFile(ConstantPath.LineSymbolLibPath)
                    && res.FillSymbolLib.LoadFromFile(ConstantPath.RegionSymbolLibPath);

            return result;
        }

        /// <summary>
        /// 创建数据源
        /// </summary>
        /// <param name="template"></param>
        private DataSource SetupDataSources(PropertyDictionary.Template template)
        {
            // Creates the data source at DefaultDataSourcePath with one dataset per template
            // entry, then adds it to the workspace and returns it.
            DataSource ds = DataSource.Create(ProjectInfo.DefaultDataSourcePath);
            foreach (var info in template.DataSets)
            {
                // Only datasets that come back as vector datasets get the template's fields; any
                // other result is left without them.
                Garvivex.Gis.DatasetVector dataset = ds.CreateDataset(info.DataSetType, info.DataSet) as Garvivex.Gis.DatasetVector;
                if (null != dataset)
                {
                    foreach (FieldInfo field in info.Fields)
                    {
                        Garvivex.Gis.FieldInfo fieldinfo = default(Garvivex.Gis.FieldInfo);
                        // A null template default becomes "". A required field left with "" then
                        // gets "0", so a required field with a null default ends with "0" while an
                        // optional one keeps "".
                        fieldinfo.FieldDefaultValue = field.DefaultValue == null ? "" : field.DefaultValue.ToString();
                        fieldinfo.FieldName = field.Name;
                        fieldinfo.ForeignName = field.Alias;
                        fieldinfo.IsRequired = field.IsRequired;
                        fieldinfo.IsSystem = field.IsSystem;
                        fieldinfo.Size = field.Size;
                        fieldinfo.Type = field.Type;

                        //必填的字段添加默认值，不必填则将context设置成“”
                        if (fieldinfo.IsRequired)
                        {
                            if (fieldinfo.FieldDefaultValue.Equals(""))
                                fieldinfo.FieldDefaultValue = "0";
                        }

                        // A field that cannot be created is logged, and the loop moves on to the
                        // next field.
                        if (false == dataset.CreateField(fieldinfo))
                        {
                            Log.Error("CreateDatasetFail:" + fieldinfo.FieldName);
                        }
                    }
                }
            }

            bool b = _workSpace.AddDataSource(ds);
            return ds;
        }

        /// <summary>
        /// 创建工程子目录
        /// </summary>
        private void MakeDirectoryStructure()
        {
            // Throws ProjectExistException if the root already exists, so Create never reuses a
            // folder. It then creates the root plus the track, export, photo, video and voice
            // subfolders, and throws ProjectCreateFolderException if any step fails.
            if (Directory.Exists(ProjectInfo.WorkspaceRootPath))
            {
                throw new ProjectExistException();
            }
            else
            {
                if (false == Directory.Exists(ProjectInfo.WorkspaceRootPath))
                {
                    if (false == FileUtils.CreateDirs(ProjectInfo.WorkspaceRootPath))
                    {
                        throw new ProjectCreateFolderException();
                    }
                }
            }
            if (false == MakeProjectDirectories())
            {
                throw new ProjectCreateFolderException();
            }
        }


        /// <summary>
        /// Used by SaveAs. Creates only the new root folder, without the media and export
        /// subfolders, and throws the same exceptions when the folder exists or cannot be made.
        /// </summary>
        private void MakeDirectoryStructure(GISProjectInfo projectInfo)
        {
            if (Directory.Exists(projectInfo.WorkspaceRootPath))
            {
                throw new ProjectExistException();
            }
            else
            {
                if (false == Directory.Exists(projectInfo.WorkspaceRootPath))
                {
                    if (false == FileUtils.CreateDirs(projectInfo.WorkspaceRootPath))
                    {
                        throw new ProjectCreateFolderException();
                    }
                }
            }
        }


        /// <summary>
        /// Short-circuits: the first folder that cannot be created stops the chain and makes the
        /// result false.
        /// </summary>
        private bool MakeProjectDirectories()
        {
            return FileUtils.CreateDirs(ProjectInfo.WorkspaceRootPath)
                && FileUtils.CreateDirs(ProjectInfo.TrackPath)
                && FileUtils.CreateDirs(ProjectInfo.ExportPath)
                && FileUtils.CreateDirs(ProjectInfo.PhotoPath)
                && FileUtils.CreateDirs(ProjectInfo.VideoPath)
                && FileUtils.CreateDirs(ProjectInfo.VoicePath);
        }

    }
}
