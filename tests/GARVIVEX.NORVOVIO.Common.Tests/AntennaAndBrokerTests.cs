/*
 * Covers two host services: the antenna catalogue and the event broker. The catalogue is loaded
 * from an .hpc file copied into the program folder AntennaManager reads. The event broker delivers
 * a topic only to subscribers registered in the scope it is published to. OpenListener records
 * each project-open event it receives. The broker test registers one listener in the global scope
 * and one in the project scope, then creates and reopens projects to see which listener is called.
 * The class joins the shared collection because it uses the project manager singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using bbv.Common.EventBroker;
using GARVIVEX.NORVOVIO.Common.Area.GNSS;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class AntennaAndBrokerTests
    {
        [Fact]
        public void AntennaCatalogue_ReadFromHpcFilesInProgramFolder()
        {
            // AntennaManager reads BaseDirectory + "Assets\Ant"
            string antDir = AppDomain.CurrentDomain.BaseDirectory + "Assets" + Path.DirectorySeparatorChar + "Ant";
            Directory.CreateDirectory(antDir);
            // Overwrite lets a rerun copy the file again without failing.
            File.Copy(TestDirs.Data(Path.Combine("Ant", "TEST.hpc")), Path.Combine(antDir, "TEST.hpc"), true);

            var manager = new AntennaManager();
            Assert.True(manager.LoadHpcFiles());
            // Antennas come back in file order, and UNFINISHED appears in the type list but not
            // among the loaded antennas.
            Assert.Equal(new[] { "TESTANT1", "TESTANT2" }, manager.AntennaList.Select(a => a.Type));
            var first = manager.AntennaList[0];
            Assert.Equal("ACME", first.Manufacturer);
            Assert.Equal(0.06, first.ToPhase);
            // OffGPS holds six values and is rounded to 7 places before comparing, to absorb
            // parsing error.
            Assert.Equal(new[] { 0.0015, -0.0005, 0.06, 0.002, 0.0005, 0.058 }, first.OffGPS.Select(v => Math.Round(v, 7)));
            Assert.Equal(3, first.OffGLO.Count);
            Assert.Contains("UNFINISHED", manager.AntennaTypeList);
        }

        public class OpenListener
        {
            public readonly List<NORVOVIOProject> Opened = new List<NORVOVIOProject>();

            /// <summary>
            /// Subscribes to ProjectOpenEvent only as published by Handlers.Publisher.
            /// </summary>
            [EventSubscription(EventTopics.ProjectOpenEvent, typeof(Handlers.Publisher))]
            public void OnOpen(object sender, ProjectEventArgs e)
            {
                Opened.Add(e.Project);
            }
        }

        [Fact]
        public void EventBroker_DeliversPublishedTopicsToSubscribersOfTheScope()
        {
            var global = new OpenListener();
            var project = new OpenListener();
            Services.EventService.Register(EventScope.GlobalScope, global);
            Services.EventService.Register(EventScope.ProjectScope, project);
            try
            {
                string root = TestDirs.NewTemp();
                // Creating a project publishes the open event in the global scope only. The global
                // listener receives the new current project, and the project-scope listener
                // receives nothing.
                Assert.True(ProjectMangerBase.Instance.CreateProject("Events", root, ConstantPath.NORVOVIOProjectTemplatePath + "Default.xml"));
                Assert.Single(global.Opened);
                Assert.Same(ProjectMangerBase.Instance.CurrentProject, global.Opened[0]);
                Assert.Empty(project.Opened);

                Services.EventService.Unregister(EventScope.GlobalScope, global);
                // Once unregistered, the global listener is not called for the reopen, so its
                // count stays at one.
                ProjectMangerBase.Instance.OpenProject(Path.Combine(root, "Events", "Events" + ConstantFile.ProjectExtention));
                Assert.Single(global.Opened);
            }
            finally
            {
                // Unregistering again in cleanup covers a failure before the earlier unregister.
                // On the normal path it runs a second time without throwing.
                Services.EventService.Unregister(EventScope.GlobalScope, global);
                Services.EventService.Unregister(EventScope.ProjectScope, project);
            }

            // A scope with no registration throws EventScopeNotFoundException.
            Assert.Throws<Services.EventScopeNotFoundException>(() => Services.EventService.Register("scope://None", global));
        }
    }
}
