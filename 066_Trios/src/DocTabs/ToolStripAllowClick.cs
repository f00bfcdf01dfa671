/*
 * Makes a ToolStrip treat a left-button release with no recorded press as a full click, by
 * handling a synthetic press first.
 */
using System.Windows.Forms;

namespace Trios.DocTabs
{
    class ToolStripAllowClick : ToolStrip
    {
        private const uint WM_LBUTTONDOWN = 0x201;
        private const uint WM_LBUTTONUP = 0x202;
        /// <summary>
        /// Static, so one flag is shared by every instance.
        /// </summary>
        private static bool _mouseButtonDown;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONUP && !_mouseButtonDown)
            {
                // Handled as a press, then restored so the code below clears the flag and passes
                // the release on.
                m.Msg = unchecked((int)WM_LBUTTONDOWN);
                base.WndProc(ref m);
                m.Msg = unchecked((int)WM_LBUTTONUP);
            }
            if (m.Msg == WM_LBUTTONDOWN)
                _mouseButtonDown = true;
            if (m.Msg == WM_LBUTTONUP)
                _mouseButtonDown = false;
            base.WndProc(ref m);
        }
    }
}
