using System;
using System.IO;
using log4net;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    /// <summary>
    /// The host shell sets AppBase.Log before anything runs; the tests do the same. The library
    /// keeps singletons (project manager, module list, track database), so all tests share one
    /// collection and run one after another.
    /// </summary>
    public class HostFixture : IDisposable
    {
        public HostFixture()
        {
            AppBase.Log = LogManager.GetLogger(typeof(HostFixture));
            // the user's module choice (read from the current folder): every module ticked
            var chosen = new System.Collections.ObjectModel.ObservableCollection<ModuleListBoxItem>();
            for (int i = 0; i < 8; i++)
            {
                chosen.Add(new ModuleListBoxItem { Name = "M" + i, IsChoosed = true });
            }
            File.WriteAllText("ModulesConfig.xml", XmlUtil.Serializer(chosen.GetType(), chosen));
        }

        public void Dispose()
        {
            foreach (string dir in TestDirs.Created)
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (IOException)
                {
                }
            }
        }
    }

    [CollectionDefinition("002 host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    internal static class TestDirs
    {
        public static readonly System.Collections.Generic.List<string> Created = new System.Collections.Generic.List<string>();

        public static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string NewTemp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "norvovio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Created.Add(dir);
            return dir;
        }
    }
}
