/*
 * Exposes the baseline network adjustment options as bindable properties over one chcpp_adjopt_cs
 * object, which holds all the actual state. Plain values pass straight through to its fields.
 * Pairs of boolean properties present a single mode field as two exclusive choices. Each setter
 * writes the field and then raises PropertyChanged for its own name only, so the two properties in
 * a pair do not announce each other.
 */
using CHCPPBase.BaseDef;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GNSSBase;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public  class BaselineAdjustSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Creating the config up front keeps every wrapper getter from dereferencing null.
        /// Assigning null to BlAdjustConfig later makes all of them throw NullReferenceException.
        /// </summary>
        public BaselineAdjustSetting()
        {
            BlAdjustConfig = new CHCPPBase.BaseDef.chcpp_adjopt_cs();
        }

        /// <summary>
        /// Besides the PropertyChanged event, this is the only state the class keeps.
        /// </summary>
        private chcpp_adjopt_cs _blAdjustConfig;

        public chcpp_adjopt_cs BlAdjustConfig
        {
            get { return _blAdjustConfig; }
            set
            {
                // The new object becomes the shared state as it is, with no field copying. Only
                // BlAdjustConfig is announced, so views bound to the wrapper properties keep their
                // old values until they read them again.
                _blAdjustConfig = value;
                this.OnPropertyChanged("BlAdjustConfig");
            }
        }

        [Display(Name = "IsBadLineAdj", Order = 0)]
        public bool IsBadLineAdj
        {
            // Writing a field through this getter compiles only because chcpp_adjopt_cs is a
            // reference type. Each setter therefore changes the shared object in place, and any
            // other holder of it sees the change.
            get { return BlAdjustConfig.isBadLineAdj; }
            set
            {
                BlAdjustConfig.isBadLineAdj = value;
                this.OnPropertyChanged("IsBadLineAdj");
            }
        }

        [Display(Name = "TauMinFixError", Order = 1)]
        public double TauMinFixError
        {
            get { return BlAdjustConfig.fixError; }
            set
            {
                // No setter in this class checks ranges; zero or negative values are stored as
                // given.
                BlAdjustConfig.fixError = value;
                this.OnPropertyChanged("TauMinFixError");
            }
        }

        [Display(Name = "TauMinScaleError", Order = 2)]
        public double TauMinScaleError
        {
            get { return BlAdjustConfig.scaleError; }
            set
            {
                BlAdjustConfig.scaleError = value;
                this.OnPropertyChanged("TauMinScaleError");
            }
        }

        [Display(Name = "Chi2_A", Order = 3)]
        public double Chi2_A
        {
            get { return BlAdjustConfig.chi2_a; }
            set
            {
                BlAdjustConfig.chi2_a = value;
                this.OnPropertyChanged("Chi2_A");
            }
        }

        [Display(Name = "MaxIter", Order = 4)]
        public int MaxIter
        {
            get { return BlAdjustConfig.maxiter; }
            set
            {
                BlAdjustConfig.maxiter = value;
                this.OnPropertyChanged("MaxIter");
            }
        }

        [Display(Name = "MaxIter", Order = 5)]
        public bool IsSol7Para
        {
            get { return BlAdjustConfig.isSol7Para; }
            set
            {
                BlAdjustConfig.isSol7Para = value;
                this.OnPropertyChanged("IsSol7Para");
            }
        }

        [Display(Name = "CovarianceWeigthMode", Order = 6)]
        public bool CovarianceWeigthMode
        {
            get
            {
                // Returns true only when WeigthMode equals the covariance code. If WeigthMode
                // holds any other value, both this property and FixedErrorWeigthMode read false.
                if (BlAdjustConfig.WeigthMode == (int)EqualAdjustWeigthModeCLRConst.CovarianceWeigthMode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Setting false does not clear the mode but selects the fixed error mode:
                // CovarianceWeigthMode = false makes FixedErrorWeigthMode read true, though only
                // CovarianceWeigthMode is announced.
                if (value)
                {
                    BlAdjustConfig.WeigthMode = (int)EqualAdjustWeigthModeCLRConst.CovarianceWeigthMode;
                }
                else
                {
                    BlAdjustConfig.WeigthMode = (int)EqualAdjustWeigthModeCLRConst.FixedErrorWeigthMode;
                }
                this.OnPropertyChanged("CovarianceWeigthMode");
            }
        }

        [Display(Name = "FixedErrorWeigthMode", Order = 7)]
        public bool FixedErrorWeigthMode
        {
            get
            {
                if (BlAdjustConfig.WeigthMode == (int)EqualAdjustWeigthModeCLRConst.FixedErrorWeigthMode)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Mirrors CovarianceWeigthMode's setter: true writes the fixed error code and
                // false writes the covariance code, and CovarianceWeigthMode is not announced.
                if (value)
                {
                    BlAdjustConfig.WeigthMode =(int)EqualAdjustWeigthModeCLRConst.FixedErrorWeigthMode;
                }
                else
                {
                    BlAdjustConfig.WeigthMode = (int)EqualAdjustWeigthModeCLRConst.CovarianceWeigthMode;
                }
                this.OnPropertyChanged("FixedErrorWeigthMode");
            }
        }

        [Display(Name = "SigmX", Order = 8)]
        public double SigmX
        {
            // The per-axis sigma and ppm properties map one to one onto sigmX/Xppm, sigmY/Yppm and
            // sigmZ/Zppm in the config.
            get { return BlAdjustConfig.sigmX; }
            set
            {
                BlAdjustConfig.sigmX = value;
                this.OnPropertyChanged("SigmX");
            }
        }

        [Display(Name = "XPpm", Order = 9)]
        public double XPpm
        {
            get { return BlAdjustConfig.Xppm; }
            set
            {
                BlAdjustConfig.Xppm = value;
                this.OnPropertyChanged("XPpm");
            }
        }

        [Display(Name = "SigmY", Order = 10)]
        public double SigmY
        {
            get { return BlAdjustConfig.sigmY; }
            set
            {
                BlAdjustConfig.sigmY = value;
                this.OnPropertyChanged("SigmY");
            }
        }

        [Display(Name = "YPpm", Order = 11)]
        public double YPpm
        {
            get { return BlAdjustConfig.Yppm; }
            set
            {
                BlAdjustConfig.Yppm = value;
                this.OnPropertyChanged("YPpm");
            }
        }

        [Display(Name = "SigmZ", Order = 12)]
        public double SigmZ
        {
            get { return BlAdjustConfig.sigmZ; }
            set
            {
                BlAdjustConfig.sigmZ = value;
                this.OnPropertyChanged("SigmZ");
            }
        }

        [Display(Name = "ZPpm", Order = 13)]
        public double ZPpm
        {
            get { return BlAdjustConfig.Zppm; }
            set
            {
                BlAdjustConfig.Zppm = value;
                this.OnPropertyChanged("ZPpm");
            }
        }

        [Display(Name = "Sigma0", Order = 14)]
        public double Sigma0
        {
            get { return BlAdjustConfig.sigma0; }
            set
            {
                BlAdjustConfig.sigma0 = value;
                this.OnPropertyChanged("Sigma0");
            }
        }

        [Display(Name = "RankDeficiencyFreeAdjust", Order = 15)]
        public bool RankDeficiencyFreeAdjust
        {
            get
            {
                // RankDeficiencyFreeAdjust and FixedPointAdjust read the single adjfree field as
                // two complementary flags.
                if (BlAdjustConfig.adjfree == chcpp_adj_free_cs.chcpp_adj_free)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // As with the weight mode, false selects the other option, so setting this
                // property to false switches the config to fixed point adjustment.
                if (value)
                {
                    BlAdjustConfig.adjfree = chcpp_adj_free_cs.chcpp_adj_free;
                }
                else
                {
                    BlAdjustConfig.adjfree = chcpp_adj_free_cs.chcpp_adj_fixed;
                }
                this.OnPropertyChanged("RankDeficiencyFreeAdjust");
            }
        }

        [Display(Name = "FixedPointAdjust", Order = 16)]
        public bool FixedPointAdjust
        {
            get
            {
                if (BlAdjustConfig.adjfree == chcpp_adj_free_cs.chcpp_adj_fixed)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // True writes chcpp_adj_fixed and false writes chcpp_adj_free;
                // RankDeficiencyFreeAdjust is not announced.
                if (value)
                {
                    BlAdjustConfig.adjfree = chcpp_adj_free_cs.chcpp_adj_fixed;
                }
                else
                {
                    BlAdjustConfig.adjfree = chcpp_adj_free_cs.chcpp_adj_free;
                }
                this.OnPropertyChanged("FixedPointAdjust");
            }
        }

        [Display(Name = "FixedStationName", Order = 17)]
        public string FixedStationName
        {
            // The name is stored as given, with no check that it matches a station or that
            // FixedPointAdjust is on.
            get { return BlAdjustConfig.fixname; }
            set
            {
                BlAdjustConfig.fixname = value;
                this.OnPropertyChanged("FixedStationName");
            }
        }

        [Display(Name = "ConstraintAdjust3D", Order = 18)]
        public bool ConstraintAdjust3D
        {
            get
            {
                // EqualAdjustConstraintConst values are cast to chcpp_adj_constraint_cs, so the
                // two enums must share numeric values for these comparisons and assignments to
                // agree.
                if (BlAdjustConfig.adjconstraint == (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint3D)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // True selects the 3D constraint and false the 2D one; ConstraintAdjust2D is not
                // announced.
                if (value)
                {
                    BlAdjustConfig.adjconstraint = (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint3D;
                }
                else
                {
                    BlAdjustConfig.adjconstraint = (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint2D;
                }
                this.OnPropertyChanged("ConstraintAdjust3D");
            }
        }

        [Display(Name = "ConstraintAdjust2D", Order = 19)]
        public bool ConstraintAdjust2D
        {
            get
            {
                // If adjconstraint holds any value other than the 2D or 3D code, both constraint
                // properties read false.
                if (BlAdjustConfig.adjconstraint == (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint2D)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Mirrors ConstraintAdjust3D: true writes the 2D code and false writes the 3D
                // code.
                if (value)
                {
                    BlAdjustConfig.adjconstraint = (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint2D;
                }
                else
                {
                    BlAdjustConfig.adjconstraint = (chcpp_adj_constraint_cs)EqualAdjustConstraintConst.Constraint3D;
                }
                this.OnPropertyChanged("ConstraintAdjust2D");
            }
        }

        [Display(Name = "ConstraintAdjust2D", Order = 19)]
        public bool ElevationFit
        {
            get
            {
                // Returns true only when elevfit equals chcpp_elev_fit.
                if (BlAdjustConfig.elevfit == chcpp_elev_fit_cs.chcpp_elev_fit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    BlAdjustConfig.elevfit = chcpp_elev_fit_cs.chcpp_elev_fit;
                }
                else
                {
                    BlAdjustConfig.elevfit = chcpp_elev_fit_cs.chcpp_elev_nofit;
                }
                this.OnPropertyChanged("ElevationFit");
            }
        }

        #region==================INotifyPropertyChangedHelper==================================
        /// <summary>
        /// WPF bindings subscribe here through INotifyPropertyChanged, and the event is raised on
        /// whichever thread runs the setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checking for subscribers avoids invoking a null delegate. The event fires on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
