using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARComms;
using CalroVex.InstrumentARUI.General;

namespace CalroVex.InstrumentARUI.Panels
{
    /// <summary>
    /// Dockable tool window that lists the instrument's comms traffic. Its context menu clears the
    /// list or copies the whole buffer to the clipboard.
    /// </summary>
    public class CommsDisplayPanel : ArPanelBase
    {
        public const string KeyStr = "CommsDisplayPanel";

        private readonly CommsDisplayListView _commsDisplayListView;

        public CommsDisplayPanel(IInstrumentAr instrument)
            : base(KeyStr, instrument)
        {
            Title = "Comms Display";
            DockSize = new Size(400, 300);

            var menu = new ContextMenuStrip();
            menu.Items.Add("Clear", null, OnClearClick);
            menu.Items.Add("Copy", null, OnCopyClick);

            // Only instruments that also implement IInstrumentArComms feed the list.
            _commsDisplayListView = new CommsDisplayListView
            {
                Dock = DockStyle.Fill,
                ContextMenuStrip = menu,
                InstrumentComms = instrument as IInstrumentArComms
            };
            Controls.Add(_commsDisplayListView);
        }

        private void OnClearClick(object sender, EventArgs e)
        {
            _commsDisplayListView.ClearDisplay();
        }

        private void OnCopyClick(object sender, EventArgs e)
        {
            _commsDisplayListView.CopyCommsToClipboard();
        }

        /// <summary>
        /// Detaches the list from the comms buffer before the child controls are disposed.
        /// </summary>
        protected override void DisposeMain(bool disposing)
        {
            _commsDisplayListView.InstrumentComms = null;
            base.DisposeMain(disposing);
        }
    }
}
