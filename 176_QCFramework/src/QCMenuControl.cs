/*
 * Builds a labelled image button whose picture depends on a menu button type, and swaps to a
 * pressed picture while the mouse is held down.
 */
using System.Drawing;
using System.Windows.Forms;
using QCFramework.Properties;

namespace QCFramework
{
    public partial class QCMenuControl : UserControl
    {
        public QCMenuControl(string text = null, QCMenuButtonType buttonType = QCMenuButtonType.SETTINGS, 
            bool topLabel = true)
        {
            InitializeComponent();
            
            // A null text keeps the label text set by the designer.
            if (text != null)
                this.Label.Text = text;

            // With topLabel false, the label docks under the button instead of above it.
            if (!topLabel)
                this.Label.Dock = System.Windows.Forms.DockStyle.Bottom;
                

            this.Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Button.FlatAppearance.BorderSize = 0;
            this.Button.Image = Resources.info;

            Image image = null;
            Image pressed_image = null;

            // Each type picks a normal and pressed image pair; any other value falls back to the
            // info pair.
            switch (buttonType)
            {
                case QCMenuButtonType.INFO:
                    image = Resources.info;
                    pressed_image = Resources.info_pressed;
                    break;
                case QCMenuButtonType.SETTINGS:
                    image = Resources.settings;
                    pressed_image = Resources.settings_pressed;
                    break;
                case QCMenuButtonType.SIGNALS:
                    image = Resources.signals;
                    pressed_image = Resources.signals_pressed;
                    break;
                default:
                    image = Resources.info;
                    pressed_image = Resources.info_pressed;
                    break;
            }
            this.Button.Image = image;
            // The handlers capture the chosen pair, so MouseUp restores the normal image after
            // each press.
            this.Button.MouseDown += ((s, a) => this.Button.Image = pressed_image);
            this.Button.MouseUp += ((s, a) => this.Button.Image = image);
        }
    }
}
