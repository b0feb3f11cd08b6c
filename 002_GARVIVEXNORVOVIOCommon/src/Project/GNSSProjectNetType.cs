/*
 * View model for one network accuracy class: a name and display text, error and baseline length
 * limits, a set of sigma tolerances, IsDisplay switches and instrument accuracy values. Every
 * numeric and boolean property raises PropertyChanged through Telerik's ViewModelBase, while
 * TypeName and Text do not. A new instance starts as "GPSNet_AA_01" with FixError 3, ScaleError
 * 0.01 and AverBLLength 1000; limits without an initializer start at 0. Clone copies all values
 * and Update copies them back property by property, so an edited copy can be applied to a bound
 * instance.
 */
using Telerik.Windows.Controls;
using System.Security;

namespace GARVIVEX.NORVOVIO.Common.Project
{
    /// <summary>
    /// GNSS网络类型属性
    /// </summary>
    public class GNSSProjectNetType:ViewModelBase
    {
        /// <summary>
        /// Setting TypeName raises no notification, so a bound view keeps showing the old name
        /// until it reads the property again; the same holds for Text, including changes made
        /// through Update.
        /// </summary>
        private string _typeName = "GPSNet_AA_01";
        public string TypeName
        {
            get { return _typeName; }
            set
            { 
                _typeName = value;
            }
        }
        /// <summary>
        /// Starts as the display text matching the default TypeName; the two are separate values
        /// and nothing here keeps them consistent when either is changed.
        /// </summary>
        private string _text = "AA级-2001";
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// Starts at 3, and its IsDisplayFixError flag also starts true.
        /// </summary>
        private double _fixError = 3;
        public double FixError
        {
            get { return _fixError; }
            set
            {
                _fixError = value;
                OnPropertyChanged("FixError");
            }
        }

        /// <summary>
        /// Starts at 0.01; no setter in this class checks ranges, so zero or negative values are
        /// stored as given.
        /// </summary>
        private double _scaleError = 0.01;
        public double ScaleError
        {
            get { return _scaleError; }
            set
            {
                _scaleError = value;
                OnPropertyChanged("ScaleError");
            }
        }

        /// <summary>
        /// Starts at 1000, and IsDisplayAverBLLength also starts true.
        /// </summary>
        private double _averBLLength = 1000;
        public double AverBLLength
        {
            get { return _averBLLength; }
            set
            {
                _averBLLength = value;
                OnPropertyChanged("AverBLLength");
            }
        }

        /// <summary>
        /// No initializer, so MaxBLLength and MinBLLength both start at 0, and nothing checks that
        /// the minimum stays below the maximum.
        /// </summary>
        private double _maxBLLength;
        public double MaxBLLength
        {
            get { return _maxBLLength; }
            set
            {
                _maxBLLength = value;
                OnPropertyChanged("MaxBLLength");
            }
        }

        private double _minBLLength;
        public double MinBLLength
        {
            get { return _minBLLength; }
            set
            {
                _minBLLength = value;
                OnPropertyChanged("MinBLLength");
            }
        }

        /// <summary>
        /// The only integer limit in the class; it starts at 0.
        /// </summary>
        private int _maxAsyncEdgeNum;
        public int MaxAsyncEdgeNum
        {
            get { return _maxAsyncEdgeNum; }
            set
            {
                _maxAsyncEdgeNum = value;
                OnPropertyChanged("MaxAsyncEdgeNum");
            }
        }

        /// <summary>
        /// HSigma through SigmaAzi all start at 0, and the IsDisplay flags that go with them start
        /// false.
        /// </summary>
        private double _hSigma;
        public double HSigma
        {
            get { return _hSigma; }
            set
            {
                _hSigma = value;
                OnPropertyChanged("HSigma");
            }
        }

        private double _vSigma;
        public double VSigma
        {
            get { return _vSigma; }
            set
            {
                _vSigma = value;
                OnPropertyChanged("VSigma");
            }
        }

        private double _invRelWeakSigma;
        public double InvRelWeakSigma
        {
            get { return _invRelWeakSigma; }
            set
            {
                _invRelWeakSigma = value;
                OnPropertyChanged("InvRelWeakSigma");
            }
        }

        private double _invRelWeakEdgeSigma;
        public double InvRelWeakEdgeSigma
        {
            get { return _invRelWeakEdgeSigma; }
            set
            {
                _invRelWeakEdgeSigma = value;
                OnPropertyChanged("InvRelWeakEdgeSigma");
            }
        }

        private double _relCompCloseSigma;
        public double RelCompCloseSigma
        {
            get { return _relCompCloseSigma; }
            set
            {
                _relCompCloseSigma = value;
                OnPropertyChanged("RelCompCloseSigma");
            }
        }

        private double _relFullLenCloseSigma;
        public double RelFullLenCloseSigma
        {
            get { return _relFullLenCloseSigma; }
            set
            {
                _relFullLenCloseSigma = value;
                OnPropertyChanged("RelFullLenCloseSigma");
            }
        }

        private double _invRelEdgeConstraintSigma;
        public double InvRelEdgeConstraintSigma
        {
            get { return _invRelEdgeConstraintSigma; }
            set
            {
                _invRelEdgeConstraintSigma = value;
                OnPropertyChanged("InvRelEdgeConstraintSigma");
            }
        }

        private double _sigmaAzi;
        public double SigmaAzi
        {
            get { return _sigmaAzi; }
            set
            {
                _sigmaAzi = value;
                OnPropertyChanged("SigmaAzi");
            }
        }

        /// <summary>
        /// Of the IsDisplay flags only those for FixError, ScaleError and AverBLLength start true;
        /// the rest start false.
        /// </summary>
        private bool _isDisplayFixError=true;
        public bool IsDisplayFixError
        {
            get { return _isDisplayFixError; }
            set
            {
                _isDisplayFixError = value;
                OnPropertyChanged("IsDisplayFixError");
            }
        }

        private bool _isDisplayScaleError=true;
        public bool IsDisplayScaleError
        {
            get { return _isDisplayScaleError; }
            set
            {
                _isDisplayScaleError = value;
                OnPropertyChanged("IsDisplayScaleError");
            }
        }

        private bool _isDisplayHSigma;
        public bool IsDisplayHSigma
        {
            get { return _isDisplayHSigma; }
            set
            {
                _isDisplayHSigma = value;
                OnPropertyChanged("IsDisplayHSigma");
            }
        }

        private bool _isDisplayVSigma;
        public bool IsDisplayVSigma
        {
            get { return _isDisplayVSigma; }
            set
            {
                _isDisplayVSigma = value;
                OnPropertyChanged("IsDisplayVSigma");
            }
        }

        /// <summary>
        /// The field is spelled with "Bl" while the property and the notification string use "BL";
        /// the string passed to OnPropertyChanged must match the property name for bindings to
        /// update.
        /// </summary>
        private bool _isDisplayAverBlLength=true;
        public bool IsDisplayAverBLLength
        {
            get { return _isDisplayAverBlLength; }
            set
            {
                _isDisplayAverBlLength = value;
                OnPropertyChanged("IsDisplayAverBLLength");
            }
        }

        private bool _isDisplaySigmaAzi;
        public bool IsDisplaySigmaAzi
        {
            get { return _isDisplaySigmaAzi; }
            set
            {
                _isDisplaySigmaAzi = value;
                OnPropertyChanged("IsDisplaySigmaAzi");
            }
        }

        private bool _isDisplayInvRelEdgeConstraintSigma;
        public bool IsDisplayInvRelEdgeConstraintSigma
        {
            get { return _isDisplayInvRelEdgeConstraintSigma; }
            set
            {
                _isDisplayInvRelEdgeConstraintSigma = value;
                OnPropertyChanged("IsDisplayInvRelEdgeConstraintSigma");
            }
        }

        private bool _isDisplayInvRelWeakSigma;
        public bool IsDisplayInvRelWeakSigma
        {
            get { return _isDisplayInvRelWeakSigma; }
            set
            {
                _isDisplayInvRelWeakSigma = value;
                OnPropertyChanged("IsDisplayInvRelWeakSigma");
            }
        }

        private bool _isDisplayInvRelWeakEdgeSigma;
        public bool IsDisplayInvRelWeakEdgeSigma
        {
            get { return _isDisplayInvRelWeakEdgeSigma; }
            set
            {
                _isDisplayInvRelWeakEdgeSigma = value;
                OnPropertyChanged("IsDisplayInvRelWeakEdgeSigma");
            }
        }

        /// <summary>
        /// Starts false; the two instrument values below keep their defaults of 5 and 3 whatever
        /// this flag holds.
        /// </summary>
        private bool _isInstrumentAccuracyEnable;
        public bool IsInstrumentAccuracyEnable
        {
            get { return _isInstrumentAccuracyEnable; }
            set
            {
                _isInstrumentAccuracyEnable = value;
                OnPropertyChanged("IsInstrumentAccuracyEnable");
            }
        }

        /// <summary>
        /// Separate from FixError: changing one never changes the other.
        /// </summary>
        private double _instrumentFixError = 5;
        public double InstrumentFixError
        {
            get { return _instrumentFixError; }
            set
            {
                _instrumentFixError = value;
                OnPropertyChanged("InstrumentFixError");
            }
        }

        private double _instrumentScaleError = 3;
        public double InstrumentScaleError
        {
            get { return _instrumentScaleError; }
            set
            {
                _instrumentScaleError = value;
                OnPropertyChanged("InstrumentScaleError");
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public GNSSProjectNetType Clone()
        {
            // MemberwiseClone gives a full copy here because every field is a string, double, int
            // or bool, and strings cannot be changed in place.
            return (GNSSProjectNetType)MemberwiseClone();
        }

        /// <summary>
        /// Copies all 28 values through the setters, raising PropertyChanged for each one except
        /// TypeName and Text, even when the value is unchanged. Listeners can see intermediate
        /// states in which some properties already hold the new values and others the old ones. A
        /// null modify throws NullReferenceException before anything is copied.
        /// </summary>
        public void Update(GNSSProjectNetType modify)
        {
            TypeName = modify.TypeName;
            Text = modify.Text;
            FixError = modify.FixError;
            ScaleError = modify.ScaleError;
            AverBLLength = modify.AverBLLength;
            MaxBLLength = modify.MaxBLLength;
            MinBLLength = modify.MinBLLength;
            MaxAsyncEdgeNum = modify.MaxAsyncEdgeNum;
            HSigma = modify.HSigma;
            VSigma = modify.VSigma;
            InvRelWeakSigma = modify.InvRelWeakSigma;
            // RelCompCloseSigma and RelFullLenCloseSigma are copied before InvRelWeakEdgeSigma,
            // unlike the field order; the order only changes the sequence of events, not the final
            // values.
            RelCompCloseSigma = modify.RelCompCloseSigma;
            RelFullLenCloseSigma = modify.RelFullLenCloseSigma;
            InvRelWeakEdgeSigma = modify.InvRelWeakEdgeSigma;
            InvRelEdgeConstraintSigma = modify.InvRelEdgeConstraintSigma;
            SigmaAzi = modify.SigmaAzi;
            IsDisplayFixError = modify.IsDisplayFixError;
            IsDisplayScaleError = modify.IsDisplayScaleError;
            IsDisplayHSigma = modify.IsDisplayHSigma;
            IsDisplayVSigma = modify.IsDisplayVSigma;
            IsDisplayAverBLLength = modify.IsDisplayAverBLLength;
            IsDisplaySigmaAzi = modify.IsDisplaySigmaAzi;
            IsDisplayInvRelEdgeConstraintSigma = modify.IsDisplayInvRelEdgeConstraintSigma;
            IsDisplayInvRelWeakSigma = modify.IsDisplayInvRelWeakSigma;
            IsDisplayInvRelWeakEdgeSigma = modify.IsDisplayInvRelWeakEdgeSigma;
            IsInstrumentAccuracyEnable = modify.IsInstrumentAccuracyEnable;
            // The instrument values are copied last, after the flag that goes with them.
            InstrumentFixError=modify.InstrumentFixError;
            InstrumentScaleError=modify.InstrumentScaleError;
        }
    }
}
