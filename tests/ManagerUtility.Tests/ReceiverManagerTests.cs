/*
 * Loads receiver and antenna tables from test files into the static ReceiverManager and
 * AntennaManager lists and checks the parsed fields. The receiver test runs in a fixed order: load
 * the receiver file, check the lists grouped by manufacturer, round-trip them through an XML file,
 * then merge the same file again. Each step reads the lists the previous step left behind.
 */
using System.IO;
using ManagerUtility;
using Xunit;

namespace ManagerUtility.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Test files are found in a data folder beside the test assembly, so they must be copied
        /// to the build output.
        /// </summary>
        static string Data(string name) { return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", name); }

        [Fact]
        public void ReceiverListIsReadFromGamitFileAndSurvivesXmlRoundTrip()
        {
            // false asks for a plain load; the reload at the end passes true to merge.
            Assert.True(ReceiverManager.LoadGAMITRcvAntFile(Data("rcvant.dat"), false));
            var lists = ReceiverManager.ReceiverList;
            Assert.Equal(3, lists.Count); // ACME, ZETA and the added "Unknown"
            var acme = lists[0];
            Assert.Equal(2, acme.Count);
            Assert.Equal("ACME", acme[0].Manufacturer);
            Assert.Equal("ACM100", acme[0].GAMIT_Code);
            Assert.True(acme[0].GAMIT_Supported);
            Assert.Equal("ACME GR100", acme[0].Type);
            Assert.Equal('N', acme[0].DCB_Treated);
            Assert.Equal("ACME dual frequency", acme[0].Description);
            Assert.False(acme[1].GAMIT_Supported);
            Assert.Equal("ZETA Z1", lists[1][0].Type);
            Assert.Equal("Unknown", lists[2][0].Type);

            string xml = Path.Combine(Path.GetTempPath(), "rcv_roundtrip.xml");
            // Writes the current lists to a fixed temp file; DeSerialize then replaces the lists
            // with what it reads back.
            Assert.True(ReceiverManager.Serialize(xml));
            Assert.True(ReceiverManager.DeSerialize(xml));
            lists = ReceiverManager.ReceiverList;
            Assert.Equal(3, lists.Count);
            Assert.Equal("ACME GR200", lists[0][1].Type);
            Assert.Equal('C', lists[0][1].DCB_Treated);
            Assert.Equal("ZETA geodetic", lists[1][0].Description);
            Assert.True(lists[0][0].Preset); // ReadOnly is read before Preset

            // merging the same file again adds no manufacturer twice
            Assert.True(ReceiverManager.LoadGAMITRcvAntFile(Data("rcvant.dat"), true));
            Assert.Equal(3, ReceiverManager.ReceiverList.Count);
        }

        [Fact]
        public void MissingReceiverFileIsRefused()
        {
            Assert.False(ReceiverManager.LoadGAMITRcvAntFile(Data("none.dat"), false));
        }

        [Fact]
        public void AntennaIsReadFromHpcFile()
        {
            // Saved and restored in finally, so a failing load cannot leave the thread in German
            // culture for later tests; the load must parse its numbers the same way under any
            // culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE"); // comma decimals
            // LoadHpcFiles is given the folder holding TEST.hpc, not the file itself.
            try { Assert.True(AntennaManager.LoadHpcFiles(Path.GetDirectoryName(Data("TEST.hpc")))); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            Assert.Single(AntennaManager.AntennaList);
            var ant = Assert.Single(AntennaManager.AntennaList[0]);
            Assert.Equal("ACMANT1", ant.Type);
            Assert.Equal("ACME", ant.Manufacturer);
            Assert.True(ant.IsReadOnly);
            Assert.Equal(90, ant.Zenith);
            Assert.Equal(45, ant.DZenith);
            Assert.Equal(0.06, ant.ToPhase);
            // Compared element by element within 1e-12 through Tol.
            Assert.Equal(new[] { 0.0015, -0.0005, 0.06 }, ant.OffGPS.ToArray(), new Tol());
            Assert.Equal(new[] { 0.0, 0.001, 0.002 }, ant.VarGPS.ToArray(), new Tol());
        }

        class Tol : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return System.Math.Abs(a - b) < 1e-12; }
            /// <summary>
            /// Values within tolerance must hash alike, which no value-based hash can promise, so
            /// every value gets 0 and Equals decides.
            /// </summary>
            public int GetHashCode(double d) { return 0; }
        }
    }
}
