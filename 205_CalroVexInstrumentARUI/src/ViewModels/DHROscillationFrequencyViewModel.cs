/*
 * Exposes the discrete frequency list that matches the chosen frequency type and keeps bindings in
 * step with it. The constructor subscribes to the frequency-type property, and each change raises
 * a notification for FrequencyVariable. The getter picks the list again on every read, so nothing
 * is cached. Dispose removes the subscription before the base clean-up.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using System.Collections.Generic;

namespace CalroVex.InstrumentARUI.ViewModels
{
    public class DHROscillationFrequencyViewModel : BaseDHROscillationViewModel
    {
        public DHROscillationFrequencyViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
            : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
            ValidatableProperties["ProcedureFrequencyType"].PropertyChanged += OscillationFrequencyTypeChanged;
        }

        private void OscillationFrequencyTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("FrequencyVariable");
        }

        public IScalarDoubleListProperty FrequencyVariable
        {
            get
            {
                // Type 0 selects the plain discrete frequencies and 1 the angular ones. Any other
                // value falls back to the plain list.
                switch (ValidatableProperties["ProcedureFrequencyType"].ValueAsInt)
                {
                    case 0:
                        return ListScalars["ProcedureDiscreteFrequencies"];
                    case 1:
                        return ListScalars["ProcedureDiscreteAngularFrequencies"];
                }
                return ListScalars["ProcedureDiscreteFrequencies"];
            }
        }

        public override void Dispose()
        {
            ValidatableProperties["ProcedureFrequencyType"].PropertyChanged -= OscillationFrequencyTypeChanged;
            base.Dispose();
        }
    }
}
