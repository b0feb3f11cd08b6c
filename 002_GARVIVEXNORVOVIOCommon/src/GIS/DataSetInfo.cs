/*
 * Describes a dataset for display. Create copies the name, type, vector and raster flags and the
 * data source alias from a Garvivex.Gis.Dataset, using the alias when the name is empty.
 * HasProperties tells DataSource whether to extract a property dictionary from a dataset.
 * GetDescription turns a dataset type into a localized string through a fixed table of resource
 * keys.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// <see cref="Garvivex.Gis.Dataset"/>包装类
    /// </summary>
    public class DataSetInfo
    {
        /// <summary>
        /// 数据集名字，可以为空，那么显示数据源的别名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数据集类型
        /// </summary>
        public Garvivex.Gis.DatasetType Type { get; set; }

        /// <summary>
        /// 是否是矢量数据集
        /// </summary>
        public bool IsVector { get; set; }

        /// <summary>
        /// 是否是栅格数据集
        /// </summary>
        public bool IsRaster { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// dst and dst.DataSource must be non-null; Description and Option keep their defaults.
        /// </summary>
        public static DataSetInfo Create(Garvivex.Gis.Dataset dst)
        {
            return new DataSetInfo() {
                 Name = string.IsNullOrEmpty(dst.Name) ? dst.DataSource.Alias : dst.Name,
                 Type = dst.Type,
                 IsVector = dst.IsVector,
                 IsRaster = dst.IsRaster,
                 DataSourceName = dst.DataSource.Alias
            };
        }

        /// <summary>
        /// 数据源别名
        /// </summary>
        public string DataSourceName { get; set; }

        /// <summary>
        /// 附加参数
        /// </summary>
        public int Option { get; set; }

        /// <summary>
        /// Only CAD, Network and Unknown report false. DataSource.ExtractProperties therefore fills
        /// a dictionary from a Point dataset, but registers an empty one for a CAD dataset.
        /// </summary>
        public bool HasProperties => Type != Garvivex.Gis.DatasetType.CAD
            && Type != Garvivex.Gis.DatasetType.Network
            && Type != Garvivex.Gis.DatasetType.Unknown;

        public static string GetDescription(Garvivex.Gis.DatasetType dst)
        {
            // The key chosen by GetDescriptionKey is looked up through ResourceUtils, so the text
            // depends on the loaded resources.
            return GARVIVEX.Common.ResourceUtils.GetResourceString(GetDescriptionKey(dst));
        }

        private static string GetDescriptionKey(Garvivex.Gis.DatasetType dst)
        {
            switch (dst)
            {
                case Garvivex.Gis.DatasetType.Tabular:
                    return "dataset_desc_tabular";
                case Garvivex.Gis.DatasetType.Point:
                    return "dataset_desc_point";
                case Garvivex.Gis.DatasetType.Line:
                    return "dataset_desc_line";
                case Garvivex.Gis.DatasetType.Network:
                    return "dataset_desc_network";
                case Garvivex.Gis.DatasetType.Region:
                    return "dataset_desc_region";
                case Garvivex.Gis.DatasetType.Text:
                    return "dataset_desc_text";
                // CAD datasets use the compound description key.
                case Garvivex.Gis.DatasetType.CAD:
                    return "dataset_desc_compound";
                // Any type not listed above, raster types included, gets the unknown description.
                default:
                    return "dataset_desc_unknown";
            }
        }
    }
}
