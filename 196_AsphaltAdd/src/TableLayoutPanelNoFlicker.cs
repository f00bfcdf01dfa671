namespace AsphaltAdd
{
    using System.Windows.Forms;
    using CalroVex.Utils;

    /// <summary>
    /// This panel is the replacement of the Table Layout panel to identify when Double bufferring needs to be changed.
    /// As per the guidelines, doube bufferring should be done only when needed.
    /// </summary>
    public class TableLayoutPanelNoFlicker : TableLayoutPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableLayoutPanelNoFlicker"/> class.
        /// </summary>
        public TableLayoutPanelNoFlicker()
        {
            // Double buffering removes flicker while the table lays out its child controls and
            // they repaint.
            this.DoubleBuffered = true;
        }
    }
}
