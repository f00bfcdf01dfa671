/*
 * Shows one accessory's status in a status-bar label, polled on each Tick. Tick compares the
 * accessory's state and status text with the values cached from the previous call. It rewrites the
 * label only when either one changed or on the first call. A not-configured accessory gets an
 * empty, hidden label.
 */
namespace CalroVex.InstrumentARUI.StatusBar
{
    using System;
    using System.Globalization;
    using CalroVex.CommonComponents.InstrumentAR.Accessories;
    using CalroVex.Utils;
    using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

    internal class ArAccessoryStatusPanel : ArStatusLabelPanelBase
    {
        public ArAccessoryStatusPanel(IStatusBarLabel theLabelIn, IArAccessory accessory)
            : base(theLabelIn)
        {
            Accessory = accessory;
        }

        private IArAccessory Accessory
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at Int32.MinValue so the first Tick always sees a change, whatever the
        /// accessory's state.
        /// </summary>
        private int _lastState = Int32.MinValue;

        private string _lastStatusText;

        public override void Tick()
        {
            string accessoryStatusText = string.Empty;
            bool refreshStatus = false;

            ArAccessoryState status = Accessory.Status;
            // updated status text.
            string currentStatusText = Accessory.StatusText;
            // The comparison is case-sensitive, so a text change that only alters letter case
            // still counts as a change.
            if (( (int)status != _lastState) || (string.Compare(currentStatusText, _lastStatusText, false, CultureInfo.CurrentCulture) != 0))
            {
                if ((int)status != (int)ArAccessoryState.NotConfigured)
                {
                    accessoryStatusText = currentStatusText;
                }
               
                refreshStatus = true;
                _lastState = (int)status;
                _lastStatusText = currentStatusText;
            }

            if (refreshStatus || FirstTime)
            {
                TheLabel.Text = !String.IsNullOrEmpty(accessoryStatusText) ? string.Format(CultureInfo.CurrentCulture, Resources.AccessoryStatusText, Accessory.Name, accessoryStatusText) : String.Empty ;
                TheLabel.Visible = !((int)status == (int)ArAccessoryState.NotConfigured);
                FirstTime = false;
            }
        }
    }
}
