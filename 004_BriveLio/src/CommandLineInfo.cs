/*
 * Holds a shared, publicly settable message text announcing a completed conversion.
 */
namespace BriveLio
{
    class CommandLineInfo
    {
        public CommandLineInfo()
        { }
        public static string INFO_CONVERTION_DONE = "Info:Converting successfully completed!";
    }
}
