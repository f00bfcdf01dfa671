/*
 * Keeps the scalars of an orthogonal oscillation step consistent when a procedure is created, when
 * its geometry changes and when any single scalar is edited. ProcedureCreated seeds several groups
 * of values, then hands over to the base class: torque, velocity, shear and axial displacement,
 * the two controlled-variable choices, the frequencies and the rate-divider text.
 * ProcedureScalarChanged routes each changed id to a helper. Shear and axial amplitudes are held
 * both as separate components and as a resultant with an ortho ratio, and the fixed-resultant mode
 * decides which side is derived from the other. Every value read or written lives in the
 * ScalarBucket passed to each call; the class itself holds only static constants.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Base scalar event handler that initializes and routes expected events.
    /// </summary>
    internal class OrthogonalStepScalarHandler : StepScalarHandler
    {
        #region Constants

        /// <summary>
        /// Passes the procedure handler to the base class. Handler.Instrument and
        /// Handler.GetOscillationTimeDefinition, used further down, are reached through it.
        /// </summary>
        public OrthogonalStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
        {
        }

        // For testing
        protected OrthogonalStepScalarHandler()
        {
        }

        /// <summary>
        /// Default floor for the shear displacement under a linear amplitude ramp: 0.1 × (1/10000)
        /// = 1e-5 in the scalar's own units. RampTypeChanged passes it to SetMinimumIfLessThan
        /// together with the instrument's limit minimum.
        /// </summary>
        private const double DefaultMinimumDisplacementForLinear = 0.1d * (1.0d / 10000.0d); // 0.1 microns
        /// <summary>
        /// Log-ramp counterpart of the linear floor above, with the same value of 1e-5. It is
        /// chosen when the amplitude ramp type reads Log.
        /// </summary>
        private const double DefaultMinimumDisplacementForLog = 0.1d * (1.0d / 10000.0d); // 0.1 microns
        /// <summary>
        /// Torque floors of the same form, 0.1 × (1/10000) = 1e-5 for both linear and log ramps.
        /// Nothing in this class reads them.
        /// </summary>
        private const double DefaultMinimumTorqueForLinear = 0.1d * (1.0d / 10000.0d);
        private const double DefaultMinimumTorqueForLog = 0.1d * (1.0d / 10000.0d);

        /// <summary>
        /// Default floor for the axial displacement under a linear ramp: 1/10000000 = 1e-7, a
        /// hundred times smaller than the shear floor.
        /// </summary>
        private const double DefaultMinimumAxialDisplacementForLinear =
            (1.0d / 10000000.0d); // 1 nanometer

        /// <summary>
        /// Log-ramp counterpart of the axial floor, also 1e-7.
        /// </summary>
        private const double DefaultMinimumAxialDisplacementForLog =
            (1.0d / 10000000.0d); // 1 nanometer

        /// <summary>
        /// Eleven display scalars, one per halving of the candidate sample rate. UpdateRateDivider
        /// writes entry i from the rate 976.5625 / 2^i, so the order of this array fixes which id
        /// gets which rate.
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

        #endregion Constants

        // The geometry has changed. Update whatever may be derived from that.
        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            // Only the controlled-variable groups are recomputed here. Converting between
            // displacement and strain depends on the geometry, so the values derived from the
            // controlled representation are rebuilt from it.
            UpdateControlledVariable(scalarBucket);
        }

        // The procedure data has each been loaded into a scalar bucket. Give us a chance to initialize or update it.
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // When the procedure creates, it overrides all the individual controlled variables with a controlled flow variable and vice versa.

            #region Initialize the InitialTorqueOrStress: This will set the value for: ProcedureOscillationControlledTorqueOrStress

            UpdateFlowTorqueOrStressFrom(TorqueIndex.Torque, scalarBucket);

            #endregion Initialize the InitialTorqueOrStress: This will set the value for: ProcedureOscillationControlledTorqueOrStress

            #region Initialize the InitialShearRateOrVelocity : This will set the value for ProcedureOscillationControlledShearRateOrVelocity

            // Shear rate or velocity is rebuilt from the Rate entry, just as the torque group
            // above is rebuilt from Torque. This settles the flow values before the displacement
            // groups are filled.
            UpdateFlowShearRateOrVelocityFrom(VelocityIndex.Rate, scalarBucket);

            #endregion Initialize the InitialShearRateOrVelocity: This will set the value for ProcedureOscillationControlledShearRateOrVelocity

            #region Initialize the Displacement: OSP 2D and OSP Flow and OSP Flow 2D

            // Both the shear and the axial displacement families are derived from their
            // percent-strain entries at creation. This holds whatever controlled variable is later
            // chosen.
            UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);

            #endregion Initialize the Displacement: OSP 2D and OSP Flow and OSP Flow 2D

            #region Initialize the controlled variable: OSP 2D and OSP Flow

            // Find may return null or any text. string.Compare ranks null below every string, so
            // only a case-insensitive "strain" selects strain control; null or anything else falls
            // to displacement.
            var preferences = ApplicationHelper.VariablePreferences;
            var preferredStrain = preferences.Find("Strain");

            // Controlled values will be strain and displacement
            // Use strain if the preference is strain, otherwise, display displacement
            ControlledOsp2DVariable osp2DControlled =
                ((string.Compare(preferredStrain, "strain", StringComparison.OrdinalIgnoreCase) == 0) ?
                ControlledOsp2DVariable.Strain :
                ControlledOsp2DVariable.Displacement);

            // Both controlled-variable scalars store the enum as an int.
            // GetControlledAxialOscillationVariable and similar readers cast it straight back.
            scalarBucket[OrthogonalStepScalars.Osp2DControlledVariableId].SetValue((int)osp2DControlled);

            // Makes the same preference test as for 2D, but maps it onto the axial enum. The two
            // controlled variables therefore always start in agreement.
            ControlledAxialOscillationVariable ospFlowControlled =
                ((string.Compare(preferredStrain, "strain", StringComparison.OrdinalIgnoreCase) == 0) ?
                ControlledAxialOscillationVariable.AxialStrain :
                ControlledAxialOscillationVariable.AxialDisplacement);

            scalarBucket[OrthogonalStepScalars.OspFlowControlledVariableId].SetValue((int)ospFlowControlled);

            #endregion Initialize the controlled variable: OSP 2D and OSP Flow


            // Frequencies and then the rate dividers are set before base.ProcedureCreated runs.
            // This order ensures the divider text is built from frequency scalars already brought
            // into line.
            InitializeFrequency(scalarBucket);
            
            UpdateRateDivider(scalarBucket);
            
            // The base class runs last, after every value above has been written to the bucket.
            base.ProcedureCreated(scalarBucket);
        }

        // A scalar value has changed. Respond if you're interested. E.g., update your UI.
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            // The base handler sees every change first. The checks below then layer
            // orthogonal-specific behaviour on top.
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

            // The next three checks are independent ifs, so one scalar id could trigger more than
            // one of them. The chain after them is exclusive.
            if (scalarId == RheologyScalarIds.ProcedureFrequencyRampType)
            {
                FrequencyRampTypeChanged(scalarBucket, scalarId);
            }

            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType
                || scalarId == ARScalarIds.ARProcedureRampMode)
            {
                // The instrument is needed because the new displacement minimums come from its
                // limit ranges.
                RampTypeChanged(scalarBucket, scalarId, Handler.Instrument);
            }

            // Any change to the controlled variable or to its stress or strain type is handed to
            // OscillationStep as one global update, not handled field by field.
            if (scalarId == ARScalarIds.ARProcedureOscillationControlledVariable ||
                scalarId == ARScalarIds.ARProcedureControlledStressType ||
                scalarId == ARScalarIds.ARProcedureControlledStrainType)
            {
                // Global change for all the controlled variables
                OscillationStep.OscillationControlledTypeChanged(scalarBucket);
            }

          

            int indexInDefinition;
            // A non-null definition means the id belongs to an oscillation time pair, and
            // indexInDefinition tells which member of the pair changed. That case takes priority
            // over every later branch.
            GuidPair definition = Handler.GetOscillationTimeDefinition(scalarId, out indexInDefinition);
            if (definition != null)
            {
                ProcedureOscillationTimeValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            }            
            else if (scalarId == ARScalarIds.ARProcedureHarmonicRatio)
            {
                OscillationStep.CalculateTotalMultiplier(scalarBucket);
            }
            else if (scalarId == ARScalarIds.ArProcedureTransientCollectForceAndGap)
            {
                // Turning force-and-gap collection on or off only touches the rate divider. No
                // other scalar is revisited.
                CheckRateDivider(scalarBucket);
            }
            // Check which Resultant is used and display also the component variable in the UI
            else if (scalarId == RheologyScalarIds.ProcedureResultantDisplacement ||
                     scalarId == RheologyScalarIds.ProcedureResultantStrain ||
                     scalarId == RheologyScalarIds.ProcedureResultantStrainPercent ||
                     scalarId == RheologyScalarIds.ProcedureOrthoStrainRatio)
            {
                // Editing the resultant or the ratio splits them back into shear and axial
                // components. The split happens only in fixed-resultant mode.
                ResultantDisplacementChanged(scalarBucket);
            }
            // Check which Component is used and display also the resultant variable in the UI
            else if (scalarId == RheologyScalarIds.ProcedureOscStrainZero ||
                scalarId == RheologyScalarIds.ProcedureOscStrainZeroPercent ||
                scalarId == RheologyScalarIds.ProcedureOSPShearOscDisplacement ||
                scalarId == RheologyScalarIds.ProcedureOrthoStrain ||
                scalarId == RheologyScalarIds.ProcedureOrthoStrainPercent ||
                scalarId == RheologyScalarIds.ProcedureOrthoDisplacement)
            {
                // Editing any shear or axial component recomputes the resultant and the ratio.
                // This happens only when not in fixed-resultant mode.
                ComponentDisplacementChanged(scalarBucket);
            }
            // Change the Component values depending on the mode
            else if (scalarId == RheologyScalarIds.ProcedureOSPShearMode)
            {
                // A change of shear mode resets the amplitudes to mode-specific defaults.
                OspModeChanged(scalarBucket);
            }
        }

        #region CommandModel Property Changed Handlers

        #region Displacement

        protected override void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition,
            int indexInDefinition, ScalarBucket scalarBucket)
        {
            // Request to change the displacement of the shear OSP part
            var controlling = OrthogonalStepHandler.GetControlling(scalarBucket);
            // For the three shear control modes, the specific scalarId and definition are ignored.
            // The whole shear and axial family is rebuilt from the controlled representation, so
            // the edited value is overwritten with one derived from the controlling entry.
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    UpdateOsp2DControlledDisplacementVariable(scalarBucket, controlling);
                    break;
                default:
                    // do the normal conversion to radians
                    base.ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition,
                        scalarBucket);
                    break;
            }
        }

        /// <summary>
        /// Overload with a scalarIndex. Dispatch is the same as the overload above, and only the
        /// base fallback receives the extra index.
        /// </summary>
        protected override void ProcedureDisplacementValueChanged(Guid scalarId, GuidTriple definition,
            int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            // Request to change the displacement of the shear OSP part
            var controlling = OrthogonalStepHandler.GetControlling(scalarBucket);
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    UpdateOsp2DControlledDisplacementVariable(scalarBucket, controlling);
                    break;
                default:
                    // do the normal conversion to radians
                    base.ProcedureDisplacementValueChanged(scalarId, definition, indexInDefinition,
                        scalarBucket, scalarIndex);
                    break;
            }
        }

        #endregion

        #region Axial Displacement
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition,
            int indexInDefinition, ScalarBucket scalarBucket)
        {
            // Request to change the displacement of the shear OSP part
            var controlling = OrthogonalStepHandler.GetControlling(scalarBucket);
            // This axial overload consults the overall controlling variable. Shear modes rebuild
            // both families, and the three axial modes rebuild only the axial family with the
            // matching axial enum member.
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    UpdateOsp2DControlledDisplacementVariable(scalarBucket, controlling);
                    break;
                case ControlledOscillationVariable.AxialDisplacement:
                    UpdateOspFlowControlledDisplacementVariable(scalarBucket, ControlledAxialOscillationVariable.AxialDisplacement);
                    break;
                case ControlledOscillationVariable.AxialStrain:
                    UpdateOspFlowControlledDisplacementVariable(scalarBucket, ControlledAxialOscillationVariable.AxialStrain);
                    break;
                case ControlledOscillationVariable.AxialPercentStrain:
                    UpdateOspFlowControlledDisplacementVariable(scalarBucket, ControlledAxialOscillationVariable.AxialPercentStrain);
                    break;
                default:
                    // do the normal conversion to radians
                    base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition,
                        scalarBucket);
                    break;
            }
        }

        /// <summary>
        /// Casts the stored int without checking it. A value outside the named members reaches the
        /// default branch of the caller and so goes to the base handler.
        /// </summary>
        private static ControlledAxialOscillationVariable GetControlledAxialOscillationVariable(ScalarBucket scalarBucket)
        {
            ControlledAxialOscillationVariable v = (ControlledAxialOscillationVariable)
                scalarBucket[ARScalarIds.ARProcedureOscillationAxialControlledVariable].GetInt();
            return v;
        }
        /// <summary>
        /// Unlike the four-argument overload, this one reads the separate axial controlled-variable
        /// scalar rather than GetControlling. It therefore rebuilds only the axial family.
        /// </summary>
        protected override void ProcedureAxialDisplacementValueChanged(Guid scalarId, GuidTriple definition,
            int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            // Request to change the displacement of the Axial OSP part
            var v = GetControlledAxialOscillationVariable(scalarBucket);
            switch (v)
            {
                case ControlledAxialOscillationVariable.AxialDisplacement:
                case ControlledAxialOscillationVariable.AxialStrain:
                case ControlledAxialOscillationVariable.AxialPercentStrain:
                    UpdateOspFlowControlledDisplacementVariable(scalarBucket, v);
                    break;
                default:
                    // do the normal conversion to radians
                    base.ProcedureAxialDisplacementValueChanged(scalarId, definition, indexInDefinition,
                        scalarBucket, scalarIndex);
                    break;
            }
        }        

        #endregion

        #region Frequency
        /// <summary>
        /// The base conversion runs first, so UpdateRateDivider reads the frequency scalars after
        /// they have been updated.
        /// </summary>
        protected override void ProcedureFrequencyValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            base.ProcedureFrequencyValueChanged(scalarId, definition, indexInDefinition, scalarBucket);
            UpdateRateDivider(scalarBucket);
        }

        protected override void ProcedureFrequencyValueChanged(Guid scalarId, GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket, int scalarIndex)
        {
            base.ProcedureFrequencyValueChanged(scalarId, definition, indexInDefinition, scalarBucket, scalarIndex);
            UpdateRateDivider(scalarBucket);
        }

        /// <summary>
        /// Rebuilds the eleven rate-divider display strings. The rebuild happens only when the
        /// bucket has the transient rate-divider scalar, and only for a single-frequency ramp, a
        /// dynamic oscillation ramp or a transient ramp; in every other case the strings are left
        /// untouched.
        /// </summary>
        public static void UpdateRateDivider(ScalarBucket scalarBucket)
        {
            if (scalarBucket.Contains(ARScalarIds.ArProcedureTransientRateDivider))
            {
                FrequencyRampType frequencyRampType =
                    OscillationStep.ConvertFrequencyRampTypeEntered(scalarBucket);
                OrthogonalOscRampType rampType =
                    (OrthogonalOscRampType)scalarBucket[ScalarIds.RampType].GetInt();
                if (frequencyRampType == FrequencyRampType.Single ||
                    rampType == OrthogonalOscRampType.Dynamic_Oscillation ||
                    rampType == OrthogonalOscRampType.Transient)
                {
                    Guid[] rateDividerArray = RateDividerScalarIds;

                    bool doDisplayRange;
                    double endFrequency;
                    // startFrequency comes from the return value, and endFrequency and
                    // doDisplayRange from the out parameters. endFrequency is only meaningful when
                    // doDisplayRange is true.
                    double startFrequency = GetFrequencyRange(scalarBucket, rampType, frequencyRampType,
                                                              out endFrequency, out doDisplayRange);

                    // Work around the PANinternalError 
                    if (!double.IsNaN(startFrequency) && startFrequency > 0.0 &&
                        (!doDisplayRange || (!double.IsNaN(endFrequency) && endFrequency > 0.0)))
                    {
                        // The rate is halved after each scalar. With a start frequency of 8,
                        // divider 0 shows "122.07" and divider 1 shows "61.04". If a range is
                        // shown with an end of 2, divider 0 reads "122.07 - 488.28".
                        double candidateMaxSampleRate = 976.5625;
                        foreach (var scalarId in rateDividerArray)
                        {
                            double sampleDivider = candidateMaxSampleRate / startFrequency;
                            // Formatting uses the current culture, so the decimal separator
                            // follows the user's locale. The string is for display and is not
                            // meant to be parsed back.
                            string valueString = sampleDivider.ToString("F2", CultureInfo.CurrentCulture);
                            if (doDisplayRange)
                            {
                                sampleDivider = candidateMaxSampleRate / endFrequency;
                                valueString = valueString + " - " + sampleDivider.ToString("F2", CultureInfo.CurrentCulture);
                            }

                            scalarBucket[scalarId].SetValue(valueString);
                            candidateMaxSampleRate /= 2.0;

                        }
                    }
                    else
                    {
                        // A NaN or non-positive start frequency, or the same fault in a displayed
                        // end frequency, would give infinite or meaningless ratios. In that case
                        // every divider shows the resource text instead.
                        string valueString = Resources.RateDividerUnknown;
                        foreach (var scalarId in rateDividerArray)
                        {
                            scalarBucket[scalarId].SetValue(valueString);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the frequency to divide by first and reports through the out parameters whether
        /// a second, end value should be shown.
        /// </summary>
        private static double GetFrequencyRange(ScalarBucket scalarBucket,
            OrthogonalOscRampType rampType,
            FrequencyRampType frequencyRampType,
            out double endFrequency, out bool doDisplayRange)
        {
            // This is the default start value. The discrete branch replaces it with the smallest
            // listed frequency.
            double startFrequency = scalarBucket[OrthogonalStepScalars.OspFrequencyId].GetDouble();

            // A range is considered for any dynamic oscillation ramp, and for a transient ramp
            // only when the frequency ramp is not Single.
            if ((rampType == OrthogonalOscRampType.Dynamic_Oscillation) ||
                (rampType == OrthogonalOscRampType.Transient &&
                 frequencyRampType != FrequencyRampType.Single))
            {
                if (frequencyRampType == FrequencyRampType.Discrete)
                {
                    FrequencyType frequencyType = (FrequencyType)scalarBucket[RheologyScalarIds.ProcedureFrequencyType].GetInt();
                    // The range starts inverted, at MaxValue to MinValue, so the first Update sets
                    // both ends.
                    DoubleRange range = new DoubleRange(Double.MaxValue, Double.MinValue);
                    Guid discreetScalarId = (frequencyType == FrequencyType.Hz) ?
                        RheologyScalarIds.ProcedureDiscreteOspFreqs : RheologyScalarIds.ProcedureDiscreteAngularOspFreqs;
                    // Lists entered as angular frequency are converted value by value, so the
                    // range is always built in the same frequency unit as the non-discrete path.
                    for (int i = 0; i < scalarBucket[discreetScalarId].Count; i++)
                    {
                        double value = scalarBucket[discreetScalarId].GetDouble(i);
                        if (frequencyType != FrequencyType.Hz) // angular frequency
                        {
                            // They are entered in Radians/sec, so must be converted
                            value = ArInstrumentConversion.AngularFrequencyToFrequency(value);
                        }
                        range.Update(value);
                    }
                    // A one-entry list gives doDisplayRange false, so only the start ratio is
                    // printed. When the range is not Valid, both ends become NaN and the caller
                    // shows the unknown text.
                    doDisplayRange = (scalarBucket[discreetScalarId].Count > 1 && range.Valid);
                    startFrequency = range.Valid ? range.Min : double.NaN;
                    endFrequency = range.Valid ? range.Max : double.NaN;
                }
                else // Linear sweep or Log Sweep
                {
                    // Set as one under transient
                    doDisplayRange = true;
                    // For a linear or log sweep, the start stays at OspFrequencyId and the end is
                    // read directly. The two are not ordered, so the start may exceed the end.
                    endFrequency = scalarBucket[OrthogonalStepScalars.EndOspFrequencyId].GetDouble();
                }
            }
            else  // single, most straightforward
            {
                // Set as one under transient
                endFrequency = double.NaN;// default
                doDisplayRange = false;

            }

            return startFrequency;
        }

        private void InitializeFrequency(ScalarBucket scalarBucket)
        {
            // Each call pairs an angular scalar with its matching frequency scalar: start, end,
            // increment and the discrete list. All four pairs are handled at creation.
            OscillationStepScalarHandler.UpdateFrequencyValue(scalarBucket,
                OrthogonalStepScalars.OspAngularFrequencyId, OrthogonalStepScalars.OspFrequencyId);
            OscillationStepScalarHandler.UpdateFrequencyValue(scalarBucket,
                OrthogonalStepScalars.EndOspAngularFrequencyId, OrthogonalStepScalars.EndOspFrequencyId);
            OscillationStepScalarHandler.UpdateFrequencyValue(scalarBucket,
                OrthogonalStepScalars.OspAngularFrequencyIncrementId, OrthogonalStepScalars.OspFrequencyIncrementId);

            // Discrete frequencies
            OscillationStepScalarHandler.UpdateFrequencyValue(scalarBucket,
                OrthogonalStepScalars.OspDiscreteAngularFrequenciesId, OrthogonalStepScalars.OspDiscreteFrequenciesId);
        }

        /// <summary>
        /// Static so it can be called without an instance. It resets the shear and axial
        /// displacement floors when the amplitude ramp type or the AR ramp mode changes.
        /// </summary>
        public static void RampTypeChanged(ScalarBucket scalarBucket, Guid scalarId, ArInstrument instrument)
        {
            bool isLog = false;

            DoubleRange displacementRange, axialDisplacementRange;

            // For the amplitude ramp id, any value other than Linear or Log returns early with
            // nothing changed. For ARProcedureRampMode, isLog stays false and the linear floors
            // are applied.
            if (scalarId == RheologyScalarIds.ProcedureAmplitudeRampType)
            {
                int rampType = scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType].GetInt();
                switch (rampType)
                {
                    case (int)ArDynamicOscillationRampType.Linear:
                        break;
                    case (int)ArDynamicOscillationRampType.Log:
                        isLog = true;
                        break;
                    default:
                        return;
                }
            }

            bool on;
            // Both limit ranges are read before branching. Each branch then pairs the instrument
            // minimum with the matching default floor for SetMinimumIfLessThan.
            displacementRange = instrument.Limits.GetRange(RheologyLimitID.DynamicDisplacement, out on);
            axialDisplacementRange = instrument.Limits.GetRange(RheologyLimitID.OrthoDisplacementRange, out on);

            if (isLog)
            {
                StepScalarHandler.SetMinimumIfLessThan(scalarBucket,
                      OrthogonalStepScalars.Osp2DShearDisplacementId, displacementRange.Min, DefaultMinimumDisplacementForLog);
                StepScalarHandler.SetMinimumIfLessThan(scalarBucket,
                     OrthogonalStepScalars.Osp2DAxialDisplacementId, axialDisplacementRange.Min, DefaultMinimumAxialDisplacementForLog);
            }
            else
            {
                StepScalarHandler.SetMinimumIfLessThan(scalarBucket,
                    OrthogonalStepScalars.Osp2DShearDisplacementId, displacementRange.Min, DefaultMinimumDisplacementForLinear);
                StepScalarHandler.SetMinimumIfLessThan(scalarBucket,
                    OrthogonalStepScalars.Osp2DAxialDisplacementId, axialDisplacementRange.Min, DefaultMinimumAxialDisplacementForLinear);
            }
        }

        /// <summary>
        /// Applies default start and end values for the newly chosen frequency ramp, then refreshes
        /// dependent settings. Discrete and any other unlisted ramp types keep the current
        /// frequencies.
        /// </summary>
        public static void FrequencyRampTypeChanged(ScalarBucket scalarBucket, Guid scalarId)
        {
            FrequencyRampType f = OrthogonalStepHandler.GetFrequencyRampTypeEntered(scalarBucket);
            switch (f)
            {
                case FrequencyRampType.Single:
                    // Set the default start frequency for this
                    SetStartFrequency(10.0,
                        scalarBucket);
                    break;
                case FrequencyRampType.Linear:
                    // Set the default start and end frequencies for this
                    SetStartFrequency(10.0,
                        scalarBucket);
                    SetEndFrequency(1.0,
                        scalarBucket);
                    break;
                case FrequencyRampType.Log:
                    // Set the default start and end frequencies for this
                    SetStartFrequency(100.0,
                        scalarBucket);
                    SetEndFrequency(0.1,
                        scalarBucket);
                    break;
            }

            if (scalarBucket.Contains(ScalarIds.RampType) && scalarBucket.Contains(RheologyScalarIds.ProcedureOscAcqMode))
            {
                OrthogonalOscRampType rampType = (OrthogonalOscRampType)scalarBucket[ScalarIds.RampType].GetInt();
                // A switch to discrete-frequency ramping forces the acquisition mode to 0. This
                // runs only when both the ramp type and the acquisition mode scalars are present.
                if (rampType == OrthogonalOscRampType.DiscreteFrequency)
                {
                    scalarBucket[RheologyScalarIds.ProcedureOscAcqMode].SetValue(0);
                }
            }

            // The rate dividers are rebuilt last so they reflect the defaults just written.
            UpdateRateDivider(scalarBucket);
        }

        /// <summary>
        /// In angular mode the value goes to the angular scalar unchanged. Otherwise it is
        /// converted with AngularFrequencyToFrequency and written to the frequency scalar, and the
        /// other scalar of the pair is not written here.
        /// </summary>
        private static void SetStartFrequency(double angularFrequency, ScalarBucket scalarBucket)
        {
            FrequencyType v = (FrequencyType)scalarBucket[RheologyScalarIds.ProcedureFrequencyType].GetInt();
            if (v == FrequencyType.AngularFrequency)
                scalarBucket[OrthogonalStepScalars.OspAngularFrequencyId].SetValue(angularFrequency);
            else
                scalarBucket[OrthogonalStepScalars.OspFrequencyId].SetValue(
                    ArInstrumentConversion.AngularFrequencyToFrequency(angularFrequency));
        }

        /// <summary>
        /// Same split as SetStartFrequency, applied to the end-frequency pair.
        /// </summary>
        private static void SetEndFrequency(double angularFrequency, ScalarBucket scalarBucket)
        {
            FrequencyType v = (FrequencyType)scalarBucket[RheologyScalarIds.ProcedureFrequencyType].GetInt();
            if (v == FrequencyType.AngularFrequency)
                scalarBucket[OrthogonalStepScalars.EndOspAngularFrequencyId].SetValue(angularFrequency);
            else
                scalarBucket[OrthogonalStepScalars.EndOspFrequencyId].SetValue(
                    ArInstrumentConversion.AngularFrequencyToFrequency(angularFrequency));
        }

        #endregion

        #region Frequency
        /// <summary>
        /// When force-and-gap collection is on, a divider of 0 is raised to 1, and any other value
        /// is kept. When collection is off, nothing changes.
        /// </summary>
        private static void CheckRateDivider(ScalarBucket scalarBucket)
        {
            bool collectAxialAndGap =
                scalarBucket[ARScalarIds.ArProcedureTransientCollectForceAndGap].GetBool();
            if (collectAxialAndGap)
            {
                int rateDivider =
                    scalarBucket[ARScalarIds.ArProcedureTransientRateDivider].GetInt();
                if (rateDivider == 0)
                {
                    scalarBucket[ARScalarIds.ArProcedureTransientRateDivider].SetValue(1);
                }
            }
        }
        #endregion
        // The geometry has changed. Update whatever may be derived from that.
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            // Geometry changes recompute only the family that matches the current controlling
            // variable. Torque or velocity control falls through with no update.
            ControlledOscillationVariable controlling = OrthogonalStepHandler.GetControlling(scalarBucket);
            switch (controlling)
            {
                case ControlledOscillationVariable.Displacement:
                case ControlledOscillationVariable.Strain:
                case ControlledOscillationVariable.PercentStrain:
                    UpdateOsp2DControlledDisplacementVariable(scalarBucket, controlling);
                    break;
                case ControlledOscillationVariable.AxialDisplacement:
                case ControlledOscillationVariable.AxialStrain:
                case ControlledOscillationVariable.AxialPercentStrain:
                    // Subtracting 6 maps the axial members of ControlledOscillationVariable onto
                    // ControlledAxialOscillationVariable. This relies on the numeric values of the
                    // two enums staying exactly 6 apart, and reordering either enum would pick the
                    // wrong axial variable.
                    UpdateOspFlowControlledDisplacementVariable(scalarBucket, (ControlledAxialOscillationVariable)((int)controlling - 6));
                    break;
            }
        }
       
        /// <summary>
        /// Rebuilds both the shear and axial families from the same source index. Any value other
        /// than Displacement or Strain is treated as percent strain.
        /// </summary>
        protected void UpdateOsp2DControlledDisplacementVariable(ScalarBucket scalarBucket, ControlledOscillationVariable controlledVariable)
        {
            if (controlledVariable == ControlledOscillationVariable.Displacement)
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Displacement, scalarBucket);
            }
            else if (controlledVariable == ControlledOscillationVariable.Strain)
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.Strain, scalarBucket);
            }
            else
            {
                UpdateDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
                UpdateAxialDisplacementOrStrainFrom(DisplacementIndex.PercentStrain, scalarBucket);
            }
        }

        /// <summary>
        /// Rebuilds only the axial family. Any value other than AxialDisplacement or AxialStrain is
        /// treated as axial percent strain.
        /// </summary>
        protected void UpdateOspFlowControlledDisplacementVariable(ScalarBucket scalarBucket, ControlledAxialOscillationVariable controlledVariable)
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

        #endregion

        #region Update from known value

        private void UpdateFlowTorqueOrStressFrom(TorqueIndex scalarIndex, ScalarBucket scalarBucket)
        {
            // The torque group is handed to the base TorqueValueChanged with Torque chosen as the
            // known entry.
            TorqueValueChanged(scalarIndex, ArProcedureScalarHandler.TorqueScalars, scalarBucket);
        }

        private void UpdateFlowShearRateOrVelocityFrom(VelocityIndex scalarIndex, ScalarBucket scalarBucket)
        {
            VelocityValueChanged(scalarIndex, ArProcedureScalarHandler.AngularVelocityScalars, scalarBucket);
        }

        /// <summary>
        /// The same source index is applied to four shear groups, in order: start, end, increment
        /// and the discrete list, which goes through the list variant.
        /// </summary>
        private void UpdateDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.Osp2DShearDisplacementScalars, scalarBucket);
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.EndOsp2DShearDisplacementScalars, scalarBucket);
            DisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.Osp2DShearDisplacementIncrementScalars, scalarBucket);
            DisplacementListValueChanged(scalarIndex, ArProcedureScalarHandler.DiscreteOsp2DShearDisplacementsScalars, scalarBucket);
        }

        /// <summary>
        /// Axial mirror of the shear update, covering the same four groups.
        /// </summary>
        private void UpdateAxialDisplacementOrStrainFrom(DisplacementIndex scalarIndex, ScalarBucket scalarBucket)
        {
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.Osp2DAxialDisplacementScalars, scalarBucket);
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.EndOsp2DAxialDisplacementScalars, scalarBucket);
            AxialDisplacementValueChanged(scalarIndex, ArProcedureScalarHandler.Osp2DAxialDisplacementIncrementScalars, scalarBucket);
            AxialDisplacementListValueChanged(scalarIndex, ArProcedureScalarHandler.DiscreteOsp2DAxialDisplacementsScalars, scalarBucket);
        }
        #endregion

        #region OSP resultant Displacement and Strain

        /// <summary>
        /// ARProcedureOSPAmplMode takes precedence when present, and a value of 2 means fixed.
        /// Otherwise OSPStrainMode 0 means fixed, and a bucket with neither scalar is treated as
        /// not fixed.
        /// </summary>
        private bool IsFixedResultantAmplMode(ScalarBucket scalarBucket)
        {
            bool fixedMode = false;
            if (scalarBucket.Contains(ARScalarIds.ARProcedureOSPAmplMode))
            {
                fixedMode = (2 == scalarBucket[ARScalarIds.ARProcedureOSPAmplMode].GetInt());
            }
            else if (scalarBucket.Contains(RheologyScalarIds.ProcedureOSPStrainMode))
            {
                fixedMode = (scalarBucket[RheologyScalarIds.ProcedureOSPStrainMode].GetInt() == 0);
            }
            return fixedMode;
        }

        private void ResultantDisplacementChanged(ScalarBucket scalarBucket)
        {
            // In fixed-resultant mode the resultant and the ratio are the inputs, and the
            // components are outputs. Outside that mode this method does nothing.
            if (IsFixedResultantAmplMode(scalarBucket))
            {
                ControlledOscillationVariable controlling = OrthogonalStepHandler.GetControlling(scalarBucket);
                double orthoRatio = scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].GetDouble();

                double resultantValue, shearValue, axialValue;
                switch (controlling)
                {
                    case ControlledOscillationVariable.Displacement:
                        resultantValue = scalarBucket[RheologyScalarIds.ProcedureResultantDisplacement].GetDouble();

                        // Shear takes weight 1 − ratio and axial takes the ratio. With a ratio of
                        // 0.25, shear is GetComponent(r, 0.75) and axial is GetComponent(r, 0.25).
                        shearValue = OrthogonalStepHandler.GetComponent(resultantValue, 1.0 - orthoRatio);
                        axialValue = OrthogonalStepHandler.GetComponent(resultantValue, orthoRatio);

                        scalarBucket[OrthogonalStepScalars.Osp2DShearDisplacementId].SetValue(shearValue);
                        scalarBucket[OrthogonalStepScalars.Osp2DAxialDisplacementId].SetValue(axialValue);
                        break;
                    case ControlledOscillationVariable.Strain:
                        resultantValue = scalarBucket[RheologyScalarIds.ProcedureResultantStrain].GetDouble();

                        shearValue = OrthogonalStepHandler.GetComponent(resultantValue, 1.0 - orthoRatio);
                        axialValue = OrthogonalStepHandler.GetComponent(resultantValue, orthoRatio);

                        scalarBucket[OrthogonalStepScalars.Osp2DShearStrainId].SetValue(shearValue);
                        scalarBucket[OrthogonalStepScalars.Osp2DAxialStrainId].SetValue(axialValue);
                        break;
                    case ControlledOscillationVariable.PercentStrain:
                        resultantValue = scalarBucket[RheologyScalarIds.ProcedureResultantStrainPercent].GetDouble();

                        shearValue = OrthogonalStepHandler.GetComponent(resultantValue, 1.0 - orthoRatio);
                        axialValue = OrthogonalStepHandler.GetComponent(resultantValue, orthoRatio);

                        scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId].SetValue(shearValue);
                        scalarBucket[OrthogonalStepScalars.Osp2DAxialStrainPercentId].SetValue(axialValue);
                        break;
                }
            }
        }

        /// <summary>
        /// This is the inverse of ResultantDisplacementChanged. Each method acts only in the mode
        /// where the other is idle, so if the writes here raise a further change notification, the
        /// resultant handler returns at once.
        /// </summary>
        private void ComponentDisplacementChanged(ScalarBucket scalarBucket)
        {
            // Component values for both shear and axial must be displayed in the UI
            if (!IsFixedResultantAmplMode(scalarBucket))
            {
                ControlledOscillationVariable controlling = OrthogonalStepHandler.GetControlling(scalarBucket);

                double resultantValue, orthoRatioValue, shearValue, axialValue;
                switch (controlling)
                {
                    case ControlledOscillationVariable.Displacement:
                        shearValue = scalarBucket[OrthogonalStepScalars.Osp2DShearDisplacementId].GetDouble();
                        axialValue = scalarBucket[OrthogonalStepScalars.Osp2DAxialDisplacementId].GetDouble();

                        // The ratio comes back through the out parameter and is stored next to the
                        // resultant. Later resultant edits then split using the same proportion.
                        resultantValue = OrthogonalStepHandler.GetResultant(shearValue, axialValue, out orthoRatioValue);

                        scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].SetValue(orthoRatioValue);
                        scalarBucket[RheologyScalarIds.ProcedureResultantDisplacement].SetValue(resultantValue);
                        break;
                    case ControlledOscillationVariable.Strain:
                        shearValue = scalarBucket[OrthogonalStepScalars.Osp2DShearStrainId].GetDouble();
                        axialValue = scalarBucket[OrthogonalStepScalars.Osp2DAxialStrainId].GetDouble();

                        resultantValue = OrthogonalStepHandler.GetResultant(shearValue, axialValue, out orthoRatioValue);

                        scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].SetValue(orthoRatioValue);
                        scalarBucket[RheologyScalarIds.ProcedureResultantStrain].SetValue(resultantValue);
                        break;
                    case ControlledOscillationVariable.PercentStrain:
                        shearValue = scalarBucket[OrthogonalStepScalars.Osp2DShearStrainPercentId].GetDouble();
                        axialValue = scalarBucket[OrthogonalStepScalars.Osp2DAxialStrainPercentId].GetDouble();

                        resultantValue = OrthogonalStepHandler.GetResultant(shearValue, axialValue, out orthoRatioValue);

                        scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].SetValue(orthoRatioValue);
                        scalarBucket[RheologyScalarIds.ProcedureResultantStrainPercent].SetValue(resultantValue);
                        break;
                }
            }
        }

        /// <summary>
        /// 2D oscillation resets to a 1 percent amplitude on the shear side and zero on the axial
        /// side. Any other mode puts 1 percent on the axial side.
        /// </summary>
        private void OspModeChanged(ScalarBucket scalarBucket)
        {
            // Set 2D to be percent strain controlled & set Flow to be axial
            OspMode mode = (OspMode)scalarBucket[RheologyScalarIds.ProcedureOSPShearMode].GetInt();
            if (mode == OspMode.Osillation2D)
            {
                Osp2DStrainMode osp2DStrainMode = (Osp2DStrainMode)scalarBucket[RheologyScalarIds.ProcedureOSPStrainMode].GetInt();
                if (osp2DStrainMode == Osp2DStrainMode.FixedResultant)
                {
                    // Fixed-resultant mode writes the resultant and a ratio of 0. The component
                    // form writes the two components directly.
                    scalarBucket[RheologyScalarIds.ProcedureResultantStrainPercent].SetValue(1.0);
                    scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].SetValue(0.0);
                }
                else
                {
                    scalarBucket[RheologyScalarIds.ProcedureOrthoStrainPercent].SetValue(0.0);
                    scalarBucket[RheologyScalarIds.ProcedureOscStrainZeroPercent].SetValue(1.0);
                }

                // Percent strain is propagated across both families, so displacement and strain
                // follow the new percent defaults.
                UpdateOsp2DControlledDisplacementVariable(scalarBucket,
                    ControlledOscillationVariable.PercentStrain);
            }
            else
            {
                scalarBucket[RheologyScalarIds.ProcedureOrthoStrainPercent].SetValue(1.0);
                // Only the axial family is rebuilt from the new axial percent strain; the shear
                // values are left unchanged.
                UpdateOspFlowControlledDisplacementVariable(scalarBucket,
                    ControlledAxialOscillationVariable.AxialPercentStrain);
            }
        }
        #endregion
    }
}
