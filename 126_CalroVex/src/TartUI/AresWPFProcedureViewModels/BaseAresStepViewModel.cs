/*
 * Builds two text summaries of a step procedure's settings: a multi-line description from ToString
 * and a short one-line summary from ThumbnailString. Both branch first on the inherited RampType,
 * which has cases 1 to 4, and then on integer selector properties read from ValidatableProperties.
 * Every setting is fetched by string key through inherited helpers and collections. ToString
 * threads one StringBuilder through a fixed order of section builders, each appending
 * newline-terminated lines. A selector value with no case raises an InvalidOperationException
 * built by a shared helper, so the caller gets either full text or an exception, never partial
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.G3.ISLCode;
using CalroVex.CommonComponents.General;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    using RheologyWpfControls = global::CalroVex.RheologyWpfControls.Properties.RheologyWpfControls;

    /// <summary>
    /// Step view model that adds termination and equilibrium variable lists and text rendering to
    /// the base procedure view model. It declares no fields; everything it prints is read from the
    /// base class's property collections and helpers.
    /// </summary>
    public class BaseAresStepViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Passes all four arguments unchanged to the base constructor and adds no state of its
        /// own.
        /// </summary>
        public BaseAresStepViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CommonComponents.InstrumentAresG3.ITartInstrument instrument) : base(doc, scalars, limits, instrument)
        {
        }

        /// <summary>
        /// Looked up in ScalarListScalars under the key TartProcStepTermVars on every get, not
        /// cached. Its SelectedScalar is the variable printed in the step termination section when
        /// limit checking is on.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                return ScalarListScalars["TartProcStepTermVars"];
            }
        }

        /// <summary>
        /// Looked up under TartProcStepEquilVars on every get. Its SelectedScalar is printed only
        /// when equilibrium termination is enabled.
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                return ScalarListScalars["TartProcStepEquilVars"];
            }
        }

        /// <summary>
        /// Always throws, but the compiler cannot see that, so the void switch defaults that call
        /// it still end in break. It passes its own caller line and member on explicitly, so the
        /// message names the site that called this method rather than this method itself.
        /// </summary>
        private static void ThrowExceptionForUnhandledSwitchValue(int number, [System.Runtime.CompilerServices.CallerLineNumber]int lineNumber = 0, [System.Runtime.CompilerServices.CallerMemberName]string caller = null)
        {
            throw CreateUnhandledSwitchException(number, lineNumber, caller);
        }

        /// <summary>
        /// Returns the exception instead of throwing it. This lets the value-returning thumbnail
        /// builders write throw CreateUnhandledSwitchException(...), so the compiler sees that
        /// every switch path returns or throws. When line and member are not passed, the caller
        /// attributes supply the calling site. For example, RampType 5 reaching ToString produces
        /// the message Unhandled: 5 at line (the call's source line) in ToString.
        /// </summary>
        private static Exception CreateUnhandledSwitchException(int number, [System.Runtime.CompilerServices.CallerLineNumber]int lineNumber = 0, [System.Runtime.CompilerServices.CallerMemberName]string caller = null)
        {
            string msg = string.Format("Unhandled: {0} at line {1} in {2}", number, lineNumber, caller);
            return new InvalidOperationException(msg);
        }

        /// <summary>
        /// Sections are appended in a fixed order: environment, parameters, data acquisition,
        /// advanced, step termination. RampType 1, 2 and 3 differ only in the StepRampType (flow,
        /// strain, stress) given to the parameters section. RampType 4 replaces that section with
        /// the sine-strain one. Any other RampType throws before anything is appended.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            switch(RampType)
            {
                case 1:
                    {
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForParametersSection(sb, StepRampType.flow);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                    }
                    break;
                case 2:
                    {
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForParametersSection(sb, StepRampType.strain);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                    }
                    break;
                case 3:
                    {
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForParametersSection(sb, StepRampType.stress);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                    }
                    break;
                case 4:
                    {
                        BuildStringForEnvironmentalSection(sb);
                        // Sine strain has no StepRampType, so its parameters come from the
                        // collection, oscillation and frequency selectors instead of
                        // BuildStringForParametersSection.
                        BuildStringForSineStrainParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                    }
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(RampType);
                    break;
            }

            // Reached only when every selector met along the way had a handled value. A throw in
            // any section leaves this method before the builder is returned, so the lines built so
            // far are lost.
            return sb.ToString();
        }

        /// <summary>
        /// Writes two lines, each with a PropValueUnits value and a boolean flag separated by tabs.
        /// Boolean.ToString prints the flag as True or False.
        /// </summary>
        private void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureTemperature").ToString(), PropValueUnits("ProcedureTemperature"),
                                                  PropVariable("ProcedureInheritTemperature").ToString(), BooleanProperties["ProcedureInheritTemperature"].Value.ToString(), Environment.NewLine);

            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureEquilibrationTime").ToString(), PropValueUnits("ProcedureEquilibrationTime"),
                                                  PropVariable("ProcedureWaitForTemperature").ToString(), BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Prints total time first, then the controlled-variable line. Flow and stress share the
        /// ProcedureFlowControlledVariable selector. Any other StepRampType takes the strain branch
        /// and its own selector.
        /// </summary>
        private void BuildStringForParametersSection(StringBuilder sb, StepRampType rampType)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);

            if(rampType == StepRampType.flow || rampType == StepRampType.stress)
            {
                BuildStringForFlowControlledVariableSuperComboBox(sb, rampType);
            }
            else // (rampType == StepRampType.strain)
            {
                BuildStringForStrainControlledVariableSuperComboBox(sb);
            }

            // The label is a resource string and the value is the ProcedureSamplingType text. The
            // integer form of the same property is then read to choose the next line.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.AR_AROtherExtensional_Sampling_11, PropValueUnits("ProcedureSamplingType"), Environment.NewLine);

            int sampleType = ValidatableProperties["ProcedureSamplingType"].ValueAsInt;

            // Value 0 defers to the sampling-rate selector, which can itself throw. Every other
            // value prints ProcedureSamplePoints directly.
            if(sampleType == 0)
            {
                BuildStringForSamplingRateTypeSuperComboBox(sb);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.AR_ARFlowSweep_Steadystatesensing_13, BooleanProperties["ProcedureSteadyStateSensing"].Value.ToString(), Environment.NewLine);

            // The tolerance, window time and window count lines appear only when steady-state
            // sensing is true. The window count line takes its label from the TartUI resources
            // instead of PropVariable.
            if(BooleanProperties["ProcedureSteadyStateSensing"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePercentTolerance").ToString(), PropValueUnits("ProcedurePercentTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStdyStateWindowTimeInt").ToString(), PropValueUnits("ProcedureStdyStateWindowTimeInt"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", CommonComponents.TartUI.Properties.TartUI.ProcedureStdyStateWindowCount, PropValueUnits("ProcedureStdyStateWindowCount"), Environment.NewLine); 
            }
        }

        /// <summary>
        /// Each optional value line follows its own flag line and is printed only when that flag is
        /// true. For example, with ProcedureSaveImage false the output holds the flag line ending
        /// in False and no image-time line.
        /// </summary>
        private void BuildStringForDataAcquisitionSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSaveImage").ToString(), BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureSaveImage"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(), PropValueUnits("ProcedureImageTime"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAdjAvgTimeOn").ToString(), BooleanProperties["ProcedureAdjAvgTimeOn"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureAdjAvgTimeOn"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAvgTime").ToString(), PropValueUnits("ProcedureAvgTime"), Environment.NewLine);
            }
        }

        /// <summary>
        /// A single line pairing a resource label with the ProcedureATMaintain flag, the same for
        /// every ramp type.
        /// </summary>
        private void BuildStringForAdvancedSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Ares_FlowRamp_MaintainAxialForceduringacquisition_11, BooleanProperties["ProcedureATMaintain"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Three blocks in order: limit checking, equilibrium and step repeat. Each block prints
        /// its flag line, then adds detail lines only when that flag is true.
        /// </summary>
        private void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            bool isLimitsChecked = BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.LimitChecking, isLimitsChecked.ToString(), Environment.NewLine);

            if(isLimitsChecked)
            {
                // Joins the selected termination scalar, the comparison type and the comparison
                // value with spaces. PropValue is used here, not PropValueUnits.
                sb.AppendFormat("{0} {1} {2}{3}", TerminationVariables.SelectedScalar.ToString(), PropValue("ProcedureTerminationComparisonType"), PropValue("ProcedureTerminationComparisonValue"), Environment.NewLine);
            }

            bool isEquilibriumChecked = BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.Equilibrium, isEquilibriumChecked.ToString(), Environment.NewLine);

            if (isEquilibriumChecked)
            {
                // The selected equilibrium scalar gets a line of its own with no label, followed
                // by the tolerance line and the consecutive-within line.
                sb.AppendFormat("{0}{1}", EquilibriumVariables.SelectedScalar.ToString(), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumTolerance").ToString(), PropValueUnits("ProcedureTerminationEquilibriumTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin").ToString(), PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"), Environment.NewLine);
            }

            bool isStepRepeatOn = BooleanProperties["ProcedureStepRepeatOn"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.StepTermination_StepRepeat_1, isStepRepeatOn.ToString(), Environment.NewLine);
            if (isStepRepeatOn)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStepRepeatCnt").ToString(), PropValueUnits("ProcedureStepRepeatCnt"), Environment.NewLine);

                // Exact, case-sensitive string comparison with None. Only when it matches are the
                // repeat variable and op value left out; RepeatVariables comes from the base
                // class.
                if(PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1} {2} {3}{4}", RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), RepeatVariables.SelectedScalar.ToString(), PropValue("TartProcRepeatOpValue"), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// ProcedureCollectionType 0 prints the delay and measurement time; any other value prints
        /// delay cycles and measurement cycles. The oscillation and frequency selectors follow,
        /// then the same sampling logic as the parameters section.
        /// </summary>
        private void BuildStringForSineStrainParametersSection(StringBuilder sb)
        {            
            sb.AppendFormat("{0} {1}{2}", CommonComponents.TartUI.Properties.TartUI.ProcedureCollectionType, PropValueUnits("ProcedureCollectionType"), Environment.NewLine);

            int collectionType = ValidatableProperties["ProcedureCollectionType"].ValueAsInt;

            if (collectionType == 0)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMeasurementDelay").ToString(), PropValueUnits("ProcedureMeasurementDelay"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMeasurementTime").ToString(), PropValueUnits("ProcedureMeasurementTime"), Environment.NewLine);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureDelayCyclesFloat").ToString(), PropValueUnits("ProcedureDelayCyclesFloat"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMeasurementCycles").ToString(), PropValueUnits("ProcedureMeasurementCycles"), Environment.NewLine);
            }

            // Throws for an oscillation selector outside 0 to 2.
            BuildStringForOscillationControlledVariableSuperComboBox(sb);
                       
            // Throws for a frequency selector other than 0 or 1.
            BuildStringForFrequencyTypeSuperComboBox(sb);

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControls.AR_AROtherExtensional_Sampling_11, PropValueUnits("ProcedureSamplingType"), Environment.NewLine);

            int sampleType = ValidatableProperties["ProcedureSamplingType"].ValueAsInt;

            if (sampleType == 0)
            {
                BuildStringForSamplingRateTypeSuperComboBox(sb);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Shared by the flow and stress ramps. Value 0 prints shear rate and value 3 prints torque
        /// for both. Value 1 prints stress for a flow ramp and angular velocity for a stress ramp.
        /// Value 2 and any unlisted value throw.
        /// </summary>
        private void BuildStringForFlowControlledVariableSuperComboBox(StringBuilder sb, StepRampType rampType)
        {
            int flowControlledVariable = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;

            switch (flowControlledVariable)
            {
            case 0:
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureShearRate").ToString(), PropValueUnits("ProcedureShearRate"), Environment.NewLine);
                break;
            case 1:
                // rampType was already limited to flow or stress by the caller, so else here means
                // stress.
                if(rampType == StepRampType.flow)
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStress").ToString(), PropValueUnits("ProcedureStress"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularVelocity").ToString(), PropValueUnits("ProcedureAngularVelocity"), Environment.NewLine);
                }
                break;
            case 3:
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTorque").ToString(), PropValueUnits("ProcedureTorque"), Environment.NewLine);
                break;
            default:
                ThrowExceptionForUnhandledSwitchValue(flowControlledVariable);
                break;
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to oscillatory strain, strain percent and displacement; any other value
        /// throws.
        /// </summary>
        private void BuildStringForOscillationControlledVariableSuperComboBox(StringBuilder sb)
        {
            int oscillationVariable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

            switch (oscillationVariable)
            {
                case 0:
                   // The call is indented differently from its siblings, but that has no effect on
                   // behavior.
                   sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrain").ToString(), PropValueUnits("ProcedureOscillatoryStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrainPercent").ToString(), PropValueUnits("ProcedureOscillatoryStrainPercent"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryDisplacement").ToString(), PropValueUnits("ProcedureOscillatoryDisplacement"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(oscillationVariable);
                    break;
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to strain, strain percent and displacement for strain ramps; any other
        /// value throws.
        /// </summary>
        private void BuildStringForStrainControlledVariableSuperComboBox(StringBuilder sb)
        {
            int strainVariable = ValidatableProperties["ProcedureStrainControlledVariable"].ValueAsInt;

            switch (strainVariable)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStrain").ToString(), PropValueUnits("ProcedureStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStrainPercent").ToString(), PropValueUnits("ProcedureStrainPercent"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureDisplacement").ToString(), PropValueUnits("ProcedureDisplacement"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(strainVariable);
                    break;
            }
        }

        /// <summary>
        /// Reached only when ProcedureSamplingType is 0. Values 0 and 1 print the sampling rate in
        /// its two forms. Value 2 prints the same ProcedureSamplePoints line as a nonzero sampling
        /// type.
        /// </summary>
        private void BuildStringForSamplingRateTypeSuperComboBox(StringBuilder sb)
        {
            int sampleRateType = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;

            switch (sampleRateType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplesPerSecond").ToString(), PropValueUnits("ProcedureSamplesPerSecond"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSecondsPerSample").ToString(), PropValueUnits("ProcedureSecondsPerSample"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(sampleRateType);
                    break;
            }
        }

        /// <summary>
        /// Value 0 prints frequency and value 1 angular frequency; any other value throws.
        /// </summary>
        private void BuildStringForFrequencyTypeSuperComboBox(StringBuilder sb)
        {
            int frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch (frequencyType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequency").ToString(), PropValueUnits("ProcedureFrequency"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureAngularFrequency").ToString(), PropValueUnits("ProcedureAngularFrequency"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(frequencyType);
                    break;
            }
        }

        #region Thumbnail Support
        /// <summary>
        /// Recomputed on every get, with no caching. It throws for unhandled selector values, so
        /// reading this property can raise InvalidOperationException.
        /// </summary>
        public override string ThumbnailString
        {
            get
            {                
                return BuildThumbnailStringForStepRampTypes();
            }
        }

        /// <summary>
        /// Every case fills the three-argument ToStringListFormat_3 resource. For RampType 1 to 3
        /// the arguments are temperature, total time and the controlled variable. For RampType 4
        /// they are temperature, the oscillation-controlled value and the frequency, with no total
        /// time.
        /// </summary>
        private string BuildThumbnailStringForStepRampTypes()
        {
            switch(RampType)
            {
                case 1:
                    {
                        // Flow ramp: the selector accepts 0, 1 and 3, where 1 is stress.
                        return string.Format(CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"), 
                           PropValueUnits("ProcedureTotalTime"), BuildThumbnailStringForFlowControlledVariableSuperComboBox());
                    }
                case 2:
                    {
                        // Strain ramp: uses the same three strain choices as the ToString path.
                        return string.Format(CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"), 
                           PropValueUnits("ProcedureTotalTime"), BuildThumbnailStringForStrainControlledVariableSuperComboBox());
                    }
                case 3:
                    {
                        // Stress ramp: uses the second flow builder, which accepts only 0 (shear
                        // rate) and 1 (angular velocity).
                        return string.Format(CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"),
                           PropValueUnits("ProcedureTotalTime"), BuildThumbnailStringForFlowControlledVariableSuperComboBox2());
                    }
                case 4:
                    {
                        return string.Format(CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"),
                            BuildThumbnailStringForOscillationControlledVariableSuperComboBox(),
                            BuildThumbnailStringForFrequencyTypeSuperComboBox());
                    }
                default:
                    // Thrown here rather than through the void helper, so that no path leaves the
                    // method without a value.
                    throw CreateUnhandledSwitchException(RampType);                
            }
        }
        
        /// <summary>
        /// Used only for RampType 1. It accepts 0 (shear rate), 1 (stress) and 3 (torque). Any
        /// other value throws here.
        /// </summary>
        private string BuildThumbnailStringForFlowControlledVariableSuperComboBox()
        {
            // Value 1 always returns stress here, because unlike
            // BuildStringForFlowControlledVariableSuperComboBox this method takes no ramp kind.
            int variable = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;

            switch (variable)
            {
                case 0:
                {
                    return PropValueUnits("ProcedureShearRate");
                }
                case 1:
                {
                    return PropValueUnits("ProcedureStress");
                }
                case 3:
                {
                    return PropValueUnits("ProcedureTorque");
                }
                default:
                    throw CreateUnhandledSwitchException(variable);
            }
        }

        /// <summary>
        /// Same key and same 0 to 2 mapping as BuildStringForStrainControlledVariableSuperComboBox,
        /// returning only the value text without a label.
        /// </summary>
        private string BuildThumbnailStringForStrainControlledVariableSuperComboBox()
        {
            int variable = ValidatableProperties["ProcedureStrainControlledVariable"].ValueAsInt;

            switch (variable)
            {
                case 0:
                {
                    return PropValueUnits("ProcedureStrain");
                }
                case 1:
                {
                    return PropValueUnits("ProcedureStrainPercent");
                }
                case 2:
                {
                    return PropValueUnits("ProcedureDisplacement");
                }
                default:
                    throw CreateUnhandledSwitchException(variable);
            }
        }

        /// <summary>
        /// Same 0 to 2 mapping as the ToString oscillation builder, returning the value text alone.
        /// </summary>
        private string BuildThumbnailStringForOscillationControlledVariableSuperComboBox()
        {
            int variable = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

            switch (variable)
            {
                case 0:
                {
                    return PropValueUnits("ProcedureOscillatoryStrain");
                }
                case 1:
                {
                    return PropValueUnits("ProcedureOscillatoryStrainPercent");
                }
                case 2:
                {
                    return PropValueUnits("ProcedureOscillatoryDisplacement");
                }
                default:
                    throw CreateUnhandledSwitchException(variable);
            }
        }

        /// <summary>
        /// Value 0 returns frequency and value 1 angular frequency; any other value throws.
        /// </summary>
        private string BuildThumbnailStringForFrequencyTypeSuperComboBox()
        {
            int frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch (frequencyType)
            {
                case 0:
                {
                    return PropValueUnits("ProcedureFrequency");
                }
                case 1:
                {
                    return PropValueUnits("ProcedureAngularFrequency");
                }
                default:
                    throw CreateUnhandledSwitchException(frequencyType);
            }
        }

        /// <summary>
        /// Reads the same ProcedureFlowControlledVariable key as the flow version, but 1 returns
        /// angular velocity and there is no torque case. Value 3, which the ToString path prints as
        /// torque, throws here.
        /// </summary>
        private string BuildThumbnailStringForFlowControlledVariableSuperComboBox2()
        {
            int flowControlledVariable = ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;

            switch (flowControlledVariable)
            {
                case 0:
                {
                    return PropValueUnits("ProcedureShearRate");
                }
                case 1:
                {
                    return PropValueUnits("ProcedureAngularVelocity");
                }
                default:
                    throw CreateUnhandledSwitchException(flowControlledVariable);
            }
        }
        #endregion
    }
}
