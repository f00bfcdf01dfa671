/*
 * Oscillation frequency view model that exposes FrequencyVariable, the discrete frequency list
 * that matches ProcedureFrequencyType. It subscribes to changes of that property in the
 * constructor and raises a FrequencyVariable notification so bound views re-read the getter.
 * Dispose unsubscribes before calling the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.TartADC.AresG3;
using CalroVex.TartSupport.AresG3.TartUI.ViewModels;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region AresOscillationFrequencyViewModel

    public class AresOscillationFrequencyViewModel : BaseAresOscillationViewModel
    {
        public AresOscillationFrequencyViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
            : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
            
            // The key is used without a check, so ProcedureFrequencyType must exist once the base
            // constructor has run.
            ValidatableProperties["ProcedureFrequencyType"].PropertyChanged += OscillationFrequencyTypeChanged;
        }

        private void OscillationFrequencyTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("FrequencyVariable");
        }

        /// <summary>
        /// Return the freqency variable based on the current mode
        /// </summary>
        public IScalarDoubleListProperty FrequencyVariable
        {
            get
            {
                // A type of 1 selects the angular frequency list. Zero and any other value fall to
                // the standard frequency list, so this getter does not throw for an unknown type.
                switch (ValidatableProperties["ProcedureFrequencyType"].ValueAsInt)
                {
                    case 1: // Angular          
                        return ListScalars["ProcedureDiscreteAngularFrequencies"];
                    default: // Standard Frequency
                        return ListScalars["ProcedureDiscreteFrequencies"];
                }
            }
        }

        #region IDispose Members

        /// <summary>
        /// Call this to release all resources when a view model is disposed.
        /// </summary>
        public override void Dispose()
        {
            // Removes the constructor's handler so the frequency type property no longer holds a
            // reference to this view model.
            ValidatableProperties["ProcedureFrequencyType"].PropertyChanged -= OscillationFrequencyTypeChanged;
            base.Dispose();
        }

        #endregion
    }

    #endregion
}
