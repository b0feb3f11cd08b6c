/*
 * Wraps a Garvivex.Gis.DatasetRaster as a DataSet, keeping its own typed reference besides passing
 * it to the base.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 栅格数据集，<see cref="Garvivex.Gis.DatasetRaster"/>包装类
    /// </summary>
    public class DataSetRaster : DataSet
    {
        private Garvivex.Gis.DatasetRaster _dataset;

        public DataSetRaster(Garvivex.Gis.DatasetRaster raster):base(raster)
        {
            _dataset = raster;
        }
    }

}
