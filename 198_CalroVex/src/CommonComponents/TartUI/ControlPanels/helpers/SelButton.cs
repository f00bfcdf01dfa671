/*
 * A flat button with a 2-pixel border whose Selected flag also switches its background between sky
 * blue and the system control color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.ControlPanels.helpers
{
    public class SelButton : Button
    {
        private bool _isSelected;

        public SelButton()
        {
            // Going through the property applies the unselected background at construction.
            Selected = false;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 2;
        }

        public bool Selected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                BackColor = _isSelected ? Color.SkyBlue : SystemColors.Control;
            }
        }
    }
}
