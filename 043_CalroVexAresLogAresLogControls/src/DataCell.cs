using System.Drawing;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLog.AresLogControls
{
    /// <summary>
    /// One cell of the value panel: shows the name of a TOC entry and, on each Update, the value
    /// the instrument database holds for it.
    /// </summary>
    public class DataCell : UserControl
    {
        private readonly Label nameLabel = new Label();
        private readonly Label valueLabel = new Label();
        private TocDef td;

        public DataCell()
        {
            nameLabel.AutoSize = true;
            nameLabel.Dock = DockStyle.Top;
            valueLabel.AutoSize = true;
            valueLabel.Dock = DockStyle.Top;
            valueLabel.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(valueLabel);
            Controls.Add(nameLabel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// The TOC entry this cell shows.
        /// </summary>
        public TocDef TD
        {
            get { return td; }
            set
            {
                td = value;
                nameLabel.Text = td.ToString();
                valueLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// Reads the current value of TD from the database and shows it.
        /// </summary>
        public void Update(ISuperTartDB tart)
        {
            object value = tart.GetObject(td);
            valueLabel.Text = value == null ? string.Empty : value.ToString();
        }
    }
}
