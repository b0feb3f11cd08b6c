/*
 * Models one attribute field of a vector dataset for a field-definition editor. A private Data
 * struct holds the GIS library's field record together with extended settings: default value,
 * value range, date format, auto-numbering, cascade and code menus, history values, outer link and
 * photo watermark. FieldInfo exposes that struct read-only. BeginEdit hands a copy to the nested
 * Editor view model, which the UI changes through properties and commands, and Editor.Commit
 * writes the whole struct back. Reader builds a FieldInfo from an XML field element, resolving
 * cascade values through the shared DatasetPropertyDictionary, and FieldsFactory builds preset
 * fields named by localized resources. Links between fields always go by ParentField names looked
 * up in that dictionary.
 */
using System.Xml;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows.Input;
using System.Collections;
using GARVIVEX.Common;
using Telerik.Windows.Controls;
using System.Windows.Media;
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 矢量数据集的字段的属性信息类，提供了对字段属性信息的读取
    /// 
    /// </summary>
    public class FieldInfo
    {
        /// <summary>
        /// Holds all state of one field as a value type. Assigning it, as FromInfo and Commit do,
        /// copies every member, but the List and Collection members still point at the same
        /// objects; that is why FromInfo duplicates three of the lists. Internal carries the GIS
        /// library's field record, and every other member is an extension kept alongside it.
        /// </summary>
        struct Data
        {
            //meta
            public Garvivex.Gis.FieldInfo Internal;
            public string Attribute;
            public string Description;
            public bool ShowAlias;
            public string DateFormat;
            /// <summary>
            /// Sort position read from the Location element; Reader gives the preset internal
            /// fields Int32.MaxValue.
            /// </summary>
            public int Location;
            /// <summary>
            /// Set by Reader for fields whose name matches one of six localized preset names, and
            /// by the length and area factory methods. Editor.IsSystem and IsAdvanceReadOnly read
            /// it.
            /// </summary>
            public bool IsInternal;
            /// <summary>
            /// 父字段
            /// </summary>
            public string ParentField;
            /// <summary>
            /// 多媒体存放地址
            /// </summary>
            public Enums.MediaType MediaType;
            /// <summary>
            /// 字段的高级属性类型，控制显示的控件
            /// </summary>
            public Enums.AdvancedFieldInfoType AdvancedType;
            /// <summary>
            /// 代码菜单--是否复合菜单
            /// </summary>
            public bool bComponentList;
            /// <summary>
            /// 外链是否使用
            /// </summary>
            public bool bOuterLink;
            /// <summary>
            /// 外链地址
            /// </summary>
            public string strOutLink;
            /// <summary>
            /// 子字段
            /// </summary>
            public Collection<FieldInfo> Children;
            /// <summary>
            /// 级联编码值对<父-子>
            /// </summary>
            public List<ValueNode> CascsdeValues;
            /// <summary>
            /// 代码菜单--首级枚举列表
            /// </summary>
            public List<ValueNode> MenuListValues;
            /// <summary>
            /// Values listed under the HistoryRecord element; FromInfo gives each editor its own
            /// copy of the list.
            /// </summary>
            public List<ValueNode> HistoryValues;
            //data            
            public Range ValueRange;
            /// <summary>
            /// Filled from the RealCutLength element; InitExtension sets 0.
            /// </summary>
            public int? RealPrecision;
            public Naming AutoNaming;
            public PhotoInfo PhotoInfo;
            public List<ValueNode> Values;
            /// <summary>
            /// Returns the Value of each node whose Parent's Value is == to parentValue. The lazily
            /// created list persists only when this is called on a stored Data, such as
            /// FieldInfo._field, because Data is a struct and a copy would receive the new list
            /// instead.
            /// </summary>
            public IEnumerable<IConvertible> GetValues(IConvertible parentValue)
            {
                if (this.Values == null)
                    this.Values = new List<ValueNode>();
                return this.Values.Where(r => r.Parent.Value == parentValue).Select(r => r.Value);
            }
            /// <summary>
            /// 字段菜单深度
            /// </summary>
            public int MenuLevel
            {
                get
                {
                    return 0;
                }
            }
            /// <summary>
            /// Keeps no value of its own: it reads and writes the text in
            /// Internal.FieldDefaultValue, so the typed default and the GIS record's default stay
            /// in one place.
            /// </summary>
            public IConvertible DefaultValue
            {
                get
                {
                    string tmp = this.Internal.FieldDefaultValue;
                    // An empty or missing text reads as null. Any other text is converted by the
                    // GetConvertible extension according to Internal.Type, so every read parses
                    // the text again.
                    if (string.IsNullOrEmpty(tmp)) return null;
                    return tmp.GetConvertible(this.Internal.Type);
                }
                set
                {
                    // Writes the text form. Bool and Date get special text, and any exception is
                    // logged and falls back to value.ToString().
                    try
                    {
                        if (this.Internal.Type == Garvivex.Gis.FieldType.Bool)
                        {
                            // The value must be a bool here. It is stored as the localized yes or
                            // no label, the same labels the Editor's DefaultValue setter compares
                            // against.
                            this.Internal.FieldDefaultValue = ((bool)value) ? GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes") : ResourceUtils.GetResourceString("field_no");
                        }
                        else if (this.Internal.Type == Garvivex.Gis.FieldType.Date)
                        {
                            // For Date fields the incoming value is not used: a fixed text is
                            // chosen by comparing DateFormat with the localized date-only and
                            // time-only labels, with a combined date-and-time text for any other
                            // format. A null DateFormat makes Equals throw, and the catch then
                            // stores value.ToString() instead.
                            if (this.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_date"))) this.Internal.FieldDefaultValue = "2015/01/01";
                            else if (this.DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_time"))) this.Internal.FieldDefaultValue = "12:00:00";
                            else this.Internal.FieldDefaultValue = "2015/01/01 12:00:00";
                        }
                        else
                            this.Internal.FieldDefaultValue = value == null ? string.Empty : value.ToString();
                    }
                    catch (Exception e)
                    {
                        AppBase.Log.Info("DefaultValue:" + e.Message);
                        // Fallback after any failure. Null becomes an empty string, which the
                        // getter reads back as null.
                        this.Internal.FieldDefaultValue = value == null ? string.Empty : value.ToString();
                    }
                }
            }
            /// <summary>
            /// Sets up a brand-new Text field of size 255 that is neither system nor required, then
            /// applies the extension defaults. Because Data is a struct, the method returns the
            /// mutated value, so new Data().Init(...) yields the initialized copy.
            /// </summary>
            public Data Init(string name, string alias)
            {
                this.Internal.FieldName = name;
                this.Internal.ForeignName = alias;
                this.Internal.Type = Garvivex.Gis.FieldType.Text;
                this.Internal.Size = 255;
                this.Internal.IsSystem = false;
                this.Internal.IsRequired = false;

                // Type is already Text at this point, so the DefaultValue = "" inside
                // InitExtension takes the plain branch and leaves an empty default.
                this.InitExtension();
                return this;
            }
            /// <summary>
            /// Adopts an existing GIS field record but keeps its stored default. InitExtension
            /// overwrites FieldDefaultValue, so the text is saved first and restored afterwards.
            /// </summary>
            public Data Init(Garvivex.Gis.FieldInfo fi)
            {
                Internal = fi;
                string defaultValue = fi.FieldDefaultValue;
                // Example: a Bool record with default text "True". InitExtension's DefaultValue =
                // "" fails the bool cast, the catch stores an empty string, and the next line puts
                // "True" back.
                this.InitExtension();
                this.Internal.FieldDefaultValue = defaultValue;
                return this;
            }
            /// <summary>
            /// Resets every extension member to a neutral value and gives the three value lists
            /// fresh empty instances; Children and Values are left unset. DefaultValue is assigned
            /// first, while DateFormat still holds its previous value, which for a new Data is
            /// null.
            /// </summary>
            private void InitExtension()
            {
                this.DefaultValue = "";
                this.Attribute = "";
                this.Description = "";
                this.ShowAlias = false;
                this.DateFormat = "";


                // A 0..0 range. The Editor's IsUseValueRange treats any range with both ends
                // non-null as in use.
                this.ValueRange = new Range { Max=0,Min=0};
                this.RealPrecision = 0;
                this.AutoNaming = new Naming { Prefix = "",Suffix = 0,Step = 0 };
                // These are the same watermark defaults that ReadPhotoInfo starts from before it
                // applies child elements.
                this.PhotoInfo = new PhotoInfo { IsPrintWatermark = true ,PhotoPrefix = "" ,PhotoUserDef = "",PhotoFieldName="",PhotoAlign=0,PhotoFontSize=20,PhotoFontColor=-16777215};
                this.ParentField = "";
                this.AdvancedType = Enums.AdvancedFieldInfoType.None;
                // 初始化外链
                bOuterLink = false;
                strOutLink = "";


                this.MediaType = Enums.MediaType.None;
                this.CascsdeValues = new List<ValueNode>();
                this.MenuListValues = new List<ValueNode>();
                this.HistoryValues = new List<ValueNode>();
            }
        }
        /// <summary>
        /// The field's whole state; Commit and Reader.Read each replace it as a unit.
        /// </summary>
        private Data _field;
        /// <summary>
        /// Dictionary of the dataset's fields. Depth and IsAncestorOf resolve ParentField names
        /// through it, and BeginEdit opens an editor on it.
        /// </summary>
        private DatasetPropertyDictionary _dict;
        public bool IsInternal
        {
            get { return _field.IsInternal; }
        }
        /// <summary>
        /// 判断是否是多媒体类型
        /// </summary>
        public bool IsMultiMedia
        {
            get { return _field.MediaType != Enums.MediaType.None; }
        }
        public Enums.MediaType MultiMediaType
        {
            get { return _field.MediaType; }
        }

        /// <summary>
        /// Creates a fresh Text field whose name and alias both come from
        /// dictionary.GetAvaliableName("NewField"), so the dictionary must not be null.
        /// </summary>
        public FieldInfo(DatasetPropertyDictionary dictionary)
        {
            string fieldName = dictionary.GetAvaliableName("NewField");
            string alias = fieldName;
            this._field = new Data().Init(fieldName, alias);
            this._dict = dictionary;
        }
        /// <summary>
        /// Used by FieldsFactory to wrap prepared Data without asking the dictionary for a name, so
        /// the given names are kept as they are.
        /// </summary>
        private FieldInfo(DatasetPropertyDictionary dict, Data data)
        {
            this._field = data;
            this._dict = dict;
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        public string Name
        {
            get { return _field.Internal.FieldName; }
        }
        /// <summary>
        /// 字段别名
        /// </summary>
        public string Alias
        {
            get { return _field.Internal.ForeignName; }
        }
        /// <summary>
        /// 是否不能为空
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return _field.Internal.IsRequired;
            }
        }
        /// <summary>
        /// 是否是系统字段
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return _field.Internal.IsSystem;
            }
        }
        /// <summary>
        /// 字段属性信息类型
        /// </summary>
        public Garvivex.Gis.FieldType Type
        {
            get
            {
                return _field.Internal.Type;
            }
        }
        /// <summary>
        /// 字段属性信息类型
        /// </summary>
        public Type ValueType
        {
            get
            {
                // Maps the GIS field type to the CLR type of its values. Binary and Blob both map
                // to byte[], Date and Datetime both to DateTime, and Null or any unlisted type to
                // object.
                switch (Type)
                {
                    case Garvivex.Gis.FieldType.Null:
                        return typeof(Object);
                    case Garvivex.Gis.FieldType.Bool:
                        return typeof(Boolean);
                    case Garvivex.Gis.FieldType.Uint8:
                        return typeof(Byte);
                    case Garvivex.Gis.FieldType.Int16:
                        return typeof(Int16);
                    case Garvivex.Gis.FieldType.Int32:
                        return typeof(Int32);
                    case Garvivex.Gis.FieldType.Float:
                        return typeof(Single);
                    case Garvivex.Gis.FieldType.Double:
                        return typeof(Double);
                    case Garvivex.Gis.FieldType.Date:
                        return typeof(DateTime);
                    case Garvivex.Gis.FieldType.Binary:
                        return typeof(Byte[]);
                    case Garvivex.Gis.FieldType.Text:
                        return typeof(String);
                    case Garvivex.Gis.FieldType.Blob:
                        return typeof(Byte[]);
                    case Garvivex.Gis.FieldType.Char:
                        return typeof(char);
                    case Garvivex.Gis.FieldType.Datetime:
                        return typeof(DateTime);
                    case Garvivex.Gis.FieldType.Int64:
                        return typeof(Int64);
                    default:
                        return typeof(object);
                }
            }
        }
        /// <summary>
        /// 字段长度
        /// </summary>
        public int Size
        {
            get
            {
                return _field.Internal.Size;
            }
        }
        /// <summary>
        /// 默认值
        /// </summary>
        public IConvertible DefaultValue
        {
            get
            {
                // Goes through Data.DefaultValue, so the stored text is parsed by type on each
                // read and an empty text yields null.
                return _field.DefaultValue;
            }
        }
        /// <summary>
        /// 字段属性
        /// </summary>
        public string Attribute
        {
            get
            {
                return _field.Attribute;
            }
        }
        /// <summary>
        /// 字段描述信息
        /// </summary>
        public string Description
        {
            get
            {
                return _field.Description;
            }
        }
        /// <summary>
        /// 是否显示别名
        /// </summary>
        public bool ShowAlias
        {
            get
            {
                return _field.ShowAlias;
            }
        }
        /// <summary>
        /// 时间格式
        /// </summary>
        public string DateFormat
        {
            get
            {
                return _field.DateFormat;
            }
        }

        /// <summary>
        /// 字段位置
        /// </summary>
        public int Location
        {
            get
            {
                return _field.Location;
            }
        }
        /// <summary>
        /// 取值范围
        /// </summary>
        public Range ValueRange
        {
            get
            {
                return _field.ValueRange;
            }
        }
        /// <summary>
        ///自定义小数位数
        /// </summary>
        public int? RealPrecision
        {
            get
            {
                return _field.RealPrecision;
            }
        }

        /// <summary>
        /// 自动编号
        /// </summary>
        public Naming AutoNaming
        {
            get
            {
                return _field.AutoNaming;
            }
        }
        /// <summary>
        /// 父字段
        /// </summary>
        public string ParentField
        {
            get
            {
                return _field.ParentField;
            }
        }
        /// <summary>
        /// 字段的高级属性类型，控制显示的控件
        /// </summary>
        public Enums.AdvancedFieldInfoType AdvandedType
        {
            get
            {
                return _field.AdvancedType;
            }
        }
        /// <summary>
        /// 判断是否启用了历史记录功能
        /// </summary>
        public bool IsHistory
        {
            get
            {
                // IsHistory, IsCascadeMenu and IsCompoundMenu all compare the single AdvancedType
                // value, so at most one of them is true at a time.
                return _field.AdvancedType == Enums.AdvancedFieldInfoType.History;
            }
        }
        /// <summary>
        /// 判断是否启用了级联功能
        /// </summary>
        public bool IsCascadeMenu
        {
            get
            {
                return _field.AdvancedType == Enums.AdvancedFieldInfoType.CascadeMenu;
            }
        }
        /// <summary>
        /// 判断是否启用了复合列表功能
        /// </summary>
        public bool IsCompoundMenu
        {
            get
            {
                return _field.AdvancedType == Enums.AdvancedFieldInfoType.CompoundMenu;
            }
        }
        /// <summary>
        /// 获取菜单深度
        /// </summary>
        public int Depth
        {
            get
            {
                // Counts this field and each ancestor reached by looking up ParentField in the
                // dictionary, stopping when the lookup returns null. A field without a dictionary
                // has depth 0.
                if (_dict == null) return 0;
                int depth = 0;
                // Example: C has parent B, B has parent A, and looking up A's ParentField yields
                // null. The loop visits C, B and A and returns 3.
                for (FieldInfo i = this; i != null; i = _dict[i.ParentField])
                    depth++;
                return depth;
            }
        }
        /// <summary>
        /// 外链是是否使用
        /// </summary>
        public bool bOuterLink
        {
            get
            {
                return _field.bOuterLink;
            }
        }
        /// <summary>
        /// 外链字符串
        /// </summary>
        public string strOutLink
        {
            get
            {
                return _field.strOutLink;
            }
        }
        /// <summary>
        /// 判断是否为PhotoType
        /// </summary>
        public bool IsPhotoType
        {
            get
            {
                return this._field.MediaType == Enums.MediaType.Photo;
            }
        }
        /// <summary>
        /// 级联编码值对<父-子>
        /// </summary>
        public List<ValueNode> CascsdeValues
        {
            get
            {
                return this._field.CascsdeValues;
            }
        }
        /// <summary>
        /// 代码菜单--首级枚举列表
        /// </summary>
        public List<ValueNode> MenuListValues
        {
            get
            {
                return this._field.MenuListValues;
            }
        }
        public List<ValueNode> HistoryValues
        {
            get
            {
                return this._field.HistoryValues;
            }
        }
        /// <summary>
        /// 水印设置
        /// </summary>
        public PhotoInfo PhotoInfo
        {
            get
            {
                return this._field.PhotoInfo;
            }
        }
        /// <summary>
        /// 根据值获取该级联值的子集
        /// </summary>
        /// <param name="parentValue"></param>
        /// <returns></returns>
        public IEnumerable<IConvertible> GetValues(IConvertible parentValue)
        {
            return this._field.GetValues(parentValue);
        }
        public IEnumerable<string> ChildFields
        {
            get
            {
                // Children is created lazily here. The change persists because _field is a field
                // of this class, not a copy.
                if (_field.Children == null)
                {
                    _field.Children = new Collection<FieldInfo>();
                }
                return _field.Children.Select(i => i.Name);
            }
        }
        public bool IsAncestorOf(FieldInfo fi)
        {
            // Both fields must share the same dictionary instance; otherwise the answer is false.
            if (this._dict == null || fi._dict == null || this._dict != fi._dict) return false;

            // Walks up from fi itself, comparing by Name, so a field counts as its own ancestor:
            // a.IsAncestorOf(a) returns true.
            for (FieldInfo t = fi; t != null; t = this._dict[t.ParentField])
            {
                if (t.Name == this.Name) return true;
            }
            return false;
        }
        public bool IsDecendantOf(FieldInfo fi)
        {
            // Swaps the roles, so fi must not be null.
            return fi.IsAncestorOf(this);
        }
        public FieldInfo.Editor BeginEdit()
        {
            // Each call creates a separate editor over a copy of the data. Nothing here changes
            // until that editor's Commit.
            return FieldInfo.Editor.FromInfo(this);
        }
        /// <summary>
        /// Exposes the stored GIS record. Unlike Editor.Create, this returns Bool and Date fields
        /// with their own type rather than converted to Text.
        /// </summary>
        public Garvivex.Gis.FieldInfo InternalData
        {
            get
            {
                return _field.Internal;
            }
        }
        /// <summary>
        /// Called by Editor.Commit. It replaces the whole struct, so every extension setting and
        /// list reference from the editor takes effect at once.
        /// </summary>
        private void Commit(Data data)
        {
            this._field = data;
        }
        /// <summary>
        /// View model for editing one field. It works on its own copy of Data and on an editor of
        /// the dataset dictionary, raises property-change notifications for the UI, and writes back
        /// only through Commit.
        /// </summary>
        public class Editor : ViewModelBase
        {
            /// <summary>
            /// 字段属性信息
            /// </summary>
            private Data _field;
            /// <summary>
            /// Editor of the whole dataset dictionary. Name availability, the newly-added state,
            /// parent lookups and the lists of sibling fields all come from it.
            /// </summary>
            public DatasetPropertyDictionary.Editor DatasetDict { get; set; }
            /// <summary>
            /// Asks DatasetDict, so DatasetDict must be set. Most of the read-only flags below
            /// depend on this value.
            /// </summary>
            public bool IsNewlyAdded
            {
                get
                {
                    return DatasetDict.IsNewlyAdded(this);
                }
            }

            /// <summary>
            /// Copies the struct, then replaces CascsdeValues, MenuListValues and HistoryValues
            /// with new lists holding the same ValueNode objects. Adding or removing entries in the
            /// editor therefore leaves the source lists untouched until Commit. Changes made inside
            /// a shared node, such as AddChildren, are seen by both at once.
            /// </summary>
            public static FieldInfo.Editor FromInfo(FieldInfo fi)
            {
                Data data = fi._field;
                data.CascsdeValues = CopyValues(data.CascsdeValues);
                data.MenuListValues = CopyValues(data.MenuListValues);
                data.HistoryValues = CopyValues(data.HistoryValues);
                return new FieldInfo.Editor
                {
                    _field = data,
                    _fieldInfo = fi,
                    DatasetDict = fi._dict.BeginEdit(false)
                };
            }
            private static List<ValueNode> CopyValues(List<ValueNode> values)
            {
                // A null list stays null; otherwise the new list holds the same node references.
                return values == null ? null : new List<ValueNode>(values);
            }
            /// <summary>
            /// Writes the edited struct into the source FieldInfo and returns that FieldInfo.
            /// _fieldInfo is cleared afterwards, so each editor is meant to commit only once.
            /// </summary>
            public FieldInfo Commit()
            {
                this._fieldInfo.Commit(this._field);
                var result = this._fieldInfo;
                this._fieldInfo = null;
                return result;
            }
            /// <summary>
            /// The FieldInfo this editor was opened from. AddCascadeItemCommand also stores it as
            /// the Field of new cascade nodes.
            /// </summary>
            private FieldInfo _fieldInfo;
            /// <summary>
            /// Reports this editor to the dictionary editor through ChangeField; without a
            /// DatasetDict it does nothing.
            /// </summary>
            public void OnChanged()
            {
                if (DatasetDict != null)
                {
                    DatasetDict.ChangeField(this);
                }
            }
            /// <summary>
            /// Replaces the edited data with fi's struct. The lists are not duplicated as they are
            /// in FromInfo, so later list edits go straight into fi's lists, and _fieldInfo still
            /// points at the editor's source.
            /// </summary>
            public FieldInfo.Editor ChangeTo(FieldInfo fi)
            {
                this._field = fi._field;
                return this;
            }
            /// <summary>
            /// Produces the GIS record to create in the dataset. Bool and Date fields become Text
            /// fields of size 255 that carry the same name, alias, flags and default text. Every
            /// other type returns the edited record as it is.
            /// </summary>
            public Garvivex.Gis.FieldInfo Create()
            {
                if (Type == Garvivex.Gis.FieldType.Bool || Type == Garvivex.Gis.FieldType.Date)
                {
                    return new Garvivex.Gis.FieldInfo
                    {
                        FieldDefaultValue = _field.Internal.FieldDefaultValue,
                        FieldName = _field.Internal.FieldName,
                        ForeignName = _field.Internal.ForeignName,
                        IsRequired = _field.Internal.IsRequired,
                        IsSystem = _field.Internal.IsSystem,
                        Size = 255,
                        Type = Garvivex.Gis.FieldType.Text
                    };
                }
                else
                {
                    return _field.Internal;
                }

            }
            /// <summary>
            /// Uses the same walk as FieldInfo.IsAncestorOf, but over editors found by
            /// DatasetDict.GetFieldAt. Both editors must share one DatasetDict, and an editor
            /// counts as its own ancestor.
            /// </summary>
            public bool IsAncestorOf(Editor editor)
            {
                if (this.DatasetDict == null || editor.DatasetDict == null || editor.DatasetDict != this.DatasetDict) return false;

                for (Editor t = editor; t != null; t = this.DatasetDict.GetFieldAt(t.ParentField))
                {
                    if (t.Name == this.Name) return true;
                }
                return false;
            }


            #region 高级设置属性
            /// <summary>
            /// Prepares the advanced-settings tabs and must run after DatasetDict is set, because
            /// it reads DatasetDict.Fields. It rebuilds the candidate cascade parents, selects the
            /// current ParentField among them, fills the watermark lists, refreshes the tab flags
            /// and clears the code-menu selection.
            /// </summary>
            public void InitAdvance()
            {
                //初始化级联父值
                cascadeParentFiels.Clear();
                // Index 0 is a placeholder editor named "none" with no DatasetDict. The rest of
                // the code treats index 0 as no parent by testing the index for > 0.
                cascadeParentFiels.Add(new FieldInfo.Editor { _field = new Data().Init("none", "none") });
                foreach (Editor field in this.DatasetDict.Fields)
                {

                    // Only fields that already have cascade values can serve as parents.
                    if (field.CascsdeValues.Count > 0)
                    {
                        // Skips this field and every field that has this one as an ancestor, so
                        // choosing a parent cannot form a loop.
                        if ((field.Name != this.Name) && !IsAncestorOf(field))//级联去重
                        {
                            cascadeParentFiels.Add(field);
                        }
                    }
                }
                if (this.ParentField != null && this.ParentField != "")
                {
                    // If several candidates share the name, the last one wins. The backing field
                    // is written directly, so the CascadeParentFieldSelectedIndex setter does not
                    // run and the value index is not reset.
                    for (int i = 0; i < CascadeParentFiels.Count; i++)
                    {
                        if (this.ParentField.Equals(CascadeParentFiels[i].Name))
                        {
                            cascadeParentFieldSelectedIndex = i;
                        }
                    }
                }

                InitPhotoSetting();

                RefreshAllTabs();
                // Clears the first-level selection and the second-level list so that no menu from
                // an earlier state stays on screen.
                this.SelectedFirstMenuItem = null;
                OnPropertyChanged("SelectedFirstMenuItem");
                secondMenuView.Clear();
                OnPropertyChanged("SecondMenuView");
            }
            /// <summary>
            /// Re-raises the flags that enable or select the tabs. The Type setter calls it because
            /// each flag is derived from Type or Name.
            /// </summary>
            void RefreshAllTabs()
            {
                OnPropertyChanged("IsValueRangeEnabled");
                OnPropertyChanged("IsAdvanceEnabled");
                OnPropertyChanged("IsDateFormatSelected");
                OnPropertyChanged("IsDateFormatEnabled");
                OnPropertyChanged("IsPhotoSettingEnable");
                OnPropertyChanged("IsAutoNameEnabled");
            }
            /// <summary>
            /// Name, field type and the required flag can be edited only while the field is newly
            /// added to the dataset. The alias stays editable unless IsSystem is true.
            /// </summary>
            public bool IsNameReadOnly
            {
                get { return !IsNewlyAdded; }
            }
            public bool IsAliasReadOnly
            {
                get { return IsSystem; }
            }
            public bool IsFieldTypeReadOnly
            {
                get { return !IsNewlyAdded; }
            }
            public bool IsSizeReadOnly
            {
                get
                {
                    // Size is editable only for a newly added Text field. For example, a new Int32
                    // field keeps the 4 set by the Type setter.
                    return !IsNewlyAdded || (Type != Garvivex.Gis.FieldType.Text);
                }
            }
            public bool IsDefaultvalueReadOnly
            {
                // Date defaults are fixed text, so they are never editable.
                get { return !IsNewlyAdded || (Type == Garvivex.Gis.FieldType.Date); }
            }
            public bool IsRequiredReadOnly
            {
                get { return !IsNewlyAdded; }
            }
            /// <summary>
            /// Photo fields always allow advanced settings and Bool fields never do. Any other
            /// field is read-only exactly when it is one of the internal preset fields.
            /// </summary>
            public bool IsAdvanceReadOnly
            {
                get
                {
                    if (_field.MediaType == Enums.MediaType.Photo)
                    {
                        return false;
                    }
                    else if (Type == Garvivex.Gis.FieldType.Bool)
                    {
                        return true;
                    }
                    else
                    {
                        return _field.IsInternal;
                    }
                }
            }
            /// <summary>
            /// Auto-numbering applies to Text fields only.
            /// </summary>
            public bool IsAutoNameEnabled
            {
                get
                {
                    if(Type == Garvivex.Gis.FieldType.Text)
                    {
                        return true;
                    }
                    else return false;
                }
            }

            /// <summary>
            /// Each of the three auto-name setters builds a new Naming from the given value and the
            /// other two current parts, so the stored Naming is replaced rather than changed in
            /// place.
            /// </summary>
            public string AutoNamePrefix
            {
                get
                {
                    return AutoNaming.Prefix;
                }
                set
                {
                    AutoNaming = new Naming
                    {
                        Prefix = value,
                        Step = AutoNameStepsize,
                        Suffix = AutoNamePostfix
                    };
                }
            }
            public int AutoNameStepsize
            {
                get
                {
                    return AutoNaming.Step;
                }
                set
                {
                    AutoNaming = new Naming
                    {
                        Prefix = AutoNamePrefix,
                        Step = value,
                        Suffix = AutoNamePostfix
                    };
                }
            }
            public int AutoNamePostfix
            {
                get
                {
                    return AutoNaming.Suffix;
                }
                set
                {
                    AutoNaming = new Naming
                    {
                        Prefix = AutoNamePrefix,
                        Step = AutoNameStepsize,
                        Suffix = value
                    };
                }
            }
            /// <summary>
            /// Index into CascadeParentFiels; 0 is the "none" placeholder.
            /// </summary>
            private int cascadeParentFieldSelectedIndex = 0;
            /// <summary>
            /// Index into cascadeParentValues, the values of the chosen parent field.
            /// </summary>
            private int cascadeParentValueSelectIndex = 0;
            /// <summary>
            /// These collections are created once and refilled in place by the getters and
            /// commands, so bindings keep the same instance.
            /// </summary>
            ObservableCollection<Editor> cascadeParentFiels = new ObservableCollection<Editor>();
            ObservableCollection<ValueNode> cascadeParentValues = new ObservableCollection<ValueNode>();
            ObservableCollection<ValueNode> cascadeValuesView = new ObservableCollection<ValueNode>();
            ObservableCollection<ValueNode> firstMenuView = new ObservableCollection<ValueNode>();
            ObservableCollection<ValueNode> secondMenuView = new ObservableCollection<ValueNode>();

            /// <summary>
            /// 级联的父值
            /// </summary>
            public ObservableCollection<FieldInfo.Editor> CascadeParentFiels
            {
                get
                {
                    return cascadeParentFiels;
                }
            }
            public int CascadeParentFieldSelectedIndex
            {
                get
                {
                    return cascadeParentFieldSelectedIndex;
                }
                set
                {
                    // A value of -1 is ignored, which keeps the previous choice.
                    if (value != -1)
                    {
                        cascadeParentFieldSelectedIndex = value;
                        // After a new parent field is chosen, the parent-value list is announced
                        // again and the value index reset to 0. That setter in turn refreshes
                        // CascadeValuesView.
                        this.OnPropertyChanged("CascadeParentValues");
                        this.CascadeParentValueSelectIndex = 0;
                    }
                }
            }
            /// <summary>
            /// 级联的父值
            /// </summary>
            public ObservableCollection<ValueNode> CascadeParentValues
            {
                get
                {
                    // Rebuilt on every read from the selected parent's cascade values. With the
                    // placeholder at index 0, or an index past the end, the list stays empty.
                    cascadeParentValues.Clear();

                    if (cascadeParentFieldSelectedIndex > 0 && this.CascadeParentFiels.Count > cascadeParentFieldSelectedIndex)
                    {
                        foreach (ValueNode node in CascadeParentFiels[cascadeParentFieldSelectedIndex].CascsdeValues)
                        {
                            cascadeParentValues.Add(node);
                        }
                    }
                    return cascadeParentValues;
                }
            }
            public int CascadeParentValueSelectIndex
            {
                get
                {
                    return cascadeParentValueSelectIndex;
                }
                set
                {
                    if (value != -1)
                    {
                        cascadeParentValueSelectIndex = value;
                        this.OnPropertyChanged("CascadeValuesView");
                    }
                }
            }
            /// <summary>
            /// 级联值
            /// </summary>
            public ObservableCollection<ValueNode> CascadeValuesView
            {
                get
                {
                    // Uses cascadeParentValues as the CascadeParentValues getter last filled it
                    // rather than reading that property again, so it depends on that getter having
                    // run for the current parent field.
                    cascadeValuesView.Clear();
                    // With parent values present, shows this field's values whose parent has the
                    // selected parent value and belongs to the same parent field. Example: with
                    // parent value "A" of field Region selected, only nodes whose Parent is
                    // Region's "A" appear.
                    if (cascadeParentValues.Count > 0 && cascadeParentValueSelectIndex > -1)
                    {
                        foreach (ValueNode node in CascsdeValues)
                        {
                            if (node.Parent.Value.Equals(cascadeParentValues[cascadeParentValueSelectIndex].Value) && node.Parent.Field.Name.Equals(cascadeParentValues[cascadeParentValueSelectIndex].Field.Name))//Enum joint tab 用中文解释枚举列表，出现呈现两个枚举列表的情况，原因目测是中文解释破坏了枚举值。用判断field名称再进行筛选暂时规避问题。附件效果并没有对此修改，因为Parent为NULL的不能呈现
                            {
                                cascadeValuesView.Add(node);
                            }
                        }
                    }
                    // Without any parent values, shows only this field's root values, those with
                    // no Parent.
                    if (cascadeParentValues.Count == 0)
                    {
                        foreach (ValueNode node in CascsdeValues)
                        {
                            if (node.Parent == null)
                            {
                                cascadeValuesView.Add(node);
                            }
                        }
                    }
                    return cascadeValuesView;
                }

            }
            /// <summary>
            /// 首级菜单列表
            /// </summary>
            public ObservableCollection<ValueNode> FirstMenuView
            {
                get
                {
                    // Refilled from MenuListValues on each read, so added or removed items appear
                    // only after a FirstMenuView change notification.
                    firstMenuView.Clear();
                    foreach (ValueNode menu in MenuListValues)
                    {
                        firstMenuView.Add(menu);
                    }
                    return firstMenuView;
                }
            }
            /// <summary>
            /// 选择的首级菜单项
            /// </summary>
            public ObservableCollection<ValueNode> SelectedFirstMenuItem { get; set; }
            /// <summary>
            /// 二级及以下菜单视图
            /// </summary>
            public ObservableCollection<ValueNode> SecondMenuView
            {
                get
                {
                    return secondMenuView;
                }
            }

            /// <summary>
            /// 是否允许设置高级属性,布尔值和日期不允许
            /// </summary>
            public bool IsAdvanceEnabled
            {
                get
                {
                    // The photo field is also excluded from the general tab. Its settings are on
                    // the watermark tab, which IsPhotoSettingEnable turns on.
                    if (Type == Garvivex.Gis.FieldType.Bool || Type == Garvivex.Gis.FieldType.Date)
                    {
                        return false;
                    }
                    else if (IsPhotoSettingEnable)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            public bool IsAdvanceSelected
            {
                get
                {
                    if (IsAdvanceEnabled)
                    {
                        return true;
                    }
                    else return false;
                }
            }

            /// <summary>
            ///是否启用了取值范围功能,只有整数和浮点类型启用
            /// </summary>
            public bool IsValueRangeEnabled
            {
                get
                {
                    // Float and Double count as the floating types here; Int16 and Int64 get no
                    // range.
                    if (Type == Garvivex.Gis.FieldType.Int32 || Type == Garvivex.Gis.FieldType.Float || Type == Garvivex.Gis.FieldType.Double)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// 是否启用了日期格式功能，日期类型启用
            /// </summary>
            public bool IsDateFormatEnabled
            {
                get
                {
                    if (Type == Garvivex.Gis.FieldType.Date)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            /// <summary>
            /// The setter discards writes; the value always follows IsDateFormatEnabled.
            /// IsPhotoSettingSelected below works the same way for the watermark tab.
            /// </summary>
            public bool IsDateFormatSelected
            {
                get
                {
                    return IsDateFormatEnabled;
                }
                set
                {
                }
            }
            /// <summary>
            /// 图片水印设置启用
            /// </summary>
            public bool IsPhotoSettingEnable
            {
                get
                {
                    // The photo field is recognized by its localized name, the same resource
                    // string that MakePhotoField and Reader use.
                    string photoFieldName = GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_photo");
                    if (Name.Equals(photoFieldName))
                    {
                        return true;
                    }
                    else return false;
                }
            }
            public bool IsPhotoSettingSelected
            {
                get
                {
                    return IsPhotoSettingEnable;
                }
                set
                {
                }
            }
            public bool HasMaxValueError { get; set; }
            /// <summary>
            /// 取值范围，最大值
            /// </summary>
            public string MaxValueView
            {
                get
                {
                    // A missing Max reads as null. When the setter has held back partial text such
                    // as "12.", that text is returned once and the flag is cleared, so the box
                    // shows what was typed rather than the stored number.
                    if (ValueRange.Max != null)
                    {
                        if (isShowValueRangeTemp)
                        {
                            isShowValueRangeTemp = false;
                            return ValueRangeTemp;
                        }
                        else
                            return ValueRange.Max.ToString();
                    }
                    return null;
                }
                // The value is checked against MinValueView first, and reading that property also
                // consumes any held-back minimum text. Example: with Min 5, entering 3 shows the
                // min-less-than-max message and stores nothing.
                set
                {

                    /*添加限制*/ if (Convert.ToDouble(value) < Convert.ToDouble(this.MinValueView))
                    {
                        MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("field_advance_min_lessthan_max"));
                        return;
                    }
                    // Integer fields: text ending in a dot, such as "12.", and values outside the
                    // Int32 range are dropped without a message. Otherwise Max and the current Min
                    // are stored as ints.
                    if (Type == Garvivex.Gis.FieldType.Int32)
                    {
                        if (value.LastIndexOf('.') == (value.Length - 1))
                        {
                            return;
                        }
                        if ((Convert.ToDouble(value) > Int32.MaxValue) || (Convert.ToDouble(value) < Int32.MinValue))
                        {
                            return;
                        }
                        int max = (Convert.ToInt32(value));
                        //Min
                        int min = Convert.ToInt32(this.MinValueView);
                        ValueRange = new Range { Max = max, Min = min };

                    }
                    else
                    {
                        // Floating fields: text ending in a dot is held in ValueRangeTemp instead
                        // of being converted, so typing "12." on the way to "12.5" is not turned
                        // back into "12" by the binding.
                        if (value.LastIndexOf('.') == (value.Length - 1))
                        {
                            ValueRangeTemp = value;
                            this.isShowValueRangeTemp = true;
                            return;
                        }
                        double max = Convert.ToDouble(value);
                        //Min
                        double min = Convert.ToDouble(this.MinValueView);
                        // Stores both ends as double, reading Min again from MinValueView.
                        ValueRange = new Range { Max = max, Min = min };
                    }
                }
            }
            public bool HasMinValueError { get; set; }
            /// <summary>
            /// 取值范围，最小值
            /// </summary>
            public string MinValueView
            {
                get
                {
                    // Mirrors MaxValueView: null for a missing Min; otherwise any held-back
                    // minimum text once, then Min.ToString().
                    if (ValueRange.Min != null)
                    {
                        if (isShowMinValueRangeTemp)
                        {
                            isShowMinValueRangeTemp = false;
                            return MinValueRangeTemp;
                        }
                        else
                            return ValueRange.Min.ToString();
                    }
                    return null;
                }
                // Same rules as MaxValueView's setter with the roles swapped. A Min above the
                // current Max is refused with the same message, and reading MaxValueView consumes
                // any held-back maximum text.
                set
                {
                    /*添加限制*/ if (Convert.ToDouble(this.MaxValueView) < Convert.ToDouble(value))
                    {
                        MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("field_advance_min_lessthan_max"));
                        return;
                    }
                    if (Type == Garvivex.Gis.FieldType.Int32)
                    {
                        if (value.LastIndexOf('.') == (value.Length - 1))
                        {
                            return;
                        }
                        if ((Convert.ToDouble(value) > Int32.MaxValue) || (Convert.ToDouble(value) < Int32.MinValue))
                        {
                            return;
                        }
                        int max = Convert.ToInt32(this.MaxValueView);
                        int min = (Convert.ToInt32(value));
                        ValueRange = new Range { Max = max, Min = min };
                    }
                    else
                    {
                        if (value.LastIndexOf('.') == (value.Length - 1))
                        {
                            MinValueRangeTemp = value;
                            this.isShowMinValueRangeTemp = true;
                            return;
                        }
                        double max = Convert.ToDouble(this.MaxValueView);
                        double min = Convert.ToDouble(value);
                        ValueRange = new Range { Max = max, Min = min };
                    }
                }
            }
            /// <summary>
            /// Flags and text for a partly typed number ending in a dot. The next read of the
            /// matching view property clears each flag.
            /// </summary>
            private bool isShowValueRangeTemp = false;
            private string ValueRangeTemp = "";
            private bool isShowMinValueRangeTemp = false;
            private string MinValueRangeTemp = "";
            /// <summary>
            /// Becomes true only through the IsUseValueRange setter; until then the getter derives
            /// its answer from the range.
            /// </summary>
            private bool isUseValueRange = false;
            public bool IsUseValueRange
            {
                get
                {
                    // Without an explicit true, the range counts as used when both Max and Min are
                    // non-null.
                    if (!isUseValueRange)
                    {
                        return (ValueRange.Max != null && ValueRange.Min != null);
                    }
                    else return isUseValueRange;

                }
                set
                {
                    // Turning the range off replaces it with a new Range() before the flag is
                    // stored.
                    if (!value)
                    {
                        ValueRange = new Range();
                    }
                    isUseValueRange = value;
                    OnPropertyChanged("IsUseValueRange");
                }
            }
            private List<string> dataFormatListView = new List<string>();
            /// <summary>
            /// Rebuilt on each read with the three localized format labels. The date-only and
            /// time-only labels are the strings that DefaultValue and Data.DefaultValue compare
            /// DateFormat against.
            /// </summary>
            public List<string> DateFormatListView
            {
                get
                {
                    dataFormatListView.Clear();
                    dataFormatListView.Add(ResourceUtils.GetResourceString("field_advance_date_format_date"));
                    dataFormatListView.Add(ResourceUtils.GetResourceString("field_advance_date_format_time"));
                    dataFormatListView.Add(ResourceUtils.GetResourceString("field_advance_date_format_datetime"));
                    return dataFormatListView;

                }
            }
            /// <summary>
            /// Text of the input dialog used by the add commands.
            /// </summary>
            public string InputText { get; set; }
            public bool HasError { get; set; }
            /// <summary>
            /// Set by InputDialogEnsureCommand and cleared by InputDialogCancleCommand. The add
            /// commands act only while it is true and InputText is not null.
            /// </summary>
            bool isInputEnsure = false;
            /// <summary>
            /// Resets InputText to null before an add command checks it.
            /// </summary>
            void ShowInputView()
            {
                InputText = null;
            }
            ICommand addCascadeItemCommand;
            public ICommand AddCascadeItemCommand
            {
                get
                {
                    // Like every command below, this one is created on first read and then reused.
                    // Its body logs any exception instead of letting it escape.
                    return addCascadeItemCommand
                        ?? (addCascadeItemCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    ShowInputView();
                                    if (InputText != null && isInputEnsure)
                                    {
                                        // The parent field name comes from the selected candidate.
                                        // Index 0, the placeholder, means no parent and is stored
                                        // as an empty string.
                                        string parentField = "";
                                        if(cascadeParentFiels.Count > 0 && cascadeParentFieldSelectedIndex > 0)
                                        {
                                            parentField = this.cascadeParentFiels[this.cascadeParentFieldSelectedIndex].Name;
                                        }
                                        else
                                        {
                                            parentField = "";
                                        }
                                        // Choosing a different parent field discards all of this
                                        // field's cascade values, since their Parent links refer
                                        // to the old parent's values, and then adopts the new
                                        // ParentField.
                                        if (!parentField.Equals(this.ParentField))
                                        {
                                            CascsdeValues.Clear();
                                            this.ParentField = parentField;
                                        }
                                        // Duplicates are checked only against the values now
                                        // shown, those under the selected parent value, so the
                                        // same text may appear under different parent values.
                                        foreach (var value in CascadeValuesView)
                                        {
                                            if (value.Value.Equals(InputText))
                                            {
                                                MessageBoxUtils.ShowFailure(GARVIVEX.Common.ResourceUtils.GetResourceString("MessageBox_MenuItemExist"));
                                                return;
                                            }
                                        }
                                        ValueNode node = new ValueNode();
                                        // The node's Field is the source FieldInfo, not this
                                        // editor.
                                        node.Field = this._fieldInfo;
                                        node.Value = InputText;
                                        // Places the node under the selected parent value, or
                                        // leaves it a root value when the parent field offers no
                                        // values.
                                        if (cascadeParentValues.Count > 0 && cascadeParentValueSelectIndex > -1)
                                        {
                                            node.Parent = cascadeParentValues[cascadeParentValueSelectIndex];
                                        }
                                        else
                                        {
                                            node.Parent = null;
                                        }
                                        // This changes only the editor's list until Commit.
                                        CascsdeValues.Add(node);
                                        OnPropertyChanged("CascadeValuesView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error(ex.Message);
                                }
                            }
                        });
                }
            }

            ICommand deleteCascadeItemCommand;
            /// <summary>
            /// 删除级联菜单值
            /// </summary>
            public ICommand DeleteCascadeItemCommand
            {
                get
                {
                    // Enabled only with a non-null command parameter, which is expected to be the
                    // ValueNode to delete.
                    return deleteCascadeItemCommand
                        ?? (deleteCascadeItemCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => x != null,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    ValueNode valueNode = x as ValueNode;
                                    if (valueNode != null)
                                    {
                                        // A value that still has children is kept, and a tip is
                                        // shown instead. SetParents attaches values of child
                                        // fields to their parent value this way.
                                        if (valueNode.Children.Count() > 0)
                                        {
                                            MessageBoxUtils.ShowInfo(ResourceUtils.GetResourceString("field_delete_cascadeitem_tip"));
                                        }
                                        else
                                        {
                                            CascsdeValues.Remove(valueNode);
                                            this.OnPropertyChanged("CascadeValuesView");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("DeleteCascadeItemCommand:" + ex.Message);
                                }
                            }

                        });
                }
            }

            ICommand addFirstMenuCommand;
            /// <summary>
            /// 代码菜单--增加首级菜单
            /// </summary>
            public ICommand AddFirstMenuCommand
            {
                get
                {
                    return addFirstMenuCommand
                        ?? (addFirstMenuCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    ShowInputView();
                                    if (InputText != null && isInputEnsure)
                                    {
                                        // Duplicates are checked across all first-level items.
                                        foreach (var value in MenuListValues)
                                        {
                                            if (value.Value.Equals(InputText))
                                            {
                                                MessageBoxUtils.ShowFailure(ResourceUtils.GetResourceString("MessageBox_MenuItemExist"));
                                                return;
                                            }
                                        }
                                        // First-level items carry only a Value; no Field or Parent
                                        // is set.
                                        ValueNode node = new ValueNode();
                                        node.Value = InputText;
                                        MenuListValues.Add(node);
                                        OnPropertyChanged("FirstMenuView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("AddFirstMenuCommand" + ex.Message);

                                }
                            }
                        });
                }
            }

            ICommand deleteFirstMenuCommand;
            /// <summary>
            /// 代码菜单--删除首级目录
            /// </summary>
            public ICommand DeleteFirstMenuCommand
            {
                get
                {
                    return deleteFirstMenuCommand
                        ?? (deleteFirstMenuCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => x != null,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    ValueNode firstMenuItem = x as ValueNode;
                                    if (firstMenuItem != null)
                                    {
                                        // The second-level list is cleared as well, because it may
                                        // be showing the removed item's children.
                                        MenuListValues.Remove(firstMenuItem);
                                        OnPropertyChanged("FirstMenuView");
                                        secondMenuView.Clear();
                                        OnPropertyChanged("SecondMenuView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("DeleteFirstMenuCommand:" + ex.Message);
                                }

                            }
                        });
                }
            }

            ICommand firstMenuSelectionChangedCommand;
            /// <summary>
            /// 代码菜单--首级菜单切换
            /// </summary>
            public ICommand FirstMenuSelectionChangedCommand
            {
                get
                {
                    return firstMenuSelectionChangedCommand
                        ?? (firstMenuSelectionChangedCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {

                                try
                                {
                                    ValueNode firstMenuItem = x as ValueNode;
                                    if (firstMenuItem != null)
                                    {
                                        // Shows the direct children of the chosen first-level
                                        // item. A parameter that is not a ValueNode leaves the
                                        // list unchanged.
                                        secondMenuView.Clear();
                                        foreach (var childMenu in firstMenuItem.Children)
                                        {
                                            secondMenuView.Add(childMenu);
                                        }
                                        OnPropertyChanged("SecondMenuView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("FirstMenuSelectionChangedCommand:" + ex.Message);
                                }

                            }
                        });
                }
            }

            ICommand addSecondMenuCommand;
            /// <summary>
            /// 代码菜单--添加级联菜单
            /// </summary>
            public ICommand AddSecondMenuCommand
            {
                get
                {
                    return addSecondMenuCommand
                        ?? (addSecondMenuCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => x != null,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    // The parameter is the first-level item that receives the new
                                    // entry.
                                    ValueNode childItem = x as ValueNode;
                                    ShowInputView();
                                    if (InputText != null && isInputEnsure)
                                    {
                                        if (childItem != null)
                                        {
                                            // Duplicates are checked against the second-level list
                                            // now shown, which holds the children of the selected
                                            // first-level item.
                                            foreach (var v in secondMenuView)
                                            {
                                                if (v.Value.Equals(InputText))
                                                {
                                                    MessageBoxUtils.ShowFailure(ResourceUtils.GetResourceString("MessageBox_MenuItemExist"));
                                                    return;
                                                }

                                            }
                                            ValueNode node = new ValueNode();
                                            node.Value = InputText;

                                            childItem.AddChildren(node);
                                        }
                                        // Refills the list from the item's children so the new
                                        // entry appears.
                                        secondMenuView.Clear();
                                        foreach (var childMenu in childItem.Children)
                                        {
                                            secondMenuView.Add(childMenu);
                                        }
                                        OnPropertyChanged("SecondMenuView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("AddSecondMenuCommand:" + ex.Message);
                                }

                            }
                        });
                }
            }

            ICommand deleteSecondMenuCommand;
            /// <summary>
            /// 代码菜单--删除级联菜单
            /// </summary>
            public ICommand DeleteSecondMenuCommand
            {
                get
                {
                    return deleteSecondMenuCommand
                        ?? (deleteSecondMenuCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => x != null,
                            ExecuteDelegate = x =>
                            {
                                try
                                {
                                    ValueNode valueNode = x as ValueNode;
                                    if (valueNode != null)
                                    {
                                        // The view does not record which first-level item owns the
                                        // removed node, so RemoveChildren is called on every one
                                        // of them.
                                        foreach (var node in MenuListValues)
                                        {
                                            node.RemoveChildren(valueNode);
                                        }
                                        secondMenuView.Remove(valueNode);
                                        OnPropertyChanged("SecondMenuView");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("DeleteSecondMenuCommand:" + ex.Message);
                                }

                            }
                        });
                }
            }

            ICommand dateFormatSelectionChangedCommand;
            public ICommand DateFormatSelectionChangedCommand
            {
                get
                {
                    return dateFormatSelectionChangedCommand
                        ?? (dateFormatSelectionChangedCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {
                                string selectDateFormat = x as string;
                                // Setting DateFormat also re-initializes the default value. A
                                // non-string parameter becomes null, and the DateFormat getter
                                // then substitutes its built-in pattern on the next read.
                                this.DateFormat = selectDateFormat;

                            }
                        });
                }
            }
            ICommand inputDialogEnsureCommand;
            public ICommand InputDialogEnsureCommand
            {
                get
                {
                    // Disabled while HasError is true. On confirm it marks the input as accepted
                    // and closes the RadWindow passed as the parameter; any other parameter does
                    // nothing.
                    return inputDialogEnsureCommand
                        ?? (inputDialogEnsureCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => !HasError,
                            ExecuteDelegate = x =>
                            {
                                RadWindow radWindow = x as RadWindow;
                                if (radWindow != null)
                                {
                                    isInputEnsure = true;
                                    radWindow.Close();
                                }
                            }
                        });
                }
            }
            ICommand inputDialogCancleCommand;
            public ICommand InputDialogCancleCommand
            {
                get
                {
                    return inputDialogCancleCommand
                        ?? (inputDialogCancleCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {
                                RadWindow radWindow = x as RadWindow;
                                if (radWindow != null)
                                {
                                    // Cancel clears both the text and the accepted flag so no add
                                    // command acts on them.
                                    InputText = null;
                                    isInputEnsure = false;
                                    radWindow.Close();
                                }
                            }
                        });
                }
            }

            #endregion

            #region 字段通用属性

            /// <summary>
            /// 字段名称
            /// </summary>
            public string Name
            {
                get
                {
                    return _field.Internal.FieldName;
                }
                set
                {
                    // Renaming works only with a DatasetDict; without one the assignment is
                    // ignored.
                    if (DatasetDict != null)
                    {
                        if (CanChangeName(value))
                        {
                            // A name that fits the pattern is still refused when
                            // DatasetVector.IsKeyWord reports it as a keyword.
                            if (Garvivex.Gis.DatasetVector.IsKeyWord(value))
                            {
                                MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("MessageBox_FieldNameKeyWordError"));
                            }
                            else
                            {
                                // Stores the name returned by DatasetDict.GetAvaliableName, which
                                // can differ from what was typed.
                                _field.Internal.FieldName = DatasetDict.GetAvaliableName(value);
                            }
                        }
                        else
                        {
                            MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("MessageBox_FieldNameError"));
                        }
                    }


                }
            }
            /// <summary>
            /// 设置字段名称
            /// </summary>
            /// <param name="fn"></param>
            /// <returns></returns>
            public bool SetName(string fn)
            {
                // Checks only the pattern and length. It does no keyword check, no DatasetDict
                // lookup and shows no message; the result tells the caller whether the name was
                // stored.
                var allowedName = CanChangeName(fn);
                if (allowedName)
                {
                    _field.Internal.FieldName = fn;
                }
                return allowedName;
            }
            /// <summary>
            /// 字段别名
            /// </summary>
            public string Alias
            {
                get
                {
                    return _field.Internal.ForeignName;
                }
                set
                {
                    // An invalid alias leaves the old alias in place and shows a message.
                    if (CanChangeAlias(value))
                    {
                        _field.Internal.ForeignName = value;
                    }
                    else
                    {
                        MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("MessageBox_FieldAliasError"));
                    }
                }
            }

            /// <summary>
            /// 是否不能为空
            /// </summary>
            public bool IsRequired
            {
                get
                {
                    return _field.Internal.IsRequired;
                }
                set
                {
                    _field.Internal.IsRequired = value;
                    // Making the field required while it has no default fills one in by type. The
                    // flag is stored first because InitDefaultValue reads it.
                    if (value && this.DefaultValue == null) InitDefaultValue();
                }
            }
            /// <summary>
            /// 是否是系统字段
            /// </summary>
            public bool IsSystem
            {
                get
                {
                    // Media fields never count as system fields, even when Reader marked them
                    // internal, so the photo field, for example, keeps an editable alias.
                    return (_field.Internal.IsSystem || _field.IsInternal) && !IsMedia;
                }
            }
            /// <summary>
            /// 是否是媒体类型字段
            /// </summary>
            public bool IsMedia
            {
                get
                {
                    return (_field.MediaType != Enums.MediaType.None);
                }
            }
            /// <summary>
            /// 字段属性信息类型
            /// </summary>
            public Garvivex.Gis.FieldType Type
            {
                get
                {
                    return _field.Internal.Type;
                }
                set
                {
                    // Stores the type, then for each handled type resets the default value and
                    // size; Int32, Float and Double also get a 0..0 range. Types without a case
                    // keep their size, range and default.
                    _field.Internal.Type = value;
                    switch (value)
                    {
                        case Garvivex.Gis.FieldType.Text:
                            {
                                this.InitDefaultValue();
                                Size = 255;
                            }
                            break;
                        case Garvivex.Gis.FieldType.Int32:
                            {
                                this.InitDefaultValue();
                                this.ValueRange = new Range { Max = 0, Min = 0 };
                                Size = 4;
                            }
                            break;
                        case Garvivex.Gis.FieldType.Float:
                            {
                                this.InitDefaultValue();
                                this.ValueRange = new Range { Max = 0f, Min = 0f };
                                Size = 8;
                            }
                            break;
                        case Garvivex.Gis.FieldType.Double:
                            {
                                this.InitDefaultValue();
                                this.ValueRange = new Range { Max = 0d, Min = 0d };
                                Size = 8;
                            }
                            break;
                        case Garvivex.Gis.FieldType.Bool:
                            {
                                Size = 2;
                                this.InitDefaultValue();
                            }
                            break;
                        case Garvivex.Gis.FieldType.Date:
                            Size = 8;
                            // DateFormat is announced again because the date format settings apply
                            // to this type.
                            OnPropertyChanged("DateFormat");
                            this.InitDefaultValue();
                            break;
                    }
                    RefreshAllTabs();
                }
            }
            List<string> types = new List<string>();
            public List<string> FieldTypes
            {
                get
                {
                    // Built once, on the first read, from five localized type labels.
                    if (types.Count == 0)
                    {
                        types.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("field_type_int"));
                        types.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("field_type_float"));
                        types.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("field_type_text"));
                        types.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("field_type_bool"));
                        types.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("field_type_date"));
                    }
                    return types;
                }
            }

            /// <summary>
            /// 字段属性信息类型选择
            /// </summary>
            public Garvivex.Gis.FieldType SelectedType
            {
                get
                {
                    return Type;
                }
                set
                {
                    // AdvancedType's setter raises its own notification only when the value
                    // changes. IsAdvanceSelected is raised here because the new type can enable or
                    // disable the advanced tab.
                    this.Type = value;
                    //改变字段类型时清除高级功能
                    AdvancedType = Enums.AdvancedFieldInfoType.None;
                    OnPropertyChanged("IsAdvanceSelected");
                }
            }
            /// <summary>
            /// 字段长度
            /// </summary>
            public int Size
            {
                get
                {
                    return _field.Internal.Size;
                }
                set
                {
                    _field.Internal.Size = value;
                    OnPropertyChanged("Size");
                }
            }
            /// <summary>
            /// 默认值
            /// </summary>
            public IConvertible DefaultValue
            {
                get
                {
                    try
                    {
                        // Null passes through. Reading _field.DefaultValue parses the stored text
                        // again, so each branch below works on a freshly converted value.
                        if (_field.DefaultValue == null) return _field.DefaultValue;
                        if (Type == Garvivex.Gis.FieldType.Bool)
                        {
                            // Bool defaults are shown as the localized yes or no label. If the
                            // parsed value is not a bool, the cast throws and the catch returns
                            // the raw value.
                            if ((bool)_field.DefaultValue) return GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes");
                            else return GARVIVEX.Common.ResourceUtils.GetResourceString("field_no");
                        }
                        else if (Type == Garvivex.Gis.FieldType.Date)
                        {
                            // Date defaults display a fixed sample moment formatted by DateFormat.
                            // The date-only label uses the short date pattern "d", the time-only
                            // label the long time pattern "T", and anything else the full default
                            // ToString, all in the current culture.
                            DateTime time = new DateTime(2015, 1, 1, 12, 0, 0);
                            if (DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_date"))) { return time.ToString("d"); }
                            else if (DateFormat.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_advance_date_format_time")))
                            { return time.ToString("T"); }
                            else
                            {

                                return time.ToString();
                            }

                        }
                        else
                        {
                            return _field.DefaultValue;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppBase.Log.Error(ex.Message);
                        return _field.DefaultValue;
                    }
                }
                set
                {
                    // Converts by Type and writes through Data.DefaultValue into the record's
                    // default text. Any failure is logged and shown as a default-value error, and
                    // the old value stays.
                    try
                    {
                        if (value == null)
                        {
                            // Null clears the default. Data.DefaultValue stores an empty string,
                            // which reads back as null.
                            _field.DefaultValue = null;
                        }
                        else
                            switch (Type)
                            {
                                case Garvivex.Gis.FieldType.Text:
                                    // Text, Int32, Float and Double defaults longer than 50
                                    // characters are refused by throwing into the catch below.
                                    if (Convert.ToString(value).Length > 50)
                                    {
                                        throw new Exception();
                                    }
                                    _field.DefaultValue = Convert.ToString(value);
                                    break;
                                case Garvivex.Gis.FieldType.Int32:
                                    if (Convert.ToString(value).Length > 50)
                                    {
                                        throw new Exception();
                                    }
                                    // Example: "42" becomes 42 and is stored as the text "42",
                                    // while "4x" makes Convert.ToInt32 throw and shows the error.
                                    _field.DefaultValue = Convert.ToInt32(value);
                                    break;
                                case Garvivex.Gis.FieldType.Float:
                                case Garvivex.Gis.FieldType.Double:
                                    if (Convert.ToString(value).Length > 50)
                                    {
                                        throw new Exception();
                                    }
                                    // Float fields are converted to double as well.
                                    _field.DefaultValue = Convert.ToDouble(value);
                                    break;
                                case Garvivex.Gis.FieldType.Bool:
                                    // True only when the value equals the localized yes label; any
                                    // other value, including the no label, gives false.
                                    _field.DefaultValue = value.Equals(GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes"));
                                    break;
                                case Garvivex.Gis.FieldType.Date:
                                    // The given value is ignored. A fixed DateTime is passed on,
                                    // and Data.DefaultValue then stores fixed text chosen by
                                    // DateFormat.
                                    DateTime time = new DateTime(2015, 1, 1, 12, 0, 0);
                                    _field.DefaultValue = time;
                                    break;
                            }
                    }
                    catch (Exception ex)
                    {
                        AppBase.Log.Error(ex.Message);
                        MessageBoxUtils.ShowException(ResourceUtils.GetResourceString("MessageBox_FieldDefaultError"));
                    }

                }
            }
            /// <summary>
            /// 初始化默认值
            /// </summary>
            void InitDefaultValue()
            {
                // Sets a type-appropriate default through DefaultValue, so all of the setter's
                // checks apply. Optional Text and numeric fields get null, and required ones get a
                // concrete value.
                switch (Type)
                {
                    case Garvivex.Gis.FieldType.Text:
                        {
                            if (IsRequired)
                            {
                                // Required text fields default to "0".
                                this.DefaultValue = "0";
                            }
                            else
                            {
                                this.DefaultValue = null;
                            }
                        }
                        break;
                    case Garvivex.Gis.FieldType.Int32:
                        {
                            if (IsRequired)
                            {
                                int max = 0, min = 0;
                                if (this.ValueRange.Max != null)
                                {
                                    max = Convert.ToInt32(ValueRange.Max);
                                }
                                if (this.ValueRange.Min != null)
                                {
                                    min = Convert.ToInt32(ValueRange.Min);
                                }
                                // Takes the midpoint of the range with integer division, with a
                                // missing end counted as 0. Example: Max 10 and Min 3 give 13 / 2
                                // = 6.
                                this.DefaultValue = (max + min) / 2;
                            }
                            else
                            {
                                this.DefaultValue = null;
                            }
                        }
                        break;
                    case Garvivex.Gis.FieldType.Float:
                        {
                            if (IsRequired)
                            {
                                double max = 0, min = 0;
                                if (this.ValueRange.Max != null)
                                {
                                    // Float bounds are read through Convert.ToSingle before being
                                    // averaged as double.
                                    max = Convert.ToSingle(ValueRange.Max);
                                }
                                if (this.ValueRange.Min != null)
                                {
                                    min = Convert.ToSingle(ValueRange.Min);
                                }
                                this.DefaultValue = (max + min) / 2;
                            }
                            else
                            {
                                this.DefaultValue = null;
                            }
                        }
                        break;
                    case Garvivex.Gis.FieldType.Double:
                        {
                            if (IsRequired)
                            {
                                double max = 0, min = 0;
                                if (this.ValueRange.Max != null)
                                {
                                    max = Convert.ToDouble(ValueRange.Max);
                                }
                                if (this.ValueRange.Min != null)
                                {
                                    min = Convert.ToDouble(ValueRange.Min);
                                }
                                this.DefaultValue = (max + min) / 2;
                            }
                            else
                            {
                                this.DefaultValue = null;
                            }
                        }
                        break;
                    case Garvivex.Gis.FieldType.Bool:
                        {
                            // Bool fields always default to yes, whether required or not.
                            this.DefaultValue = GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes");

                        }
                        break;
                    case Garvivex.Gis.FieldType.Date:
                        {
                            // Date fields always receive a default. The DefaultValue setter
                            // ignores this text and uses its fixed date instead.
                            this.DefaultValue = "2015/01/01";
                        }

                        break;
                }
                this.OnPropertyChanged("DefaultValue");
            }
            List<string> defaultBoolComboBoxList;
            public List<string> DefaultBoolComboBoxList
            {
                get
                {
                    // The list is cached on the first read, so later reads return the labels
                    // resolved at that time.
                    string yes = GARVIVEX.Common.ResourceUtils.GetResourceString("field_yes");
                    string no = GARVIVEX.Common.ResourceUtils.GetResourceString("field_no");
                    return defaultBoolComboBoxList ??
                        (defaultBoolComboBoxList = new List<string>() { yes, no });
                }
            }
            public string SelectedDefaultBool
            {
                get
                {
                    // For Bool fields DefaultValue already returns the yes or no label, so it is
                    // shown directly. Setting goes through DefaultValue, which turns the label
                    // back into a bool.
                    if (DefaultValue != null)
                    {
                        return DefaultValue.ToString();
                    }
                    return null;
                }
                set
                {
                    DefaultValue = value;
                }
            }
            /// <summary>
            /// 字段描述信息
            /// </summary>
            public string Description
            {
                get
                {
                    return _field.Description;
                }
                set
                {
                    _field.Description = value;
                }
            }
            /// <summary>
            /// 是否显示别名
            /// </summary>
            public bool ShowAlias
            {
                get
                {
                    return _field.ShowAlias;
                }
                set
                {
                    _field.ShowAlias = value;
                }
            }
            /// <summary>
            /// 时间格式
            /// </summary>
            public string DateFormat
            {
                get
                {
                    // A missing format is replaced by the "yyyy/MM/dd" pattern and stored, so
                    // reading this property can change the data.
                    if (_field.DateFormat == "" || _field.DateFormat == null)
                    {
                        _field.DateFormat = "yyyy/MM/dd";
                    }
                    return _field.DateFormat;
                }
                set
                {
                    _field.DateFormat = value;
                    // Changing the format re-initializes the default so Date defaults follow the
                    // new format.
                    this.InitDefaultValue();
                }
            }
            /// <summary>
            /// 字段位置
            /// </summary>
            internal int Location
            {
                get
                {
                    return _field.Location;
                }
                set
                {
                    _field.Location = value;
                }
            }
            /// <summary>
            /// 取值范围
            /// </summary>
            public Range ValueRange
            {
                get
                {
                    return _field.ValueRange;
                }
                set
                {
                    _field.ValueRange = value;
                }
            }
            /// <summary>
            /// 自定义小数位数
            /// </summary>
            public int? RealPrecision
            {
                get
                {
                    return _field.RealPrecision;
                }
                set
                {
                    _field.RealPrecision = value;
                }
            }

            /// <summary>
            /// 自动编号
            /// </summary>
            public Naming AutoNaming
            {
                get
                {
                    return _field.AutoNaming;
                }
                set
                {
                    _field.AutoNaming = value;
                }
            }
            /// <summary>
            /// 父字段
            /// </summary>
            public string ParentField
            {
                get
                {
                    return _field.ParentField;
                }
                set
                {
                    _field.ParentField = value;
                }
            }
            /// <summary>
            /// 字段的高级属性类型，控制显示的控件
            /// </summary>
            public Enums.AdvancedFieldInfoType AdvancedType
            {
                get
                {
                    return _field.AdvancedType;
                }
                set
                {
                    // Notifies only on a real change.
                    if (_field.AdvancedType != value)
                    {
                        _field.AdvancedType = value;
                        OnPropertyChanged("AdvancedType");
                    }
                }
            }
            /// <summary>
            /// 判断是否为PhotoType
            /// </summary>
            public bool IsPhotoType
            {
                get
                {
                    return this._field.MediaType == Enums.MediaType.Photo;
                }
            }
            /// <summary>
            /// 级联编码值对<父-子>
            /// </summary>
            public List<ValueNode> CascsdeValues
            {
                get
                {
                    return this._field.CascsdeValues;
                }
                set
                {
                    _field.CascsdeValues = value;
                }
            }
            /// <summary>
            /// 代码菜单--首级枚举列表
            /// </summary>
            public List<ValueNode> MenuListValues
            {
                get
                {
                    return this._field.MenuListValues;
                }
                set
                {
                    this._field.MenuListValues = value;
                }

            }
            /// <summary>
            /// 历史记录是使用值
            /// </summary>
            public List<ValueNode> HistoryValues
            {
                get
                {
                    return this._field.HistoryValues;
                }
                set
                {
                    this._field.HistoryValues = value;
                }
            }
            /// <summary>
            /// FromInfo does not duplicate this collection, so it is the same object as the
            /// source's. It may be null, since in this file only FieldInfo.ChildFields creates it.
            /// </summary>
            public ICollection<FieldInfo> Children
            {
                get
                {
                    return this._field.Children;
                }
            }
            #endregion

            #region 字段多媒体属性

            /// <summary>
            /// 是否显示水印
            /// </summary>
            public bool IsPrintWatermark
            {
                get
                {
                    return this._field.PhotoInfo.IsPrintWatermark;
                }
                // Writes straight into the PhotoInfo held in the edited data. Of the watermark
                // setters, only this one raises a change notification itself.
                set
                {
                    this._field.PhotoInfo.IsPrintWatermark = value;
                    OnPropertyChanged("IsPrintWatermark");
                }
            }
            /// <summary>
            /// 水印前缀
            /// </summary>
            public string WaterPrefix
            {
                get
                {
                    return this._field.PhotoInfo.PhotoPrefix;
                }
                set
                {
                    this._field.PhotoInfo.PhotoPrefix = value;
                }
            }
            /// <summary>
            /// 水印字段
            /// </summary>
            public string WaterFieldInfo
            {
                get
                {
                    return this._field.PhotoInfo.PhotoFieldName;
                }
                set
                {
                    this._field.PhotoInfo.PhotoFieldName = value;
                }
            }
            /// <summary>
            /// 水印后缀
            /// </summary>
            public string WaterUserDefine
            {
                get
                {
                    return this._field.PhotoInfo.PhotoUserDef;
                }
                set
                {
                    this._field.PhotoInfo.PhotoUserDef = value;
                }
            }
            /// <summary>
            /// 水印位置
            /// </summary>
            public int WaterLocation
            {
                get
                {
                    return this._field.PhotoInfo.PhotoAlign;
                }
                set
                {
                    this._field.PhotoInfo.PhotoAlign = value;
                }
            }
            /// <summary>
            /// 水印字号
            /// </summary>
            public int WaterFontSize
            {
                get
                {
                    return this._field.PhotoInfo.PhotoFontSize;
                }
                set
                {
                    this._field.PhotoInfo.PhotoFontSize = value;
                }
            }
            /// <summary>
            /// 水印字体颜色
            /// </summary>
            private int waterFontColor
            {
                get
                {
                    return this._field.PhotoInfo.PhotoFontColor;
                }
                set
                {
                    this._field.PhotoInfo.PhotoFontColor = value;
                }
            }
            /// <summary>
            /// Converts between the integer colour kept in PhotoInfo and a WPF Color through
            /// ColorUtils.
            /// </summary>
            public Color WaterFontColor
            {
                get
                {
                    return ColorUtils.GetColorFromMC(this.waterFontColor);
                }
                set
                {
                    this.waterFontColor = ColorUtils.GetMCColor(value);
                }
            }
            /// <summary>
            /// 水印--前缀列表
            /// </summary>
            private List<string> waterPrefixList = new List<string>();
            public List<string> WaterPrefixList
            {
                get
                {
                    return waterPrefixList;
                }
            }
            /// <summary>
            /// 水印--字段列表
            /// </summary>
            private List<string> waterFieldInfoList = new List<string>();
            public List<string> WaterFieldInfoList
            {
                get
                {
                    return waterFieldInfoList;
                }
            }
            /// <summary>
            /// 水印--位置列表
            /// </summary>
            private List<string> waterLocationList = new List<string>();
            public List<string> WaterLocationList
            {
                get
                {
                    return waterLocationList;
                }
            }
            /// <summary>
            /// 初始化图片水印设置
            /// </summary>
            private void InitPhotoSetting()
            {
                // The prefix list holds an empty choice followed by the name of each non-media
                // field in the dataset. The field list repeats these and adds the localized
                // coordinate entry. The position list has four localized corners in a fixed order.
                waterPrefixList.Clear();
                waterPrefixList.Add("");
                // Needs DatasetDict to be set, as InitAdvance, which calls this method, does.
                foreach (Editor field in this.DatasetDict.Fields)
                {

                    if (!field.IsMedia)
                    {
                        waterPrefixList.Add(field.Name);
                    }
                }
                waterFieldInfoList.Clear();
                waterFieldInfoList.AddRange(waterPrefixList);
                waterFieldInfoList.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("photo_coordinate"));
                waterLocationList.Clear();
                waterLocationList.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("photo_top_left"));
                waterLocationList.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("photo_bottom_left"));
                waterLocationList.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("photo_top_right"));
                waterLocationList.Add(GARVIVEX.Common.ResourceUtils.GetResourceString("photo_bottom_right"));
                // The lists are refilled in place, so these notifications tell bindings to read
                // them again.
                OnPropertyChanged("WaterPrefixList");
                OnPropertyChanged("WaterFieldInfoList");
                OnPropertyChanged("WaterLocationList");
            }
            ICommand selectedColorChangedCommand;
            public ICommand SelectedColorChangedCommand
            {
                get
                {
                    return selectedColorChangedCommand
                        ?? (selectedColorChangedCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {

                                try
                                {
                                    // The parameter must be the colour picker. The colour is
                                    // stored only when it differs from the current one; it is
                                    // rebuilt from its ARGB parts and then announced.
                                    RadColorPicker colorPicker = x as RadColorPicker;
                                    if (colorPicker != null)
                                    {
                                        var color = colorPicker.SelectedColor;
                                        if (!color.Equals(this.WaterFontColor))
                                        {
                                            this.WaterFontColor = Color.FromArgb(color.A, color.R, color.G, color.B);
                                            OnPropertyChanged("WaterFontColor");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("SelectedColorChangedCommand:" + ex.Message);
                                }

                            }
                        });
                }
            }
            ICommand openEditColorsCommand;
            /// <summary>
            /// 字体颜色拾取
            /// </summary>
            public ICommand OpenEditColorsCommand
            {
                get
                {
                    return openEditColorsCommand
                        ?? (openEditColorsCommand = new SimpleCommand
                        {
                            CanExecuteDelegate = x => true,
                            ExecuteDelegate = x =>
                            {
                                try
                                {

                                }
                                catch (Exception ex)
                                {
                                    AppBase.Log.Error("OpenEditColorsCommand" + ex.Message);
                                }
                            }
                        });
                }
            }
            #endregion
            #region 字段验证逻辑
            /// <summary>
            /// Applies the same filter as FieldInfo.GetValues, to the editor's copy of the data.
            /// </summary>
            public IEnumerable<IConvertible> GetValues(IConvertible parentValue)
            {
                return this._field.GetValues(parentValue);
            }
            bool CanChangeName(string name)
            {
                // The first character must be an ASCII letter or a CJK ideograph in U+4E00 to
                // U+9FA5. Later characters may also be digits, '_' or '-'. The length must be
                // under 40, so at most 39. Example: "Road_1" passes, while "1Road" and "" fail.
                var reg = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z\u4e00-\u9fa5][\-a-zA-Z0-9_\u4e00-\u9fa5]*$");
                return reg.IsMatch(name) && name.Length < 40;
            }
            bool CanChangeAlias(string name)
            {
                // Works like the name check except that the first character may also be a digit,
                // so "2nd" is a valid alias but not a valid name.
                var reg = new System.Text.RegularExpressions.Regex(@"^[a-zA-Z0-9\u4e00-\u9fa5][\-a-zA-Z0-9_\u4e00-\u9fa5]*$");
                return reg.IsMatch(name) && name.Length < 40;
            }
            #endregion

        }
        /// <summary>
        /// Builds FieldInfo objects from the XML description of a dataset's fields.
        /// </summary>
        public class Reader
        {
            /// <summary>
            /// Parses one field element. The new FieldInfo takes its dictionary from the
            /// constructor, but its Data is replaced wholesale by the parsed data at the end.
            /// </summary>
            public static FieldInfo Read(
                XmlNode fieldinfoNode,
                Collection<FieldInfo> allFields,
                DatasetPropertyDictionary dictionary)
            {
                FieldInfo result = new FieldInfo(dictionary);
                // Starts from a default Data and fills strings and lists explicitly, since
                // InitExtension is not used here. PhotoInfo and ValueRange keep the struct's
                // default values unless elements set them.
                Data data = new Data();
                data.CascsdeValues = new List<ValueNode>();
                data.MenuListValues = new List<ValueNode>();
                data.HistoryValues = new List<ValueNode>();
                data.Attribute = "";
                data.Description = "";
                data.DateFormat = "";
                data.ParentField = "";
                data.strOutLink = "";
                data.AutoNaming = new Naming { Prefix = "", Suffix = 0, Step = 0 };
                // The type is read before the loop because MinValue, MaxValue and menu items are
                // converted by type, wherever they appear among the children. The loop therefore
                // skips FiledType.
                XmlNode TypeNode = fieldinfoNode["FiledType"];
                data.Internal.Type = (Garvivex.Gis.FieldType)TypeNode.GetInt();

                // Element names not listed below are ignored.
                foreach (XmlNode node in fieldinfoNode.ChildNodes)
                {
                    switch (node.Name)
                    {
                        //字段基本属性
                        case "FieldName":
                            {
                                data.Internal.FieldName = node.GetString();
                            }
                            break;
                        case "FieldForeignName":
                            {
                                data.Internal.ForeignName = node.GetString();
                            }
                            break;
                        case "FiledType":
                            break;
                        case "FiledSize":
                            {
                                data.Internal.Size = node.GetInt();
                            }
                            break;
                        case "FieldDefaultValue":
                            {
                                data.Internal.FieldDefaultValue = node.GetString();
                            }
                            break;
                        case "FieldAttribute":
                            {
                                data.Attribute = node.GetString();
                            }
                            break;
                        case "FieldDescription":
                            {
                                data.Description = node.GetString();
                            }
                            break;
                        case "IsRequired":
                            {
                                data.Internal.IsRequired = node.GetBoolean();
                            }
                            break;
                        case "IsShowAlias":
                            {
                                data.ShowAlias = node.GetBoolean();
                            }
                            break;
                        case "DateFormat":
                            {
                                data.DateFormat = node.GetString();
                            }
                            break;
                        case "MinValue":
                            {
                                // Range ends are converted to the field's type through
                                // GetComparable.
                                data.ValueRange.Min = node.GetComparable(data.Internal.Type);
                            }
                            break;
                        case "MaxValue":
                            {
                                data.ValueRange.Max = node.GetComparable(data.Internal.Type);
                            }
                            break;
                        case "RealCutLength":
                            {
                                data.RealPrecision = node.GetInt();
                            }
                            break;
                        case "Location":
                            {
                                data.Location = node.GetInt();
                            }
                            break;
                        //字段高级属性
                        case "PropertyDictionaryTpye":
                            {
                                // Only the first child of PropertyDictionaryTpye is examined, and
                                // its children hold the advanced settings. Each element with Used
                                // true sets AdvancedType, so when several are used the last one in
                                // document order wins.
                                foreach (XmlNode tmp in node.ChildNodes[0].ChildNodes)
                                {
                                    switch (tmp.Name)
                                    {
                                        case "AutoNamed":
                                            ReadAutoNameNode(ref data, tmp);
                                            break;
                                        case "MultilevelMenuList":
                                            // Passes result so that cascade nodes can point at the
                                            // FieldInfo being built.
                                            ReadMultilevelMenu(ref data, tmp, result, dictionary);

                                            break;
                                        case "MenuList":

                                            if (tmp.GetAttributeByTag("Used").GetBoolean())
                                            {
                                                data.AdvancedType = Enums.AdvancedFieldInfoType.CompoundMenu;
                                            }
                                            // A new list replaces anything read before, so a later
                                            // MenuList element drops earlier items and any
                                            // second-level entries attached to them.
                                            data.MenuListValues = new List<ValueNode>();
                                            foreach (XmlNode mlv in tmp.ChildNodes)
                                            {
                                                if (mlv.Name == "Item")
                                                {
                                                    ValueNode valueNode = new ValueNode();
                                                    valueNode.Value = mlv.GetConvertible(data.Internal.Type);
                                                    data.MenuListValues.Add(valueNode);
                                                }
                                            }
                                            break;
                                        case "HistoryRecord":
                                            {
                                                if (tmp.GetAttributeByTag("Used").GetBoolean())
                                                {
                                                    data.AdvancedType = Enums.AdvancedFieldInfoType.History;
                                                }
                                                data.HistoryValues = new List<ValueNode>();
                                                foreach (XmlNode listMenu in tmp.ChildNodes)
                                                {
                                                    if (listMenu.Name == "Item")
                                                    {
                                                        ValueNode valueNode = new ValueNode();
                                                        valueNode.Value = listMenu.GetConvertible(data.Internal.Type);
                                                        data.HistoryValues.Add(valueNode);
                                                    }
                                                }
                                            }
                                            break;
                                        case "CascadeMenuList":
                                            // Here Used only sets bComponentList; the items become
                                            // second-level entries of the code menu.
                                            data.bComponentList = tmp.GetAttributeByTag("Used").GetBoolean();
                                            foreach (XmlNode item in tmp.ChildNodes)
                                            {
                                                if (item.Name == "Item")
                                                {
                                                    // An item whose FatherMenu or Menu is missing or not
                                                    // convertible is logged and skipped.
                                                    IConvertible fathermenu = "";
                                                    IConvertible menu = null;
                                                    try
                                                    {
                                                        fathermenu = item["FatherMenu"].GetConvertible(data.Internal.Type);
                                                        menu = item["Menu"].GetConvertible(data.Internal.Type);
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        AppBase.Log.ErrorFormat("Bad Compound menu item : {0}", ex);
                                                        continue;
                                                    }
                                                    // Each new entry is attached under every first-level
                                                    // item whose text equals FatherMenu. This finds only
                                                    // items read so far, so MenuList must come before
                                                    // CascadeMenuList. Example: FatherMenu "A" with Menu
                                                    // "A1" adds "A1" under each first-level "A".
                                                    List<ValueNode> parentFormat = data.MenuListValues.FindAll(
                                                        x => x.Value.ToString() == fathermenu.ToString()
                                                       );
                                                    foreach (ValueNode p in parentFormat)
                                                    {
                                                        var Res = new ValueNode();
                                                        Res.Value = menu;
                                                        p.AddChildren(Res);
                                                    }
                                                }
                                            }
                                            break;
                                        case "IsUsedMaxTaskListNum":
                                            break;
                                        case "IsUsedOutLink":
                                            {
                                                // The link text is the inner text of the element's
                                                // first child, if there is one.
                                                data.bOuterLink = tmp.GetAttributeByTag("Used").GetBoolean();
                                                if (tmp.ChildNodes.Item(0) != null)
                                                {
                                                    data.strOutLink = tmp.ChildNodes.Item(0).InnerText;
                                                }
                                            }
                                            break;
                                        case "IsPhotoType":
                                            ReadPhotoInfo(ref data, tmp);
                                            break;
                                    }

                                }

                            }
                            break;
                    }
                }
                // After parsing, fields named with one of six localized preset names are marked
                // internal and given Location Int32.MaxValue. The photo, voice and video names
                // also set the media type, while the length and area names leave it None. Any
                // other field is explicitly non-internal with no media type.
                string name = data.Internal.FieldName;
                var photostr = GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_photo");
                var voicestr = GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_voice");
                var videostr = GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_video");
                if (name.Equals(photostr) || name.Equals(voicestr) ||
                    name.Equals(ResourceUtils.GetResourceString("field_default_video")) ||
                    name.Equals(ResourceUtils.GetResourceString("field_default_linelength")) ||
                    name.Equals(ResourceUtils.GetResourceString("field_default_polygonlength")) ||
                    name.Equals(ResourceUtils.GetResourceString("field_default_polygonarea")))
                {
                    data.Location = Int32.MaxValue;
                    data.IsInternal = true;
                    if (name == photostr)
                    {
                        data.MediaType = Enums.MediaType.Photo;
                    }
                    else if (name == voicestr)
                    {
                        data.MediaType = Enums.MediaType.Audio;
                    }
                    else if (name == videostr)
                    {
                        data.MediaType = Enums.MediaType.Video;
                    }
                    else
                        data.MediaType = Enums.MediaType.None;
                }
                else
                {
                    data.IsInternal = false;
                    data.MediaType = Enums.MediaType.None;
                }
                result._field = data;
                return result;
            }
            /// <summary>
            /// Reads Prefix, Suffix and Step, using "", 0 and 0 for missing elements, and replaces
            /// the Naming as a whole.
            /// </summary>
            static void ReadAutoNameNode(ref Data data, XmlNode advanceField)
            {
                if (advanceField.GetAttributeByTag("Used").GetBoolean())
                {
                    data.AdvancedType = Enums.AdvancedFieldInfoType.AutoNaming;
                }
                string Prefix = "";
                int Suffix = 0; int Step = 0;
                foreach (XmlNode node in advanceField.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "Prefix":
                            {
                                Prefix = node.GetString();
                            }
                            break;
                        case "Suffix":
                            {
                                Suffix = node.GetInt();

                            }
                            break;
                        case "Step":
                            {
                                Step = node.GetInt();
                            }
                            break;
                    }
                }
                data.AutoNaming = new Naming { Prefix = Prefix, Suffix = Suffix, Step = Step };
            }
            /// <summary>
            /// Reads cascade values. ParentField names the parent field, and SetParents resolves
            /// each Item's FatherMenu against that field's values, which must already be reachable
            /// as dictionary[ParentField].
            /// </summary>
            static void ReadMultilevelMenu(ref Data data, XmlNode advanceField, FieldInfo info, DatasetPropertyDictionary dictionary)
            {
                if (advanceField.GetAttributeByTag("Used").GetBoolean())
                {
                    data.AdvancedType = Enums.AdvancedFieldInfoType.CascadeMenu;
                }
                // The value list is filled even when Used is false, so a field can keep stored
                // values without having the cascade feature on.
                data.CascsdeValues = new List<ValueNode>();
                var parentField = advanceField["ParentField"].GetString();
                data.ParentField = parentField;
                foreach (XmlNode item in advanceField.ChildNodes)
                {
                    if (item.Name == "Item")
                    {
                        ValueNode value = new ValueNode();
                        value.Field = info;
                        // SetParents runs before Value is set. When it throws, for instance
                        // because the father value cannot be resolved, the item is logged and
                        // skipped, so unresolved items are dropped.
                        try
                        {
                            SetParents(value, parentField, item["FatherMenu"].GetString(), dictionary);
                            value.Value = item["Menu"].GetConvertible(data.Internal.Type);
                        }
                        catch (Exception ex)
                        {
                            AppBase.Log.ErrorFormat("Bad Multilevel menu item : {0}", ex);
                            continue;
                        }
                        data.CascsdeValues.Add(value);
                    }
                }
            }
            /// <summary>
            /// Starts from the same watermark defaults as InitExtension and overrides each one that
            /// has a child element.
            /// </summary>
            static void ReadPhotoInfo(ref Data data, XmlNode advanceField)
            {
                bool IsPrintWatermark = true;//是否打印水印
                string PhotoPrefix = "", PhotoUserDef = "", PhotoFieldName = "";//水印的前后缀
                int PhotoAlign = 0;//水印位置
                int PhotoFontSize = 20;//水印字号
                int PhotoFontColor = -16777215;//字体颜色
                foreach (XmlNode node in advanceField.ChildNodes)
                {
                    if (node.Name.Equals("IsPrintWatermark"))
                    {
                        IsPrintWatermark = node.GetBoolean();
                    }
                    if (node.Name.Equals("PhotoPrefix"))
                    {
                        PhotoPrefix = node.GetString();
                    }
                    if (node.Name.Equals("PhotoUserDef"))
                    {
                        PhotoUserDef = node.GetString();
                    }
                    if (node.Name.Equals("PhotoFieldName"))
                    {
                        PhotoFieldName = node.GetString();
                    }
                    if (node.Name.Equals("PhotoAlign"))
                    {
                        PhotoAlign = node.GetInt();
                    }
                    if (node.Name.Equals("PhotoFontSize"))
                    {
                        PhotoFontSize = node.GetInt();
                    }
                    if (node.Name.Equals("PhotoFontColor"))
                    {
                        PhotoFontColor = node.GetInt();
                    }
                }
                data.PhotoInfo = new PhotoInfo
                {
                    IsPrintWatermark = IsPrintWatermark,
                    PhotoPrefix = PhotoPrefix,
                    PhotoUserDef = PhotoUserDef,
                    PhotoFieldName = PhotoFieldName,
                    PhotoAlign = PhotoAlign,
                    PhotoFontSize = PhotoFontSize,
                    PhotoFontColor = PhotoFontColor,
                };
            }
            /// <summary>
            /// Links node under its parent value in the parent field. partentValue is an
            /// '@'-separated path ordered from the top ancestor down to the direct parent. With no
            /// parent field name, or a path that parses to a single empty string, the node stays a
            /// root value.
            /// </summary>
            private static void SetParents(ValueNode node, string parentName, string partentValue, DatasetPropertyDictionary dictionary)
            {
                try
                {
                    if (string.IsNullOrEmpty(parentName)) return;
                    List<string> parents = ParseParents(partentValue);
                    ValueNode parentValue = null;
                    // A single name matches a root value of the parent field with that text; if
                    // several match, the last one wins.
                    if (parents.Count == 1 && parents[parents.Count - 1] != "")
                    {
                        FieldInfo fi = dictionary[parentName];
                        if (fi != null)
                        {
                            foreach (var value in fi.CascsdeValues)
                            {
                                if (value.Value.ToString() == parents[0] && value.Parent == null)
                                    parentValue = value;
                            }
                        }
                    }
                    else if (parents.Count > 1)
                    {
                        FieldInfo fi = dictionary[parentName];
                        if (fi != null)
                        {
                            // For a longer path, each candidate value is walked upward while being
                            // compared with the path from its last element to its first. A
                            // candidate whose chain matches every element becomes the parent.
                            // Example: "A@B" matches a value B whose parent is A.
                            foreach (ValueNode pair in fi.CascsdeValues)
                            {
                                ValueNode vn = pair;
                                for (int j = parents.Count - 1; j >= 0; j--)
                                {
                                    if (vn.Value.ToString() == parents[j])
                                        vn = vn.Parent;
                                    else
                                        break;
                                    if (j == 0)
                                        parentValue = pair;
                                }

                            }
                        }
                    }
                    else
                        return;
                    node.Parent = parentValue;
                    parentValue.AddChildren(node);
                }
                catch (Exception ex)
                {
                    // Failures are logged at debug level and rethrown, so ReadMultilevelMenu logs
                    // and skips the item.
                    AppBase.Log.Debug(ex.Message);
                    throw;
                }
            }
            /// <summary>
            /// 解析父值
            /// </summary>
            /// <param name="parent"></param>
            /// <returns></returns>
            static List<string> ParseParents(string parent)
            {
                // Splits on '@' and keeps empty parts: "A@B" gives ["A", "B"], "A" gives ["A"],
                // and "" gives one empty string.
                List<string> parents = new List<string>();
                string[] p = parent.Split('@');
                foreach (string tp in p)
                {
                    parents.Add(tp);
                }
                return parents;
            }
        }

        /// <summary>
        /// Creates preset fields through the private constructor, so names are used exactly as
        /// given instead of passing through GetAvaliableName.
        /// </summary>
        public class FieldsFactory
        {
            /// <summary>
            /// A new Text field of size 255 that, unlike one from the public constructor, is
            /// required.
            /// </summary>
            public static FieldInfo MakeNewFieldData(DatasetPropertyDictionary dic, string name, string alias)
            {
                Data result;
                result = new Data().Init(name, alias);
                result.Internal.IsRequired = true;
                return new FieldInfo(dic, result);
            }
            /// <summary>
            /// Wraps an existing GIS field record and keeps its stored default text.
            /// </summary>
            public static FieldInfo MakeFieldFromInternalData(DatasetPropertyDictionary dic, Garvivex.Gis.FieldInfo fi)
            {
                Data result;
                result = new Data().Init(fi);
                return new FieldInfo(dic, result);
            }
            /// <summary>
            /// Photo, voice and video fields are named by localized resources and get their media
            /// type here. IsInternal stays false, whereas Reader sets it for these names when
            /// reading them back.
            /// </summary>
            public static FieldInfo MakePhotoField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_photo"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_photo"));
                result.MediaType = Enums.MediaType.Photo;
                return new FieldInfo(dic, result);
            }
            public static FieldInfo MakeVoiceField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_voice"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_voice"));
                result.MediaType = Enums.MediaType.Audio;
                return new FieldInfo(dic, result);
            }
            public static FieldInfo MakeVideoField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_video"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_video"));
                result.MediaType = Enums.MediaType.Video;
                return new FieldInfo(dic, result);
            }
            /// <summary>
            /// Name and description fields are plain required Text fields.
            /// </summary>
            public static FieldInfo MakeNameField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_name"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_name"));
                result.Internal.IsRequired = true;
                return new FieldInfo(dic, result);
            }
            public static FieldInfo MakeDescription(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_description"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_description"));
                result.Internal.IsRequired = true;
                return new FieldInfo(dic, result);
            }
            /// <summary>
            /// Length and area fields are internal, required and default to "0"; their media type
            /// stays None.
            /// </summary>
            public static FieldInfo MakeLineLengthField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_linelength"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_linelength"));
                result.Internal.IsRequired = true;
                result.IsInternal = true;
                result.Internal.FieldDefaultValue = "0";
                return new FieldInfo(dic, result);
            }
            public static FieldInfo MakePolygonLengthField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonlength"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonlength"));
                result.Internal.IsRequired = true;
                result.IsInternal = true;
                result.Internal.FieldDefaultValue = "0";
                return new FieldInfo(dic, result);
            }
            public static FieldInfo MakePolygonAreaField(DatasetPropertyDictionary dic)
            {
                Data result;
                result = new Data().Init(GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonarea"), GARVIVEX.Common.ResourceUtils.GetResourceString("field_default_polygonarea"));
                result.Internal.IsRequired = true;
                result.IsInternal = true;
                result.Internal.FieldDefaultValue = "0";
                return new FieldInfo(dic, result);
            }
        }
    }
}
