/*
 * Writes a list of GNSS points to disk either as a KML line string or as a GPX track, and packs
 * one existing file into a zip archive, as used for KMZ. The two writers share no state; each
 * opens its own stream, streams XML and closes it. GenerateKMZFile takes any file path, so it can
 * wrap a .kml written by GenerateKmlFile.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class TrackFileOperation
    {
        /// <summary>
        /// 生成kml打开文件
        /// </summary>
        /// <param name="filePath">输出文件路径</param>
        /// <param name="fileName">输出文件名</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="gnssInfos">参数</param>
        public static void GenerateKmlFile(string filePath, string fileName, Encoding encoding, List<GnssInfo> gnssInfos)
        {
            // The path is joined with a backslash and gets ".kml" appended; FileMode.Create
            // replaces any existing file with the same name.
            FileStream fileStream = new FileStream(filePath + "\\" + fileName + ".kml", System.IO.FileMode.Create);
            XmlTextWriter txt = new XmlTextWriter(fileStream, encoding);

            // Passing true writes standalone="yes" in the XML declaration.
            txt.WriteStartDocument(true);
            txt.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
            txt.WriteStartElement("Document");
            txt.WriteElementString("name", fileName);
            txt.WriteElementString("open", "0");

            txt.WriteStartElement("Folder");
            txt.WriteElementString("name", "Track");
            txt.WriteElementString("open", "0");

            txt.WriteStartElement("style");//样式
            // This id is the target of the styleUrl "#" + fileName written in the Placemark below.
            txt.WriteAttributeString("id", fileName);
            txt.WriteStartElement("LineStyle");
            txt.WriteElementString("color", "FF0000");
            txt.WriteElementString("width", "2");
            txt.WriteEndElement();
            txt.WriteEndElement();

            txt.WriteStartElement("Placemark");
            txt.WriteElementString("name", "Track");
            txt.WriteElementString("description", "");
            txt.WriteElementString("styleUrl", "#" + fileName);

            txt.WriteStartElement("LineString");
            txt.WriteElementString("extrude", "0");
            txt.WriteElementString("tessellate", "1");
            txt.WriteElementString("altitudeMode", "clampToGround");
            txt.WriteStartElement("coordinates");

            // Each point becomes "lon,lat,alt " with longitude first, 14 decimals for both angles
            // and one for altitude, e.g. lon 116.5, lat 39.9, alt 50 gives
            // "116.50000000000000,39.90000000000000,50.0 "; an empty list leaves the coordinates
            // element empty.
            string lola = string.Empty;
            foreach (var item in gnssInfos)
            {
                string la = item.Longitude.ToString("F14") + "," + item.Latitude.ToString("F14") + "," + item.Altitude.ToString("F1");
                lola = lola + la + " ";
            }
            txt.WriteString(lola);

            // WriteEndDocument closes every element still open (coordinates up to kml), so no
            // explicit WriteEndElement calls are needed here.
            txt.WriteEndDocument();
            txt.Close();
        }
               
        /// <summary>
        /// 生成kmz文件
        /// </summary>
        /// <param name="fileToZip">文件路径</param>
        /// <param name="zipedFile">生成文件路径</param>
        public static void GenerateKMZFile(string fileToZip, string zipedFile)
        {
            //创建当前文件的流
            FileStream fileStream = System.IO.File.OpenRead(fileToZip);
            //定义缓存区
            byte[] buffer = new byte[fileStream.Length];
            // The whole source file is held in memory in one buffer sized from the stream length.
            fileStream.Read(buffer, 0, buffer.Length);
            fileStream.Close();

            //创建生成文件的流
            FileStream ZipFile = System.IO.File.Create(zipedFile);
            ZipOutputStream ZipStream = new ZipOutputStream(ZipFile);
            // The entry name is the text after the last backslash, so the file sits at the archive
            // root; with no backslash, LastIndexOf returns -1 and the whole path is used.
            string fileName = fileToZip.Substring(fileToZip.LastIndexOf("\\") + 1);
            ZipEntry ZipEntry = new ZipEntry(fileName);

            ZipStream.PutNextEntry(ZipEntry);
            // SharpZipLib accepts levels 0 to 9; 5 trades speed against size.
            ZipStream.SetLevel(5);

            ZipStream.Write(buffer, 0, buffer.Length);
            // Finish writes the zip central directory, and Close then closes the underlying file
            // stream.
            ZipStream.Finish();
            ZipStream.Close();
        }

        /// <summary>
        /// 生成gpx文件
        /// </summary>
        /// <param name="filePath">输出文件路径</param>
        /// <param name="fileName">输出文件名</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="gnssInfos">参数</param>
        public static void GenerateGPXFile(string filePath, string fileName, Encoding encoding, List<GnssInfo> gnssInfos)
        {
            FileStream fileStream = new FileStream(filePath + "\\" + fileName + ".gpx", FileMode.Create);
            XmlTextWriter txt = new XmlTextWriter(fileStream, encoding);

            txt.WriteStartDocument();

            txt.WriteStartElement("gpx", "http://www.topografix.com/GPX/1/1");
            txt.WriteAttributeString("creator", "MCO3");
            txt.WriteAttributeString("version", "1.0");

            txt.WriteStartElement("trk");
            txt.WriteElementString("number", "0");

            txt.WriteStartElement("trkseg");

            // Each point becomes one trkpt whose numbers and time use default ToString formatting;
            // fix is always written as "3d" whatever the data.
            foreach (var item in gnssInfos)
            {
                txt.WriteStartElement("trkpt");
                txt.WriteAttributeString("lat", item.Latitude.ToString());
                txt.WriteAttributeString("lon", item.Longitude.ToString());
                txt.WriteElementString("ele", item.Altitude.ToString());
                txt.WriteElementString("time", item.Time.ToString());
                txt.WriteElementString("fix", "3d");
                txt.WriteElementString("sat", item.StaUseCount.ToString());
                txt.WriteElementString("hdop", item.HDop.ToString());
                txt.WriteElementString("vdop", item.VDop.ToString());
                txt.WriteEndElement();
            }
            // These three calls close trkseg, trk and gpx in that order before the document is
            // ended.
            txt.WriteEndElement();
            txt.WriteEndElement();

            txt.WriteEndElement();

            txt.WriteEndDocument();
            txt.Close();
        }

    }
}
