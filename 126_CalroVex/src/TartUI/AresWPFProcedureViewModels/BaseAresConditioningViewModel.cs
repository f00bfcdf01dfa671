/*
 * Turns the settings of one ARES conditioning step into report text and into a short thumbnail.
 * ToString casts RampType to ConditioningCntrlType and runs one or more BuildStringFor... helpers,
 * which append lines to a shared StringBuilder. Which lines appear depends on boolean flags and
 * integer selectors read from the BooleanProperties, ValidatableProperties and StringProperties
 * collections. ThumbnailString switches on the same RampType but returns a compact list, built
 * with a localized separator or a format resource. An unknown RampType or selector value raises an
 * InvalidOperationException from CreateUnhandledSwitchException, and each call reads the property
 * values current at that moment.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using Properties = CalroVex.RheologyWpfControls.Properties;


namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    #region *** BaseAresConditioningViewModel
    public partial class BaseAresConditioningViewModel :
        BaseAresProcedureViewModel
    {
        #region === Constructor ===
        /// <summary>
        /// Hands all four arguments to BaseAresProcedureViewModel unchanged and adds no setup of
        /// its own.
        /// </summary>
        public BaseAresConditioningViewModel(IResultsDoc doc,
                                             ScalarBucket scalars,
                                             List<ILimitsPool> limits,
                                             ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {
        }

        #endregion // Constructor


        #region === Public properties ===

        /// <summary>
        /// Selected scalar iface to termination variables
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // The lookup by key runs on every read. BuildStringForStepTerminationSection
                // prints its SelectedScalar next to the comparison type and value, but only when
                // limit checking is enabled.
                return base.ScalarListScalars["TartProcStepTermVars"];
            }
        }

       
        /// <summary>
        /// Selected scalar iface to equilibrium variables
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                // Keyed lookup like TerminationVariables. Its SelectedScalar is printed alone on a
                // line when equilibrium termination is enabled.
                return base.ScalarListScalars["TartProcStepEquilVars"];
            }
        }
        #endregion // Public Properties

        #region *** ToString
        
        #region --- private methods ---
        /// <summary>
        /// Used in the default branches of void switches, where a statement is needed rather than
        /// an expression. The compiler fills lineNumber and caller from the call site, so the
        /// exception names the switch that saw the bad value.
        /// </summary>
        static void ThrowExceptionForUnhandledSwitchValue(int number,
                                                      [CallerLineNumber] int lineNumber = 0,
                                                      [CallerMemberName] string caller = null)
        {
            // The two caller values are passed on explicitly. If they were left to default here,
            // the message would name this method and its own source line instead of the original
            // call site.
            throw CreateUnhandledSwitchException(number, lineNumber, caller);
        }

        /// <summary>
        /// Returns the exception without throwing it. Value-returning switches can then write throw
        /// CreateUnhandledSwitchException(...), and the compiler sees that every path ends.
        /// </summary>
        static Exception CreateUnhandledSwitchException(int number,
                                                        [CallerLineNumber] int lineNumber = 0,
                                                        [CallerMemberName] string caller = null)
        {
            // Example: a RampType of 42 reported from ToString gives "Unhandled: 42 at line N in
            // ToString", where N is the calling source line.
            var msg = String.Format("Unhandled: {0} at line {1} in {2}", number, lineNumber, caller);
            // Callers get this type from ToString, from ThumbnailString and from each selector
            // helper whose value falls outside its cases.
            return new InvalidOperationException(msg);
        }

        #endregion // private methods


        #region --- Public methods ---
        
        /// <summary>
        /// Override to help with report generation
        /// </summary>
        /// <returns>Text listing the step's settings, one per line</returns>
        public override string ToString()
        {
            // All section helpers share this one builder. Each helper appends whole lines ending
            // in Environment.NewLine, so the order of calls below is the order of sections in the
            // report.
            var rVal = new StringBuilder();

            // RampType is an int, and the cast does not check its range. A value that matches no
            // listed member reaches the default branch and throws.
            switch ((ConditioningCntrlType)RampType)
            {
                case ConditioningCntrlType.Transducer:
                    BuildStringForTransducerControl(rVal);
                    break;

                // Sample steps print temperature and equilibration first, then gas source,
                // relaxation, preshear and equilibration settings.
                case ConditioningCntrlType.Sample:
                    BuildStringForEnvironmentalSection(rVal);
                    BuildStringForSampleControl(rVal);
                    break;

                // For creep, the helper prints the pre-test block. For any pre-test mode other
                // than 0, that block adds the environmental section itself.
                case ConditioningCntrlType.Creep:
                    BuildStringForStressControl(rVal);
                    break;

                case ConditioningCntrlType.Dielectric:
                    BuildStringForDielectric(rVal);
                    break;

                case ConditioningCntrlType.UVCure:
                    BuildStringForUVCure(rVal);
                    break;

                case ConditioningCntrlType.Hvon:
                    BuildStringForHighVoltage(rVal);
                    break;

                // Loading emits four sections in a fixed order. The data-acquisition helper
                // receives Loading, so it also prints the image time. The advanced section adds
                // step termination only when data collection is on.
                case ConditioningCntrlType.Loading:
                    BuildStringForEnvironmentalSection(rVal);
                    BuildStringForLoading(rVal);
                    BuildStringForDataAcquisitionSection(rVal, ConditioningCntrlType.Loading);
                    BuildStringForLoadingAdvancedSection(rVal);
                    break;

                case ConditioningCntrlType.Advanced:
                    BuildStringForAdvanced(rVal);
                    break;

                // Options prints the axial-force block and then the strain block. Each block
                // starts with its mode line whether or not that mode is active.
                case ConditioningCntrlType.Options:
                    BuildStringForOptionsForceAdjustmentSection(rVal);
                    BuildStringForOptionsStrainAdjustmentSection(rVal);
                    break;

                case ConditioningCntrlType.RepeatControl:
                    BuildStringForRepeatControl(rVal);
                    break;

                // AutoTrim shares the environmental and data-acquisition helpers with Loading. It
                // passes AutoTrim, so the image-time line is left out, and no advanced section
                // follows.
                case ConditioningCntrlType.AutoTrim:
                    BuildStringForEnvironmentalSection(rVal);
                    BuildStringForAutoTrim(rVal);
                    BuildStringForDataAcquisitionSection(rVal, ConditioningCntrlType.AutoTrim);
                    break;

                // The break after the call is still required, because the compiler cannot tell
                // that the helper always throws.
                default:
                    ThrowExceptionForUnhandledSwitchValue(RampType);
                    break;
            }

            // Every handled case appends at least one line, and every line ends with
            // Environment.NewLine, so the result always ends in a line break.
            return rVal.ToString();
        }

        #endregion // Public methods  

        #region --- private methods for ToString ---
        /// <summary>
        /// Writes the mode-switching flag, the mode details, the equilibration settings and then
        /// the range and zeroing settings. The detail lines under each flag appear only when that
        /// flag is true.
        /// </summary>
        private void BuildStringForTransducerControl(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_TransducerModeSwitching_13, BooleanProperties["ProcedureManageXducerMode"].Value.ToString(), Environment.NewLine);

            // This must come after the mode-switching line, because it prints only when
            // ProcedureManageXducerMode is true.
            BuildStringForTransducerModeSection(sb);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningSample_Equilibration_3, BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value.ToString(), Environment.NewLine);

            // Motor state and delay time appear only with equilibration enabled. The same
            // ProcedureDelayAfterPreshearEnabled flag also controls the equilibration lines of the
            // Sample section.
            if (BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.MotorState, PropValueUnits("ProcedureMotorLockState"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.EquilibrationDelay, PropValueUnits("ProcedureDelayAfterPreshearTime"), Environment.NewLine);

            }

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_TransducerZeroingRangeSwitching_15, BooleanProperties["ProcedureManageXducerRange"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureManageXducerRange"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Range_7, PropValueUnits("ProcedureTweakXducerRange"), Environment.NewLine);

                // A tweak-range value of 1 adds five lines: range selection, autorange, zero time,
                // zero torque and zero normal force. Any other value stops after the Range line.
                if (ValidatableProperties["ProcedureTweakXducerRange"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Rangeselection_8, PropValueUnits("ProcedureTransducerRangeSelection"), Environment.NewLine);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Autorange_13, BooleanProperties["ProcedureTransducerAutoRange"].Value.ToString(), Environment.NewLine);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Transducerzerotime_9, PropValueUnits("ProcedureTransducerAcqZeroTime"), Environment.NewLine);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Zerotorque_14, BooleanProperties["ProcedureTransducerZeroTorque"].Value.ToString(), Environment.NewLine);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Zeronormalforce_15, BooleanProperties["ProcedureTransducerZeroNormalForce"].Value.ToString(), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Prints nothing unless mode management is on. When it is, the configuration line is
        /// always written, and the two per-axis modes follow only when ProcedureTweakXducerMode is
        /// 1.
        /// </summary>
        private void BuildStringForTransducerModeSection(StringBuilder sb)
        {
            if (BooleanProperties["ProcedureManageXducerMode"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Configuration_1, PropValueUnits("ProcedureTweakXducerMode"), Environment.NewLine);
                
                // A mode of 0 is shown with the FRT label and any other integer with the Spring
                // label, so an unexpected value still prints instead of throwing.
                var normalXducerMode = ValidatableProperties["ProcedureNormalXducerMode"].ValueAsInt == 0 ? Properties.RheologyWpfControls.Ares_ConditioningPrecondition_FRT_22 : Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Spring_23;
                var torqueXducerMode = ValidatableProperties["ProcedureTorqueXducerMode"].ValueAsInt == 0 ? Properties.RheologyWpfControls.Ares_ConditioningPrecondition_FRT_22 : Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Spring_23;

                if (ValidatableProperties["ProcedureTweakXducerMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Normalforcetransducermode_2, normalXducerMode, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningTransducer_Torquetransducermode_3, torqueXducerMode, Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Four lines for a repeat-control step: the step to repeat, the repeat count, the
        /// temperature steps and the equilibration time.
        /// </summary>
        private void BuildStringForRepeatControl(StringBuilder sb)
        {
            // The stored repeat index is zero-based. Adding one shows index 0 as step 1 and index
            // 3 as step 4.
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.RepeatStepNumber, (ValidatableProperties["ProcedureRangeRepeatIndex"].ValueAsInt + 1).ToString(), Environment.NewLine);

            // These rows take the label from PropVariable and the value from PropValueUnits of the
            // same key, whereas most other rows use a resource string as the label.
            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureRangeRepeatCnt").ToString(), PropValueUnits("ProcedureRangeRepeatCnt"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTemperatureStepsZ1").ToString(), PropValueUnits("ProcedureTemperatureStepsZ1"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureEquilibrationTime").ToString(), PropValueUnits("ProcedureEquilibrationTime"), Environment.NewLine);
        }

        /// <summary>
        /// Writes two lines, each pairing a value with a boolean setting, separated by tabs:
        /// temperature with inherit-temperature, and equilibration time with wait-for-temperature.
        /// Sample, Loading, AutoTrim and non-zero creep pre-test modes all share it.
        /// </summary>
        private void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureTemperature").ToString(), PropValueUnits("ProcedureTemperature"), PropVariable("ProcedureInheritTemperature").ToString(), BooleanProperties["ProcedureInheritTemperature"].Value.ToString(), Environment.NewLine);

            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}", PropVariable("ProcedureEquilibrationTime").ToString(), PropValueUnits("ProcedureEquilibrationTime"), PropVariable("ProcedureWaitForTemperature").ToString(), BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(), Environment.NewLine);
        }

        private void BuildStringForSampleControl(StringBuilder sb)
        {

            // The gas source line is always written. Its integer selector then decides whether the
            // LN2 fill line follows.
            sb.AppendFormat("{0} {1}{2}", CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.GasSource, PropValueUnits("ProcedureTemperatureActionSelection"), Environment.NewLine);

            switch (ValidatableProperties["ProcedureTemperatureActionSelection"].ValueAsInt)
            {
                // Selections 0, 2 and 3 add the maintain-LN2-fill line. A selection of 1, or any
                // value not listed, adds nothing and does not throw.
                case 0:
                case 2:
                case 3:
                    sb.AppendFormat("{0} {1} {2}{3}", CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.MaintainLN2Fill, CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.XAMLDialogTreeControl.Enabled, BooleanProperties["ProcedureLN2Fill"].Value.ToString(), Environment.NewLine);
                    break;
                default:
                    break;
            }

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.WaitForAxialRelaxation, BooleanProperties["ProcedureWaitForNormalForceEnabled"].Value.ToString(), Environment.NewLine);

            // The relaxation limit comes from the normal-force selector helper, which throws for
            // any selector value other than 0 or 1.
            if (BooleanProperties["ProcedureWaitForNormalForceEnabled"].Value)
            {
                BuildStringForNormalForceVariableSuperComboBox(sb);
            }

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningSample_Performpreshear_4, BooleanProperties["ProcedurePreshearEnabled"].Value.ToString(), Environment.NewLine);

            // The preshear variable line is followed by the duration. The variable helper throws
            // for selectors outside 0 to 3, so a bad selector stops the report only when preshear
            // is enabled.
            if (BooleanProperties["ProcedurePreshearEnabled"].Value)
            {
                BuildStringForPreshearVariableSuperComboBox(sb);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningPrecondition_Duration_4, PropValueUnits("ProcedurePreshearTime"), Environment.NewLine);

            }

            // Uses the same equilibration flag as the transducer section, but here only the time
            // line follows.
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningSample_Equilibration_3, BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningSample_Equilibrationtime_1, PropValueUnits("ProcedureDelayAfterPreshearTime"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Prints the pre-test settings for a creep step. The first line is the pre-test mode's own
        /// text, with no label in front.
        /// </summary>
        private void BuildStringForStressControl(StringBuilder sb)
        {
            sb.AppendFormat("{0}{1}", PropValueUnits("ProcedureCreepPreTestMode"), Environment.NewLine);

            switch (ValidatableProperties["ProcedureCreepPreTestMode"].ValueAsInt)
            {
                // Mode 0 lists the stored PID file path and the PID and filter settings. Any other
                // value goes to the default branch, which prints the environmental, oscillation
                // amplitude, save-file and waveform lines.
                case 0:

                    // StringProperties values are written exactly as stored, with no units.
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_StresscontrolPIDfilepath_11, StringProperties["ProcedureCreepFilePath"].Value, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_Integralterm_1, PropValueUnits("ProcedureMotPid1in"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_Gainterm_2, PropValueUnits("ProcedureMotPid1kn"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_MotorPIDset_3, PropValueUnits("ProcedureMotorPIDSet"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Torquefilter_1, PropValueUnits("ProcedureCreepTqFilter"), Environment.NewLine);

                    break;
                default:
                    BuildStringForEnvironmentalSection(sb);

                    BuildStringForOscillationControlledVariableSuperComboBox(sb);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_SavestresscontrolPIDfile_16, BooleanProperties["ProcedureSaveCreepFile"].Value.ToString(), Environment.NewLine);

                    // The save path appears only when saving is enabled. It reads
                    // ProcedureCreepFileSavePath, a different key from the path printed for mode
                    // 0.
                    if (BooleanProperties["ProcedureSaveCreepFile"].Value)
                    {
                        sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningCreepPreTest_StresscontrolPIDfilepath_11, StringProperties["ProcedureCreepFileSavePath"].Value, Environment.NewLine);
                    }

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29, BooleanProperties["ProcedureSaveWaveform"].Value.ToString(), Environment.NewLine);
                    break;
            }
        }

        /// <summary>
        /// Prints the dielectric measurement setting. Only an integer value of 1 for
        /// ProcedureDETAActiveAsInt adds the voltage, frequency, averaging and circuit lines; any
        /// other value leaves the first line alone.
        /// </summary>
        private void BuildStringForDielectric(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_DielectricMeasurement_1, PropValueUnits("ProcedureDETAActiveAsInt"), Environment.NewLine);
            if (ValidatableProperties["ProcedureDETAActiveAsInt"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_Voltage_2, PropValueUnits("ProcedureDETAVoltage"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_DielectricFrequency_3, PropValueUnits("ProcedureDETAFrequency"), Environment.NewLine);

                // This is the only lookup in these helpers that is checked for null. If it is
                // null, or its value is not 1, the averaging line reads ProcedureDETAAvgMode
                // instead of the meter-specific key.
                var scalarValidatableProperty = ValidatableProperties["ProcedureDETAMeter"];
                
                if (scalarValidatableProperty != null && scalarValidatableProperty.ValueAsInt == 1)
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_Averagingtime_4, PropValueUnits("ProcedureDETAAvgModeHiokiMeter"), Environment.NewLine);
                else
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_Averagingtime_4, PropValueUnits("ProcedureDETAAvgMode"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningDielectric_EquivalentCircuit_5, PropValueUnits("ProcedureDETACircuitMode"), Environment.NewLine);
            }
        }

        /// <summary>
        /// The UV mode selector comes first: 0 prints the power level, 1 the irradiation, and other
        /// values throw. The shutter delay and open-time lines follow.
        /// </summary>
        private void BuildStringForUVCure(StringBuilder sb)
        {
            BuildStringForUVModeSuperComboBox(sb);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningUVCure_DelaybeforeUVshutteropen_3, PropValueUnits("ProcedureUVShutterDelayTime"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningUVCure_UVshutteropentime_4, PropValueUnits("ProcedureUVShutterOpenTime"), Environment.NewLine);

        }

        /// <summary>
        /// Everything after the first line depends on ProcedureERActiveInt being exactly 1.
        /// </summary>
        private void BuildStringForHighVoltage(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_ElectrorheologyMeasurement_1, PropValueUnits("ProcedureERActiveInt"), Environment.NewLine);

            if (ValidatableProperties["ProcedureERActiveInt"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Measurementtype_2, PropValueUnits("ProcedureERAltMode"), Environment.NewLine);

                // The measurement-type helper prints DC and AC lines when alt mode is 0. For any
                // other alt mode it prints the wave type and the initial and final voltages.
                BuildStringForMeasurementTypeRadioBox(sb);

                // A switch mode of 0 prints the disable-amplifier text, and any other value prints
                // the command-zero-volts text.
                if (ValidatableProperties["ProcedureERSwitchMode"].ValueAsInt == 0)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Zerovoltagemode_10, Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Disableamplifier_20, Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Zerovoltagemode_10, Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Commandzerovolts_21, Environment.NewLine);
                }

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Delaybeforevoltageapplied_11, PropValueUnits("ProcedureHVDelayTime"), Environment.NewLine);

                // Alt mode 0 shows the voltage-applied time. Any other value shows the ramp time
                // instead.
                if (ValidatableProperties["ProcedureERAltMode"].ValueAsInt == 0)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Voltageappliedtime_12, PropValueUnits("ProcedureHVOnTime"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Voltageramptime_13, PropValueUnits("ProcedureERRampTime"), Environment.NewLine);
                }

                // The hold time appears only when alt mode is 1 and the ramp type is 1 or 2. For
                // example, alt mode 1 with ramp type 0 or 3 skips it.
                if ((ValidatableProperties["ProcedureERRampType"].ValueAsInt == 1 || ValidatableProperties["ProcedureERRampType"].ValueAsInt == 2) && ValidatableProperties["ProcedureERAltMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Voltageholdtime_14, PropValueUnits("ProcedureERHoldTime"), Environment.NewLine);
                }

                // The total time is printed whenever ER is active, whatever the mode branches
                // above chose.
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Totaltime_15, PropValueUnits("ProcedureERTotalTime"), Environment.NewLine);

            }
        }

        /// <summary>
        /// ProcedureERVoltage is labelled as the applied DC voltage in alt mode 0 and as the
        /// initial voltage otherwise. One stored value serves both meanings.
        /// </summary>
        private void BuildStringForMeasurementTypeRadioBox(StringBuilder sb)
        {
            if (ValidatableProperties["ProcedureERAltMode"].ValueAsInt == 0)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_AppliedDCVoltage_3, PropValueUnits("ProcedureERVoltage"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_ACMode_4, PropValueUnits("ProcedureERACActiveInt"), Environment.NewLine);

                // The AC voltage and frequency follow only when the AC flag equals 1.
                if (ValidatableProperties["ProcedureERACActiveInt"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_AppliedACVoltage_5, PropValueUnits("ProcedureERACVoltage"), Environment.NewLine);

                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_ElectrorheologyFrequency_6, PropValueUnits("ProcedureERFrequency"), Environment.NewLine);
                }

            }
            else
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_Wavetype_7, PropValueUnits("ProcedureERRampType"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_InitialVoltage_8, PropValueUnits("ProcedureERVoltage"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningHighVoltage_FinalVoltage_9, PropValueUnits("ProcedureEREndVoltage"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Prints the gap settings for a loading step: gap type, gap close mode, closure distance
        /// and the pause prompt.
        /// </summary>
        private void BuildStringForLoading(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Targetgaptype_1, PropValueUnits("ProcedureGapGapType"), Environment.NewLine);

            // Only gap type 2 adds the set-gap line.
            if (ValidatableProperties["ProcedureGapGapType"].ValueAsInt == 2)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Setgap_2, PropValueUnits("ProcedureGapEnd"), Environment.NewLine);
            }

            // The close-mode helper writes the mode and its value, and throws for modes outside 0
            // to 3. The closure distance then follows for every mode except 0.
            BuildStringForGapCloseModeComboBox(sb);

            if (ValidatableProperties["ProcedureGapCloseMode"].ValueAsInt != 0)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Closuredistance_3, PropValueUnits("ProcedureGapCloseDistance"), Environment.NewLine);
            }


            // The prompt selection line appears only when the pause flag is set.
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Pauseforuserinteractionwhencompleted_14, BooleanProperties["ProcedureGapPromptFlag"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureGapPromptFlag"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Displaypromptselection_4, PropValueUnits("ProcedureGapPausePrompt"), Environment.NewLine);
            }

        }

        /// <summary>
        /// The parameter named RampType hides the class property of the same name inside this
        /// method. The comparison below therefore tests the value the caller passed, not the step's
        /// stored type.
        /// </summary>
        private void BuildStringForDataAcquisitionSection(StringBuilder sb, ConditioningCntrlType RampType)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Datacollectionon_15, BooleanProperties["ProcedureGapAcqOn"].Value.ToString(), Environment.NewLine);

            // The sampling-rate line depends on the rate-type selector: 0 gives samples per
            // second, 1 gives seconds per sample, and anything else throws.
            if (BooleanProperties["ProcedureGapAcqOn"].Value)
            {
                BuildStringForSamplingRateTypeSuperComboBox(sb);
            }

            sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSaveImage").ToString(), BooleanProperties["ProcedureSaveImage"].Value.ToString(), Environment.NewLine);

            // The image time prints only for Loading. AutoTrim shows the save-image flag on its
            // own.
            if (BooleanProperties["ProcedureSaveImage"].Value && RampType == ConditioningCntrlType.Loading)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureImageTime").ToString(), PropValueUnits("ProcedureImageTime"), Environment.NewLine);

            }

        }

        /// <summary>
        /// Prints the superimposed motor rotation flag, with the angular velocity when it is on,
        /// and then the step termination settings.
        /// </summary>
        private void BuildStringForLoadingAdvancedSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Superimposemotorrotation_16, BooleanProperties["ProcedureStdyOscOn"].Value.ToString(), Environment.NewLine);

            if (BooleanProperties["ProcedureStdyOscOn"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Angularvelocity_13, PropValueUnits("ProcedureAngularVelocity"), Environment.NewLine);
            }

            // Step termination uses ProcedureGapAcqOn, the same flag that controls data
            // collection. Termination settings are left out whenever data collection is off.
            if (BooleanProperties["ProcedureGapAcqOn"].Value)
            {
                BuildStringForStepTerminationSection(sb);
            }
        }

        /// <summary>
        /// Three independent blocks, each a flag line followed by details when the flag is true:
        /// limit checking, equilibrium and step repeat. The one local is reused for each flag in
        /// turn.
        /// </summary>
        private void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            bool enabled = BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.LimitChecking, enabled.ToString(), Environment.NewLine);
            if (enabled)
            {
                // Prints the selected termination scalar, then the comparison type and value, both
                // taken from PropValue rather than PropValueUnits.
                sb.AppendFormat("{0} {1} {2}{3}", TerminationVariables.SelectedScalar, PropValue("ProcedureTerminationComparisonType"), PropValue("ProcedureTerminationComparisonValue"), Environment.NewLine);
            }

            enabled = BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Equilibrium, enabled.ToString(), Environment.NewLine);
            if (enabled)
            {
                // The equilibrium scalar gets a line of its own, followed by the tolerance and the
                // consecutive-within count.
                sb.AppendFormat("{0}{1}", EquilibriumVariables.SelectedScalar, Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumTolerance"), PropValueUnits("ProcedureTerminationEquilibriumTolerance"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin"), PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"), Environment.NewLine);
            }

            enabled = BooleanProperties["ProcedureStepRepeatOn"].Value;
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.StepTermination_StepRepeat_1, enabled.ToString(), Environment.NewLine);
            if (enabled)
            {
                sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureStepRepeatCnt"), PropValueUnits("ProcedureStepRepeatCnt"), Environment.NewLine);

                // The repeat operation text is compared with the literal "None" using ordinal,
                // case-sensitive equality. Only an exact match prints the short form without the
                // repeat variable and value; any other text takes the longer form.
                if (PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0} {1} {2} {3}{4}", Properties.RheologyWpfControls.StepTerminationRepeat_Adjuststep_3, PropValue("TartProcRepeatOpType"), RepeatVariables.SelectedScalar, PropValue("TartProcRepeatOpValue"), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Writes seven lines unconditionally. The filter values print even when the change-filter
        /// flag is false.
        /// </summary>
        private void BuildStringForAdvanced(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Changefilterconstants_7, BooleanProperties["ProcedureChangeFilterConstrants"].Value.ToString(), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Torquefilter_1, PropValueUnits("ProcedureTorqueFilter"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Strainfilter_3, PropValueUnits("ProcedureStrainFilter"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Velocityfilter_4, PropValueUnits("ProcedureVelocityFilter"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_NormalForcefilter_5, PropValueUnits("ProcedureBetaFilter"), Environment.NewLine);

            // The hardware filter row reads ProcedureCreepTqFilter, the same key the creep mode-0
            // torque filter row reads.
            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Hardwarefilterselection_6, PropValueUnits("ProcedureCreepTqFilter"), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningAdvanced_Mergesimiliarstepsintosinglezone_8, BooleanProperties["ProcedureMergeSimiliar"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Prints the axial force adjustment settings. The mode line is always written with a mode
        /// prefix.
        /// </summary>
        private void BuildStringForOptionsForceAdjustmentSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1} {2}{3}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Axialforceadjustment_18, Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Mode_4, PropValueUnits("ProcedureAutoTensionMode"), Environment.NewLine);

            // Only mode 1 prints the detailed force settings. The priority block below runs for
            // every non-zero mode, so mode 2, for example, gets the priority lines but no force
            // details.
            if (ValidatableProperties["ProcedureAutoTensionMode"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0}{1}", PropValueUnits("ProcedureAutoTensionStateType"), Environment.NewLine);

                // One line holds the commanded force with its units and the set-initial-value
                // flag.
                sb.AppendFormat("{0} {1} {2} {3}{4}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Axialforce_2, PropValueUnits("ProcedureAutoTensionCommandedForce"), Properties.RheologyWpfControls.AR_ARConditioningOptions_Setinitialvalue_32, BooleanProperties["ProcedureAutoTensionCommandedForceSetInitialValue"].Value.ToString(), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Sensitivity_3, PropValueUnits("ProcedureAutoTensionSensitivity"), Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Compensateforstiffnesschanges_25, BooleanProperties["ProcedureATStiffnessComp"].Value.ToString(), Environment.NewLine);

                // The scaling factor appears only when stiffness compensation is on.
                if (BooleanProperties["ProcedureATStiffnessComp"].Value)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Compensationscalingfactor_2, PropValueUnits("ProcedureATExponent"), Environment.NewLine);
                }

                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Maxgapchangeup_7, PropValueUnits("ProcedureAutoTensionMaxGap"), Environment.NewLine);
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Maxgapchangedown_8, PropValueUnits("ProcedureAutoTensionMinGap"), Environment.NewLine);

                // A return type of 0 prints the return-to-window text, and any other value prints
                // the return-to-initial-value text.
                if (0 == ValidatableProperties["ProcedureAutoTensionCommandedForceReturnType"].ValueAsInt)
                {
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Returntowindow_25, Environment.NewLine);
                }
                else
                {
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Returntoinitialvalue_26, Environment.NewLine);
                }
            }

            if (ValidatableProperties["ProcedureAutoTensionMode"].ValueAsInt != 0)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Priority_9, PropValueUnits("ProcedureAutoTensPriority"), Environment.NewLine);

                // The adjustment timeout appears only for priority 0.
                if (ValidatableProperties["ProcedureAutoTensPriority"].ValueAsInt == 0)
                {
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Adjustmenttimeout_9, PropValueUnits("ProcedureAutoTensTimeOut"), Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Prints the auto strain adjustment settings. The mode line is always written, in the same
        /// layout as the force section.
        /// </summary>
        private void BuildStringForOptionsStrainAdjustmentSection(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1} {2}{3}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Autostrainadjustment_19, Properties.RheologyWpfControls.Ares_ConditioningEndOfTest_Mode_4, PropValueUnits("ProcedureAutoStrainMode"), Environment.NewLine);

            // Mode 1 adds the strain adjust line and both controlled-variable groups. Each group
            // helper throws for a selector it does not list.
            if (ValidatableProperties["ProcedureAutoStrainMode"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningOptions_Strainadjust_11, PropValueUnits("ProcedureStrainAdjust"), Environment.NewLine);

                BuildStringForControlledStrainVariableRadioBox(sb);

                BuildStringForControlledStressVariableRadioBox(sb);
            }
        }

        /// <summary>
        /// Handles two stages, trimming and then testing. Each stage has a gap mode, with the set
        /// gap shown for mode 1, and a relaxation wait. Two closing flags, move up and motor lock,
        /// are always written.
        /// </summary>
        private void BuildStringForAutoTrim(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_TrimmingGapModeLabel, PropValueUnits("ProcedureAutoTrimGapMode1"), Environment.NewLine);

            if (ValidatableProperties["ProcedureAutoTrimGapMode1"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Setgap_2, PropValueUnits("ProcedureAutoTrimGap1"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_WaitForRelaxation1, BooleanProperties["ProcedureAutoTrimWaitForRelaxation1"].Value.ToString(), Environment.NewLine);

            // The first stage's wait prints one wait-time line when its flag is on.
            if (BooleanProperties["ProcedureAutoTrimWaitForRelaxation1"].Value)
            {
                sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_WaitTime, PropValueUnits("ProcedureAutoTrimRelaxationTime1"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_TestingGapModeLabel, PropValueUnits("ProcedureAutoTrimGapMode2"), Environment.NewLine);

            if (ValidatableProperties["ProcedureAutoTrimGapMode2"].ValueAsInt == 1)
            {
                sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningLoading_Setgap_2, PropValueUnits("ProcedureAutoTrimGap2"), Environment.NewLine);
            }

            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_WaitForRelaxation2, BooleanProperties["ProcedureAutoTrimWaitForRelaxation2"].Value.ToString(), Environment.NewLine);

            // The second stage's wait is described by a selector helper instead of a single time
            // line. That helper throws for values other than 0 or 1.
            if (BooleanProperties["ProcedureAutoTrimWaitForRelaxation2"].Value)
            {
                BuildStringForAutoTrimRelaxationModeSuperComboBox(sb);
            }

            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_MoveUpAfterProcedure, BooleanProperties["ProcedureAutoTrimMoveUpAfterProcedure"].Value.ToString(), Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}", CalroVex.RheologyWpfControls.Properties.RheologyWpfControls.ConditioningAutoTrim_EnableMotorLock, BooleanProperties["ProcedureAutoTrimEnableMotorLock"].Value.ToString(), Environment.NewLine);
        }

        /// <summary>
        /// Selector values 0 to 3 choose rate, stress, velocity or torque. Each case writes the
        /// PropVariable label and the PropValueUnits value of the chosen key.
        /// </summary>
        private void BuildStringForPreshearVariableSuperComboBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedurePreshearVariable"].ValueAsInt)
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
                    // The exception reports the same selector value the switch tested.
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedurePreshearVariable"].ValueAsInt);
                    break;
            }
        }

        /// <summary>
        /// Prints the relaxation limit. Selector 0 gives the axial force limit and 1 the axial
        /// stress limit, each with a fixed less-than-or-equal label.
        /// </summary>
        private void BuildStringForNormalForceVariableSuperComboBox(StringBuilder sb)
        {
            // The selector is read once and reused for both the switch and the exception.
            var normalVariable = ValidatableProperties["ProcedureNormalForceVariable"].ValueAsInt;

            switch (normalVariable)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AxialForceLessThanOrEqualTo, PropValueUnits("ProcedureNormalForce"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AxialStressLessThanOrEqualTo, PropValueUnits("ProcedureNormalStress"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(normalVariable);
                    break;
            }
        }

        /// <summary>
        /// Selector 0 prints the absolute oscillatory strain and 1 the strain percent. The selector
        /// is read again only to build the exception message.
        /// </summary>
        private void BuildStringForOscillationControlledVariableSuperComboBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrain").ToString(), PropValueUnits("ProcedureOscillatoryStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureOscillatoryStrainPercent").ToString(), PropValueUnits("ProcedureOscillatoryStrainPercent"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt);
                    break;
            }
        }

        /// <summary>
        /// UV mode 0 prints the power level and 1 the irradiation. The ToString UV section calls
        /// this first.
        /// </summary>
        private void BuildStringForUVModeSuperComboBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureUVMode"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningUVCure_UVpowerlevel_1, PropValueUnits("ProcedureUVPowerLevel"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.Ares_ConditioningUVCure_UVIntensity_2, PropValueUnits("ProcedureUVIrradiation"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureUVMode"].ValueAsInt);
                    break;
            }
        }

        /// <summary>
        /// This is called only when data collection is on, so an invalid rate type stops the report
        /// only in that case.
        /// </summary>
        private void BuildStringForSamplingRateTypeSuperComboBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSamplesPerSecond").ToString(), PropValueUnits("ProcedureSamplesPerSecond"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropVariable("ProcedureSecondsPerSample").ToString(), PropValueUnits("ProcedureSecondsPerSample"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt);
                    break;
            }
        }

        private void BuildStringForAutoTrimRelaxationModeSuperComboBox(StringBuilder sb)
        {
            var uvMode = ValidatableProperties["ProcedureUVMode"].ValueAsInt;
            switch (uvMode)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AxialForceLessThanOrEqualTo, PropValueUnits("ProcedureAutoTrimRelaxationAxialForce2"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.ConditioningAutoTrim_WaitTime, PropValueUnits("ProcedureAutoTrimRelaxationTime2"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(uvMode);
                    break;
            }
        }

        /// <summary>
        /// Every case starts with the close mode's own text. Modes 1 to 3 add the matching value:
        /// rate, force command or Hencky rate. Mode 0 writes the mode text alone.
        /// </summary>
        private void BuildStringForGapCloseModeComboBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureGapCloseMode"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0}{1}", PropValueUnits("ProcedureGapCloseMode"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}", PropValueUnits("ProcedureGapCloseMode"), PropValueUnits("ProcedureGapRate"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0} {1}{2}", PropValueUnits("ProcedureGapCloseMode"), PropValueUnits("ProcedureGapForceCmd"), Environment.NewLine);
                    break;
                case 3:
                    sb.AppendFormat("{0} {1}{2}", PropValueUnits("ProcedureGapCloseMode"), PropValueUnits("ProcedureGapHenckyRate"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureGapCloseMode"].ValueAsInt);
                    break;
            }
        }

        /// <summary>
        /// Selector 0 gives strain, 1 strain percent and 2 angular displacement. Each case writes a
        /// heading line, then the minimum and maximum of the matching keys.
        /// </summary>
        private void BuildStringForControlledStrainVariableRadioBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureControlledStrainVariable"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Strain_28, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Minimumstrain_13, PropValueUnits("ProcedureMinStrain"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Maximumstrain_14, PropValueUnits("ProcedureMaxStrain"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Strain_29, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Minimumstrain_15, PropValueUnits("ProcedureMinStrainPercent"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Maximumstrain_16, PropValueUnits("ProcedureMaxStrainPercent"), Environment.NewLine);
                    break;
                case 2:
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Displacement_27, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.MinAngularDisplacement, PropValueUnits("ProcedureMinAngDisplacement"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.MaxAngularDisplacement, PropValueUnits("ProcedureMaxAngDisplacement"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureControlledStrainVariable"].ValueAsInt);
                    break;
            }
        }

        /// <summary>
        /// Selector 0 gives torque limits and 1 shear stress limits, each as a heading plus minimum
        /// and maximum lines.
        /// </summary>
        private void BuildStringForControlledStressVariableRadioBox(StringBuilder sb)
        {
            switch (ValidatableProperties["ProcedureControlledStressVariable"].ValueAsInt)
            {
                case 0:
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.OscillationControledFlow_Torque_1, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Minimumtorque_17, PropValueUnits("ProcedureMinTorque"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.AR_ARConditioningOptions_Maximumtorque_18, PropValueUnits("ProcedureMaxTorque"), Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0}{1}", Properties.RheologyWpfControls.OscillationControledFlow_Stress_2, Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.MinOscillatoryStress, PropValueUnits("ProcedureMinShearStress"), Environment.NewLine);
                    sb.AppendFormat("{0} {1}{2}", Properties.RheologyWpfControls.MaxOscillatoryStress, PropValueUnits("ProcedureMaxShearStress"), Environment.NewLine);
                    break;
                default:
                    ThrowExceptionForUnhandledSwitchValue(ValidatableProperties["ProcedureControlledStressVariable"].ValueAsInt);
                    break;
            }
        }
#endregion // private methods
        #endregion // ToString

        /// <summary>
        /// The thumbnail is rebuilt on every read; nothing is cached between reads.
        /// </summary>
        public override string ThumbnailString
        {
            get
            {
                return BuildThumbnailStringForConditioningRampTypes();
            }
        }

        private string BuildThumbnailStringForConditioningRampTypes()
        {
            // The localized list separator is passed to DelimitNonEmptyStrings and also joined
            // directly in the Sample preshear entry and the Dielectric entry.
            var listSeparator = CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_1;

            // Uses the same enum cast as ToString, but each case returns directly. The default
            // throws, so every path returns or throws.
            switch ((ConditioningCntrlType)RampType)
            {
                case ConditioningCntrlType.Transducer:
                    return BuildThumbnailStringForTransducer(listSeparator);
                // Temperature is always included. The relaxation limit, the preshear value with
                // its duration, and the equilibration time are each passed as an empty string when
                // their flag is off. The preshear value and duration are joined here into one
                // argument.
                case ConditioningCntrlType.Sample:
                    return DelimitNonEmptyStrings
                     (
                        listSeparator,
                        PropValueUnits("ProcedureTemperature"),
                        BooleanProperties["ProcedureWaitForNormalForceEnabled"].Value ? BuildThumbnailStringForNormalForceVariableSuperComboBox() : string.Empty,
                        BooleanProperties["ProcedurePreshearEnabled"].Value ? BuildThumbnailStringForPreshearVariableSuperComboBox() + listSeparator + PropValueUnits("ProcedurePreshearTime") : string.Empty,
                        BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value ? PropValueUnits("ProcedureDelayAfterPreshearTime") : string.Empty
                     );
                case ConditioningCntrlType.Creep:
                    return string.Concat(BooleanProperties["ProcedureCreepPreTestMode"].Value ? PropValueUnits("ProcedureTemperature") : string.Empty);
                case ConditioningCntrlType.Dielectric:
                    // When ProcedureDETAActiveAsInt is 1, the voltage and frequency are joined
                    // with the separator; otherwise the result is empty.
                    return string.Concat(ValidatableProperties["ProcedureDETAActiveAsInt"].ValueAsInt == 1 ? PropValueUnits("ProcedureDETAVoltage") + listSeparator + PropValueUnits("ProcedureDETAFrequency") : string.Empty);
                case ConditioningCntrlType.UVCure:
                    // UV, Loading and AutoTrim fill a three-slot format resource. Values are
                    // inserted without any check for empty text.
                    return string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, BuildThumbnailStringForUVModeSuperComboBox(), PropValueUnits("ProcedureUVShutterDelayTime"), PropValueUnits("ProcedureUVShutterOpenTime"));
                case ConditioningCntrlType.Hvon:
                    return BuildThumbnailStringForHighVolatge(listSeparator);
                case ConditioningCntrlType.Loading:
                    // The Loading thumbnail holds only temperature, gap type and close mode. The
                    // report also covers data acquisition and advanced settings.
                    return string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"), PropValueUnits("ProcedureGapGapType"), PropValueUnits("ProcedureGapCloseMode"));
                case ConditioningCntrlType.Options:
                    // Options uses a two-slot format holding the force and strain adjustment
                    // modes.
                    return string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_2, PropValueUnits("ProcedureAutoTensionMode"), PropValueUnits("ProcedureAutoStrainMode"));
                case ConditioningCntrlType.RepeatControl:
                    // The zero-based repeat index gets the same +1 as in the report, so index 0
                    // appears as 1.
                    return string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_4, (ValidatableProperties["ProcedureRangeRepeatIndex"].ValueAsInt + 1).ToString(), PropValueUnits("ProcedureRangeRepeatCnt"), PropValueUnits("ProcedureTemperatureStepsZ1"), PropValueUnits("ProcedureEquilibrationTime"));
                case ConditioningCntrlType.AutoTrim:
                    return string.Format(CalroVex.CommonComponents.TartUI.Properties.Resources.ToStringListFormat_3, PropValueUnits("ProcedureTemperature"), PropValueUnits("ProcedureAutoTrimGapMode1"), PropValueUnits("ProcedureAutoTrimGapMode2"));
                // Advanced has no thumbnail text and returns an empty string rather than throwing.
                case ConditioningCntrlType.Advanced:
                    return string.Empty;
                default:
                    throw CreateUnhandledSwitchException(RampType);
            }
        }

        /// <summary>
        /// Builds up to four parts: the mode setting, the equilibration time, the range-tweak
        /// setting and the range selection. Each part is empty when its condition fails, under the
        /// same conditions the report uses.
        /// </summary>
        string BuildThumbnailStringForTransducer(string listSeparator)
        {
            // Both locals are assigned on every branch before use, which C# definite assignment
            // requires.
            string rangeSetString;
            string rangeString;

            if (BooleanProperties["ProcedureManageXducerRange"].Value)
            {
                rangeSetString = PropValueUnits("ProcedureTweakXducerRange");
                // The range selection is included only when the tweak value is exactly 1.
                if (ValidatableProperties["ProcedureTweakXducerRange"].ValueAsInt == 1)
                {
                    rangeString = PropValueUnits("ProcedureTransducerRangeSelection");
                }
                else
                {
                    rangeString = "";
                }
            }
            else
            {
                rangeSetString = "";
                rangeString = "";
            }

            // The argument order fixes the order of the parts in the thumbnail.
            return DelimitNonEmptyStrings
            (
                listSeparator,
                BooleanProperties["ProcedureManageXducerMode"].Value ? PropValueUnits("ProcedureTweakXducerMode") : string.Empty,
                BooleanProperties["ProcedureDelayAfterPreshearEnabled"].Value ? PropValueUnits("ProcedureDelayAfterPreshearTime") : string.Empty,
                rangeSetString,
                rangeString
            );
        }

        /// <summary>
        /// When ER is active, the parts are the starting voltage, the final voltage for alt mode 1
        /// only, and the total time. Otherwise all three are empty strings.
        /// </summary>
        string BuildThumbnailStringForHighVolatge(string listSeparator)
        {
            string appliedDCVoltageString;
            string finalVoltageString;
            string totalTimeString;

            if (ValidatableProperties["ProcedureERActiveInt"].ValueAsInt == 1)
            {
                appliedDCVoltageString = PropValueUnits("ProcedureERVoltage");

                // ProcedureERVoltage is included in both alt modes; only the end voltage depends
                // on alt mode being 1.
                if (ValidatableProperties["ProcedureERAltMode"].ValueAsInt == 1)
                    finalVoltageString = PropValueUnits("ProcedureEREndVoltage");
                else
                    finalVoltageString = "";

                totalTimeString = PropValueUnits("ProcedureERTotalTime");
            }
            else
            {
                appliedDCVoltageString = "";
                finalVoltageString = "";
                totalTimeString = "";
            }

            return DelimitNonEmptyStrings
            (
                listSeparator,
                appliedDCVoltageString,
                finalVoltageString,
                totalTimeString
            );
        }

        /// <summary>
        /// Returns only the value text, without the PropVariable label used in the report line.
        /// Selector values outside 0 to 3 throw.
        /// </summary>
        private string BuildThumbnailStringForPreshearVariableSuperComboBox()
        {
            switch (ValidatableProperties["ProcedurePreshearVariable"].ValueAsInt)
            {
                case 0:
                    return PropValueUnits("ProcedurePreshearRate");
                case 1:
                    return PropValueUnits("ProcedurePreshearStress");
                case 2:
                    return PropValueUnits("ProcedurePreshearVelocity");
                case 3:
                    return PropValueUnits("ProcedurePreshearTorque");
                default:
                    throw CreateUnhandledSwitchException(ValidatableProperties["ProcedurePreshearVariable"].ValueAsInt);
            }
        }

        /// <summary>
        /// Thumbnail counterpart of the UV mode report helper: 0 gives power level, 1 irradiation,
        /// and others throw.
        /// </summary>
        private string BuildThumbnailStringForUVModeSuperComboBox()
        {
            var uvMode = ValidatableProperties["ProcedureUVMode"].ValueAsInt;
            switch (uvMode)
            {
                case 0:
                    return PropValueUnits("ProcedureUVPowerLevel");
                case 1:
                    return PropValueUnits("ProcedureUVIrradiation");
                default:
                    throw CreateUnhandledSwitchException(uvMode);
            }
        }

        /// <summary>
        /// Called only when the relaxation flag is on. 0 returns the normal force value, 1 the
        /// normal stress value, and other values throw.
        /// </summary>
        private string BuildThumbnailStringForNormalForceVariableSuperComboBox()
        {
            var normalVariable = ValidatableProperties["ProcedureNormalForceVariable"].ValueAsInt;

            switch (normalVariable)
            {
                case 0:
                    return PropValueUnits("ProcedureNormalForce");
                case 1:
                    return PropValueUnits("ProcedureNormalStress");
                default:
                    throw CreateUnhandledSwitchException(normalVariable);
            }
        }


    } // end class BaseAresConditioningViewModel
      #endregion
}
