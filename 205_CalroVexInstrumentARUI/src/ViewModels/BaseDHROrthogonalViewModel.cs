/*
 * Exposes orthogonal oscillation procedure settings to the view: which termination variable list
 * applies and whether transient data collection is offered. The constructor subscribes to the OSP
 * shear mode property and, unless the ramp type is tensile OSP, to the frequency ramp type
 * property. Their change events re-raise notifications for the properties that depend on them.
 * Dispose removes the same subscriptions.
 */
using System.Collections.Generic;
using System.ComponentModel;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.ViewModels
{
    class BaseDHROrthogonalViewModel : BaseDHRProcedureViewModel
    {

        public BaseDHROrthogonalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool supportContinuousOsc = true,
            bool supportTransientDataCollection = true)
            : base(doc, scalars, limits, instrument)
        {
            OSPMode.PropertyChanged += OSPModeChanged;
            // FrequencyRampType is null for the tensile OSP ramp type, so no handler is attached
            // in that case.
            if (FrequencyRampType != null)
            {
                FrequencyRampType.PropertyChanged += FreqRampTypeChanged;
            }
        }

        private void FreqRampTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // The getter of SupportTransientDataCollection reads the frequency ramp type, so
            // bindings must be told to read it again whenever that property changes.
            RaisePropertyChanged("SupportTransientDataCollection");
        }

        public bool SupportTransientDataCollection
        {
            get
            {
                // Ramp type decides the result: list ramp gives false; frequency ramp gives true
                // only when ProcedureFrequencyRampType is 0, so a value of 1 gives false; every
                // other ramp type, tensile OSP included, gives true.
                switch ((OrthogonalOscRampType)RampType)
                {
                    case OrthogonalOscRampType.ListRamp:
                        return false;
                    case OrthogonalOscRampType.FreqRamp:
                        return ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt == 0;
                    default:
                        return true;
                }
            }
            // The value is always derived from the ramp type, so assignments have no effect.
            set
            {
                //do nothing
            }
        }

        private void OSPModeChanged(object sender, PropertyChangedEventArgs e)
        {
            // TerminationVariables chooses its list from the shear mode, so a mode change must
            // prompt bindings to fetch it again.
            RaisePropertyChanged("TerminationVariables");
            RaisePropertyChanged("EquilibriumVariables");
        }

        /// <summary>
        /// Gets the OSP mode
        /// </summary>
        protected virtual IValidatableScalarProperty OSPMode
        {
            get
            {
                return ValidatableProperties["ProcedureOSPShearMode"];
            }
        }

        /// <summary>
        /// this should return true if the OSP instrument is a 2D OSP, false otherwise
        /// </summary>
        protected virtual bool IsOSP2D
        {
            get
            {
                // The scalar holds the mode as an int, so it is compared with the enum's integer
                // value.
                return OSPMode.ValueAsInt == (int)CommonComponents.InstrumentAR.Oscillation.OspMode.Osillation2D;
            }
        }

        /// <summary>
        /// Gets the Shear2DTerminationVariables or OSPFlowTerminationVariables IScalarScalarListProperty.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // In 2D mode the OSP 2D list is returned; in any other mode the OSP flow list is
                // returned.
                return (IsOSP2D ? ScalarListScalars["ARProcedureOSP2DTerminationVariables"] : ScalarListScalars["ARProcedureOSPFlowTerminationVariables"]);
            }
        }

        /// <summary>
        /// Gets the Shear2DEquilibriumVariables IScalarScalarListProperty. 
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                return ScalarListScalars["ARProcedureOSP2DEquilibriumVariables"];
            }
        }

        protected IValidatableScalarProperty FrequencyRampType
        {
            // Returns null for tensile OSP, so callers must check before subscribing; any other
            // ramp type gets the ProcedureFrequencyRampType property.
            get { return RampType == (int) OrthogonalOscRampType.TensileOSP ? null : ValidatableProperties["ProcedureFrequencyRampType"]; }
        }

        public override void Dispose()
        {
            // Detaches the handlers attached in the constructor so the scalar properties no longer
            // hold this view model; FrequencyRampType is evaluated again here, and the null check
            // mirrors the one used when subscribing.
            OSPMode.PropertyChanged -= OSPModeChanged;
            if (FrequencyRampType != null)
            {
                FrequencyRampType.PropertyChanged -= FreqRampTypeChanged;
            }
            base.Dispose();
        }
    }
}
