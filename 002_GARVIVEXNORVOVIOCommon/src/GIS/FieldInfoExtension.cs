/*
 * Picks a Telerik picker mode from a field's DateFormat: a slash marks a date part and a colon a
 * time part.
 */
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public static class FieldInfoExtension
    {
        public static InputMode GetInputMode(this FieldInfo fi)
        {
            bool isDateFormat = fi.DateFormat.IndexOf("/") >= 0;
            bool isTimeFormat = fi.DateFormat.IndexOf(":") >= 0;
            if (isDateFormat && isTimeFormat)
            {
                return InputMode.DateTimePicker;
            }
            else if (isDateFormat)
            {
                return InputMode.DatePicker;
            }
            else if (isTimeFormat)
            {
                return InputMode.TimePicker;
            }
            // A format with neither mark gets the combined picker, as one with both does.
            return InputMode.DateTimePicker;
        }
    }
}
