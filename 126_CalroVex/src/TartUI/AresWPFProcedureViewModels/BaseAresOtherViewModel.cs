/*
 * Builds two text summaries of a rheology procedure whose ramp type is one of the OtherRampType
 * kinds. The first is a multi-line ToString listing assembled from section builders. The second is
 * a one-line ThumbnailString made by filling resource list formats. Both choose their content by
 * casting RampType to OtherRampType, and for Custom procedures they accept only the amplitude
 * sweep ramp. Every value is read at call time from the base view model's property stores and
 * helpers, and integer selector properties decide which value keys appear. Most unmapped selector
 * values raise InvalidOperationException through two shared helpers that record the calling member
 * and source line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.RheologyGeneral;
using RheologyWpfControlsProperties = CalroVex.RheologyWpfControls.Properties;
using TartUIProperties = CalroVex.CommonComponents.TartUI.Properties;


namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    /// <summary>
    /// View model for procedures whose ramp is an OtherRampType. Beyond the base class it keeps
    /// only the express-mode flag and adds the two variable-list properties. Its text output comes
    /// from the ToString and ThumbnailString overrides, which read the base class's property
    /// stores.
    /// </summary>
    public class BaseAresOtherViewModel : BaseAresProcedureViewModel
    {
        /// <summary>
        /// Fixed for the life of the instance. It is read only by the extensional TMA paths, where
        /// true replaces the strain selector with the fixed percent strain value.
        /// </summary>
        readonly bool m_inExpressMode;
        /// <summary>
        /// The document, scalar bucket, limits pools and instrument go straight to the base class;
        /// only the express-mode flag is kept here.
        /// </summary>
        public BaseAresOtherViewModel(IResultsDoc doc,
                                        ScalarBucket scalars,
                                        List<ILimitsPool> limits,
                                        ITartInstrument instrument,
                                        bool inExpressMode)
            : base(doc, scalars, limits, instrument)
        {
            m_inExpressMode = inExpressMode;
        }

        #region Property implementations

        /// <summary>
        /// Chooses which scalar list supplies the termination variable. The step termination text
        /// reads its SelectedScalar when limit checking is on.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // Gap and Extensional ramps have their own lists. Every other ramp value,
                // including ones the text builders reject, falls through to the step list, so this
                // switch never rejects a ramp value.
                switch ((OtherRampType)RampType)
                {
                    case OtherRampType.Gap:
                        return ScalarListScalars["TartProcGapTermVars"];

                    case OtherRampType.Extensional:
                        return ScalarListScalars["TartProcExtTermVars"];
                }

                return ScalarListScalars["TartProcStepTermVars"];
            }
        }


        /// <summary>
        /// Mirrors TerminationVariables for the equilibrium variable list, with the same Gap,
        /// Extensional and step-list fallback choices.
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                switch ((OtherRampType)RampType)
                {
                    case OtherRampType.Gap:
                        return ScalarListScalars["TartProcGapEquilVars"];

                    case OtherRampType.Extensional:
                        return ScalarListScalars["TartProcExtEquilVars"];
                }

                return ScalarListScalars["TartProcStepEquilVars"];
            }
        }


        /// <summary>
        /// Throws instead of returning, so it can stand as a statement in switch defaults and
        /// if-else branches of void methods. The compiler fills lineNumber and caller from the call
        /// site, so the message names the member and source line that met the value.
        /// </summary>
        static void ThrowExceptionForUnhandledSwitchValue(int number,
            [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string caller = null
            )
        {
            // The caller details are passed on explicitly. Leaving them to the defaults here would
            // make every message report this helper and this line instead of the real call site.
            throw CreateUnhandledSwitchException(number, lineNumber, caller);
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so string-returning methods can write
        /// throw CreateUnhandledSwitchException(...) and the compiler treats that path as ended.
        /// For example, a ramp value of 42 met in BuildThumbnailStringForOtherRampTypes gives
        /// "Unhandled: 42 at line n in BuildThumbnailStringForOtherRampTypes", where n is the
        /// source line of the call.
        /// </summary>
        static Exception CreateUnhandledSwitchException(int number,
            [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
            [System.Runtime.CompilerServices.CallerMemberName] string caller = null
            )
        {
            var msg = $"Unhandled: {number} at line {lineNumber} in {caller}";
            return new InvalidOperationException(msg);
        }


        /// <summary>
        /// Each ramp type appends a fixed sequence of sections to one StringBuilder, and each
        /// section writes one or more lines ending in Environment.NewLine. A selector value with no
        /// mapping throws from inside a section, so no partial description is returned.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Custom procedures accept only the amplitude sweep ramp, which uses the same five
            // sections as OWCh. Any other ramp value throws, naming ToString as the caller.
            if (ProcedureType == ProcedureType.Custom)
            {
                if (RampType == (int)OtherRampType.AmplitudeSweep)
                {
                    BuildStringForEnvironmentalSection(sb);
                    BuildStringForOWChParametersSection(sb);
                    BuildStringForDataAcquisitionSection(sb);
                    BuildStringForAdvancedSection(sb);
                    BuildStringForStepTerminationSection(sb);
                }
                else
                {
                    ThrowExceptionForUnhandledSwitchValue(RampType);
                }
            }

            else
            {
                // For non-custom procedures, every ramp type starts with the environmental section
                // and then a ramp-specific section. Data acquisition is left out only for DETA,
                // and the advanced section appears only for ArbitraryWave and OWCh. Step
                // termination always closes the text.
                switch ((OtherRampType)RampType)
                {
                    case OtherRampType.Gap:
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForAxialParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.Extensional:
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForExtensionalParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.ArbitraryWave:
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForArbitraryWaveParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.AxialTMA:
                        BuildStringForEnvironmentalSection(sb);
                        // The ramp type is passed on so the shared TMA builder can choose between
                        // its axial and extensional tails.
                        BuildStringForTMAParametersSection(sb, OtherRampType.AxialTMA);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.ExtensionalTMA:
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForTMAParametersSection(sb, OtherRampType.ExtensionalTMA);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.OWCh:
                        BuildStringForEnvironmentalSection(sb);
                        BuildStringForOWChParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForAdvancedSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.DETA:
                        BuildStringForEnvironmentalSection(sb);
                        // DETA writes no data acquisition lines; the DETA section alone covers its
                        // parameters.
                        BuildStringForDETAParametersSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    case OtherRampType.DetaDma:
                        BuildStringForEnvironmentalSection(sb);
                        // The DetaDma section wraps the DETA section, so this text holds the
                        // oscillation and frequency lines followed by the full DETA lines.
                        BuildStringForDETADMAParametersSection(sb);
                        BuildStringForDataAcquisitionSection(sb);
                        BuildStringForStepTerminationSection(sb);
                        break;

                    default:
                        // The break after this call is never reached, because the helper always
                        // throws.
                        ThrowExceptionForUnhandledSwitchValue(RampType);
                        break;
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Writes two lines, each pairing a value with its inherit or wait flag, separated by tabs.
        /// The flags print through bool.ToString as True or False.
        /// </summary>
        void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                PropVariable("ProcedureTemperature").ToString(), PropValueUnits("ProcedureTemperature"),
                PropVariable("ProcedureInheritTemperature").ToString(), BooleanProperties["ProcedureInheritTemperature"].Value.ToString(),
                Environment.NewLine);

            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                PropVariable("ProcedureEquilibrationTime").ToString(), PropValueUnits("ProcedureEquilibrationTime"),
                PropVariable("ProcedureWaitForTemperature").ToString(), BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(),
                Environment.NewLine);
        }


        /// <summary>
        /// Each boolean line is followed by its detail line only when the flag is set. Turning off
        /// image saving or adjusted averaging therefore drops the image time or average time line.
        /// </summary>
        void BuildStringForDataAcquisitionSection(StringBuilder sb)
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
        /// A single line for the flag stored under ProcedureATMaintain, labelled with a resource
        /// string instead of PropVariable.
        /// </summary>
        void BuildStringForAdvancedSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_FlowRamp_MaintainAxialForceduringacquisition_11, BooleanProperties["ProcedureATMaintain"].Value.ToString(), Environment.NewLine);
        }


        /// <summary>
        /// Three blocks are written in a fixed order: limit checking, equilibrium, then step
        /// repeat. Each prints its flag, then adds its detail lines only when that flag is true.
        /// </summary>
        void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            bool limitCheckValue = BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.LimitChecking, limitCheckValue.ToString(), Environment.NewLine);
            if (limitCheckValue == true)
            {
                // The variable named here comes from TerminationVariables, so the list it is read
                // from depends on the ramp type.
                sb.AppendFormat("{0} {1} {2}{3}", TerminationVariables.SelectedScalar.ToString(), PropValue("ProcedureTerminationComparisonType"), PropValue("ProcedureTerminationComparisonValue"), Environment.NewLine);
            }

            bool equilibriumValue = BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Equilibrium, equilibriumValue.ToString(), Environment.NewLine);
            if (equilibriumValue == true)
            {
                // Taken from EquilibriumVariables, so this list also varies with the ramp type.
                sb.AppendFormat("{0}{1}", EquilibriumVariables.SelectedScalar.ToString(), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumTolerance").ToString(), PropValueUnits("ProcedureTerminationEquilibriumTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin").ToString(), PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"), Environment.NewLine);
            }

            bool stepRepeatValue = BooleanProperties["ProcedureStepRepeatOn"].Value;
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.StepTermination_StepRepeat_1, stepRepeatValue.ToString(), Environment.NewLine);
            if (stepRepeatValue == true)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStepRepeatCnt").ToString(), PropValueUnits("ProcedureStepRepeatCnt"), Environment.NewLine);

                // The repeat operation is compared as the text PropValue returns, with an exact,
                // case-sensitive match. When it equals "None" only the operation is listed.
                // Otherwise the RepeatVariables selection and the operation value follow it on the
                // same line.
                if (PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1} {2} {3}{4}", RheologyWpfControlsProperties.RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), RepeatVariables.SelectedScalar.ToString(), PropValue("TartProcRepeatOpValue"), Environment.NewLine);
                }
            }
        }


        /// <summary>
        /// Writes the densities first, then optional prestretch details, the extensional controlled
        /// value, the extensional rate and finally the sampling lines.
        /// </summary>
        void BuildStringForExtensionalParametersSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSolidDensity").ToString(), PropValueUnits("ProcedureSolidDensity"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMeltDensity").ToString(), PropValueUnits("ProcedureMeltDensity"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePreStretch").ToString(), BooleanProperties["ProcedurePreStretch"].Value.ToString(), Environment.NewLine);
            // The prestretch rate, the combined length-and-time line and the relaxation line all
            // appear only when prestretch is enabled.
            if (BooleanProperties["ProcedurePreStretch"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePrestretchRate").ToString(), PropValueUnits("ProcedurePrestretchRate"), Environment.NewLine);
                // Length and time share one line after the prestretch details label, each followed
                // by PropValueUnits output.
                sb.AppendFormat("{0} {1}{2}{3}{4}{5}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherExtensional_Prestretchdetails_4, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherExtensional_Length_5, PropValueUnits("ProcedurePrestretchLength"), RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherExtensional_Time_6, PropValueUnits("ProcedurePrestretchTime"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherExtensional_Relaxationafterprestretch_7, PropValueUnits("ProcedurePrestretchRelaxation"), Environment.NewLine);
            }

            BuildStringForExtensionalControlledVariableSuperComboBox(sb);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureExtensionalRate").ToString(), PropValueUnits("ProcedureExtensionalRate"), Environment.NewLine);

            BuildStringForSamplyingTypeComboBox(sb);
        }


        /// <summary>
        /// Gap ramp parameters, in order: total time, motor direction, the axial controlled value,
        /// an optional maximum gap change, the motor lock line, optional preshear and the sampling
        /// lines.
        /// </summary>
        void BuildStringForAxialParametersSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_AROtherAxial_Motordirection_2, PropValue("ProcedureMotorDirection"), Environment.NewLine);

            BuildStringForAxialControlledVariableSuperComboBox(sb);
            // The controlled-variable selector is read again here. Value 2, which the combo
            // builder maps to ProcedureConstantLinearRate, suppresses the maximum gap change line.
            int axialMaximumGapChangeType = ValidatableProperties["ProcedureAxialControlledVariable"].ValueAsInt;

            if (axialMaximumGapChangeType != 2)
            {
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherAxial_Maximumgapchange_6, PropValueUnits("ProcedureMaxGapChng"), Environment.NewLine);
            }

            // The printed lock value is the negation of ProcedureMotorLockState. The preshear
            // lines below are gated on the flag itself, so the preshear details follow a printed
            // False.
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.LockMotor, (!BooleanProperties["ProcedureMotorLockState"].Value).ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureMotorLockState"].Value)
            {
                BuildStringForPreshearVariableSuperComboBox(sb);
            }

            BuildStringForSamplyingTypeComboBox(sb);
        }


        /// <summary>
        /// In this section the sampling lines come first, ahead of the six wave rows and the four
        /// constants.
        /// </summary>
        void BuildStringForArbitraryWaveParametersSection(StringBuilder sb)
        {
            BuildStringForSamplyingTypeComboBox(sb);

            string[] waveTitle = new string[] { RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave1_4, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave2_5, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave3_6, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave4_7, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave5, RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherArbitraryWave_Wave6 };

            // The loop runs i from 1 to 6, building keys such as ProcedureWave3,
            // ProcedureWave3Equation and ProcedureWave3Time, with titles from waveTitle[i - 1].
            // The loop bound and the six-entry array must change together; otherwise waveTitle
            // throws IndexOutOfRangeException or a wave is skipped.
            for (int i = 1; i < 7; i++)
            {
                // The flag prints as True or False. The equation is the raw StringProperties
                // value, with no PropValueUnits formatting.
                sb.AppendFormat("{0} {1}   {2}   {3}   {4}",
                    waveTitle[i - 1],
                    BooleanProperties["ProcedureWave" + i.ToString()].Value.ToString(),
                    StringProperties["ProcedureWave" + i.ToString() + "Equation"].Value,
                    PropValueUnits("ProcedureWave" + i.ToString() + "Time"),
                    Environment.NewLine);
            }

            // The four constants print two per line: A with B, then C with D.
            sb.AppendFormat("{0} {1}   {2} {3}{4}", PropVariable("ProcedureWaveConstantA").ToString(), PropValueUnits("ProcedureWaveConstantA"), PropVariable("ProcedureWaveConstantB").ToString(), PropValueUnits("ProcedureWaveConstantB"), Environment.NewLine);

            sb.AppendFormat("{0} {1}   {2} {3}{4}", PropVariable("ProcedureWaveConstantC").ToString(), PropValueUnits("ProcedureWaveConstantC"), PropVariable("ProcedureWaveConstantD").ToString(), PropValueUnits("ProcedureWaveConstantD"), Environment.NewLine);
        }

        /// <summary>
        /// Shared by both TMA ramps. It writes the end temperature and end hold, the ramp timing
        /// chosen by the time-type selector, and the sampling rate, then a tail that depends on
        /// rampType.
        /// </summary>
        void BuildStringForTMAParametersSection(StringBuilder sb, OtherRampType rampType)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEndTemperature").ToString(), PropValueUnits("ProcedureEndTemperature"), Environment.NewLine);
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(), PropValueUnits("ProcedureEquilibrationTimeAtEnd"), Environment.NewLine);

            int temperatureType = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            // Value 0 lists the ramp rate with its estimated time, 1 lists only the total time,
            // and any other value throws, naming this method.
            switch (temperatureType)
            {
                case 0: // Rate
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureRampRate").ToString(), PropValueUnits("ProcedureTemperatureRampRate"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEstimatedTime").ToString(), PropValueUnits("ProcedureEstimatedTime"), Environment.NewLine);
                    break;
                case 1: // Total Time
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(temperatureType);
                    break;
            }

            // Unlike the Gap and Extensional sections, TMA goes straight to the sampling rate
            // selector instead of through the sampling type choice.
            BuildStringForSamplingRateTypeSuperComboBox(sb);


            // Any rampType other than AxialTMA takes the extensional branch. ToString passes only
            // AxialTMA or ExtensionalTMA.
            if (rampType == OtherRampType.AxialTMA)
            {
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_AROtherAxial_Motordirection_2, PropValue("ProcedureMotorDirection"), Environment.NewLine);
                BuildStringForAxialControlledVariableSuperComboBox(sb);
                // Here the maximum gap change line is printed for every axial controlled value,
                // including 2, unlike the Gap section.
                sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OtherAxial_Maximumgapchange_6, PropValueUnits("ProcedureMaxGapChng"), Environment.NewLine);
            }


            else
            {
                // The auto-tension state is written alone, with no label.
                sb.AppendFormat("{0}{1}", PropValueUnits("ProcedureAutoTensionStateType"), Environment.NewLine);

                // In express mode the strain is always the percent value under the percent label.
                // Otherwise the strain selector chooses among strain, percent and displacement.
                if (m_inExpressMode)
                {
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_ARConditioningOptions_Strain_29, PropValueUnits("ProcedureAxialStrainPercent"), Environment.NewLine);
                }
                else
                {
                    BuildStringForStrainControlledVariableSuperComboBox(sb);
                }


                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureMaxForce").ToString(), PropValueUnits("ProcedureMaxForce"), Environment.NewLine);
            }
        }

        /// <summary>
        /// The same lines serve OWCh and the custom amplitude sweep: signal length, frequency
        /// range, strain percent, waiting time, tapering parameter and samples per second.
        /// </summary>
        void BuildStringForOWChParametersSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalLengthOfSignal").ToString(), PropValueUnits("ProcedureTotalLengthOfSignal"), Environment.NewLine);

            BuildStringForFrequencyTypeSuperComboBox(sb);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrainPercent").ToString(), PropValueUnits("ProcedureOscillatoryStrainPercent"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OWCh_WaitingTime, PropValueUnits("ProcedureWaitingTime"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OWCh_TaperingParameter, PropValueUnits("ProcedureTaperingParameter"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplesPerSecond").ToString(), PropValueUnits("ProcedureSamplesPerSecond"), Environment.NewLine);
        }

        /// <summary>
        /// Frequency description for the DETA section, driven by ProcedureFrequencyTypeSelect: 0 is
        /// logarithmic, 1 linear and 2 discrete. Any other value appends nothing and does not
        /// throw.
        /// </summary>
        void BuildStringForFrequencyTypeSelect(StringBuilder sb)
        {
            if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 0)
            {
                sb.AppendFormat("{0}{1}", RheologyWpfControlsProperties.RheologyWpfControls.AR_ARFlowSweep_Logarithmicsweep_9, Environment.NewLine);
                // The start frequency comes from PropValue and the end from PropValueUnits, joined
                // by the literal word "to".
                sb.AppendFormat("{0} {1} to {2}{3}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_DielectricFrequency_3, PropValue("ProcedureDEFreq"), PropValueUnits("ProcedureEndDEFreq"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyPointsPerDecade").ToString(), PropValueUnits("ProcedureFrequencyPointsPerDecade"), Environment.NewLine);
            }
            else if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0}{1}", RheologyWpfControlsProperties.RheologyWpfControls.AR_ARFlowSweep_Linearsweep_10, Environment.NewLine);
                sb.AppendFormat("{0} {1} to {2}{3}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_DielectricFrequency_3, PropValue("ProcedureDEFreq"), PropValueUnits("ProcedureEndDEFreq"), Environment.NewLine);

                // A linear sweep shows the increment for 0 or the point count for 1. Any other
                // value adds no point line.
                if (ValidatableProperties["ProcedureFrequencyLinearPointCountType"].ValueAsInt == 0) // Variable Points
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureDEFreqIncrement").ToString(), PropValueUnits("ProcedureDEFreqIncrement"), Environment.NewLine);
                }
                else if (ValidatableProperties["ProcedureFrequencyLinearPointCountType"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFrequencyNumberOfPoints").ToString(), PropValueUnits("ProcedureFrequencyNumberOfPoints"), Environment.NewLine);
                }
            }
            else if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
            {
                // Discrete
                string frequencyString = ListScalars["ProcedureDiscreteDEFreq"].ToString();
                // Everything up to and including the first comma of the list text is dropped. For
                // "4,1,10,100" the printed part is "1,10,100". With no comma, IndexOf returns -1
                // and Substring(0) keeps the whole text.
                int index = frequencyString.IndexOf(",");
                sb.AppendFormat("{0} {1} {2}{3}", PropVariable("ProcedureDiscreteDEFreq").ToString(), frequencyString.Substring(index + 1), PropUnits("ProcedureDiscreteDEFreq"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Chooses one of three oscillation amplitudes by selector: 0 strain, 1 strain percent, 2
        /// displacement. Any other value throws.
        /// </summary>
        void BuildStringForOscillationControlledVariable(StringBuilder sb)
        {
            int oscillationControlledVariableType = ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;

            switch (oscillationControlledVariableType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrain").ToString(), PropValueUnits("ProcedureOscillatoryStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrainPercent").ToString(), PropValueUnits("ProcedureOscillatoryStrainPercent"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryDisplacement").ToString(), PropValueUnits("ProcedureOscillatoryDisplacement"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(oscillationControlledVariableType);
                    break;
            }
        }

        /// <summary>
        /// The oscillation amplitude and the frequency range come from the shared builders, and the
        /// whole DETA section follows. DetaDma text therefore holds both the frequency-type range
        /// line and the DETA frequency-select lines.
        /// </summary>
        void BuildStringForDETADMAParametersSection(StringBuilder sb)
        {
            BuildStringForOscillationControlledVariable(sb);
            BuildStringForFrequencyTypeSuperComboBox(sb);


            BuildStringForDETAParametersSection(sb);
        }

        /// <summary>
        /// Writes the voltage, the frequency-select lines, the averaging time and the equivalent
        /// circuit, in that order.
        /// </summary>
        void BuildStringForDETAParametersSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureDETAVoltage").ToString(), PropValueUnits("ProcedureDETAVoltage"), Environment.NewLine);

            BuildStringForFrequencyTypeSelect(sb);


            string averagingModeString = string.Empty;
            IValidatableScalarProperty detaMeterScalar;
            detaMeterScalar = ValidatableProperties["ProcedureDETAMeter"];
            // A missing meter scalar counts as not being meter 1, so it falls to the three-level
            // averaging key.
            bool detaMeterIsHiokiMeter = detaMeterScalar != null && detaMeterScalar.ValueAsInt == 1;
            if (detaMeterIsHiokiMeter)
            {
                // Meter value 1 uses its own averaging key with four levels, 0 to 3. A missing key
                // is treated as 0 and prints the fast label.
                IValidatableScalarProperty averageMode = ValidatableProperties["ProcedureDETAAvgModeHiokiMeter"];
                int averagingModeNumber = (averageMode != null) ? averageMode.ValueAsInt : 0;
                if (averagingModeNumber == 0)
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Fast_11;
                else if (averagingModeNumber == 1)
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Medium_12;
                else if (averagingModeNumber == 2)
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Slow_13;
                else if (averagingModeNumber == 3)
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Slower;
            }
            else
            {
                // The other meters use three levels, 0 to 2. In both branches an out-of-range
                // value leaves averagingModeString empty, and the line is still written with a
                // blank value.
                if (ValidatableProperties["ProcedureDETAAvgMode"].ValueAsInt == 0)
                {
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Fast_11;
                }
                else if (ValidatableProperties["ProcedureDETAAvgMode"].ValueAsInt == 1)
                {
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Medium_12;
                }
                else if (ValidatableProperties["ProcedureDETAAvgMode"].ValueAsInt == 2)
                {
                    averagingModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Slow_13;
                }
            }

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Averagingtime_4, averagingModeString, Environment.NewLine);


            string circuitModeString = string.Empty;


            // Value 0 maps to series and 1 to parallel. Any other value prints the label with an
            // empty mode.
            if (ValidatableProperties["ProcedureDETACircuitMode"].ValueAsInt == 0)
            {
                circuitModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Series_7;
            }
            else if (ValidatableProperties["ProcedureDETACircuitMode"].ValueAsInt == 1)
            {
                circuitModeString = RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_Parallel_8;
            }

            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_ConditioningDielectric_EquivalentCircuit_5, circuitModeString, Environment.NewLine);
        }


        /// <summary>
        /// Prints the sampling type as text. The stored value 0 then expands into the sampling rate
        /// selector lines, and every other value prints the sample point count.
        /// </summary>
        void BuildStringForSamplyingTypeComboBox(StringBuilder sb)
        {
            // Sampling Type
            sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_AROtherExtensional_Sampling_11, PropValue("ProcedureSamplingType"), Environment.NewLine);

            int samplingType = ValidatableProperties["ProcedureSamplingType"].ValueAsInt;

            if (samplingType == 0)
            {
                BuildStringForSamplingRateTypeSuperComboBox(sb);
            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplePoints").ToString(), PropValueUnits("ProcedureSamplePoints"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Four controlled values by selector: 0 constant force, 1 constant stress, 2 constant
        /// linear rate, 3 Hencky strain rate. This mapping must stay in step with its thumbnail
        /// counterpart and with the value-2 check in the Gap section.
        /// </summary>
        void BuildStringForAxialControlledVariableSuperComboBox(StringBuilder sb)
        {
            int axialControlledVariableType = ValidatableProperties["ProcedureAxialControlledVariable"].ValueAsInt;


            switch (axialControlledVariableType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureConstantForce").ToString(), PropValueUnits("ProcedureConstantForce"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureConstantStress").ToString(), PropValueUnits("ProcedureConstantStress"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureConstantLinearRate").ToString(), PropValueUnits("ProcedureConstantLinearRate"), Environment.NewLine);
                    break;
                case 3:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureHenckyStrainRate").ToString(), PropValueUnits("ProcedureHenckyStrainRate"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(axialControlledVariableType);
                    break;
            }
        }


        /// <summary>
        /// Chooses the preshear value by selector, 0 to 3: rate, stress, velocity, torque. Any
        /// other value throws.
        /// </summary>
        void BuildStringForPreshearVariableSuperComboBox(StringBuilder sb)
        {
            int preshearType = ValidatableProperties["ProcedurePreshearVariable"].ValueAsInt;

            switch (preshearType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePreshearRate").ToString(), PropValueUnits("ProcedurePreshearRate"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePreshearStress").ToString(), PropValueUnits("ProcedurePreshearStress"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePreshearVelocity").ToString(), PropValueUnits("ProcedurePreshearVelocity"), Environment.NewLine);
                    break;
                case 3:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedurePreshearTorque").ToString(), PropValueUnits("ProcedurePreshearTorque"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(preshearType);
                    break;
            }
        }


        /// <summary>
        /// Chooses the sampling value by selector: 0 samples per second, 1 seconds per sample, 2
        /// sample points. Any other value throws.
        /// </summary>
        void BuildStringForSamplingRateTypeSuperComboBox(StringBuilder sb)
        {
            int samplingRateType = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;
            switch (samplingRateType)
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
                    ThrowExceptionForUnhandledSwitchValue(samplingRateType);
                    break;
            }
        }


        /// <summary>
        /// Extensional end condition: 0 is total time and 1 final strain, the same mapping the
        /// thumbnail builder uses.
        /// </summary>
        void BuildStringForExtensionalControlledVariableSuperComboBox(StringBuilder sb)
        {
            int extensionalControlledVariableType = ValidatableProperties["ProcedureExtensionalControlledVariable"].ValueAsInt;
            switch (extensionalControlledVariableType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTotalTime").ToString(), PropValueUnits("ProcedureTotalTime"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureFinalStrain").ToString(), PropValueUnits("ProcedureFinalStrain"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(extensionalControlledVariableType);
                    break;
            }
        }

        /// <summary>
        /// Labels come from resource strings rather than PropVariable: 0 axial strain, 1 strain
        /// percent, 2 displacement.
        /// </summary>
        void BuildStringForStrainControlledVariableSuperComboBox(StringBuilder sb)
        {
            int strainControlledVariableType = ValidatableProperties["ProcedureStrainControlledVariable"].ValueAsInt;

            switch (strainControlledVariableType)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_ARConditioningOptions_Strain_28, PropValueUnits("ProcedureAxialStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.AR_ARConditioningOptions_Strain_29, PropValueUnits("ProcedureAxialStrainPercent"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", RheologyWpfControlsProperties.RheologyWpfControls.Ares_OscillationFrequency_Displacement_1, PropValueUnits("ProcedureAxialDisplacement"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(strainControlledVariableType);
                    break;
            }
        }

        /// <summary>
        /// Both cases pass four arguments to ToStringFormat_to_2: label, start, end and line break.
        /// A format with fewer placeholders drops parts, and one referring to a fifth throws
        /// FormatException.
        /// </summary>
        void BuildStringForFrequencyTypeSuperComboBox(StringBuilder sb)
        {
            int frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch (frequencyType)
            {
                case 0:
                    sb.AppendFormat(TartUIProperties.Resources.ToStringFormat_to_2, PropVariable("ProcedureFrequency").ToString(), PropValueUnits("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat(TartUIProperties.Resources.ToStringFormat_to_2, PropVariable("ProcedureAngularFrequency").ToString(), PropValueUnits("ProcedureAngularFrequency"), PropValueUnits("ProcedureEndAngularFrequency"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(frequencyType);
                    break;
            }
        }


        #endregion

        #region Thumbnail
        /// <summary>
        /// Rebuilt on every read; nothing is stored.
        /// </summary>
        public override string ThumbnailString => BuildThumbnailStringForOtherRampTypes();

        /// <summary>
        /// Each ramp type fills a resource list format with two to five values. The format chosen,
        /// ToStringListFormat_2 through _5, must match the number of arguments.
        /// </summary>
        string BuildThumbnailStringForOtherRampTypes()
        {
            if (ProcedureType == ProcedureType.Custom)
            {
                // The custom amplitude sweep returns the same five values as OWCh. Any other
                // custom ramp throws here, so custom procedures never reach the switch below.
                if (RampType == (int)OtherRampType.AmplitudeSweep)
                {
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_5
                      , PropValueUnits("ProcedureTotalLengthOfSignal")
                      , BuildThumbnailStringForFrequencyTypeSuperComboBox()
                      , PropValueUnits("ProcedureOscillatoryStrainPercent")
                      , PropValueUnits("ProcedureWaitingTime")
                      , PropValueUnits("ProcedureTaperingParameter")
                      );

                }
                else
                {
                    ThrowExceptionForUnhandledSwitchValue(RampType);
                }
            }


            // Set only in the DETA and DetaDma cases, and each of those returns before any other
            // case could read it.
            var multipleWavesEq = false;

            switch ((OtherRampType)RampType)
            {
                case OtherRampType.Gap:
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureTotalTime"),
                        BuildThumbnailStringForAxialControlledVariableSuperComboBox());

                case OtherRampType.Extensional:
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                        PropValueUnits("ProcedureTemperature"),
                        BuildThumbnailStringForExtensionalControlledVariableSuperComboBox(),
                        PropValueUnits("ProcedureExtensionalRate"));

                case OtherRampType.AxialTMA:
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_4,
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureEndTemperature"),
                        BuildThumbnailStringForTemperatureRampTimeTypeSuperComboBox(),
                        BuildThumbnailStringForAxialControlledVariableSuperComboBox());

                case OtherRampType.ExtensionalTMA:
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_4,
                        PropValueUnits("ProcedureTemperature"),
                        PropValueUnits("ProcedureEndTemperature"),
                        BuildThumbnailStringForTemperatureRampTimeTypeSuperComboBox(),
                        m_inExpressMode ? PropValueUnits("ProcedureAxialStrainPercent") : BuildThumbnailStringForStrainControlledVariableSuperComboBox());

                case OtherRampType.OWCh:
                    return string.Format(TartUIProperties.Resources.ToStringListFormat_5,
                        PropValueUnits("ProcedureTotalLengthOfSignal"),
                        BuildThumbnailStringForFrequencyTypeSuperComboBox(),
                        PropValueUnits("ProcedureOscillatoryStrainPercent"),
                        PropValueUnits("ProcedureWaitingTime"),
                        PropValueUnits("ProcedureTaperingParameter"));

                case OtherRampType.ArbitraryWave:
                    // Arbitrary waves produce an empty thumbnail.
                    return string.Empty;

                case OtherRampType.DETA:
                    // The multiwave selector is read only when the bucket holds that scalar;
                    // without it, the two-value form is used. Selector 1 gives temperature, total
                    // time and voltage. Selector 2 gives temperature, estimated time and voltage.
                    // Selector 0 or any other value gives temperature and voltage.
                    if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureMultiwaveType))
                    {
                        if (ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 1 ||
                            ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 2)
                        {
                            multipleWavesEq = true;
                        }
                    }

                    if (multipleWavesEq)
                    {
                        if (ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 1)
                        {
                            return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureTotalTime"),
                            PropValueUnits("ProcedureDETAVoltage"));
                        }
                        else
                        {
                            return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureEstimatedTime"),
                            PropValueUnits("ProcedureDETAVoltage"));
                        }
                    }
                    else
                    {
                        return string.Format(TartUIProperties.Resources.ToStringListFormat_2,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureDETAVoltage"));
                    }
                case OtherRampType.DetaDma:
                    // Follows the same rule as DETA, so the two ramp types produce identical
                    // thumbnails for the same settings.
                    if (ProcedureScalarBucket.Contains(RheologyScalarIds.ProcedureMultiwaveType))
                    {
                        if (ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 1 ||
                            ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 2)
                        {
                            multipleWavesEq = true;
                        }
                    }

                    if (multipleWavesEq)
                    {
                        if (ValidatableProperties["ProcedureMultiwaveType"].ValueAsInt == 1)
                        {
                            return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureTotalTime"),
                            PropValueUnits("ProcedureDETAVoltage"));
                        }
                        else
                        {
                            return string.Format(TartUIProperties.Resources.ToStringListFormat_3,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureEstimatedTime"),
                            PropValueUnits("ProcedureDETAVoltage"));
                        }
                    }
                    else
                    {
                        return string.Format(TartUIProperties.Resources.ToStringListFormat_2,
                            PropValueUnits("ProcedureTemperature"),
                            PropValueUnits("ProcedureDETAVoltage"));
                    }
                default:
                    // The throw is written inline so that no path leaves the method without a
                    // value. Calling the void helper here would not satisfy the compiler's return
                    // check.
                    throw CreateUnhandledSwitchException(RampType);
            }
        }

        /// <summary>
        /// Returns the same value the ToString axial builder prints for this selector, without its
        /// label.
        /// </summary>
        string BuildThumbnailStringForAxialControlledVariableSuperComboBox()
        {
            int axialControlledVariableType = ValidatableProperties["ProcedureAxialControlledVariable"].ValueAsInt;

            switch (axialControlledVariableType)
            {
                case 0:
                    return PropValueUnits("ProcedureConstantForce");

                case 1:
                    return PropValueUnits("ProcedureConstantStress");

                case 2:
                    return PropValueUnits("ProcedureConstantLinearRate");

                case 3:
                    return PropValueUnits("ProcedureHenckyStrainRate");

                default:
                    throw CreateUnhandledSwitchException(axialControlledVariableType);
            }
        }


        /// <summary>
        /// Thumbnail counterpart of the extensional end condition: total time for 0, final strain
        /// for 1.
        /// </summary>
        string BuildThumbnailStringForExtensionalControlledVariableSuperComboBox()
        {
            int extensionalControlledVariableType = ValidatableProperties["ProcedureExtensionalControlledVariable"].ValueAsInt;

            switch (extensionalControlledVariableType)
            {
                case 0:
                    return PropValueUnits("ProcedureTotalTime");

                case 1:
                    return PropValueUnits("ProcedureFinalStrain");

                default:
                    throw CreateUnhandledSwitchException(extensionalControlledVariableType);
            }
        }


        /// <summary>
        /// Returns the rate for 0 and the total time for 1. The estimated time that the TMA text
        /// adds in rate mode is not part of the thumbnail.
        /// </summary>
        string BuildThumbnailStringForTemperatureRampTimeTypeSuperComboBox()
        {
            int temperatureRampTimeType = ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt;

            switch (temperatureRampTimeType)
            {
                case 0:
                    return PropValueUnits("ProcedureTemperatureRampRate");

                case 1:
                    return PropValueUnits("ProcedureTotalTime");

                default:
                    throw CreateUnhandledSwitchException(temperatureRampTimeType);
            }
        }

        /// <summary>
        /// Thumbnail counterpart of the strain selector, reached only outside express mode.
        /// </summary>
        string BuildThumbnailStringForStrainControlledVariableSuperComboBox()
        {
            int strainControlledVariableType = ValidatableProperties["ProcedureStrainControlledVariable"].ValueAsInt;

            switch (strainControlledVariableType)
            {
                case 0:
                    return PropValueUnits("ProcedureAxialStrain");

                case 1:
                    return PropValueUnits("ProcedureAxialStrainPercent");

                case 2:
                    return PropValueUnits("ProcedureAxialDisplacement");

                default:
                    throw CreateUnhandledSwitchException(strainControlledVariableType);
            }
        }


        /// <summary>
        /// Formats the start and end with ToStringFormat_to, which takes two arguments. Used by
        /// OWCh and the custom amplitude sweep.
        /// </summary>
        string BuildThumbnailStringForFrequencyTypeSuperComboBox()
        {
            int frequencyType = ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch (frequencyType)
            {
                case 0:
                    return string.Format(TartUIProperties.Resources.ToStringFormat_to, PropValueUnits("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"));

                case 1:
                    return string.Format(TartUIProperties.Resources.ToStringFormat_to, PropValueUnits("ProcedureAngularFrequency"), PropValueUnits("ProcedureEndAngularFrequency"));

                default:
                    throw CreateUnhandledSwitchException(frequencyType);
            }
        }
        #endregion
    }
}
