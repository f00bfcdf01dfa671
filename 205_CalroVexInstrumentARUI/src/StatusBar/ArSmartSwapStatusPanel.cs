/*
 * Shows the geometry's smart swap status string in a status-bar label. The label is refreshed on a
 * Tick only when the string differs from the cached one, or on the first call.
 */
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.StatusBar
{
    internal class ArSmartSwapStatusPanel : ArStatusLabelPanelBase
    {
        public ArSmartSwapStatusPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        { }

        /// <summary>
        /// Starts null; a null status on the first Tick is no change, but FirstTime still writes
        /// the label.
        /// </summary>
        private string _lastState;

        public override void Tick()
        {
            bool refreshStatus = false;
            IArInstrumentGeometry geom = ArInstrumentHelper.GetInstrumentGeometry(Instrument);
            string status = geom.SmartSwapStatus;
            // String != compares values, so a new string object with the same text does not cause
            // a refresh.
            if (_lastState != status)
            {
                _lastState = status;
                refreshStatus = true;
            }

            if (refreshStatus || FirstTime)
            {
                TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapStatusText, status);
                FirstTime = false;
            }
        }
    }
}
