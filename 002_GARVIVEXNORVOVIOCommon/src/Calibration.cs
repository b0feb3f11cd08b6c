/*
 * Holds calibration settings in four mutable data classes: a datum transform with three offsets,
 * three rotations and a scale; an elevation calibration and a plane calibration, each with a
 * method string, a north/east origin and its own coefficients; and a list of three grid file
 * names. None of the classes computes anything or refers to another, so callers fill them by
 * setting properties one by one and read them back the same way. Every setter stores a value only
 * when it differs from the stored one, and no value is checked, so ranges and consistency are left
 * to whoever uses these objects.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// There is no constructor and no validation, so a new instance reports a null Type and 0 for
    /// every number until a caller sets them.
    /// </summary>
    public class DatumTransform
    {
        /// <summary>
        /// Strings default to null and doubles to 0; nothing here distinguishes a value never set
        /// from one set to 0.
        /// </summary>
        private string _type;
        private double _dx;
        private double _dy;
        private double _dz;
        private double _rx;
        private double _ry;
        private double _rz;
        private double _scale;
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                // String != compares contents, so assigning an equal string held in another object
                // leaves the stored reference as it was; assigning null over null also writes
                // nothing.
                if (_type != value)
                {
                    this._type = value;
                }
            }
        }
        public double Dx
        {
            get
            {
                return _dx;
            }
            set
            {
                // Double comparison treats -0.0 and 0.0 as equal, so setting -0.0 when 0.0 is
                // stored keeps 0.0; NaN is unequal even to itself, so assigning NaN always writes.
                if (_dx != value)
                {
                    this._dx = value;
                }
            }
        }

        public double Dy
        {
            get
            {
                return _dy;
            }
            set
            {
                if (_dy != value)
                {
                    this._dy = value;
                }
            }
        }

        public double Dz
        {
            get
            {
                return _dz;
            }
            set
            {
                if (_dz != value)
                {
                    this._dz = value;
                }
            }
        }

        public double Rx
        {
            get
            {
                return _rx;
            }
            set
            {
                if (_rx != value)
                {
                    this._rx = value;
                }
            }
        }

        public double Ry
        {
            get
            {
                return _ry;
            }
            set
            {
                if (_ry != value)
                {
                    this._ry = value;
                }
            }
        }

        public double Rz
        {
            get
            {
                return _rz;
            }
            set
            {
                if (_rz != value)
                {
                    this._rz = value;
                }
            }
        }
        /// <summary>
        /// Any double is accepted here, including 0, negatives, infinities and NaN; this type
        /// attaches no meaning to a particular scale value.
        /// </summary>
        public double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                if (_scale != value)
                {
                    this._scale = value;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors PlaneCalibration's method and origin fields but carries two slopes and a single
    /// difference instead of translation, rotation and scale; the two classes share no base type,
    /// so code handling both must read each separately.
    /// </summary>
    public class ElevationCalibration
    {
        private string _method;
        private double _originNorth;
        private double _originEast;
        private double _slopeNorth;
        private double _slopeEast;
        /// <summary>
        /// Backs ElevationDifference; the field name is shorter than the property but holds the
        /// same value with no conversion.
        /// </summary>
        private double _elevDiff;
        public string Method
        {
            get
            {
                return _method;
            }
            set
            {
                if (_method != value)
                {
                    this._method = value;
                }
            }
        }
        public double OriginNorth
        {
            get
            {
                return _originNorth;
            }
            set
            {
                if (_originNorth != value)
                {
                    this._originNorth = value;
                }
            }
        }

        public double OriginEast
        {
            get
            {
                return _originEast;
            }
            set
            {
                if (_originEast != value)
                {
                    this._originEast = value;
                }
            }
        }

        public double SlopeNorth
        {
            get
            {
                return _slopeNorth;
            }
            set
            {
                if (_slopeNorth != value)
                {
                    this._slopeNorth = value;
                }
            }
        }

        public double SlopeEast
        {
            get
            {
                return _slopeEast;
            }
            set
            {
                if (_slopeEast != value)
                {
                    this._slopeEast = value;
                }
            }
        }

        public double ElevationDifference
        {
            get
            {
                return _elevDiff;
            }
            set
            {
                // As in every setter here, the branch guards the only statement, so a call either
                // stores the value or does nothing; there is no other side effect.
                if (_elevDiff != value)
                {
                    this._elevDiff = value;
                }
            }
        }
    }

    /// <summary>
    /// Only file names are stored as strings; nothing here opens, checks or resolves them, and any
    /// of the three may stay null.
    /// </summary>
    public class GridFileList
    {
        private string _planeGridNorth;
        private string _planeGridEast;
        private string _elevationGrid;
        public string PlaneGridNorth
        {
            get
            {
                return _planeGridNorth;
            }
            set
            {
                // Equality is by string content, so a path that differs only in case or separators
                // counts as a new value and is stored.
                if (_planeGridNorth != value)
                {
                    this._planeGridNorth = value;
                }
            }
        }

        public string PlaneGridEast
        {
            get
            {
                return _planeGridEast;
            }
            set
            {
                if (_planeGridEast != value)
                {
                    this._planeGridEast = value;
                }
            }
        }

        public string ElevationGrid
        {
            get
            {
                return _elevationGrid;
            }
            set
            {
                if (_elevationGrid != value)
                {
                    this._elevationGrid = value;
                }
            }
        }
    }

    /// <summary>
    /// Plane parameters sit side by side with no relation enforced between them; for example Method
    /// may name any technique while Scale stays at its default 0.
    /// </summary>
    public class PlaneCalibration
    {
        private string _method;
        private double _originNorth;
        private double _originEast;
        private double _translationNorth;
        private double _translationEast;
        /// <summary>
        /// Stored as a bare double with no unit attached; whatever unit the caller uses is returned
        /// unchanged by the getter.
        /// </summary>
        private double _rotation;
        private double _scale;
        public string Method
        {
            get
            {
                return _method;
            }
            set
            {
                if (_method != value)
                {
                    this._method = value;
                }
            }
        }
        public double OriginNorth
        {
            get
            {
                return _originNorth;
            }
            set
            {
                if (_originNorth != value)
                {
                    this._originNorth = value;
                }
            }
        }

        public double OriginEast
        {
            get
            {
                return _originEast;
            }
            set
            {
                if (_originEast != value)
                {
                    this._originEast = value;
                }
            }
        }

        public double TranslationNorth
        {
            get
            {
                return _translationNorth;
            }
            set
            {
                if (_translationNorth != value)
                {
                    this._translationNorth = value;
                }
            }
        }

        public double TranslationEast
        {
            get
            {
                return _translationEast;
            }
            set
            {
                if (_translationEast != value)
                {
                    this._translationEast = value;
                }
            }
        }

        public double Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                if (_rotation != value)
                {
                    this._rotation = value;
                }
            }
        }

        public double Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                // With the default field value of 0, assigning 0 to a fresh instance writes
                // nothing, yet the getter still returns 0, so the result is the same.
                if (_scale != value)
                {
                    this._scale = value;
                }
            }
        }
    }
}
