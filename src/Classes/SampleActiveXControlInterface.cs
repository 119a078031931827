using System.Runtime.InteropServices;

namespace ZC_Word_Plugin.Classes
{
    /// <summary>
    /// The COM face of the task pane control that Word hosts through CreateCTP. Word calls nothing
    /// on it, so it declares no members.
    /// </summary>
    [ComVisible(true)]
    public interface SampleActiveXControlInterface
    {
    }
}
