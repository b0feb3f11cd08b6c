/*
 * Holds display data for a data source, plus DataSetInfo entries for its datasets. DataSetList
 * exposes the internal list itself, and ResetDataSetsInfo clears and refills it in place, so
 * holders of DataSetList see the new contents.
 */
using log4net;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DataSourceInfo
    {
        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 引擎类型
        /// </summary>

        public Garvivex.Gis.EngineType EngineType { get; set; }

        /// <summary>
        /// 服务器
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// 附加参数
        /// </summary>
        public int Option { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        public string SymbolLib { get; set; }

        public string LineStyleLib { get; set; }

        public string FillStyleLib { get; set; }

        public IEnumerable<DataSetInfo> DataSetList
        {
            get
            {
                return _datasetList;
            }
        }

        /// <summary>
        /// True only for the UDB engine type.
        /// </summary>
        public bool IsUDB => EngineType == Garvivex.Gis.EngineType.UDB;

        #endregion

        /// <summary>
        /// dsi is enumerated by AddRange after Clear. A lazy sequence built over DataSetList would
        /// therefore see an empty list, which is why DataSource.ImportData consumes its filter
        /// before calling this.
        /// </summary>
        public void ResetDataSetsInfo(IEnumerable<DataSetInfo> dsi)
        {
            _datasetList.Clear();
            _datasetList.AddRange(dsi);
        }

        private List<DataSetInfo> _datasetList =
            new List<DataSetInfo>();
    }

}
