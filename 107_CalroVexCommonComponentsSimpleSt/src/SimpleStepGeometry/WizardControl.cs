/*
 * TabControl that hides its tab headers at run time by answering TCM_ADJUSTRECT itself; the
 * designer still shows them.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	//hide the tab headers outside the designer
	class WizardControl : TabControl
	{
		const int TCM_ADJUSTRECT = 0x1328;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == TCM_ADJUSTRECT && !this.DesignMode)
			{
				m.Result = (IntPtr)1;
				return;
			}
			base.WndProc(ref m);
		}
	}
}
