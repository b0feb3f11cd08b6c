/*
 * Folders and file names of the application data (templates, catalogues, symbol libraries, the
 * track database template) below the program folder, and the sub-folders and file names of a
 * project. Folder paths that callers extend with a file name end with a separator.
 */
using System;
using System.IO;

namespace GARVIVEX.NORVOVIO.Common
{
    public static class ConstantPath
    {
        private static readonly string Sep = Path.DirectorySeparatorChar.ToString();
        private static readonly string AssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets") + Sep;

        // application data
        public static readonly string NORVOVIOProjectTemplateRootPath = AssetsPath + "Template" + Sep;
        public static readonly string NORVOVIOProjectTemplatePath = NORVOVIOProjectTemplateRootPath + "Project" + Sep;
        public static readonly string TemplateFolderPath = NORVOVIOProjectTemplateRootPath + "User" + Sep;
        public static readonly string NORVOVIOCoordinateTemplatePath = NORVOVIOProjectTemplateRootPath + "Coordinate" + Sep;
        public static readonly string GISTemplateName = "GISTemplate.xml";
        public static readonly string EllipsoidCSVPath = AssetsPath + "Coordinate" + Sep + "Ellipsoid.csv";
        public static readonly string ProjInfoPath = AssetsPath + "Coordinate" + Sep + "ProjectionInfo.xml";
        public static readonly string GnssInfoPath = AssetsPath + "Database" + Sep + "GnssInfo.db";
        public static readonly string PointSymbolLibPath = AssetsPath + "Symbol" + Sep + "Point.sym";
        public static readonly string LineSymbolLibPath = AssetsPath + "Symbol" + Sep + "Line.lsl";
        public static readonly string RegionSymbolLibPath = AssetsPath + "Symbol" + Sep + "Region.bru";

        // project sub-folders
        public static readonly string GNSSPath = "GNSS";
        public static readonly string GISPath = "GIS";
        public static readonly string TrackFilePath = "Track";
        public static readonly string ExportFilePath = "Export";
        public static readonly string PhotoPath = "Media" + Sep + "Photo";
        public static readonly string VoicePath = "Media" + Sep + "Voice";
        public static readonly string VideoPath = "Media" + Sep + "Video";

        /// <summary>Appended to a sub-project folder, so it starts with a separator.</summary>
        public static readonly string ProjectConfigurationPath = Sep + "Configuration";
        public static readonly string ProjectAdvanceSettingPath = "AdvanceSetting.xml";
        public static readonly string ProjectNetWorkSettingPath = "NetWorkSetting.xml";
        public static readonly string ProjectTimeSettingPath = "TimeSetting.xml";
    }

    public static class ConstantFile
    {
        public const string ProjectExtention = ".norvovio";
        public const string ProjectGisExtention = ".gws";
        public const string DataSourceExtention = ".gds";
        public const string MarkerSymbolLibExtention = ".sym";
        public const string LineSymbolLibExtention = ".lsl";
        public const string FillSymbolLibExtention = ".bru";
        public const string ProjectConfigName = "GISConfig.xml";
        public const string DataDictionaryName = "DataDictionary.xml";
        public const string AuxiliaryDbName = "Auxiliary.db";
        public const string RecentProjectConfigName = "RecentProjects.xml";
    }
}
