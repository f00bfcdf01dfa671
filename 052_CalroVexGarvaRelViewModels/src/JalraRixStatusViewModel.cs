/*
 * Extends the status view model with a formatted pressure reading. The constructor looks up the
 * pressure variable once. Each UpdateReadings call first runs the base update, then, if that
 * variable exists, reads the pressure from the cortex's real-time signal list. The value is
 * scaled, converted for display, and the display units are appended.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentJalraRix;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.ThermalCommon;

namespace CalroVex.GarvaRel.ViewModels
{
    /// <summary>View model to be used for the status display</summary>
    public class JalraRixStatusViewModel : StatusViewModel, IRuboTgaStatusViewModel
    {
        #region Private Fields
        private readonly IVariableDisplay _pressureVariable;
        private string _pressureReading;

        #endregion

        #region Constructor

        public JalraRixStatusViewModel(IUnitsService unitsService, IExecutionService executionService) : base(unitsService, executionService)
        {

            // If this lookup returns null, UpdateReadings skips the pressure reading altogether.
            _pressureVariable = AppVariablesHelper.VariablesHandler.GetVariable(ThermalVariableConstants.Pressure);
           
        }

        #endregion


        protected override void UpdateReadings()
        {
            base.UpdateReadings();
            if (_pressureVariable != null)
                {
                    var rtSignals = Model.Cortex.RealTimeSignalsStatus as MercuryRealTimeSignalsStatus;
                    // The instrument's pressure enum value is 1-based, so a value of 5 reads
                    // SignalList[4].
                    var pressure = rtSignals.SignalList[ (Model as IJalraRixInstrument).GetPressureEnum() - 1];                   
                    
                    // The raw signal is multiplied by 1.0e5 before conversion, so 1.2 is passed as
                    // 120000. The text is then built as the converted value, a space, and the
                    // units.
                    PressureReading = UnitsService.ConvertToDisplay(_pressureVariable, pressure * 1.0e5, false) + " " + UnitsService.GetDisplayUnits(_pressureVariable);
                }


        }

        #region Properties

        public string PressureReading
        {
            get { return _pressureReading; }
            protected set
            {
                // Equal values return early, so repeated identical readings raise no notification.
                if (_pressureReading == value)
                    return;

                RaisePropertyChanged(value, ref _pressureReading, () => PressureReading);
            }
        }
        #endregion
    }
}
