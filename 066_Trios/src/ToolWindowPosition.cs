using System.Drawing;
using ActiproSoftware.UIStudio.Dock;

namespace Trios
{
    /// <summary>
    /// Where a tool window was when it was closed (its docked and floating size and place and its
    /// state), kept by window key so the window reopens where it was.
    /// </summary>
    public class ToolWindowPosition
    {
        public string Key { get; set; }

        public Size DockedSize { get; set; }

        public Point FloatingLocation { get; set; }

        public Size FloatingSize { get; set; }

        public ToolWindowState State { get; set; }
    }
}
