using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// This is a workaround for getting a combobox in a non-click drop down mode.
    /// The hack is to cause the dropdown to be shown if a mouse down event, came
    /// from the combobox, was not followed by a drop down event.
    /// </summary>
    public abstract class  ManualDropDownComboBox : ComboBox
    {
        private const uint WM_LBUTTONDOWN = 0x0201;
        private const uint WM_LBUTTONUP = 0x0202;

        private static bool _mouseButtonDown;
        private static bool _dropDownShown;

        protected abstract void ShowDropDown();

        protected override void WndProc(ref Message m)
        {
            // Windows Forms reflects the parent's WM_COMMAND back to the combo box with WM_REFLECT
            // added; CBN_DROPDOWN sits in the high word of wParam.
            if (m.Msg == NativeMethods.WM_REFLECT + NativeMethods.WM_COMMAND )
            {
                if (NativeMethods.HIWORD((int)m.WParam) == NativeMethods.CBN_DROPDOWN )
                {
                    _dropDownShown = true;

                    ShowDropDown();
                    // Returning here keeps the reflected notification from the base ComboBox;
                    // ShowDropDown handles the drop-down instead.
                    return;
                }
            }
            else
            {
                if (m.Msg == WM_LBUTTONUP && !_mouseButtonDown )
                {
                    //
                    // Convert the left button up message into a left button down message
                    // This will cause the drop down event to be fired
                    //
                    m.Msg =(int) WM_LBUTTONDOWN;  
                    _dropDownShown = false;

                    base.WndProc(ref m);

                    //
                    // Drop down was not displayed, so call the virtual drop down method
                    //
                    if (!_dropDownShown )
                    {
                        ShowDropDown();
                    }

                    // Restored so the checks below clear the button flag and the base class
                    // receives the real button-up.
                    m.Msg =(int) WM_LBUTTONUP;  
                }
                if (m.Msg == WM_LBUTTONDOWN)
                {
                    _mouseButtonDown = true;
                }
                if (m.Msg == WM_LBUTTONUP)
                {
                    _mouseButtonDown = false;
                }
            }

            base.WndProc(ref m);
        }
    }
}
