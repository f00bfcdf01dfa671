/*
 * Turns the settings of one oscillation procedure into readable text: ToString builds a multi-line
 * summary and ThumbnailString builds a short one-line summary. Both read current values from keyed
 * property tables that this class uses but does not declare (ValidatableProperties,
 * BooleanProperties, ListScalars, ScalarListScalars). They branch first on RampType and then on
 * integer selectors such as the controlled variable, frequency type or acquisition mode. ToString
 * passes one StringBuilder through a fixed order of section builders, each appending whole lines,
 * while the thumbnail helpers return fragments that are placed into resource list formats. A
 * selector value that no branch handles raises an InvalidOperationException naming the value and
 * the member that met it.
 */
using System;

using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using WpfResources = CalroVex.RheologyWpfControls.Properties.RheologyWpfControls;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    /// <summary>
    /// A base common class for Ares oscillation procedures
    /// </summary>
    public partial class BaseAresOscillationViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Backing field for SupportContinuousOsc. The code here writes it only through the
        /// property setter, so every change goes through RaisePropertyChanged.
        /// </summary>
        private bool _supportContinuousOsc;
        /// <summary>
        /// Backing field for SupportTransientDataCollection, written the same way as the field
        /// above.
        /// </summary>
        private bool _supportTransientDataCollection;
        /// <summary>
        /// The current culture's list separator followed by one space, captured once when the
        /// object is created rather than on each use.
        /// </summary>
        private readonly string listSeparatorString = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

        /// <summary>
        /// Initialize this object
        /// </summary>
        /// <param name="doc">A reference to the results doc</param>
        /// <param name="scalars">A list of instrument scalars</param>
        /// <param name="limits">A list of limits pools</param>
        /// <param name="instrument">A reference to the instrument</param>
        /// <param name="supportContinuousOsc">A value indicating if we support continuous oscillation mode.
        /// Some procedures, like the copy procedure, doesn't support continuous oscillation mode</param>
        /// <param name="supportTransientDataCollection">A value indicating if we support transient
        /// data collection mode. Some procedures, like the copy procedure, doesn't support transient data
        /// collection mode</param>
        public BaseAresOscillationViewModel(IResultsDoc doc, ScalarBucket scalars, 
            List<ILimitsPool> limits, ITartInstrument instrument, bool supportContinuousOsc = true,
            bool supportTransientDataCollection = true) : base(doc, scalars, limits, instrument)
        {
            // Assigned through the properties rather than the fields, so RaisePropertyChanged runs
            // for each flag even during construction. Both flags default to true when the caller
            // omits them.
            SupportContinuousOsc = supportContinuousOsc;
            SupportTransientDataCollection = supportTransientDataCollection;
        }

        /// <summary>
        /// A value indicating if continuous oscillation mode is supported
        /// </summary>
        public bool SupportContinuousOsc
        {
            get
            {
                return _supportContinuousOsc;
            }
            set
            {
                // Stores the value and then notifies on every assignment, including one that
                // repeats the current value. The string literal passed to RaisePropertyChanged
                // must be kept in step with the property name if the property is renamed.
                _supportContinuousOsc = value;
                RaisePropertyChanged("SupportContinuousOsc");
            }
        }

        /// <summary>
        /// A value indicating if transient data collection mode is supported
        /// </summary>
        public bool SupportTransientDataCollection
        {
            get
            {
                return _supportTransientDataCollection;
            }
            set
            {
                // Same pattern as SupportContinuousOsc: store first, then notify with a literal
                // name that must match the property.
                _supportTransientDataCollection = value;
                RaisePropertyChanged("SupportTransientDataCollection");
            }
        }

        /// <summary>
        /// The termination variables
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // Looked up by key on every read rather than cached.
                // BuildStringForStepTerminationSection prints its SelectedScalar only when limit
                // checking is enabled.
                return ScalarListScalars["TartProcOscTermVars"];
            }
        }

        /// <summary>
        /// The equilibrium variables
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                // Read the same way as TerminationVariables. Its SelectedScalar appears in the
                // summary only when equilibrium termination is enabled.
                return ScalarListScalars["TartProcOscEquilVars"];
            }
        }

        /// <summary>
        /// The thumbnail text for the current value
        /// </summary>
        private string CurrentString
        {
            get
            {
                // Returns the localized resource text each time it is read; nothing is stored in
                // this object.
                return Resources.ThumbnailString_Current;
            }
        }

        /// <summary>
        /// Throw an exception for an unhandled switch value
        /// </summary>
        /// <param name="number">The unhandled value</param>
        /// <param name="lineNumber">The line number of the caller</param>
        /// <param name="caller">The name of the caller</param>
        private void UnhandledSwitch(int number, [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string caller = null)
        {
            // Always throws, so any default branch that calls this method never reaches its
            // following break. The compiler fills the line and member arguments at the call site,
            // and they are passed on explicitly. As a result, the message names the switch that
            // failed, not this helper. Example: an unknown RampType of 42 reaching the default in
            // ToString yields "Unhandled: 42 at line … in ToString".
            throw CreateUnhandledSwitchException(number, lineNumber, caller);
        }

        /// <summary>
        /// Create an exception for an unhandled switch value
        /// </summary>
        /// <param name="number">The unhandled value</param>
        /// <param name="lineNumber">The line number of the caller</param>
        /// <param name="caller">The name of the caller</param>
        /// <returns>The exception to throw</returns>
        private static Exception CreateUnhandledSwitchException(int number, [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string caller = null)
        {
            // When a thumbnail method calls this directly with a throw, the caller attributes
            // capture that thumbnail method's own name and line instead of a relayed pair.
            var message = string.Format("Unhandled: {0} at line {1} in {2}", number, lineNumber, caller);
            // Returned rather than thrown. Methods whose switches must return a value can then
            // write "throw CreateUnhandledSwitchException(...)", which the compiler accepts as
            // ending that path.
            return new InvalidOperationException(message);
        }

        /// <summary>
        /// Build a string representing the selected procedure properties
        /// </summary>
        /// <returns>A string representing the selected properties</returns>
        public override string ToString()
        {
            // This one builder is shared by every section method called below. Each method appends
            // complete lines ending in Environment.NewLine, so the order of calls here is the
            // order of lines in the result.
            var sb = new StringBuilder();

            // RampType is cast to the enum. An integer outside the listed members therefore falls
            // to default and throws, instead of producing a partial summary.
            switch ((OscillationRampType)RampType)
            {
                //Oscillation Time Sweep
                case OscillationRampType.TimeSweep:
                    // The layout used by the time-based types is environment, ramp-specific
                    // parameters, data acquisition, advanced options, then step termination. The
                    // frequency, temperature ramp, temperature sweep and amplitude cases below
                    // follow the same five-step order.
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationTime(sb);
                    BuildStringForDataAcquisitionSection(sb, OscillationRampType.TimeSweep);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Frequency
                case OscillationRampType.Frequency:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationFrequency(sb);
                    BuildStringForDataAcquisitionSection(sb, OscillationRampType.Frequency);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Temperature Ramp
                case OscillationRampType.TemperatureRamp:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationTemperatureRamp(sb);
                    BuildStringForDataAcquisitionSection(sb, OscillationRampType.TemperatureRamp);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Multi-wave
                case OscillationRampType.Multiwave:
                    // Multiwave begins with its own section, which appends the environmental lines
                    // after the multiwave type line and carries its own acquisition lines. For
                    // that reason the shared environmental, data acquisition and advanced sections
                    // are not called here.
                    BuildStringForOscillationMultiwave(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Temperature Sweep
                case OscillationRampType.TemperatureSweep:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationTemperatureSweep(sb);
                    BuildStringForDataAcquisitionSection(sb, OscillationRampType.TemperatureSweep);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Amplitude
                case OscillationRampType.Amplitude:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationAmplitude(sb);
                    BuildStringForDataAcquisitionSection(sb, OscillationRampType.Amplitude);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Fatigue
                case OscillationRampType.Fatigue:
                    // Fatigue skips the shared data acquisition and advanced sections.
                    // BuildStringForOscillationFatigueParametersSection appends its own fatigue
                    // acquisition block instead.
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOscillationFatigueParametersSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                //Oscillation Fast Ramp
                case OscillationRampType.FastRamp:
                    // Fast ramp uses its own environmental builder, which prints the multiwave
                    // type and accepts only types 1 and 2. There is no data acquisition section;
                    // its parameter section prints the correlation lines itself.
                    BuildStringForOscillationFastRampEnvironmentalSection(sb);
                    BuildStringForOscillationFastRampParametersSection(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;

                default:
                    // UnhandledSwitch throws, so the break below is never reached and ToString
                    // returns nothing for an unknown ramp type.
                    UnhandledSwitch(RampType);
                    break;
            }

            // The result ends with a line break, because every section ends its lines with
            // Environment.NewLine.
            return sb.ToString();
        }

        /// <summary>
        /// Build a string for the environmental section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            // Each environmental line pairs two settings in tab-separated columns. The left column
            // holds a label and a value with units; the right column holds a label and a boolean.
            // Booleans print through bool.ToString, so they appear as True or False rather than as
            // localized words.
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                PropVariable("ProcedureTemperature").ToString(),
                PropValueUnits("ProcedureTemperature"),
                PropVariable("ProcedureInheritTemperature").ToString(),
                BooleanProperties["ProcedureInheritTemperature"].Value.ToString(), Environment.NewLine);
            // The second row pairs equilibration time with the wait-for-temperature flag, in the
            // same column layout as the first.
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                PropVariable("ProcedureEquilibrationTime").ToString(),
                PropValueUnits("ProcedureEquilibrationTime"),
                PropVariable("ProcedureWaitForTemperature").ToString(),
                BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Build a string for the data acquisition section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        /// <param name="rampType">The oscillation ramp type selected</param>
        private void BuildStringForDataAcquisitionSection(StringBuilder sb, OscillationRampType rampType)
        {
            // The acquisition mode is first printed as a value with units, then read again as an
            // integer to choose the lines that follow. Mode 0 and every non-zero mode take
            // different branches.
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Dataacquisition_19,
                PropValueUnits("ProcedureOscAcqMode"), Environment.NewLine);

            var acquisitionMode = ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt;
            // Points per cycle is shown only for a non-zero mode. The waveform, strain adjustment
            // and harmonic lines further down are shown only for mode 0. Example: mode 1 lists
            // points per cycle but no harmonics, even if harmonics are switched on.
            if (acquisitionMode != 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16,
                    PropValueUnits("ProcedureOscCylePts"), Environment.NewLine);
            }

            // The two delay lines are printed for every mode and every ramp type that uses this
            // section.
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Delaycycles_17,
                PropValueUnits("ProcedureCorrelationDelayCycles"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Delaytime_18,
                PropValueUnits("ProcedureCorrelationDelayTime"), Environment.NewLine);

            // Sampling cycles is listed only when frequency-based correlation is off. It is placed
            // before the correlation flag line, so the flag always follows it.
            var frequencyCorrelation = BooleanProperties["ProcedureFrequencyCorrelation"].Value;
            if (frequencyCorrelation == false)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingCycles").ToString(),
                    PropValueUnits("ProcedureSamplingCycles"), Environment.NewLine);
            }
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Frequencybasedcorrelation_28,
                frequencyCorrelation.ToString(), Environment.NewLine);

            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29,
                    BooleanProperties["ProcedureSaveWaveform"].Value.ToString(), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Saveimage_18,
                BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);

            // The image interval line is limited to temperature ramp and time sweep, and then only
            // when image saving is on. Frequency, temperature sweep and amplitude show the
            // save-image flag alone.
            if (rampType == OscillationRampType.TemperatureRamp || rampType == OscillationRampType.TimeSweep)
            {
                if (BooleanProperties["ProcedureSaveImage"].Value)
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(),
                        PropValueUnits("ProcedureImageTime"), Environment.NewLine);
                }
            }

            // Read whatever the mode. However, both the flag line and its tolerance and attempt
            // lines are gated on mode 0, so with a non-zero mode nothing about strain adjustment
            // appears even if the flag is true.
            var adjustStrain = BooleanProperties["ProcedureAdjStrainCmd"].Value;
            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_IterativeStrainAdjustment_30,
                    adjustStrain.ToString(), Environment.NewLine);
            }
            if (adjustStrain && acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19,
                    PropValueUnits("ProcedureAdjStrainTol"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Maximumattempts_20,
                    PropValueUnits("ProcedureAdjStrainMaxCnt"), Environment.NewLine);
            }

            if (acquisitionMode == 0)
            {
                // With additional harmonics on, eight fixed lines follow for harmonics 2 through
                // 9. Each line prints its own boolean, independent of the others.
                var showHarmonics = BooleanProperties["ProcedureShowHarmonics"].Value;
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Useadditionalharmonics_31,
                    showHarmonics.ToString(), Environment.NewLine);

                if (showHarmonics)
                {
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_2ndHarmonic_32,
                        BooleanProperties["ProcedureHarmonic2"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_3rdHarmonic_33,
                        BooleanProperties["ProcedureHarmonic3"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_4thHarmonic_34,
                        BooleanProperties["ProcedureHarmonic4"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_5thHarmonic_35,
                        BooleanProperties["ProcedureHarmonic5"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_6thHarmonic_36,
                        BooleanProperties["ProcedureHarmonic6"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_7thHarmonic_37,
                        BooleanProperties["ProcedureHarmonic7"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_8thHarmonic_38,
                        BooleanProperties["ProcedureHarmonic8"].Value.ToString(), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_9thHarmonic_39,
                        BooleanProperties["ProcedureHarmonic9"].Value.ToString(), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Build a string for the advanced section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForAdvancedSection(StringBuilder sb)
        {
            // The whole advanced block is skipped under linear geometry, so for axial setups this
            // call adds no lines.
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            if (linearGeometry == false)
            {
                var steadyShear = BooleanProperties["ProcedureStdyOscOn"].Value;
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OscillationAmplitude_Superimposesteadyshearrate_1,
                    steadyShear.ToString(), Environment.NewLine);
                // The steady shear rate line appears only when superimposed steady shear is on.
                // The maintain-axial-force line below is printed either way.
                if (steadyShear)
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStdyOscRate").ToString(),
                        PropValueUnits("ProcedureStdyOscRate"), Environment.NewLine);
                }
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_FlowRamp_MaintainAxialForceduringacquisition_11,
                    BooleanProperties["ProcedureATMaintain"].Value.ToString(), Environment.NewLine);
            }
        }

        /// <summary>
        /// Build a string for the step termination section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            // Three blocks follow: limit checking, equilibrium and step repeat. Each prints its
            // flag line first and adds detail lines only when that flag is true.
            var limitChecking = BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", WpfResources.LimitChecking, limitChecking.ToString(), Environment.NewLine);
            if (limitChecking)
            {
                // Joins the selected termination variable, the comparison type and the comparison
                // value, separated by spaces. PropValue is used here rather than PropValueUnits
                // for both settings.
                sb.AppendFormat("{0} {1} {2}{3}", TerminationVariables.SelectedScalar.ToString(),
                    PropValue("ProcedureTerminationComparisonType"),
                    PropValue("ProcedureTerminationComparisonValue"), Environment.NewLine);
            }

            var equilibrium = BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", WpfResources.Equilibrium, equilibrium.ToString(), Environment.NewLine);
            if (equilibrium)
            {
                // The selected equilibrium variable gets a line of its own, followed by its
                // tolerance and its consecutive-within count.
                sb.AppendFormat("{0}{1}", EquilibriumVariables.SelectedScalar.ToString(), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumTolerance").ToString(),
                    PropValueUnits("ProcedureTerminationEquilibriumTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin").ToString(),
                    PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"), Environment.NewLine);
            }

            var stepRepeat = BooleanProperties["ProcedureStepRepeatOn"].Value;
            sb.AppendFormat("{0} {1}{2}", WpfResources.StepTermination_StepRepeat_1, stepRepeat.ToString(), Environment.NewLine);
            if (stepRepeat)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStepRepeatCnt").ToString(),
                    PropValueUnits("ProcedureStepRepeatCnt"), Environment.NewLine);

                // The repeat operation text is compared with the literal "None". When it matches,
                // only the operation is printed; otherwise the repeat variable and the operand
                // follow it on the same line.
                if (PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat("{0} {1}{2}", WpfResources.StepTerminationRepeat_Adjuststep_3,
                        PropValue("TartProcRepeatOpType"), Environment.NewLine);
                }
                else
                {
                    // The selected repeat variable sits between the operation and its value, so
                    // the line reads as operation, variable, operand.
                    sb.AppendFormat("{0} {1} {2} {3}{4}", WpfResources.StepTerminationRepeat_Adjuststep_3,
                        PropValue("TartProcRepeatOpType"), RepeatVariables.SelectedScalar.ToString(),
                        PropValue("TartProcRepeatOpValue"), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Append a controlled variable, as a range for amplitude sweeps
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        /// <param name="rampType">The oscillation ramp type selected</param>
        /// <param name="property">The name of the start property</param>
        /// <param name="endProperty">The name of the end property</param>
        private void AppendOscillationParameter(StringBuilder sb, OscillationRampType rampType, string property, string endProperty)
        {
            // Amplitude sweeps print a start-to-end range through the resource format
            // ToStringFormat_to_2. That format receives four arguments: variable name, start value
            // with units, end value with units, and the newline. Every other ramp type prints only
            // the start value. Example: strain under Amplitude gives name, start and end on one
            // line; the same call from Frequency drops the end.
            if (rampType == OscillationRampType.Amplitude)
            {
                sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable(property).ToString(),
                    PropValueUnits(property), PropValueUnits(endProperty), Environment.NewLine);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable(property).ToString(),
                    PropValueUnits(property), Environment.NewLine);
            }
        }

        /// <summary>
        /// Build a string for the oscillation parameters section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        /// <param name="rampType">The oscillation ramp type selected</param>
        private void BuildStringForOscillationParametersSection(StringBuilder sb, OscillationRampType rampType)
        {
            // Linear geometry switches to the axial controlled-variable setting, which offers
            // three choices instead of six.
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            if (linearGeometry == false)
            {
                var controlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

                // Values 0 to 2 go through AppendOscillationParameter and so gain an end value for
                // amplitude sweeps. Values 3 to 5 (strain rate, stress, torque) print a single
                // value even under Amplitude.
                switch (controlledVariable)
                {
                    //Strain
                    case 0:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryStrain", "ProcedureEndOscillatoryStrain");
                        break;

                    //Strain Percent
                    case 1:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryStrainPercent", "ProcedureEndOscillatoryStrainPercent");
                        break;

                    //Displacement
                    case 2:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryDisplacement", "ProcedureEndOscillatoryDisplacement");
                        break;

                    //Strain Rate
                    case 3:
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrainRate").ToString(),
                            PropValueUnits("ProcedureOscillatoryStrainRate"), Environment.NewLine);
                        break;

                    //Stress
                    case 4:
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStress").ToString(),
                            PropValueUnits("ProcedureOscillatoryStress"), Environment.NewLine);
                        break;

                    //Torque
                    case 5:
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryTorque").ToString(),
                            PropValueUnits("ProcedureOscillatoryTorque"), Environment.NewLine);
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
            else
            {
                // The axial choices mirror the first three rotational ones, each with its own
                // start and end property names.
                var controlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;

                switch (controlledVariable)
                {
                    //Axial Strain
                    case 0:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryAxialStrain", "ProcedureEndOscillatoryAxialStrain");
                        break;

                    //Axial Strain Percent
                    case 1:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryAxialStrainPercent", "ProcedureEndOscillatoryAxialStrainPercent");
                        break;

                    //Axial Displacement
                    case 2:
                        AppendOscillationParameter(sb, rampType, "ProcedureOscillatoryAxialDisplacement", "ProcedureEndOscillatoryAxialDisplacement");
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
        }

        /// <summary>
        /// Build a string for the frequency parameters
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        /// <param name="rampType">The oscillation ramp type selected</param>
        private void FrequencyParametersToString(StringBuilder sb, OscillationRampType rampType)
        {
            // All three selectors are read up front; which one decides the branch depends on the
            // ramp type.
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            var frequencyRampType = ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt;
            var frequencyTypeSelect = ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt;

            var usesFrequencyRampType = rampType == OscillationRampType.TimeSweep ||
                                        rampType == OscillationRampType.TemperatureRamp ||
                                        rampType == OscillationRampType.TemperatureSweep;
            // Time sweep, temperature ramp and temperature sweep store the action directly in the
            // ramp-type setting, where 0 means single point. The other types store a select index
            // shifted by one, so 0 maps to logarithmic, 1 to linear and 2 to discrete. A single
            // point can therefore be reached only through the first group. Example: Frequency with
            // select 1 gives action 2, the linear branch.
            var frequencyAction = usesFrequencyRampType ? frequencyRampType : frequencyTypeSelect + 1;

            switch (frequencyAction)
            {
                //Single point
                case 0:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_AROscillationTemperatureRamp_Singlepoint_3, Environment.NewLine);
                    // Single point defers to the frequency combo helper. For the three ramp types
                    // that reach this case, showRange is false, so only the start frequency
                    // appears.
                    BuildStringForFrequencyTypeSuperComboBox(sb, rampType);
                    break;

                //Logorithmic Sweep
                case 1:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Logarithmicsweep_9, Environment.NewLine);
                    // Logarithmic sweep: the combo helper prints a start-to-end range here,
                    // because showRange is true for Frequency and for the time and temperature
                    // group when their ramp-type setting is 1. Points per decade follows the
                    // range.
                    BuildStringForFrequencyTypeSuperComboBox(sb, rampType);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyPointsPerDecade").ToString(),
                        PropValueUnits("ProcedureFrequencyPointsPerDecade"), Environment.NewLine);
                    break;

                //Linear Sweep
                case 2:
                    {
                        sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Linearsweep_10, Environment.NewLine);
                        // Linear sweep has its own point-count setting, separate from the
                        // amplitude sweep's ProcedureLinearPointCountType. A value of 0 prints the
                        // increment; any other value prints the number of points.
                        var linearPointCountType = ValidatableProperties["ProcedureFrequencyLinearPointCountType"].ValueAsInt;

                        switch (frequencyType)
                        {
                            //Frequency
                            case 0:
                                // Range first, then either the increment or the point count. The
                                // range is written here directly rather than through the combo
                                // helper.
                                sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureFrequency").ToString(),
                                    PropValueUnits("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"), Environment.NewLine);
                                if (linearPointCountType == 0)
                                {
                                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyIncrement").ToString(),
                                        PropValueUnits("ProcedureFrequencyIncrement"), Environment.NewLine);
                                }
                                else
                                {
                                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyNumberOfPoints").ToString(),
                                        PropValueUnits("ProcedureFrequencyNumberOfPoints"), Environment.NewLine);
                                }
                                break;

                            //Angular Frequency
                            case 1:
                                sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureAngularFrequency").ToString(),
                                    PropValueUnits("ProcedureAngularFrequency"), PropValueUnits("ProcedureEndAngularFrequency"), Environment.NewLine);
                                if (linearPointCountType == 0)
                                {
                                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularFrequencyIncrement").ToString(),
                                        PropValueUnits("ProcedureAngularFrequencyIncrement"), Environment.NewLine);
                                }
                                else
                                {
                                    // Both frequency kinds share this number-of-points property;
                                    // only the start, end and increment properties differ.
                                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyNumberOfPoints").ToString(),
                                        PropValueUnits("ProcedureFrequencyNumberOfPoints"), Environment.NewLine);
                                }
                                break;

                            default:
                                UnhandledSwitch(frequencyType);
                                break;
                        }
                    }
                    break;

                //Discrete Sweep
                case 3:
                    {
                        sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Discretesweep_11, Environment.NewLine);

                        switch (frequencyType)
                        {
                            //Frequency
                            case 0:
                                {
                                    // The list text keeps only what follows its first comma. If
                                    // there is no comma, IndexOf returns -1 and Substring(0) keeps
                                    // the whole text. Example: "a,b,c" becomes "b,c". Units come
                                    // from PropUnits because the values are already in the trimmed
                                    // text.
                                    var value = ListScalars["ProcedureDiscreteFrequencies"].ToString();
                                    var index = value.IndexOf(",");
                                    sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteFrequencies").ToString(),
                                        value.Substring(index + 1), PropUnits("ProcedureDiscreteFrequencies"), Environment.NewLine);
                                }
                                break;

                            //Angular Frequency
                            case 1:
                                {
                                    // Same first-comma trimming as above, applied to the angular
                                    // frequency list.
                                    var value = ListScalars["ProcedureDiscreteAngularFrequencies"].ToString();
                                    var index = value.IndexOf(",");
                                    sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteAngularFrequencies").ToString(),
                                        value.Substring(index + 1), PropUnits("ProcedureDiscreteAngularFrequencies"), Environment.NewLine);
                                }
                                break;

                            default:
                                UnhandledSwitch(frequencyType);
                                break;
                        }
                    }
                    break;

                default:
                    // Any action outside 0 to 3 throws.
                    UnhandledSwitch(frequencyRampType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the oscillation time sweep
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationTime(StringBuilder sb)
        {
            // Total time and the sampling rate line come before the controlled variable and
            // frequency lines, the same order the temperature ramp uses after its own lines.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(),
                PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
            BuildStringForSamplingRateSuperComboBox(sb);
            BuildStringForOscillationParametersSection(sb, OscillationRampType.TimeSweep);
            FrequencyParametersToString(sb, OscillationRampType.TimeSweep);
        }

        /// <summary>
        /// Build a string for the oscillation frequency sweep
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationFrequency(StringBuilder sb)
        {
            // Frequency sweep has no time or sampling rate lines; it goes straight to the
            // controlled variable and the frequency action.
            BuildStringForOscillationParametersSection(sb, OscillationRampType.Frequency);
            FrequencyParametersToString(sb, OscillationRampType.Frequency);
        }

        /// <summary>
        /// Build a string for the oscillation temperature ramp
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationTemperatureRamp(StringBuilder sb)
        {
            // End temperature and the hold time at the end come first, ahead of the ramp-time
            // choice.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(),
                PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(),
                PropValueUnits("ProcedureEquilibrationTimeAtEnd"), Environment.NewLine);

            var temperatureRampTimeType = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            // Ramp rate mode shows the rate and the estimated time; total time mode shows only the
            // total time. Any other value throws.
            switch (temperatureRampTimeType)
            {
                //Ramp Rate
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureRampRate").ToString(),
                        PropValueUnits("ProcedureTemperatureRampRate"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEstimatedTime").ToString(),
                        PropValueUnits("ProcedureEstimatedTime"), Environment.NewLine);
                    break;

                //Total Time
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(),
                        PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(temperatureRampTimeType);
                    break;
            }

            // After the temperature lines, the same trailing sequence as the time sweep follows:
            // sampling rate, controlled variable, frequency action.
            BuildStringForSamplingRateSuperComboBox(sb);
            BuildStringForOscillationParametersSection(sb, OscillationRampType.TemperatureRamp);
            FrequencyParametersToString(sb, OscillationRampType.TemperatureRamp);
        }

        /// <summary>
        /// Build a string for the multi-wave oscillation
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationMultiwave(StringBuilder sb)
        {
            // The multiwave type is printed before the environmental lines, then read again as an
            // integer to choose the extra lines.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMultiwaveType").ToString(),
                PropValueUnits("ProcedureMultiwaveType"), Environment.NewLine);
            BuildStringForEnvironmentalSection(sb);

            var multiwaveType = ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt;

            switch (multiwaveType)
            {
                // Type 0 adds nothing beyond the environmental lines.
                case 0:
                    break;

                // Type 1 adds total time and the sampling rate line.
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(),
                        PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    BuildStringForSamplingRateSuperComboBox(sb);
                    break;

                // Type 2 prints its ramp rate or total time through the shared helper, then the
                // end temperature, the end hold, the estimated time and the sampling rate. The
                // estimated time is added here because that helper does not print it.
                case 2:
                    BuildStringForTemperatureRampTimeTypeSuperComboBox(sb);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(),
                        PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(),
                        PropValueUnits("ProcedureEquilibrationTimeAtEnd"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEstimatedTime").ToString(),
                        PropValueUnits("ProcedureEstimatedTime"), Environment.NewLine);
                    BuildStringForSamplingRateSuperComboBox(sb);
                    break;

                // Type 3 adds end temperature and the temperature step setting, with no sampling
                // rate line.
                case 3:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(),
                        PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureSteps").ToString(),
                        PropValueUnits("ProcedureTemperatureSteps"), Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(multiwaveType);
                    break;
            }

            // Multiwave passes its own ramp type, so showRange is false and only the start
            // frequency or angular frequency is printed.
            BuildStringForFrequencyTypeSuperComboBox(sb, OscillationRampType.Multiwave);

            var multiwaveControlledVariable = ValidatableProperties["ProcedureMultiwaveControlledVariable"].ValueAsInt;
            // Controlled variable 1 selects the percent-based harmonic amplitude names; any other
            // value selects the plain strain names. Example: variable 1 and harmonic 3 read
            // "ProcedureHarmonicStrainPercent3".
            var harmonicProperty = multiwaveControlledVariable == 1 ? "ProcedureHarmonicStrainPercent" : "ProcedureHarmonicStrain";

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMultiwaveControlledVariable").ToString(),
                PropValueUnits("ProcedureMultiwaveControlledVariable"), Environment.NewLine);
            // The first harmonic row has no on/off boolean, and its extra tab padding lines its
            // amplitude and offset up under the rows that follow.
            sb.AppendFormat("{0}\t\t                {1}\t\t {2}{3}", PropVariable("ProcedureHarmonic1").ToString(),
                PropValueUnits(harmonicProperty + "1"), PropValueUnits("ProcedureHarmonicOffset1"), Environment.NewLine);

            // Harmonics 2 through 16 inclusive, fifteen rows in total. Each row builds its
            // property names by appending the number, so every name from 2 to 16 must exist in
            // both the boolean and value tables.
            for (var harmonic = 2; harmonic < 17; harmonic++)
            {
                var harmonicNumber = harmonic.ToString();
                sb.AppendFormat("{0} {1} \t\t {2} \t\t {3}{4}",
                    PropVariable("ProcedureHarmonic" + harmonicNumber).ToString(),
                    BooleanProperties["ProcedureHarmonic" + harmonicNumber].Value.ToString(),
                    PropValueUnits(harmonicProperty + harmonicNumber),
                    PropValueUnits("ProcedureHarmonicOffset" + harmonicNumber), Environment.NewLine);
            }

            // The maximum harmonic strain closes the harmonic table before the acquisition lines.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureHarmonicStrainMax").ToString(),
                PropValueUnits("ProcedureHarmonicStrainMax"), Environment.NewLine);

            // From here the multiwave block repeats the shared acquisition rules: points per cycle
            // for a non-zero mode, waveform and strain adjustment for mode 0. Unlike the shared
            // section, it prints the image interval whenever image saving is on, never lists
            // harmonics, and ends with the maintain-axial-force line whatever the geometry.
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Dataacquisition_19,
                PropValueUnits("ProcedureOscAcqMode"), Environment.NewLine);

            var acquisitionMode = ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt;
            if (acquisitionMode != 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16,
                    PropValueUnits("ProcedureOscCylePts"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Delaycycles_17,
                PropValueUnits("ProcedureCorrelationDelayCycles"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Delaytime_18,
                PropValueUnits("ProcedureCorrelationDelayTime"), Environment.NewLine);

            var frequencyCorrelation = BooleanProperties["ProcedureFrequencyCorrelation"].Value;
            if (frequencyCorrelation == false)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingCycles").ToString(),
                    PropValueUnits("ProcedureSamplingCycles"), Environment.NewLine);
            }
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Frequencybasedcorrelation_28,
                frequencyCorrelation.ToString(), Environment.NewLine);

            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29,
                    BooleanProperties["ProcedureSaveWaveform"].Value.ToString(), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Saveimage_18,
                BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureSaveImage"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(),
                    PropValueUnits("ProcedureImageTime"), Environment.NewLine);
            }

            var adjustStrain = BooleanProperties["ProcedureAdjStrainCmd"].Value;
            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_IterativeStrainAdjustment_30,
                    adjustStrain.ToString(), Environment.NewLine);
            }
            if (adjustStrain && acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19,
                    PropValueUnits("ProcedureAdjStrainTol"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Maximumattempts_20,
                    PropValueUnits("ProcedureAdjStrainMaxCnt"), Environment.NewLine);
            }

            // Printed without the linear-geometry check that the advanced section applies to this
            // flag.
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_FlowRamp_MaintainAxialForceduringacquisition_11,
                BooleanProperties["ProcedureATMaintain"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Build a string for the sampling rate super combo box
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForSamplingRateSuperComboBox(StringBuilder sb)
        {
            // Three modes: seconds per sample, a sample point count, or a fixed "maximize" label
            // with no value. Any other value throws.
            var samplingRateType = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;

            switch (samplingRateType)
            {
                //Seconds per sample
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSecondsPerSample").ToString(),
                        PropValueUnits("ProcedureSecondsPerSample"), Environment.NewLine);
                    break;

                //Sample points
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(),
                        PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
                    break;

                //Maximize number of points
                case 2:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_AROscillationTemperatureRamp_Maximizenumberofpoints_1,
                        Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(samplingRateType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the frequency type super combo box
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        /// <param name="rampType">The oscillation ramp type selected</param>
        private void BuildStringForFrequencyTypeSuperComboBox(StringBuilder sb, OscillationRampType rampType)
        {
            // Both selectors are read here. The ramp type is read only to decide whether an end
            // value is shown.
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            var frequencyRampType = ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt;

            // Frequency always shows start and end. Time sweep, temperature ramp and temperature
            // sweep show a range only when the ramp-type setting is 1, the logarithmic action.
            // Multiwave, Fatigue, Amplitude and FastRamp show only the start. Example: TimeSweep
            // with ramp type 0 (single point) prints one value.
            var showRange = rampType == OscillationRampType.Frequency ||
                            (frequencyRampType == 1 &&
                             (rampType == OscillationRampType.TemperatureRamp ||
                              rampType == OscillationRampType.TimeSweep ||
                              rampType == OscillationRampType.TemperatureSweep));

            switch (frequencyType)
            {
                //Frequency
                case 0:
                    if (showRange)
                    {
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureFrequency").ToString(),
                            PropValueUnits("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"), Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequency").ToString(),
                            PropValueUnits("ProcedureFrequency"), Environment.NewLine);
                    }
                    break;

                //Angular Frequency
                case 1:
                    if (showRange)
                    {
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureAngularFrequency").ToString(),
                            PropValueUnits("ProcedureAngularFrequency"), PropValueUnits("ProcedureEndAngularFrequency"), Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularFrequency").ToString(),
                            PropValueUnits("ProcedureAngularFrequency"), Environment.NewLine);
                    }
                    break;

                default:
                    UnhandledSwitch(frequencyType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the temperature ramp time type super combo box
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForTemperatureRampTimeTypeSuperComboBox(StringBuilder sb)
        {
            // Used by the multiwave and fast ramp sections. Unlike the temperature ramp's own
            // switch, it prints no estimated time, so those callers append it themselves.
            var temperatureRampTimeType = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            switch (temperatureRampTimeType)
            {
                //Ramp Rate
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureRampRate").ToString(),
                        PropValueUnits("ProcedureTemperatureRampRate"), Environment.NewLine);
                    break;

                //Total Time
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(),
                        PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(temperatureRampTimeType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the oscillation temperature sweep
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationTemperatureSweep(StringBuilder sb)
        {
            // End temperature first, then ProcedureTemperatureSteps for increment type 0 or
            // ProcedureNumberOfTemperatures for type 1.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(),
                PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);

            var temperatureIncrementType = ValidatableProperties["ProcedureTemperatureIncrementType"].ValueAsInt;

            switch (temperatureIncrementType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureSteps").ToString(),
                        PropValueUnits("ProcedureTemperatureSteps"), Environment.NewLine);
                    break;

                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureNumberOfTemperatures").ToString(),
                        PropValueUnits("ProcedureNumberOfTemperatures"), Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(temperatureIncrementType);
                    break;
            }

            // No sampling rate line here, unlike the time sweep and the temperature ramp.
            BuildStringForOscillationParametersSection(sb, OscillationRampType.TemperatureSweep);
            FrequencyParametersToString(sb, OscillationRampType.TemperatureSweep);
        }

        /// <summary>
        /// Build a string for the oscillation fatigue parameters section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationFatigueParametersSection(StringBuilder sb)
        {
            // Cycle count, estimated time and data rate lead the fatigue block.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFatigueCycles").ToString(),
                PropValueUnits("ProcedureFatigueCycles"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFatigueEstimatedTime").ToString(),
                PropValueUnits("ProcedureFatigueEstimatedTime"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFatigueDataRate").ToString(),
                PropValueUnits("ProcedureFatigueDataRate"), Environment.NewLine);
            // Fatigue passes its own ramp type, so controlled variables print single values and
            // the frequency shows only its start.
            BuildStringForOscillationParametersSection(sb, OscillationRampType.Fatigue);
            BuildStringForFrequencyTypeSuperComboBox(sb, OscillationRampType.Fatigue);
            BuildStringForOscillationFatigueDataAcquisitionSection(sb);
        }

        /// <summary>
        /// Build a string for the oscillation fatigue data acquisition section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationFatigueDataAcquisitionSection(StringBuilder sb)
        {
            // Unlike the shared section, sampling cycles is always printed here: in mode 0 before
            // the waveform flag, otherwise after points per cycle. Frequency correlation plays no
            // part, and the delay lines are absent.
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Dataacquisition_19,
                PropValueUnits("ProcedureOscAcqMode"), Environment.NewLine);

            var acquisitionMode = ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt;
            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingCycles").ToString(),
                    PropValueUnits("ProcedureSamplingCycles"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29,
                    BooleanProperties["ProcedureSaveWaveform"].Value.ToString(), Environment.NewLine);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16,
                    PropValueUnits("ProcedureOscCylePts"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingCycles").ToString(),
                    PropValueUnits("ProcedureSamplingCycles"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_ConditioningCreepPreTest_Saveimage_18,
                BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);
            // The image interval follows whenever image saving is on, with no ramp-type
            // restriction.
            if (BooleanProperties["ProcedureSaveImage"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(),
                    PropValueUnits("ProcedureImageTime"), Environment.NewLine);
            }

            var adjustStrain = BooleanProperties["ProcedureAdjStrainCmd"].Value;
            if (acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_IterativeStrainAdjustment_30,
                    adjustStrain.ToString(), Environment.NewLine);
            }
            if (adjustStrain && acquisitionMode == 0)
            {
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19,
                    PropValueUnits("ProcedureAdjStrainTol"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Maximumattempts_20,
                    PropValueUnits("ProcedureAdjStrainMaxCnt"), Environment.NewLine);
            }

            // The terminate flag is printed by its own label. The change threshold follows only
            // when the flag is true.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminateOn").ToString(),
                BooleanProperties["ProcedureTerminateOn"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureTerminateOn"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminateModChng").ToString(),
                    PropValueUnits("ProcedureTerminateModChng"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Build a string for the oscillation amplitude sweep
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationAmplitude(StringBuilder sb)
        {
            // Frequency comes first, as a single value, because Amplitude never shows a frequency
            // range.
            BuildStringForFrequencyTypeSuperComboBox(sb, OscillationRampType.Amplitude);

            // Amplitude ramp type 0 is logarithmic, 1 is linear and 2 is discrete; any other value
            // throws.
            var amplitudeRampType = ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;

            switch (amplitudeRampType)
            {
                //Logorithmic Sweep
                case 0:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Logarithmicsweep_9, Environment.NewLine);
                    // Logarithmic goes through the shared parameters section with Amplitude.
                    // Strain, strain percent and displacement get a start-to-end range, while
                    // rate, stress and torque stay single values. Points per decade follows.
                    BuildStringForOscillationParametersSection(sb, OscillationRampType.Amplitude);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePointsPerDecade").ToString(),
                        PropValueUnits("ProcedurePointsPerDecade"), Environment.NewLine);
                    break;

                //Linear Sweep
                case 1:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Linearsweep_10, Environment.NewLine);
                    // The linear sweep prints its range and then an increment or point count.
                    BuildStringForOscillationControlledVariableSuperComboBox1(sb);
                    break;

                //Discrete Sweep
                case 2:
                    sb.AppendFormat("{0}{1}", WpfResources.AR_ARFlowSweep_Discretesweep_11, Environment.NewLine);
                    // The discrete sweep prints the trimmed value list for the selected variable.
                    BuildStringForOscillationControlledVariableSuperComboBox2(sb);
                    break;

                default:
                    UnhandledSwitch(amplitudeRampType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the oscillation fast ramp environmental section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationFastRampEnvironmentalSection(StringBuilder sb)
        {
            // Only multiwave types 1 and 2 are handled here. Types 0 and 3, which the multiwave
            // section accepts, throw.
            var multiwaveType = ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt;

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMultiwaveType").ToString(),
                PropValueUnits("ProcedureMultiwaveType"), Environment.NewLine);
            BuildStringForEnvironmentalSection(sb);

            switch (multiwaveType)
            {
                // Type 1 adds only total time; the sampling rate line comes later from the
                // parameters section.
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(),
                        PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;

                case 2:
                    // Type 2 matches the multiwave type 2 lines except for the sampling rate,
                    // which the fast ramp parameters section prints next.
                    BuildStringForTemperatureRampTimeTypeSuperComboBox(sb);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(),
                        PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(),
                        PropValueUnits("ProcedureEquilibrationTimeAtEnd"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEstimatedTime").ToString(),
                        PropValueUnits("ProcedureEstimatedTime"), Environment.NewLine);
                    break;

                default:
                    UnhandledSwitch(multiwaveType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the oscillation fast ramp parameters section
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationFastRampParametersSection(StringBuilder sb)
        {
            // Sampling rate, controlled variable, then single-value frequency, all using the fast
            // ramp type so no end values appear.
            BuildStringForSamplingRateSuperComboBox(sb);
            BuildStringForOscillationParametersSection(sb, OscillationRampType.FastRamp);
            BuildStringForFrequencyTypeSuperComboBox(sb, OscillationRampType.FastRamp);

            // Here the correlation flag line comes before the sampling cycles line, the reverse of
            // the shared section's order.
            var frequencyCorrelation = BooleanProperties["ProcedureFrequencyCorrelation"].Value;
            sb.AppendFormat("{0} {1}{2}", WpfResources.Ares_OrthogonalOscOSPFreqSwp_Frequencybasedcorrelation_28,
                frequencyCorrelation.ToString(), Environment.NewLine);
            if (frequencyCorrelation == false)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingCycles").ToString(),
                    PropValueUnits("ProcedureSamplingCycles"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Build a string for the linear sweep range of the controlled variable
        /// </summary>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForOscillationControlledVariableSuperComboBox1(StringBuilder sb)
        {
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            if (linearGeometry == false)
            {
                var controlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

                // Only controlled variables 0 to 2 are handled; strain rate, stress and torque (3
                // to 5) throw.
                switch (controlledVariable)
                {
                    //Strain
                    case 0:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryStrain").ToString(),
                            PropValueUnits("ProcedureOscillatoryStrain"), PropValueUnits("ProcedureEndOscillatoryStrain"), Environment.NewLine);
                        // The controlled-variable index is passed on so the helper picks the
                        // matching increment property. The helper reads the geometry flag again to
                        // choose the rotational or axial name.
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    //Strain Percent
                    case 1:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryStrainPercent").ToString(),
                            PropValueUnits("ProcedureOscillatoryStrainPercent"), PropValueUnits("ProcedureEndOscillatoryStrainPercent"), Environment.NewLine);
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    //Displacement
                    case 2:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryDisplacement").ToString(),
                            PropValueUnits("ProcedureOscillatoryDisplacement"), PropValueUnits("ProcedureEndOscillatoryDisplacement"), Environment.NewLine);
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
            else
            {
                var controlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;

                // The axial branch mirrors the rotational one with axial property names. The same
                // index values 0 to 2 reach the helper.
                switch (controlledVariable)
                {
                    //Axial Strain
                    case 0:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryAxialStrain").ToString(),
                            PropValueUnits("ProcedureOscillatoryAxialStrain"), PropValueUnits("ProcedureEndOscillatoryAxialStrain"), Environment.NewLine);
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    //Axial Strain Percent
                    case 1:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryAxialStrainPercent").ToString(),
                            PropValueUnits("ProcedureOscillatoryAxialStrainPercent"), PropValueUnits("ProcedureEndOscillatoryAxialStrainPercent"), Environment.NewLine);
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    //Axial Displacement
                    case 2:
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureOscillatoryAxialDisplacement").ToString(),
                            PropValueUnits("ProcedureOscillatoryAxialDisplacement"), PropValueUnits("ProcedureEndOscillatoryAxialDisplacement"), Environment.NewLine);
                        BuildStringForLinearPointCountTypeSuperComboBox(controlledVariable, sb);
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
        }

        /// <summary>
        /// Add some strings that are different for each ramp type
        /// </summary>
        /// <param name="sb">A reference to the string builder being used to concatenate the strings</param>
        private void BuildStringForOscillationControlledVariableSuperComboBox2(StringBuilder sb)
        {
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            if (linearGeometry == false)
            {
                var controlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

                switch (controlledVariable)
                {
                    //Strain
                    case 0:
                        {
                            // Trimmed at the first comma as in the frequency lists: "a,b,c"
                            // becomes "b,c", and text without a comma is kept whole. PropVariable
                            // is passed without ToString; AppendFormat formats it itself.
                            var value = ListScalars["ProcedureDiscreteOscillatoryStrains"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteOscillatoryStrains"), value,
                                PropUnits("ProcedureDiscreteOscillatoryStrains"), Environment.NewLine);
                        }
                        break;

                    //Strain Percent
                    case 1:
                        {
                            // Same trimming for the strain percent list.
                            var value = ListScalars["ProcedureDiscreteOscillatoryStrainPercents"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}",
                                PropVariable("ProcedureDiscreteOscillatoryStrainPercents"), value,
                                PropUnits("ProcedureDiscreteOscillatoryStrainPercents"), Environment.NewLine);
                        }
                        break;

                    //Displacement
                    case 2:
                        {
                            // Same trimming for the displacement list.
                            var value = ListScalars["ProcedureDiscreteOscillatoryDisplacements"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}",
                                PropVariable("ProcedureDiscreteOscillatoryDisplacements"), value,
                                PropUnits("ProcedureDiscreteOscillatoryDisplacements"), Environment.NewLine);
                        }
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
            else
            {
                var controlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;

                switch (controlledVariable)
                {
                    //Axial Strain
                    case 0:
                        {
                            // The axial lists use the same trimming, with axial property names.
                            var value = ListScalars["ProcedureDiscreteOscillatoryAxialStrains"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}",
                                PropVariable("ProcedureDiscreteOscillatoryAxialStrains"), value,
                                PropUnits("ProcedureDiscreteOscillatoryAxialStrains"), Environment.NewLine);
                        }
                        break;

                    //Axial Strain Percent
                    case 1:
                        {
                            var value = ListScalars["ProcedureDiscreteOscillatoryAxialStrainPercents"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}",
                                PropVariable("ProcedureDiscreteOscillatoryAxialStrainPercents"), value,
                                PropUnits("ProcedureDiscreteOscillatoryAxialStrainPercents"), Environment.NewLine);
                        }
                        break;

                    //Axial Displacement
                    case 2:
                        {
                            var value = ListScalars["ProcedureDiscreteOscillatoryAxialDisplacements"].ToString();
                            var index = value.IndexOf(",");
                            value = value.Substring(index + 1);
                            sb.AppendFormat("{0} {1} {2}{3}",
                                PropVariable("ProcedureDiscreteOscillatoryAxialDisplacements"), value,
                                PropUnits("ProcedureDiscreteOscillatoryAxialDisplacements"), Environment.NewLine);
                        }
                        break;

                    default:
                        UnhandledSwitch(controlledVariable);
                        break;
                }
            }
        }

        /// <summary>
        /// Build a string for the LinearPointCountType super combo box
        /// </summary>
        /// <param name="oscillationControlledVariable">A value indicating the oscillation controlled variable</param>
        /// <param name="sb">A reference to string builder concatenating the results</param>
        private void BuildStringForLinearPointCountTypeSuperComboBox(int oscillationControlledVariable, StringBuilder sb)
        {
            // A value of 0 prints an increment and 1 prints the shared number of points. Any other
            // value throws.
            var linearPointCountType = ValidatableProperties["ProcedureLinearPointCountType"].ValueAsInt;
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            switch (linearPointCountType)
            {
               //Increment
                case 0:
                    // Indices 0 and 1 select strain and strain percent. Any other value, normally
                    // 2, falls to displacement, so this inner chain never throws.
                    if (oscillationControlledVariable == 0)
                    {
                        if (linearGeometry == false)
                        {
                            sb.AppendFormat("{0} {1}{2}", 
                                PropVariable("ProcedureOscillatoryStrainIncrement").ToString(), 
                                PropValueUnits("ProcedureOscillatoryStrainIncrement"), Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}", 
                                PropVariable("ProcedureOscillatoryAxialStrainIncrement").ToString(),
                                PropValueUnits("ProcedureOscillatoryAxialStrainIncrement"), Environment.NewLine);
                        }
                    }
                    else if (oscillationControlledVariable == 1)
                    {
                        if (linearGeometry == false)
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                PropVariable("ProcedureOscillatoryStrainPercentIncrement").ToString(),
                                PropValueUnits("ProcedureOscillatoryStrainPercentIncrement"), Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                PropVariable("ProcedureOscillatoryAxialStrainPercentIncrement").ToString(),
                                PropValueUnits("ProcedureOscillatoryAxialStrainPercentIncrement"), Environment.NewLine);
                        }
                    }
                    else
                    {
                        if (linearGeometry == false)
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                PropVariable("ProcedureOscillatoryDisplacementIncrement").ToString(),
                                PropValueUnits("ProcedureOscillatoryDisplacementIncrement"), Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                PropVariable("ProcedureOscillatoryAxialDisplacementIncrement").ToString(),
                                PropValueUnits("ProcedureOscillatoryAxialDisplacementIncrement"), Environment.NewLine);
                        }
                    }
                    break;
                //Point
                case 1:
                    // One number-of-points property serves every controlled variable and both
                    // geometries.
                    sb.AppendFormat("{0} {1}{2}", 
                        PropVariable("ProcedureNumberOfPoints").ToString(),
                        PropValueUnits("ProcedureNumberOfPoints"), Environment.NewLine);
                    break;
                default:
                    UnhandledSwitch(linearPointCountType);
                    break;
            }
        }

        /// <summary>
        /// Build a string for the oscillation ramp type view model
        /// </summary>
        /// <returns>A string representing the selected properties</returns>
        private string BuildThumbnailStringForOscillationRampTypes()
        {
            // Each case fills a resource list format whose name ends in the number of arguments it
            // receives: _2, _3, _4 or _5. Each piece is itself a value-with-units string or a
            // range.
            switch((OscillationRampType)RampType)
            {
                //Oscillation Frequency
                case OscillationRampType.Frequency:
                    return string.Format(Resources.ToStringListFormat_3, 
                        PropValueUnits("ProcedureTemperature"),
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(), 
                        ThumbnailStringForFrequencyTypeSelectSuperComboBox(OscillationRampType.Frequency));

                //Oscillation Temperature Ramp
                case OscillationRampType.TemperatureRamp:
                    return string.Format(Resources.ToStringListFormat_5, 
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureEndTemperature"),
                        ThumbnailStringForRampTimeTypeSuperComboBox(),
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(),
                        ThumbnailStringForFrequencyTypeSelectSuperComboBox(OscillationRampType.TemperatureRamp));

                //Oscillation Time Sweep
                case OscillationRampType.TimeSweep:
                    // Passes TemperatureRamp to the frequency helper. Both belong to the group
                    // that reads ProcedureFrequencyRampType, so the text is the same as it would
                    // be for TimeSweep.
                    return string.Format(Resources.ToStringListFormat_4, 
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureTotalTime"),
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(),
                        ThumbnailStringForFrequencyTypeSelectSuperComboBox(OscillationRampType.TemperatureRamp));

                //Multi-wave
                case OscillationRampType.Multiwave:
                    // The multiwave thumbnail is the start frequency or angular frequency alone.
                    return string.Format(ThumbnailStringForFrequencyTypeSuperComboBox());

                //Oscillation Temperature Sweep
                case OscillationRampType.TemperatureSweep:
                    return string.Format(Resources.ToStringListFormat_5, 
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureEndTemperature"),
                        ThumbnailStringForTemperatureIncrementTypeSuperComboBox(),
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(),
                        ThumbnailStringForFrequencyTypeSelectSuperComboBox(OscillationRampType.TemperatureSweep));

                //Oscillation Fast Ramp
                case OscillationRampType.FastRamp:
                    return string.Format(Resources.ToStringListFormat_2,
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(),
                        ThumbnailStringForFrequencyTypeSuperComboBox());

                //Oscillation Fatigue
                case OscillationRampType.Fatigue:
                    return string.Format(Resources.ToStringListFormat_3, 
                        PropValueUnits("ProcedureTemperature"),
                        ThumbnailStringForOscillationControlledVariableSuperComboBox(),
                        ThumbnailStringForFrequencyTypeSuperComboBox());

                //Oscillation Amplitude
                case OscillationRampType.Amplitude:
                    // Amplitude lists the frequency before the amplitude range; the other types
                    // put the controlled variable first.
                    return string.Format(Resources.ToStringListFormat_3, 
                        PropValueUnits("ProcedureTemperature"),
                        ThumbnailStringForFrequencyTypeSuperComboBox(),
                        ThumbnailStringForAmplitudeRampTypeSuperComboBox());

                default:
                    // Thrown directly so the switch needs no return after it. The message names
                    // this builder method.
                    throw CreateUnhandledSwitchException(RampType);
            }
        }
        /// <summary>
        /// The procedure view model thumbnail string
        /// </summary>
        public override string ThumbnailString
        {
            get
            {
                // Recomputed on every read from the current settings, so reading it can throw
                // whenever a selector holds an unhandled value.
                return BuildThumbnailStringForOscillationRampTypes();
            }
        }

        /// <summary>
        /// Return a thumbnail string for the frequency type select super combo box
        /// </summary>
        /// <param name="rampType">A numerical value indicating the ramp type selected</param>
        /// <returns>A thumbnail string representing the frequency type select super combo box settings selected</returns>
        private string ThumbnailStringForFrequencyTypeSelectSuperComboBox(OscillationRampType rampType)
        {
            var frequencyRampTypeSelect = ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt;
            var frequencyRampType = ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt;
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            // Uses the same mapping as FrequencyParametersToString: the select index plus one,
            // overridden by the ramp-type setting for the three time and temperature types.
            // Example: TemperatureSweep with ramp type 0 returns just the frequency value.
            var noRampAction = frequencyRampTypeSelect + 1;

            switch(rampType)
            {
                case OscillationRampType.TimeSweep:
                case OscillationRampType.TemperatureRamp:
                case OscillationRampType.TemperatureSweep:
                    noRampAction = frequencyRampType;
                    break;
            }
            switch (noRampAction)
            {
                //No Ramp (frequency type)
                case 0:
                    return ThumbnailStringForFrequencyTypeSuperComboBox();

                //Logorithmic Sweep
                case 1:
                //Linear Sweep
                case 2:
                    // Logarithmic and linear both show start to end through ToStringFormat_to.
                    // Neither points per decade nor increment appears in the thumbnail.
                    switch(frequencyType)
                    {
                        case 0:
                            return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"));
                        case 1:
                            return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureAngularFrequency"),
                                PropValueUnits("ProcedureEndAngularFrequency"));
                        default:
                            throw CreateUnhandledSwitchException(frequencyType);
                    }

                //Discrete Sweep
                case 3:
                    // A discrete sweep shows only the label, not its list of values.
                    return WpfResources.AR_ARFlowSweep_Discretesweep_11;

                default:
                    throw CreateUnhandledSwitchException(noRampAction);
            }
        }

        /// <summary>
        /// Return a thumbnail string for the oscillation controlled variable super combo box
        /// </summary>
        /// <returns>A thumbnail string representing the oscillation controlled variable super combo box settings selected</returns>
        private string ThumbnailStringForOscillationControlledVariableSuperComboBox()
        {
            // Both controlled-variable settings and the geometry flag are read before branching;
            // only the setting that matches the geometry decides the result.
            var oscillationControlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            var oscillationAxialControlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            // The rotational switch returns in every case, so the axial switch below runs only
            // when linear geometry is on. Any unhandled value throws.
            if (linearGeometry == false)
            {
                switch (oscillationControlledVariable)
                {
                    //Strain
                    case 0:
                        return PropValueUnits("ProcedureOscillatoryStrain");

                    //Strain Percent 
                    case 1:
                        return PropValueUnits("ProcedureOscillatoryStrainPercent");

                    //Displacement
                    case 2:
                        return PropValueUnits("ProcedureOscillatoryDisplacement");

                    //Strain Rate
                    case 3:
                        return PropValueUnits("ProcedureOscillatoryStrainRate");

                    //Stress
                    case 4:
                        return PropValueUnits("ProcedureOscillatoryStress");

                    //Torque
                    case 5:
                        return PropValueUnits("ProcedureOscillatoryTorque");

                    default:
                        throw CreateUnhandledSwitchException(oscillationControlledVariable);
                }
            }

            switch (oscillationAxialControlledVariable)
            {
                //Axial Strain
                case 0:
                    return PropValueUnits("ProcedureOscillatoryAxialStrain");

                //Axial Strain Percent
                case 1:
                    return PropValueUnits("ProcedureOscillatoryAxialStrainPercent");

                //Axial Displacement
                case 2:
                    return PropValueUnits("ProcedureOscillatoryAxialDisplacement");

                default:
                    throw CreateUnhandledSwitchException(oscillationAxialControlledVariable);
            }
        }

        /// <summary>
        /// Return a string for the temperature hold at  end super combo box
        /// </summary>
        /// <returns>A thumbnail string representing the temperature hold at end super combo box settings selected</returns>
        private string ThumbnailStringForRampTimeTypeSuperComboBox()
        {
            // Returns the rate for type 0 or the total time for type 1, without the estimated time
            // that the full summary adds.
            var temperatureRampTimeType = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            switch (temperatureRampTimeType)
            {
                //Ramp Rate
                case 0:
                    return PropValueUnits("ProcedureTemperatureRampRate");

                //Total Time
                case 1:
                    return PropValueUnits("ProcedureTotalTime");

                default:
                    throw CreateUnhandledSwitchException(temperatureRampTimeType);
            }
        }

        /// <summary>
        /// Return a thumbnail string for the frequency type super combo box
        /// </summary>
        /// <returns>A thumbnail string representing the frequency type super combo box settings selected</returns>
        private string ThumbnailStringForFrequencyTypeSuperComboBox()
        {
            // Shared by several thumbnails; it always returns the start value only, never a range.
            var frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch (frequencyType)
            {
                //Frequency
                case 0:
                    return PropValueUnits("ProcedureFrequency");

                //Angular Frequency
                case 1:
                    return PropValueUnits("ProcedureAngularFrequency");

                default:
                    throw CreateUnhandledSwitchException(frequencyType);
            }
        }

        /// <summary>
        /// Return a thumbnail for the temperature incremnent type super combo box
        /// </summary>
        /// <returns>A thumbnail string represesnting the temperature increment type super combo box settings selected</returns>
        private string ThumbnailStringForTemperatureIncrementTypeSuperComboBox()
        {
            // Returns the step setting for type 0 or the temperature count for type 1.
            var temperatureIncrementType = ValidatableProperties["ProcedureTemperatureIncrementType"].ValueAsInt;

            switch (temperatureIncrementType)
            { 
                case 0:
                    return PropValueUnits("ProcedureTemperatureSteps");

                case 1:
                    return PropValueUnits("ProcedureNumberOfTemperatures");

                default:
                     throw CreateUnhandledSwitchException(temperatureIncrementType);
            }
        }

        /// <summary>
        /// Return a thumbnail string for the amplitude ramp type super combo box
        /// </summary>
        /// <returns>A thumbnail string representing the amplitude ramp type super combo box settings selected</returns>
        private string ThumbnailStringForAmplitudeRampTypeSuperComboBox()
        {
            // Logarithmic and linear sweeps both produce a start-to-end range. Discrete produces
            // only its label.
            var amplitudeRampType = ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;
            var oscillationControlledVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            var oscillationAxialControlledVariable = ValidatableProperties["ProcedureOscillationAxialControlledVariable"].ValueAsInt;
            var linearGeometry = BooleanProperties["ProcedureLinearGeometryMode"].Value;

            switch (amplitudeRampType)
            {
                //Logorithmic Sweep
                case 0:
                //Linear Sweep
                case 1:
                    // Only controlled variables 0 to 2 have a range here. Rotational values 3 to
                    // 5, which the full summary prints as single values, throw.
                    if (linearGeometry == false)
                    {
                        switch (oscillationControlledVariable)
                        {
                            //Strain
                            case 0:
                                return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryStrain"),
                                    PropValueUnits("ProcedureEndOscillatoryStrain"));

                            //Strain Percent
                            case 1:
                                return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryStrainPercent"),
                                    PropValueUnits("ProcedureEndOscillatoryStrainPercent"));

                            //Displacement
                            case 2:
                                return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryDisplacement"),
                                   PropValueUnits("ProcedureEndOscillatoryDisplacement"));

                            default:
                                throw CreateUnhandledSwitchException(oscillationControlledVariable);
                        }
                    }
                    // Reached only under linear geometry, because every rotational case above
                    // either returns or throws.
                    switch (oscillationAxialControlledVariable)
                    {
                        //Axial Strain
                        case 0:
                            return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryAxialStrain"),
                                PropValueUnits("ProcedureEndOscillatoryAxialStrain"));

                        //Axial Strain Percent
                        case 1:
                            return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryAxialStrainPercent"),
                                PropValueUnits("ProcedureEndOscillatoryAxialStrainPercent"));

                        //Axial Displacement
                        case 2:
                            return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureOscillatoryAxialDisplacement"),
                                PropValueUnits("ProcedureEndOscillatoryAxialDisplacement"));

                        default:
                            throw CreateUnhandledSwitchException(oscillationAxialControlledVariable);
                    }
                //Discrete Sweep
                case 2:
                    return WpfResources.AR_ARFlowSweep_Discretesweep_11;

                default:
                    throw CreateUnhandledSwitchException(amplitudeRampType);
            }
        }
    }
}
