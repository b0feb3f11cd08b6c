/*
 * Keeps a project's map and coordinate settings in memory and moves them to and from an XML file
 * at the path given to the constructor. The settings are map tile use, template name, projection
 * height and latitude, coordinate setting type and antenna height. They also include the plane and
 * elevation fitting values with their on/off flags, the transformation values and a list of
 * fitting point pairs. Load parses the file into the private fields, and Save writes the same
 * fields back under the same element names, so the two methods must change together whenever an
 * element is added or renamed. Both methods report success as a bool and log the exception message
 * instead of throwing. Template name, antenna height and the two apply flags have no public
 * setter, so only a constructor or Load changes them.
 */
using Garvivex.Gis;
using GARVIVEX.NORVOVIO.Common.GIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using GARVIVEX.NORVOVIO.Common;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// Only Load and Save touch the file; every other member reads or writes in-memory fields, and
    /// nothing is saved until Save is called.
    /// </summary>
    public class GISConfig : SystemConfigBase
    {
        #region 字段
        /// <summary>
        /// The one file used by both Load (read) and Save (overwrite); only the constructors assign
        /// it, so it stays fixed for the life of the object.
        /// </summary>
        private string _configPath;

        /// <summary>
        /// Stays empty until a constructor supplies a name or Load finds a Template element, and is
        /// written back as that element's text.
        /// </summary>
        private string _templateName = "";
        /// <summary>
        /// Stored in the file as the used attribute of Maptile, "1" for true and "0" for false.
        /// </summary>
        private bool _maptileUsed = false;

        //投影信息
        private double _projectionHeight = 0;
        /// <summary>
        /// Like the projection height above, stays 0 unless Load finds the matching child of
        /// MapProjection.
        /// </summary>
        private double _averageLatitude = 0;

        //坐标系统设置类型 //坐标系统设置方式（0、尚未设定；1、通过井架仪投影设置；2、通过设置七参数投影设置；3、通过地方坐标系协议转换；4、地方坐标系统设置方式；5、已经导入投影文件；6、已经导入WKT字符串）
        private int _coordinateSettingType = -1;//新建项目未设置坐标系统时值为-1
        //天线高
        private double _antennaHeight = 0;

        //高程拟合参数
        private VAdjustParams _vAdjustParams = new VAdjustParams();
        //平面拟合参数
        private HAdjustParams _hAdjustParams = new HAdjustParams();
        //平面拟合参数有效性
        private bool _hApply = false;
        //高程拟合参数有效性
        private bool _vApply = false;

        /// <summary>
        /// 转换参数（标黄）
        /// </summary>
        private TransParams _transParams = new TransParams();
        /// <summary>
        /// 拟合选点
        /// </summary>
        private List<AdjustPointPair> _adjustPointPairs = new List<AdjustPointPair>();

        #endregion

        #region 属性
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get { return _templateName; }
        }

        /// <summary>
        /// 谷歌地球
        /// </summary>
        public bool MaptileUsed
        {
            get { return _maptileUsed; }
            set { _maptileUsed = value; }
        }

        /// <summary>
        /// 投影高
        /// </summary>
        public double ProjectionHeight
        {
            get { return _projectionHeight; }
            set { _projectionHeight = value; }
        }

        /// <summary>
        /// 平均纬度
        /// </summary>
        public double AverageLatitude
        {
            get { return _averageLatitude; }
            set { _averageLatitude = value; }
        }

        /// <summary>
        /// No range check is made: any int is accepted and saved as the UsingType text, including
        /// the -1 default for a project with no coordinate system set.
        /// </summary>
        public int CoordinateSettingType
        {
            get { return _coordinateSettingType; }
            set { _coordinateSettingType = value; }
        }

        /// <summary>
        /// 天线高
        /// </summary>
        public double AntennaHeight
        {
            // Read-only from outside; only Load changes it, from the AntennaHeight element.
            get { return _antennaHeight; }
        }

        /// <summary>
        /// 平面拟合参数
        /// </summary>
        public HAdjustParams HAdjustParams
        {
            // The setter swaps in a whole value, while Load assigns its individual fields, so any
            // field whose element is missing from the file keeps its earlier value.
            get { return _hAdjustParams; }
            set { _hAdjustParams = value; }
        }

        /// <summary>
        /// 平面拟合参数开关
        /// </summary>
        public bool HApply
        {
            // Only Load sets this, from the Apply attribute of the Plane element under
            // Calibration.
            get { return _hApply; }
        }

        /// <summary>
        /// 高程拟合
        /// </summary>
        public VAdjustParams VAdjustParams
        {
            get { return _vAdjustParams; }
            set { _vAdjustParams = value; }
        }

        /// <summary>
        /// 高程拟合开关
        /// </summary>
        public bool VApply
        {
            // Only Load sets this, from the Apply attribute of the Elevation element under
            // Calibration.
            get { return _vApply; }
        }

        /// <summary>
        /// 三参数、7参数
        /// </summary>
        public TransParams TransParams
        {
            get
            {
                return _transParams;
            }
            set
            {
                _transParams = value;
            }
        }
        /// <summary>
        /// 拟合选点 参数校正选点
        /// </summary>
        public List<AdjustPointPair> AdjustPointPairs
        {
            // Returns the field itself rather than a copy, so points a caller adds or removes are
            // exactly what Save writes; Load clears it before filling it again.
            get { return _adjustPointPairs; }
        }
        #endregion

        #region 构造
        /// <summary>
        /// 新建带名称
        /// </summary>
        /// <param name="configPath"></param>
        /// <param name="templateName"></param>
        public GISConfig(string configPath,string templateName)
        {
            // Only the path and template name are stored here; nothing is read from disk until
            // Load is called.
            _configPath = configPath;
            _templateName = templateName;
        }

        /// <summary>
        /// 载入
        /// </summary>
        /// <param name="configPath"></param>
        public GISConfig(string configPath)
        {
            // The template name stays empty here and is filled only if Load finds a Template
            // element in the file.
            _configPath = configPath;
        }
        #endregion

        #region 实现接口
        /// <summary>
        /// Reads the file at _configPath into the fields and returns true, or logs the exception
        /// message and returns false. Each child of the root is matched by exact, case-sensitive
        /// name, and unknown names are ignored, so elements may come in any order. Fields whose
        /// element is absent keep the value they had before the call. If parsing fails partway,
        /// fields and points already read stay changed.
        /// </summary>
        public override bool Load()
        {
            // Only the point list needs clearing, because scalar fields are overwritten while
            // points are appended; without this, a second Load would double every point.
            _adjustPointPairs.Clear();//避免重复填充
            #region 旧代码
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(_configPath);
                // Save writes an XML declaration first, which is why the root element sits at
                // index 1; a file whose root is not the second child is not read as intended.
                XmlNode root = xmlDoc.ChildNodes[1];//第0个是头节点

                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes.Item(i);
                    //谷歌地球参数
                    if (node.Name.Equals("Maptile"))
                    {
                        // GetNamedItem returns null when the attribute is missing, so a Maptile
                        // element without used throws and Load returns false; any value other than
                        // "1" reads as false.
                        _maptileUsed = node.Attributes.GetNamedItem("used").Value.Equals("1");
                    }
                    if (node.Name.Equals("Template"))
                    {
                        // Replaces whatever template name the constructor set.
                        _templateName=node.InnerText;
                    }

                    //投影参数
                    if (node.Name.Equals("MapProjection"))
                    {
                        XmlNodeList nl = node.ChildNodes;
                        for (int k = 0; k < nl.Count; k++)
                        {
                            if (nl.Item(k).Name.Equals("ProjectionHeight"))
                            {

                                _projectionHeight = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("AverageLatitude"))
                            {

                                _averageLatitude = Convert.ToDouble(nl.Item(k).InnerText);
                            }
                        }
                    }


                    //坐标系统设置方式
                    if (node.Name.Equals("UsingType"))
                    {

                        // Parsed as an int, so "2" gives 2, while empty or non-integer text throws
                        // and makes Load return false.
                        _coordinateSettingType = Convert.ToInt32(node.InnerText);

                    }

                    //天线高
                    if (node.Name.Equals("AntennaHeight"))
                    {

                        _antennaHeight = Convert.ToDouble(node.InnerText);

                    }

                    //拟合参数
                    if (node.Name.Equals("Calibration"))
                    {
                        // Calibration holds two sub-elements, Plane and Elevation, and each has
                        // its own Apply attribute and its own set of children.
                        XmlNodeList nl = node.ChildNodes;
                        for (int k = 0; k < nl.Count; k++)
                        {
                            //平面拟合参数
                            if (nl.Item(k).Name.Equals("Plane"))
                            {
                                #region  赋值
                                // The Apply attribute is required: if it is missing, GetNamedItem
                                // yields null and reading .Value throws.
                                string apply = nl.Item(k).Attributes.GetNamedItem("Apply").Value;
                                _hApply = apply.Equals("1");

                                XmlNodeList chilldNodeList = nl.Item(k).ChildNodes;
                                for (int k2 = 0; k2 < chilldNodeList.Count; k2++)
                                {
                                    if (chilldNodeList.Item(k2).Name.Equals("OriginX"))
                                    {

                                        // OriginX, OriginY, TranslateX, TranslateY, RotationAngle
                                        // and ScaleFactor map to dRx, dRy, dTx, dTy, dRa and dK;
                                        // Save writes the same pairs, so renaming an element or
                                        // field on one side must be mirrored on the other.
                                        _hAdjustParams.dRx = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("OriginY"))
                                    {

                                        _hAdjustParams.dRy = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("TranslateX"))
                                    {

                                        _hAdjustParams.dTx = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);
                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("TranslateY"))
                                    {

                                        _hAdjustParams.dTy = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("RotationAngle"))
                                    {

                                        _hAdjustParams.dRa = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("ScaleFactor"))
                                    {

                                        _hAdjustParams.dK = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }
                                }
                                #endregion
                            }

                            //高程拟合参数
                            if (nl.Item(k).Name.Equals("Elevation"))
                            {
                                #region 赋值
                                string apply = nl.Item(k).Attributes.GetNamedItem("Apply").Value;
                                // Same flag rule as Plane: only the exact text "1" turns elevation
                                // fitting on.
                                _vApply = apply.Equals("1");

                                XmlNodeList chilldNodeList = nl.Item(k).ChildNodes;
                                for (int k2 = 0; k2 < chilldNodeList.Count; k2++)
                                {
                                    if (chilldNodeList.Item(k2).Name.Equals("OriginX"))
                                    {

                                        // Elevation reuses the names OriginX and OriginY but
                                        // stores them in dX and dY, while SlopeX, SlopeY and
                                        // ConstHeight go to dXSlope, dYSlope and dH.
                                        _vAdjustParams.dX = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);
                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("OriginY"))
                                    {

                                        _vAdjustParams.dY = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("SlopeX"))
                                    {

                                        _vAdjustParams.dXSlope = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("SlopeY"))
                                    {

                                        _vAdjustParams.dYSlope = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }

                                    if (chilldNodeList.Item(k2).Name.Equals("ConstHeight"))
                                    {

                                        _vAdjustParams.dH = Convert.ToDouble(chilldNodeList.Item(k2).InnerText);

                                    }
                                }
                                #endregion
                            }
                        }
                    }

                    //转换参数
                    if (node.Name.Equals("TransParams"))
                    {
                        // Seven named children, three translations, three rotations and one scale
                        // difference, are each copied into the matching TransParams member; any
                        // other child is skipped.
                        XmlNodeList nl = node.ChildNodes;
                        for (int k = 0; k < nl.Count; k++)
                        {

                            if (nl.Item(k).Name.Equals("TranslateX"))
                            {

                                _transParams.TranslateX = Convert.ToDouble( nl.Item(k).InnerText);
                            }

                            if (nl.Item(k).Name.Equals("TranslateY"))
                            {

                                _transParams.TranslateY = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("TranslateZ"))
                            {

                                _transParams.TranslateZ = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("RotateX"))
                            {

                                _transParams.RotateX = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("RotateY"))
                            {

                               _transParams.RotateY = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("RotateZ"))
                            {

                                _transParams.RotateZ = Convert.ToDouble(nl.Item(k).InnerText);

                            }

                            if (nl.Item(k).Name.Equals("ScaleDifference"))
                            {

                                _transParams.ScaleDifference = Convert.ToDouble(nl.Item(k).InnerText);

                            }
                        }
                    }

                    #region  选点

                    // Each child of ParamAdjustPoints becomes one AdjustPointPair whatever that
                    // child is named; Save names them Point.
                    if (node.Name.Equals("ParamAdjustPoints"))
                    {
                        XmlNodeList pointNodes = node.ChildNodes;
                        for (int k = 0; k < pointNodes.Count; k++)
                        {
                            // A new pair is made for each child, so a field missing from one point
                            // keeps the AdjustPointPair default rather than the previous point's
                            // value.
                            AdjustPointPair apParam =new AdjustPointPair();
                            XmlNodeList pointFieldNodes = pointNodes.Item(k).ChildNodes;
                            for (int j = 0; j < pointFieldNodes.Count; j++)
                            {

                                if (pointFieldNodes.Item(j).Name.Equals("PointName"))
                                {
                                    apParam.Name = pointFieldNodes.Item(j).InnerText;

                                }

                                if (pointFieldNodes.Item(j).Name.Equals("dB84"))
                                {
                                    apParam.DB84 = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }

                                if (pointFieldNodes.Item(j).Name.Equals("dL84"))
                                {
                                    apParam.DL84 = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }

                                if (pointFieldNodes.Item(j).Name.Equals("dH84"))
                                {
                                    apParam.DH84 = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }

                                // dXL goes to DNorth and dYL to DEast, so the file's local X is
                                // the north value and Y is the east value; Save reverses the same
                                // mapping.
                                if (pointFieldNodes.Item(j).Name.Equals("dXL"))
                                {
                                    apParam.DNorth = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }

                                if (pointFieldNodes.Item(j).Name.Equals("dYL"))
                                {
                                    apParam.DEast = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }

                                if (pointFieldNodes.Item(j).Name.Equals("dHL"))
                                {
                                    apParam.DHeight = Convert.ToDouble(pointFieldNodes.Item(j).InnerText);

                                }
                                if (pointFieldNodes.Item(j).Name.Equals("bAdjHorz"))
                                {
                                    // Only the exact text "1" sets IsAdjustH to true; "0", empty
                                    // or any other text gives false, and the same rule applies to
                                    // IsAdjustV below.
                                    apParam.IsAdjustH = pointFieldNodes.Item(j).InnerText.Equals("1");

                                }
                                if (pointFieldNodes.Item(j).Name.Equals("bAdjVert"))
                                {

                                    apParam.IsAdjustV = pointFieldNodes.Item(j).InnerText.Equals("1");

                                }
                            }
                            // A point is added once all its children are read, even if none were
                            // recognised, so an empty Point element still yields a pair of default
                            // values. If a child fails to parse, that point is not added, but
                            // earlier points remain in the list.
                            _adjustPointPairs.Add(apParam);
                        }
                    }
                    #endregion

                }
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace, and the caller sees
                // only the false result.
                AppBase.Log.Error("ProjectConfig.Load():" + ex.Message);
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Writes every field to _configPath, replacing any existing file, in the element layout
        /// that Load reads back. Returns true on success. On any exception it logs the message,
        /// closes the writer if one was opened and returns false, which can leave a partly written
        /// file behind.
        /// </summary>
        public override bool Save()
        {
            #region 旧代码
            XmlTextWriter textWriter = null;
            try
            {
                AppBase.Log.Debug("开始创建配置文件");
                // This constructor creates or truncates the file; if it throws, textWriter stays
                // null and the catch block has nothing to close.
                textWriter = new XmlTextWriter(_configPath, Encoding.UTF8);
                textWriter.Formatting = Formatting.Indented;
                // Emits the XML declaration, the node Load skips by reading ChildNodes[1].
                textWriter.WriteStartDocument();
                textWriter.WriteStartElement("ProjectConfig");
                // Declares a default namespace on the root; Load matches elements by Name, which
                // carries no prefix here, so the namespace does not change how the file is read.
                textWriter.WriteAttributeString("xmlns", "http://www.geooffice.example");
                // Load never reads this attribute back.
                textWriter.WriteAttributeString("version", "1000");

                //地形图控制
                textWriter.WriteStartElement("Maptile");
                textWriter.WriteAttributeString("used", _maptileUsed ? "1" : "0");
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("Template");
                textWriter.WriteString(_templateName);
                textWriter.WriteEndElement();

                //投影参数
                textWriter.WriteStartElement("MapProjection");

                textWriter.WriteStartElement("ProjectionHeight");
                textWriter.WriteString(_projectionHeight.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("AverageLatitude");
                textWriter.WriteString(_averageLatitude.ToString());
                textWriter.WriteEndElement();

                // Closes MapProjection; each WriteEndElement closes the most recently opened
                // element, so start and end calls must stay balanced to give the nesting Load
                // expects.
                textWriter.WriteEndElement();

                //坐标系统设置方式
                textWriter.WriteStartElement("UsingType");
                // The -1 default is written as "-1" and reads back as -1.
                textWriter.WriteString(_coordinateSettingType.ToString());
                textWriter.WriteEndElement();

                //天线高
                textWriter.WriteStartElement("AntennaHeight");
                textWriter.WriteString(_antennaHeight.ToString());
                textWriter.WriteEndElement();

                //拟合参数
                textWriter.WriteStartElement("Calibration");

                #region 平面拟合
                textWriter.WriteStartElement("Plane");
                // Flags are written as "1" or "0", matching the Equals("1") test Load applies to
                // the Apply attribute.
                textWriter.WriteAttributeString("Apply", _hApply ? "1" : "0");

                textWriter.WriteStartElement("OriginX");
                textWriter.WriteString(_hAdjustParams.dRx.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("OriginY");
                textWriter.WriteString(_hAdjustParams.dRy.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("TranslateX");
                textWriter.WriteString(_hAdjustParams.dTx.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("TranslateY");
                textWriter.WriteString(_hAdjustParams.dTy.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("RotationAngle");
                textWriter.WriteString(_hAdjustParams.dRa.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("ScaleFactor");
                textWriter.WriteString(_hAdjustParams.dK.ToString());
                textWriter.WriteEndElement();

                // Closes Plane before Elevation opens, so both stay siblings inside Calibration.
                textWriter.WriteEndElement();
                #endregion

                #region 垂直拟合
                textWriter.WriteStartElement("Elevation");
                textWriter.WriteAttributeString("Apply", _vApply ? "1" : "0");

                textWriter.WriteStartElement("OriginX");
                textWriter.WriteString(_vAdjustParams.dX.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("OriginY");
                textWriter.WriteString(_vAdjustParams.dY.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("SlopeX");
                textWriter.WriteString(_vAdjustParams.dXSlope.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("SlopeY");
                textWriter.WriteString(_vAdjustParams.dYSlope.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("ConstHeight");
                textWriter.WriteString(_vAdjustParams.dH.ToString());
                textWriter.WriteEndElement();



                // Closes Elevation; the next call closes Calibration.
                textWriter.WriteEndElement();
                #endregion
                textWriter.WriteEndElement();


                //转换参数
                textWriter.WriteStartElement("TransParams");
                textWriter.WriteStartElement("TranslateX");
                textWriter.WriteString(_transParams.TranslateX.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("TranslateY");
                textWriter.WriteString(_transParams.TranslateY.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("TranslateZ");
                textWriter.WriteString(_transParams.TranslateZ.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("RotateX");
                textWriter.WriteString(_transParams.RotateX.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("RotateY");
                textWriter.WriteString(_transParams.RotateY.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("RotateZ");
                textWriter.WriteString(_transParams.RotateZ.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteStartElement("ScaleDifference");
                textWriter.WriteString(_transParams.ScaleDifference.ToString());
                textWriter.WriteEndElement();

                textWriter.WriteEndElement();




                // Written even when the list is empty, so an empty list comes back from Load as an
                // empty list.
                textWriter.WriteStartElement("ParamAdjustPoints");

                // Writes one Point per entry in list order, and Load rebuilds the list in that
                // same order.
                for (int i = 0; i <_adjustPointPairs.Count; i++)
                    {
                                textWriter.WriteStartElement("Point");

                                textWriter.WriteStartElement("PointName");
                                // WriteString escapes markup characters in the name, so names
                                // containing "<" or "&" still produce well-formed XML.
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).Name);
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dB84");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DB84.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dL84");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DL84.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dH84");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DH84.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dXL");
                                // DNorth is written as dXL and DEast as dYL, the same pairing Load
                                // uses when reading.
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DNorth.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dYL");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DEast.ToString());
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("dHL");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).DHeight.ToString());
                                textWriter.WriteEndElement();
                                textWriter.WriteStartElement("bAdjHorz");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).IsAdjustH?"1":"0");
                                textWriter.WriteEndElement();

                                textWriter.WriteStartElement("bAdjVert");
                                textWriter.WriteString(_adjustPointPairs.ElementAt(i).IsAdjustV?"1":"0");
                                textWriter.WriteEndElement();
                                // Closes this Point, so the next entry starts as a sibling.
                                textWriter.WriteEndElement();
                    }
                textWriter.WriteEndElement(); //节点结束
                textWriter.WriteEndElement();//项目节点结束



                // Close flushes the buffered output and releases the file before true is returned.
                textWriter.Close();
                AppBase.Log.Debug("创建配置文件成功");

                return true;
            }
            catch (Exception ex)
            {
                AppBase.Log.Error("ProjectConfig.Save():" + ex.Message);
                // The writer is null when its own constructor threw, so it is closed only if it
                // was created.
                if (textWriter != null)
                {
                    textWriter.Close();
                }
                return false;
            }
            #endregion
        }
        #endregion
    }
}
