/*
 * Keeps the ordered list of field definitions for one dataset, named by a datasource name and a
 * dataset name, and moves that list to and from XML. Load and LoadTemplate fill the list from XML
 * nodes, Save writes it out, and CloneInto copies it by saving to a temporary file and loading the
 * result into a new instance. Changes go through the nested Editor, which BeginEdit creates lazily
 * and keeps in _editBuffer. The Editor holds a working list plus pending added, deleted and
 * changed entries, and its Commit applies them to the underlying vector dataset before rebuilding
 * the outer _fields list. Callers are expected to call BeginEdit, then the Editor's add, delete,
 * change and move methods, then CommitEdit or CancelEdit.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Garvivex.Gis;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DatasetPropertyDictionary
    {
        /// <summary>
        /// Chains to the public constructor for the names and then records the owning
        /// PropertyDictionary. Instances built through the public constructor keep Parent null.
        /// </summary>
        internal DatasetPropertyDictionary(string datasourceName,string datasetName,PropertyDictionary pd):this(datasourceName,datasetName)
        {
            Parent = pd;
        }

        /// <summary>
        /// Set only by the internal constructor and read-only afterwards. Instances made by
        /// CloneInto use the public constructor, so their Parent is null.
        /// </summary>
        public PropertyDictionary Parent { get; }
        #region 公共属性（除事件方法）
        public string DataSource { get; set; }

        public string DataSet { get; set; }

        /// <summary>
        /// LoadTemplate sets this from a DatasetType element and passes it to InitDefault. Load and
        /// Save neither read nor write it.
        /// </summary>
        public DatasetType DataSetType { get; set; }
        /// <summary>
        /// Positional access into the committed list; an index outside 0..FieldCount-1 makes the
        /// underlying Collection throw ArgumentOutOfRangeException.
        /// </summary>
        public FieldInfo this[int index]
        {
            get{
                return _fields[index];
            }
        }

        /// <summary>
        /// Linear scan using case-sensitive string.Equals. With duplicate names the first one in
        /// list order wins, and a name with no match (including null) yields null.
        /// </summary>
        public FieldInfo this[string name]
        {
            get
            {
                foreach(var f in _fields)
                {
                    if (f.Name.Equals(name))
                        return f;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the committed list itself, in its current order, rather than a snapshot.
        /// </summary>
        public IEnumerable<FieldInfo> Fields
        {
            get{
                return _fields;
            }
        }

        public int FieldCount
        {
            get{
                return _fields.Count;
            }
        }

        #endregion

        #region 私有属性
        /// <summary>
        /// Null until BeginEdit runs and reset to null by CancelEdit. While it is set,
        /// GetAvaliableName checks names against the editor's working list instead of _fields.
        /// </summary>
        private Editor _editBuffer = null;
        /// <summary>
        /// Committed field definitions in display order. Load, LoadTemplate, CopyFieldInfos and
        /// Editor.Commit replace its contents wholesale.
        /// </summary>
        private Collection<FieldInfo> _fields = new Collection<FieldInfo>();
        /// <summary>
        /// Cache filled by GetInternalDataset and handed to each new Editor.
        /// </summary>
        private DatasetVector mInternalDataset = null;
        #endregion

        public DatasetPropertyDictionary(string datasourceName, string datasetName)
        {
            this.DataSource = datasourceName;
            this.DataSet = datasetName;
        }

        #region 公共方法（除事件方法）

        /// <summary>
        /// While an edit is open, the editor's working list decides which names are taken;
        /// otherwise the committed fields do. A free template is returned unchanged. Otherwise
        /// numeric suffixes are tried upward: with "Name" and "Name_1" taken, the loop tries Name_1
        /// and then returns "Name_2".
        /// </summary>
        public string GetAvaliableName(string nameTemplate)
        {
            if (_editBuffer != null)
                return _editBuffer.GetAvaliableName(nameTemplate);

            if (GetFieldAt(nameTemplate) == null)
                return nameTemplate;

            int index = 0;
            object f = null;
            string name;
            do
            {
                // The pre-increment makes 1 the first suffix tried, so "Name_0" is never produced.
                name = string.Format("{0}_{1}", nameTemplate, ++index);
                f = GetFieldAt(name);
            } while (f != null);

            return name;
        }

        /// <summary>
        /// Same first-match, case-sensitive lookup as the string indexer. It is kept private for
        /// use in the name search.
        /// </summary>
        private FieldInfo GetFieldAt(string fieldName)
        {
            foreach (var f in _fields)
            {
                if (f.Name.Equals(fieldName))
                    return f;
            }
            return null;
        }

        public int IndexOf(FieldInfo fi)
        {
            return _fields.IndexOf(fi);
        }

        /// <summary>
        /// Deep-copies the field list by serialization. Save writes it to a temporary file, the
        /// file is parsed into an XmlDocument, and Load rebuilds new FieldInfo objects under the
        /// new datasource and dataset names. The source instance and its edit buffer are not
        /// changed.
        /// </summary>
        public DatasetPropertyDictionary CloneInto(string datasourceName, string datasetName)
        {
            var fileName = System.IO.Path.GetTempFileName();
            try
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
                {
                    this.Save(xmlWriter);
                    // The file is closed here so the writer has finished with it before XmlReader
                    // reopens the same path below.
                    xmlWriter.Close();
                }

                XmlDocument xmlDoc = new XmlDocument();
                using (XmlReader xmlReader = XmlReader.Create(fileName))
                {
                    xmlDoc.Load(xmlReader);
                }

                // Save writes no XML declaration, so the first child of the document is the
                // Dataset element. Load then takes its second child, FieldInfos, after
                // DatasetName.
                var root = xmlDoc.ChildNodes.Item(0);

                DatasetPropertyDictionary ad = new DatasetPropertyDictionary(datasourceName, datasetName);
                ad.Load(root);

                return ad;
            }
            finally
            {
                // The temporary file is deleted whether saving or loading succeeded or threw.
                System.IO.File.Delete(fileName);
            }
        }

        public void Revert()
        {
        }
        #endregion
        
        #region 内部方法
        /// <summary>
        /// Appends the standard extra fields for a geometry type. If any existing field already
        /// carries one of the six default names, it returns without adding anything, so a repeated
        /// call cannot duplicate them. Otherwise Line gets one length field and Region gets length
        /// and area fields. Every type, including Point and types not listed in the switch, then
        /// gets photo, voice and video fields: that is 3 new fields for Point, 4 for Line and 5 for
        /// Region.
        /// </summary>
        internal void InitDefault(DatasetType geomType)
        {
            foreach (var f in _fields)
            {
                string fName=f.Name;
                // The default names come from resource lookups, so the match depends on the
                // resource strings currently loaded.
                if (fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_linelength")) || 
                    fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonlength")) ||
                    fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonarea")) ||
                    fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_photo")) ||
                    fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_voice")) ||
                    fName.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_video")))
                    return ;
            }

            // Types other than Line and Region add no geometry-specific field and fall through to
            // the three media fields.
            switch (geomType)
            {
                case DatasetType.Point:
                    break;
                case DatasetType.Line:
                    _fields.Add(FieldInfo.FieldsFactory.MakeLineLengthField(this));
                    break;
                case DatasetType.Region:
                    _fields.Add(FieldInfo.FieldsFactory.MakePolygonLengthField(this));
                    _fields.Add(FieldInfo.FieldsFactory.MakePolygonAreaField(this));
                    break;
            }

            _fields.Add(FieldInfo.FieldsFactory.MakePhotoField(this));
            _fields.Add(FieldInfo.FieldsFactory.MakeVoiceField(this));
            _fields.Add(FieldInfo.FieldsFactory.MakeVideoField(this));
        }

        /// <summary>
        /// Expects the layout Save produces: the second child of the dataset node holds the field
        /// entries, and only children named FieldInfo are read, so the Count element is skipped.
        /// Nodes are sorted by cascade level before reading. Read receives the partly built list,
        /// so each field is built while the fields before it in that order are already present. The
        /// final sort by Location then sets the display order.
        /// </summary>
        internal void Load(XmlNode datasetNode)
        {
            _fields.Clear();
            var listFieldInfo=new List<XmlNode>();
            // XmlNodeList.Item returns null when there is no second child, so a node without one
            // makes this line throw NullReferenceException.
            foreach (XmlNode field in datasetNode.ChildNodes.Item(1).ChildNodes)
            {
                if (field.Name.Equals("FieldInfo"))
                {
                    listFieldInfo.Add(field);
                }
            }
            // Reading order, not final order, is what this sort controls. SortFieldsByLocation
            // below rearranges the result afterwards.
            SortFieldNode(listFieldInfo);
            foreach (XmlNode field in listFieldInfo)
            {
                _fields.Add(FieldInfo.Reader.Read(field, _fields, this));
            }
            SortFieldsByLocation(_fields);
        }


        /// <summary>
        /// Reads a template layout that differs from Load: children are matched by name in any
        /// position. A DatasetType element sets DataSetType, and FieldInfo entries are read in
        /// document order with no sorting. InitDefault then appends the default fields for that
        /// type. Without a DatasetType element, DataSetType keeps whatever value it had before.
        /// </summary>
        internal void LoadTemplate(XmlNode datasetNode)
        {
            _fields.Clear();
            foreach (XmlNode node in datasetNode.ChildNodes)
            {
                if (node.Name.Equals("DatasetType"))
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text. The cast accepts
                    // any integer without checking it against DatasetType.
                    DataSetType = (DatasetType)Convert.ToInt32(node.InnerText);
                }
                if (node.Name.Equals("FieldInfos"))
                {
                    foreach (XmlNode field in node)
                    {
                        if (field.Name.Equals("FieldInfo"))
                        {
                            _fields.Add(FieldInfo.Reader.Read(field, _fields, this));
                        }
                    }

                }
            }
            InitDefault(DataSetType);

        }

        /// <summary>
        /// Exchange sort, ascending by level, over every pair with i &lt; j. A node's level is the
        /// integer text of the first child of MultilevelMenuList, which is CurrentLevel in Save's
        /// output, found under the first child of PropertyDictionaryTpye. A missing element counts
        /// as 0. For example, levels 2, 0, 1 become 0, 2, 1 after the first pass and 0, 1, 2 after
        /// the second.
        /// </summary>
        private void SortFieldNode(List<XmlNode> list)
        {
            for (int i = 0; i < list.Count;i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    // Both levels are recomputed for every pair because list[i] may have been
                    // swapped in the previous iteration.
                    int level1 = 0;
                    int level2 = 0;
                    foreach (XmlNode PDTpye in list[i])
                    {
                        //属性字典列表的节点
                        if (PDTpye.Name.Equals("PropertyDictionaryTpye"))
                        {
                            if (PDTpye.ChildNodes.Item(0) != null)
                            {
                                //属性字典
                                foreach (XmlNode PDictionay in PDTpye.ChildNodes.Item(0).ChildNodes)
                                {
                                    if (PDictionay.Name.Equals("MultilevelMenuList"))
                                    {
                                        if (PDictionay.ChildNodes.Item(0) != null)
                                        {
                                            // Non-numeric CurrentLevel text throws FormatException
                                            // and aborts Load after _fields has already been
                                            // cleared.
                                            level1 = Convert.ToInt32(PDictionay.ChildNodes.Item(0).InnerText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (XmlNode PDTpye2 in list[j])
                    {
                        //属性字典列表的节点
                        if (PDTpye2.Name.Equals("PropertyDictionaryTpye"))
                        {
                            if (PDTpye2.ChildNodes.Item(0) != null)
                            {
                                //属性字典
                                foreach (XmlNode PDictionay2 in PDTpye2.ChildNodes.Item(0).ChildNodes)
                                {
                                    if (PDictionay2.Name.Equals("MultilevelMenuList"))
                                    {
                                        if (PDictionay2.ChildNodes.Item(0) != null)
                                        {
                                            level2 = Convert.ToInt32(PDictionay2.ChildNodes.Item(0).InnerText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (level1 > level2)
                    {
                        XmlNode temp = list[i];
                        list[i] = list[j];
                        list[j] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// In-place exchange sort, ascending by Location, O(n²) comparisons. For example, locations
        /// 3, 1, 2 end up as 1, 2, 3. Save numbers locations by list position, so loading saved
        /// output reproduces the saved order.
        /// </summary>
        private void SortFieldsByLocation(Collection<FieldInfo> fields)
        {
            for (int i = 0; i < fields.Count; i++)
            {
                for (int j = i + 1; j < fields.Count; j++)
                {
                    if(fields[i].Location>fields[j].Location)
                    {
                        var temp = fields[i];
                        fields[i] = fields[j];
                        fields[j] = temp;
                    }
                }
            }
        }
        /// <summary>
        /// Writes a Dataset element holding DatasetName and FieldInfos, with a Count followed by a
        /// FieldInfo element for each field. It does not start or end the document, so the caller
        /// owns the writer. Each FieldInfo has the basic properties, then a PropertyDictionaryTpye
        /// block. That block repeats name, type, default and description, then the advanced
        /// settings blocks, each with a Used attribute.
        /// </summary>
        internal void Save(XmlTextWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Dataset");
            //数据集名称
            xmlWriter.WriteStartElement("DatasetName");
            xmlWriter.WriteString(DataSet);
            xmlWriter.WriteEndElement();
            //字段属性
            xmlWriter.WriteStartElement("FieldInfos");
            //字段数量
            xmlWriter.WriteStartElement("Count");
            // Load filters children by element name, so this count is written but never read back.
            xmlWriter.WriteString(_fields.Count.ToString());
            xmlWriter.WriteEndElement();
            //字段信息
            int loaction = 0;
            foreach (FieldInfo info in _fields)
            {
                xmlWriter.WriteStartElement("FieldInfo");
                //字段名称
                xmlWriter.WriteStartElement("FieldName");
                xmlWriter.WriteString(info.Name);
                xmlWriter.WriteEndElement();
                //字段别名
                xmlWriter.WriteStartElement("FieldForeignName");
                xmlWriter.WriteString(info.Alias);
                xmlWriter.WriteEndElement();
                //字段类型
                xmlWriter.WriteStartElement("FiledType");
                xmlWriter.WriteString(((int)info.Type).ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("FiledSize");
                xmlWriter.WriteString(info.Size.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("FieldDefaultValue");
                // A null default leaves the element empty. A Boolean default is written as the
                // resource text for yes or no, and the (bool) cast throws InvalidCastException if
                // the stored object is not a bool. Other types except Date use ToString, which
                // formats numbers with the current culture.
                if (info.DefaultValue != null)
                {
                    if (info.Type.Equals(FieldType.Boolean))
                    {
                        if ((bool)info.DefaultValue)
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes"));
                        else
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("field_no"));
                    }
                    else if (info.Type.Equals(FieldType.Date))
                    {
                        // For Date fields the stored default object is not written. The text comes
                        // from one of three resource lookups, chosen by comparing DateFormat with
                        // the date-only and time-only format resources, and a null DateFormat
                        // throws here.
                        if (info.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_date")))
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("2015/01/01"));
                        else if (info.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_time")))
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("12:00:00"));
                        else
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("2015/01/01 12:00:00"));
                    }
                    else
                    {
                        xmlWriter.WriteString(info.DefaultValue.ToString());
                    }
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("FieldAttribute");
                xmlWriter.WriteString(info.Attribute);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("FieldDescription");
                xmlWriter.WriteString(info.Description);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("IsRequired");
                xmlWriter.WriteString(info.IsRequired ? "1" : "0");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("IsShowAlias");
                xmlWriter.WriteString(info.ShowAlias ? "1" : "0");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("DateFormat");
                xmlWriter.WriteString(info.DateFormat);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("MinValue");
                if (info.ValueRange.Min != null)
                {
                    xmlWriter.WriteString(info.ValueRange.Min.ToString());
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("MaxValue");
                if (info.ValueRange.Max != null)
                {
                    xmlWriter.WriteString(info.ValueRange.Max.ToString());
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("RealCutLength");
                if (info.RealPrecision != null)
                {
                    xmlWriter.WriteString(info.RealPrecision.Value.ToString());
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Location");
                // Locations are renumbered from list position starting at 1, not copied from
                // info.Location. The order of _fields at save time therefore becomes the order
                // restored by Load.
                xmlWriter.WriteString((++loaction).ToString());
                xmlWriter.WriteEndElement();

                //属性字典
                xmlWriter.WriteStartElement("PropertyDictionaryTpye");
                // The dictionary type attribute is written as the constant "0" for every field.
                xmlWriter.WriteAttributeString("Type", "0");
                xmlWriter.WriteStartElement("PropertyDictionay");
                xmlWriter.WriteStartElement("FieldName");
                xmlWriter.WriteString(info.Name);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("FiledType");
                xmlWriter.WriteString(((int)info.Type).ToString());
                xmlWriter.WriteEndElement();
                // Uses the same default-value encoding as FieldDefaultValue above, so the two
                // blocks must be changed together.
                xmlWriter.WriteStartElement("DefaultValue");
                if (info.DefaultValue != null)
                {
                    if (info.Type.Equals(FieldType.Boolean))
                    {
                        if ((bool)info.DefaultValue)
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes"));
                        else
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("field_no"));
                    }
                    else if (info.Type.Equals(FieldType.Date))
                    {
                        if (info.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_date")))
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("2015/01/01"));
                        else if (info.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_time")))
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("12:00:00"));
                        else
                            xmlWriter.WriteString(GARVIVEX.Common.ResourceUtils.GetResourceString("2015/01/01 12:00:00"));
                    }
                    else
                    {
                    xmlWriter.WriteString(info.DefaultValue.ToString());
                    }
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("Description");
                xmlWriter.WriteString(info.Description);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("AutoNamed");
                // The Used flags of AutoNamed, MultilevelMenuList, MenuList and HistoryRecord each
                // compare AdvandedType with a different value, so at most one of them is "1". The
                // settings inside every block are written even when it is unused.
                xmlWriter.WriteAttributeString("Used", info.AdvandedType == Enums.AdvancedFieldInfoType.AutoNaming ? "1" : "0");
                //自动命名
                xmlWriter.WriteStartElement("Prefix");
                xmlWriter.WriteString(info.AutoNaming.Prefix);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Suffix");
                xmlWriter.WriteString(info.AutoNaming.Suffix.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Step");
                xmlWriter.WriteString(info.AutoNaming.Step.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                //级联菜单
                xmlWriter.WriteStartElement("MultilevelMenuList");
                xmlWriter.WriteAttributeString("Used", info.AdvandedType == Enums.AdvancedFieldInfoType.CascadeMenu ? "1" : "0");
                xmlWriter.WriteStartElement("CurrentLevel");
                // CurrentLevel has to remain the first child of MultilevelMenuList, because
                // SortFieldNode reads the level from ChildNodes.Item(0).
                xmlWriter.WriteString(info.Depth.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("ParentField");
                if (info.ParentField != null)
                    xmlWriter.WriteString(info.ParentField);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Count");
                // A null cascade list is written as Count 0 with no Item elements.
                if (info.CascsdeValues != null)
                {
                    xmlWriter.WriteString(info.CascsdeValues.Count.ToString());
                }
                else
                {
                    xmlWriter.WriteString("0");
                }
                xmlWriter.WriteEndElement();

                if (info.CascsdeValues != null)
                {
                    // Each Item pairs the node's ParentPath with its value, and a null value
                    // leaves Menu empty.
                    foreach (ValueNode item in info.CascsdeValues)
                    {
                        xmlWriter.WriteStartElement("Item");
                        xmlWriter.WriteStartElement("FatherMenu");
                        xmlWriter.WriteString(item.ParentPath);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("Menu");
                        if (item.Value != null)
                        {
                            xmlWriter.WriteString(item.Value.ToString());
                        }
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();

                //复合菜单
                xmlWriter.WriteStartElement("MenuList");
                xmlWriter.WriteAttributeString("Used", info.AdvandedType == Enums.AdvancedFieldInfoType.CompoundMenu ? "1" : "0");
                xmlWriter.WriteStartElement("Count");
                xmlWriter.WriteString(info.MenuListValues.Count.ToString());
                xmlWriter.WriteEndElement();

                // Each compound-menu entry is written as the ToString of its Value, in list order.
                for (int i = 0; i < info.MenuListValues.Count; i++)
                {
                    xmlWriter.WriteStartElement("Item");
                    xmlWriter.WriteString(info.MenuListValues[i].Value.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                //历史记录
                xmlWriter.WriteStartElement("HistoryRecord");
                xmlWriter.WriteAttributeString("Used", info.AdvandedType == Enums.AdvancedFieldInfoType.History ? "1" : "0");
                xmlWriter.WriteStartElement("Count");
                xmlWriter.WriteString(info.HistoryValues.Count.ToString());
                xmlWriter.WriteEndElement();

                // History entries are written the same way as the compound-menu entries above.
                for (int i = 0; i < info.HistoryValues.Count; i++)
                {
                    xmlWriter.WriteStartElement("Item");
                    xmlWriter.WriteString(info.HistoryValues[i].Value.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            
                //级联菜单列表               
                xmlWriter.WriteStartElement("CascadeMenuList");
                xmlWriter.WriteAttributeString("Used", "0");
                xmlWriter.WriteStartElement("FieldLevel");
                xmlWriter.WriteString("0");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("FieldLevel");
                xmlWriter.WriteEndElement();
                int count = 0;
                foreach (ValueNode va in info.MenuListValues)
                {
                    count += va.Children.Count();
                }
                xmlWriter.WriteStartElement("Count");
                xmlWriter.WriteString(count.ToString());
                xmlWriter.WriteEndElement();
                for (int i = 0; i < info.MenuListValues.Count; i++)
                {
                    for (int j = 0; j < info.MenuListValues[i].Children.Count(); j++)
                    {
                        xmlWriter.WriteStartElement("Item");
                        xmlWriter.WriteStartElement("FatherMenu");
                        xmlWriter.WriteString(info.MenuListValues[i].Value.ToString());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("Menu");
                        xmlWriter.WriteString(info.MenuListValues[i].Children.ElementAt(j).Value.ToString());
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
                // Written with the same constant attributes and TaskCount for every field,
                // whatever the field's own settings are.
                xmlWriter.WriteStartElement("IsUsedMaxTaskListNum");
                xmlWriter.WriteAttributeString("Used", "0");
                xmlWriter.WriteAttributeString("MaxTaskCount", "20");
                xmlWriter.WriteStartElement("TaskCount");
                xmlWriter.WriteString("0");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                //出江属性
                xmlWriter.WriteStartElement("IsUsedOutLink");
                // The external-link flag and text come from bOuterLink and strOutLink.
                xmlWriter.WriteAttributeString("Used", info.bOuterLink ? "1" : "0");
                xmlWriter.WriteStartElement("OuterLink");
                xmlWriter.WriteString(info.strOutLink);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                // Used reflects IsPhotoType, but the PhotoInfo settings below are written for
                // every field.
                xmlWriter.WriteStartElement("IsPhotoType");
                xmlWriter.WriteAttributeString("Used", info.IsPhotoType ? "1" : "0");
                xmlWriter.WriteStartElement("IsPrintWatermark");
                xmlWriter.WriteString(info.PhotoInfo.IsPrintWatermark ? "1" : "0");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoPrefix");
                xmlWriter.WriteString(info.PhotoInfo.PhotoPrefix);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoUserDef");
                xmlWriter.WriteString(info.PhotoInfo.PhotoUserDef);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoFieldName");
                xmlWriter.WriteString(info.PhotoInfo.PhotoFieldName);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoAlign");
                xmlWriter.WriteString(info.PhotoInfo.PhotoAlign.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoFontSize");
                xmlWriter.WriteString(info.PhotoInfo.PhotoFontSize.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("PhotoFontColor");
                xmlWriter.WriteString(info.PhotoInfo.PhotoFontColor.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }


        private void ResetFieldsLocation(Collection<FieldInfo> fields)
        {
            for (int i = 0; i < fields.Count; ++i)
            {
                var fe = fields[i].BeginEdit();
                fe.Location = i + 1;
                fe.Commit();
            }
        }

        /// <summary>
        /// Replaces the committed list with the given FieldInfo objects themselves; they are added
        /// as-is, not cloned. An open edit buffer keeps its own working list and does not see this
        /// change.
        /// </summary>
        public void CopyFieldInfos(List<FieldInfo> infos)
        {
            _fields.Clear();
            foreach(var info in infos)
            {
                _fields.Add(info);
            }
        }
        
        /// <summary>
        /// Repeated calls return the same Editor, pending changes included. With reset true, the
        /// current editor is cancelled first, so a new one starts from the committed fields. A new
        /// editor gets the cached vector dataset, which may be null if the lookup failed, and a
        /// working list with one FieldInfo.Editor for each committed field.
        /// </summary>
        public Editor BeginEdit(bool reset=false)
        {
            if (reset)
                CancelEdit();

            if (_editBuffer == null)
            {
                var ds = GetInternalDataset();
                _editBuffer = new Editor();
                _editBuffer.Properties = this;
                _editBuffer.Dataset = ds;

                // 但需要初始化属性编辑缓存：
                _editBuffer.InitEdit();
            }

            return _editBuffer;
        }

        /// <summary>
        /// Returns false when no edit is open. After a successful commit the buffer is kept, so
        /// further edits continue on the same Editor. A DatabaseException thrown by Editor.Commit
        /// propagates to the caller.
        /// </summary>
        public bool CommitEdit()
        {
            if(_editBuffer!=null)
            {
                _editBuffer.Commit();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancel detaches the editor from this instance, so any reference still held elsewhere can
        /// no longer commit. The next BeginEdit then builds a new editor.
        /// </summary>
        public void CancelEdit()
        {
            if(_editBuffer!=null)
            {
                _editBuffer.Cancel();
                _editBuffer = null;
            }
        }

        /// <summary>
        /// Resolves the datasource by name through the DataSourceManager singleton and then the
        /// dataset by name. A missing datasource, missing dataset or non-vector dataset leaves the
        /// field null. Because only null is checked, a failed lookup is retried on the next call.
        /// </summary>
        private DatasetVector GetInternalDataset()
        {
            if(mInternalDataset==null)
            {
                var ds = DataSourceManager.Instance[this.DataSource];
                if (ds != null)
                {
                    var tp = ds.GetDataset(this.DataSet) as DatasetVector;
                    mInternalDataset = tp;
                 }
            }
            return mInternalDataset;
        }
        #endregion


        /// <summary>
        /// Working copy of a field list. BeginEdit builds it for its owner, and Commit writes it
        /// back both to the vector dataset and to the owner's _fields.
        /// </summary>
        public class Editor
        {
            /// <summary>
            /// Current working order of the fields. Commit copies this order into the owner's list,
            /// and the Move methods change only this list.
            /// </summary>
            private Collection<FieldInfo.Editor> mEditingFields = new Collection<FieldInfo.Editor>();
            /// <summary>
            /// Editors created through AddField that have not been committed yet. Commit creates a
            /// dataset field for each.
            /// </summary>
            private Collection<FieldInfo.Editor> mAdded=new Collection<FieldInfo.Editor>();
            /// <summary>
            /// Editors for existing fields that DeleteField removed. Commit deletes them from the
            /// dataset by name.
            /// </summary>
            private Collection<FieldInfo.Editor> mDeleted=new Collection<FieldInfo.Editor>();
            /// <summary>
            /// Existing fields reported through ChangeField. Commit updates each one on the
            /// dataset, and an entry may appear more than once.
            /// </summary>
            private Collection<FieldInfo.Editor> mChanged=new Collection<FieldInfo.Editor>();

            public DatasetPropertyDictionary Properties { get; set; }
            public DatasetVector Dataset { get; set; }

            /// <summary>
            /// Rebuilds the working list from the owner's committed fields. It does not clear the
            /// pending lists; Revert does that before calling it.
            /// </summary>
            internal void InitEdit()
            {
                 mEditingFields.Clear();
                foreach (var fi in Properties._fields)
                    mEditingFields.Add(fi.BeginEdit());
            }

            /// <summary>
            /// Replaces the working list with the dataset's non-system fields, built through the
            /// factory. They are not marked as added, so Commit creates no columns for them but
            /// does make them the owner's committed list. A null Dataset throws here.
            /// </summary>
            public DatasetPropertyDictionary.Editor ExtractFromDataset()
            {
                mEditingFields.Clear();

                for (int i = 0; i < Dataset.FieldCount; ++i)
                {
                    var fi = Dataset.GetFieldInfoAt(i);
                    if (!fi.IsSystem)
                    {
                        var f = FieldInfo.FieldsFactory.MakeFieldFromInternalData(Properties, fi);
                        mEditingFields.Add(f.BeginEdit());
                    }
                }

                return this;
            }
               
            /// <summary>
            /// Same suffix search as the outer method, but against the working list. Added but
            /// uncommitted names count as taken, and deleted names are free again.
            /// </summary>
            public string GetAvaliableName(string nameTemplate)
            {
                if (GetFieldAt(nameTemplate) == null)
                    return nameTemplate;

                int index = 0;
                object f = null;
                string name;
                do
                {
                    name = string.Format("{0}_{1}", nameTemplate, ++index);
                    f = GetFieldAt(name);
                } while (f != null);

                return name;
            }

            public int IndexOf(FieldInfo.Editor e)
            {
                return mEditingFields.IndexOf(e);
            }

            public IEnumerable<FieldInfo.Editor> Fields
            {
                get{
                    return mEditingFields;
                }
            }

            /// <summary>
            /// Sets the editor's back-reference to this Editor, queues it for creation and appends
            /// it at the end of the working order. Adding the same editor twice queues it twice.
            /// </summary>
            public void AddField(FieldInfo.Editor fi)
            {
                fi.DatasetDict = this;
                mAdded.Add(fi);
                mEditingFields.Add(fi);
            }

            /// <summary>
            /// A field added in this session is simply dropped from mAdded, so Commit never creates
            /// it. An existing field is queued for deletion instead. Every pending change entry for
            /// it is removed, since ChangeField may have queued it more than once.
            /// </summary>
            public void DeleteField(FieldInfo.Editor fi)
            {
                if(IsNewlyAdded(fi))
                    mAdded.Remove(fi);
                else
                    mDeleted.Add(fi);

                while (mChanged.Remove(fi)) { }
                mEditingFields.Remove(fi);
            }

            /// <summary>
            /// New fields are ignored because Commit builds them from their final state anyway.
            /// Existing fields are queued each time this is called, with no de-duplication.
            /// </summary>
            public void ChangeField(FieldInfo.Editor fi)
            {
                if(!IsNewlyAdded(fi))
                    mChanged.Add(fi);
            }

            /// <summary>
            /// 提交更改。
            /// </summary>
            public void Commit()
            {
                // Cancel sets Properties to null, so a cancelled editor does nothing here.
                if (Properties == null) return; // 拥有者已经丢弃。则不可能再提交更改。

                // Dataset changes run in the order deletions, then additions, then modifications.
                // The first false result throws DatabaseException; changes already applied stay on
                // the dataset and the pending lists are not cleared.
                foreach (var fe in mDeleted)
                {
                    if (!Dataset.DeleteField(fe.Name))
                        throw new DatabaseException();
                }

                foreach (var fe in mAdded)
                {

                    Garvivex.Gis.FieldInfo info = fe.Create();
                    if (!Dataset.CreateField(info))
                        throw new DatabaseException();
                }

                foreach (var fe in mChanged)
                {
                    if (!Dataset.SetFieldInfo(fe.Name, fe.Create()))
                        throw new DatabaseException();
                }

                mAdded.Clear();
                mDeleted.Clear();
                mChanged.Clear();

                // Only after every dataset call succeeds is the owner's list rebuilt from each
                // working editor's Commit result, in working order.
                Properties._fields.Clear();
                foreach(var f in mEditingFields)
                {
                    Properties._fields.Add(f.Commit());
                }
            }

            /// <summary>
            /// Discards pending changes and reloads the working list from the committed fields. The
            /// editor stays attached to its owner.
            /// </summary>
            public void Revert()
            {
                mAdded.Clear();
                mDeleted.Clear();
                mChanged.Clear();
                InitEdit();
            }

            /// <summary>
            /// Resets the working list and then detaches the editor from its owner and dataset,
            /// which disables Commit.
            /// </summary>
            public void Cancel()
            {
                InitEdit();
                Properties = null;
                Dataset = null;
            }

            public bool IsNewlyAdded(FieldInfo.Editor fi)
            {
                // Membership is decided by the collection's IndexOf on mAdded.
                return mAdded.IndexOf(fi)>=0;
            }

            public FieldInfo.Editor GetFieldAt(string fieldName)
            {
                foreach (var f in mEditingFields)
                {
                    if (f.Name.Equals(fieldName))
                        return f;
                }
                return null;
            }

            /// <summary>
            /// An editor that is not in the working list makes Remove return false, so nothing
            /// moves. Otherwise it is placed at index 0.
            /// </summary>
            public void MoveUpTop(FieldInfo.Editor fi)
            {
                if(mEditingFields.Remove(fi))
                {
                    mEditingFields.Insert(0, fi);
                }
            }

            /// <summary>
            /// Swaps with the previous entry. It does nothing at index 0 or when the editor is
            /// absent (-1). For example, [A, B, C] with MoveUp(C) becomes [A, C, B].
            /// </summary>
            public void MoveUp(FieldInfo.Editor fi)
            {
                int index = mEditingFields.IndexOf(fi);
                if(index>0)
                {
                    mEditingFields[index] = mEditingFields[index - 1];
                    mEditingFields[index - 1] = fi;
                }
            }

            /// <summary>
            /// Swaps with the next entry unless the editor is last or absent. For example, [A, B,
            /// C] with MoveDown(A) becomes [B, A, C].
            /// </summary>
            public void MoveDown(FieldInfo.Editor fi)
            {
                int index = mEditingFields.IndexOf(fi);
                if(index<(mEditingFields.Count-1)&&index>-1)
                {
                    mEditingFields[index] = mEditingFields[index + 1];
                    mEditingFields[index + 1] = fi;
                }
            }

            /// <summary>
            /// Removes the editor and appends it at the end; an editor not in the list is ignored.
            /// </summary>
            public void MoveDownBottom(FieldInfo.Editor fi)
            {
                if(mEditingFields.Remove(fi))
                {
                    mEditingFields.Add(fi);
                }
            }
        }
    }

   
    public class DataFormatException : Exception
    {
        public DataFormatException()
        {
        }
    }
    /// <summary>
    /// Editor.Commit throws this when a dataset delete, create or update call returns false. The
    /// parameterless form carries a fixed message.
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException():base("Database error")
        {
        }
        public DatabaseException(string msg)
            : base(msg)
        {
        }
    }
}
