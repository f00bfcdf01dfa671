/*
 * Shows whether the OSP accessory is connected in a status-bar label. Tick reads the status from
 * the required control and caches it. It rewrites the label when the status changes or on the
 * first call.
 */
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.StatusBar
{
    internal class ArOspAccessoryPanel : ArStatusLabelPanelBase
    {
        public ArOspAccessoryPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        { }

        /// <summary>
        /// Starts at NotConfigured, so a first reading of NotConfigured is not a change; the
        /// FirstTime flag still makes that first Tick write the label.
        /// </summary>
        private OspAccessoryStatus _lastState = OspAccessoryStatus.NotConfigured;

        public override void Tick()
        {
            bool refreshStatus = false;
            IArInstrumentControllers instrumentController = ArInstrumentHelper.GetInstrumentControllers(Instrument);
            // Read fresh from the instrument's controllers on every Tick; only the last status is
            // kept between calls.
            OspAccessoryStatus status = instrumentController.RequiredControl.OspAccessoryStatus;
            if (status != _lastState)
            {
                _lastState = status;
                refreshStatus = true;
            }

            if (refreshStatus || FirstTime)
            {
                // Only Connected and PartialConnect produce text; every other status,
                // NotConfigured included, clears the label text.
                switch (status)
                {
                    case OspAccessoryStatus.Connected:
                        TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.OspAccessoryStatusText, Resources.OspAccessoryConnected);
                        break;
                    case OspAccessoryStatus.PartialConnect:
                        TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.OspAccessoryStatusText, Resources.OspAccessoryPartialConnected);
                        break;
                    default:
                        TheLabel.Text = string.Empty;
                        break;
                }
                FirstTime = false;
            }

        }
    }
}
