/*
 * Defines the application's shared enumerations, a Bluetooth test result struct and its event
 * delegate types. Several enums carry Description attributes with a display label per member, plus
 * an EnumConverter type converter. Some enums rely on implicit numbering in declaration order,
 * while others pin explicit values, so member order and values matter wherever numbers are stored
 * or compared.
 */
using System;
using System.ComponentModel;
using GNSSBase.BaseCls;

namespace BriveLio
{
    #region Enumerate

    #region FileType
    /// <summary>
    /// 数据文件类型
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum FileType
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, RINEXFILE 0 through RTCM3FILE
        /// 6, so inserting a member in the middle shifts every later value.
        /// </summary>
        [Description("RINEX")]
        RINEXFILE,
        [Description("Northwind HCN")]
        HCNFILE,
        [Description("Trimble BD9")]
        BD9FILE,
        [Description("Novatel OEM")]
        NOVFILE,
        [Description("Hemisphere")]
        HEMIFILE,
        [Description("Northwind HRC")]
        HRCFILE,
        [Description("RTCM3")]
        RTCM3FILE
    }
    #endregion

    #region ProcessFor
    /// <summary>
    /// 正在处理数据文件作为的用途
    /// </summary>
    public enum ProcessFor
    {
        /// <summary>
        /// These members take implicit values 0 to 4 in declaration order, and C# allows the
        /// trailing comma after the last one.
        /// </summary>
        QUALITY_CHECKING,
        RECEIVER_SETTING,
        FILES_IMPORTING,
        RINEX_CONVERTING,
        FILES_COMBINING,
    }
    #endregion

    #region SettingsType
    /// <summary>
    /// 属性页类型
    /// </summary>
    public enum SettingsType
    {
        /// <summary>
        /// Implicit values run 0 to 3, so QUALITY_CHECK_SETTINGS is also the default of an unset
        /// field.
        /// </summary>
        QUALITY_CHECK_SETTINGS,//质量检核
        RINEX_CONVERT_SETTINGS,//数据转换
        RECEIVER_SETTINGS,//接收机参数设置
        BASIC_SETTINGS,//基本设置
    }
    #endregion

    #region ApplySettingsTo
    /// <summary>
    /// The three scopes take values 0 to 2 in declaration order, so CURRENTFILE is the default.
    /// </summary>
    public enum ApplySettingsTo
    {
        CURRENTFILE,
        SELECTEDFILES,
        ALLFILES
    }
    #endregion

    #region RINEXVersion
    /// <summary>
    /// RINEX数据版本
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum RINEXVersion
    {
        /// <summary>
        /// VER_2_11 is 0 and VER_3_02 is 1, so any stored or compared number depends on this order.
        /// </summary>
        [Description("RINEX 2.11")]
        VER_2_11,
        [Description("RINEX 3.02")]
        VER_3_02
    } 
    #endregion

    #region EphType
    /// <summary>
    /// 星历类型
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum EphType
    {
        // 就目前整个系统来说，质量检核里不会去配置精密星历
        // 这个值只是作为一个占位使用，取值一定为0
        // 在配置精密星历数据时再确定这个枚举属性的类型和值
        [Description("广播星历")]
        EPH_BROAD = 0,
        /// <summary>
        /// The explicit values pin EPH_BROAD at 0 and EPH_PRECISE at 1 whatever their order.
        /// </summary>
        [Description("精密星历")]
        EPH_PRECISE = 1,
    } 
    #endregion

    #region RadioFreqChannel
    /// <summary>
    /// 电台信道
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum RadioFreqChannel
    {
        /// <summary>
        /// Each member's value equals the channel number that begins its Description, so CHANNEL1
        /// is 1 and no member has the value 0. default(RadioFreqChannel) is therefore 0, which
        /// matches none of them.
        /// </summary>
        [Description("1 456.05")]
        CHANNEL1 = 1,
        [Description("2 456.55")]
        CHANNEL2 = 2,
        [Description("3 457.05")]
        CHANNEL3 = 3,
        [Description("4 458.05")]
        CHANNEL4 = 4,
        [Description("5 459.05")]
        CHANNEL5 = 5,
        [Description("6 460.05")]
        CHANNEL6 = 6,
        [Description("7 461.05")]
        CHANNEL7 = 7,
        [Description("8 462.05")]
        CHANNEL8 = 8,
        [Description("9 462.55")]
        CHANNEL9 = 9,
    } 
    #endregion

    #region SettingState
    /// <summary>
    /// 测试状态:未测试、成功、失败
    /// </summary>
    public enum SettingState
    {
        /// <summary>
        /// UNSET comes first, so it is 0 and is the value of any SettingState field that was never
        /// assigned.
        /// </summary>
        UNSET,
        SUCCEEDED,
        FAILED
    }
    #endregion

    #region BTState
    /// <summary>
    /// 蓝牙测试状态:未知、成功、失败、未发现模块
    /// </summary>
    public enum BTState
    {
        /// <summary>
        /// UNKNOWN is -1, so the default value 0 of a BTState field is SUCCESS, not UNKNOWN, and a
        /// BTTest created without setting state reads as SUCCESS.
        /// </summary>
        UNKNOWN = -1,
        SUCCESS = 0,
        ERROR = 1,
        NOTFOUND = 2,
    }
    #endregion

    #region PosSate
    /// <summary>
    /// 差分定位状态：FIXED固定解；FLOAT浮点解；SPP单点定位；RTD实时动态定位
    /// </summary>
    public enum PosSate
    {
        /// <summary>
        /// UNKNOWN is -1 here as well, so the zero default is SPP, and an unset posState in
        /// CORSTest or RadioTest reads as SPP.
        /// </summary>
        UNKNOWN = -1,
        SPP = 0,
        FIXED = 1,
        FLOAT = 2,
        RTD=3
    }
    #endregion

    #region DiffFormat
    /// <summary>
    /// 差分格式
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum DiffFormat
    {
        /// <summary>
        /// Each value is the character code of its quoted char: '-' is 45, 'M' is 77, 'm' is 109
        /// and '\xad' is 173.
        /// </summary>
        [Description("CMR")]
        CMR = (int)'-',
        [Description("RTCM2")]
        RTCM2 = (int)'M',
        [Description("RTCM3")]
        RTCM3 = (int)'m',
        [Description("RTCM3.2")]
        RTCM3_2 = (int)'\xad',//0xAD
    } 
    #endregion

    #region AntSurveyMethod
    /// <summary>
    /// 天线量取方式
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(EnumConverter))]
    public enum AntSurveyMethod
    {
        /// <summary>
        /// UNKNOWN is set explicitly to 0, and the members after it take 1, 2 and 3 implicitly.
        /// </summary>
        [Description("未知")]
        UNKNOWN = 0,
        [Description("天线座底部")]
        VERTICAL,//到此垂直距离Vertical
        [Description("天线相位中心")]
        PHASECENTER,//到此垂直距离Vertical
        [Description("天线斜高")]
        SLANT,//斜距Slant，直接使用相对位置
    } 
    #endregion

    #endregion
    /// <summary>
    /// 蓝牙测试结果
    /// </summary>
    [Serializable()]
    public struct BTTest
    {
        /// <summary>
        /// strength is held as text while signal holds a number, and state reads as SUCCESS until
        /// it is assigned, as noted on BTState.
        /// </summary>
        public string btName;
        public string strength;
        public double signal;
        public BTState state;
    }

    #region DLL event handler

    #region SelectedTreeNode
    /// <summary>
    /// 转换器或查看器树形文件列表中选中的列表项（ConversionDataManager用） 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">选中的列表项</param>
    public delegate void SelectedTreeNode(object sender, TreeNodeSelectedEventArgs e);
    #endregion

    #region ObsFilesLoaded
    /// <summary>
    /// 转换器或查看器的列表中加载了观测数据文件  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">filecount：符合加载条件的文件数；data：加载的数据</param>
    public delegate void ObsFilesLoadedEvent(object sender, ObsFilesLoadedEventArgs e); 
    #endregion

    #region ObsFilePropertyEdited
    /// <summary>
    /// 转换器或查看器的列表中编辑了观测数据文件的属性  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">要编辑的文件及属性值</param>
    public delegate void ObsFilePropertyEdited(object sender, ObsFilePropertyEditedEventArgs e); 
    #endregion

    #region ProcessingStepEvent
    /// <summary>
    /// 在本地转换或处理网络数据后触发(用于ProgressStep进度条)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">进度条的步长</param>
    public delegate void ProcessingStepEvent(object sender, StepEventArgs e); 
    #endregion

    #region SelectedRow
    /// <summary>
    /// 转换器或查看器树形文件列表中选中的列表项（ProcessingManager用） 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void SelectedRow(object sender, SelectedRowEventArgs e); 
    #endregion

    #region ObsFileEdited
    /// <summary>
    /// 转换器或查看器的列表中编辑了观测数据文件  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void ObsFileEdited(object sender, ObsFileEditedEventArgs e); 
    #endregion

    #region CloseProcessDlgEvent
    /// <summary>
    /// 异步进程对话框关闭  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void CloseProcessDlgEvent(object sender, EventArgs e); 
    #endregion

    #endregion
}
