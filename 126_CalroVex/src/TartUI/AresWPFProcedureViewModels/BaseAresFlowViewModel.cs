/*
 * Builds two text summaries of a flow procedure step from the keyed property collections of its
 * base view model: a short ThumbnailString and a multi-line ToString listing. Both first switch on
 * RampType cast to FlowRampType, then call helpers that each read one integer choice property
 * through ValueAsInt and decide which other properties to print. Each helper turns string keys
 * into text through PropVariable, PropValue, PropValueUnits and PropUnits. The ToString helpers
 * append into one shared StringBuilder, so the order of calls is the order of the output lines.
 * Any unrecognised choice number reaches CreateUnhandledSwitchException, so the whole summary
 * throws InvalidOperationException instead of returning partial text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Divelements.SandRibbon;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    using CalroVex.CommonComponents.TartUI.Properties;
    using CalroVex.RheologyWpfControls.Properties;

    /// <summary>
    /// Holds no fields of its own. Every printed value is looked up by key each time a summary is
    /// built, so the text always reflects the current property values.
    /// </summary>
    public class BaseAresFlowViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Only forwards its four arguments to the base. The keyed collections read below all come
        /// from there.
        /// </summary>
        public BaseAresFlowViewModel(IResultsDoc doc, CalroVex.CommonComponents.General.ScalarBucket scalars, System.Collections.Generic.List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {
        }
        #region Termination and Equilibrium Variable Lists

        /// <summary>
        /// Looks the list up by key on every get. The step termination section reads its
        /// SelectedScalar only when limit checking is switched on.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables => ScalarListScalars["TartProcFlowTermVars"];
                
        /// <summary>
        /// Looks the list up by key on every get. Its SelectedScalar is printed only when
        /// equilibrium termination is switched on.
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables => ScalarListScalars["TartProcFlowEquilVars"];

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Always throws. It passes its own caller details on explicitly, so the message names the
        /// method and line that met the bad value, not this helper. For that reason the break after
        /// each call in the switches below is never reached.
        /// </summary>
        private static void ThrowExceptionForUnhandledSwitchValue(int number, [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string caller = null)
        {
            throw CreateUnhandledSwitchException(number, lineNumber, caller);
        }

        /// <summary>
        /// Returns the exception instead of throwing it, so methods that must return a string can
        /// write "throw CreateUnhandledSwitchException(...)" in a default branch. The caller-info
        /// attributes fill in lineNumber and caller at the call site. For example, RampType 7
        /// reaching the thumbnail builder gives "Unhandled: 7 at line", then that call's line, then
        /// "in BuildThumbnailStringForFlowRampTypes".
        /// </summary>
        private static Exception CreateUnhandledSwitchException(int number, [CallerLineNumber] int lineNumber = 0, [CallerMemberName] string caller = null)
        {
            string msg = $"Unhandled: {number} at line {lineNumber} in {caller}";
            return new InvalidOperationException(msg);
        }

        #endregion

        #region ToString

        /// <summary>
        /// Recomputed on every get with no caching. A getter can therefore throw
        /// InvalidOperationException whenever the ramp type or a nested choice holds a value that
        /// no switch handles.
        /// </summary>
        public override string ThumbnailString => BuildThumbnailStringForFlowRampTypes();

        private string BuildThumbnailStringForFlowRampTypes()
        {
            // RampType is an int. Any value that matches none of the four named members falls to
            // the default branch.
            switch ((FlowRampType)RampType)
            {
                // Flow and TimeSweep share one thumbnail: the start temperature, the total time,
                // and the start-to-end range picked by the initial type.
                case FlowRampType.Flow:
                case FlowRampType.TimeSweep:
                    return string.Format(Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"), PropValueUnits("ProcedureTotalTime"), BuildThumbnailStringForInitialTypeSuperComboBox());
                // Shows start and end temperature, then either the ramp rate or the total time,
                // then a single controlled-variable value. Passing TemperatureRamp is what keeps
                // that last part to one value rather than a range.
                case FlowRampType.TemperatureRamp:
                    return string.Format(Resources.ToStringListFormat_4, PropValueUnits("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"), BuildThumbnailStringForRampTimeTypeSuperComboBox(), BuildThumbnailStringForFlowControlledVariableSuperComboBox(FlowRampType.TemperatureRamp));
                // Shows the temperature plus either a controlled-variable range or just the
                // discrete sweep label, depending on the amplitude ramp type.
                case FlowRampType.AmplitudeRamp:
                    return string.Format(Resources.ToStringListFormat_2, PropValueUnits("ProcedureTemperature"), ThumbnailStringForAmplitudeRampTypeSuperComboBox());
                default:
                    throw CreateUnhandledSwitchException(RampType);
            }
        }

        private string BuildThumbnailStringForInitialTypeSuperComboBox()
        {
            // Choices 0, 1 and 2 select shear rate, stress and angular velocity, each printed as a
            // start value to an end value.
            int elementNumber = ValidatableProperties["ProcedureInitialType"].ValueAsInt;

            switch (elementNumber)
            {
                case 0:
                    // When rate inheritance is on, the start value is replaced by the resource
                    // text for inherited, but the end value is still shown. For example, choice 1
                    // with inherit on formats ToStringFormat_to with that text and the final
                    // stress.
                    if (BooleanProperties["ProcedureInheritRate"].Value == true)
                        return string.Format(Resources.ToStringFormat_to, RheologyWpfControls.Inherited, PropValueUnits("ProcedureFinalShearRate"));
                    else
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureInitialShearRate"), PropValueUnits("ProcedureFinalShearRate"));
                case 1:
                    if (BooleanProperties["ProcedureInheritRate"].Value == true)
                        return string.Format(Resources.ToStringFormat_to, RheologyWpfControls.Inherited, PropValueUnits("ProcedureFinalStress"));
                    else
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureInitialStress"), PropValueUnits("ProcedureFinalStress"));
                case 2:
                    if (BooleanProperties["ProcedureInheritRate"].Value == true)
                        return string.Format(Resources.ToStringFormat_to, RheologyWpfControls.Inherited, PropValueUnits("ProcedureEndAngularVelocity"));
                    else
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureAngularVelocity"), PropValueUnits("ProcedureEndAngularVelocity"));
                default:
                    throw CreateUnhandledSwitchException(elementNumber);
            }
        }

        private string BuildThumbnailStringForRampTimeTypeSuperComboBox()
        {
            // Choice 0 shows the ramp rate and choice 1 the total time. No other value is
            // accepted.
            int elementNumber = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            switch (elementNumber)
            {
                case 0:
                    return PropValueUnits("ProcedureTemperatureRampRate");
                case 1:
                    return PropValueUnits("ProcedureTotalTime");
                default:
                    throw CreateUnhandledSwitchException(elementNumber);
            }
        }

        /// <summary>
        /// The argument only matters as AmplitudeRamp versus anything else: AmplitudeRamp gets a
        /// start-to-end pair, and every other ramp type gets the start value alone. For example,
        /// choice 1 with TemperatureRamp returns just the ProcedureStress text, while AmplitudeRamp
        /// returns stress to end stress.
        /// </summary>
        private string BuildThumbnailStringForFlowControlledVariableSuperComboBox(FlowRampType rampType)
        {
            int elementNumber = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;

            switch (elementNumber)
            {
                case 0:
                    if (rampType == FlowRampType.AmplitudeRamp)
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureShearRate"), PropValueUnits("ProcedureEndShearRate"));
                    else
                        return PropValueUnits("ProcedureShearRate");
                case 1:
                    if (rampType == FlowRampType.AmplitudeRamp)
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureStress"), PropValueUnits("ProcedureEndStress"));
                    else
                        return PropValueUnits("ProcedureStress");
                case 2:
                    if (rampType == FlowRampType.AmplitudeRamp)
                        return string.Format(Resources.ToStringFormat_to, PropValueUnits("ProcedureAngularVelocity"), PropValueUnits("ProcedureEndAngularVelocity"));
                    else
                        return PropValueUnits("ProcedureAngularVelocity");
                
                default:
                    throw CreateUnhandledSwitchException(elementNumber);
            }
        }

        private string ThumbnailStringForAmplitudeRampTypeSuperComboBox()
        {
            // Choices 0 and 1 produce identical thumbnails through the controlled-variable range.
            // Choice 2 shows only the discrete sweep label, with no values at all.
            int elementNumber = ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;

            switch (elementNumber)
            {
                case 0:
                case 1:
                    return BuildThumbnailStringForFlowControlledVariableSuperComboBox(FlowRampType.AmplitudeRamp);              
                case 2:
                    return RheologyWpfControls.AR_ARFlowSweep_Discretesweep_11;
                default:
                    throw CreateUnhandledSwitchException(elementNumber);
            }
        }

        /// <summary>
        /// Builds a line-per-setting listing whose sections depend on the ramp type. Each helper
        /// appends complete lines ending in Environment.NewLine, so the sections can be reordered
        /// or added without separators.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            switch ((FlowRampType)RampType)
            {
                // Flow and TimeSweep run the same sections. The ramp type is passed into the
                // parameters section only so that Flow alone prints the inherit-rate flag line.
                case FlowRampType.Flow:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForParametersSection(sb, FlowRampType.Flow);
                    BuildStringForDataAcquisitionSection(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;
                case FlowRampType.TimeSweep:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForParametersSection(sb, FlowRampType.TimeSweep);
                    BuildStringForDataAcquisitionSection(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;
                // TemperatureRamp replaces the parameters section with the temperature-ramp block,
                // which prints its own controlled-variable and sampling lines.
                case FlowRampType.TemperatureRamp:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForFlowTemperatureRamp(sb);
                    BuildStringForDataAcquisitionSection(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;
                // AmplitudeRamp skips the shared data acquisition section. BuildStringForFlowSweep
                // appends its own flow-sweep data acquisition lines at its end instead, ahead of
                // the advanced and termination sections.
                case FlowRampType.AmplitudeRamp:
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForFlowSweep(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                    break;
                default:
                    // Throws, so any text already in sb is discarded and ToString returns nothing.
                    ThrowExceptionForUnhandledSwitchValue(RampType);
                    break;
            }
            return sb.ToString();
        }

        private void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            // Each line pairs a value with its related flag, separated by tabs. Flags print
            // through bool.ToString, so they appear as True or False.
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureTemperature").ToString(), PropValueUnits("ProcedureTemperature"), PropVariable("ProcedureInheritTemperature").ToString(), BooleanProperties["ProcedureInheritTemperature"].Value.ToString(), Environment.NewLine);
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureEquilibrationTime").ToString(), PropValueUnits("ProcedureEquilibrationTime"), PropVariable("ProcedureWaitForTemperature").ToString(), BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(), Environment.NewLine);
        }

        private void BuildStringForParametersSection(StringBuilder sb, FlowRampType rampType)
        {
            // Total time and sampling type are always printed first, whatever the initial type.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingType").ToString(), PropValueUnits("ProcedureSamplingType"), Environment.NewLine);

            // The initial type picks which start property supplies inheritRate. Any value other
            // than the shear-rate and stress members falls to angular velocity, but the switch
            // below then throws for it, so that text never appears.
            int elementNumber = ValidatableProperties["ProcedureInitialType"].ValueAsInt;
            string inheritRate;

            if (elementNumber == (int)enumInitialShearRateInheritType.ArInitialShearRateSweepTypeShearRate)
                inheritRate = PropValueUnits("ProcedureInitialShearRate");
            else if (elementNumber == (int)enumInitialShearRateInheritType.ArInitialShearRateSweepTypeStress)
                inheritRate = PropValueUnits("ProcedureInitialStress");
            else
                inheritRate = PropValueUnits("ProcedureAngularVelocity");

            // When inheritance is on, the start value is replaced with the literal text
            // "Inherited", whatever the initial type.
            if (BooleanProperties["ProcedureInheritRate"].Value == true)
                inheritRate = "Inherited";

            // The same initial type picks the label and the end value. The end value is the raw
            // property Value with a fixed unit suffix, or PropUnits for stress. For example,
            // stress with inherit on prints the ProcedureInitialStress label, "Inherited", and the
            // final stress value followed by its units.
            switch (elementNumber)
            {
                case (int)enumInitialShearRateInheritType.ArInitialShearRateSweepTypeShearRate:
                    sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureInitialShearRate").ToString(), inheritRate, ((IValidatableProperty)ValidatableProperties["ProcedureFinalShearRate"]).Value.ToString() + " 1/s", Environment.NewLine);
                    break;
                case (int)enumInitialShearRateInheritType.ArInitialShearRateSweepTypeStress:
                    sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureInitialStress").ToString(), inheritRate, ((IValidatableProperty)ValidatableProperties["ProcedureFinalStress"]).Value.ToString() + " " + PropUnits("ProcedureFinalStress"), Environment.NewLine);
                    break;
                case (int)enumInitialShearRateInheritType.ArInitialShearRateSweepTypeFrequency:
                    sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureAngularVelocity").ToString(), inheritRate, ((IValidatableProperty)ValidatableProperties["ProcedureEndAngularVelocity"]).Value.ToString() + @"rad/s", Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }

            // Only Flow prints the inherit-rate flag itself. TimeSweep uses the inherited start
            // value but does not list the flag.
            if (rampType == FlowRampType.Flow)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureInheritRate").ToString(), BooleanProperties["ProcedureInheritRate"].Value.ToString(), Environment.NewLine);
            }

            // The sampling-rate sub-choice always closes the parameters section.
            BuildStringForSamplingRateTypeSuperComboBox(sb);
        }

        /// <summary>
        /// Each flag line is printed unconditionally. Its detail line, the image time or the
        /// averaging time, is added only when that flag is true.
        /// </summary>
        private void BuildStringForDataAcquisitionSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSaveImage").ToString(), BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureSaveImage"].Value == true)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(), PropValueUnits("ProcedureImageTime"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAdjAvgTimeOn").ToString(), BooleanProperties["ProcedureAdjAvgTimeOn"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureAdjAvgTimeOn"].Value == true)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAvgTime").ToString(), PropValueUnits("ProcedureAvgTime"), Environment.NewLine);
            }
        }

        private void BuildStringForAdvancedSection(StringBuilder sb)
        {
            // A single line holding the axial-force maintain flag under its resource label.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_FlowRamp_MaintainAxialForceduringacquisition_11, BooleanProperties["ProcedureATMaintain"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Three blocks: limit checking, equilibrium and step repeat. Each prints its flag, and its
        /// detail lines appear only when that flag is true.
        /// </summary>
        private void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            bool terminationComparisonEnabled = BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.LimitChecking, terminationComparisonEnabled.ToString(), Environment.NewLine);
            if (terminationComparisonEnabled == true)
            {
                // Prints the selected termination scalar, then the comparison type and comparison
                // value through PropValue, so no units are appended.
                sb.AppendFormat("{0} {1} {2}{3}", TerminationVariables.SelectedScalar.ToString(), PropValue("ProcedureTerminationComparisonType"), PropValue("ProcedureTerminationComparisonValue"), Environment.NewLine);
            }

            bool terminationEquilibriumEnabled = BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Equilibrium, terminationEquilibriumEnabled.ToString(), Environment.NewLine);
            if (terminationEquilibriumEnabled == true)
            {
                // Prints the selected equilibrium scalar on its own line, then the tolerance and
                // the consecutive-within count with their units.
                sb.AppendFormat("{0}{1}", EquilibriumVariables.SelectedScalar.ToString(), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumTolerance").ToString(), PropValueUnits("ProcedureTerminationEquilibriumTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin").ToString(), PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"), Environment.NewLine);
            }

            bool terminationRepeatEnabled = BooleanProperties["ProcedureStepRepeatOn"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.StepTermination_StepRepeat_1, terminationRepeatEnabled.ToString(), Environment.NewLine);
            if (terminationRepeatEnabled == true)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStepRepeatCnt").ToString(), PropValueUnits("ProcedureStepRepeatCnt"), Environment.NewLine); 
                // Compares the displayed operation-type text with "None", so the branch depends on
                // exactly what PropValue returns. "None" prints only the operation type. Any other
                // text also prints RepeatVariables.SelectedScalar and the operation value.
                if (PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1} {2} {3}{4}", RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), RepeatVariables.SelectedScalar.ToString(), PropValue("TartProcRepeatOpValue"), Environment.NewLine);
                }
            }
        }

        private void BuildStringForFlowTemperatureRamp(StringBuilder sb)
        {
            // End temperature and the equilibration time at the end are always printed before the
            // time-type choice.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(), PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(), PropValueUnits("ProcedureEquilibrationTimeAtEnd"), Environment.NewLine);

            int elementNumber = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;
            // The rate-dependent choice prints the ramp rate and the estimated time. The
            // time-dependent choice prints only the total time. Any other value throws.
            switch (elementNumber)
            {
                case (int)enumTemperatureRampTimeType.ArTemperatureRampSweepRampTimeTypeRateDependent:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureRampRate").ToString(), PropValueUnits("ProcedureTemperatureRampRate"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEstimatedTime").ToString(), PropValueUnits("ProcedureEstimatedTime"), Environment.NewLine);
                    break;
                case (int)enumTemperatureRampTimeType.ArTemperatureRampSweepRampTimeTypeTimeDependent:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }

            // Continues with the controlled variable and the sampling settings of the temperature
            // ramp.
            BuildStringForFlowTemperatureRampParametersSection(sb);
        }

        private void BuildStringForFlowTemperatureRampParametersSection(StringBuilder sb)
        {
            // TemperatureRamp makes the controlled-variable helper print a single value and skip
            // the linear point-count line.
            BuildStringForFlowControlledVariableSuperComboBox(sb, FlowRampType.TemperatureRamp);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplingType").ToString(), PropValueUnits("ProcedureSamplingType"), Environment.NewLine);

            // Sampling type 0 prints the sampling-rate sub-choice. Any other value prints the
            // sample-point count instead.
            int elementNumber = ValidatableProperties["ProcedureSamplingType"].ValueAsInt;

            if (elementNumber == 0)
            {
                BuildStringForSamplingRateTypeSuperComboBox(sb);
            }
            else
            {
                // Debug.Assert reports a value other than 1 only in debug builds. In release
                // builds, any nonzero value still takes this branch.
                System.Diagnostics.Debug.Assert(elementNumber == 1, "Unexpected sweep");
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
            }
        }
        
        /// <summary>
        /// Prints the controlled variable as one value for TemperatureRamp, or as a start-to-end
        /// range for any other ramp type.
        /// </summary>
        private void BuildStringForFlowControlledVariableSuperComboBox(StringBuilder sb, FlowRampType rampType)
        {
            int elementNumber = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;
            // The sweep type is read on every call, but only the range branches use it, to decide
            // whether a linear point-count line follows.
            int sweepType = ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;

            switch (elementNumber)
            {
                case (int)enumFlowControlledVariable.ArFlowControlledVariableShearRate:
                    // For example, shear rate with TemperatureRamp prints one line with the
                    // ProcedureShearRate label and value. With AmplitudeRamp it prints shear rate
                    // to end shear rate plus " 1/s", and a point-count line when the sweep is
                    // linear.
                    if (rampType == FlowRampType.TemperatureRamp)
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureShearRate").ToString(), PropValueUnits("ProcedureShearRate"), Environment.NewLine);
                    else
                    {
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureShearRate").ToString(), PropValueUnits("ProcedureShearRate"), ((IValidatableProperty)ValidatableProperties["ProcedureEndShearRate"]).Value.ToString() + " 1/s", Environment.NewLine);
                        // Only the linear sweep adds a point-count line here. The logarithmic case
                        // gets its points-per-decade line from BuildStringForFlowSweep after this
                        // returns.
                        if (sweepType == (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeLinear)
                            BuildStringForRateLinearPointCountTypeSuperComboBox(sb);
                    }
                    break;
                case (int)enumFlowControlledVariable.ArFlowControlledVariableStress:
                    if (rampType == FlowRampType.TemperatureRamp)
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStress").ToString(), PropValueUnits("ProcedureStress"), Environment.NewLine);
                    else
                    {                        
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureStress").ToString(), PropValueUnits("ProcedureStress"), ((IValidatableProperty)ValidatableProperties["ProcedureEndStress"]).Value.ToString() + " " + PropUnits("ProcedureEndStress"), Environment.NewLine);
                        if (sweepType == (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeLinear)
                            BuildStringForRateLinearPointCountTypeSuperComboBox(sb);
                    }
                    break;
                case (int)enumFlowControlledVariable.ArFlowControlledVariableFrequency:
                    if (rampType == FlowRampType.TemperatureRamp)
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularVelocity").ToString(), PropValueUnits("ProcedureAngularVelocity"), Environment.NewLine);
                    else
                    {
                        sb.AppendFormat(Resources.ToStringFormat_to_2, PropVariable("ProcedureAngularVelocity").ToString(), PropValueUnits("ProcedureAngularVelocity"), ((IValidatableProperty)ValidatableProperties["ProcedureEndAngularVelocity"]).Value.ToString() + @"rad/s", Environment.NewLine);
                        if (sweepType == (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeLinear)
                            BuildStringForRateLinearPointCountTypeSuperComboBox(sb);
                    }
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }
        }

        private void BuildStringForRateLinearPointCountTypeSuperComboBox(StringBuilder sb)
        {
            // Reads the controlled variable again to choose the increment label. Value 0 prints
            // the shear-rate increment, and any other value prints the angular-velocity increment.
            int flowControlElementNumber = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;
            int elementNumber = ValidatableProperties["ProcedureRateLinearPointCountType"].ValueAsInt;

            // Increment mode prints one of the two increment properties. Number-of-points mode
            // prints the point count whatever the controlled variable is.
            switch (elementNumber)
            {
                case (int)enumRateLinearPointCountType.ArRateLinearPointCountTypeIncrement:

                    if (flowControlElementNumber == 0)
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureShearRateIncrement").ToString(), PropValueUnits("ProcedureShearRateIncrement"), Environment.NewLine);
                    else
                        sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularVelocityIncrement").ToString(), PropValueUnits("ProcedureAngularVelocityIncrement"), Environment.NewLine);
                    break;
                case (int)enumRateLinearPointCountType.ArRateLinearPointCountTypeNoOfPoints:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureNumberOfPoints").ToString(), PropValueUnits("ProcedureNumberOfPoints"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }
        }

        private void BuildStringForSamplingRateTypeSuperComboBox(StringBuilder sb)
        {
            // Picks one of three sampling descriptions: samples per second, seconds per sample, or
            // a fixed number of sample points. Any other value throws.
            int elementNumber = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;

            switch (elementNumber)
            {
                case (int)enumSamplingRateType.ArSamplingRateTypeSPS:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplesPerSecond").ToString(), PropValueUnits("ProcedureSamplesPerSecond"), Environment.NewLine);
                    break;
                case (int)enumSamplingRateType.ArSamplingRateTypeSPPC:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSecondsPerSample").ToString(), PropValueUnits("ProcedureSecondsPerSample"), Environment.NewLine);
                    break;
                case (int)enumSamplingRateType.ArSamplingRateTypeSP:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }
        }

        private void BuildStringForFlowSweep(StringBuilder sb)
        {
            // The sweep type decides the heading line and how the controlled variable is listed.
            // Logarithmic and linear print a range, while discrete prints a list of values.
            int elementNumber = ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;
            switch (elementNumber)
            {
                case (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeLogarithmic:
                    sb.AppendFormat("{0}{1}", RheologyWpfControls.AR_ARFlowSweep_Logarithmicsweep_9, Environment.NewLine);
                    // The logarithmic sweep adds points per decade after the range.
                    BuildStringForFlowControlledVariableSuperComboBox(sb, FlowRampType.AmplitudeRamp);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePointsPerDecade").ToString(), PropValueUnits("ProcedurePointsPerDecade"), Environment.NewLine);
                    break;

                case (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeLinear:
                    sb.AppendFormat("{0}{1}", RheologyWpfControls.AR_ARFlowSweep_Linearsweep_10, Environment.NewLine);
                    BuildStringForFlowControlledVariableSuperComboBox(sb, FlowRampType.AmplitudeRamp);
                    break;

                case (int)enumAmplitudeRampSweepTypeENUM.ArSweepTypeDiscrete:
                    sb.AppendFormat("{0}{1}", RheologyWpfControls.AR_ARFlowSweep_Discretesweep_11, Environment.NewLine);
                    // The discrete sweep uses the list-based helper, which handles only the
                    // shear-rate and frequency choices.
                    BuildStringForFlowControlledVariableSuperComboBox2(sb);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }

            // With steady-state sensing on, four lines follow: maximum equilibration time, sample
            // period, tolerance and window count. With it off, two lines follow: equilibration
            // time and measurement time. Both branches print ProcedureDelayBeforeMeasure, under
            // different labels.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.AR_ARFlowSweep_Steadystatesensing_13, BooleanProperties["ProcedureSteadyStateSensing"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureSteadyStateSensing"].Value == true)
            {
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_FlowSweep_Maxequilibrationtime_5, PropValueUnits("ProcedureDelayBeforeMeasure"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.AR_ARFlowSweep_Sampleperiod_6, PropValueUnits("ProcedureStdyStateWindowTimeInt"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePercentTolerance").ToString(), PropValueUnits("ProcedurePercentTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", TartUI.ProcedureStdyStateWindowCount, PropValueUnits("ProcedureStdyStateWindowCount"), Environment.NewLine);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_ConditioningSample_Equilibrationtime_1, PropValueUnits("ProcedureDelayBeforeMeasure"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMeasurementTime").ToString(), PropValueUnits("ProcedureMeasurementTime"), Environment.NewLine);
            }

            // The scaling factor is printed only when the scaled time average flag is true.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_FlowSweep_Scaledtimeaverage_17, BooleanProperties["ProcedureScaleDelay"].Value.ToString(), Environment.NewLine);
            if (BooleanProperties["ProcedureScaleDelay"].Value == true)
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTimeScalingFactor").ToString(), PropValueUnits("ProcedureTimeScalingFactor"), Environment.NewLine);

            // The flow-sweep data acquisition lines always come last in this block.
            BuildStringForFlowSweepDataAcquisitionSection(sb);

        }

        private void BuildStringForFlowSweepDataAcquisitionSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_FlowSweep_Changedefaultdatacollectionmode_18, BooleanProperties["ProcedureSteadyTwoDirections"].Value.ToString(), Environment.NewLine);

            // The direction type is read even when two-direction mode is off. It is only checked
            // inside the if, so a stored value outside the two handled members throws only when
            // that mode is on.
            int elementNumber = ValidatableProperties["ProcedureSteadyDirectionType"].ValueAsInt;

            if (BooleanProperties["ProcedureSteadyTwoDirections"].Value == true)
            {
                switch (elementNumber)
                {
                    case (int)enumSteadyDirectionType.ArSteadyDirectionTypeCWCCWAveraging:
                        sb.AppendFormat("{0}{1}", RheologyWpfControls.Ares_FlowSweep_CWCCWAverage_14, Environment.NewLine);
                        break;
                    case (int)enumSteadyDirectionType.ArSteadyDirectionTypeAlternateCWCCW:
                        sb.AppendFormat("{0}{1}", RheologyWpfControls.Ares_FlowSweep_AlternateCWCCW_15, Environment.NewLine);
                        break;
                    default:
                        ThrowExceptionForUnhandledSwitchValue(elementNumber);
                        break;
                }
            }

            // The waveform and image flags are always printed, after the optional direction line.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29, BooleanProperties["ProcedureSaveWaveform"].Value.ToString(), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_ConditioningCreepPreTest_Saveimage_18, BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Lists discrete values for shear rate or frequency only. A stress choice reaches the
        /// default branch and throws.
        /// </summary>
        private void BuildStringForFlowControlledVariableSuperComboBox2(StringBuilder sb)
        {
            int elementNumber = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;
            string mystring;
            int index;
            switch (elementNumber)

            {
                case (int)enumFlowControlledVariable.ArFlowControlledVariableShearRate:
                    // Takes the list's ToString text and prints everything after its first comma.
                    // For example, a text of "A,10,100" prints "10,100". With no comma, IndexOf
                    // returns -1, so Substring(0) prints the whole text.
                    mystring = ListScalars["ProcedureDiscreteShearRates"].ToString();
                    index = mystring.IndexOf(",");
                    sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteShearRates").ToString(), mystring.Substring(index + 1), PropUnits("ProcedureDiscreteShearRates"), Environment.NewLine);
                    break;
                case (int)enumFlowControlledVariable.ArFlowControlledVariableFrequency:
                    mystring = ListScalars["ProcedureDiscreteAngularVelocities"].ToString();
                    index = mystring.IndexOf(",");
                    sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteAngularVelocities").ToString(), mystring.Substring(index + 1), PropUnits("ProcedureDiscreteAngularVelocities"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(elementNumber);
                    break;
            }
        }


        #endregion
    }
}
