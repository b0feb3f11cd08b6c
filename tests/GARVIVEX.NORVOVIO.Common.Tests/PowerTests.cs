/*
 * Tests power line projects: opening a .pwr data file, editing and saving it, and exporting CSV,
 * KML, KMZ and the Synevia or Valsato result formats. Each test writes into its own fresh temp
 * folder. The first test reloads its saved file before exporting, so the exports read what was
 * saved. The class is in the "002 host" collection, so xUnit runs it serially with the other
 * classes there.
 */
using System.IO;
using System.Linq;
using GARVIVEX.NORVOVIO.Common.Area.Power.Model;
using GARVIVEX.NORVOVIO.Common.Project;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class PowerTests
    {
        [Fact]
        public void PowerFile_LoadEditSaveAndExportCsvKmlKmz()
        {
            string dir = TestDirs.NewTemp();
            var project = new PowerProject();
            Assert.True(project.Open(TestDirs.Data("line0.pwr")));
            PowerItem item = project.PowerDate;
            Assert.Equal("Line1", item.Name);
            Assert.Equal(2, item.ElectricPointCount);
            Assert.Equal("Old1", item.ElectricPointList[0].OriginalName);
            Assert.Equal(3380000.5, item.ElectricPointList[0].X);
            Assert.Equal("J1", item.SectionPointList[0].PileName);

            // edit: copy keeps the original name and the pole type code of the copied point
            item.ElectricPointList[1].PoleTypeCode = 7;
            // The copy lands at index 1, where the copied point stood.
            item.CopyElectricPoint(item.ElectricPointList[1]);
            Assert.Equal(3, item.ElectricPointCount);
            Assert.Equal("J2_copy", item.ElectricPointList[1].Name);
            Assert.Equal("Old2_copy", item.ElectricPointList[1].OriginalName);
            Assert.Equal(7, item.ElectricPointList[1].PoleTypeCode);
            // Removing the copy brings the count back to two before saving, while a null point
            // returns false.
            Assert.True(item.RemoveElectricPoint(item.ElectricPointList[1], 1));
            Assert.False(item.RemoveElectricPoint(null, 5));

            // save and reload twice: the name survives each round trip
            string saved = Path.Combine(dir, "saved.pwr");
            Assert.True(project.SaveAs(saved));
            var again = new PowerProject();
            Assert.True(again.Open(saved));
            Assert.True(again.SaveAs(saved));
            Assert.True(again.Open(saved));
            Assert.Equal("Line1", again.PowerDate.Name);
            Assert.Equal(2, again.PowerDate.ElectricPointCount);
            Assert.Equal(1, again.PowerDate.SectionPointCount);

            string pts = Path.Combine(dir, "points.csv"), towers = Path.Combine(dir, "towers.csv");
            Assert.True(again.ExportCSV(pts, towers));
            // Rows begin with the pile name, the original name and X as loaded, 3380000.5.
            Assert.Contains(File.ReadAllLines(pts), l => l.StartsWith("J1,Old1,3380000.5,500000.25"));

            string kml = Path.Combine(dir, "line.kml");
            Assert.True(again.GenerateKML(kml));
            string text = File.ReadAllText(kml);
            // "<coordinates>" is 13 characters long, so the substring is the first six characters
            // of the first coordinate. That text must contain 114.24 rather than the raw
            // 3380000.5.
            Assert.Contains("114.24", text.Substring(text.IndexOf("<coordinates>") + 13, 6));

            string kmz = Path.Combine(dir, "line.kmz");
            Assert.True(again.GenerateKMZ(kmz));
            using (var zip = new ZipFile(kmz))
            {
                Assert.Equal(1, (int)zip.Count);
                Assert.EndsWith(".kml", zip[0].Name);
            }

            // A project never opened has nothing to export, so ExportCSV returns false.
            Assert.False(new PowerProject().ExportCSV(pts, towers));
        }

        [Fact]
        public void ExportResult_WritesSyneviaOrValsatoByProjectType()
        {
            string synevia = TestDirs.NewTemp();
            var type0 = new PowerProject();
            Assert.True(type0.Open(TestDirs.Data("line0.pwr")));
            // line0.pwr yields the Synevia set: a line .org and .ASA, plus a .org and .INI per
            // section pile named line_pile.
            Assert.True(type0.ExportResult(synevia));
            Assert.True(File.Exists(Path.Combine(synevia, "Line1.org")));
            Assert.True(File.Exists(Path.Combine(synevia, "Line1.ASA")));
            Assert.True(File.Exists(Path.Combine(synevia, "Line1_J1.org")));
            Assert.True(File.Exists(Path.Combine(synevia, "Line1_J1.INI")));
            // frame settings: section drawing 3, then the horizontal and vertical scales
            Assert.Equal(new[] { "3", "200", "100" },
                File.ReadAllLines(Path.Combine(synevia, "Line1_J1.INI")).Skip(1).Take(3).Select(l => l.Substring(l.IndexOf('=') + 1)));
            Assert.NotEmpty(File.ReadAllText(Path.Combine(synevia, "Line1.org")));

            string valsato = TestDirs.NewTemp();
            var type1 = new PowerProject();
            Assert.True(type1.Open(TestDirs.Data("line1.pwr")));
            // line1.pwr yields a Valsato .dat and none of the Synevia files.
            Assert.True(type1.ExportResult(valsato));
            Assert.True(File.Exists(Path.Combine(valsato, "Line1.dat")));
            Assert.False(File.Exists(Path.Combine(valsato, "Line1.org")));
        }

        [Fact]
        public void ExportSynevia_WritesPileTurningAngleAndNumberedSections()
        {
            // The piles run from (0,0) to (100,0) to (200,100). The second leg is 100√2 ≈ 141.42
            // long, which gives J3's mileage of 241.42, and the bend at J2 is 45 degrees.
            var piles = new[] { new ElectricPoint { Name = "J1", PointType = 1001 }, new ElectricPoint { Name = "J2", X = 100, PointType = 1001, Mileage = 100 },
                new ElectricPoint { Name = "J3", X = 200, Y = 100, PointType = 1001, Mileage = 241.42 } }.ToList();
            var sections = new[] { "A", "A", "B" }.Select(s => new SectionPoint { PileName = "J1", SectionIndex = s, DisBias = 5 }).ToList();
            string dir = TestDirs.NewTemp();
            // Type 0 and name L give L.org, and since all sections sit on pile J1 their file is
            // L_J1.org.
            Assert.True(PowerTranslator.ExportSynevia(new PowerItem(0, "L", piles, sections), dir));

            string line = File.ReadAllText(Path.Combine(dir, "L.org"));
            // J2's row lists 0.0000 before 100.0000, so Y is written ahead of X.
            Assert.Contains("0,J2,0.0000,100.0000,", line);
            Assert.Contains("q, J2,45.0000,0.0000", line); // 45 degrees to the left
            string[] links = File.ReadAllLines(Path.Combine(dir, "L_J1.org")).Where(l => l.StartsWith("c,")).ToArray();
            // The c rows are compared exactly, padding included, for two sections sharing index A
            // and one with B.
            Assert.Equal(new[] { "c,    2,    1,    0,    2", "c,    3,    2,    0,    2", "c,    4,    1,    0,    3" }, links);
        }
    }
}
