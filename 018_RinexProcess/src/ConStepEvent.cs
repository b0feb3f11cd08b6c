/*
 * Defines the callback shape used to report step events.
 */
namespace RinexProcess
{
    /// <summary>
    /// Handlers receive the object raising the event and its ConStepEventArgs.
    /// </summary>
    public delegate void ConStepEvent(object sender, ConStepEventArgs e);
}
