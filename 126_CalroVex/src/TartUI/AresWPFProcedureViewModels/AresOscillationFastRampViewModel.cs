/*
 * Oscillation fast ramp view model that, on construction, normalises every multiwave type entry in
 * ValidatableProperties: a value of 2 is kept and any other value is set to 1. It passes a fixed
 * true as the base constructor's transient data collection flag, so callers can set only the
 * continuous oscillation flag.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.TartADC.AresG3;
using CalroVex.TartSupport.AresG3.TartUI.ViewModels;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region AresOscillationFastRampViewModel

    public class AresOscillationFastRampViewModel : BaseAresOscillationViewModel
    {
        public AresOscillationFastRampViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true)
            : base(doc, scalars, limits, instrument, supportContinuousOsc, true)
        {
            // Reset the multiwave type to 1 unless it is 2
            var zeroingVariable = RheologyScalarIds.ProcedureMultiwaveType;

            // Every entry is cast to both IValidatableVariableProperty and IValidatableProperty
            // and matched on VariableGuid. ToList collects the matches before any value is
            // written. Example: an entry holding 0 becomes 1, while an entry holding 2 is left
            // alone.
            var list = ValidatableProperties.Where(s => ((IValidatableVariableProperty) s).VariableGuid == zeroingVariable &&
                                                                                                  ((IValidatableProperty) s).DoubleValue != 2).ToList();


            list.ForEach(s => ((IValidatableProperty)s).DoubleValue = 1);
        }
    }

    #endregion
}
