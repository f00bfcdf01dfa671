/*
 * Keeps the scalars of an oscillation procedure step consistent with each other as a procedure is
 * created, its geometry changes or a user edits a single scalar. Every entry point works on the
 * ScalarBucket it is given, and reads the instrument through the base class's Handler for its
 * geometry and limits. Edits to a displacement, torque or axial amplitude are routed to recompute
 * every unit form from whichever variable is currently controlled. Frequency and ramp edits reset
 * default start frequencies and minimum amplitudes. The eleven rate-divider display strings are
 * rebuilt from the current frequency range after any frequency change.
 */
#region using directives

using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.Variables;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Specialises the generic step scalar handler for oscillation steps by overriding its
    /// creation, geometry-change and value-change hooks.
    /// </summary>
    internal class OscillationStepScalarHandler :
        StepScalarHandler
    {
        #region constructors and destructors

        /// <summary>
        /// Binds this step handler to the procedure handler, which the base class exposes as
        /// Handler; the instance methods below reach Handler.Instrument through it.
        /// </summary>
        public OscillationStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        /// <summary>
        /// Creates a handler with no procedure handler attached. Instance methods that read
        /// Handler.Instrument need the other constructor.
        /// </summary>
        protected OscillationStepScalarHandler()
        {
        }

        #endregion // constructors and destructors

        #region protected methods

        #region overriding StepScalarHandler methods
        /// <summary>
        /// A geometry change can alter how torque relates to stress and displacement to strain, so
        /// every amplitude form is recomputed from the controlled variable.
        /// </summary>
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// Seeds a new procedure. The order matters: the amplitude forms are derived first, then
        /// the bending defaults and the controlled-variable choice are set, then the frequencies,
        /// and base.ProcedureCreated runs last so it sees the finished values.
        /// </summary>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // Torque is taken as the source for the stress forms, and percent strain as the source
            // for displacement and strain, for both the shear and the axial amplitude sets.
            UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
            UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);

            // On a bending geometry the amplitude ramp type is forced to 1, the value that
            // RampTypeChanged treats as its step mode. This is done only when the bucket holds
            // that scalar.
            if (GeometryArHelper.IsBendingGeometry(Handler.Instrument.CurrentGeometry))
            {
                if (scalarBucket.Contains(RheologyScalarIds.ProcedureAmplitudeRampType))
                {
                    ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType]).SetValue(1);
                }
            }

            // Controlled Oscillation Variable should follow the global Variable<Strain> setting.
            IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
            // Only a preference name equal to "strain", ignoring case, selects Strain. Any other
            // name selects PercentStrain, and so does a null name, because string.Compare with
            // null is nonzero.
            string strainName = preferences.Find("Strain");
            ControlledOscillationVariable controlledVariable =
                (string.Compare(strainName, "strain", StringComparison.OrdinalIgnoreCase) == 0) ?
                ControlledOscillationVariable.Strain : ControlledOscillationVariable.PercentStrain;
            ((SuperValue)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariable]).SetValue((int)controlledVariable);

            // Sets bending frequency defaults, then copies the angular frequencies into the plain
            // frequency scalars.
            InitializeFrequency(scalarBucket);

            // Builds the rate-divider strings from the frequencies just initialised.
            UpdateRateDivider(scalarBucket);

            base.ProcedureCreated(scalarBucket);
        }

        /// <summary>
        /// Runs the base handling first, then the oscillation follow-ups. One change can match more
        /// than one of the independent checks below, and each matching check runs.
        /// </summary>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);


            //if the controlled variable has been changed, then adjust all the
            //values for that controlled variable
            if (scalarId == RheologyScalarIds.ProcedureFrequencyRampType ||
                scalarId == RheologyScalarIds.ProcedureFrequencyTypeSelect)
            {
                // Resets the start frequency for the newly chosen frequency ramp type and
                // refreshes the rate dividers.
                FrequencyRampTypeChanged(scalarBucket, scalarId);
            }

            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType ||
                scalarId == ARScalarIds.ARProcedureRampMode)
            {
                // Applies the minimum amplitudes for the amplitude ramp type. When the trigger is
                // ARProcedureRampMode, RampTypeChanged takes the linear minima.
                RampTypeChanged(scalarBucket, scalarId, Handler.Instrument);
            }

            if (scalarId == ARScalarIds.ARProcedureOscillationControlledVariable ||
                scalarId == ARScalarIds.ARProcedureControlledStressType ||
                scalarId == ARScalarIds.ARProcedureControlledStrainType)
            {
                // Changing which variable is controlled, or its stress or strain kind, is passed
                // to OscillationStep to realign the dependent scalars.
                OscillationStep.OscillationControlledTypeChanged(scalarBucket);
            }

            // GetOscillationTimeDefinition reports through indexToUpdate which entry of the
            // returned pair the changed scalar occupies.
            int indexToUpdate;
            GuidPair definition = Handler.GetOscillationTimeDefinition(scalarId, out indexToUpdate);
            // A non-null definition means the scalar is one of the oscillation time pair. It is
            // handled as such, and the harmonic-ratio and transient checks are skipped.
            if (definition != null)
            {
                ProcedureOscillationTimeValueChanged(scalarId, definition, indexToUpdate, scalarBucket);
            }
            else
            {
                // A change in the harmonic ratio changes the total multiplier derived from it.
                if (scalarId == ARScalarIds.ARProcedureHarmonicRatio)
                {
                    OscillationStep.CalculateTotalMultiplier(scalarBucket);
                }

                // GUID for extended Transient only
                if (scalarId == ARScalarIds.ArProcedureTransientCollectForceAndGap)
                {
                    // Turning on force-and-gap collection must not leave the rate divider at index
                    // 0.
                    CheckRateDivider(scalarBucket);
                }
            }

        }

        #region controlled displacement or strain value changed

        /// <summary>
        /// When the controlled variable is displacement, strain or percent strain, all displacement
        /// forms are rebuilt from that controlled form instead of the edited one, and torque is
        /// recomputed too. For any other controlled variable the base class propagates the edited
        /// value.
        /// </summary>
        protected override void ProcedureDisplacementValueChanged(Guid scalarId,
            GuidTriple definition,
            int indexInDefinition,
            ScalarBucket scalarBucket)
        {
            ControlledOscillationVariable controlledVariable = GetControlledOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledOscillationVariable.Displacement) ||
                (controlledVariable == ControlledOscillationVariable.Strain) ||
                (controlledVariable == ControlledOscillationVariable.PercentStrain))

            {
                UpdateControlledDisplacementVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
        }

        /// <summary>
        /// Prefers the variant of the controlled-variable scalar that includes strain rate when the
        /// bucket has it, and otherwise falls back to the plain controlled-variable scalar, which
        /// must then be present.
        /// </summary>
        private static ControlledOscillationVariable GetControlledOscillationVariable(ScalarBucket scalarBucket)
        {
            ControlledOscillationVariable controlledVariable;
            if (scalarBucket.Contains(ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate))
            {
                controlledVariable = (ControlledOscillationVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate]).GetInt();
            }
            else
            {
                controlledVariable = (ControlledOscillationVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureOscillationControlledVariable]).GetInt();
            }
            return controlledVariable;
        }

        /// <summary>
        /// This overload handles an edit to one entry of a list scalar. It behaves the same as the
        /// overload above: a displacement-type controlled variable wins over the edited entry.
        /// </summary>
        protected override void ProcedureDisplacementValueChanged(Guid scalarId,
            GuidTriple definition,
            int indexInDefinition,
            ScalarBucket scalarBucket,
            int scalarIndex)
        {
            ControlledOscillationVariable controlledVariable = GetControlledOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledOscillationVariable.Displacement) ||
                (controlledVariable == ControlledOscillationVariable.Strain) ||
                (controlledVariable == ControlledOscillationVariable.PercentStrain))

            {
                UpdateControlledDisplacementVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
        }
        #endregion

        #region controlled torque or stress value changed

        /// <summary>
        /// When torque or stress is controlled, every torque and stress form is rebuilt from the
        /// controlled form, and the displacement forms are rebuilt from displacement. Otherwise the
        /// base class handles the edit.
        /// </summary>
        protected override void ProcedureTorqueValueChanged(Guid scalarId,
            GuidPair definition,
            int indexInDefinition,
            ScalarBucket scalarBucket)
        {
            ControlledOscillationVariable controlledVariable = GetControlledOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledOscillationVariable.Torque) ||
                (controlledVariable == ControlledOscillationVariable.Stress))
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureTorqueValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
        }

        /// <summary>
        /// List-entry overload with the same torque or stress rule as above.
        /// </summary>
        protected override void ProcedureTorqueValueChanged(Guid scalarId,
            GuidPair definition,
            int indexInDefinition,
            ScalarBucket scalarBucket,
            int scalarIndex)
        {
            ControlledOscillationVariable controlledVariable = GetControlledOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledOscillationVariable.Torque) ||
                (controlledVariable == ControlledOscillationVariable.Stress))
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureTorqueValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
        }
        #endregion

        #region controlled axial displacement or axial strain value changed

        /// <summary>
        /// Axial amplitude edits follow the separate axial controlled variable. Any of its three
        /// displacement kinds causes a full rebuild of the axial forms from that kind.
        /// </summary>
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId,
            GuidTriple definition,
            int indexInDefinition,
            ScalarBucket scalarBucket)
        {
            ControlledAxialOscillationVariable controlledVariable = GetControlledAxialOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledAxialOscillationVariable.AxialDisplacement) ||
                (controlledVariable == ControlledAxialOscillationVariable.AxialStrain) ||
                (controlledVariable == ControlledAxialOscillationVariable.AxialPercentStrain))
            {
                UpdateControlledAxialDisplacementVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
        }

        /// <summary>
        /// Reads the axial controlled variable directly. Unlike the shear variable it has no
        /// strain-rate variant, so the scalar must exist in the bucket.
        /// </summary>
        private static ControlledAxialOscillationVariable GetControlledAxialOscillationVariable(ScalarBucket scalarBucket)
        {
            ControlledAxialOscillationVariable controlledVariable = (ControlledAxialOscillationVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureOscillationAxialControlledVariable]).GetInt();
            return controlledVariable;
        }

        /// <summary>
        /// List-entry overload with the same axial rule as above.
        /// </summary>
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId,
            GuidTriple definition,
            int indexInDefinition,
            ScalarBucket scalarBucket,
            int scalarIndex)
        {
            ControlledAxialOscillationVariable controlledVariable = GetControlledAxialOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledAxialOscillationVariable.AxialDisplacement) ||
                (controlledVariable == ControlledAxialOscillationVariable.AxialStrain) ||
                (controlledVariable == ControlledAxialOscillationVariable.AxialPercentStrain))
            {
                UpdateControlledAxialDisplacementVariable(scalarBucket, controlledVariable);
                return;
            }

            base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
        }
        #endregion

        #region frequency value changed

        /// <summary>
        /// After the base class converts the edited frequency, the rate-divider strings are
        /// refreshed, because they depend on the start and end frequency.
        /// </summary>
        protected override void ProcedureFrequencyValueChanged(Guid scalarId,
            GuidPair definition,
            int indexInDefinition,
            ScalarBucket scalarBucket)
        {
            base.ProcedureFrequencyValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            UpdateRateDivider(scalarBucket);
        }

        /// <summary>
        /// List-entry overload. A change to one discrete frequency can move the range's minimum or
        /// maximum, so the dividers are refreshed here as well.
        /// </summary>
        protected override void ProcedureFrequencyValueChanged(Guid scalarId,
            GuidPair definition,
            int indexInDefinition,
            ScalarBucket scalarBucket,
            int scalarIndex)
        {
            base.ProcedureFrequencyValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
            UpdateRateDivider(scalarBucket);
        }
        #endregion

        #endregion // overriding StepScalarHandler methods

        #endregion

        #region internal methods

        /// <summary>
        /// Does nothing unless the bucket has the transient rate divider scalar. Each divider
        /// string is 976.5625 divided by the start frequency, and that numerator is halved for each
        /// next divider. When a range is shown, the same quotient for the end frequency is appended
        /// after " - ".
        /// </summary>
        public static void UpdateRateDivider(ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(ARScalarIds.ArProcedureTransientRateDivider))
            {
                FrequencyRampType ramptype = OscillationStep.ConvertFrequencyRampTypeEntered(scalarBucket);
                OscillationRampType rampType = (OscillationRampType)((SuperValue)scalarBucket[ScalarIds.RampType]).GetInt();
                double endFrequency;
                bool doDisplayRange;
                // Returns the start frequency and sets endFrequency and whether a range is shown;
                // either frequency can come back as NaN.
                double startFrequency = GetFrequencyRange(scalarBucket, rampType,
                    ramptype, out endFrequency, out doDisplayRange);

                // The dividers are only computed when the start frequency is positive and, if a
                // range is shown, the end frequency is positive too. Otherwise every divider is
                // set to the unknown text, which also keeps zero from being used as a divisor.
                if (!double.IsNaN(startFrequency) && startFrequency > 0 &&
                    (!doDisplayRange || (!double.IsNaN(endFrequency) &&
                    endFrequency > 0)))
                {
                    // Worked example, with a period as decimal separator, for a start of 2 and an
                    // end of 8: the first entry is "488.28 - 122.07". The numerator then halves to
                    // 488.28125, so the second entry begins "244.14". After ten halvings the
                    // eleventh entry begins "0.48".
                    double currentTime = 976.5625;
                    foreach (Guid rateId in RateDividerScalarIds)
                    {
                        double value = currentTime / startFrequency;
                        string display = value.ToString("F2", CultureInfo.CurrentCulture);
                        if (doDisplayRange)
                        {
                            value = currentTime / endFrequency;
                            display = display + " - " + value.ToString("F2", CultureInfo.CurrentCulture);
                        }
                        ((SuperValue)scalarBucket[rateId]).SetValue(display);
                        // Halving after each entry ties the divider's position in
                        // RateDividerScalarIds to the power of two it uses, so that array's order
                        // matters.
                        currentTime /= 2;
                    }
                }
                else
                {
                    string unknown = Resources.RateDividerUnknown;
                    foreach (Guid rateId in RateDividerScalarIds)
                    {
                        ((SuperValue)scalarBucket[rateId]).SetValue(unknown);
                    }
                }
            }
        }

        /// <summary>
        /// For frequency, oscillation-time, discrete and static-oscillation ramp types, the
        /// frequency range is worked out. For every other ramp type a single start frequency is
        /// returned, with a NaN end and no range.
        /// </summary>
        private static double GetFrequencyRange(ScalarBucket scalarBucket, OscillationRampType rampType,
            FrequencyRampType frequencyRampType, out double endFrequency, out bool doDisplayRange)
        {
            // This is the start value for the non-discrete cases. The discrete branch replaces it
            // with the list minimum.
            double frequency = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequency]).GetDouble();

            if (rampType == OscillationRampType.Frequency || rampType == OscillationRampType.OscillationTime
                || rampType == OscillationRampType.Discrete || rampType == OscillationRampType.StaticOscillation)
            {
                // With discrete frequencies the range spans the smallest and largest list entries.
                // Angular values are converted to plain frequency first, so that the dividers are
                // always based on plain frequency.
                if (frequencyRampType == FrequencyRampType.Discrete)
                {
                    FrequencyType freqType = (FrequencyType)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyType]).GetInt();
                    // The range starts inverted, with Min set to double.MaxValue and Max set to
                    // double.MinValue, and is then updated with each entry.
                    DoubleRange range = new DoubleRange(double.MaxValue, double.MinValue);
                    Guid discreteId = freqType == FrequencyType.Frequency ?
                        RheologyScalarIds.ProcedureDiscreteFrequencies : RheologyScalarIds.ProcedureDiscreteAngularFrequencies;
                    for (int i = 0; i < ((ValueList)scalarBucket[discreteId]).Count; i++)
                    {
                        double value = ((ValueList)scalarBucket[discreteId]).GetDouble(i);
                        if (freqType != FrequencyType.Frequency)
                        {
                            value = ArInstrumentConversion.AngularFrequencyToFrequency(value);
                        }
                        range.Update(value);
                    }
                    // A range is shown only when the list has at least two entries. For a single
                    // entry the start and end are the same value, so one quotient is enough.
                    doDisplayRange = ((ValueList)scalarBucket[discreteId]).Count > 1 && range.Valid;
                    // If the range is not valid, both ends become NaN, and UpdateRateDivider turns
                    // that into the unknown text.
                    frequency = range.Valid ? range.Min : double.NaN;
                    endFrequency = range.Valid ? range.Max : double.NaN;
                }
                else
                {
                    // Linear and log frequency ramps show start to end. A single frequency shows
                    // only the start, and its end is NaN.
                    doDisplayRange = frequencyRampType != FrequencyRampType.Single;
                    endFrequency = doDisplayRange ? ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndFrequency]).GetDouble() : double.NaN;
                }
            }
            else
            {
                endFrequency = double.NaN;
                doDisplayRange = false;
            }

            return frequency;
        }

        /// <summary>
        /// On a bending geometry the frequency type is set to 0 and the angular start and end are
        /// set to 2π and 10·2π. The plain frequency scalars are then derived from the angular ones.
        /// The bending defaults must be written first so that they are the values copied.
        /// </summary>
        private void InitializeFrequency(ScalarBucket scalarBucket)
        {
            if (GeometryArHelper.IsBendingGeometry(Handler.Instrument.CurrentGeometry))
            {
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyType]).SetValue(0);
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAngularFrequency]).SetValue(2.0 * Math.PI);
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureEndAngularFrequency]).SetValue(10.0 * 2.0 * Math.PI);
            }
            // Each call pairs an angular scalar with its plain-frequency counterpart: start, end,
            // increment and the discrete list.
            UpdateFrequencyValue(scalarBucket, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureFrequency);
            UpdateFrequencyValue(scalarBucket, RheologyScalarIds.ProcedureEndAngularFrequency, RheologyScalarIds.ProcedureEndFrequency);
            UpdateFrequencyValue(scalarBucket, RheologyScalarIds.ProcedureAngularFrequencyIncrement, RheologyScalarIds.ProcedureFrequencyIncrement);
            UpdateFrequencyValue(scalarBucket, RheologyScalarIds.ProcedureDiscreteAngularFrequencies, RheologyScalarIds.ProcedureDiscreteFrequencies);
        }

        /// <summary>
        /// Converts an angular-frequency scalar into its plain-frequency partner. When the angular
        /// scalar is absent nothing changes; when it is present, the partner scalar must also be in
        /// the bucket.
        /// </summary>
        public static void UpdateFrequencyValue(ScalarBucket bucket, Guid angularFrequencyScalarId, Guid frequencyScalarId)
        {
            if (bucket.Contains(angularFrequencyScalarId))
            {
                var angular = (SuperValue)bucket[angularFrequencyScalarId];
                var frequency = (SuperValue)bucket[frequencyScalarId];
                // A list pair (the discrete frequencies) is converted value by value.
                if (angular.IsList)
                {
                    // The target list is resized to the source's count before copying, so entries
                    // left over from a longer earlier list are dropped.
                    frequency.Count = angular.Count;
                    for (int i = 0; i < angular.Count; i++)
                        frequency.SetValue(i, RheologyProcedureScalarHandler.AngularFrequencyToFrequency(angular.GetDouble(i)));
                }
                else
                {
                    frequency.SetValue(RheologyProcedureScalarHandler.AngularFrequencyToFrequency(angular.GetDouble()));
                }
            }
        }

        /// <summary>
        /// Chooses the minimum amplitude defaults from the amplitude ramp type: 0 uses the linear
        /// constants and 1 uses the log constants. Any other value returns without changing
        /// anything. A trigger other than the amplitude ramp type uses the linear constants.
        /// </summary>
        public static void RampTypeChanged(ScalarBucket scalarBucket, Guid scalarId, ArInstrument instrument)
        {
            bool shearStepMode = false;

            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType)
            {
                int index = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType]).GetInt();

                switch (index)
                {
                    case 0:
                        break;
                    case 1:
                        shearStepMode = true;
                        break;
                    default:
                        return;
                }
            }

            bool isLogRampSupported;
            // The lower bound of each dynamic limit range, for displacement, torque and linear
            // displacement, is passed on together with the default minimum for that quantity.
            DoubleRange displacementLimits = instrument.Limits.GetRange(RheologyLimitID.DynamicDisplacement, out isLogRampSupported);
            DoubleRange torqueLimits = instrument.Limits.GetRange(RheologyLimitID.DynamicTorque, out isLogRampSupported);
            DoubleRange axialDisplacementLimits = instrument.Limits.GetRange(RheologyLimitID.DynamicDisplacementLinear, out isLogRampSupported);

            // The linear and log constants currently hold equal values, so both branches pass the
            // same defaults.
            if (shearStepMode)
            {
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureOscillatoryDisplacement, displacementLimits.Min, DefaultMinimumDisplacementForLog);
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureOscillatoryTorque, torqueLimits.Min, DefaultMinimumTorqueForLog);
                SetMinimumIfLessThan(scalarBucket, ARScalarIds.ArProcedureOscillatoryAxialDisplacement, axialDisplacementLimits.Min, DefaultMinimumAxialDisplacementForLog);
            }
            else
            {
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureOscillatoryDisplacement, displacementLimits.Min, DefaultMinimumDisplacementForLinear);
                SetMinimumIfLessThan(scalarBucket, RheologyScalarIds.ProcedureOscillatoryTorque, torqueLimits.Min, DefaultMinimumTorqueForLinear);
                SetMinimumIfLessThan(scalarBucket, ARScalarIds.ArProcedureOscillatoryAxialDisplacement, axialDisplacementLimits.Min, DefaultMinimumAxialDisplacementForLinear);
            }
        }

        /// <summary>
        /// Picks a default angular start frequency for the new ramp type: 10 for single or linear
        /// and 100 for log. Any other ramp type keeps the current frequency. The rate dividers are
        /// rebuilt in every case.
        /// </summary>
        public static void FrequencyRampTypeChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            FrequencyRampType ramptype = OscillationStep.ConvertFrequencyRampTypeEntered(scalarBucket);
            switch (ramptype)
            {
                case FrequencyRampType.Single:
                    SetStartFrequency(10, scalarBucket);
                    break;
                case FrequencyRampType.Linear:
                    SetStartFrequency(10, scalarBucket);
                    break;
                case FrequencyRampType.Log:
                    SetStartFrequency(100, scalarBucket);
                    break;
            }
            UpdateRateDivider(scalarBucket);
        }

        /// <summary>
        /// Writes the default in the unit the user works in. The angular scalar is set directly for
        /// angular frequency; otherwise the plain frequency scalar gets the converted value.
        /// </summary>
        private static void SetStartFrequency(double angularFrequency, ScalarBucket scalarBucket)
        {
            FrequencyType freqType = (FrequencyType)((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequencyType]).GetInt();
            if (freqType == FrequencyType.AngularFrequency)
            {
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAngularFrequency]).SetValue(angularFrequency);
            }
            else
            {
                ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureFrequency]).SetValue(
                    ArInstrumentConversion.AngularFrequencyToFrequency(angularFrequency));
            }
        }

        /// <summary>
        /// While force and gap are being collected, a rate divider index of 0 is raised to 1. Any
        /// other index is left as it is, and nothing changes when collection is off.
        /// </summary>
        private static void CheckRateDivider(ScalarBucket scalarBucket)
        {
            bool collectAlignmentData = ((SuperValue)scalarBucket[ARScalarIds.ArProcedureTransientCollectForceAndGap]).GetBool();
            if (collectAlignmentData)
            {
                int index = ((SuperValue)scalarBucket[ARScalarIds.ArProcedureTransientRateDivider]).GetInt();
                if (index == 0)
                {
                    ((SuperValue)scalarBucket[ARScalarIds.ArProcedureTransientRateDivider]).SetValue(1);
                }
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Update the controlled variable pd and cd
        /// </summary>
        /// <param name="scalarBucket"></param>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            // A geometry change realigns the amplitude forms of whichever variable is controlled.
            // Torque and stress also rebuild displacement; displacement, strain and percent strain
            // also rebuild torque; the axial kinds rebuild only the axial forms.
            ControlledOscillationVariable controlledVariable = GetControlledOscillationVariable(scalarBucket);

            if ((controlledVariable == ControlledOscillationVariable.Torque) ||
                (controlledVariable == ControlledOscillationVariable.Stress))
            {
                UpdateControlledTorqueVariable(scalarBucket, controlledVariable);
            }
            else if ((controlledVariable == ControlledOscillationVariable.Displacement) ||
                     (controlledVariable == ControlledOscillationVariable.Strain) ||
                     (controlledVariable == ControlledOscillationVariable.PercentStrain))
            {
                UpdateControlledDisplacementVariable(scalarBucket, controlledVariable);
            }
            else if ((controlledVariable == ControlledOscillationVariable.AxialDisplacement) ||
                     (controlledVariable == ControlledOscillationVariable.AxialStrain) ||
                     (controlledVariable == ControlledOscillationVariable.AxialPercentStrain))
            {
                // Subtracting AxialVariableOffset (6) maps the axial members of
                // ControlledOscillationVariable onto ControlledAxialOscillationVariable. The two
                // enums must keep that fixed spacing.
                UpdateControlledAxialDisplacementVariable(scalarBucket, (ControlledAxialOscillationVariable)((int)controlledVariable - AxialVariableOffset));
            }

            // On a linear geometry the axial set is also realigned from its own axial controlled
            // variable, independently of the shear choice above.
            if (GeometryArHelper.GetIsLinearGeometry(Handler.Instrument.CurrentGeometry))
            {
                ControlledAxialOscillationVariable controlledAxialVariable = GetControlledAxialOscillationVariable(scalarBucket);

                if ((controlledAxialVariable == ControlledAxialOscillationVariable.AxialDisplacement) ||
                    (controlledAxialVariable == ControlledAxialOscillationVariable.AxialStrain) ||
                    (controlledAxialVariable == ControlledAxialOscillationVariable.AxialPercentStrain))
                {
                    UpdateControlledAxialDisplacementVariable(scalarBucket, controlledAxialVariable);
                }
            }
        }

        /// <summary>
        /// Rebuilds the torque forms from the controlled torque or stress, then the displacement
        /// forms from displacement.
        /// </summary>
        private void UpdateControlledTorqueVariable(ScalarBucket scalarBucket, ControlledOscillationVariable controlledVariable)
        {
            if (controlledVariable == ControlledOscillationVariable.Torque)
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
            }
            else
            {
                UpdateTorqueOrStressFrom(TorqueIndex.Stress, scalarBucket);
            }
            UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
        }
        /// <summary>
        /// Rebuilds the displacement forms from the controlled kind. Any value other than
        /// displacement or strain is treated as percent strain. Torque is then rebuilt from torque.
        /// </summary>
        private void UpdateControlledDisplacementVariable(ScalarBucket scalarBucket, ControlledOscillationVariable controlledVariable)
        {
            if (controlledVariable == ControlledOscillationVariable.Displacement)
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
            }
            else if (controlledVariable == ControlledOscillationVariable.Strain)
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
            }
            else
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            }
            UpdateTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);
        }
        /// <summary>
        /// Same mapping for the axial set. Any value other than axial displacement or axial strain
        /// falls to percent strain.
        /// </summary>
        private void UpdateControlledAxialDisplacementVariable(ScalarBucket scalarBucket, ControlledAxialOscillationVariable controlledVariable)
        {
            if (controlledVariable == ControlledAxialOscillationVariable.AxialDisplacement)
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
            }
            else if (controlledVariable == ControlledAxialOscillationVariable.AxialStrain)
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
            }
            else
            {
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            }
        }

        /// <summary>
        /// Applies the chosen torque or stress source to the start, end and discrete-list torque
        /// scalar sets.
        /// </summary>
        private void UpdateTorqueOrStressFrom(TorqueIndex scalarIndex, ScalarBucket scalarBucket)
        {
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.OscillatoryTorqueScalars, scalarBucket);
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.EndOscillatoryTorqueScalars, scalarBucket);
            TorqueListValueChanged(scalarIndex, ArProcedureScalarHandler.DiscreteOscillatoryTorqueScalars, scalarBucket);
        }

        /// <summary>
        /// Applies the chosen displacement source to the start, end and discrete-list displacement
        /// scalar sets.
        /// </summary>
        private void UpdateDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.OscillatoryDisplacementScalars, scalarBucket);
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.EndOscillatoryDisplacementScalars, scalarBucket);
            DisplacementListValueChanged(scalarIndex, ArProcedureScalarHandler.DiscreteOscillatoryDisplacementScalars, scalarBucket);
        }

        /// <summary>
        /// The axial set also includes an increment group, which the shear displacement update does
        /// not touch.
        /// </summary>
        private void UpdateAxialDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.OscillatoryAxialDisplacementScalars, scalarBucket);
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.EndOscillatoryAxialDisplacementScalars, scalarBucket);
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.OscillatoryAxialDisplacementIncrementScalars, scalarBucket);
            AxialDisplacementListValueChanged(scalarIndex, ArProcedureScalarHandler.DiscreteOscillatoryAxialDisplacementScalars, scalarBucket);
        }
        #endregion

        #region private members

        /// <summary>
        /// Lower floors for amplitudes, passed to SetMinimumIfLessThan alongside the instrument's
        /// own limit minimum. Displacement is in radians, torque in N.m and axial displacement in
        /// meters.
        /// </summary>
        private const double DefaultMinimumDisplacementForLinear = 0.00001;
        private const double DefaultMinimumDisplacementForLog = 0.00001; // Radians
        private const double DefaultMinimumTorqueForLinear = 0.00001; // N.m
        private const double DefaultMinimumTorqueForLog = 0.00001; // N.m
        private const double DefaultMinimumAxialDisplacementForLinear = 0.0000001; // meters
        private const double DefaultMinimumAxialDisplacementForLog = 0.0000001; // meters

        /// <summary>
        /// The fixed distance between an axial member of ControlledOscillationVariable and the
        /// matching ControlledAxialOscillationVariable member.
        /// </summary>
        private const int AxialVariableOffset = 6;

        /// <summary>
        /// Eleven divider scalars, filled in this order. The entry at position k gets 976.5625
        /// halved k times, divided by the frequency.
        /// </summary>
        private static readonly Guid[] RateDividerScalarIds =
        {
                ARScalarIds.ArProcedureTransientRateDivider0,
                ARScalarIds.ArProcedureTransientRateDivider1,
                ARScalarIds.ArProcedureTransientRateDivider2,
                ARScalarIds.ArProcedureTransientRateDivider3,
                ARScalarIds.ArProcedureTransientRateDivider4,
                ARScalarIds.ArProcedureTransientRateDivider5,
                ARScalarIds.ArProcedureTransientRateDivider6,
                ARScalarIds.ArProcedureTransientRateDivider7,
                ARScalarIds.ArProcedureTransientRateDivider8,
                ARScalarIds.ArProcedureTransientRateDivider9,
                ARScalarIds.ArProcedureTransientRateDivider10
            };

        #endregion
    }
}
