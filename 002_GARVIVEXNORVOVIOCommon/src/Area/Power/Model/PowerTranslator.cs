/*
 * Moves PowerItem data between the project's own text format and several outputs. LoadPowerFile
 * and Save mirror each other: a project type line, a name line ending in a comma, an
 * electric-point count followed by one GetHciLine per point, then a section-point count and its
 * lines. MergePowerFile appends one project's points to another after shifting them. The export
 * methods write CSV, KML or KMZ files, or pass the item to ValsatoTranslator or SyneviaTranslator.
 * Each method catches its own exception, logs it, and reports failure by returning null or false
 * instead of throwing.
 */
using GARVIVEX.NORVOVIO.Common.Area.Power.Model.Translator;
using GARVIVEX.Common.Utils;
using ICSharpCode.SharpZipLib.Zip;
using System;
using static System.AppBase;
using System.IO;
using System.Text;
using System.Xml;



namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model
{
    public  class PowerTranslator
    {
        /// <summary>
        /// Reads the layout Save writes, using the encoding EncodingTypeUtils.GetType picks for the
        /// file. Any line that fails to parse, even one bad point, sends control to the catch and
        /// returns null, so callers get a full item or nothing. A file that ends early is not an
        /// error: missing point lines are skipped and the item holds fewer points than the count
        /// stated.
        /// </summary>
        public static PowerItem LoadPowerFile(string path)
        {
            StreamReader sr = null;
            try
            {
                PowerItem item = new PowerItem();
                sr = new StreamReader(path, EncodingTypeUtils.GetType(path));
                string line;
                if ((line = sr.ReadLine()) != null)
                {
                    item.ProjectType = Convert.ToInt32(line);
                }
                if ((line = sr.ReadLine()) != null)
                {
                    // Save writes the name followed by a comma, and that last character is removed
                    // here. A line of length 0 or 1, such as a lone comma, becomes the name
                    // "unknown".
                    if (line.Length > 1)
                    {
                        item.Name = line.Substring(0, line.Length - 1);
                    }
                    else
                    {
                        item.Name = "unknown"; 
                    }
                }
                // Stays 0 if the count line is missing, so no electric point lines are read.
                int electricPointCount = 0;
                if ((line = sr.ReadLine()) != null)
                {
                    electricPointCount = Convert.ToInt32(line);
                }
                for (int i = 0; i < electricPointCount; i++)
                {
                    if ((line = sr.ReadLine()) != null)
                    {
                        ElectricPoint point = new ElectricPoint(line);
                        item.AddElectricPoint(point);
                    }
                }
                // The section count line is expected directly after the electric points. Reading
                // it assumes exactly electricPointCount point lines were consumed above.
                int sectionPointCount = 0;
                if ((line = sr.ReadLine()) != null)
                {
                    sectionPointCount = Convert.ToInt32(line);
                }
                for (int i = 0; i < sectionPointCount; i++)
                {

                    if ((line = sr.ReadLine()) != null)
                    {
                        SectionPoint point = new SectionPoint(line);
                        item.AddSectionPoint(point);
                    }
                }
                sr.Close();
                return item;
            }
            catch (Exception ex)
            {
                Log.Error("LoadPowerFile"+ ex.Message);
                return null;
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// Shifts each point of mergeItem by dx, dy and dh, then passes that same object, not a
        /// clone, to AddElectricPoint or AddSectionPoint on item. The points referenced by
        /// mergeItem therefore keep the shifted values too; a point at X 100 merged with dx 5 ends
        /// at X 105. Only X, Y and H change, while Latitude, Longitude and Altitude stay as they
        /// were. If either argument is null, item is returned as it is, which may be null.
        /// </summary>
        public static PowerItem MergePowerFile(PowerItem item,PowerItem mergeItem,double dx,double dy,double dh)
        {
            try
            {
                if (mergeItem != null && item != null)
                {
                    foreach (ElectricPoint p in mergeItem.ElectricPointList)
                    {
                        p.X += dx;
                        p.Y += dy;
                        p.H += dh;
                        item.AddElectricPoint(p);
                    }
                    foreach (SectionPoint p in mergeItem.SectionPointList)
                    {
                        p.X += dx;
                        p.Y += dy;
                        p.H += dh;
                        item.AddSectionPoint(p);
                    }
                }
                return item;
            }
            catch (Exception ex)
            {
                Log.Error("MergePowerFile" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes the format LoadPowerFile reads and replaces any existing file. The counts come
        /// from ElectricPointCount and SectionPointCount, so they must equal the number of point
        /// lines written, or loading will read point lines as counts.
        /// </summary>
        public static bool Save(string path, PowerItem item)
        {
            try
            {
                System.IO.StreamWriter sw = System.IO.File.CreateText(path);
                sw.WriteLine(item.ProjectType.ToString());
                // LoadPowerFile strips this comma from the name line.
                sw.WriteLine(item.Name + ",");
                sw.WriteLine(item.ElectricPointCount.ToString());
                foreach (ElectricPoint p in item.ElectricPointList)
                {
                    sw.WriteLine(p.GetHciLine());
                }
                sw.WriteLine(item.SectionPointCount.ToString());
                foreach (SectionPoint p in item.SectionPointList)
                {
                    sw.WriteLine(p.GetHciLine());
                }
                sw.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("PowerTranslator.Save"+ ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Writes two CSV files, one for electric points and one for section points. Each has a
        /// Chinese header whose columns match GetCSVLine of the matching class. Both files are
        /// created before any row is written.
        /// </summary>
        public static bool ExportCSV(PowerItem item,string electricpointPath,string towerpointPath)
        {
            System.IO.StreamWriter sw = null;
            System.IO.StreamWriter sw1 = null;
            try
            {
                sw = System.IO.File.CreateText(electricpointPath);
                sw1 = System.IO.File.CreateText(towerpointPath);
                sw.WriteLine("点名,原点名,x,y,H,备注,点类型,里程,偏距,量高,代码,杆型|路河塘房宽,跨越角|塘长|房长,前中断面点,后中断面点,天线高,起点J桩,终点J桩,");
                foreach (ElectricPoint p in item.ElectricPointList)
                {
                    string csvLine = p.GetCSVLine();
                    sw.WriteLine(csvLine);
                }
                sw1.WriteLine("点名,x,y,h,代码,距中桩偏距,距中桩高差,中桩点名,断面索引,");
                foreach (SectionPoint p in item.SectionPointList)
                {
                    string csvLine = p.GetCSVLine();
                    sw1.WriteLine(csvLine);
                }
                sw.Close();
                sw1.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("ExportCSV"+ ex.Message);
                return false;
            }
            finally
            {
                if (sw != null) sw.Close();
                if (sw1 != null) sw1.Close();
            }
        }


        /// <summary>
        /// Writes a KML document with a folder named after the item. The folder holds one Placemark
        /// whose LineString joins all electric points in list order, then a nested "Point" folder
        /// with one Placemark per point. Section points are not written.
        /// </summary>
        public static bool GenerateKML(PowerItem item, string filePath)
        {
            try
            {
                XmlTextWriter xw = new XmlTextWriter(filePath, Encoding.UTF8);
                xw.Formatting = Formatting.Indented;
                xw.WriteStartDocument();
                xw.WriteStartElement("kml");
                xw.WriteStartElement("Folder");
                xw.WriteElementString("name", item.Name);
                xw.WriteElementString("open", "1");
                xw.WriteStartElement("Placemark");
                xw.WriteElementString("name", "Line");
                xw.WriteStartElement("LineString");
                xw.WriteStartElement("coordinates");
                string value = string.Empty;
                // This is 180/π, converting the radian Latitude and Longitude to degrees; 2.0
                // becomes 114.59155902616476 with the F14 format.
                double degreesPerRadian = 57.29577951308238;
                foreach (ElectricPoint point in item.ElectricPointList)
                {
                    // KML coordinate tuples are longitude, latitude, altitude. Commas separate
                    // values inside a tuple and spaces separate tuples, so longitude comes first.
                    string str = (point.Longitude * degreesPerRadian).ToString("F14") + "," + (point.Latitude * degreesPerRadian).ToString("F14") + "," + point.Altitude.ToString();
                    value += str + " ";
                }
                xw.WriteValue(value);
                // These three calls close coordinates, LineString and the Line Placemark, leaving
                // the outer Folder open so the Point folder nests inside it.
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteStartElement("Folder");
                xw.WriteElementString("name", "Point");
                xw.WriteElementString("open", "1");
                foreach (ElectricPoint point in item.ElectricPointList)
                {
                    xw.WriteStartElement("Placemark");
                    xw.WriteElementString("name", point.Name);
                    xw.WriteStartElement("Point");
                    xw.WriteStartElement("coordinates");
                    string str = (point.Longitude * degreesPerRadian).ToString("F14") + "," + (point.Latitude * degreesPerRadian).ToString("F14") + "," + point.Altitude.ToString();
                    value += str + " ";
                    xw.WriteString(str);
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }
                // Closes the Point folder, the outer Folder and kml, in that order.
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("GenerateKML"+ ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the KML to filePath itself, reads it back into memory, then overwrites the same
        /// path with a zip holding that text as its only entry. The entry name is the part after
        /// the last backslash with ".kmz" replaced by ".kml", so C:\out\line.kmz gives line.kml. A
        /// path with no backslash keeps its full text, because LastIndexOf returns -1 and the
        /// substring starts at 0. If GenerateKML fails, no zip is written and false is returned.
        /// </summary>
        public static bool GenerateKMZ(PowerItem item, string filePath)
        {
            try
            {
                if (GenerateKML(item, filePath))
                {
                    FileStream kmlFs = File.OpenRead(filePath);
                    byte[] kmlBuffer = new byte[kmlFs.Length];
                    kmlFs.Read(kmlBuffer, 0, kmlBuffer.Length);
                    kmlFs.Close();
                    FileStream fs = File.Create(filePath);
                    ZipOutputStream output = new ZipOutputStream(fs);
                    string entryName = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    entryName = entryName.Replace(".kmz", ".kml");
                    ZipEntry entry = new ZipEntry(entryName);
                    output.PutNextEntry(entry);
                    // Sets the compression level on SharpZipLib's 0 to 9 scale before the data is
                    // written.
                    output.SetLevel(5);
                    output.Write(kmlBuffer, 0, kmlBuffer.Length);
                    output.Finish();
                    output.Close();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Error("GenerateKMZ"+ ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Building the translator and calling TransResult together perform the export into
        /// folderPath. An exception from either step is logged and turned into false.
        /// </summary>
        public static bool ExportValsato(PowerItem item, string folderPath)
        {
            try
            {
                ValsatoTranslator translator = new ValsatoTranslator(item, folderPath);
                translator.TransResult();
                return true;
            }
            catch (Exception e)
            {
                Log.Error("ExportValsato"+ e.Message);
                return false;
            }
        }

        /// <summary>
        /// Follows the same pattern as ExportValsato, using SyneviaTranslator.
        /// </summary>
        public static bool ExportSynevia(PowerItem item, string folderPath)
        {
            try
            {
                SyneviaTranslator translator = new SyneviaTranslator(item, folderPath);
                translator.TransResult();
                return true;
            }
            catch (Exception e)
            {
                Log.Error("ExportSynevia"+ e.Message);
                return false;
            }
        }
    }
}
