/*
 * Wraps a GIS vector dataset together with a property dictionary looked up by its data source
 * alias and dataset name. Instances come only from CastFrom. Reading features needs an open
 * recordset: BeginEdit opens one query result, GetFeatures pages through it, and EndEdit disposes
 * it. Two wrappers are equal when their data source names and dataset names match.
 */
using log4net;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DatasetVector:DataSet
    {
        private Garvivex.Gis.DatasetVector _dataset;
        private Garvivex.Gis.Recordset _recordset;
        private DatasetPropertyDictionary _dict;

        /// <summary>
        /// 获取内部数据集
        /// </summary>
        public Garvivex.Gis.DatasetVector InternalDataset
        {
            get { return _dataset; }
        }

        public Garvivex.Gis.Recordset EditRecordset
        {
            get { return _recordset; }
        }

        public int FeatureCount => _dataset.ObjectCount;

        public DatasetPropertyDictionary PropertyDictionary => _dict;

        #region ctro
        /// <summary>
        /// Private, so CastFrom is the way to build an instance and attach its dictionary.
        /// </summary>
        private DatasetVector(Garvivex.Gis.DatasetVector ds,DatasetPropertyDictionary dict) : base(ds)
        {
            _dataset = ds;
            _dict = dict;
        }
        #endregion

        #region 录入或修改数据集
        public void BeginEdit()
        {
            // Disposes any recordset left by an earlier BeginEdit before a new query replaces the
            // field.
            EndEdit();
            _recordset = _dataset.QueryByGeneral("");
        }

        /// <summary>
        /// The sql string is passed to QueryByGeneral as the filter for the edit recordset.
        /// </summary>
        public void BeginEdit(string sql)
        {
            EndEdit();
            _recordset = _dataset.QueryByGeneral(sql);
        }

        public void EndEdit()
        {
            if (_recordset != null)
            {
                _recordset.Dispose();
                _recordset = null;
            }
        }
        #endregion

        #region 接口
        /// <summary>
        /// Uses the same data source name and dataset name that Equals compares, so equal wrappers
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return GetType().ToString().GetHashCode() ^
                _dataset.DataSource.Name.GetHashCode() ^
                _dataset.Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj is DatasetVector &&
                _dataset.DataSource.Name == ((DatasetVector)obj)._dataset.DataSource.Name &&
                _dataset.Name == ((DatasetVector)obj)._dataset.Name;
        }

        /// <summary>
        /// Returns an empty list until BeginEdit has opened a recordset. With offset 10 and count 5
        /// it reads positions 10 to 14, stopping early once MoveNext reports no next record.
        /// </summary>
        public IList<Feature> GetFeatures(int offset,int count)
        {
            List<Feature> fList = new List<Feature>();
            if (_recordset != null)
            {
                var rs = _recordset;

                rs.MoveTo(offset);

                for (int i = offset; i < offset + count; ++i) {
                    if (rs.CurrentID == -1) continue;

                    fList.Add(new Feature(rs, _dict));

                    bool bHasNext = rs.MoveNext();
                    if (bHasNext == false)
                        break;
                }
            }
            return fList;
        }

        public void AddFeature(Feature f)
        {

        }
        #endregion

        #region 转换
        public static DatasetVector CastFrom(Garvivex.Gis.DatasetVector ds)
        {
            string db = ds.DataSource.Alias;
            string dst = ds.Name;

            // The dictionary is keyed by data source alias, while Equals and GetHashCode use the
            // data source name.
            var dict = PropertyDictionaryManager.Instance.Current[db,dst];

            return new DatasetVector(ds, dict);
        }

        private DatasetVector InitializeFrom(DatasetPropertyDictionary pdp)
        {

            return this;
        }
        #endregion
    }
}
