/*
 * Wraps a Garvivex.Gis.DataSource and keeps a DataSourceInfo snapshot of its datasets in step with
 * it. The constructor, RemoveDataSet, CreateDatasetVector and ImportData rebuild that snapshot
 * through GetDataSetInfo after they change the source. Lookups go through CastFrom, which gives a
 * DatasetVector bound to its registered property dictionary, a DataSetRaster, or null for other
 * types. Dataset changes are mirrored in PropertyDictionaryManager.Instance.Current: deletion
 * removes a dictionary, creation adds one built from a template, and import or ExtractProperties
 * add extracted ones.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// <see cref="Garvivex.Gis.DataSource"/>的包装类
    /// </summary>
    public class  DataSource
    {
        private Garvivex.Gis.DataSource _dataSource;
        private DataSourceInfo _info;


        public DataSourceInfo Info
        {
            get
            {
                return _info;
            }
        }

        /// <summary>
        /// 数据源坐标系
        /// </summary>

        public Garvivex.Gis.PrjCoordSys PrjCoordSys
        {
            get {
                return _dataSource.PrjCoordSys;
            }

            set
            {
                _dataSource.PrjCoordSys = value;
            }
        }

        public DataSource(Garvivex.Gis.DataSource ds)
        {
            _dataSource = ds;
            _info = new DataSourceInfo() {
                Name = ds.Alias,
                EngineType = ds.EngineType,
                Server = ds.Server
            };

            // The snapshot is built once here and replaced only by the methods that change
            // datasets.
            _info.ResetDataSetsInfo(GetDataSetInfo(ds));
        }

        #region 属性
        public DataSet this[int index]
        {
            get
            {
                // DataSetCount is 0 when the wrapped source is null, so every index throws in that
                // case.
                if (index >= 0 && index < DataSetCount) {
                    var ptr = _dataSource.GetDatasetAt(index);
                    return CastFrom(ptr);
                }

                throw new IndexOutOfRangeException();
            }
        }

        public int DataSetCount
        {
            get
            {
                if (_dataSource == null)
                    return 0;
                return _dataSource.DatasetCount;
            }
        }

        public DataSet this[string dataSetName]
        {
            get
            {
                // Returns null for unsupported dataset types. For VectorFile engines any name
                // yields the single dataset.
                return CastFrom(GetDataset(dataSetName));
            }
        }
        #endregion

        #region ope
        public bool RemoveDataSet(string name)
        {
            if (_dataSource.DeleteDataset(name))
            {
                // The dictionary is removed only after the engine reports a successful delete,
                // keyed by the data source alias and the dataset name.
                PropertyDictionaryManager.Instance.Current.RemoveDatasetProperties(Info.Name,name);

                _info.ResetDataSetsInfo(GetDataSetInfo(_dataSource));

                return true;
            }
            return false;
        }
        #endregion

        #region 提取记录
        public void ExtractProperties()
        {
            // Extracts dictionaries for every dataset in the current snapshot.
            ExtractProperties(_info.DataSetList);
        }

        #endregion

        #region 新建数据集
        public DatasetVector CreateDatasetVector(Garvivex.Gis.DatasetType dt, string name,
            string templateName)
        {
            // Null is returned, and no dictionary is created, when the engine creates nothing or
            // the result is not a vector dataset.
            var ds = _dataSource.CreateDataset(dt, name) as Garvivex.Gis.DatasetVector;
            if (ds == null) return null;

            PropertyDictionaryManager mgr = PropertyDictionaryManager.Instance;
            //从模板创建一个新的词典
            var pdp = mgr.Template.Create(Info.Name, name, dt);
            foreach (var pi in pdp.Fields)
            {
                //创建字段
                ds.CreateField(pi.InternalData);
            }

            mgr.Current.AddDatasetDictionary(pdp);

            var vds = DatasetVector.CastFrom(ds);
            _info.ResetDataSetsInfo(GetDataSetInfo(_dataSource));
            return vds;
        }
        #endregion

        #region import/export
        public bool ImportData(Garvivex.Gis.VectorImportParams param)
        {
            if (Garvivex.Gis.DataExchange.ImportData(_dataSource, param))
            {
                var ds = GetDataSetInfo(_dataSource);
                // The filter is lazy and compares names against the current snapshot. It is
                // enumerated by ExtractProperties before ResetDataSetsInfo refills that list. For
                // example, with {roads} before and {roads, rivers} after import, only rivers is
                // extracted.
                ds = ds.Where(d => !_info.DataSetList.Any(o => o.Name == d.Name));

                ExtractProperties(ds);
                _info.ResetDataSetsInfo(GetDataSetInfo(_dataSource));

                return true;
            }
            return false;
        }

        public bool ExportData(Garvivex.Gis.VectorExportParams param)
        {
            // Export leaves the snapshot and dictionaries unchanged.
            return Garvivex.Gis.DataExchange.ExportData(_dataSource, param);
        }
        #endregion

        #region public
        /// <summary>
        /// 保存数据源
        /// </summary>
        public void Save()
        {
            // Save does nothing when no source is wrapped.
            if (_dataSource != null)
            {
                _dataSource.Save();
            }
        }

        public bool IsSupport(Garvivex.Gis.DatasetType dst)
        {
            return _dataSource.IsSupport(dst);
        }

        #endregion

        internal Garvivex.Gis.Dataset GetDataset(string name)
        {
            if (_dataSource != null)
            {
                //矢量文件内部只有一个数据集
                if (_dataSource.EngineType == Garvivex.Gis.EngineType.VectorFile)
                {
                    // The name is ignored here, and index 0 is returned.
                    return _dataSource.GetDatasetAt(0);
                }

                return _dataSource.GetDataset(name);
            }
            // Reached only when no source is wrapped.
            throw new IndexOutOfRangeException();
        }

        #region 类型转换
        private DataSet CastFrom(Garvivex.Gis.Dataset ds)
        {
            if (ds is Garvivex.Gis.DatasetVector)
            {
                return DatasetVector.CastFrom(ds as Garvivex.Gis.DatasetVector);
            }
            else if (ds is Garvivex.Gis.DatasetRaster)
            {
                return new DataSetRaster(ds as Garvivex.Gis.DatasetRaster);
            }
            // Null is also returned when ds is null, since neither type test matches.
            return null; //不支持的数据集类型
        }
        #endregion

        #region 数据集信息

        /// <summary>
        /// 从<see cref="Garvivex.Gis.DataSource"/>提取<see cref="DataSetInfo"/>信息
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        private static IEnumerable<DataSetInfo> GetDataSetInfo(Garvivex.Gis.DataSource ds)
        {
            // Builds a new list on each call, read eagerly from the engine's current datasets.
            List<DataSetInfo> dsInfo = new List<DataSetInfo>();
            for (int i = 0; i < ds.DatasetCount; ++i) {
                var dt = ds.GetDatasetAt(i);
                dsInfo.Add(DataSetInfo.Create(dt));
            }
            return dsInfo;
        }

        private void ExtractProperties(IEnumerable<DataSetInfo> dss)
        {
            foreach (var dt in dss)
            {
                // A dictionary is registered for every dataset. It is filled from the dataset only
                // when HasProperties is true, so CAD, Network and Unknown datasets get an empty
                // one.
                DatasetPropertyDictionary dp = new DatasetPropertyDictionary(Info.Name, dt.Name);
                if (dt.HasProperties)
                {
                    dp.BeginEdit(false)
                        .ExtractFromDataset()
                        .Commit();
                }
                
                PropertyDictionaryManager.Instance.Current.AddDatasetDictionary(dp);
            }
        }
        #endregion
    }
}
