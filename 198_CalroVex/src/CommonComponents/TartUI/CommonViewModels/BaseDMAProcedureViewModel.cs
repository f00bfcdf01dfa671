/*
 * Builds the short summary text shown as a thumbnail for a DMA procedure step. It branches first
 * on the procedure type and then on the integer ramp type. Each branch reads step values through
 * the base view model's ValidatableProperties, BooleanProperties, PropValue and PropValueUnits
 * lookups and appends them to one StringBuilder, separated by the culture's list separator.
 * Private helpers append shared fragments (control parameter, creep, step strain, temperature
 * ramp, preload) into the same builder, so the order of the calls fixes the order of the text. The
 * clamp comes from the document geometry at construction and again whenever the document reports a
 * new geometry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.CommonComponents.TartUI.CommonViewModels
{
    /// <summary>
    /// Adds thumbnail text and clamp tracking on top of BaseProcedureViewModel, whose property
    /// dictionaries supply every value shown here.
    /// </summary>
    public class BaseDMAProcedureViewModel : BaseProcedureViewModel, IBaseDMAProcedureViewModel
    {
        /// <summary>
        /// Holds the document geometry only when it implements IDmaClamp; if a later geometry is
        /// not a clamp, the previous clamp is kept.
        /// </summary>
        IDmaClamp _clamp;
        IProcedure _procedureObject;
        /// <summary>
        /// The current culture's list separator plus one space, for example ", " under en-US. It is
        /// read once when the instance is created, so a later culture change does not alter
        /// existing view models.
        /// </summary>
        readonly string listSeparatorString = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";

        /// <summary>
        /// The procedure must be non-null, since its ScalarPool is read for the base call before
        /// the body runs. Setting ProcedureObject then assigns ProcedureScalarBucket again and
        /// raises a change notification.
        /// </summary>
        public BaseDMAProcedureViewModel(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits) : base(doc, procedure.ScalarPool.MainBucket, limits)
        {
            ProcedureObject = procedure;
            if (Doc.Geometry is IDmaClamp)
                Clamp = (IDmaClamp)Doc.Geometry;
        }

        /// <summary>
        /// Only ResultsFileNewGeometryEventArgs is handled; every other document event passes
        /// through with no effect here, and the base implementation is not called.
        /// </summary>
        protected override void docChanged(object sender, SingleEventArgs e)
        {
            if (e is ResultsFileNewGeometryEventArgs)
            {
                if (Doc.Geometry is IDmaClamp)
                    Clamp = (IDmaClamp)Doc.Geometry;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the same clamp is
        /// assigned again.
        /// </summary>
        public IDmaClamp Clamp { get { return _clamp; } private set { _clamp = value; RaisePropertyChanged("Clamp"); } }

        /// <summary>
        /// Generate a thumbnail label string to summarize the step.
        /// </summary>
        /// <returns></returns>
        public override string ThumbnailString
        {
            get
            {
                // Rebuilt on every read and never cached, so the text always reflects the current
                // property values.
                return getThumbnailString();
            }
        }

        /// <summary>
        /// Chooses a builder by procedure type. Three transient procedure types share one builder,
        /// and any type not listed falls out of the switch to the unknown text.
        /// </summary>
        private string getThumbnailString()
        {
            // A failed lookup in any builder ends up in the catch, for example dereferencing a
            // null property entry.
            try
            {
                switch (ProcedureObject.ProcedureType)
                {
                    case ProcedureType.Oscillation:
                        return GetOscillationThumbnail();
                    case ProcedureType.Conditioning:
                        return GetConditioningThumbnail();
                    case ProcedureType.DMATransient:
                    case ProcedureType.DMATransientCreepCondition:
                    case ProcedureType.DMATransientFreqCondition:
                        return GetDMATransientThumbnail();
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception replaces the whole summary with the invalid text, so no partly
                // built string is returned.
                return Resources.ThumbnailString_Invalid;
            }

            // Reached only for procedure types without a builder. A listed type whose ramp type
            // has no branch returns its own (possibly empty) string instead.
            return Resources.ThumbnailString_Unknown;
        }

        /// <summary>
        /// A null procedure leaves ProcedureScalarBucket unchanged, but the change notification is
        /// still raised.
        /// </summary>
        public IProcedure ProcedureObject { get { return _procedureObject; } private set { _procedureObject = value; if (_procedureObject != null) ProcedureScalarBucket = _procedureObject.ScalarPool.MainBucket; RaisePropertyChanged("ProcedureObject"); } }

        /// <summary>
        /// Builds conditioning summaries keyed on the ramp type. A ramp type with no case returns
        /// an empty string rather than the unknown text.
        /// </summary>
        private string GetConditioningThumbnail()
        {
            StringBuilder sb = new StringBuilder();
            int proc;
            double val;
            switch (ProcedureObject.RampType)
            {
                case 26:
                    proc = ValidatableProperties["ProcedureAutoTensRSAMode"].ValueAsInt;
                    // Shows only the commanded auto-tension force with its units.
                    sb.Append(string.Format("{0}", PropValueUnits("ProcedureAutoTensionCommandedForce")));
                    break;
                case 21:
                    proc = ValidatableProperties["ProcedureDMAMotorMode"].ValueAsInt;
                    // Motor mode 0 selects the motor-on text; any other value selects the lock
                    // text.
                    string motorString = proc == 0 ? Resources.ThumbnailString_MotorOn : Resources.ThumbnailString_MotorLock;
                    proc = ValidatableProperties["ProcedureDMAEventMode"].ValueAsInt;
                    string trackString;
                    // Event mode 1 gives the on text, 2 the timed text, and any other value the
                    // off text.
                    if (proc == 1)
                        trackString = Resources.ThumbnailString_EventOn;
                    else if (proc == 2)
                        trackString = Resources.ThumbnailString_EventTimed;
                    else
                        trackString = Resources.ThumbnailString_EventOff;
                    // With no PID override this part is empty, which leaves a trailing space in
                    // the output.
                    string overrideString = BooleanProperties["ProcedureOverridePID"].Value ? Resources.ThumbnailString_PIDOverride : "";
                    proc = ValidatableProperties["ProcedureDMAChillerAccessory"].ValueAsInt;
                    // When the chiller accessory value equals the Chiller control mode, the motor
                    // text is left out and only the event and override parts are shown.
                    bool withoutMotorString = (proc == (int)LN2ControlModeTypes.Chiller);
                    if (withoutMotorString)
                        sb.AppendFormat(string.Format("{0} {1}", trackString, overrideString));
                    else
                        sb.AppendFormat(string.Format("{0} {1} {2}", motorString, trackString, overrideString));
                    break;
                case 25:
                    // When sampling is on, the samples-per-time value is shown through the data-on
                    // format; otherwise a fixed data-off text is used.
                    if (this.BooleanProperties["ProcedureSampleOn"].Value)
                        sb.AppendFormat(Resources.ThumbnailString_DataOn, PropValueUnits("ProcedureTenthsSecondsPerSample"));
                    else
                        sb.Append(Resources.ThumbnailString_DataOff);
                    break;
                case 22:
                    // The repeat index scalar is shown plus one. A stored index of 0 with a repeat
                    // count of 3 passes 1 and 3 to the repeat-count format.
                    sb.AppendFormat(string.Format(Resources.ThumbnailString_RepeatCount, AllScalars.FirstOrDefault(x => x.VariableId == RheologyScalarIds.ProcedureRangeRepeatIndex).GetInt() + 1, PropValueInt("ProcedureRangeRepeatCnt")));
                    val = ((IValidatableProperty)ValidatableProperties["ProcedureTemperatureStepsZ1"]).DoubleValue;
                    // The temperature step is added only when its value is not exactly zero.
                    if (val != 0)
                        sb.AppendFormat(string.Format(Resources.ThumbnailString_RepeatTemp, listSeparatorString, PropValueUnits("ProcedureTemperatureStepsZ1")));
                    break;
                case 23:
                    // The display texts of the set/increment choice and of the tension type lead
                    // the summary, followed by the separator.
                    sb.AppendFormat("{0} {1}{2}", PropValue("ProcedureSetOrIncrement"), PropValue("ProcedureAutoTensionType"), listSeparatorString);
                    bool set = ValidatableProperties["ProcedureSetOrIncrement"].ValueAsInt == 0;
                    bool stress = ValidatableProperties["ProcedureAutoTensionType"].ValueAsInt != 0;
                    // Set/increment value 0 means set and 2 means preload tracking; any other
                    // value takes the increment path. A non-zero tension type selects the stress
                    // properties instead of force.
                    bool PreloadTracking = ValidatableProperties["ProcedureSetOrIncrement"].ValueAsInt == 2;

                    if (PreloadTracking)
                    {
                        // Preload tracking shows only the equilibration time, with no tension
                        // value.
                        sb.AppendFormat("{0}", PropValueUnits("ProcedureEquilibrationTime"));
                    }
                    else
                    {
                        // Example: set/increment 1 with a non-zero tension type picks
                        // ProcedureAxialStressIncrement.
                        string tension = set ? (stress ? "ProcedureAxialStress" : "ProcedureAxialForce") : (stress ? "ProcedureAxialStressIncrement" : "ProcedureAxialForceIncrement");
                        sb.AppendFormat("{0} {1} ", PropValueUnits(tension), PropValueUnits("ProcedureEquilibrationTime"));
                    }
                    break;
                case 24:
                    bool strain = ValidatableProperties["ProcedureAutoTensionType"].ValueAsInt != 0;
                    // A non-zero type shows the strain text; zero shows the displacement text.
                    string transient = strain ? Resources.ThumbnailString_Strain : Resources.ThumbnailString_Displacement;
                    sb.AppendFormat("{0} {1}{2}", PropValue("ProcedureSetOrIncrement"), transient, listSeparatorString);
                    bool set2 = ValidatableProperties["ProcedureSetOrIncrement"].ValueAsInt == 0;
                    // Value 2 takes the auto-advancing path, which shows only the equilibration
                    // time. Value 0 means set, and any other value means increment.
                    bool autoAdvancing = ValidatableProperties["ProcedureSetOrIncrement"].ValueAsInt == 2;

                    if (autoAdvancing)
                    {
                        sb.AppendFormat("{0}", PropValueUnits("ProcedureEquilibrationTime"));
                    }
                    else
                    {
                        // Example: set/increment 0 with type 0 picks ProcedureLinearDisplacement.
                        // Set/increment 1 with a non-zero type picks ProcedureTransientStrainIncr.
                        string tension = set2 ? (strain ? "ProcedureTransientStrain" : "ProcedureLinearDisplacement") : (strain ? "ProcedureTransientStrainIncr" : "ProcedureLinearDisplacementIncr");
                        sb.AppendFormat("{0} {1} ", PropValueUnits(tension), PropValueUnits("ProcedureEquilibrationTime"));
                    }
                    break;
                case 19:
                    // Equilibration type 2 shows the jump time in place of the equilibration time.
                    bool default2 = ValidatableProperties["ProcedureTempEqType"].ValueAsInt == 2;
                    string eqProp = PropValueUnits(default2 ? "ProcedureJumpTime" : "ProcedureEquilibrationTime");

                    sb.Append(string.Format("{0} {1} {2}", PropValue("ProcedureTempEqType"), PropValueUnits("ProcedureTemperature"), eqProp));

                    break;
                case 20:
                    {
                        // Only set/increment value 1 shows the humidity increment; 0 and every
                        // other value show the commanded humidity.
                        bool increment = ValidatableProperties["ProcedureSetOrIncrement"].ValueAsInt == 1;
                        string humString = PropValueUnits(increment ? "ProcedureHumidityIncrement" : "ProcedureHumidityCmd");
                        sb.AppendFormat("{0} {1}", PropValue("ProcedureSetOrIncrement"), humString);
                        // The equilibration time is appended only when waiting for humidity is
                        // enabled.
                        if (BooleanProperties["ProcedureWaitForHumidity"].Value)
                            sb.AppendFormat(Resources.ThumbnailString_Humidity, listSeparatorString, PropValueUnits("ProcedureEquilibrationTime"));
                    }
                    break;
                case 27:
                    // When GCA fill is on, the fill level goes into the summary format; otherwise
                    // a fixed disabled text is shown.
                    if (BooleanProperties["ProcedureGCAFill"].Value)
                        sb.AppendFormat(Resources.ThumbnailString_GCASummary, PropValue("ProcedureGCALn2FillLevel"));
                    else
                        sb.Append(Resources.ThumbnailString_GCADisabled);
                    break;
                case 29:
                    // This ramp type always shows the same fixed resource text.
                    sb.Append(Resources.MeasureSampleLength);
                    break;
                default:
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Ramp types come in pairs that share one layout. In pairs 16/30, 20-21/34-35, 22/36 and
        /// 23/37, only the lower values start with the temperature. Preload text is appended after
        /// every ramp type, including unlisted ones, so an unlisted type yields only the preload
        /// part, or an empty string.
        /// </summary>
        private string GetOscillationThumbnail()
        {
            StringBuilder sb = new StringBuilder();
            int rampType = ProcedureObject.RampType;
            switch (rampType)
            {
                case 16:
                case 30:
                    {
                        if (rampType == 16)
                            handleTemperature(sb);
                        sb.AppendFormat("{0}{1} ", PropValue("ProcedureFrequencyTypeSelect"), listSeparatorString);
                        // Frequency type 2 shows only the control parameter value. Otherwise the
                        // text reads start → end frequency, then the control parameter.
                        if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
                            sb.Append(PropValueUnits(GetCntrlParam()));
                        else
                            sb.AppendFormat("{0} → {1}{2} {3}", PropValue("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"),
                                                listSeparatorString, PropValueUnits(GetCntrlParam()));
                        break;
                    }
                case 18:
                case 32:
                    {
                        // Lists control parameter, frequency, the start → end temperature, the
                        // temperature steps and the equilibration time, each followed by the
                        // separator.
                        sb.AppendFormat("{0}{1} {2}{3} ", PropValueUnits(GetCntrlParam()), listSeparatorString, PropValueUnits("ProcedureFrequency"), listSeparatorString);
                        sb.AppendFormat("{0} → {1}{2} {3}{4} {5}",
                            PropValue("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"),
                            listSeparatorString, PropValueUnits("ProcedureTemperatureSteps"),
                            listSeparatorString, PropValueUnits("ProcedureEquilibrationTime"));
                        break;
                    }
                case 17:
                case 31:
                    {
                        bool defaultTemp = BooleanProperties["ProcedureInheritTemperature"].Value;
                        sb.AppendFormat("{0}{1} {2}{3} ", PropValueUnits(GetCntrlParam()), listSeparatorString, PropValueUnits("ProcedureFrequency"), listSeparatorString);

                        // When the temperature is inherited, the current text replaces the start
                        // temperature.
                        string tempString = defaultTemp ? CurrentString : PropValue("ProcedureTemperature");
                        sb.AppendFormat("{0} → {1}{2} {3}",
                        tempString, PropValueUnits("ProcedureEndTemperature"),
                                listSeparatorString, PropValueUnits("ProcedureTemperatureRampRate"));
                        break;
                    }
                case 19:
                case 33:
                    {
                        sb.AppendFormat("{0} → {1}{2} {3}{4} ",
                            PropValue("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"),
                            listSeparatorString, PropValueUnits("ProcedureTemperatureSteps"), listSeparatorString);
                        // The temperature range comes first; then frequency type 2 shows only the
                        // control parameter, and any other type shows the frequency range as well.
                        if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
                            sb.Append(PropValueUnits(GetCntrlParam()));
                        else
                            sb.AppendFormat("{0} → {1}{2} {3}", PropValue("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"),
                                                listSeparatorString, PropValueUnits(GetCntrlParam()));
                        break;
                    }
                case 20:
                case 21:
                case 34:
                case 35:
                    {
                        if (rampType == 20 || rampType == 21)
                            handleTemperature(sb);
                        sb.AppendFormat("{0}{1} ", PropValue("ProcedureAmplitudeRampType"), listSeparatorString);
                        // Amplitude ramp type 2 shows only the frequency. Otherwise the control
                        // parameter runs from start to end, with the end property name chosen by
                        // GetCntrlParamEnd.
                        if (ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt == 2)
                            sb.Append(PropValueUnits("ProcedureFrequency"));
                        else
                            sb.AppendFormat("{0} → {1}{2} {3}", PropValue(GetCntrlParam()), PropValueUnits(GetCntrlParamEnd()),
                                            listSeparatorString, PropValueUnits("ProcedureFrequency"));
                        break;
                    }
                case 22:
                case 36:
                    {
                        if (rampType == 22)
                            handleTemperature(sb);
                        oscParamString(sb);
                        int timeBased = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;
                        // Sampling rate type 1 shows the number of sample points; any other value
                        // shows seconds per sample.
                        sb.AppendFormat("{0}{1}{2}", PropValueUnits("ProcedureTotalTime"), listSeparatorString, PropValueUnits(timeBased == 1 ? "ProcedureSamplePoints" : "ProcedureSecondsPerSample"));
                        break;
                    }
                case 23:
                case 37:
                    {
                        if (rampType == 23)
                            handleTemperature(sb);
                        oscParamString(sb);
                        int timeBased = ValidatableProperties["ProcedureSamplingRateType"].ValueAsInt;
                        // Shows the fatigue cycle count after the oscillation parameters.
                        sb.AppendFormat("{0}", PropValueUnits("ProcedureFatigueCycles"));
                        break;
                    }
                case 38:
                case 39:
                    {
                        bool inheritTemp = BooleanProperties["ProcedureInheritTemperature"].Value;
                        sb.AppendFormat("{0}{1}", PropValueUnits(GetCntrlParam()), listSeparatorString);

                        string rampTempString = inheritTemp ? CurrentString : PropValue("ProcedureTemperature");
                        sb.AppendFormat("{0} → {1}{2} {3} ",
                            rampTempString, PropValueUnits("ProcedureEndTemperature"),
                            listSeparatorString, PropValueUnits("ProcedureTemperatureRampRate"));
                        // Frequency type 2 shows the display text of the type selector itself
                        // rather than a frequency value.
                        if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 2)
                            sb.Append(PropValue("ProcedureFrequencyTypeSelect"));
                        else
                            sb.AppendFormat("{0} → {1}", PropValue("ProcedureFrequency"), PropValueUnits("ProcedureEndFrequency"));
                        break;
                    }
                case 26:
                    {
                        // Uses zone-specific properties: the Z1 start temperature (or the current
                        // text), the Z2 end temperature and the Z1 ramp rate.
                        bool inheritTempZ1 = BooleanProperties["ProcedureInheritTemperatureZ1"].Value;
                        string tempZ1String = inheritTempZ1 ? CurrentString : PropValue("ProcedureTemperatureZ1");
                        sb.AppendFormat("{0}{1} {2}{3} ", PropValueUnits(GetCntrlParam()), listSeparatorString, PropValueUnits("ProcedureFrequency"), listSeparatorString);
                        sb.AppendFormat("{0} → {1}{2} {3}",
                            tempZ1String, PropValueUnits("ProcedureEndTemperatureZ2"),
                            listSeparatorString, PropValueUnits("ProcedureTemperatureRampRateZ1"));
                        break;
                    }
                default:
                    break;
            }

            // Runs after every case, so oscillation summaries always end with the preload text
            // when auto-tension is on.
            handlePreload(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Ramp types again come in pairs that share one layout. An unlisted type produces no step
        /// text, and preload is added only for express procedures.
        /// </summary>
        private string GetDMATransientThumbnail()
        {
            StringBuilder sb = new StringBuilder();
            switch (ProcedureObject.RampType)
            {
                case 13:
                case 24:
                    creepString(sb, false);
                    break;
                case 14:
                case 25:
                    creepString(sb, true);
                    break;
                case 16:
                case 27:
                    creepString(sb, true);
                    sb.AppendFormat("{0}{1} → {2}", listSeparatorString, PropValue("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"));
                    break;
                case 18:
                case 29:
                    {
                        // Control parameter value 1 selects the stress properties; any other value
                        // selects the force properties.
                        bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
                        sb.AppendFormat("{0}{1}", PropValueUnits(stressControlled ? "ProcedureStress" : "ProcedureConstantForce"), listSeparatorString);
                        tempRampString(sb);
                        break;
                    }
                case 12:
                case 23:
                    // Both ramp types in this pair pass true, so the recovery time is always
                    // shown.
                    stepStrainString(sb, true);
                    break;
                case 15:
                case 26:
                    stepStrainString(sb, true);
                    // Adds the start → end temperature after the step strain and recovery text.
                    sb.AppendFormat("{0}{1} → {2}", listSeparatorString, PropValue("ProcedureTemperature"), PropValueUnits("ProcedureEndTemperature"));
                    break;
                case 17:
                case 28:
                    {
                        bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
                        sb.AppendFormat("{0}{1}", PropValueUnits(stressControlled ? "ProcedureTransientStrain" : "ProcedureLinearDisplacement"), listSeparatorString);
                        tempRampString(sb);
                        break;
                    }
                case 10:
                case 21:
                    {
                        bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
                        bool defaultRate = BooleanProperties["ProcedureInheritRate"].Value;
                        // When the rate is inherited, the current text replaces the start value;
                        // the end value and the rate are still read from properties.
                        string rate_strain = defaultRate ? CurrentString : PropValue(stressControlled ? "ProcedureTransientStrain" : "ProcedureLinearDisplacement");
                        string strain = PropValueUnits(stressControlled ? "ProcedureEndTransientStrain" : "ProcedureEndLinearDisplacement");
                        string ramp = PropValueUnits(stressControlled ? "ProcedureStrainRate" : "ProcedureDisplacementRate");
                        sb.AppendFormat("{0} → {1}{2}{3}", rate_strain, strain, listSeparatorString, ramp);
                        break;
                    }
                case 11:
                case 22:
                    {
                        bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
                        bool defaultRate = BooleanProperties["ProcedureInheritRate"].Value;
                        // Same layout as the strain case, using the stress or force start value,
                        // maximum and ramp-rate properties.
                        string rate_stress = defaultRate ? CurrentString : PropValue(stressControlled ? "ProcedureStress" : "ProcedureConstantForce");
                        string stress = PropValueUnits(stressControlled ? "ProcedureMaxStress" : "ProcedureMaxForce");
                        string ramp = PropValueUnits(stressControlled ? "ProcedureStressRamp" : "ProcedureForceRamp");
                        sb.AppendFormat("{0} → {1}{2}{3}", rate_stress, stress, listSeparatorString, ramp);
                        break;
                    }
                default:
                    break;
            }
            //add preload if on.
            if (ProcedureObject.IsExpress)
                handlePreload(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Localized text used in place of a start value that is inherited from the previous step.
        /// </summary>
        private string CurrentString { get { return Resources.ThumbnailString_Current; } }

        /// <summary>
        /// Returns a property name, not a value, for PropValue or PropValueUnits to look up. 0 is
        /// displacement, 1 strain, 2 force, and any other value stress.
        /// </summary>
        private string GetCntrlParam()
        {
            switch (ValidatableProperties["ProcedureOscCntrlParameter"].ValueAsInt)
            {
                case 0:
                    return "ProcedureOscillatoryLinearDisp";
                case 1:
                    return "ProcedureOscStrain";
                case 2:
                    return "ProcedureOscillatoryForce";
                default:
                    return "ProcedureOscillatoryStress";
            }
        }

        /// <summary>
        /// Only 0 and 1 have separate end properties. For 2 and any other value the end name equals
        /// the start name, so the range shows the same property on both sides.
        /// </summary>
        private string GetCntrlParamEnd()
        {
            switch (ValidatableProperties["ProcedureOscCntrlParameter"].ValueAsInt)
            {
                case 0:
                    return "ProcedureEndOscillatoryLinearDisp";
                case 1:
                    return "ProcedureOscStrainEnd";
                case 2:
                    return "ProcedureOscillatoryForce";
                default:
                    return "ProcedureOscillatoryStress";
            }
        }
        
        /// <summary>
        /// Frequency type 0 selects points per decade; any other value selects the increment.
        /// </summary>
        private string GetFreqBlock()
        {
            if (ValidatableProperties["ProcedureFrequencyTypeSelect"].ValueAsInt == 0)
                return "ProcedureFrequencyPointsPerDecade";
            else
                return "ProcedureFrequencyIncrement";
        }

        /// <summary>
        /// Appends the control parameter and frequency with units, ending with the separator but no
        /// space after it, so the caller's next text follows directly.
        /// </summary>
        private void oscParamString(StringBuilder sb)
        {
            sb.AppendFormat("{0} {1}{2}", PropValueUnits(GetCntrlParam()), PropValueUnits("ProcedureFrequency"), listSeparatorString);
        }

        /// <summary>
        /// With recovery, the total time is shown without units, then a slash, then the recovery
        /// time with its units, so both times read against the recovery units.
        /// </summary>
        private void creepString(StringBuilder sb, bool bAddRecovery)
        {
            bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
            sb.AppendFormat("{0}{1}", PropValueUnits(stressControlled ? "ProcedureStress" : "ProcedureConstantForce"), listSeparatorString);
            if (bAddRecovery)
                sb.AppendFormat("{0}/{1}", PropValue("ProcedureTotalTime"), PropValueUnits("ProcedureRecoveryTime"));
            else
                sb.Append(PropValueUnits("ProcedureTotalTime"));
        }

        /// <summary>
        /// Matches creepString except that control parameter 1 shows the transient strain and any
        /// other value shows the linear displacement.
        /// </summary>
        private void stepStrainString(StringBuilder sb, bool bAddRecovery)
        {
            bool stressControlled = ValidatableProperties["ProcedureStrainRampCntrlParameter"].ValueAsInt == 1;
            sb.AppendFormat("{0}{1}", PropValueUnits(stressControlled ? "ProcedureTransientStrain" : "ProcedureLinearDisplacement"), listSeparatorString);
            if (bAddRecovery)
                sb.AppendFormat("{0}/{1}", PropValue("ProcedureTotalTime"), PropValueUnits("ProcedureRecoveryTime"));
            else
                sb.Append(PropValueUnits("ProcedureTotalTime"));
        }

        private void tempRampString(StringBuilder sb)
        {
            // When the temperature is inherited, the literal text Current replaces the start
            // temperature.
            string tempRamp = BooleanProperties["ProcedureInheritTemperature"].Value ? "Current" : PropValue("ProcedureTemperature");
            sb.AppendFormat("{0} → {1}{2}{3}", tempRamp, PropValueUnits("ProcedureEndTemperature"), listSeparatorString, PropValueUnits("ProcedureTemperatureRampRate"));
        }

        private void handleTemperature(StringBuilder sb)
        {
            // Leaves the temperature out when the property entry is null, so steps without a
            // temperature property still produce a summary.
            if (ValidatableProperties["ProcedureTemperature"] != null)
                sb.AppendFormat("{0}{1} ", PropValueUnits("ProcedureTemperature"), listSeparatorString);
        }

        /// <summary>
        /// Appends preload text only when the commanded-force entry exists and the auto-tension
        /// mask is true. A missing entry silently leaves that part out instead of throwing.
        /// </summary>
        private void handlePreload(StringBuilder sb)
        {
            bool autoTension = false;
            int tensionMode = 0;
            if (ValidatableProperties["ProcedureAutoTensionCommandedForce"] != null)
            {
                if (BooleanProperties["ProcedureAutoTensionMaskMode"] != null)
                    autoTension = BooleanProperties["ProcedureAutoTensionMaskMode"].Value;
                if (autoTension)
                {
                    if (ValidatableProperties["ProcedureAutoTensRSAMode"] != null)
                        tensionMode = ValidatableProperties["ProcedureAutoTensRSAMode"].ValueAsInt;
                    // Each preload part starts with the separator because it always follows
                    // earlier summary text.
                    sb.AppendFormat("{0}{1}", listSeparatorString, PropValueUnits("ProcedureAutoTensionCommandedForce"));
                    // Tension mode 1 also adds the minimum auto-tension factor. With the mask on
                    // and mode 1, the output ends with the separator, the force, the separator and
                    // the factor.
                    if (tensionMode == 1)
                        sb.AppendFormat("{0}{1}", listSeparatorString, PropValueUnits("ProcedureMinAutoTensionFactor"));
                }
            }
        }
    }
}
