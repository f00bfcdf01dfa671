/*
 * Shows one button that, while an instrument is connected and neither busy nor running, sends a
 * menu command to the application's command consumer. The command is named by the button's Tag.
 */
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    using System;
    using System.Windows.Forms;
    using CalroVex.CommonComponents.ApplicationSupport;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.Utils;

    public partial class StoreEventLogSection
    {
        public StoreEventLogSection()
        {
            this.InitializeComponent();
        }

        protected override InstrumentGeneral.CalibrationRequiredState CalibrationState
        {
            get
            {
                return InstrumentGeneral.CalibrationRequiredState.None;
            }
        }

        protected override void OnConnected()
        {
            base.OnConnected();
            this.UpdateControls();
        }

        protected override void UpdateControls()
        {
            if (base.Instrument != null)
            {
                // Disabled during both busy and running states.
                bool busy = base.Instrument.IsBusy || base.Instrument.IsRunning;
                this.storeButton.Enabled = !busy;
            }
            else
            {
                // No instrument means no log to store, so the button stays off.
                this.storeButton.Enabled = false;
            }
            base.State = this.CalibrationState;
        }

        private void StoreButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                // The Tag is "ARStoreEventLog", set in InitializeComponent. It is wrapped as a
                // menu item so the command runs through the same handler as the menu.
                ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(button.Tag.ToString()));
            }
        }
    }
}
