/*
 * Shows the oven doors state in a status-bar label. Each Tick reads OvenStatus from the required
 * control. When it differs from the cached integer, Tick formats it through the oven state
 * variable and writes it into the label's resource text.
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
    internal class ArOvenDoorsPanel : ArStatusLabelPanelBase
    {
        public ArOvenDoorsPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        { }

        /// <summary>
        /// The Int.MinValue sentinel makes the first reading always count as a change.
        /// </summary>
        private int _lastState = int.MinValue;

        public override void Tick()
        {
            string statusText = string.Empty;
            bool refreshStatus = false;
            IArInstrumentControllers instrumentController = ArInstrumentHelper.GetInstrumentControllers(Instrument);
            OvenState status = instrumentController.RequiredControl.OvenStatus;
            if (((int)status) != _lastState)
            {
                // Example: an OvenState whose integer value is 0 is formatted as item 2, while the
                // cache keeps the unshifted value.
                statusText = FormatValue(ARVariableConstants.AROvenState, (int)status + 2);// the ln contains the displayed items which are offset from the core values.
                _lastState = (int)status;
                refreshStatus = true;
            }

            if (refreshStatus || FirstTime)
            {
                TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.OvenDoorsStatusText, statusText);
                FirstTime = false;
            }

        }
    }
}
