/*
 * Builds a docked tool window whose scalar list fills the panel and shares one context menu with a
 * RealTimePanelScalars helper made around the instrument. The helper fills the list once at
 * construction; after that, each timer tick asks it to refresh only when it needs to. Disposal
 * stops the timer before it releases the helper and the menu.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.FormHelper.ScalarView;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Tool window showing the instrument's real-time scalars in a scalar list, with the context
    /// menu that picks which scalars are shown. The list is refreshed by polling, twice a second.
    /// </summary>
    public class RealTimePanel : DockCntrlBase
    {
        public const string KeyStr = "RealTimePanel";

        private readonly ScalarListView _scalarList = new ScalarListView();
        private readonly ContextMenuStrip _contextMenu = new ContextMenuStrip();
        private readonly RealTimePanelScalars _scalars;
        private readonly Timer _timer = new Timer();

        public RealTimePanel(IRealTimeProvider instrument) : base(KeyStr)
        {
            this.Title = "Real Time";
            Dock = DockStyle.Fill;

            _scalarList.Dock = DockStyle.Fill;
            _scalarList.ContextMenuStrip = _contextMenu;
            Controls.Add(_scalarList);

            _scalars = new RealTimePanelScalars(instrument, _scalarList, _contextMenu);
            // Forcing an update fills the list at once instead of waiting up to 500 ms for the
            // first tick.
            _scalars.ForceDataUpdate();

            _timer.Interval = 500;
            _timer.Tick += TimerOnTick;
            _timer.Start();
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            _scalars.UpdateIfRequired();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is stopped and unhooked first, so no tick can reach _scalars after it
                // is disposed.
                _timer.Stop();
                _timer.Tick -= TimerOnTick;
                _timer.Dispose();
                _scalars.Dispose();
                _contextMenu.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
