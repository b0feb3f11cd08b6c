using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class PropertyDictionaryTags
    {
        /// <summary>
        /// 属性库根节点
        /// </summary>
        public const string RootTag = "LandTourTemplateFieldPropDic";
        /// <summary>
        /// 工作空间节点
        /// </summary>
        public const string WorkSpaceTag = "WorkSpace";
        /// <summary>
        /// 数据源节点
        /// </summary>
        public const string DataSourceTag = "DataSource";
        /// <summary>
        /// 数据源名字节点
        /// </summary>
        public const string DataSourceNamaTag = "DataSourceName";
        /// <summary>
        /// 数据集集合节点
        /// </summary>
        public const string DataSetInfosTag = "DatasetInfos";
        /// <summary>
        /// 数据集数量节点
        /// </summary>
        public const string CountTag = "Count";
        /// <summary>
        /// 数据集节点
        /// </summary>
        public const string DataSetTag = "Dataset";
        /// <summary>
        /// 数据集类型节点
        /// </summary>
        public const string DataSetTypeTag = "DatasetType";
        /// <summary>
        /// 数据集名字节点
        /// </summary>
        public const string DataSetNameTag = "DatasetName";
        /// <summary>
        /// 字段集合节点
        /// </summary>
        public const string FieldInfosTag = "FieldInfos";
        /// <summary>
        /// 字段信息节点
        /// </summary>
        public const string FieldInfoTag = "FieldInfo";
        /// <summary>
        /// 字段名字节点
        /// </summary>
        public const string FieldNameTag = "FieldName";
        /// <summary>
        /// 字段外文名字节点
        /// </summary>
        public const string FieldForeignNameTag = "FieldForeignName";
        /// <summary>
        /// 字段类型节点
        /// </summary>
        public const string FieldTypeTag = "FiledType";
        /// <summary>
        /// 字段大小节点
        /// </summary>
        public const string FieldSizeTag = "FiledSize";
        /// <summary>
        /// 字段默认值节点
        /// </summary>
        public const string FieldDefaultValueTag = "FieldDefaultValue";
        /// <summary>
        /// 字段属性节点
        /// </summary>
        public const string FieldAttributeTag = "FieldAttribute";
        /// <summary>
        /// 字段描述节点
        /// </summary>
        public const string FieldDescriptionTag = "FieldDescription";
        /// <summary>
        /// 字段是否为必填项节点
        /// </summary>
        public const string IsRequiredTag = "IsRequired";
        /// <summary>
        /// 字段是否需要显示别名
        /// </summary>
        public const string IsShowAliasTag = "IsShowAlias";
        /// <summary>
        /// 日期格式
        /// </summary>
        public const string DateFormatTag = "DateFormat";
        /// <summary>
        /// 最大值
        /// </summary>
        public const string MaxTag = "MaxValue";
        /// <summary>
        /// 最小值
        /// </summary>
        public const string MinTag = "MinValue";
        /// <summary>
        /// 真实截取的长度
        /// </summary>
        public const string RealCutLengthTag = "RealCutLength";
        /// <summary>
        /// 位置
        /// </summary>
        public const string LocationTag = "Location";
        /// <summary>
        /// 属性字典类型
        /// </summary>
        public const string PropertDictionaryTypeTag = "PropertyDictionaryTpye";
        /// <summary>
        /// 类型
        /// </summary>
        public const string TypeTag = "Type";
        /// <summary>
        /// 属性字典
        /// </summary>
        public const string PropertyDictionaryTag = "PropertyDictionay";
        /// <summary>
        /// 默认值
        /// </summary>
        public const string DefaultValueTag = "DefaultValue";
        /// <summary>
        /// 描述
        /// </summary>
        public const string DescriptionTag = "Description";
        //高级类型属性标签*************************************************************
        /// <summary>
        /// 新增并自动编号
        /// </summary>
        public const string AutoNamedTag = "AutoNamed";
        /// <summary>
        /// 自动编号启用标志
        /// </summary>
        public const string UsedTag = "Used";
        /// <summary>
        /// 编号前缀
        /// </summary>
        public const string PrefixTag = "Prefix";
        /// <summary>
        /// 编号后缀
        /// </summary>
        public const string SuffixTag = "Suffix";
        /// <summary>
        /// 编号步长
        /// </summary>
        public const string StepTag = "Step";
        /// <summary>
        /// 操作员选择
        /// </summary>
        public const string MutiLevelMenuListTag = "MultilevelMenuList";
        /// <summary>
        /// 当前级别
        /// </summary>
        public const string CuurentLevelTag = "CurrentLevel";
        /// <summary>
        /// 父字段
        /// </summary>
        public const string ParentFieldTag = "ParentField";
        /// <summary>
        /// 菜单列表
        /// </summary>
        public const string MenuListTag = "MenuList";
        /// <summary>
        /// 菜单下标
        /// </summary>
        public const string ItemTag = "Item";
        /// <summary>
        /// 历史数据
        /// </summary>
        public const string HistoryListTag = "HistoryRecord";
        /// <summary>
        /// 级联属性
        /// </summary>
        public const string CascadeMenuListTag = "CascadeMenuList";
        /// <summary>
        /// 字段级别
        /// </summary>
        public const string FieldLevelTag = "FieldLevel";
        /// <summary>
        /// 父字段节点
        /// </summary>
        public const string FatherFieldTag = "FatherField";
        /// <summary>
        /// 父菜单
        /// </summary>
        public const string FatherMenuTag = "FatherMenu";
        /// <summary>
        /// 级联菜单内容
        /// </summary>
        public const string MenuTag = "Menu";

        //摄影类型属性标签*************************************************************
        /// <summary>
        /// 是否启用最大上限任务
        /// </summary>
        public const string IsUsedMaxTaskListTag = "IsUsedMaxTaskListNum";
        /// <summary>
        /// 最大任务数
        /// </summary>
        public const string MaxTaskCountTag = "MaxTaskCount";
        /// <summary>
        /// 任务数
        /// </summary>
        public const string TaskCountTag = "TaskCount";
        /// <summary>
        /// 是否启用外链接
        /// </summary>
        public const string IsUsedOutLinkTag = "IsUsedOutLink";
        /// <summary>
        /// 外链内容
        /// </summary>
        public const string OuterLinkTag = "OuterLink";
        /// <summary>
        /// 是否启用拍照设置
        /// </summary>
        public const string IsPhotoTypeTag = "IsPhotoType";
        /// <summary>
        /// 是否启用照片水印
        /// </summary>
        public const string IsPrintWatermark = "IsPrintWatermark";
        /// <summary>
        /// 照片前缀
        /// </summary>
        public const string PhotoPrefixTag = "PhotoPrefix";
        /// <summary>
        /// 是否自定义
        /// </summary>
        public const string PhotoUserDefTag = "PhotoUserDef";
        /// <summary>
        /// 取自字段
        /// </summary>
        public const string PhotoFieldNameTag = "PhotoFieldName";
        /// <summary>
        /// 照片文字对齐
        /// </summary>
        public const string PhotoAlignTag = "PhotoAlign";
        /// <summary>
        /// 照片文字大小
        /// </summary>
        public const string PhotoFontSizeTag = "PhotoFontSize";
        /// <summary>
        /// 照片文字颜色
        /// </summary>
        public const string PhotoFontColorTag = "PhotoFontColor";


        //地图属性
        /// <summary>
        /// 图层信息
        /// </summary>
        public const string LayerInfoTag = "LayerInfo";
        /// <summary>
        /// 图层名字
        /// </summary>
        public const string LayerNameTag = "LayerName";
        /// <summary>
        /// 图层比例尺范围上界
        /// </summary>
        public const string VisibleScaleMinTag = "VisibleScaleMin";
        /// <summary>
        /// 图层比例尺范围下界
        /// </summary>
        public const string VisibleScaleMaxTag = "VisibleScaleMax";
        /// <summary>
        /// 图层是否可见
        /// </summary>
        public const string IsVisibleTag = "IsVisible";
        /// <summary>
        /// 图层是否可编辑
        /// </summary>
        public const string IsEditableTag = "IsEditable";
        /// <summary>
        /// 图层是否可选中
        /// </summary>
        public const string IsSelectableTag = "IsSelectable";
        /// <summary>
        /// 图层是否可捕捉
        /// </summary>
        public const string IsSnapableTag = "IsSnapable";
        /// <summary>
        /// 主题
        /// </summary>
        public const string ThemeLabelTag = "ThemeLabel";

        /// <summary>
        /// 属性值
        /// </summary>
        public const string CaptionTag = "Caption";

        /// <summary>
        /// 主题标签类型节点
        /// </summary>
        public const string ThemeTypeTag = "ThemeType";

        /// <summary>
        /// 主题标签字体名字节点
        /// </summary>
        public const string FontNameTag = "FontName";

        /// <summary>
        /// 主题标签对齐方式节点
        /// </summary>
        public const string TextAlignTag = "TextAlign";

        /// <summary>
        /// 主题标签颜色节点
        /// </summary>
        public const string FontColorTag = "FontColor";

        /// <summary>
        /// 主题标签偏移量节点
        /// </summary>
        public const string OffsetTag = "Offset";

        /// <summary>
        /// 主题标签字体高度节点
        /// </summary>
        public const string FontHeightTag = "FontHeight";

        /// <summary>
        /// 主题标签字体宽度节点
        /// </summary>
        public const string FontWidthTag = "FontWidth";

        /// <summary>
        /// 是否固定大小
        /// </summary>
        public const string FixedSizeTag = "FixedSize";

        /// <summary>
        /// 用户固定大小
        /// </summary>
        public const string IsFixedTag = "IsFixed";

        public const string IsFlowTag = "IsFlow";
        public const string IsBOLDTag = "IsBOLD";
        public const string IsItalicTag = "IsItalic";
        public const string IsUnderlineTag = "IsUnderline";
        public const string IsStrokeTag = "IsStroke";
        public const string IsOutlineTag = "IsOutline";
    }
}
