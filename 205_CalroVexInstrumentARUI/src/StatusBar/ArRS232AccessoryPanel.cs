/*
 * Shows the circulator accessory in a status-bar label when the temperature system is the
 * circulator, and clears the label otherwise. Tick caches both the RS232 accessory value and the
 * temperature system, so a switch in either one triggers a rewrite. The accessory value is
 * formatted through the RS232 accessory variable. Values other than IPUMP and LAULA are shown as
 * the variable's value 0 instead.
 */
using System.Globalization;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using CalroVex.CommonComponents.ApplicationSupport;

namespace CalroVex.InstrumentARUI.StatusBar
{
    internal class ArRS232AccessoryPanel : ArStatusLabelPanelBase
    {
        public ArRS232AccessoryPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        { }

        private int _lastState = int.MinValue;

        /// <summary>
        /// Caching the temperature system makes the label appear or clear when only the system
        /// changes and the accessory stays the same.
        /// </summary>
        private TemperatureSystem _lastTemperatureSystem = TemperatureSystem.Default;

        public override void Tick()
        {
            string statusText = string.Empty;
            bool refreshStatus = false;
            IArInstrumentControllers instrumentController = ArInstrumentHelper.GetInstrumentControllers(Instrument);
            RS232Accessories status = instrumentController.RequiredControl.RS232Accessory;
            TemperatureSystem temperatureSys = instrumentController.TemperatureControl.CurrentTemperatureSystem;
            // A change in either value refreshes the label, so statusText is filled before the
            // branch below uses it.
            if (((int)status != _lastState) || (temperatureSys != _lastTemperatureSystem))
            {
                statusText = FormatValue( ARVariableConstants.ARRS232Accessory, (int)status);
                _lastState = (int)status;
                _lastTemperatureSystem = temperatureSys;
                refreshStatus = true;
            }

            if (refreshStatus || FirstTime)
            {
                // Only show the circulator panel if the RS232Accessory is set to circulator
                if (instrumentController.TemperatureControl.CurrentTemperatureSystem == TemperatureSystem.Circulator)
                {
                    string circNoneText = statusText;
                    // Example: with the circulator selected and the accessory IPUMP, the IPUMP
                    // text is shown; with any other accessory value, the text for value 0 replaces
                    // it.
                    if (status == RS232Accessories.IPUMP ||
                        status == RS232Accessories.LAULA)
                    {
                        // statusText already = IPUMP or LAULA.
                    }
                    else
                    {
                        // Status includes "Not Configured" or "RS232"
                        // Circulator status should show "None"
                        circNoneText = FormatValue(ARVariableConstants.ARRS232Accessory, 0);
                    }
                    TheLabel.Text = string.Format(CultureInfo.CurrentCulture, Resources.CirculatorStatus, circNoneText);
                }
                else
                {
                    TheLabel.Text = string.Empty;
                }
                FirstTime = false;
            }

        }
    }
}
