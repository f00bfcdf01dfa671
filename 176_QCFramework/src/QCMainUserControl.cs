/*
 * Builds the fixed 1280x800 main screen from the designer layout, then docks it to fill its
 * parent, sized to content.
 */
using System.Windows.Forms;
using QCFramework.Properties;

namespace QCFramework
{
    public partial class QCMainUserControl : UserControl
    {
        public QCMainUserControl()
        {
            InitializeComponent();
            AutoSize = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
    }
}
