/*
 * Shows the gap monitor mode in a status-bar label. Each Tick reads the mode as an integer from
 * the gap control's scalar bucket. When it differs from the cached value, Tick formats it through
 * the gap monitor mode variable and writes it into the label's resource text.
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
    internal class ArGapMonitorModeStatusPanel : ArStatusLabelPanelBase
    {
        public ArGapMonitorModeStatusPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        { }

        /// <summary>
        /// The Int.MinValue sentinel forces the first read to count as a change.
        /// </summary>
        private int _lastState = int.MinValue;

        public override void Tick()
        {
            string statusText = string.Empty;
            bool refreshStatus = false;
            IArInstrumentControllers instrumentController = ArInstrumentHelper.GetInstrumentControllers(Instrument);
            // The bucket holds the mode as a plain int, which is cast to GapMonitorMode and back
            // to int for comparing and formatting.
            GapMonitorMode monitorMode = (GapMonitorMode)((IInstrControlBase)instrumentController.GapControl).Bucket[ArGapControlHelper.GapMonitorModeScalarId].GetInt();
            if (((int)monitorMode) != _lastState)
            {
                statusText = FormatValue(ARVariableConstants.GapMonitorMode, (int)monitorMode);
                refreshStatus = true;
                _lastState = (int)monitorMode;
            }

            if (refreshStatus || FirstTime)
            {
                TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.GapMonitorModeStatusText, statusText);
                FirstTime = false;
            }

        }
    }
}
