/*
 * Switches the discrete frequency list shown for an oscillation frequency procedure between
 * ordinary and angular frequencies. Both constructors subscribe to the ProcedureFrequencyType
 * property after the base set-up. Each change raises a notice for FrequencyVariable so bindings
 * re-read it. Dispose drops the subscription before the base cleanup.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
  public class AresOscillationFrequencyViewModel : BaseAresOscillationViewModel
  {
    public AresOscillationFrequencyViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
      ITartInstrument instrument,
      bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
      : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
    {
      ValidatableProperties["ProcedureFrequencyType"].PropertyChanged += OscillationFrequencyTypeChanged;
    }

    public AresOscillationFrequencyViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
      CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument,
      bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
      : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
    {
      ValidatableProperties["ProcedureFrequencyType"].PropertyChanged += OscillationFrequencyTypeChanged;
    }

    private void OscillationFrequencyTypeChanged(object sender, PropertyChangedEventArgs e)
    {
      // Without this notice, a bound list control would keep showing the list picked under the
      // previous frequency type.
      RaisePropertyChanged("FrequencyVariable");
    }

    public IScalarDoubleListProperty FrequencyVariable
    {
      get
      {
        // Only 1 selects the angular frequency list. A value of 0, or any other value such as 2 or
        // -1, falls through to the plain frequency list.
        switch (ValidatableProperties["ProcedureFrequencyType"].ValueAsInt)
        {
          case 1:
            return ListScalars["ProcedureDiscreteAngularFrequencies"];
          case 0:
          default:
            return ListScalars["ProcedureDiscreteFrequencies"];
        }
      }
    }
    public override void Dispose()
    {
      ValidatableProperties["ProcedureFrequencyType"].PropertyChanged -= OscillationFrequencyTypeChanged;
      base.Dispose();
    }
  }
}
