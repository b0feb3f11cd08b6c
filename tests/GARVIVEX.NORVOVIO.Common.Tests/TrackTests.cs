/*
 * Checks the track exporters and the track database. Track() builds two GNSS fixes that feed the
 * KML, KMZ and GPX writers and also become rows in the SQLite track file. The export test reads
 * the output back as XML using the KML 2.2 and GPX 1.1 namespaces. The database test lets
 * GISDbHelper create the file, inserts a named track with its points by plain SQL, and reads them
 * back by name through the singleton.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using GARVIVEX.NORVOVIO.Common.GIS;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace GARVIVEX.NORVOVIO.Common.Tests
{
    [Collection("002 host")]
    public class TrackTests
    {
        private static List<GnssInfo> Track()
        {
            // Two fixes one second apart. Their latitude, longitude and altitude all differ, so a
            // swapped field or order shows up.
            return new List<GnssInfo>
            {
                new GnssInfo { Latitude = 30.5, Longitude = 114.25, Altitude = 20.5, HDop = 0.8, VDop = 1.1, StaUseCount = 12, Time = "2017-02-14 08:00:00" },
                new GnssInfo { Latitude = 30.6, Longitude = 114.35, Altitude = 21.5, HDop = 0.9, VDop = 1.2, StaUseCount = 11, Time = "2017-02-14 08:00:01" }
            };
        }

        [Fact]
        public void TrackExport_KmlIsLonLatAlt_KmzWrapsIt_GpxHasPoints()
        {
            string dir = TestDirs.NewTemp();
            // Writes dir/track.kml from the folder, base name, encoding and points.
            TrackFileOperation.GenerateKmlFile(dir, "track", Encoding.UTF8, Track());
            var kml = new XmlDocument();
            kml.Load(Path.Combine(dir, "track.kml"));
            var ns = new XmlNamespaceManager(kml.NameTable);
            ns.AddNamespace("k", "http://www.opengis.net/kml/2.2");
            // KML coordinates are space-separated lon,lat,alt tuples, so the first field of the
            // first tuple is the longitude 114.25.
            string[] first = kml.SelectSingleNode("//k:coordinates", ns).InnerText.Trim().Split(' ')[0].Split(',');
            // Invariant culture parses the dot decimal on any machine locale.
            Assert.Equal(114.25, double.Parse(first[0], System.Globalization.CultureInfo.InvariantCulture), 6);
            Assert.Equal(30.5, double.Parse(first[1], System.Globalization.CultureInfo.InvariantCulture), 6);

            // The source is given as one full path, and the entry inside keeps the bare name
            // track.kml.
            TrackFileOperation.GenerateKMZFile(dir + "\\track.kml", Path.Combine(dir, "track.kmz"));
            using (var zip = new ZipFile(Path.Combine(dir, "track.kmz")))
            {
                ZipEntry entry = zip.GetEntry("track.kml");
                Assert.NotNull(entry);
                // An entry size equal to the file length shows the whole KML went into the
                // archive.
                Assert.Equal(new FileInfo(Path.Combine(dir, "track.kml")).Length, entry.Size);
            }

            TrackFileOperation.GenerateGPXFile(dir, "track", Encoding.UTF8, Track());
            var gpx = new XmlDocument();
            gpx.Load(Path.Combine(dir, "track.gpx"));
            var gns = new XmlNamespaceManager(gpx.NameTable);
            gns.AddNamespace("g", "http://www.topografix.com/GPX/1/1");
            // One trkpt per fix, with lon and lat as attributes; the second longitude is written
            // as 114.35.
            XmlNodeList points = gpx.SelectNodes("//g:trkpt", gns);
            Assert.Equal(2, points.Count);
            Assert.Equal("114.35", points[1].Attributes["lon"].Value);
        }

        [Fact]
        public void TrackDatabase_CopiedFromTemplateAndReadByName()
        {
            string db = Path.Combine(TestDirs.NewTemp(), "aux.db");
            // Init puts a track database at the given path. The file exists at once and holds no
            // tracks yet.
            GISDbHelper.Instance.Init(db);
            Assert.True(File.Exists(db));
            Assert.Empty(GISDbHelper.Instance.GetAllTrackNames());

            using (var conn = new SQLiteConnection("Data Source = " + db))
            {
                conn.Open();
                // Track id 7 ties the points inserted below to this track through TRACK_ID.
                new SQLiteCommand("INSERT INTO DB_TRACK(_id, NAME) VALUES (7, 'Morning')", conn).ExecuteNonQuery();
                foreach (var p in Track())
                {
                    // Only the values the test reads back are bound from each GnssInfo; the other
                    // columns get fixed values, including POS_TYPE 4.
                    var cmd = new SQLiteCommand("INSERT INTO GNSS_POINT(LATITUDE,LONGITUDE,ALTITUDE,EAST,NORTH,HEIGHT,H_DOP,V_DOP,H_RMS,V_RMS,COURSE,SPEED,POS_TYPE,STA_USE_COUNT,STA_COUNT,TIME,TRACK_ID) " +
                        "VALUES (@lat,@lon,@alt,0,0,0,@hdop,0,0,0,0,0,4,@use,20,@time,7)", conn);
                    cmd.Parameters.AddWithValue("@lat", p.Latitude);
                    cmd.Parameters.AddWithValue("@lon", p.Longitude);
                    cmd.Parameters.AddWithValue("@alt", p.Altitude);
                    cmd.Parameters.AddWithValue("@hdop", p.HDop);
                    cmd.Parameters.AddWithValue("@use", p.StaUseCount);
                    cmd.Parameters.AddWithValue("@time", p.Time);
                    cmd.ExecuteNonQuery();
                }
            }

            Assert.Equal(new[] { "Morning" }, GISDbHelper.Instance.GetAllTrackNames());
            // Points are found by track name and come back in the order they were inserted, with
            // POS_TYPE read into PosType.
            List<GnssInfo> read = GISDbHelper.Instance.GetPointListofTrackByIndex("Morning");
            Assert.Equal(2, read.Count);
            Assert.Equal(114.35, read[1].Longitude);
            Assert.Equal(4, read[0].PosType);
            Assert.Equal("2017-02-14 08:00:01", read[1].Time);
            // An unknown track name returns null rather than an empty list.
            Assert.Null(GISDbHelper.Instance.GetPointListofTrackByIndex("Evening"));
        }
    }
}
