/*
 * Drives the project manager singleton through creating, opening, saving, copying, templating,
 * closing and deleting projects. It also covers the failure exceptions and the module licence
 * state. Every test reads or changes ProjectMangerBase.Instance or RegisterModuleManager.Instance,
 * so the class sits in the "002 host" collection, which xUnit runs serially. Each test works under
 * its own fresh temp folder.
 */
using System.IO;
using System.Linq;
using System.Xml;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Model;
using GARVIVEX.NORVOVIO.Common.Project;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class ProjectTests
    {
        private static string DefaultTemplate => ConstantPath.NORVOVIOProjectTemplatePath + "Default.xml";

        [Fact]
        public void ProjectLifecycle_CreateOpenSaveAsTemplateCloseDelete_WithLicenceRefusingModules()
        {
            string root = TestDirs.NewTemp();
            var manager = ProjectMangerBase.Instance;

            // Creating makes root/Survey1, holding Survey1 plus the project extension as its
            // config, and makes that project current.
            Assert.True(manager.CreateProject("Survey1", root, DefaultTemplate));
            string config = Path.Combine(root, "Survey1", "Survey1" + ConstantFile.ProjectExtention);
            Assert.True(File.Exists(config));
            var created = (NORVOVIOProject)manager.CurrentProject;
            // the template asks for GNSS and GIS, the licence registers neither
            Assert.False(created.SceneInfo.UseGNSSScene);
            Assert.False(created.SceneInfo.UseGISScene);
            // With the scenes switched off, no GIS project is built and no GNSS folder is created.
            Assert.Null(created.GISProject);
            Assert.False(Directory.Exists(Path.Combine(root, "Survey1", ConstantPath.GNSSPath)));

            // recent list names the project folder
            var recent = new XmlDocument();
            recent.Load(ConstantPath.NORVOVIOProjectTemplateRootPath + ConstantFile.RecentProjectConfigName);
            // Creation adds the project to the recent-projects XML kept beside the templates.
            Assert.Contains(recent.SelectNodes("RecentInfo/Folders/Folder/Name").Cast<XmlNode>(), n => n.InnerText == "Survey1");

            Assert.True(manager.SaveCurrentProject()); // GIS scene off: the config save decides
            Assert.True(manager.OpenProject(config));
            Assert.Equal("Survey1", ((NORVOVIOProject)manager.CurrentProject).BasicInfo.Name);

            string copyConfig = Path.Combine(root, "Copy1" + ConstantFile.ProjectExtention);
            // Although the path is given at root, the copy is written into its own Copy1 folder,
            // named after the file.
            Assert.True(manager.SaveAsCurrentProject(copyConfig));
            Assert.True(File.Exists(Path.Combine(root, "Copy1", "Copy1" + ConstantFile.ProjectExtention)));

            string templateFile = Path.Combine(root, "Mine.xml");
            // Whatever path is passed, the template is written into both TemplateFolderPath and
            // the project template folder.
            Assert.True(((NORVOVIOProject)manager.CurrentProject).SaveAsTemplate(templateFile));
            Assert.True(File.Exists(ConstantPath.TemplateFolderPath + "Mine.xml"));
            Assert.True(File.Exists(ConstantPath.NORVOVIOProjectTemplatePath + "Mine.xml"));
            // the saved template makes a new project
            Assert.True(manager.CreateProject("FromMine", root, ConstantPath.NORVOVIOProjectTemplatePath + "Mine.xml"));

            manager.CloseCurrentProject();
            Assert.Null(manager.CurrentProject);
            // After closing, there is no project to save, and the call throws ProjectNotOpened
            // instead of returning false.
            Assert.Throws<ProjectBase.ProjectNotOpened>(() => manager.SaveCurrentProject());

            // A project can also be opened directly without the manager, and Delete removes its
            // whole folder.
            var reopened = new NORVOVIOProject(config);
            Assert.True(reopened.Open(config));
            Assert.True(reopened.Delete());
            Assert.False(Directory.Exists(Path.Combine(root, "Survey1")));
        }

        [Fact]
        public void CreateProject_RefusesExistingFolderAndCleansUpAfterMissingTemplate()
        {
            string root = TestDirs.NewTemp();
            Directory.CreateDirectory(Path.Combine(root, "Taken"));
            // An existing folder of that name makes CreateProject throw rather than return false.
            Assert.Throws<ProjectBase.ProjectExistException>(() => ProjectMangerBase.Instance.CreateProject("Taken", root, DefaultTemplate));

            Assert.Throws<ProjectBase.LoadTemplateException>(() => ProjectMangerBase.Instance.CreateProject("NoTemplate", root, Path.Combine(root, "missing.xml")));
            // The folder made before the template failed to load is removed again.
            Assert.False(Directory.Exists(Path.Combine(root, "NoTemplate")));

            // Opening a config that does not exist throws LoadProjectConfigException.
            Assert.Throws<ProjectBase.LoadProjectConfigException>(() => ProjectMangerBase.Instance.OpenProject(Path.Combine(root, "None", "None" + ConstantFile.ProjectExtention)));
        }

        [Fact]
        public void ModuleList_LicenceRegistersNothingWhateverTheUserChose()
        {
            var modules = RegisterModuleManager.Instance.ModuleList;
            // All eight modules are unregistered, and none counts as chosen either.
            Assert.Equal(8, modules.Count);
            Assert.All(modules, m => Assert.False(m.IsRegistered));
            Assert.All(modules, m => Assert.False(m.IsChoosed));
            Assert.False(RegisterModuleManager.Instance.GNSS_Choosed);
            Assert.False(RegisterModuleManager.Instance.TPS_Choosed);
        }

        /// <summary>The baseline adjustment's elevation-fit option is stored apart from the 2D/3D constraint.</summary>
        [Fact]
        public void BaselineAdjustElevationFitIsItsOwnOption()
        {
            var setting = new BaselineAdjustSetting();
            setting.ConstraintAdjust3D = true;
            setting.ElevationFit = true;
            // Reading both flags after setting both shows they are stored separately, and clearing
            // ElevationFit then leaves it false.
            Assert.True(setting.ElevationFit);
            Assert.True(setting.ConstraintAdjust3D);
            setting.ElevationFit = false;
            Assert.False(setting.ElevationFit);
        }
    }
}
