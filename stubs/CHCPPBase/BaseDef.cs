// Stand-in for CHCPPBase.BaseDef (the maker's baseline/adjustment engine): the network-adjustment
// options record and its constant sets, as 002's BaselineAdjustSetting reads and writes them.
namespace CHCPPBase.BaseDef
{
    public enum chcpp_adj_free_cs
    {
        chcpp_adj_free = 0,
        chcpp_adj_fixed = 1
    }

    public enum chcpp_adj_constraint_cs
    {
        chcpp_adj_constraint_2d = 0,
        chcpp_adj_constraint_3d = 1
    }

    public enum chcpp_elev_fit_cs
    {
        chcpp_elev_nofit = 0,
        chcpp_elev_fit = 1
    }

    public enum EqualAdjustWeigthModeCLRConst
    {
        CovarianceWeigthMode = 0,
        FixedErrorWeigthMode = 1
    }

    public enum EqualAdjustConstraintConst
    {
        Constraint2D = 0,
        Constraint3D = 1
    }

    /// <summary>Options of a baseline network adjustment.</summary>
    public class chcpp_adjopt_cs
    {
        public bool isBadLineAdj;
        public double fixError;
        public double scaleError;
        public double chi2_a;
        public int maxiter;
        public bool isSol7Para;
        public int WeigthMode;
        public double sigmX;
        public double sigmY;
        public double sigmZ;
        public double Xppm;
        public double Yppm;
        public double Zppm;
        public double sigma0;
        public chcpp_adj_free_cs adjfree;
        public string fixname;
        public chcpp_adj_constraint_cs adjconstraint;
        public chcpp_elev_fit_cs elevfit;
    }
}
