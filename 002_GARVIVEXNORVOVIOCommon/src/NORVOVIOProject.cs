/*
 * Creates, opens, saves, copies, closes and deletes a project stored as a folder holding a config
 * file, with optional GNSS and GIS sub-projects beneath it. The constructors fix the name, root
 * folder and config path, and every later call works from those values. Create and Open build the
 * config and template objects with this project passed in, then read the SceneInfo flags to decide
 * which sub-projects to create or open. Save, SaveAs and Close write the config first and touch
 * sub-projects only after that. Open, Save and Close always go through the config path set by the
 * constructor.
 */
using GARVIVEX.NORVOVIO.Common.Project;
using GARVIVEX.Common;
using System;
using static System.AppBase;
using System.IO;

namespace GARVIVEX.NORVOVIO.Common
{
    public class NORVOVIOProject : ProjectBase
    {
        #region Private fields

        private string _name;
        private string _rootPath;
        private NORVOVIOProjectConfig _projectconfig;

        private string _configPath;

        #endregion

        #region Public Properties

        /// <summary>
        /// Renamed on creation to the extension-less project name by the path-based constructors;
        /// the parameterless constructor leaves Name unset.
        /// </summary>
        public ProjectBasicInfo BasicInfo { get; set; }

        public ProjectSceneInfo SceneInfo { get; set; }

        /// <summary>
        /// 转换精度信息设置
        /// </summary>
        public ProjectPrecisionInfo PrecisionInfo { get; set; }

        /// <summary>
        /// 单位信息设置
        /// </summary>
        public ProjectUnitsInfo UnitsInfo { get; set; }

        /// <summary>
        /// 坐标系信息设置
        /// </summary>
        public ProjectCoordinateInfo CoordinateInfo { get; set; }

        /// <summary>
        /// GNSS子工程
        /// </summary>
        public ProjectBase GNSSProject { get; set; }

        /// <summary>
        /// GIS子工程
        /// </summary>
        public ProjectBase GISProject { get; set; }

        /// <summary>
        /// 道路子工程
        /// </summary>
        public ProjectBase RoadProject { get; set; }

        /// <summary>
        /// 电力子工程
        /// </summary>
        public ProjectBase PowerProject { get; set; }

        /// <summary>
        /// RTK子工程
        /// </summary>
        public ProjectBase RTKProject { get; set; }

        /// <summary>
        /// 工程名
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// 工程路径
        /// </summary>
        public string RootPath
        {
            get { return _rootPath; }
        }

        /// <summary>
        /// 工程配置文件
        /// </summary>
        public NORVOVIOProjectConfig ProjectConfig
        {
            get { return _projectconfig; }
        }

        /// <summary>
        /// 工程模板
        /// </summary>
        public NORVOVIOProjectTemplate ProjectTemplate { get; private set; }

        #endregion

        #region Constructor

        public NORVOVIOProject()
        {
            BasicInfo = new ProjectBasicInfo();
            SceneInfo = new ProjectSceneInfo();
            PrecisionInfo = new ProjectPrecisionInfo();
            UnitsInfo = new ProjectUnitsInfo();
            CoordinateInfo = new ProjectCoordinateInfo();
        }

        /// <summary>
        /// Takes the full path of an existing config file, e.g. "D:\P\test\test.norvovio" gives name
        /// "test" and root "D:\P\test", and the config path is rebuilt from root and name plus
        /// ProjectExtention.
        /// </summary>
        public NORVOVIOProject(string path)
        {
            _name = Path.GetFileNameWithoutExtension(path);
            _rootPath = Path.GetDirectoryName(path);
            _configPath = FileUtils.BuildPath(_rootPath, _name + ConstantFile.ProjectExtention);
            BasicInfo = new ProjectBasicInfo();
            BasicInfo.Name = _name;
            SceneInfo = new ProjectSceneInfo();
            PrecisionInfo = new ProjectPrecisionInfo();
            UnitsInfo = new ProjectUnitsInfo();
            CoordinateInfo = new ProjectCoordinateInfo();
        }

        /// <summary>
        /// Builds a new project's location from a parent folder: name "test" under "D:\P" gives
        /// root "D:\P\test"; the raw name goes into the root while _name drops any extension.
        /// </summary>
        public NORVOVIOProject(string name, string path)
        {
            _name = Path.GetFileNameWithoutExtension(name);
            _rootPath = path + Path.DirectorySeparatorChar + name;
            _configPath = FileUtils.BuildPath(_rootPath, _name + ConstantFile.ProjectExtention);
            BasicInfo = new ProjectBasicInfo();
            BasicInfo.Name = _name;
            SceneInfo = new ProjectSceneInfo();
            PrecisionInfo = new ProjectPrecisionInfo();
            UnitsInfo = new ProjectUnitsInfo();
            CoordinateInfo = new ProjectCoordinateInfo();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 创建工程
        /// </summary>
        /// <param name="templatePath">工程模板</param>
        public override void Create(string templatePath)
        {
            // Runs first so that the folder exists before the template and config are written; it
            // throws if a folder with this name already exists.
            MakeDirectoryStructure();
            NORVOVIOProjectTemplate projTemplate = new NORVOVIOProjectTemplate(templatePath, this);
            // SceneInfo is read only after this load, which receives this project, so the scene
            // flags checked below come after the template has been applied.
            projTemplate.Load();
            _projectconfig = new NORVOVIOProjectConfig(_configPath, projTemplate.TemplateFileName, this);
            // The config records the template's file name, which Open later uses to find the
            // template again.
            _projectconfig.Save();

            // 创建GNSS子工程
            if (SceneInfo.UseGNSSScene)
            {
                GNSSProject = new GNSSProject();
                GNSSProject.Create(_rootPath + Path.DirectorySeparatorChar + ConstantPath.GNSSPath);
            }

            if (SceneInfo.UseRTKScene)
            {
            }

            if (SceneInfo.UsePowerScene)
            {
            }

            if (SceneInfo.UseRoadScene)
            {
            }

            if (SceneInfo.UseGISScene)
            {
                GISProject = new GIS.GISProject(_rootPath, _name);
                String gisTemplateFile = ConstantPath.NORVOVIOProjectTemplatePath + ConstantPath.GISTemplateName;
                GISProject.Create(gisTemplateFile);
            }

            projTemplate.SaveRecentInfo(_configPath);
            // Assigned last, so if any step above throws, ProjectTemplate keeps its previous
            // value.
            ProjectTemplate = projTemplate;

        }

        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="projectPathName">工程Config文件全路径</param>
        /// <returns></returns>
        public override bool Open(String projectPathName)
        {
            bool ret = true;
            // Reads the config from the path fixed by the constructor; projectPathName is only
            // handed on to the GIS sub-project below.
            _projectconfig = new NORVOVIOProjectConfig(_configPath, this);
            if (!_projectconfig.Load())
            {
                // A failed load throws rather than returning false, so this method either returns
                // true or throws.
                throw new LoadProjectConfigException();
            }

            // 打开模板
            NORVOVIOProjectTemplate projTemplate = new NORVOVIOProjectTemplate(ConstantPath.NORVOVIOProjectTemplatePath + _projectconfig.TemplateName, this);
            ProjectTemplate = projTemplate;

            // 加载GNSS参数
            if (SceneInfo.UseGNSSScene)
            {
                String path = _rootPath + Path.DirectorySeparatorChar + ConstantPath.GNSSPath;
                GNSSProject = new GNSSProject();
                // GNSS data lives in a fixed subfolder under the project root, the same one Create
                // used.
                GNSSProject.Open(path);
            }

            if (SceneInfo.UseRTKScene)
            {
                
            }

            if (SceneInfo.UsePowerScene)
            {
                
            }

            if (SceneInfo.UseRoadScene)
            {
                
            }

            // 加载GIS参数
            if (SceneInfo.UseGISScene)
            {
                GISProject = new GIS.GISProject(_name);
                GISProject.Open(projectPathName);
            }

            projTemplate.SaveRecentInfo(_configPath);

            return ret;
        }

        /// <summary>
        ///保存工程 
        /// </summary>
        /// <returns></returns>
        public override bool Save()
        {
            bool ret = false;
            // Sub-projects are saved only if the config saves; the result is true once the config
            // saves, unless the GIS sub-project's save reports failure.
            if (_projectconfig.Save())
            {
                ret = true;
                // 保存GNSS场景参数
                if (SceneInfo.UseGNSSScene)
                {
                    if(GNSSProject != null)
                        GNSSProject.Save();
                }

                if (SceneInfo.UseRTKScene)
                {

                }

                if (SceneInfo.UsePowerScene)
                {

                }

                if (SceneInfo.UseRoadScene)
                {

                }

                // 保存GIS场景参数
                if (SceneInfo.UseGISScene)
                {
                    if (GISProject != null)
                        ret = GISProject.Save();
                }
            }
            return ret;
        }

        /// <summary>
        /// 另存为工程
        /// </summary>
        /// <param name="path">工程文件路径</param>
        /// <returns></returns>
        public override bool SaveAs(string path)
        {
            bool ret = false;
            // The new project folder is the target's folder plus the target file name without
            // extension, and the config keeps the full file name inside it.
            String projPath = FileUtils.GetPathFromFullPath(path) + Path.DirectorySeparatorChar + FileUtils.GetFileNameWithoutExt(path);
            String projConfigPath = projPath + Path.DirectorySeparatorChar + FileUtils.GetNameFromFullPath(path);
            // Throws if the new project folder already exists, before anything is written.
            MakeDirectoryStructure(projPath);
            // Repoints the shared config object, so later Save calls also write to the new
            // location.
            ProjectConfig.ConfigPath = projConfigPath;
            if (ProjectConfig.Save())
            {
                ret = true;
                if (SceneInfo.UseGNSSScene)
                {
                    
                }

                if (SceneInfo.UseRTKScene)
                {

                }

                if (SceneInfo.UsePowerScene)
                {

                }

                if (SceneInfo.UseRoadScene)
                {

                }

                // 保存GIS场景参数
                if (SceneInfo.UseGISScene)
                {
                    if (GISProject != null)
                        ret = GISProject.SaveAs(projConfigPath);
                }
            }

            NORVOVIOProjectTemplate projTemplate = new NORVOVIOProjectTemplate();
            // Runs even if the config save failed.
            projTemplate.SaveRecentInfo(path);
            return ret;
        }

        /// <summary>
        /// 设置工程为工具的当前工程
        /// </summary>
        public void SetCurrentProject()
        {
            if (SceneInfo.UseGNSSScene)
            {

            }

            if (SceneInfo.UseRTKScene)
            {

            }

            if (SceneInfo.UsePowerScene)
            {

            }

            if (SceneInfo.UseRoadScene)
            {

            }

            // 加载GIS参数
            if (SceneInfo.UseGISScene)
            {
                if (GISProject != null)
                    (GISProject as GIS.GISProject).SetCurrentProject();
            }
        }

        public bool SaveAsTemplate(string templatePath)
        {
            bool ret = false;
            // Replaces ProjectTemplate even if the save below fails.
            ProjectTemplate = new NORVOVIOProjectTemplate(templatePath, this);
            if (ProjectTemplate.Save())
            {
                string fileName = FileUtils.GetNameFromFullPath(templatePath);
                string otherTemplatePath = ConstantPath.TemplateFolderPath + fileName;
                // The template is saved at templatePath and then copied into two template folders
                // in turn; true only if the save and both copies succeed.
                if (FileUtils.CopyFile(templatePath, otherTemplatePath))
                {
                    ret = FileUtils.CopyFile(otherTemplatePath, ConstantPath.NORVOVIOProjectTemplatePath + fileName);
                }
            }
            return ret;
        }

        /// <summary>
        /// 关闭工程
        /// </summary>
        public override void Close()
        {
            // Sub-projects are closed only when Save reports success.
            if (Save())
            {
                if (SceneInfo.UseGNSSScene)
                {
                }

                if (SceneInfo.UseRTKScene)
                {
                }

                if (SceneInfo.UsePowerScene)
                {
                }

                if (SceneInfo.UseRoadScene)
                {
                }

                if (SceneInfo.UseGISScene)
                {
                    if (GISProject != null)
                    {
                        GISProject.Close();
                    }
                }
                
            }
        }

        /// <summary>
        /// 删除工程
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            try
            {           
                // Removes the whole root folder; a false result from DeleteFolder is returned as
                // false, while an exception is logged and thrown again as
                // ProjectDeleteErrorException.
                if (!FileUtils.DeleteFolder(_rootPath))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("DeleteProject:" + ex.Message);
                throw new ProjectDeleteErrorException();
            }
            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Used by Create for the constructor's root; the overload below serves SaveAs with an
        /// explicit path.
        /// </summary>
        private void MakeDirectoryStructure()
        {
            // 重名工程
            if (Directory.Exists(_rootPath))
            {
                throw new ProjectExistException();
            }
            
            if (!FileUtils.CreateDirs(_rootPath))
            {
                throw new ProjectCreateFolderException();
            }
        }

        /// <summary>
        /// 创建目录结构
        /// </summary>
        /// <param name="path"></param>
        private void MakeDirectoryStructure(string path)
        {
            // 重名工程
            if (Directory.Exists(path))
            {
                throw new ProjectExistException();
            }
            if (!FileUtils.CreateDirs(path))
            {
                throw new ProjectCreateFolderException();
            }
        }

        #endregion
    }
}
