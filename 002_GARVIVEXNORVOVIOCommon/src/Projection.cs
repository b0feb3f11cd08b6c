/*
 * Holds one map projection's parameters: a type string and seven doubles for central meridian,
 * origin latitude, scale, false northing and easting, average latitude and projection height.
 * Every setter assigns only when the new value differs, and since nothing else happens in them the
 * outcome matches a plain assignment.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    public class Projection
    {
        #region 字段
        //投影类型：高斯克吕格(Gauss_Kruger)；兰勃脱(Lambert)
        private string _type;
        //中央子午线
        private double _centralMeridian;  
        //原点纬度
        private double _originLat;  
        //比例系数
        private double _scale;  
        //北偏移
        private double _falseNorthing;          
        //东偏移
        private double _falseEasting;
        //平均纬度 
        private double _averageLat;
        //投影平面高
        private double _projectionHeight;
        #endregion

        #region 属性
        public string Type
        {
            get { return _type; }
            set
            {
              
                // String inequality compares contents, so assigning an equal string keeps the
                // instance already stored.
                if (_type != value)
                {
                    _type = value;
                }
            }
        }

        public double CentralMeridian
        {
            get { return _centralMeridian; }
            set
            {
                // double.Equals treats 0.0 and -0.0 as equal, so assigning -0.0 over 0.0 leaves
                // 0.0 stored; it also treats NaN as equal to NaN, so NaN over NaN is skipped.
                if (!_centralMeridian.Equals(value))
                {
                    _centralMeridian = value;
                }
            }
        }

        public double OriginLatitude
        {
            get { return _originLat; }
            set
            {
                if (!_originLat.Equals(value))
                {
                    _originLat = value;
                }
            }
        }

        /// <summary>
        /// Starts at 0 like every double here, and no check keeps it positive.
        /// </summary>
        public double Scale
        {
            get { return _scale; }
            set
            {
                if (!_scale.Equals(value))
                {
                    _scale = value;
                }
            }
        }

        public double FalseNorthing
        {
            get { return _falseNorthing; }
            set
            {
                if (!_falseNorthing.Equals(value))
                {
                    _falseNorthing = value;
                }
            }
        }

        public double FalseEasting
        {
            get { return _falseEasting; }
            set
            {
                if (!_falseEasting.Equals(value))
                {
                    _falseEasting = value;
                }
            }
        }

        public double AverageLatitude
        {
            get { return _averageLat; }
            set
            {
                if (!_averageLat.Equals(value))
                {
                    _averageLat = value;
                }
            }
        }

        public double ProjectionHeight
        {
            get { return _projectionHeight; }
            set
            {
                if (!_projectionHeight.Equals(value))
                {
                    _projectionHeight = value;
                }
            }
        }
        #endregion

    }//end class
}//end namespace
