/*
 * Fixed list of ten frequency strings in ascending order, starting with "0.0", read by index from
 * zero.
 */
namespace BriveLio
{
    public class RadioFreqChannelCls
    {
        public static string[] RadioFreqs = { "0.0","456.05", 
                                              "456.55","457.05",
                                              "458.05","459.05",
                                              "460.05","461.05",
                                              "462.05","462.55"}; 
    }
}
