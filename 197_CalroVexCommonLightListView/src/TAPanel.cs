using System.Windows.Forms;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// This class is used for buffered display to avoid objects overlapping during drag-moves or resizing.
    /// </summary>
    public sealed class TAPanel : Panel
    {
        /// <summary>
        /// Double buffering is the only change from a plain Panel.
        /// </summary>
        public TAPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
