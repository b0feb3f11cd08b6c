using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
    /// <summary>
    /// Base of the docked list and chart windows (automatic-check list, charts, serial ports).
    /// </summary>
    public class DockForm : DockContent
    {
    }
}
