/*
 * Builds short text fragments for a procedure thumbnail by reading named entries from a view
 * model's ValidatableProperties and BooleanProperties maps. Each selector property reads an
 * integer mode entry, picks the scalar entry that mode names, and formats it as value followed by
 * units, or as a start and end pair joined by the CommonStrings.To text. A mode outside the
 * handled cases yields an empty string. Nothing is cached, so every read reflects the view model's
 * current values.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.Properties;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    public class ThumbBuilder
    {

        /// <summary>
        /// The single source of all values, set once by the constructor and read again on each
        /// property access.
        /// </summary>
        private IBaseProcedureViewModel ViewModel { get; }

        public string Separator { get; }
        /// <summary>
        /// Declaration order fixes the numbering: Log is 0, Linear 1, Discrete 2, matching the
        /// integers cast by the two selector properties below.
        /// </summary>
        public enum SelectType { Log, Linear, Discrete }

        /// <summary>
        /// Both arguments are checked for null up front, so the getters dereference ViewModel
        /// without guards; an empty separator is still accepted.
        /// </summary>
        public ThumbBuilder(IBaseProcedureViewModel viewModel, string separator) {
            this.ViewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            this.Separator = separator ?? throw new ArgumentNullException(nameof(separator));
        }

        #region "Formatting Functions"
        /// <summary>
        /// Value and units are joined with no space, so a Value of 10 with Units of Hz gives 10Hz;
        /// each part's exact text comes from its own string formatting.
        /// </summary>
        private string FormatValidatableScalar(IValidatableScalarProperty scalar) {
            return $"{scalar.Value}{scalar.Units}";
        }

        /// <summary>
        /// Places the CommonStrings.To text between the two formatted scalars with single spaces,
        /// e.g. 1Hz, then the To text, then 100Hz.
        /// </summary>
        private string FormatValidatableScalarRange(IValidatableScalarProperty fromScalar, IValidatableScalarProperty toScalar) {
            return $"{FormatValidatableScalar(fromScalar)} {CommonStrings.To} {FormatValidatableScalar(toScalar)}";
        }

        /// <summary>
        /// Looks up any scalar by key and formats it; a missing key is handled however that indexer
        /// handles it, not by returning an empty string.
        /// </summary>
        public string FormatScalar(string name) {
            var scalar = ViewModel.ValidatableProperties[name];
            return FormatValidatableScalar(scalar);
        }
        #endregion

        #region "SelectTypes"
        /// <summary>
        /// Shear is the false state of the ProcedureLinearGeometryMode flag, so a true flag makes
        /// this false.
        /// </summary>
        public bool IsShear { get => ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value == false; }

        /// <summary>
        /// The stored integer is cast straight to SelectType with no range check: 1 gives Linear,
        /// while a value such as 5 yields an unnamed enum value rather than an error.
        /// </summary>
        public ThumbBuilder.SelectType ProcedureFrequencyTypeSelect {
            get => (SelectType)ViewModel.ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt;
        }

        /// <summary>
        /// Same unchecked cast as the frequency selector, read from the amplitude ramp entry.
        /// </summary>
        public ThumbBuilder.SelectType ProcedureAmplitudeRampType {
            get => (SelectType)ViewModel.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;
        }
        #endregion

        #region "Bound Values"
        /// <summary>
        /// Mode 0 selects ProcedureFrequency and mode 1 ProcedureAngularFrequency; any other mode
        /// returns early, so the variable is never null when formatted.
        /// </summary>
        public string ProcedureFrequencyType {
            get {
                var frequencyType = ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
                IValidatableScalarProperty frequency = null;
                switch (frequencyType) {
                    case 0:
                        frequency = ViewModel.ValidatableProperties["ProcedureFrequency"];
                        break;
                    case 1:
                        frequency = ViewModel.ValidatableProperties["ProcedureAngularFrequency"];
                        break;
                    default:
                        return string.Empty;
                }
                return FormatValidatableScalar(frequency);
            }
        }

        /// <summary>
        /// Pairs each start entry with its matching end entry, e.g. mode 0 with a start of 1Hz and
        /// an end of 100Hz gives 1Hz, the To text, then 100Hz.
        /// </summary>
        public string ProcedureFrequencyType_Range {
            get {
                var frequencyType = ViewModel.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
                IValidatableScalarProperty frequency = null, endFrequency = null;
                switch (frequencyType) {
                    case 0:
                        frequency = ViewModel.ValidatableProperties["ProcedureFrequency"];
                        endFrequency = ViewModel.ValidatableProperties["ProcedureEndFrequency"];
                        break;
                    case 1:
                        frequency = ViewModel.ValidatableProperties["ProcedureAngularFrequency"];
                        endFrequency = ViewModel.ValidatableProperties["ProcedureEndAngularFrequency"];
                        break;
                    default:
                        return string.Empty;
                }
                return FormatValidatableScalarRange(frequency, endFrequency);
            }
        }

        /// <summary>
        /// Modes 0 to 5 pick the strain, strain percent, displacement, strain rate, stress and
        /// torque entries in that order; other modes give an empty string.
        /// </summary>
        public string ProcedureOscillationControlledVariable {
            get {
                var variableType = ViewModel.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
                IValidatableScalarProperty variable = null;
                switch (variableType) {
                    case 0:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrain"];
                        break;
                    case 1:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrainPercent"];
                        break;
                    case 2:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryDisplacement"];
                        break;
                    case 3:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrainRate"];
                        break;
                    case 4:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStress"];
                        break;
                    case 5:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryTorque"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalar(variable);
            }
        }

        /// <summary>
        /// Uses the same six modes as ProcedureOscillationControlledVariable, each paired with its
        /// End counterpart, so both entries must exist for the chosen mode.
        /// </summary>
        public string ProcedureOscillationControlledVariable_Ranges {
            get {
                var variableType = ViewModel.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
                IValidatableScalarProperty variable = null, endVariable = null;
                switch (variableType) {
                    case 0:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrain"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryStrain"];
                        break;
                    case 1:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrainPercent"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryStrainPercent"];
                        break;
                    case 2:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryDisplacement"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryDisplacement"];
                        break;
                    case 3:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStrainRate"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryStrainRate"];
                        break;
                    case 4:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryStress"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryStress"];
                        break;
                    case 5:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryTorque"];
                        endVariable = ViewModel.ValidatableProperties["ProcedureEndOscillatoryTorque"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalarRange(variable, endVariable);
            }
        }

        /// <summary>
        /// Axial modes run 0 displacement, 1 strain, 2 strain percent; this order differs from
        /// ProcedureStrainControlledVariable, where displacement is mode 2.
        /// </summary>
        public string ProcedureOscillationAxialControlledVariable {
            get {
                var variableType = ViewModel.ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;
                IValidatableScalarProperty variable = null;
                switch (variableType) {
                    case 0:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryAxialDisplacement"];
                        break;
                    case 1:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryAxialStrain"];
                        break;
                    case 2:
                        variable = ViewModel.ValidatableProperties["ProcedureOscillatoryAxialStrainPercent"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalar(variable);
            }
        }

        /// <summary>
        /// Mode 0 is strain, 1 strain percent and 2 displacement, so the same number maps to a
        /// different entry than in the axial selector above.
        /// </summary>
        public string ProcedureStrainControlledVariable {
            get {
                var variableType = ViewModel.ValidatableProperties["ProcedureStrainControlledVariable"].ValueAsInt;
                IValidatableScalarProperty variable = null;
                switch (variableType) {
                    case 0:
                        variable = ViewModel.ValidatableProperties["ProcedureStrain"];
                        break;
                    case 1:
                        variable = ViewModel.ValidatableProperties["ProcedureStrainPercent"];
                        break;
                    case 2:
                        variable = ViewModel.ValidatableProperties["ProcedureDisplacement"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalar(variable);
            }
        }

        /// <summary>
        /// Mode 0 shows the ramp rate entry and mode 1 the total time entry, so the units shown
        /// come from whichever entry is chosen.
        /// </summary>
        public string ProcedureTemperatureRampTimeType {
            get {
                var rampTimeType = ViewModel.ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;
                IValidatableScalarProperty rampTime = null;
                switch (rampTimeType) {
                    case 0:
                        rampTime = ViewModel.ValidatableProperties["ProcedureTemperatureRampRate"];
                        break;
                    case 1:
                        rampTime = ViewModel.ValidatableProperties["ProcedureTotalTime"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalar(rampTime);
            }
        }

        /// <summary>
        /// Mode 0 shows the ProcedureTemperatureSteps entry and mode 1 the
        /// ProcedureNumberOfTemperatures entry; any other mode yields an empty string.
        /// </summary>
        public string ProcedureTemperatureIncrementType {
            get {
                var incrementType = ViewModel.ValidatableProperties["ProcedureTemperatureIncrementType"].ValueAsInt;
                IValidatableScalarProperty increment = null;
                switch (incrementType) {
                    case 0:
                        increment = ViewModel.ValidatableProperties["ProcedureTemperatureSteps"];
                        break;
                    case 1:
                        increment = ViewModel.ValidatableProperties["ProcedureNumberOfTemperatures"];
                        break;
                    default: return string.Empty;
                }
                return FormatValidatableScalar(increment);
            }
        }
        #endregion



    }
}
