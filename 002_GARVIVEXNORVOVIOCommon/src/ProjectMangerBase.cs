/*
 * Keeps the one current project for the application and publishes its lifecycle through the event
 * broker. The private constructor registers this object and the GIS data source, map view and map
 * managers in the global scope, so the attributed events below reach their subscribers. Each
 * operation delegates the file work to NORVOVIOProject, then updates CurrentProject and raises project
 * events before the GIS sub-project events. The handlers are called directly, so each event needs
 * at least one subscriber.
 */
using bbv.Common.EventBroker;
using GARVIVEX.Common;
using System;
using static System.AppBase;

namespace GARVIVEX.NORVOVIO.Common
{
    public class ProjectMangerBase
    {
        
        #region Private fields

        /// <summary>
        /// 单例
        /// </summary>
        private static ProjectMangerBase _instance = new ProjectMangerBase();

        #endregion

        #region Constructor

        private ProjectMangerBase()
        {
            // Registering here makes the EventPublication events below visible to every
            // global-scope subscriber.
            Services.EventService.Register(EventScope.GlobalScope, this);
            Services.EventService.Register(EventScope.GlobalScope, GIS.DataSourceManager.Instance);
            Services.EventService.Register(EventScope.GlobalScope, GIS.MapViewManager.Instance);
            Services.EventService.Register(EventScope.GlobalScope, GIS.MapManager.Instance);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 单例
        /// </summary>
        public static ProjectMangerBase Instance
        {
            get
            {
                // The static field is already set by its initializer, so this branch runs only if
                // it was cleared.
                if (_instance == null)
                {
                    _instance = new ProjectMangerBase();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 当前工程
        /// </summary>
        public ProjectBase CurrentProject { get; set; }

        #endregion

        #region  Event

        /// <summary>
        /// Occurs when after be opened.
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/OpenEvent")]
        public event EventHandler<ProjectEventArgs> ProjectOpen;

        /// <summary>
        /// Occurs when about to be closed.
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/AboutToCloseEvent")]
        public event EventHandler<ProjectEventArgs> ProjectAboutToClose;

        /// <summary>
        /// Occurs when the project has been closed.
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/ClosedEvent")]
        public event EventHandler<ProjectEventArgs> ProjectClosed;

        /// <summary>
        /// Occurs when the current NORVOVIO Project has been changed.
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/CurrentProjectChangedEvent")]
        public event EventHandler<ProjectEventArgs> ProjectChanged;
        
        /// <summary>
        /// 工程另存为模板后触发
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/ProjectSaveAsTemplateEvent")]
        public event EventHandler<ProjectEventArgs> ProjectSaveAsTemplate;

        /// <summary>
        /// 创建GIS子工程
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/GISProjectCreateEvent")]
        public event EventHandler<GIS.GISProjectEventArgs> GISProjectCreate;

        /// <summary>
        /// 打开GIS子工程
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/GISProjectOpenEvent")]
        public event EventHandler<GIS.GISProjectEventArgs> GISProjectOpen;

        /// <summary>
        /// 关闭GIS子工程
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/GISProjectClosedEvent")]
        public event EventHandler<GIS.GISProjectEventArgs> GISProjectClosed;

        /// <summary>
        /// GIS子工程改变事件
        /// </summary>
        [EventPublicationAttribute("topic://NORVOVIO/Project/GISProjectChangedEvent")]
        public event EventHandler<GIS.GISProjectEventArgs> GISProjectChanged;
        #endregion


        /// <summary>
        /// 创建工程
        /// </summary>
        /// <param name="name">工程名</param>
        /// <param name="workspacesRoot">工程路径</param>
        /// <param name="temlatePath">模板路径</param>
        /// <returns></returns>
        public bool CreateProject(string name, string workspacesRoot, string temlatePath)
        {
            // The folder is built from workspacesRoot and name, the same path the cleanup branches
            // below delete, e.g. "D:\W" and "test" give "D:\W\test".
            var project = new NORVOVIOProject(name, workspacesRoot);
            try
            {
                project.Create(temlatePath);  // 根据模板创建目录结构
                project.SetCurrentProject();  // 设置工程到当前工程
                // Saves after SetCurrentProject so the config and GIS settings are written with
                // the project set up as current.
                project.Save();               // 保存工程设置
                CurrentProject = project;     // 更新当前工程
                // Project events are raised before GIS events, so project subscribers see the new
                // CurrentProject first.
                ProjectOpen(this, new ProjectEventArgs(project));
                ProjectChanged(this, new ProjectEventArgs(project));
                // GIS子工程创建事件
                GIS.GISProject gisProject = (CurrentProject as NORVOVIOProject).GISProject as GIS.GISProject;
                if (gisProject != null)
                {
                    GISProjectCreate(this, new GIS.GISProjectEventArgs(gisProject));
                    string mapName = "map";
                    // A default map named "map" is created, and the GIS project is saved only if
                    // that creation succeeds.
                    if (gisProject.CreateDefaultMap(mapName))
                    {
                        gisProject.Save();
                    }
                    GISProjectOpen(this, new GIS.GISProjectEventArgs(gisProject));
                    GISProjectChanged(this, new GIS.GISProjectEventArgs(gisProject));

                    // On creation the projection config is attached with true; OpenProject passes
                    // false for an existing project.
                    GIS.PrjCoordinateSystemManager.Instance.AttachProjectionConfig(gisProject.GISConfig, true);
                }
                return true;
            }
            catch (ProjectBase.ProjectInfoErrorException ex)
            {
                Log.Debug("参数异常:" + ex.Message);
                return false;
            }
            catch (ProjectBase.ProjectOpenedException ex)
            {
                Log.Debug("参数异常:" + ex.Message);
                return false;
            }
            catch (ProjectBase.ProjectExistException ex)
            {
                Log.Error(ex.Message);
                // Rethrown without deleting the folder, since the existing folder belongs to
                // another project.
                throw ex;
            }
            catch (ProjectBase.LoadTemplateException ex)
            {
                Log.Error(ex.Message);
                // Template and coordinate failures delete the half-built folder and rethrow; other
                // errors delete it and return false, while info and already-opened errors return
                // false with no cleanup.
                FileUtils.DeleteFolder(workspacesRoot + "\\" + name);
                throw ex;
            }
            catch (ProjectBase.LoadCoordinateException ex)
            {
                Log.Error(ex.Message);
                FileUtils.DeleteFolder(workspacesRoot + "\\" + name);
                throw ex;
            }
            catch (System.Exception ex)
            {
                Log.Error("CreateProject():" + ex.Message);
                FileUtils.DeleteFolder(workspacesRoot + "\\" + name);
                return false;
            }
        }

        /// <summary>
        /// 打开工程
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        public bool OpenProject(string projectPath)
        {
            // 关闭前工程
            Log.Debug("开始打开工程");
            // The previous project's Close saves it first; no AboutToClose or Closed events are
            // raised here, those come only from CloseCurrentProject.
            if (CurrentProject != null)
            {
                CurrentProject.Close();
                CurrentProject = null;
            }
            var project = new NORVOVIOProject(projectPath);
            // A config load failure throws out of this method after the previous project has
            // already been closed.
            bool result = project.Open(projectPath);
            // 打开工程
            if (result)
            {
                Log.Debug("打开工程");
                CurrentProject = project;
                // CurrentProject is assigned before SetCurrentProject, the reverse of
                // CreateProject's order.
                project.SetCurrentProject();
                ProjectOpen(this, new ProjectEventArgs(project));
                ProjectChanged(this, new ProjectEventArgs(project));
                // GIS子工程打开事件
                GIS.GISProject gisProject = (CurrentProject as NORVOVIOProject).GISProject as GIS.GISProject;
                if (gisProject != null)
                {
                    GIS.PrjCoordinateSystemManager.Instance.AttachProjectionConfig(gisProject.GISConfig, false);
                    // The GIS project is saved right after its projection config is attached.
                    gisProject.Save();
                    GISProjectOpen(this, new GIS.GISProjectEventArgs(gisProject));
                    GISProjectChanged(this, new GIS.GISProjectEventArgs(gisProject));
                }

            }
            return result;
        }

        /// <summary>
        /// 保存当前工程
        /// </summary>
        /// <returns></returns>
        public bool SaveCurrentProject()
        {
            bool ret = false;
            if (CurrentProject != null)
            {
                ret = CurrentProject.Save();
            }
            else
            {
                // Throws rather than returning false when no project is open, and
                // SaveAsCurrentProject and SaveAsProjectTemplate follow the same rule.
                throw new ProjectBase.ProjectNotOpened();
            }
            return ret;
        }

        /// <summary>
        /// 当前工程另存为工程
        /// </summary>
        /// <param name="path">工程路径: D:\ALRAREL\Projects\test\test.norvovio</param>
        /// <returns></returns>
        public bool SaveAsCurrentProject(string path)
        {
            bool ret = false;
            if (CurrentProject != null)
            {
                ret = CurrentProject.SaveAs(path);
            }
            else
            {
                throw new ProjectBase.ProjectNotOpened();
            }
            return ret;
        }

        /// <summary>
        /// 当前工保存为模板
        /// </summary>
        /// <param name="templatePath"></param>
        /// <returns></returns>
        public bool SaveAsProjectTemplate(string templatePath)
        {
            bool ret = false;
            // Proceeds only after a successful save; the event is raised only when the template
            // copy succeeds.
            if (SaveCurrentProject())
            {
                var project = CurrentProject as NORVOVIOProject;
                ret = project.SaveAsTemplate(templatePath);
                if (ret)
                {
                    ProjectSaveAsTemplate(this, new ProjectEventArgs(project));
                }
            }
            return ret;
        }

        /// <summary>
        /// 关闭当前工程
        /// </summary>
        public void CloseCurrentProject()
        {
            if (CurrentProject != null)
            {
                // Captured before CurrentProject is cleared, so the GIS close event can still be
                // raised afterwards.
                ProjectBase gisProject = (CurrentProject as NORVOVIOProject).GISProject;
                var e = new ProjectEventArgs(CurrentProject as NORVOVIOProject);
                ProjectAboutToClose(this, e);
                // Closing stops here unless Accept is true after the AboutToClose handlers have
                // run.
                if (!e.Accept)
                {
                    return;
                }
                // Close also saves first, so the project is written twice on this path.
                CurrentProject.Save();
                CurrentProject.Close();
                CurrentProject = null;
                // Raised with a null project because nothing is current any more.
                ProjectClosed(this, new ProjectEventArgs(null));
                if (gisProject != null)
                {
                    GISProjectClosed(this, new GIS.GISProjectEventArgs(null));
                }
            }
            else
            {
                throw new ProjectBase.ProjectNotOpened();
            }
        }
    }
}
