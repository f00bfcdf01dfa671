/*
 * Button that shows the info image, switches to the pressed image while the mouse button is held
 * down, and restores it on release.
 */
using System.Windows.Forms;
using System.Drawing;

namespace QCFramework
{
    public class QCImageButton : Button
    {
        public QCImageButton()
        {
            this.Image = Properties.Resources.info;
            this.MouseDown += (s, a) =>
            {
                this.Image = Properties.Resources.info_pressed;
            };
            this.MouseUp += (s, a) =>
            {
                this.Image = Properties.Resources.info;
            };
        }
    }
}
