using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
    /// <summary>
    /// Base VM for a regular Oscillation procedure
    /// </summary>
    public class BaseDHROscillationViewModel : BaseDHRProcedureViewModel
    {
        private bool _supportContinuousOsc;
        private bool _supportTransientDataCollection;

        public BaseDHROscillationViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true,
            bool supportTransientDataCollection = true)
            : base(doc, scalars, limits, instrument)
        {
            // Set through the properties so a change notification is raised for each flag.
            SupportContinuousOsc = supportContinuousOsc;
            SupportTransientDataCollection = supportTransientDataCollection;
            // Read once at construction; it does not follow later changes in the instrument's
            // capabilities.
            SupportsAdditionalHarmonics = instrument.Supports((InstrumentCapability.SuppressedHarmonics));
        }

        /// <summary>
        /// Gets or sets a value indicating if this procure type supports continuous oscillation
        /// </summary>
        public bool SupportContinuousOsc
        {
            get
            {
                return _supportContinuousOsc;
            }
            set
            {
                _supportContinuousOsc = value;
                RaisePropertyChanged("SupportContinuousOsc");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if this procure type supports transient data collection
        /// </summary>
        public bool SupportTransientDataCollection
        {
            get
            {
                return _supportTransientDataCollection;

            }
            set
            {
                _supportTransientDataCollection = value;
                RaisePropertyChanged("SupportTransientDataCollection");
            }
        }

        /// <summary>
        /// Gets the TerminationVariable IScalarScalarListProperty.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // Oscillation uses its own termination and equilibrium lists, separate from the
                // flow lists.
                return ScalarListScalars["ARProcedureOscTerminationVariables"];
            }
        }

        /// <summary>
        /// Gets the EquilibriumVariables IScalarScalarListProperty. 
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                return ScalarListScalars["ARProcedureOscEquilibriumVariables"];
            }
        }

        /// <summary>
        /// Gets if this procedure supports Additional Harmonics
        /// </summary>
        public bool SupportsAdditionalHarmonics
        { get; }
    }
}
