/*
 * Holds an ellipsoid's name, semi-major axis and flattening as plain mutable values, with nothing
 * validated or derived.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public class Ellipsoid
    {
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Strings are compared by value, so assigning equal text leaves the field
                // untouched.
                if (_name != value)
                {
                    _name = value;
                }
            }
        }
        private double _a;
        /// <summary>
        /// 椭球长半轴
        /// </summary>
        public double A
        {
            get { return _a; }
            set
            {
                // NaN never equals itself, so assigning NaN always passes this guard.
                if (_a != value)
                {
                    _a = value;
                }
            }
        }
        private double _f;
        /// <summary>
        /// 扁平率
        /// </summary>
        public double F
        {
            get { return _f; }
            set
            {
                // There is no range check, so zero or negative flattening is stored as given.
                if (_f != value)
                {
                    _f = value;
                }
            }
        }
    }
}
