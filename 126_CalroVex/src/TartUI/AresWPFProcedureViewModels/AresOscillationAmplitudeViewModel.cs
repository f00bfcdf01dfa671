/*
 * Oscillation amplitude view model that exposes increment and discrete-list properties for the
 * torsional and axial controlled variables, each chosen by switching on a current integer mode.
 * Hook caches three validatable properties and subscribes to them, so a mode change raises change
 * notifications for the getters that depend on it. UnHook detaches those handlers and clears the
 * cache. OnScalarListsRefreshed rebuilds the cache with UnHook then Hook, because the underlying
 * scalars are replaced, and then announces the discrete-list properties again. Modes outside the
 * handled set make the getters throw NotSupportedException.
 */
using System;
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
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region AresOscillationAmplitudeViewModel

    internal class AresOscillationAmplitudeViewModel : BaseAresOscillationViewModel
    {
        public AresOscillationAmplitudeViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true, bool supportTransientDataCollection = true)
            : base(doc, scalars, limits, instrument, supportContinuousOsc, supportTransientDataCollection)
        {
            // This boolean subscription is made outside Hook. It is therefore not redone when
            // scalar lists refresh, and Dispose releases it separately.
            BooleanProperties["ProcedureLinearGeometryMode"].PropertyChanged += LinearGeometryModeChanged;

            // Initial hook up, shouldn't need unhook, but we do just to make sure.
            UnHook();
            // On first construction the cached fields are still null, so UnHook does nothing and
            // Hook makes the actual subscriptions.
            Hook();
        }

        /// <summary>
        /// The cached references let UnHook remove handlers from the exact objects Hook subscribed
        /// to, even after ValidatableProperties returns different objects for the same keys.
        /// </summary>
        private IValidatableScalarProperty _procedureOscillationControlledVariable { get; set; }

        private IValidatableScalarProperty _procedureOscillationAxialControlledVariable { get; set; }

        private IValidatableScalarProperty _procedureDiscreteOscillatoryAxialDisplacements { get; set; }

        /// <summary>
        /// allow declaration of valid scalar events to be hooked and unhooked
        /// </summary>
        private void Hook()
        {
            // Hook overwrites the cache without detaching anything, so each call is paired with a
            // preceding UnHook. A second Hook without UnHook would attach another handler to each
            // property.
            _procedureOscillationControlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"];
            _procedureOscillationControlledVariable.PropertyChanged += OscillationControlledVariableChanged;
            _procedureOscillationAxialControlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"];
            _procedureOscillationAxialControlledVariable.PropertyChanged += OscillationAxialControlledVariableChanged;
            _procedureDiscreteOscillatoryAxialDisplacements = ValidatableProperties["ProcedureDiscreteOscillatoryAxialDisplacements"];
            _procedureDiscreteOscillatoryAxialDisplacements.PropertyChanged += DiscreteOscillatoryAxialDisplacementsChanged;
        }

        private void UnHook()
        {
            // The null checks let UnHook run before the first Hook and be called repeatedly.
            // Clearing each field after detaching turns a later call into a no-op.
            if (_procedureOscillationControlledVariable != null)
            {
                _procedureOscillationControlledVariable.PropertyChanged -= OscillationControlledVariableChanged;
                _procedureOscillationControlledVariable = null;
            }

            if (_procedureOscillationAxialControlledVariable != null)
            {
                _procedureOscillationAxialControlledVariable.PropertyChanged -= OscillationAxialControlledVariableChanged;
                _procedureOscillationAxialControlledVariable = null;
            }

            if (_procedureDiscreteOscillatoryAxialDisplacements != null)
            {
                _procedureDiscreteOscillatoryAxialDisplacements.PropertyChanged -= DiscreteOscillatoryAxialDisplacementsChanged;
                _procedureDiscreteOscillatoryAxialDisplacements = null;
            }
        }
        
        /// <summary>
        /// Overridden to fix the settings of the varqaible updates
        /// </summary>
        protected override void OnScalarListsRefreshed()
        {
            // Need to rehook scalars as they have changed after the ScalarBucket replacement
            UnHook();
            // Order matters here. UnHook must detach from the old cached objects before Hook
            // overwrites the fields with the new ones, otherwise the old handlers would stay
            // attached.
            Hook();

            // Although the internal referenced need updating, the actual propertychanged is not sent, so we will send it manually
            // This ensures the UI is updated with the actual internal scalars.
            // The settings in base should be fine as the actual (non list wrapper) scalarr passed in, so this just fixes the actual connection for the UI.
            RaisePropertyChanged("DiscreteOscillatoryVariable");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
            RaisePropertyChanged("DiscreteOscillatoryAxialDisplacements");
        }

        /// <summary>
        /// The torsional mode drives only the two torsional getters, so only their names are
        /// raised.
        /// </summary>
        private void OscillationControlledVariableChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("IncrementVariable");
            RaisePropertyChanged("DiscreteOscillatoryVariable");
        }

        /// <summary>
        /// The axial mode drives AxialIncrementVariable and AxialDiscreteOscillatoryVariable, and
        /// DiscreteOscillatoryAxialDisplacements is raised along with them.
        /// </summary>
        private void OscillationAxialControlledVariableChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("AxialIncrementVariable");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
            RaisePropertyChanged("DiscreteOscillatoryAxialDisplacements");
        }

        /// <summary>
        /// Raised when the axial discrete mode property changes, so the getter switches between its
        /// strain, percent strain and displacement lists.
        /// </summary>
        private void DiscreteOscillatoryAxialDisplacementsChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged("DiscreteOscillatoryAxialDisplacements");
        }

        private void LinearGeometryModeChanged(object sender, PropertyChangedEventArgs e)
        {
            // The getters shown switch only on the mode properties. This handler raises all five
            // dependent names so every binding re-reads them after a geometry mode change.
            RaisePropertyChanged("IncrementVariable");
            RaisePropertyChanged("DiscreteOscillatoryVariable");
            RaisePropertyChanged("AxialIncrementVariable");
            RaisePropertyChanged("AxialDiscreteOscillatoryVariable");
            RaisePropertyChanged("DiscreteOscillatoryAxialDisplacements");
        }

        /// <summary>
        /// Return the increment variable based on the current mode
        /// </summary>
        public IValidatableScalarProperty IncrementVariable
        {
            get
            {
                // The mode is read as a double and truncated by the int cast, so a stored 3.0
                // becomes 3 before it is compared with the enum members cast to int.
                double Current_Mode = ValidatableProperties["ProcedureOscillationControlledVariable"].DoubleValue;

                switch ((int)Current_Mode)
                {
                    case (int)SCPProcedureOscillationControlledVariable.Strain:
                        return ValidatableProperties["ProcedureOscillatoryStrainIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.PercentStrain:
                        return ValidatableProperties["ProcedureOscillatoryStrainPercentIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.Displacement:
                        return ValidatableProperties["ProcedureOscillatoryDisplacementIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.Stress:
                        return ValidatableProperties["ProcedureOscillatoryStressIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.Torque:
                        return ValidatableProperties["ProcedureOscillatoryTorqueIncrement"];
                    default:
                        // A mode with no matching increment property throws NotSupportedException
                        // to whatever binding or caller read this getter.
                        throw new NotSupportedException(); // Error condition
                }
            }
        }

        public IScalarDoubleListProperty DiscreteOscillatoryVariable
        {
            get
            {
                double Current_Mode = ValidatableProperties["ProcedureOscillationControlledVariable"].DoubleValue;

                // Uses the same five modes as IncrementVariable, but returns list scalars from
                // ListScalars instead of validatable properties.
                switch ((int)Current_Mode)
                {
                    case (int)SCPProcedureOscillationControlledVariable.Strain:
                        return ListScalars["ProcedureDiscreteOscillatoryStrains"];
                    case (int)SCPProcedureOscillationControlledVariable.PercentStrain:
                        return ListScalars["ProcedureDiscreteOscillatoryStrainPercents"];
                    case (int)SCPProcedureOscillationControlledVariable.Displacement:
                        return ListScalars["ProcedureDiscreteOscillatoryDisplacements"];
                    case (int)SCPProcedureOscillationControlledVariable.Stress:
                        return ListScalars["ProcedureDiscreteOscillatoryStresses"];
                    case (int)SCPProcedureOscillationControlledVariable.Torque:
                        return ListScalars["ProcedureDiscreteOscillatoryTorques"];
                    default:
                        throw new NotSupportedException(); // Error condition
                }
            }
        }

        /// <summary>
        /// THe Axial Version of the variable
        /// </summary>
        public IValidatableScalarProperty AxialIncrementVariable
        {
            get
            {
                double Current_Mode = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].DoubleValue;

                // The axial getters accept only the Strain, PercentStrain and Displacement members
                // of the same enum. Stress or Torque as the axial mode falls to the throwing
                // default.
                switch ((int)Current_Mode)
                {
                    case (int)SCPProcedureOscillationControlledVariable.Strain:
                        return ValidatableProperties["ProcedureOscillatoryAxialStrainIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.PercentStrain:
                        return ValidatableProperties["ProcedureOscillatoryAxialStrainPercentIncrement"];
                    case (int)SCPProcedureOscillationControlledVariable.Displacement:
                        return ValidatableProperties["ProcedureOscillatoryAxialDisplacementIncrement"];
                    default:
                        throw new NotSupportedException(); // Error condition
                }
            }
        }

        public IScalarDoubleListProperty AxialDiscreteOscillatoryVariable
        {
            get
            {
                double Current_Mode = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].DoubleValue;

                // Mirrors AxialIncrementVariable's three modes, returning the axial discrete
                // lists.
                switch ((int)Current_Mode)
                {
                    case (int)SCPProcedureOscillationControlledVariable.Strain:
                        return ListScalars["ProcedureDiscreteOscillatoryAxialStrains"];
                    case (int)SCPProcedureOscillationControlledVariable.PercentStrain:
                        return ListScalars["ProcedureDiscreteOscillatoryAxialStrainPercents"];
                    case (int)SCPProcedureOscillationControlledVariable.Displacement:
                        return ListScalars["ProcedureDiscreteOscillatoryAxialDisplacements"];
                    default:
                        throw new NotSupportedException(); // Error condition
                }
            }
        }

        /// <summary>
        /// Either the strains, or actual variable, as defined by the variable below.
        /// </summary>
        public IScalarDoubleListProperty DiscreteOscillatoryAxialDisplacements
        {
            get
            {
                // This getter switches on SCPProcedureOscillationAxialDiscreteMode, read from its
                // own property, so its choice does not depend on the axial controlled variable.
                double Current_Mode = ValidatableProperties["ProcedureDiscreteOscillatoryAxialDisplacements"].DoubleValue;

                switch ((int)Current_Mode)
                {
                    case (int)SCPProcedureOscillationAxialDiscreteMode.Strain:
                        return ListScalars["ProcedureOscillatoryAxialStrain"];
                    case (int)SCPProcedureOscillationAxialDiscreteMode.PercentStrain:
                        return ListScalars["ProcedureOscillatoryAxialStrainPercent"];
                    case (int)SCPProcedureOscillationAxialDiscreteMode.Displacement:
                        return ListScalars["ProcedureOscillatoryAxialDisplacement"];
                    default:
                        throw new NotSupportedException(); // Error condition
                }
            }
        }

        #region IDispose Members

        public override void Dispose()
        {
            // Let go of the event
            BooleanProperties["ProcedureLinearGeometryMode"].PropertyChanged -= LinearGeometryModeChanged;

            // UnHook releases the three cached subscriptions, and base.Dispose runs after that.
            UnHook();

            base.Dispose();
        }

        #endregion
    }

    #endregion
}
