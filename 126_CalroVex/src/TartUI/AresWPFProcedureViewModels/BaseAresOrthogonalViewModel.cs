namespace CalroVex.TartUI.AresWPFProcedureViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAresG3;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.TartUI.Properties;

    using CalroVex.RheologyWpfControls.Properties;

    using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

    /// <summary>
    /// Represents all common data elements and methods shared amongst Ortho procedure view models.
    /// </summary>
    public class BaseAresOrthogonalViewModel : BaseAresProcedureViewModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAresOrthogonalViewModel"/> class.
        /// </summary>
        /// <param name="doc">The results document that will control the procedure.</param>
        /// <param name="scalars">Scalars that point to the correct result doc.</param>
        /// <param name="limits">Representative limits device.</param>
        /// <param name="instrument">Instrument interface.</param>
        public BaseAresOrthogonalViewModel(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
            : base(doc, scalars, limits, instrument)
        {
            ((SuperValue)base.ProcedureScalarBucket.Get(RheologyScalarIds.ProcedureOSPShearMode)).SuperValueChanged += this.OnProcedureOscAcqModeChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the termination variables associated with this procedure.
        /// </summary>
        public IScalarScalarListProperty TerminationVariables
        {
            get
            {
                // Resolved by key from ScalarListScalars on every read rather than cached;
                // BuildStringForStepTerminationSection uses its SelectedScalar as the first part
                // of the limit-checking line, and only when ProcedureTerminationComparisonEnabled
                // is true.
                return this.ScalarListScalars["TartProcStepTermVars"];
            }
        }

        /// <summary>
        /// Gets the equilibrium variables associated with this procedure.
        /// </summary>
        public IScalarScalarListProperty EquilibriumVariables
        {
            get
            {
                // The same per-read lookup by key; its SelectedScalar is written on a line of its
                // own by BuildStringForStepTerminationSection, but only while
                // ProcedureTerminationEquilibriumEnabled is true.
                return this.ScalarListScalars["TartProcStepEquilVars"];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handler attached in the constructor to the SuperValueChanged event of the
        /// ProcedureOSPShearMode scalar, so it runs on every change of that value for as long as
        /// the subscription lasts; it ignores both the sender and the event arguments.
        /// </summary>
        private void OnProcedureOscAcqModeChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Whatever the new shear mode is, the flag is only ever set to true here; nothing in
            // this class sets it back to false.
            this.ShowSimultaneousDataAcquisition = true;
        }

        /// <summary>
        ///     Creates an exception with error content that reveals a switch statement
        ///     has encountered an unexpected condition.
        /// </summary>
        /// <param name="number">Switch expression that has caused the unexpected condition.</param>
        /// <param name="lineNumber">Line number of the error.</param>
        /// <param name="caller">Method that has the error.</param>
        /// <returns>An appropriate exception for throwing.</returns>
        private static Exception CreateUnhandledSwitchException(
    int number,
    [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0,
    [System.Runtime.CompilerServices.CallerMemberName] string caller = null)
        {
            // Builds text such as "Unhandled: 7 at line N in ToString": number is the selector
            // value no case handled, and the caller-info attributes fill lineNumber and caller
            // with the calling site and member name whenever the caller leaves them out, which
            // every call in this class does.
            var message = string.Format("Unhandled: {0} at line {1} in {2}", number, lineNumber, caller);

            // Returned rather than thrown, so each default branch reads throw
            // CreateUnhandledSwitchException(...); the throw at the call site records the stack
            // trace there and lets the default case end without a break statement.
            return new InvalidOperationException(message);
        }

        /// <summary>
        /// Convert the procedure data to a string
        /// </summary>
        /// <returns>
        /// Returns string representation of the procedure data
        /// </returns>
        public override string ToString()
        {
            // One builder is shared by every section method called below; each appends to its end
            // and none clears it, so the order of the calls in each case is the order of lines in
            // the result.
            StringBuilder sb = new StringBuilder();
            // RampType is cast to OrthogonalOscRampType; five ramp types are handled, and they
            // differ only in which ramp-specific environment section and which parameters builder
            // run between the common first and last sections.
            switch ((OrthogonalOscRampType)RampType)
            {
                // Temperature ramp: the ramp-specific environment lines come from the rate-or-time
                // builder, and the parameters section starts with a sampling-rate line because
                // Temperature is the ramp type passed in.
                case OrthogonalOscRampType.Temperature:
                    this.BuildStringForEnvironmentalSection(sb);
                    this.BuildStringForTempRampEnvironmentalSection(sb);
                    this.BuildStringForParametersSection(sb, OrthogonalOscRampType.Temperature);
                    this.BuildStringForDataAcquisitionSection(sb, OrthogonalOscRampType.Temperature);
                    this.BuildStringForStepTerminationSection(sb);
                    break;
                // Time ramp: a single duration line follows the common environment lines; like
                // Temperature, its parameters section includes the sampling-rate line.
                case OrthogonalOscRampType.Time:
                    this.BuildStringForEnvironmentalSection(sb);
                    this.BuildStringForTimeEnvironmentalSection(sb);
                    this.BuildStringForParametersSection(sb, OrthogonalOscRampType.Time);
                    this.BuildStringForDataAcquisitionSection(sb, OrthogonalOscRampType.Time);
                    this.BuildStringForStepTerminationSection(sb);
                    break;
                // Temperature sweep: end temperature and temperature step follow the common
                // environment lines; its parameters section has no sampling-rate line because only
                // Temperature and Time get one.
                case OrthogonalOscRampType.TemperatureSweep:
                    this.BuildStringForEnvironmentalSection(sb);
                    this.BuildStringForTempSweepEnvironmentalSection(sb);
                    this.BuildStringForParametersSection(sb, OrthogonalOscRampType.TemperatureSweep);
                    this.BuildStringForDataAcquisitionSection(sb, OrthogonalOscRampType.TemperatureSweep);
                    this.BuildStringForStepTerminationSection(sb);
                    break;
                // Frequency: no ramp-specific environment lines at all, and it is the only ramp
                // type for which the data acquisition section can add an image time line.
                case OrthogonalOscRampType.Frequency:
                    this.BuildStringForEnvironmentalSection(sb);
                    this.BuildStringForParametersSection(sb, OrthogonalOscRampType.Frequency);
                    this.BuildStringForDataAcquisitionSection(sb, OrthogonalOscRampType.Frequency);
                    this.BuildStringForStepTerminationSection(sb);
                    break;
                // Strain is the only ramp type that uses BuildStringForStrnSwpParametersSection
                // instead of BuildStringForParametersSection, so its parameters start with a
                // single frequency value and continue with amplitude settings.
                case OrthogonalOscRampType.Strain:
                    this.BuildStringForEnvironmentalSection(sb);
                    this.BuildStringForStrnSwpParametersSection(sb);
                    this.BuildStringForDataAcquisitionSection(sb, OrthogonalOscRampType.Strain);
                    this.BuildStringForStepTerminationSection(sb);
                    break;
                default:
                    // An unknown RampType throws before anything is returned, so the empty builder
                    // is dropped; the thumbnail builder throws the same way for the same values.
                    throw CreateUnhandledSwitchException((int)this.RampType);
            }

            // Each section ends its lines with Environment.NewLine, so the returned text normally
            // ends with a line break.
            return sb.ToString();
        }
        
        #region Main Sections' Build Strings

        /// <summary>
        /// Build the procedure data string for the Environmental section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForEnvironmentalSection(StringBuilder sb)
        {
            // Two lines, each pairing a numeric property with a flag: the PropVariable text and
            // PropValueUnits of the numeric property, two tabs, then the PropVariable text of the
            // flag and its bool printed as True or False. Written for every ramp type, always as
            // the first lines of the summary.
            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                    this.PropVariable("ProcedureTemperature").ToString(),
                    this.PropValueUnits("ProcedureTemperature"),
                    this.PropVariable("ProcedureInheritTemperature").ToString(),
                    this.BooleanProperties["ProcedureInheritTemperature"].Value.ToString(),
                    Environment.NewLine);

            sb.AppendFormat("{0} {1} \t\t {2} {3}{4}",
                this.PropVariable("ProcedureEquilibrationTime").ToString(),
                this.PropValueUnits("ProcedureEquilibrationTime"),
                this.PropVariable("ProcedureWaitForTemperature").ToString(),
                this.BooleanProperties["ProcedureWaitForTemperature"].Value.ToString(),
                Environment.NewLine);
        }

        /// <summary>
        /// Build the procedure data string for the Environmental section specifically for temperature ramp procedure type
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForTempRampEnvironmentalSection(StringBuilder sb)
        {
            // ProcedureTemperatureRampTimeType picks whether the ramp is described by its rate or
            // by its total time; exactly one of those two lines is written, and any other value
            // throws before the end temperature lines below.
            switch ((ProcedureTemperatureRampTimeType)this.ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt)
            {
                case ProcedureTemperatureRampTimeType.Rate:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureTemperatureRampRate").ToString(),
                        this.PropValueUnits("ProcedureTemperatureRampRate"),
                        Environment.NewLine);
                    break;
                // A time-based ramp shows ProcedureTotalTime instead of a rate; both branches
                // write a single PropVariable plus PropValueUnits line.
                case ProcedureTemperatureRampTimeType.Time:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureTotalTime").ToString(),
                        this.PropValueUnits("ProcedureTotalTime"),
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException((int)this.ValidatableProperties["ProcedureTemperatureRampTimeType"].ValueAsInt);
            }

            // The end temperature, end-of-ramp equilibration and estimated time lines follow
            // whichever of the two branches ran, always in this order.
            sb.AppendFormat("{0} {1}{2}",
                this.PropVariable("ProcedureEndTemperature").ToString(),
                this.PropValueUnits("ProcedureEndTemperature"),
                Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}",
                this.PropVariable("ProcedureEquilibrationTimeAtEnd").ToString(),
                this.PropValueUnits("ProcedureEquilibrationTimeAtEnd"),
                Environment.NewLine);

            // Estimated time closes the temperature-ramp block, just before ToString moves on to
            // the parameters section.
            sb.AppendFormat("{0} {1}{2}",
                this.PropVariable("ProcedureEstimatedTime").ToString(),
                this.PropValueUnits("ProcedureEstimatedTime"),
                Environment.NewLine);
        }

        /// <summary>
        /// Build the procedure data string for the parameters section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        /// <param name="rampType">Type of ramp.</param>
        private void BuildStringForParametersSection(StringBuilder sb, OrthogonalOscRampType rampType)
        {
            // Only Temperature and Time ramps put the sampling-rate line at the top of the
            // parameters; callers passing TemperatureSweep or Frequency skip it.
            if (rampType == OrthogonalOscRampType.Temperature || rampType == OrthogonalOscRampType.Time)
            {
                this.BuildStringForSamplingRateSuperComboBox(sb);
            }

            string shearModeCategory;
            // A shear mode of 0 selects the 2D oscillation label and every other value the
            // rotation label; the strain parameters builder uses the same mapping, while
            // ThumbnailString tests for 1 instead.
            if (this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt == 0)
            {
                shearModeCategory = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_2DOscillation_22;
            }
            else
            {
                shearModeCategory = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Rotation_23;
            }

            // The mode line pairs the generic mode label resource with the shear mode text chosen
            // above.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_ConditioningEndOfTest_Mode_4,
                shearModeCategory,
                Environment.NewLine);

            // Shear mode 1 lists the oscillation amplitude, the steady flow setting and the delay
            // before oscillation; every other value, 0 included, takes the else branch with its
            // strain-mode wording.
            if (this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt == 1)
            {
                this.BuildStringForOscillationControlledVariableSuperComboBox(sb);
                this.BuildStringForFlowControlledVariableSuperComboBox(sb);
                // Only the label resource and PropValueUnits of ProcedureOSPStdyDelay are written
                // here, unlike the lines that begin with PropVariable text.
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Delaybeforeoscillation_10,
                    this.PropValueUnits("ProcedureOSPStdyDelay"),
                    Environment.NewLine);
                // An acquisition mode of 1 adds the phase offset line; the data acquisition
                // section later reads the same property but treats every non-zero value as one
                // mode.
                if (this.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Phaseoffset_8,
                        this.PropValueUnits("ProcedureOSPPhaseOffset"),
                        Environment.NewLine);
                }
            }
            else
            {
                string strainMode;
                // ProcedureOSPStrainMode 0 is described with the fixed-magnitude text and any
                // other value with the variable-magnitude text; that text becomes the value on the
                // first line written by BuildStringForOscillationControlledVariableComboBox.
                if (this.ValidatableProperties["ProcedureOSPStrainMode"].ValueAsInt == 0)
                {
                    strainMode = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Fixedmagnitude_24;
                }
                else
                {
                    strainMode = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Variablemagnitude_25;
                }
                this.BuildStringForOscillationControlledVariableComboBox(sb, strainMode);
                // The strain ratio line is written only for strain mode 0, so with any other
                // strain mode the amplitude lines are followed directly by the phase offset or the
                // frequency section.
                if (this.ValidatableProperties["ProcedureOSPStrainMode"].ValueAsInt == 0)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureOrthoStrainRatio").ToString(),
                        this.PropValueUnits("ProcedureOrthoStrainRatio"),
                        Environment.NewLine);
                }

                // Same phase-offset rule as in the rotation branch: only an acquisition mode of
                // exactly 1 adds it.
                if (this.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Phaseoffset_8,
                        this.PropValueUnits("ProcedureOSPPhaseOffset"),
                        Environment.NewLine);
                }
            }

            // Both shear modes end with the frequency ramp section, which receives the ramp type
            // so the frequency builder can choose between a single value and a start-to-end range.
            this.BuildStringForFrequencyRampTypeComboBox(sb, rampType);
        }

        /// <summary>
        /// Build the procedure data string for the parameters section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForStrnSwpParametersSection(StringBuilder sb)
        {
            // Passing Strain makes the frequency builder write a single start value whatever
            // ProcedureFrequencyRampType holds, and here the frequency comes before the mode line
            // rather than after the amplitude lines as in the other parameters builder.
            this.BuildStringForFrequencyTypeSuperComboBox(sb, OrthogonalOscRampType.Strain);

            string shearModeCategory;

            // Same mapping from shear mode to label as BuildStringForParametersSection: 0 gives
            // the 2D oscillation text, anything else the rotation text.
            if (this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt == 0)
            {
                shearModeCategory = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_2DOscillation_22;
            }
            else
            {
                shearModeCategory = RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Rotation_23;
            }

            sb.AppendFormat(
                "{0} {1}{2}",
                RheologyWpfControls.Ares_ConditioningEndOfTest_Mode_4,
                shearModeCategory,
                Environment.NewLine);

            // Shear mode 1 writes the flow setting, the oscillation delay and then an amplitude
            // ramp; there is no separate oscillation amplitude line because the amplitude ramp
            // supplies start and end values.
            if (this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt == 1)
            {
                this.BuildStringForFlowControlledVariableSuperComboBox(sb);

                // The delay line writes the label resource with the value and units of
                // ProcedureOSPStdyDelay, matching the rotation branch of the other parameters
                // builder.
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Delaybeforeoscillation_10,
                    this.PropValueUnits("ProcedureOSPStdyDelay"),
                    Environment.NewLine);

                // The amplitude ramp builder uses ComboBox2 for its logarithmic and linear cases
                // and ComboBox3 for its discrete case.
                this.BuildStringForAmplitudeRampTypeSuperComboBox(sb);
            }
            else
            {
                // Any other shear mode, 0 included, describes the amplitude through
                // ProcedureOSPAmplMode, which chooses between a strain-factor sweep and a sweep
                // with one component held fixed.
                this.BuildStringForOSPAmplModeComboBox(sb);

                // In the strain parameters builder only this branch can add the phase offset line;
                // the rotation branch above never writes it.
                if (this.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt == 1)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Phaseoffset_8,
                        this.PropValueUnits("ProcedureOSPPhaseOffset"),
                        Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Build the procedure data string for the environmental section of the procedure
        /// for use in the time ramp type
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForTimeEnvironmentalSection(StringBuilder sb)
        {
            // Writes the duration label resource with the value and units of ProcedureTotalTime,
            // the same property the Time thumbnail shows.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.AR_ARConditioningSample_Duration_5,
                this.PropValueUnits("ProcedureTotalTime"),
                Environment.NewLine);
        }

        /// <summary>
        /// Build the procedure data string for the environmental section of the procedure
        /// for use in the temperature sweep type
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForTempSweepEnvironmentalSection(StringBuilder sb)
        {
            // Temperature sweep adds its end temperature and then the step between temperatures;
            // the start temperature is already in the common environment lines.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.AR_ARFlowTemperatureRamp_Endtemperature_4,
                this.PropValueUnits("ProcedureEndTemperature"),
                Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.AR_AROscillationTemperatureSweep_Temperaturestep_1,
                this.PropValueUnits("ProcedureTemperatureSteps"),
                Environment.NewLine);
        }

        /// <summary>
        /// Build the procedure data string for the data acquisition section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        /// <param name="rampType">The procedure ramp type.</param>
        private void BuildStringForDataAcquisitionSection(StringBuilder sb, OrthogonalOscRampType rampType)
        {
            // The first data acquisition line shows ProcedureOscAcqMode through PropValueUnits;
            // its integer value, read next, then gates several of the following lines.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_ConditioningCreepPreTest_Dataacquisition_19,
                this.PropValueUnits("ProcedureOscAcqMode"),
                Environment.NewLine);

            // Read once and reused by every test below; 0 and non-zero choose between two sets of
            // lines, with no separate handling for values beyond 1.
            int oscAcqModeType = this.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt;

            // Points per cycle are listed only for a non-zero acquisition mode, while the
            // waveform, strain adjustment and harmonic lines further down appear only for mode 0,
            // so the two groups never appear together.
            if (oscAcqModeType != 0)
            {
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Pointspercycle_16,
                    this.PropValueUnits("ProcedureOscCylePts"),
                    Environment.NewLine);
            }

            // Correlation delay cycles and delay time are written for every acquisition mode.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Delaycycles_17,
                this.PropValueUnits("ProcedureCorrelationDelayCycles"),
                Environment.NewLine);

            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Delaytime_18,
                this.PropValueUnits("ProcedureCorrelationDelayTime"),
                Environment.NewLine);

            // Sampling cycles are written only while frequency-based correlation is off, and the
            // flag's own line follows either way, so turning the flag on drops exactly one line.
            bool frequencyBasedCorrelation = this.BooleanProperties["ProcedureFrequencyCorrelation"].Value;
            if (!frequencyBasedCorrelation)
            {
                sb.AppendFormat("{0} {1}{2}",
                    this.PropVariable("ProcedureSamplingCycles").ToString(),
                    this.PropValueUnits("ProcedureSamplingCycles"),
                    Environment.NewLine);
            }

            // The flag is printed through bool.ToString, so it reads True or False regardless of
            // culture.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Frequencybasedcorrelation_28,
                frequencyBasedCorrelation.ToString(),
                Environment.NewLine);

            // The save-waveform flag appears only for acquisition mode 0.
            if (oscAcqModeType == 0)
            {
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Savewaveformpointdisplay_29,
                    this.BooleanProperties["ProcedureSaveWaveform"].Value.ToString(),
                    Environment.NewLine);
            }

            // The save-image flag is always written; the image time that depends on it is
            // restricted further below.
            sb.AppendFormat("{0} {1}{2}",
                RheologyWpfControls.Ares_ConditioningCreepPreTest_Saveimage_18,
                this.BooleanProperties["ProcedureSaveImage"].Value.ToString(),
                Environment.NewLine);

            // The image time line needs both the Frequency ramp type and the save-image flag;
            // every other ramp type shows only the flag.
            if (rampType == OrthogonalOscRampType.Frequency)
            {
                if (this.BooleanProperties["ProcedureSaveImage"].Value)
                {
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureImageTime").ToString(),
                        this.PropValueUnits("ProcedureImageTime"),
                        Environment.NewLine);
                }
            }

            // The flag is read even when the mode is non-zero, but only mode 0 prints it, and
            // tolerance and maximum attempts need the flag true as well. For example mode 0 with
            // the flag false gives one line, mode 0 with it true gives three, and mode 1 gives
            // none.
            bool adjStrainCmd = this.BooleanProperties["ProcedureAdjStrainCmd"].Value;
            if (oscAcqModeType == 0)
            {
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_IterativeStrainAdjustment_30,
                    adjStrainCmd.ToString(),
                    Environment.NewLine);
            }

            if (adjStrainCmd && oscAcqModeType == 0)
            {
                // Tolerance and maximum attempts are written as label resource plus
                // value-with-units lines, tolerance first.
                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Straintolerance_19,
                    this.PropValueUnits("ProcedureAdjStrainTol"),
                    Environment.NewLine);

                sb.AppendFormat("{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Maximumattempts_20,
                    this.PropValueUnits("ProcedureAdjStrainMaxCnt"),
                    Environment.NewLine);
            }

            // Harmonics are written last in this section and make their own acquisition-mode test.
            this.BuildStringForDataAcquisitionHarmonics(sb);
        }

        /// <summary>
        /// Build the procedure data string for the data acquisition harmonics section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForDataAcquisitionHarmonics(StringBuilder sb)
        {
            // Reads the acquisition mode again instead of taking it from the caller; for any
            // non-zero mode nothing is appended.
            int oscAcqModeType = this.ValidatableProperties["ProcedureOscAcqMode"].ValueAsInt;
            if (oscAcqModeType == 0)
            {
                // The use-harmonics flag line is written for mode 0 whether the flag is on or off.
                bool showHarmonics = this.BooleanProperties["ProcedureShowHarmonics"].Value;
                sb.AppendFormat(
                    "{0} {1}{2}",
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Useadditionalharmonics_31,
                    showHarmonics.ToString(),
                    Environment.NewLine);

                // Labels for harmonics 2 through 9 in order, so index 0 holds the second harmonic;
                // the array must keep eight entries to match the loop bounds below.
                string[] harmonics = new string[] 
                {
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_2ndHarmonic_32,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_3rdHarmonic_33,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_4thHarmonic_34,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_5thHarmonic_35,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_6thHarmonic_36,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_7thHarmonic_37,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_8thHarmonic_38,
                    RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_9thHarmonic_39,
                };
                // With the flag off, the individual harmonic flags are not listed even if some of
                // them are set.
                if (showHarmonics)
                {
                    // Runs for harmonic 2 to 9, eight passes; harmonic 5, for example, reads
                    // ProcedureHarmonic5 and labels it with harmonics[3].
                    for (int harmonic = 2; harmonic < 10; harmonic++)
                    {
                        // Each harmonic's flag is looked up by a built key, so BooleanProperties
                        // needs entries ProcedureHarmonic2 through ProcedureHarmonic9.
                        var propId = "ProcedureHarmonic" + harmonic;
                        sb.AppendFormat(
                            "{0} {1}{2}",
                            harmonics[harmonic - 2],
                            this.BooleanProperties[propId].Value.ToString(),
                            Environment.NewLine);
                    }
                }
            }
        }

        /// <summary>
        /// Build the procedure data string for the step termination section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForStepTerminationSection(StringBuilder sb)
        {
            // The step termination section has three parts, limit checking, equilibrium and step
            // repeat; each writes its flag line first and adds detail lines only when that flag is
            // true.
            bool limitCheckingEnabled = this.BooleanProperties["ProcedureTerminationComparisonEnabled"].Value;

            // Each flag in this section is printed as True or False after its label resource.
            sb.AppendFormat(
                "{0} {1}{2}",
                RheologyWpfControls.LimitChecking,
                limitCheckingEnabled.ToString(),
                Environment.NewLine);

            if (limitCheckingEnabled)
            {
                // One line of three space-separated parts: the selected termination variable, then
                // the comparison type and the comparison value, both through PropValue rather than
                // PropValueUnits.
                sb.AppendFormat(
                    "{0} {1} {2}{3}",
                    this.TerminationVariables.SelectedScalar.ToString(),
                    this.PropValue("ProcedureTerminationComparisonType"),
                    this.PropValue("ProcedureTerminationComparisonValue"),
                    Environment.NewLine);
            }

            bool equilibriumEnabled = this.BooleanProperties["ProcedureTerminationEquilibriumEnabled"].Value;

            sb.AppendFormat(
                "{0} {1}{2}",
                RheologyWpfControls.Equilibrium,
                equilibriumEnabled.ToString(),
                Environment.NewLine);

            if (equilibriumEnabled)
            {
                // The selected equilibrium variable stands alone on its line, followed by the
                // tolerance and consecutive-within lines.
                sb.AppendFormat(
                    "{0}{1}",
                    this.EquilibriumVariables.SelectedScalar.ToString(),
                    Environment.NewLine);
                // Tolerance and consecutive-within each use the PropVariable and PropValueUnits
                // pair rather than a label resource.
                sb.AppendFormat(
                    "{0} {1}{2}",
                    this.PropVariable("ProcedureTerminationEquilibriumTolerance").ToString(),
                    this.PropValueUnits("ProcedureTerminationEquilibriumTolerance"),
                    Environment.NewLine);

                sb.AppendFormat(
                    "{0} {1}{2}",
                    this.PropVariable("ProcedureTerminationEquilibriumConsecutiveWithin").ToString(),
                    this.PropValueUnits("ProcedureTerminationEquilibriumConsecutiveWithin"),
                    Environment.NewLine);
            }

            // Step repeat follows the same flag-then-details pattern as the two parts above.
            bool stepRepeatOn = this.BooleanProperties["ProcedureStepRepeatOn"].Value;

            sb.AppendFormat(
                "{0} {1}{2}",
                RheologyWpfControls.StepTermination_StepRepeat_1,
                stepRepeatOn.ToString(),
                Environment.NewLine);

            if (stepRepeatOn)
            {
                sb.AppendFormat(
                    "{0} {1}{2}",
                    this.PropVariable("ProcedureStepRepeatCnt").ToString(),
                    this.PropValueUnits("ProcedureStepRepeatCnt"),
                    Environment.NewLine);

                // The repeat operation text is compared with "None" by exact, case-sensitive
                // string equality; "None" gives a line with just the label and that text, and any
                // other text also adds the selected RepeatVariables scalar and
                // TartProcRepeatOpValue.
                if (this.PropValue("TartProcRepeatOpType") == "None")
                {
                    sb.AppendFormat(
                        "{0} {1}{2}",
                        RheologyWpfControls.StepTerminationRepeat_Adjuststep_3,
                        this.PropValue("TartProcRepeatOpType"),
                        Environment.NewLine);
                }
                else
                {
                    // For an operation other than "None" the line reads label, operation, repeat
                    // variable and operation value, separated by single spaces.
                    sb.AppendFormat(
                        "{0} {1} {2} {3}{4}",
                        RheologyWpfControls.StepTerminationRepeat_Adjuststep_3,
                        this.PropValue("TartProcRepeatOpType"),
                        this.RepeatVariables.SelectedScalar.ToString(),
                        this.PropValue("TartProcRepeatOpValue"),
                        Environment.NewLine);
                }
            }
        }
        #endregion

        #region SuperComboBox String

        /// <summary>
        /// Build the procedure data string for the sampling rate section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForSamplingRateSuperComboBox(StringBuilder sb)
        {
            // The sampling-rate selector has three handled values: seconds per sample and sample
            // points each write a variable line with value and units, while
            // maximize-number-of-points writes only its label.
            switch ((OrthogonalProcedureSamplingRateType)this.ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt)
            {
                case OrthogonalProcedureSamplingRateType.SecondsPerSample:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureSecondsPerSample").ToString(),
                        this.PropValueUnits("ProcedureSecondsPerSample"),
                        Environment.NewLine);
                    break;
                case OrthogonalProcedureSamplingRateType.SamplePoints:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureSamplePoints").ToString(),
                        this.PropValueUnits("ProcedureSamplePoints"),
                        Environment.NewLine);
                    break;
                // Maximize-number-of-points has no value, so only its label and the line break are
                // appended.
                case OrthogonalProcedureSamplingRateType.MaximizeNumberofPoints:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_AROscillationTemperatureRamp_Maximizenumberofpoints_1,
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOscillationControlledVariableSuperComboBox(StringBuilder sb)
        {
            // Chooses which amplitude property describes the oscillation in rotation mode, by
            // ProcedureOscillationControlledVariable: linear strain, strain percentage or
            // displacement; every oscillation-variable builder in this class switches on the same
            // selector, so all of them throw for the same unhandled values.
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureOrthoStrain").ToString(),
                        this.PropValueUnits("ProcedureOrthoStrain"),
                        Environment.NewLine);
                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureOrthoStrainPercent").ToString(),
                        this.PropValueUnits("ProcedureOrthoStrainPercent"),
                        Environment.NewLine);
                    break;
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureOrthoDisplacement").ToString(),
                        this.PropValueUnits("ProcedureOrthoDisplacement"),
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        /// <summary>
        /// Build the procedure data string for the flow controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForFlowControlledVariableSuperComboBox(StringBuilder sb)
        {
            // The flow selector is compared as a raw integer: 0 writes the shear-rate label with
            // ProcedureStdyOscRate, 1 writes the angular velocity variable line, and anything else
            // throws.
            int flowVariable = this.ValidatableProperties["ProcedureFlowControlledVariable"].ValueAsInt;
            switch (flowVariable)
            {
                case 0:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_ConditioningPrecondition_Shearrate_5,
                        this.PropValueUnits("ProcedureStdyOscRate"),
                        Environment.NewLine);
                    break;
                case 1:
                    sb.AppendFormat("{0} {1}{2}",
                        this.PropVariable("ProcedureAngularVelocity").ToString(),
                        this.PropValueUnits("ProcedureAngularVelocity"),
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(flowVariable);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        /// <param name="strainMode">Text describing the strain mode.</param>
        private void BuildStringForOscillationControlledVariableComboBox(StringBuilder sb, string strainMode)
        {
            // Writes the amplitude for the non-rotation shear modes: a first line of the variable
            // label with the strain-mode text from the caller, then either two components or one
            // magnitude depending on ProcedureOSPStrainMode.
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_ConditioningCreepPreTest_Strain_6,
                        strainMode,
                        Environment.NewLine);
                    // Strain mode 1 lists shear and normal values separately
                    // (ProcedureOscStrainZero and ProcedureOrthoStrain); every other value, 0
                    // included, lists the single resultant strain. The percentage and displacement
                    // cases below repeat this split with their own properties.
                    if (this.ValidatableProperties["ProcedureOSPStrainMode"].ValueAsInt == 1)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1,
                            this.PropValueUnits("ProcedureOscStrainZero"),
                            Environment.NewLine);
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2,
                            this.PropValueUnits("ProcedureOrthoStrain"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_3,
                            this.PropValueUnits("ProcedureResultantStrain"),
                            Environment.NewLine);
                    }

                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strain_40,
                        strainMode,
                        Environment.NewLine);
                    if (this.ValidatableProperties["ProcedureOSPStrainMode"].ValueAsInt == 1)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5,
                            this.PropValueUnits("ProcedureOscStrainZeroPercent"),
                            Environment.NewLine);
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_NormalStrain_6,
                            this.PropValueUnits("ProcedureOrthoStrainPercent"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_7,
                            this.PropValueUnits("ProcedureResultantStrainPercent"),
                            Environment.NewLine);
                    }

                    break;
                // Displacement uses the shear and normal displacement labels, with
                // ProcedureDisplacementZero as the shear component and ProcedureOrthoDisplacement
                // as the normal one.
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OscillationFrequency_Displacement_1,
                        strainMode,
                        Environment.NewLine);
                    if (this.ValidatableProperties["ProcedureOSPStrainMode"].ValueAsInt == 1)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.ShearDisplacement,
                            this.PropValueUnits("ProcedureDisplacementZero"),
                            Environment.NewLine);
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.NormalDisplacement,
                            this.PropValueUnits("ProcedureOrthoDisplacement"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.DisplacementMagnitude,
                            this.PropValueUnits("ProcedureResultantDisplacement"),
                            Environment.NewLine);
                    }

                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        /// <summary>
        /// Build the procedure data string for the frequency ramp type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        /// <param name="rampType">The procedure ramp type.</param>
        private void BuildStringForFrequencyRampTypeComboBox(StringBuilder sb, OrthogonalOscRampType rampType)
        {
            // Picks the frequency layout from ProcedureFrequencyRampType: single point and
            // logarithmic share BuildStringForFrequencyTypeSuperComboBox, linear uses the
            // start-to-end builder with its step line, and discrete lists the frequency values;
            // each case first writes its sweep-kind label.
            switch ((ProcedureFrequencyRampType)this.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt)
            {
                // Single point writes only its label here; the frequency value itself comes from
                // the shared builder called next.
                case ProcedureFrequencyRampType.SinglePoint:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_AROscillationTemperatureRamp_Singlepoint_3,
                        Environment.NewLine);

                    this.BuildStringForFrequencyTypeSuperComboBox(sb, rampType);

                    break;
                case ProcedureFrequencyRampType.Logarithmic:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Logarithmicsweep_9,
                        Environment.NewLine);

                    this.BuildStringForFrequencyTypeSuperComboBox(sb, rampType);

                    // Only the logarithmic layout adds points per decade, after the frequency
                    // lines.
                    sb.AppendFormat("{0} {1}{2}",
                         RheologyWpfControls.AR_ARFlowRamp_Pointsperdecade_6,
                         this.PropValueUnits("ProcedureFrequencyPointsPerDecade"),
                         Environment.NewLine);

                    break;
                case ProcedureFrequencyRampType.Linear:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Linearsweep_10,
                        Environment.NewLine);

                    this.BuildStringForFrequencyTypeSuperComboBox2(sb);

                    break;
                case ProcedureFrequencyRampType.Discrete:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Discretesweep_11,
                        Environment.NewLine);

                    this.BuildStringForFrequencyTypeSuperComboBox3(sb);

                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the frequency type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        /// <param name="rampType">The procedure ramp type.</param>
        private void BuildStringForFrequencyTypeSuperComboBox(StringBuilder sb, OrthogonalOscRampType rampType)
        {
            // Reads both the frequency unit selector and the ramp type; the ramp type is used only
            // when the caller is not the Strain ramp.
            var freqCat = this.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            var frequencyRampType = this.ValidatableProperties["ProcedureFrequencyRampType"].ValueAsInt;
            switch ((ProcedureFrequencyType)freqCat)
            {
                case ProcedureFrequencyType.OscillatoryFrequency:       // Oscillatory Frequency
                    // For the Strain ramp only the start frequency is written, which is how the
                    // strain parameters builder gets a single value regardless of the ramp type
                    // setting.
                    if (rampType == OrthogonalOscRampType.Strain)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.AR_AROscillationAmplitude_Frequency_1,
                            this.PropValueUnits("ProcedureOspFreq"),
                            Environment.NewLine);
                    }
                    else
                    {
                        // A raw ProcedureFrequencyRampType of 1 writes start and end frequencies
                        // through the ToStringFormat_to_2 resource format, which receives label,
                        // start, end and line break; every other value writes just the start
                        // frequency.
                        if (frequencyRampType == 1)
                        {
                            // Start and end are passed as separate PropValueUnits results, so the
                            // resource format alone decides how the range is worded.
                            sb.AppendFormat(Resources.ToStringFormat_to_2,
                                                RheologyWpfControls.AR_AROscillationAmplitude_Frequency_1,
                                                this.PropValueUnits("ProcedureOspFreq"), this.PropValueUnits("ProcedureEndOspFreq"), Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                RheologyWpfControls.AR_AROscillationAmplitude_Frequency_1,
                                this.PropValueUnits("ProcedureOspFreq"),
                                Environment.NewLine);
                        }
                    }

                    break;
                // Same rules as the oscillatory frequency case, using the angular frequency
                // properties and label.
                case ProcedureFrequencyType.AngularOscillatoryFrequency:       // Angular Oscillatory Frequency
                    if (rampType == OrthogonalOscRampType.Strain)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.AR_AROscillationAmplitude_Angularfrequency_2,
                            this.PropValueUnits("ProcedureAngularOspFreq"),
                            Environment.NewLine);
                    }
                    else
                    {
                        if (frequencyRampType == 1)
                        {
                            sb.AppendFormat(Resources.ToStringFormat_to_2,
                                                RheologyWpfControls.AR_AROscillationAmplitude_Angularfrequency_2,
                                                this.PropValueUnits("ProcedureAngularOspFreq"), this.PropValueUnits("ProcedureEndAngularOspFreq"), Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                RheologyWpfControls.AR_AROscillationAmplitude_Angularfrequency_2,
                                this.PropValueUnits("ProcedureAngularOspFreq"),
                                Environment.NewLine);
                        }
                    }

                    break;
                default:
                    throw CreateUnhandledSwitchException(freqCat);
            }
        }

        /// <summary>
        /// Build the procedure data string for the frequency type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForFrequencyTypeSuperComboBox2(StringBuilder sb)
        {
            // Linear frequency layout: always a start-to-end range, then either the increment
            // (point type 0) or the number of points (any other point type).
            int pointType = this.ValidatableProperties["ProcedureFrequencyLinearPointCountType"].ValueAsInt;
            int freqCat = this.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;
            switch ((ProcedureFrequencyType)freqCat)
            {
                case ProcedureFrequencyType.OscillatoryFrequency: // Oscillatory Frequency
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.AR_AROscillationAmplitude_Frequency_1,
                        this.PropValueUnits("ProcedureOspFreq"),
                        this.PropValueUnits("ProcedureEndOspFreq"),
                        Environment.NewLine);

                    // Point type 0 selects the increment; point type 1, for example, writes
                    // ProcedureFrequencyNumberOfPoints instead.
                    if (pointType == 0)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_FlowSweep_Increment_2,
                            this.PropValueUnits("ProcedureOspFreqIncrement"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.AR_ARFlowPeakHold_Numberofpoints_5,
                            this.PropValueUnits("ProcedureFrequencyNumberOfPoints"),
                            Environment.NewLine);
                    }

                    break;
                // The angular case uses a different increment label resource but the same
                // number-of-points property as the oscillatory case.
                case ProcedureFrequencyType.AngularOscillatoryFrequency: // Angular Oscillatory Frequency
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.AR_AROscillationAmplitude_Angularfrequency_2,
                        this.PropValueUnits("ProcedureAngularOspFreq"),
                        this.PropValueUnits("ProcedureEndAngularOspFreq"),
                        Environment.NewLine);

                    if (pointType == 0)
                    {
                        sb.AppendFormat(
                            "{0} {1}{2}",
                            RheologyWpfControls.AR_ARFlowSweep_Increment_1,
                            this.PropValueUnits("ProcedureAngularOspFreqIncrement"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat(
                            "{0} {1}{2}",
                            RheologyWpfControls.AR_ARFlowPeakHold_Numberofpoints_5,
                            this.PropValueUnits("ProcedureFrequencyNumberOfPoints"),
                            Environment.NewLine);
                    }

                    break;
                default:
                    throw CreateUnhandledSwitchException(freqCat);
            }
        }

        /// <summary>
        /// Build the procedure data string for the frequency type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForFrequencyTypeSuperComboBox3(StringBuilder sb)
        {
            // Discrete frequencies are written as list text on one line, followed by units from
            // PropUnits.
            string freqString;
            int commaPos;
            int freqCat = this.ValidatableProperties["ProcedureFrequencyType"].ValueAsInt;

            switch ((ProcedureFrequencyType)freqCat)
            {
                case ProcedureFrequencyType.OscillatoryFrequency: // Oscillatory Frequency

                    freqString = this.ListScalars["ProcedureDiscreteOspFreqs"].ToString();
                    // The list's ToString text is cut after its first comma: for text "a,b,c" the
                    // line shows "b,c"; with no comma IndexOf returns -1 and Substring(0) keeps
                    // the whole text, and an empty text stays empty.
                    commaPos = freqString.IndexOf(",");
                    sb.AppendFormat("{0} {1} {2}{3}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Frequency_11,
                        freqString.Substring(commaPos + 1),
                        this.PropUnits("ProcedureDiscreteOspFreqs"),
                        Environment.NewLine);
                    break;
                case ProcedureFrequencyType.AngularOscillatoryFrequency: // Angular Oscillatory Frequency
                    // Same first-comma cut for the angular frequency list.
                    freqString = this.ListScalars["ProcedureDiscreteAngularOspFreqs"].ToString();
                    commaPos = freqString.IndexOf(",");
                    sb.AppendFormat("{0} {1} {2}{3}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Angularfrequency_12,
                        freqString.Substring(commaPos + 1),
                        this.PropUnits("ProcedureDiscreteAngularOspFreqs"),
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(freqCat);
            }
        }

        /// <summary>
        /// Build the procedure data string for the amplitude ramp type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForAmplitudeRampTypeSuperComboBox(StringBuilder sb)
        {
            // Amplitude ramp used by the strain ramp in rotation mode; it writes the sweep kind,
            // and for logarithmic and linear also a line holding
            // ProcedureOscillationControlledVariable through PropValueUnits before the
            // start-to-end range.
            switch ((ProcedureAmplitudeRampType)this.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt)
            {
                case ProcedureAmplitudeRampType.Logarithmic:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Logarithmicsweep_9,
                        Environment.NewLine);
                    // This line holds only ProcedureOscillationControlledVariable through
                    // PropValueUnits, with no label in front.
                    sb.AppendFormat("{0}{1}",
                        this.PropValueUnits("ProcedureOscillationControlledVariable"),
                        Environment.NewLine);

                    this.BuildStringForOscillationControlledVariableComboBox2(sb);

                    // Points per decade appear only for the logarithmic amplitude ramp, after the
                    // range, and use ProcedurePointsPerDecade rather than the frequency ramp's
                    // ProcedureFrequencyPointsPerDecade.
                    sb.AppendFormat("{0} {1}{2}",
                       this.PropVariable("ProcedurePointsPerDecade").ToString(),
                       this.PropValueUnits("ProcedurePointsPerDecade"),
                       Environment.NewLine);
                    break;
                case ProcedureAmplitudeRampType.Linear:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Linearsweep_10,
                        Environment.NewLine);
                    sb.AppendFormat("{0}{1}",
                        this.PropValueUnits("ProcedureOscillationControlledVariable"),
                        Environment.NewLine);

                    // Linear has no points-per-decade line; ComboBox2 adds the point-count line
                    // instead when the raw ramp type is 1.
                    this.BuildStringForOscillationControlledVariableComboBox2(sb);

                    break;
                case ProcedureAmplitudeRampType.Discrete:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Discretesweep_11,
                        Environment.NewLine);

                    // Discrete uses ComboBox3, which lists normal values rather than a range.
                    this.BuildStringForOscillationControlledVariableComboBox3(sb);
                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOscillationControlledVariableComboBox2(StringBuilder sb)
        {
            // Writes the normal component as a start-to-end range for the selected oscillation
            // variable; ProcedureAmplitudeRampType is read as a raw integer and only 1 adds the
            // point-count line from BuildStringForLinearPointCountTypeSuperComboBox.
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            int rampType = this.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt;

            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    // The linear strain range runs from ProcedureOrthoStrain to
                    // ProcedureEndOrthoStrain; the percentage and displacement cases use their own
                    // start and end pairs.
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2,
                        this.PropValueUnits("ProcedureOrthoStrain"),
                        this.PropValueUnits("ProcedureEndOrthoStrain"),
                        Environment.NewLine);
                    if (rampType == 1)
                    {
                        this.BuildStringForLinearPointCountTypeSuperComboBox(sb);
                    }

                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_NormalStrain_6,
                        this.PropValueUnits("ProcedureOrthoStrainPercent"),                       
                        this.PropValueUnits("ProcedureEndOrthoStrainPercent"),
                        Environment.NewLine);

                    if (rampType == 1)
                    {
                        this.BuildStringForLinearPointCountTypeSuperComboBox(sb);
                    }

                    break;
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.NormalDisplacement,
                        this.PropValueUnits("ProcedureOrthoDisplacement"),
                        this.PropValueUnits("ProcedureEndOrthoDisplacement"),
                        Environment.NewLine);

                    if (rampType == 1)
                    {
                        this.BuildStringForLinearPointCountTypeSuperComboBox(sb);
                    }

                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOscillationControlledVariableComboBox3(StringBuilder sb)
        {
            string oscVar;
            int commaPos;
            // Discrete amplitude lists: a header line with the variable label, then a line with
            // the normal values label, the list text after its first comma and the list units. In
            // the displacement case the displacement label serves as both header and values label.
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_ConditioningCreepPreTest_Strain_6,
                        Environment.NewLine);

                    // Same first-comma cut as the discrete frequency lists: "a,b,c" becomes "b,c".
                    oscVar = this.ListScalars["ProcedureDiscreteOrthoStrains"].ToString();
                    commaPos = oscVar.IndexOf(",");
                    sb.AppendFormat(
                        "{0} {1} {2}{3}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3,
                        oscVar.Substring(commaPos + 1),
                        this.PropUnits("ProcedureDiscreteOrthoStrains"),
                        Environment.NewLine);

                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strain_40,
                        Environment.NewLine);

                    oscVar = this.ListScalars["ProcedureDiscreteOrthoStrainPercents"].ToString();
                    commaPos = oscVar.IndexOf(",");
                    sb.AppendFormat(
                        "{0} {1} {2}{3}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3,
                        oscVar.Substring(commaPos + 1),
                        this.PropUnits("ProcedureDiscreteOrthoStrainPercents"),
                        Environment.NewLine);

                    break;
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_OscillationFrequency_Displacement_1,
                        Environment.NewLine);

                    oscVar = this.ListScalars["ProcedureDiscreteOrthoDisplacements"].ToString();
                    commaPos = oscVar.IndexOf(",");
                    sb.AppendFormat(
                        "{0} {1} {2}{3}",
                        RheologyWpfControls.Ares_OscillationFrequency_Displacement_1,
                        oscVar.Substring(commaPos + 1),
                        this.PropUnits("ProcedureDiscreteOrthoDisplacements"),
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        /// <summary>
        /// Discrete amplitude lists for the non-rotation shear modes, reached from
        /// BuildStringForAmplitudeRampTypeSuperComboBox3; ProcedureOSPAmplMode 1 writes the normal
        /// value and a list of shear values, any other value writes the shear value and a list of
        /// normal values.
        /// </summary>
        private void BuildStringForOscillationControlledVariableComboBox5(StringBuilder sb)
        {
            string oscVar;
            int commaPos;
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            int oscAmplMode = this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt;
            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_ConditioningCreepPreTest_Strain_6,
                        Environment.NewLine);
                    // Amplitude mode 1: fixed normal strain plus the
                    // ProcedureDiscreteOscillatoryStrains list, cut after its first comma.
                    if (oscAmplMode == 1)
                    {
                        sb.AppendFormat(
                                        "{0} {1}{2}",
                                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2,
                                        this.PropValueUnits("ProcedureOrthoStrain"),
                                        Environment.NewLine);

                        oscVar = this.ListScalars["ProcedureDiscreteOscillatoryStrains"].ToString();
                        commaPos = oscVar.IndexOf(",");
                        sb.AppendFormat(
                            "{0} {1} {2}{3}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Shearstrainvalues_2,
                            oscVar.Substring(commaPos + 1),
                            this.PropUnits("ProcedureDiscreteOscillatoryStrains"),
                            Environment.NewLine);
                    }
                    else
                    {
                        // Any other amplitude mode: fixed shear strain plus the
                        // ProcedureDiscreteOrthoStrains list, cut after its first comma.
                        sb.AppendFormat(
                            "{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1,
                            this.PropValueUnits("ProcedureOscStrainZero"),
                            Environment.NewLine);

                        oscVar = this.ListScalars["ProcedureDiscreteOrthoStrains"].ToString();
                        commaPos = oscVar.IndexOf(",");
                        sb.AppendFormat(
                            "{0} {1} {2}{3}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3,
                            oscVar.Substring(commaPos + 1),
                            this.PropUnits("ProcedureDiscreteOrthoStrains"),
                            Environment.NewLine);
                    }

                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strain_40,
                        Environment.NewLine);
                    // The percentage case mirrors the strain case with the percent properties and
                    // labels.
                    if (oscAmplMode == 1)
                    {
                        sb.AppendFormat(
                                        "{0} {1}{2}",
                                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_NormalStrain_6,
                                        this.PropValueUnits("ProcedureOrthoStrainPercent"),
                                        Environment.NewLine);

                        oscVar = this.ListScalars["ProcedureDiscreteOscillatoryStrainPercents"].ToString();
                        commaPos = oscVar.IndexOf(",");
                        sb.AppendFormat(
                            "{0} {1} {2}{3}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Shearstrainvalues_2,
                            oscVar.Substring(commaPos + 1),
                            this.PropUnits("ProcedureDiscreteOscillatoryStrainPercents"),
                            Environment.NewLine);
                    }
                    else
                    {
                        sb.AppendFormat(
                            "{0} {1}{2}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5,
                            this.PropValueUnits("ProcedureOscStrainZeroPercent"),
                            Environment.NewLine);

                        oscVar = this.ListScalars["ProcedureDiscreteOrthoStrainPercents"].ToString();
                        commaPos = oscVar.IndexOf(",");
                        sb.AppendFormat(
                            "{0} {1} {2}{3}",
                            RheologyWpfControls.Ares_OrthogonalOscOSPStrnSwp_Normalstrainvalues_3,
                            oscVar.Substring(commaPos + 1),
                            this.PropUnits("ProcedureDiscreteOrthoStrainPercents"),
                            Environment.NewLine);
                    }

                    break;
                // For displacement only the header line is written, with no fixed value or list.
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_OscillationFrequency_Displacement_1,
                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        /// <summary>
        /// Build the procedure data string for the linear point count type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForLinearPointCountTypeSuperComboBox(StringBuilder sb)
        {
            // Reads the point-count selector and the three selectors that decide which increment
            // property applies; called from the rotation amplitude range, the strain-factor sweep
            // and the linear fixed-mode amplitude ramp.
            int pointCountType = this.ValidatableProperties["ProcedureLinearPointCountType"].ValueAsInt;
            int ampComboId = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            int oscAmplMode = this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt;
            int shearMode = this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt;

            switch ((ProcedurePointCountType)pointCountType)
            {
                case ProcedurePointCountType.Increment:
                    // Shear mode 0 with amplitude mode 0 steps the strain ratio: those two zeros
                    // write the increment label with ProcedureOrthoStrainRatioIncr.
                    if (shearMode == 0 && oscAmplMode == 0)
                    {
                        sb.AppendFormat("{0} {1}{2}",
                            RheologyWpfControls.Ares_FlowSweep_Increment_2,
                            this.PropValueUnits("ProcedureOrthoStrainRatioIncr"),
                            Environment.NewLine);
                    }
                    else if (shearMode == 0 && oscAmplMode == 1)
                    {
                        // Shear mode 0 with amplitude mode 1 takes the increment from the
                        // oscillatory properties through
                        // BuildStringForOscillationControlledVariableSuperComboBox2.
                        this.BuildStringForOscillationControlledVariableSuperComboBox2(sb);
                    }
                    else
                    {
                        // Every other combination, such as any shear mode other than 0, or shear
                        // mode 0 with an amplitude mode other than 0 or 1, picks by the
                        // oscillation variable as a raw integer: 0 the strain increment, 1 the
                        // strain percent increment, anything else the displacement increment
                        // without throwing.
                        if (ampComboId == 0)
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                RheologyWpfControls.Ares_FlowSweep_Increment_2,
                                this.PropValueUnits("ProcedureOrthoStrainIncrement"),
                                Environment.NewLine);
                        }
                        else if (ampComboId == 1)
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                RheologyWpfControls.Ares_FlowSweep_Increment_2,
                                this.PropValueUnits("ProcedureOrthoStrainPercentIncrement"),
                                Environment.NewLine);
                        }
                        else
                        {
                            sb.AppendFormat("{0} {1}{2}",
                                RheologyWpfControls.Ares_FlowSweep_Increment_2,
                                this.PropValueUnits("ProcedureOrthoDisplacementIncrement"),
                                Environment.NewLine);
                        }
                    }

                    break;
                // Number of points reads the same property for every mode and variable.
                case ProcedurePointCountType.NumberOfPoints:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.AR_ARFlowPeakHold_Numberofpoints_5,
                        this.PropValueUnits("ProcedureNumberOfPoints"),
                        Environment.NewLine);
                    break;
                default:
                    // An unhandled point-count selector throws even after earlier lines of the
                    // amplitude section were appended, and the whole build is abandoned.
                    throw CreateUnhandledSwitchException(pointCountType);
            }

        }

        /// <summary>
        /// Build the procedure data string for the OSP Ampl Mode section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOSPAmplModeComboBox(StringBuilder sb)
        {
            // Describes the amplitude when shear mode is not 1, through ProcedureOSPAmplMode: the
            // variable-2D mode writes two header labels, the magnitude from ComboBox4, the strain
            // factor start-to-end and the point count; the two fixed modes write their header and
            // hand over to BuildStringForAmplitudeRampTypeSuperComboBox3.
            switch ((ProcedureOSPAmplMode)this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt)
            {
                case ProcedureOSPAmplMode.Variable2DFixedStrainMagnitude:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.OspAmplSwp2DFixMagnitude,
                        Environment.NewLine);
                    // Variable-2D mode is always labelled as a linear sweep here, with no check of
                    // ProcedureAmplitudeRampType.
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.Ares_FlowSweep_Linearsweep_11,
                        Environment.NewLine);

                    this.BuildStringForOscillationControlledVariableComboBox4(sb);
                    // The strain factor range runs from ProcedureOrthoStrainRatio to
                    // ProcedureOrthoStrainRatioFinal and is written after the magnitude line from
                    // ComboBox4.
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strainfactor_4,
                        this.PropValueUnits("ProcedureOrthoStrainRatio"),
                        this.PropValueUnits("ProcedureOrthoStrainRatioFinal"),
                        Environment.NewLine);
                    // The point-count builder picks its increment property from shear mode,
                    // amplitude mode and variable together.
                    this.BuildStringForLinearPointCountTypeSuperComboBox(sb);

                    break;
                // Both fixed modes write only their header here; ComboBox4 later reads
                // ProcedureOSPAmplMode again to decide which component is fixed and which is
                // ranged.
                case ProcedureOSPAmplMode.Fixed2DFixedNormalStrain:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.OspAmplSwp2DFixNormalStrain,
                        Environment.NewLine);
                    this.BuildStringForAmplitudeRampTypeSuperComboBox3(sb);
                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedShearStrain:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.OspAmplSwp2DFixShearStrain,
                        Environment.NewLine);
                    this.BuildStringForAmplitudeRampTypeSuperComboBox3(sb);
                    break;

                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the amplitude ramp type section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForAmplitudeRampTypeSuperComboBox3(StringBuilder sb)
        {
            // Same three ramp kinds as BuildStringForAmplitudeRampTypeSuperComboBox, but for the
            // OSPAmplMode path: ranges come from ComboBox4 and discrete lists from ComboBox5, and
            // the linear case always adds the point-count line.
            switch ((ProcedureAmplitudeRampType)this.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt)
            {
                case ProcedureAmplitudeRampType.Logarithmic:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Logarithmicsweep_9,
                        Environment.NewLine);

                    this.BuildStringForOscillationControlledVariableComboBox4(sb);
                    sb.AppendFormat("{0} {1}{2}",
                         RheologyWpfControls.AR_ARFlowRamp_Pointsperdecade_6,
                         this.PropValueUnits("ProcedurePointsPerDecade"),
                         Environment.NewLine);
                    break;
                case ProcedureAmplitudeRampType.Linear:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Linearsweep_10,
                        Environment.NewLine);

                    this.BuildStringForOscillationControlledVariableComboBox4(sb);
                    this.BuildStringForLinearPointCountTypeSuperComboBox(sb);

                    break;
                case ProcedureAmplitudeRampType.Discrete:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.AR_ARFlowSweep_Discretesweep_11,
                        Environment.NewLine);

                    this.BuildStringForOscillationControlledVariableComboBox5(sb);
                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOscillationControlledVariableComboBox4(StringBuilder sb)
        {
            // Writes the variable header line, then delegates to the per-variable builder that
            // switches on ProcedureOSPAmplMode.
            int oscAmplMode = this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt;
            int oscVar = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            switch ((ProcedureVariableType)oscVar)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_ConditioningCreepPreTest_Strain_6,
                        Environment.NewLine);

                    this.BuildStringForOSPAmplModeComboBox_Strain(sb);

                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat(
                        "{0}{1}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strain_40,
                        Environment.NewLine);

                    this.BuildStringForOSPAmplModeComboBox_StrainPercent(sb);
                    break;
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat("{0}{1}",
                        RheologyWpfControls.Ares_OscillationFrequency_Displacement_1,
                        Environment.NewLine);

                    this.BuildStringForOSPAmplModeComboBox_Displacement(sb);
                    break;
                default:
                    throw CreateUnhandledSwitchException(oscVar);
            }

        }

        /// <summary>
        /// Build the procedure data string for the OSP Ampl Mode procedure section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOSPAmplModeComboBox_Strain(StringBuilder sb)
        {
            // For linear strain: the variable-magnitude mode writes one resultant strain value; a
            // fixed normal strain writes the normal value and a shear range from
            // ProcedureOscStrainZero to ProcedureEndOscillatoryStrain; a fixed shear strain writes
            // the shear value and a normal range from ProcedureOrthoStrain to
            // ProcedureEndOrthoStrain.
            switch ((ProcedureOSPAmplMode)this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt)
            {
                case ProcedureOSPAmplMode.Variable2DFixedStrainMagnitude:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_3,
                        this.PropValueUnits("ProcedureResultantStrain"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedNormalStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2,
                        this.PropValueUnits("ProcedureOrthoStrain"),
                        Environment.NewLine);

                    // The ranged component uses the ToStringFormat_to_2 format, the fixed one a
                    // plain label-value line.
                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1,
                        this.PropValueUnits("ProcedureOscStrainZero"),
                        this.PropValueUnits("ProcedureEndOscillatoryStrain"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedShearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_1,
                        this.PropValueUnits("ProcedureOscStrainZero"),
                        Environment.NewLine);

                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Normalstrain_2,
                        this.PropValueUnits("ProcedureOrthoStrain"),
                        this.PropValueUnits("ProcedureEndOrthoStrain"),
                        Environment.NewLine);

                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the OSP Ampl Mode procedure section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOSPAmplModeComboBox_StrainPercent(StringBuilder sb)
        {
            // Percentage counterpart of the strain builder, with the same three-way split and the
            // percent properties and labels.
            switch ((ProcedureOSPAmplMode)this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt)
            {
                case ProcedureOSPAmplMode.Variable2DFixedStrainMagnitude:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Strainmagnitude_7,
                        this.PropValueUnits("ProcedureResultantStrainPercent"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedNormalStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_NormalStrain_6,
                        this.PropValueUnits("ProcedureOrthoStrainPercent"),
                        Environment.NewLine);

                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5,
                        this.PropValueUnits("ProcedureOscStrainZeroPercent"),
                        this.PropValueUnits("ProcedureEndOscillatoryStrainPercent"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedShearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Shearstrain_5,
                        this.PropValueUnits("ProcedureOscStrainZeroPercent"),
                        Environment.NewLine);

                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_NormalStrain_6,
                        this.PropValueUnits("ProcedureOrthoStrainPercent"),
                        this.PropValueUnits("ProcedureEndOrthoStrainPercent"),
                        Environment.NewLine);

                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the OSP Ampl Mode procedure section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOSPAmplModeComboBox_Displacement(StringBuilder sb)
        {
            // Displacement counterpart; in the fixed-normal case the shear range runs from
            // ProcedureDisplacementZero to ProcedureEndOrthoDisplacement, and in the fixed-shear
            // case the normal range runs from ProcedureOrthoDisplacement to
            // ProcedureEndOrthoDisplacement.
            switch ((ProcedureOSPAmplMode)this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt)
            {
                case ProcedureOSPAmplMode.Variable2DFixedStrainMagnitude:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.DisplacementMagnitude,
                        this.PropValueUnits("ProcedureResultantDisplacement"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedNormalStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.NormalDisplacement,
                        this.PropValueUnits("ProcedureOrthoDisplacement"),
                        Environment.NewLine);

                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.ShearDisplacement,
                        this.PropValueUnits("ProcedureDisplacementZero"),
                        this.PropValueUnits("ProcedureEndOrthoDisplacement"),
                        Environment.NewLine);

                    break;
                case ProcedureOSPAmplMode.Fixed2DFixedShearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.ShearDisplacement,
                        this.PropValueUnits("ProcedureDisplacementZero"),
                        Environment.NewLine);

                    sb.AppendFormat(
                        Resources.ToStringFormat_to_2,
                        RheologyWpfControls.NormalDisplacement,
                        this.PropValueUnits("ProcedureOrthoDisplacement"),
                        this.PropValueUnits("ProcedureEndOrthoDisplacement"),
                        Environment.NewLine);

                    break;
                default:
                    throw CreateUnhandledSwitchException(this.ValidatableProperties["ProcedureOSPAmplMode"].ValueAsInt);
            }
        }

        /// <summary>
        /// Build the procedure data string for the oscillation controlled variable section of the procedure
        /// </summary>
        /// <param name="sb">String builder that builds the string</param>
        private void BuildStringForOscillationControlledVariableSuperComboBox2(StringBuilder sb)
        {
            // Increment line used when shear mode is 0 and amplitude mode is 1; the displacement
            // case reads ProcedureOrthoDisplacementIncrement, the same property the fallback
            // branch of the point-count builder uses.
            int oscillatedVariable = this.ValidatableProperties["ProcedureOscillationControlledVariable"].ValueAsInt;
            switch ((ProcedureVariableType)oscillatedVariable)
            {
                case ProcedureVariableType.LinearStrain:
                    sb.AppendFormat("{0} {1}{2}",
                        RheologyWpfControls.Ares_FlowSweep_Increment_2,
                        this.PropValueUnits("ProcedureOscillatoryStrainIncrement"),
                        Environment.NewLine);
                    break;
                case ProcedureVariableType.PercentageOfStrain:
                    sb.AppendFormat("{0} {1}{2}",
                                        RheologyWpfControls.Ares_FlowSweep_Increment_2,
                                        this.PropValueUnits("ProcedureOscillatoryStrainPercentIncrement"),
                                        Environment.NewLine);
                    break;
                case ProcedureVariableType.Displacement:
                    sb.AppendFormat("{0} {1}{2}",
                                        RheologyWpfControls.Ares_FlowSweep_Increment_2,
                                        this.PropValueUnits("ProcedureOrthoDisplacementIncrement"),
                                        Environment.NewLine);
                    break;
                default:
                    throw CreateUnhandledSwitchException(oscillatedVariable);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Gets a string representing the property value for display in region thumbnails
        /// </summary>
        public override string ThumbnailString
        {
            get
            {
                // Rebuilt on every read, so it reflects the current property values and throws for
                // an unhandled RampType.
                return this.BuildThumbnailStringForOrthogonalRampTypes();
            }
        }

        /// <summary>
        /// Build the string that represents all the orthogonal ramp types.
        /// </summary>
        /// <returns>The values associated with the orthogonal ramp types.</returns>
        private string BuildThumbnailStringForOrthogonalRampTypes()
        {
            // Here shear mode 1 gives the rotation label and any other value the 2D oscillation
            // label; the ToString builders instead test for 0, and both give the same label for 0
            // and 1.
            string shearmode = this.ValidatableProperties["ProcedureOSPShearMode"].ValueAsInt == 1 ? 
                RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_Rotation_23 : 
                RheologyWpfControls.Ares_OrthogonalOscOSPFreqSwp_2DOscillation_22;

            // Temperature and TemperatureSweep show start and end temperature, Time shows start
            // temperature and total time, and Frequency and Strain share a two-value format with
            // only the temperature; the shear mode text is always the last argument.
            switch ((OrthogonalOscRampType)this.RampType)
            {
                case OrthogonalOscRampType.Temperature:
                    return string.Format(
                        Resources.ToStringListFormat_3,
                        this.PropValueUnits("ProcedureTemperature"),
                        this.PropValueUnits("ProcedureEndTemperature"),
                        shearmode);
                case OrthogonalOscRampType.Time:
                    return string.Format(
                        Resources.ToStringListFormat_3,
                        this.PropValueUnits("ProcedureTemperature"),
                        this.PropValueUnits("ProcedureTotalTime"),
                        shearmode);
                case OrthogonalOscRampType.TemperatureSweep:
                    return string.Format(
                        Resources.ToStringListFormat_3,
                        this.PropValueUnits("ProcedureTemperature"),
                        this.PropValueUnits("ProcedureEndTemperature"),
                        shearmode);
                case OrthogonalOscRampType.Frequency:
                case OrthogonalOscRampType.Strain:
                    // Frequency and Strain share one branch and pass only temperature and shear
                    // mode to the two-slot format.
                    return string.Format(
                        Resources.ToStringListFormat_2,
                        this.PropValueUnits("ProcedureTemperature"),
                        shearmode);
                default:
                    throw CreateUnhandledSwitchException((int)this.RampType);
            }
        }
    }
}
