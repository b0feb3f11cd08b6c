/*
 * Saves a surveying project's settings to an XML file and reads them back into the same in-memory
 * project object, and defines the plain holder classes for coordinate, precision and unit settings
 * plus a tree node type for a workspace view. Save walks Project's sub-objects in a fixed order
 * and writes one element per value, mostly as ToString text. Load parses the file into a DOM and
 * walks the same element names, converting each text back into the matching property. The two
 * methods share only the path, the template name and the Project reference, and Project with its
 * sub-objects must be set before either runs. Both methods catch every exception, log it and
 * report failure as false.
 */
using System;
using static System.AppBase;
using System.Text;

using Enums = GARVIVEX.NORVOVIO.Common.Enums;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Persists one project to the XML file at ConfigPath. Save and Load are overrides of the base
    /// config type, and both work on the object held in Project rather than returning a new one.
    /// </summary>
    public class NORVOVIOProjectConfig : SystemConfigBase
    {
        /// <summary>
        /// File path used by both Save and Load. It starts as an empty string and is set by every
        /// constructor.
        /// </summary>
        string _configPath = "";
        /// <summary>
        /// Template name written as the first child of the root and overwritten by Load. It stays
        /// empty unless the three-argument constructor or Load sets it.
        /// </summary>
        string _templateName ="";

        /// <summary>
        /// Full constructor: path, template name and the project whose settings are saved or filled
        /// in.
        /// </summary>
        public NORVOVIOProjectConfig(string configPath, string templateName, NORVOVIOProject norvovioProject)
        {
            _configPath = configPath;
            _templateName = templateName;
            this.Project = norvovioProject;
        }

        /// <summary>
        /// Leaves the template name empty, so Save writes an empty Template element unless Load has
        /// filled it in first.
        /// </summary>
        public NORVOVIOProjectConfig(string configPath, NORVOVIOProject norvovioProject)
        {
            _configPath = configPath;
            this.Project = norvovioProject;
        }

        /// <summary>
        /// Only the path is set and Project stays null. Save and Load both read Project's
        /// sub-objects, so either call would hit a null reference, be caught, and return false
        /// until Project is assigned.
        /// </summary>
        public NORVOVIOProjectConfig(string configPath)
        {
            _configPath = configPath;
        }

        /// <summary>
        /// Read-only from outside; changes only through the constructor or when Load finds a
        /// Template element.
        /// </summary>
        public string TemplateName
        {
            get { return _templateName; }
        }

        /// <summary>
        /// The path can be changed after construction; the next Save or Load uses the new value.
        /// </summary>
        public string ConfigPath
        {
            get 
            {
                return _configPath;
            }

            set 
            {
                // Assigns only when the value differs; there is no notification, so the check has
                // no visible effect beyond skipping a same-value write.
                if (_configPath != value)
                {
                    _configPath = value;
                }
            }
        }

        /// <summary>
        /// The project whose BasicInfo, UnitsInfo, PrecisionInfo, SceneInfo and CoordinateInfo are
        /// written by Save and filled by Load. Load does not create these objects; it assigns into
        /// the ones already present.
        /// </summary>
        public NORVOVIOProject Project
        {
            get;
            set;
        }

        /// <summary>
        /// Writes the whole project as indented UTF-8 XML and returns true. Any exception, such as
        /// a bad path or a null Project or sub-object, is logged and gives false. Element nesting
        /// follows the WriteStartElement/WriteEndElement pairs, so every start must keep its
        /// matching end for the closing calls at the bottom to land on the right parents.
        /// </summary>
        public override bool Save()
        {
            // Declared outside the try so the catch block can close a writer that was opened
            // before the failure.
            System.Xml.XmlTextWriter writer = null;
            try
            {
                Log.Debug("开始创建工程文件");
                // Creating the writer opens the file at _configPath, creating it or replacing its
                // contents before any element is written. If a later step throws, the method
                // returns false and the file keeps only what was written up to that point.
                writer = new System.Xml.XmlTextWriter(_configPath, System.Text.Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                // Writes the XML declaration as the document's first node; Load depends on it,
                // because it takes the root element as the second child node.
                writer.WriteStartDocument();
                // Root element. Load does not check its name; it only takes whatever node sits at
                // position one.
                writer.WriteStartElement("NORVOVIOProject");
                writer.WriteAttributeString("xmlns", "http://www.survey-office.example");
                // Load never reads the version attribute, so changing it has no effect on reading.
                writer.WriteAttributeString("version", "1000");

                //模板名称
                writer.WriteStartElement("Template");
                // Template text comes from _templateName, not from Project, so it is saved even
                // though it lives outside the project object.
                writer.WriteString(_templateName);
                writer.WriteEndElement();

                //项目属性
                writer.WriteStartElement("ProjectProperty");
                {
                    // BasicInfo is the first group that dereferences Project; a null Project or
                    // BasicInfo makes this line throw, which ends in the catch block.
                    writer.WriteStartElement("BasicInfo");
                    {
                        writer.WriteStartElement("Name");
                        writer.WriteString(Project.BasicInfo.Name);
                        writer.WriteEndElement();

                        writer.WriteStartElement("Zone");
                        // Zone is written with ToString and read back with Convert.ToInt32, so the
                        // text must remain a plain integer for Load to succeed.
                        writer.WriteString(Project.BasicInfo.Zone.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("Azimuth");
                        // The enum is written as its member name. Load turns the text North back
                        // into North and any other text into Grid, so for example a stored Grid
                        // reads back as Grid.
                        writer.WriteString(Project.BasicInfo.Azimuth.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("OutterOperator");
                        writer.WriteString(Project.BasicInfo.OutterOperator);
                        writer.WriteEndElement();

                        writer.WriteStartElement("OutterTime");
                        // DateTime.ToString uses the current culture, and Load reads it with
                        // DateTime.Parse under the current culture, so the file reads back
                        // reliably when both sides run under the same culture settings.
                        writer.WriteString(Project.BasicInfo.OutterTime.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("InnerOperator");
                        writer.WriteString(Project.BasicInfo.InnerOperator);
                        writer.WriteEndElement();

                        writer.WriteStartElement("InnerTime");
                        writer.WriteString(Project.BasicInfo.InnerTime.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // Unit and format settings are stored as strings and written unchanged; Load
                    // assigns them back without conversion.
                    writer.WriteStartElement("UnitsInfo");
                    {
                        writer.WriteStartElement("UnitCoordinate");
                        writer.WriteString(Project.UnitsInfo.UnitCoordinate);
                        writer.WriteEndElement();

                        writer.WriteStartElement("UnitHeight");
                        writer.WriteString(Project.UnitsInfo.UnitHeight);
                        writer.WriteEndElement();

                        writer.WriteStartElement("UnitDistance");
                        writer.WriteString(Project.UnitsInfo.UnitDistance);
                        writer.WriteEndElement();


                        writer.WriteStartElement("FormatAngle");
                        writer.WriteString(Project.UnitsInfo.FormatAngle);
                        writer.WriteEndElement();

                        writer.WriteStartElement("FormatGeoCoordinate");
                        writer.WriteString(Project.UnitsInfo.FormatGeoCoordinate);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // Precision values are integers written with ToString and read back with
                    // Convert.ToInt32.
                    writer.WriteStartElement("PrecisionInfo");
                    {
                        writer.WriteStartElement("GeoCoordinatePrecision");
                        writer.WriteString(Project.PrecisionInfo.GeoCoordinatePrecision.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("HeightPrecision");
                        writer.WriteString(Project.PrecisionInfo.HeightPrecision.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("DistancePrecision");
                        writer.WriteString(Project.PrecisionInfo.DistancePrecision.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("AngleDMSPrecision");
                        writer.WriteString(Project.PrecisionInfo.AngleDMSPrecision.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("AngleDPrecision");
                        writer.WriteString(Project.PrecisionInfo.AngleDPrecision.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("AngleRadPrecision");
                        writer.WriteString(Project.PrecisionInfo.AngleRadPrecision.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // Boolean ToString gives True or False, and Load treats only the exact text
                    // True as true, so a hand-edited true in lowercase would read back as false.
                    writer.WriteStartElement("SceneInfo");
                    {
                        writer.WriteStartElement("UseGNSSScene");
                        writer.WriteString(Project.SceneInfo.UseGNSSScene.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("UseRTKScene");
                        writer.WriteString(Project.SceneInfo.UseRTKScene.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("UsePowerScene");
                        writer.WriteString(Project.SceneInfo.UsePowerScene.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("UseRoadScene");
                        writer.WriteString(Project.SceneInfo.UseRoadScene.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("UseGISScene");
                        writer.WriteString(Project.SceneInfo.UseGISScene.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    //坐标信息
                    writer.WriteStartElement("CoordinateInfo");
                    {
                        // Coordinate system name, stored as plain text and read back unchanged.
                        writer.WriteStartElement("System");
                        writer.WriteString(Project.CoordinateInfo.System);
                        writer.WriteEndElement();

                        // The element is named Ellipsoid while the property is Ellipsod; Load
                        // matches on the element name, so both spellings must stay as they are for
                        // a round trip.
                        writer.WriteStartElement("Ellipsoid");
                        {
                            writer.WriteStartElement("Name");
                            writer.WriteString(Project.CoordinateInfo.Ellipsod.Name);
                            writer.WriteEndElement();

                            writer.WriteStartElement("A");
                            writer.WriteString(Project.CoordinateInfo.Ellipsod.A.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("F");
                            writer.WriteString(Project.CoordinateInfo.Ellipsod.F.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement("Projection");
                        {
                            writer.WriteStartElement("Type");
                            // Type is written with ToString and Load assigns the element text
                            // straight back to Type without parsing, so Type is read back as text.
                            writer.WriteString(Project.CoordinateInfo.Projection.Type.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("CentralMeridian");
                            writer.WriteString(Project.CoordinateInfo.Projection.CentralMeridian.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("OriginLatitude");
                            writer.WriteString(Project.CoordinateInfo.Projection.OriginLatitude.ToString());
                            writer.WriteEndElement();

                            // A Scale element occurs in Projection, DatumTransform and
                            // PlaneCalibration; Load tells them apart only by the parent element
                            // it is walking.
                            writer.WriteStartElement("Scale");
                            writer.WriteString(Project.CoordinateInfo.Projection.Scale.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("FalseNorthing");
                            writer.WriteString(Project.CoordinateInfo.Projection.FalseNorthing.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("FalseEasting");
                            writer.WriteString(Project.CoordinateInfo.Projection.FalseEasting.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("AverageLatitude");
                            writer.WriteString(Project.CoordinateInfo.Projection.AverageLatitude.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("ProjectionHeight");
                            writer.WriteString(Project.CoordinateInfo.Projection.ProjectionHeight.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        // The element name DatumTransform differs from the property name Datum;
                        // Load keys on the element name.
                        writer.WriteStartElement("DatumTransform");
                        {
                            writer.WriteStartElement("Type");
                            // Like Projection.Type, this value goes back in as raw text on Load.
                            writer.WriteString(Project.CoordinateInfo.Datum.Type.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Dx");
                            writer.WriteString(Project.CoordinateInfo.Datum.Dx.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Dy");
                            writer.WriteString(Project.CoordinateInfo.Datum.Dy.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Dz");
                            writer.WriteString(Project.CoordinateInfo.Datum.Dz.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Rx");
                            writer.WriteString(Project.CoordinateInfo.Datum.Rx.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Ry");
                            writer.WriteString(Project.CoordinateInfo.Datum.Ry.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Rz");
                            writer.WriteString(Project.CoordinateInfo.Datum.Rz.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Scale");
                            writer.WriteString(Project.CoordinateInfo.Datum.Scale.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        // Plane calibration parameters; Method is read back as text and the other
                        // six values as doubles.
                        writer.WriteStartElement("PlaneCalibration");
                        {
                            writer.WriteStartElement("Method");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.Method.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("OriginNorth");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.OriginNorth.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("OriginEast");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.OriginEast.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("TranslationNorth");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.TranslationNorth.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("TranslationEast");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.TranslationEast.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Rotation");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.Rotation.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("Scale");
                            writer.WriteString(Project.CoordinateInfo.PlaneCalib.Scale.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        // Elevation calibration parameters, written under their own parent so
                        // their OriginNorth and OriginEast do not mix with the plane calibration
                        // ones on Load.
                        writer.WriteStartElement("ElevationCalibration");
                        {
                            writer.WriteStartElement("Method");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.Method.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("OriginNorth");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.OriginNorth.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("OriginEast");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.OriginEast.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("SlopeNorth");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.SlopeNorth.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("SlopeEast");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.SlopeEast.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("ElevationDifference");
                            writer.WriteString(Project.CoordinateInfo.ElevCalib.ElevationDifference.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        // Grid file entries; Load assigns them back as strings without conversion.
                        writer.WriteStartElement("GridFile");
                        {
                            writer.WriteStartElement("PlaneGridNorth");
                            writer.WriteString(Project.CoordinateInfo.GridFiles.PlaneGridNorth.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("PlaneGridEast");
                            writer.WriteString(Project.CoordinateInfo.GridFiles.PlaneGridEast.ToString());
                            writer.WriteEndElement();

                            writer.WriteStartElement("ElevationGrid");
                            writer.WriteString(Project.CoordinateInfo.GridFiles.ElevationGrid.ToString());
                            writer.WriteEndElement();


                        }
                        writer.WriteEndElement();


                    }
                    // Closes CoordinateInfo; the next two calls close ProjectProperty and then the
                    // root, in that order.
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Closing flushes the buffered output to the file; only after it succeeds does the
                // method log success and return true.
                writer.Close();
                Log.Debug("创建工程文件成功");

                return true;

            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the caller learns of the failure from the
                // false return value.
                Log.Error(ex.Message);
                // The writer is null when its constructor threw, for example on an invalid path,
                // so there is nothing to close.
                if (writer != null)
                {
                    writer.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the file at _configPath and copies each recognised value into the existing Project
        /// sub-objects, then returns true. Elements it does not recognise are skipped and missing
        /// ones leave the current values in place. Any exception is logged and gives false, but
        /// values assigned before the failure remain on Project.
        /// </summary>
        public override bool Load()
        {
            try
            {
                // Loads the whole document into memory before walking it.
                System.Xml.XmlDocument m_xmlDocument = new System.Xml.XmlDocument();
                // Throws, and so returns false, when the file is missing or is not well-formed
                // XML.
                m_xmlDocument.Load(_configPath);

                // Takes the second top-level node as the root, which matches files written by
                // Save: the declaration comes first and the root element second. A file with no
                // declaration gives a null here and ends in the catch; a comment in that position
                // has no children, so the loop below does nothing and Load returns true without
                // changing anything.
                System.Xml.XmlNode m_xRootNode = m_xmlDocument.ChildNodes.Item(1);
                // Children of the root are matched by exact, case-sensitive name; if a name occurs
                // twice, the later element's values overwrite the earlier ones.
                for (int i = 0; i < m_xRootNode.ChildNodes.Count; i++)
                {
                    System.Xml.XmlNode temp = m_xRootNode.ChildNodes.Item(i);
                    // Sets the template name from the file, replacing whatever the constructor
                    // supplied.
                    if (temp.Name.Equals("Template"))
                    {
                        _templateName = temp.InnerText;
                    }

                    // Each property group below is handled independently, so the order of the
                    // groups in the file does not matter.
                    if (temp.Name.Equals("ProjectProperty"))
                    {
                        System.Xml.XmlNodeList proList = temp.ChildNodes;
                        for (int j = 0; j < proList.Count; j++)
                        {
                            // Assigns into Project.BasicInfo, so Project and BasicInfo must
                            // already exist; a null here throws and ends the load with false.
                            if (proList.Item(j).Name.Equals("BasicInfo"))
                            {
                                System.Xml.XmlNodeList basicList = proList.Item(j).ChildNodes;
                                for (int k = 0; k < basicList.Count; k++)
                                {
                                    if (basicList.Item(k).Name.Equals("Name"))
                                    {
                                        Project.BasicInfo.Name = basicList.Item(k).InnerText;
                                    }

                                    if (basicList.Item(k).Name.Equals("Zone"))
                                    {
                                        // Convert.ToInt32 throws on empty or non-numeric text,
                                        // which aborts the rest of the load after any earlier
                                        // values were already set.
                                        Project.BasicInfo.Zone = Convert.ToInt32(basicList.Item(k).InnerText);
                                    }

                                    if (basicList.Item(k).Name.Equals("Azimuth"))
                                    {
                                        // Only the exact text North maps to North; any other
                                        // value, including an empty one, maps to Grid.
                                        Project.BasicInfo.Azimuth = basicList.Item(k).InnerText.Equals("North") ? Enums.AzimuthType.North : Enums.AzimuthType.Grid;
                                    }

                                    if (basicList.Item(k).Name.Equals("OutterOperator"))
                                    {
                                        Project.BasicInfo.OutterOperator = basicList.Item(k).InnerText;
                                    }

                                    if (basicList.Item(k).Name.Equals("OutterTime"))
                                    {
                                        string time = basicList.Item(k).InnerText;
                                        // An empty time element gives the current time instead of
                                        // failing; any other text must parse under the current
                                        // culture, or the load stops with false.
                                        Project.BasicInfo.OutterTime = time == "" ? DateTime.Now : DateTime.Parse(time);
                                    }

                                    if (basicList.Item(k).Name.Equals("InnerOperator"))
                                    {
                                        Project.BasicInfo.InnerOperator = basicList.Item(k).InnerText;
                                    }

                                    if (basicList.Item(k).Name.Equals("InnerTime"))
                                    {
                                        string time = basicList.Item(k).InnerText;
                                        // Same rule as OutterTime: empty text becomes the current
                                        // time, otherwise the text must parse.
                                        Project.BasicInfo.InnerTime = time == "" ? DateTime.Now : DateTime.Parse(time);
                                    }
                                }
                            }

                            if (proList.Item(j).Name.Equals("UnitsInfo"))
                            {
                                // Unit and format values are copied as raw strings, so any text is
                                // accepted here.
                                System.Xml.XmlNodeList unitList = proList.Item(j).ChildNodes;
                                for (int k = 0; k < unitList.Count; k++)
                                {
                                    if (unitList.Item(k).Name.Equals("UnitCoordinate"))
                                    {
                                        Project.UnitsInfo.UnitCoordinate = unitList.Item(k).InnerText;
                                    }

                                    if (unitList.Item(k).Name.Equals("UnitHeight"))
                                    {
                                        Project.UnitsInfo.UnitHeight = unitList.Item(k).InnerText;
                                    }

                                    if (unitList.Item(k).Name.Equals("UnitDistance"))
                                    {
                                        Project.UnitsInfo.UnitDistance = unitList.Item(k).InnerText;
                                    }

                                    if (unitList.Item(k).Name.Equals("FormatAngle"))
                                    {
                                        Project.UnitsInfo.FormatAngle = unitList.Item(k).InnerText;
                                    }

                                    if (unitList.Item(k).Name.Equals("FormatGeoCoordinate"))
                                    {
                                        Project.UnitsInfo.FormatGeoCoordinate = unitList.Item(k).InnerText;
                                    }
                                }
                            }

                            if (proList.Item(j).Name.Equals("PrecisionInfo"))
                            {
                                // Every precision value goes through Convert.ToInt32, so a blank
                                // or decimal value such as 2.5 throws and stops the load.
                                System.Xml.XmlNodeList precList = proList.Item(j).ChildNodes;
                                for (int k = 0; k < precList.Count; k++)
                                {
                                    if (precList.Item(k).Name.Equals("GeoCoordinatePrecision"))
                                    {
                                        Project.PrecisionInfo.GeoCoordinatePrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }

                                    if (precList.Item(k).Name.Equals("HeightPrecision"))
                                    {
                                        Project.PrecisionInfo.HeightPrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }

                                    if (precList.Item(k).Name.Equals("DistancePrecision"))
                                    {
                                        Project.PrecisionInfo.DistancePrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }

                                    if (precList.Item(k).Name.Equals("AngleDMSPrecision"))
                                    {
                                        Project.PrecisionInfo.AngleDMSPrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }

                                    if (precList.Item(k).Name.Equals("AngleDPrecision"))
                                    {
                                        Project.PrecisionInfo.AngleDPrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }

                                    if (precList.Item(k).Name.Equals("AngleRadPrecision"))
                                    {
                                        Project.PrecisionInfo.AngleRadPrecision = Convert.ToInt32(precList.Item(k).InnerText);
                                    }
                                }
                            }

                            if (proList.Item(j).Name.Equals("SceneInfo"))
                            {
                                // Scene flags are rebuilt from the exact text True written by
                                // Save; the ternary yields the same result as the comparison
                                // alone.
                                System.Xml.XmlNodeList sceneList = proList.Item(j).ChildNodes;
                                for (int k = 0; k < sceneList.Count; k++)
                                {
                                    if (sceneList.Item(k).Name.Equals("UseGNSSScene"))
                                    {
                                        Project.SceneInfo.UseGNSSScene = sceneList.Item(k).InnerText.Equals("True") ? true : false;
                                    }

                                    if (sceneList.Item(k).Name.Equals("UseRTKScene"))
                                    {
                                        Project.SceneInfo.UseRTKScene = sceneList.Item(k).InnerText.Equals("True") ? true : false;
                                    }

                                    if (sceneList.Item(k).Name.Equals("UsePowerScene"))
                                    {
                                        Project.SceneInfo.UsePowerScene = sceneList.Item(k).InnerText.Equals("True") ? true : false;
                                    }

                                    if (sceneList.Item(k).Name.Equals("UseRoadScene"))
                                    {
                                        Project.SceneInfo.UseRoadScene = sceneList.Item(k).InnerText.Equals("True") ? true : false;
                                    }

                                    if (sceneList.Item(k).Name.Equals("UseGISScene"))
                                    {
                                        Project.SceneInfo.UseGISScene = sceneList.Item(k).InnerText.Equals("True") ? true : false;
                                    }
                                }
                            }

                            //坐标信息
                            if (proList.Item(j).Name.Equals("CoordinateInfo"))
                            {
                                // Assigns into the sub-objects that the ProjectCoordinateInfo
                                // constructor creates, so these branches need CoordinateInfo to be
                                // set but never create objects themselves.
                                System.Xml.XmlNodeList coordList = proList.Item(j).ChildNodes;
                                for (int k = 0; k < coordList.Count; k++)
                                {
                                    if (coordList.Item(k).Name.Equals("System"))
                                    {
                                        Project.CoordinateInfo.System = coordList.Item(k).InnerText;
                                    }

                                    if (coordList.Item(k).Name.Equals("Ellipsoid"))
                                    {
                                        // Each coordinate subgroup reuses the local name
                                        // coordList1, and each one is scoped to its own if block.
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("Name"))
                                            {
                                                Project.CoordinateInfo.Ellipsod.Name = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("A"))
                                            {
                                                Project.CoordinateInfo.Ellipsod.A = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("F"))
                                            {
                                                Project.CoordinateInfo.Ellipsod.F = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }
                                        }
                                    }

                                    if (coordList.Item(k).Name.Equals("Projection"))
                                    {
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("Type"))
                                            {
                                                // Type is taken as raw text with no parsing.
                                                Project.CoordinateInfo.Projection.Type = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("CentralMeridian"))
                                            {
                                                Project.CoordinateInfo.Projection.CentralMeridian = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("OriginLatitude"))
                                            {
                                                Project.CoordinateInfo.Projection.OriginLatitude = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Scale"))
                                            {
                                                // This Scale belongs to Projection; the
                                                // DatumTransform and PlaneCalibration branches read
                                                // their own Scale elements separately.
                                                Project.CoordinateInfo.Projection.Scale = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("FalseNorthing"))
                                            {
                                                Project.CoordinateInfo.Projection.FalseNorthing = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("FalseEasting"))
                                            {
                                                Project.CoordinateInfo.Projection.FalseEasting = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("AverageLatitude"))
                                            {
                                                Project.CoordinateInfo.Projection.AverageLatitude = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("ProjectionHeight"))
                                            {
                                                Project.CoordinateInfo.Projection.ProjectionHeight = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }
                                        }
                                    }

                                    if (coordList.Item(k).Name.Equals("DatumTransform"))
                                    {
                                        // Seven datum parameters follow Type: three offsets, three
                                        // rotations and a scale, each parsed as a double.
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("Type"))
                                            {
                                                Project.CoordinateInfo.Datum.Type = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("Dx"))
                                            {
                                                Project.CoordinateInfo.Datum.Dx = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Dy"))
                                            {
                                                Project.CoordinateInfo.Datum.Dy = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Dz"))
                                            {
                                                Project.CoordinateInfo.Datum.Dz = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Rx"))
                                            {
                                                Project.CoordinateInfo.Datum.Rx = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Ry"))
                                            {
                                                Project.CoordinateInfo.Datum.Ry = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Rz"))
                                            {
                                                Project.CoordinateInfo.Datum.Rz = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Scale"))
                                            {
                                                Project.CoordinateInfo.Datum.Scale = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }
                                        }
                                    }

                                    if (coordList.Item(k).Name.Equals("PlaneCalibration"))
                                    {
                                        // Method is copied as text; the remaining six plane
                                        // calibration values are parsed as doubles.
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("Method"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.Method = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("OriginNorth"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.OriginNorth = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("OriginEast"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.OriginEast = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("TranslationNorth"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.TranslationNorth = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("TranslationEast"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.TranslationEast = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Rotation"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.Rotation = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("Scale"))
                                            {
                                                Project.CoordinateInfo.PlaneCalib.Scale = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }
                                        }
                                    }

                                    if (coordList.Item(k).Name.Equals("ElevationCalibration"))
                                    {
                                        // Elevation calibration: Method as text and five doubles,
                                        // matched only under the ElevationCalibration parent.
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("Method"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.Method = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("OriginNorth"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.OriginNorth = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("OriginEast"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.OriginEast = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("SlopeNorth"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.SlopeNorth = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("SlopeEast"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.SlopeEast = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }

                                            if (coordList1.Item(n).Name.Equals("ElevationDifference"))
                                            {
                                                Project.CoordinateInfo.ElevCalib.ElevationDifference = Convert.ToDouble(coordList1.Item(n).InnerText);
                                            }
                                        }
                                    }

                                    if (coordList.Item(k).Name.Equals("GridFile"))
                                    {
                                        // Grid file entries are copied as plain strings, so an
                                        // empty element simply yields an empty string.
                                        System.Xml.XmlNodeList coordList1 = coordList.Item(k).ChildNodes;
                                        for (int n = 0; n < coordList1.Count; n++)
                                        {
                                            if (coordList1.Item(n).Name.Equals("PlaneGridNorth"))
                                            {
                                                Project.CoordinateInfo.GridFiles.PlaneGridNorth = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("PlaneGridEast"))
                                            {
                                                Project.CoordinateInfo.GridFiles.PlaneGridEast = coordList1.Item(n).InnerText;
                                            }

                                            if (coordList1.Item(n).Name.Equals("ElevationGrid"))
                                            {
                                                Project.CoordinateInfo.GridFiles.ElevationGrid = coordList1.Item(n).InnerText;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                // Reached only when every recognised element converted without error.
                return true;
            }
            catch (Exception ex)
            {
                // The message is prefixed with a note that the project file load failed; Project
                // may already hold some of the values read before the failure.
                Log.Error("加载工程文件:" + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// 坐标信息
    /// </summary>
    public class ProjectCoordinateInfo
    {
        /// <summary>
        /// Backing field for System; null until assigned, and Save writes it as it stands.
        /// </summary>
        string _system;

        public string System
        {
            get { return _system; }
            // Assigns only when the value changes; with no change event, this is a plain store.
            set { if (_system != value) { _system = value; } }
        }

        /// <summary>
        /// Property name Ellipsod is paired with the XML element Ellipsoid in Save and Load.
        /// </summary>
        public Ellipsoid Ellipsod
        {
            get;
            set;
        }

        public Projection Projection
        {
            get;
            set;
        }

        /// <summary>
        /// Saved and loaded under the element name DatumTransform.
        /// </summary>
        public DatumTransform Datum
        {
            get;
            set;
        }

        public PlaneCalibration PlaneCalib
        {
            get;
            set;
        }

        public ElevationCalibration ElevCalib
        {
            get;
            set;
        }

        public GridFileList GridFiles
        {
            get;
            set;
        }

        /// <summary>
        /// Creates every sub-object up front, so Save and Load can assign into Ellipsod,
        /// Projection, Datum, PlaneCalib, ElevCalib and GridFiles without null checks, as long as
        /// no caller replaces one with null.
        /// </summary>
        public ProjectCoordinateInfo()
        {
            Ellipsod = new Ellipsoid();
            Projection = new Projection();
            Datum = new DatumTransform();
            PlaneCalib = new PlaneCalibration();
            ElevCalib = new ElevationCalibration();
            GridFiles = new GridFileList();
        }
    }

    /// <summary>
    /// 精度信息
    /// </summary>
    public class ProjectPrecisionInfo
    {
        /// <summary>
        /// All precision values start at 0, which is what Save writes when nothing has been set or
        /// loaded.
        /// </summary>
        int _geoCoordPrecision = 0;
        int _heightPrecision = 0;
        int _disPrecision = 0;
        int _angleDMSPrecision = 0;
        int _angleDPrecision = 0;
        int _angleRadPrecision = 0;

        /// <summary>
        /// Each setter below assigns only when the value differs and raises nothing, so each
        /// property is a plain integer store.
        /// </summary>
        public int GeoCoordinatePrecision
        {
            get { return _geoCoordPrecision; }
            set { if (_geoCoordPrecision != value) { _geoCoordPrecision = value; } }
        }

        public int HeightPrecision
        {
            get { return _heightPrecision; }
            set { if (_heightPrecision != value) { _heightPrecision = value; } }
        }

        public int DistancePrecision
        {
            get { return _disPrecision; }
            set { if (_disPrecision != value) { _disPrecision = value; } }
        }

        public int AngleDMSPrecision
        {
            get { return _angleDMSPrecision; }
            set { if (_angleDMSPrecision != value) { _angleDMSPrecision = value; } }
        }

        public int AngleDPrecision
        {
            get { return _angleDPrecision; }
            set { if (_angleDPrecision != value) { _angleDPrecision = value; } }
        }

        public int AngleRadPrecision
        {
            get { return _angleRadPrecision; }
            set { if (_angleRadPrecision != value) { _angleRadPrecision = value; } }
        }
    }

    /// <summary>
    /// String holder for unit and display-format settings; Save writes these strings as they are
    /// and Load copies element text straight back.
    /// </summary>
    public class ProjectUnitsInfo
    {
        /// <summary>
        /// All five fields start as null until set or loaded.
        /// </summary>
        string _unitCoordinate;
        string _unitHeight;
        string _unitDistance;
        string _formatAngle;
        string _formatGeoCoordinate;

        /// <summary>
        /// Each setter in this class assigns only when the value changes.
        /// </summary>
        public string UnitCoordinate
        {
            get { return _unitCoordinate; }
            set { if (_unitCoordinate != value) { _unitCoordinate = value; } }
        }

        public string UnitHeight
        {
            get { return _unitHeight; }
            set { if (_unitHeight != value) { _unitHeight = value; } }
        }

        public string UnitDistance
        {
            get { return _unitDistance; }
            set { if (_unitDistance != value) { _unitDistance = value; } }
        }

        public string FormatAngle
        {
            get { return _formatAngle; }
            set { if (_formatAngle != value) { _formatAngle = value; } }
        }

        public string FormatGeoCoordinate
        {
            get { return _formatGeoCoordinate; }
            set { if (_formatGeoCoordinate != value) { _formatGeoCoordinate = value; } }
        }
    }

    /// <summary>
    /// Tree node for a workspace view: a name, an image path and an optional list of child nodes.
    /// ObservableCollection raises change notifications, so a bound view sees children added
    /// through AddNode.
    /// </summary>
    public class WorkSpaceNode
    {
        /// <summary>
        /// Image path or URI text stored as given; the optional constructor argument defaults it to
        /// an empty string.
        /// </summary>
        public string ImageUri
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Null unless a constructor supplies or creates it; AddNode and AddNodes need it to be
        /// non-null.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<WorkSpaceNode> SubNodes
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the given collection itself rather than a copy, so later changes through either
        /// reference are seen by both.
        /// </summary>
        public WorkSpaceNode(string name, string image, System.Collections.ObjectModel.ObservableCollection<WorkSpaceNode> subNodes)
        {
            Name = name;
            ImageUri = image;
            SubNodes = subNodes;
        }

        /// <summary>
        /// Children are created only when needSubNodes is true; with the default false, SubNodes
        /// stays null and a later AddNode throws a null reference exception.
        /// </summary>
        public WorkSpaceNode(string name, string image = "", bool needSubNodes = false)
        {
            Name = name;
            ImageUri = image;
            // For example, WorkSpaceNode("Root", "", true) starts with an empty child list, while
            // WorkSpaceNode("Leaf") has none.
            if (needSubNodes)
            {
                SubNodes = new System.Collections.ObjectModel.ObservableCollection<WorkSpaceNode>();
            }
        }

        /// <summary>
        /// Appends to SubNodes, which raises a collection change notification; the same node can be
        /// added more than once.
        /// </summary>
        public void AddNode(WorkSpaceNode node)
        {
            SubNodes.Add(node);
        }

        /// <summary>
        /// Adds each node in order through AddNode. Passing this node's own SubNodes as the
        /// argument would change that collection while it is being enumerated, which throws.
        /// </summary>
        public void AddNodes(System.Collections.ObjectModel.ObservableCollection<WorkSpaceNode> nodes)
        {
            // An empty collection adds nothing; a null collection throws when enumeration starts.
            foreach (WorkSpaceNode childNode in nodes)
            {
                this.AddNode(childNode);
            }
        }
    }
}
