/*
 * Wraps an engine dataset together with a DataSetInfo that is built from it once, at construction.
 * CastFrom is the public way in, and it picks the wrapper subclass from the dataset's runtime
 * type.
 */
using Garvivex.Gis;
using System;
using System.AppBase;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 封闭化数据集
    /// </summary>
    public class DataSet
    {
        protected DataSet(Dataset ds)
        {
            _dataset = ds;
            _info = DataSetInfo.Create(ds);
        }

        private DataSetInfo _info;
        public Dataset Dataset { get { return _dataset; } }
        public DataSetInfo Info { get { return _info; } }

        /// <summary>
        /// A vector dataset goes through the vector wrapper's own CastFrom. A raster dataset gets a
        /// new DataSetRaster. Any other type, and null, throws ArgumentException.
        /// </summary>
        public static DataSet CastFrom(Dataset ds)
        {
            if (ds is Garvivex.Gis.DatasetVector)
            {
                return DatasetVector.CastFrom(ds as Garvivex.Gis.DatasetVector);
            }
            else
                if (ds is Garvivex.Gis.DatasetRaster)
                {
                    return new DataSetRaster(ds as Garvivex.Gis.DatasetRaster);
                }
            throw new ArgumentException();
        }

        private Dataset _dataset;
    }
}
