using System.Windows.Forms;
using CalroVex.Common.LightListView;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// Printable light list view used for the asphalt result tables. Adds the number of text
    /// lines a column header holds, the alternate-column colouring switch and the width kept
    /// free for the vertical scroll bar when sizing columns.
    /// </summary>
    public class VerticalLightListView : PrintableLightListView
    {
        /// <summary>
        /// The number of text lines a column header holds.
        /// </summary>
        public virtual int HeaderCellCount { get { return 1; } }

        /// <summary>
        /// Gets or sets whether alternate columns are coloured.
        /// </summary>
        public bool AlternateColumnColor { get; set; }

        /// <summary>
        /// The width kept free for the vertical scroll bar.
        /// </summary>
        public int ScrollBarWidth
        {
            get { return SystemInformation.VerticalScrollBarWidth; }
        }
    }
}
