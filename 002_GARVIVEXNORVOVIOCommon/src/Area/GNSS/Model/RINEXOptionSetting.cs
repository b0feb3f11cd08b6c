/*
 * Holds the options for producing RINEX output: version, sample rate, file splitting, which
 * observation kinds (C, L, D, S) to write, which of three frequency bands and four constellations
 * to include, and the output file name, type and path. The constructor selects version 2.11, turns
 * every observation, band and constellation flag on, and leaves splitting off. Clone returns a new
 * shallow copy. UpdateRINEXOptionSetting instead overwrites this same instance field by field, so
 * holders of an existing reference see the new values. The class is marked Serializable so
 * instances can go through .NET serialization.
 */
using System;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// RINEX文件选项对象
    /// </summary>
    [Serializable]
    public class RINEXOptionSetting
    {
        /// <summary>
        /// rinex版本
        /// </summary>
        public RINEXVersion Version { get; set; }
        /// <summary>
        /// 采样率
        /// </summary>
        public int SampleRate { get; set; }
        /// <summary>
        /// 分割文件
        /// </summary>
        public bool SplitFile { get; set; }
        /// <summary>
        /// 文件分割时间间隔
        /// </summary>
        public int FileSplitInterval { get; set; }
   
        /// <summary>
        /// 伪距码
        /// </summary>
        public bool UseC { get; set; }
        /// <summary>
        /// 相位码
        /// </summary>
        public bool UseL { get; set; }
        /// <summary>
        /// 多普勒
        /// </summary>
        public bool UseD { get; set; }
        /// <summary>
        /// 载噪比
        /// </summary>
        public bool UseS { get; set; }
        /// <summary>
        /// L1G1B1
        /// </summary>
        public bool UseL1G1B1 { get; set; }
        /// <summary>
        /// L2G2B2
        /// </summary>
        public bool UseL2G2B2 { get; set; }
        /// <summary>
        /// L5G3B3
        /// </summary>
        public bool UseL5G3B3 { get; set; }
        /// <summary>
        /// GPS
        /// </summary>
        public bool UseGPS { get; set; }
        /// <summary>
        /// GLONASS
        /// </summary>
        public bool UseGLONASS { get; set; }
        /// <summary>
        /// BDS
        /// </summary>
        public bool UseBDS { get; set; }
        /// <summary>
        /// GALILEO
        /// </summary>
        public bool UseGALILEO { get; set; }
        
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public FileType ObsFileType { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }
      

        /// <summary>
        /// 构造
        /// </summary>
        public RINEXOptionSetting()
        {
            Version = RINEXVersion.VER_2_11;
            SampleRate = 0;
            SplitFile = false;
            // The split interval is preset to 3600 even though SplitFile starts false, so turning
            // splitting on needs no separate interval to be set first.
            FileSplitInterval = 3600;
            UseC = true;
            UseL = true;
            UseD = true;
            UseS = true;
            UseL1G1B1 = true;
            UseL2G2B2 = true;
            UseL5G3B3 = true;
            UseGPS = true;
            UseGLONASS = true;
            UseBDS = true;
            UseGALILEO = true;
            // FileName and FilePath are not set here, so they stay null until they are assigned or
            // copied in by UpdateRINEXOptionSetting.
            ObsFileType = FileType.RINEXFILE;
        }
        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public RINEXOptionSetting Clone()
        {
            // The bool and int properties are copied by value and the strings are immutable, so
            // changing those on the copy leaves the original unchanged.
            return (RINEXOptionSetting)MemberwiseClone();
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="one"></param>
        public void UpdateRINEXOptionSetting(RINEXOptionSetting one)
        {
            // The argument must not be null, or this first access throws NullReferenceException.
            // Every property is copied, including FileName and FilePath, so a source with null
            // paths clears this instance's paths.
            Version = one.Version;
            SampleRate = one.SampleRate;
            SplitFile = one.SplitFile;
            FileSplitInterval = one.FileSplitInterval;
            UseC = one.UseC;
            UseL = one.UseL;
            UseD = one.UseD;
            UseS = one.UseS;
            UseL1G1B1 = one.UseL1G1B1;
            UseL2G2B2 = one.UseL2G2B2;
            UseL5G3B3 = one.UseL5G3B3;
            UseGPS = one.UseGPS;
            UseGLONASS = one.UseGLONASS;
            UseBDS = one.UseBDS;
            UseGALILEO = one.UseGALILEO;
            FileName = one.FileName;
            ObsFileType = one.ObsFileType;
            FilePath = one.FilePath;

        }
    }
}
