/*
 * Turns a signal strength reading into one of four text labels from the resources: none, low,
 * middle or high.
 */
namespace BriveLio
{
    public class BTStrength
    {
        public static string getSignalStrength(double strength)
        {
            string SignalStr = Properties.Resources.strSignalNone;
            // Ranges are half-open. -90 up to but not including -70 is low, -70 up to -60 is
            // middle, and -60 up to 0 is high. So -65 gives middle, while -95 or 0 keeps the none
            // label.
            if (strength >= -90 && strength < -70)
            {
                SignalStr = Properties.Resources.strSignalLow;
            }
            else if (strength >= -70 && strength < -60)
            {
                SignalStr = Properties.Resources.strSignalMiddle;
            }
            else if (strength >= -60 && strength < 0)
            {
                SignalStr = Properties.Resources.strSignalHigh;
            }
            return SignalStr;
        }
    }
}
