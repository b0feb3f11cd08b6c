/*
 * The host shell's main window and main view model, as plugins and AppBase see them.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public interface IMainWindow
    {
    }

    public interface IMainViewModel
    {
    }
}
