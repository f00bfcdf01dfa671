using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    class WizardControl : TabControl
    {
        /// <summary>
        /// Handle the Windows messages to hide the tab header of the tab control.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Answering this message with 1 hides the tab headers. Design mode passes it on, so
            // the designer still shows them.
            if (m.Msg == 0x1328 && !DesignMode)
                m.Result = (IntPtr)1;
            else
                base.WndProc(ref m);
        }
    }
}
