/*
 * Implements oscillation helpers for an AR instrument. AxialStrainControlledVariable sets axial
 * oscillation amplitude: it converts axial strain or percent strain into displacement using a gap
 * read from the instrument and sends it with SET OAMP, then runs each point through a chain of
 * step calls that stops at the first error. OscillationAmplitudeSweepStepScalarHandler resets
 * amplitude ramp types that bending geometries cannot use. StrainFastAsphalt starts a whole test
 * with one program command and makes per-point work a no-op. OscillationCorrelationLimits
 * registers sampling time and cycle limits and watches the frequency scalars that drive them.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Orthogonal;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Handles the axial strain controlled variable.
    /// </summary>
    internal class AxialStrainControlledVariable : OscillationControlledVariable
    {
        # region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="step">The step that this object will control.</param>
        public AxialStrainControlledVariable(OscillationStep step)
            : base(step)
        {
            // NaN here means no displacement has been sent yet; the value changes only inside
            // SetAmplitudeInstrumentUnits.
            DisplacementValueSent = double.NaN;

            // The public constructor always creates a standard point, so the Point checks in
            // SendInitialValues and DoOscillationPoint only matter for the protected constructor,
            // which leaves Point unset.
            Point = new ArStandardOscillationPoint(step, step.Instrument, false);
        }

        protected AxialStrainControlledVariable()
        {
            AmplitudeValueSent = double.NaN;
            DisplacementValueSent = double.NaN;
        }

        #endregion

        #region Methods

        //For Osc Amp/Work Sweep procedures to inform the correct displacement key.  Virtual for sweep classes.
        public override OscillationStep.OscillationType OscillationType { get { return OscillationStep.OscillationType.AxialStrain; } }


        #region Members

        /// <summary>
        /// Last strain or percent-strain value converted for sending, in entered units;
        /// UpdateDisplacement re-sends it only while it is not NaN.
        /// </summary>
        private double AmplitudeValueSent { get; set; }
        /// <summary>
        /// Last value, in instrument units, passed to SET OAMP; it is recorded just before the
        /// send, whatever the send returns.
        /// </summary>
        public double DisplacementValueSent { get; private set; }

        /// <summary>
        /// Recorded on every SetAmplitudeInstrumentUnits call, even when Step is null, and returned
        /// unchanged by GetRequiredDisplacement.
        /// </summary>
        private double _requiredDisplacement = double.NaN;

        /// <summary>
        /// These arrays are read by position: index 0 is displacement, 1 is strain and 2 is percent
        /// strain. Overrides must keep this order because every helper picks the index from
        /// Step.Controlling.
        /// </summary>
        private readonly Guid[] _displacementVariables = 
        { 
            ARScalarIds.ArProcedureOscillatoryAxialDisplacement, 
            ARScalarIds.ArProcedureOscillatoryAxialStrain, 
            ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
        };
        protected virtual Guid[] DisplacementVariables { get { return _displacementVariables; } }

        // Convenience for sweeps - should come from scalars
        private readonly Guid[] _endDisplacementVariables = 
        { 
            ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement, 
            ARScalarIds.ArProcedureEndOscillatoryAxialStrain, 
            ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent,
        };
        protected virtual Guid[] EndDisplacementVariables { get { return _endDisplacementVariables; } }

        // Convenience for sweeps - should come from scalars
        private readonly Guid[] _displacementVariablesIncrement = 
        { 
            ARScalarIds.ArProcedureOscillatoryAxialDisplacementIncrement, 
            ARScalarIds.ArProcedureOscillatoryAxialStrainIncrement, 
            ARScalarIds.ArProcedureOscillatoryAxialStrainPercentIncrement,
        };
        protected virtual Guid[] DisplacementVariablesIncrement { get { return _displacementVariablesIncrement; } }

        /// <summary>
        /// IDs of the discrete amplitude lists, one per controlling mode; they are virtual so sweep
        /// subclasses can point them at other lists.
        /// </summary>
        public virtual Guid AxialDiscreteDisplacementsId { get { return OscillationStep.OscDiscreteAxialDisplacementsId; } }
        public virtual Guid AxialDiscreteStrainsId { get { return OscillationStep.OscDiscreteAxialStrainsId; } }
        public virtual Guid AxialDiscreteStrainPercentsId { get { return OscillationStep.OscDiscreteAxialStrainPercentsId; } }


        #endregion

        /// <summary>
        /// The order is oscillation type, standard values, start displacement and then the point.
        /// Each stage returns its error at once, and the point's result is returned as is.
        /// </summary>
        public override ActualCommsError SendInitialValues()
        {
            ActualCommsError ret = SetOscillationType();
            if (!ret.IsNoError)
                return ret;


            ret = SendStandardValues();
            if (!ret.IsNoError)
                return ret;
            
            ret = SetDisplacement(DisplacementVariables);
            if (!ret.IsNoError)
                return ret;

            // now add the point, which should do a settle
            if (Point != null)
                ret = Point.SendInitialValues();

            return ret;
        }

        /// <summary>
        /// Each stage runs only when the one before it succeeded, and the first error is the
        /// result. Point 0 skips UpdateDisplacement because SendInitialValues has just set the
        /// amplitude.
        /// </summary>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            ActualCommsError ret = ActualCommsError.NoError;
            WaitTerminationReason waitTermination;
            waitTermination = Step.WaitForNextPointSettings(pointNumber);
            if (waitTermination == WaitTerminationReason.Done)
            {
                // after the first point we can do a SET OAMP so we can reverse direction over the zero line
                if (pointNumber > 0)
                    ret = UpdateDisplacement();

                if (ret.IsNoError)
                    ret = Step.SendSettingsToInstrument(pointNumber);
                if (ret.IsNoError)
                    ret = Step.PerformForceTrackingBeforePoint(pointNumber);
                if (ret.IsNoError)
                {
                    waitTermination = Step.WaitForNextPoint(pointNumber);
                    if (waitTermination == WaitTerminationReason.Done)
                    {
                        if (Point != null)
                        {
                            // AGPARK is sent only on instruments that report DMA bending support.
                            if (Step.Instrument.SupportsDmaBending)
                                ret = Step.Instrument.SendCommsRequest("AGPARK", CommsRequestFlags.SupressQeFillOtherwiseQmIsSet);
                            bool turnOffGap = false;
                            if (ret.IsNoError)
                                ret = Step.StartTransientDataAcquisitionForPoint(pointNumber, out turnOffGap);

                            if (ret.IsNoError)
                            {
                                ret = Point.DoPoint();
                                if (ret.IsNoError)
                                    ret = Step.StoreStandardOscillationResults(pointNumber, false);
                                // Once transient acquisition has turned on the gap, completion
                                // always runs and receives the current error. Its result replaces
                                // ret, so it decides whether force tracking after the point runs.
                                if (turnOffGap)
                                    ret = Step.CompleteTransientDataAcquisitionForPoint(pointNumber, ret);
                                if (ret.IsNoError)
                                    ret = Step.PerformForceTrackingAfterPoint(pointNumber);
                            }
                        }
                    }
                    else if (!Step.IsRampEnded())
                    {
                        Trace.WriteLine("WaitForNextPoint failed");
                        ret = new ActualCommsError(waitTermination);
                    }
                }
                else
                    Trace.WriteLine("SendSettingsToInstrument failed");
            }
            else
                ret = new ActualCommsError(waitTermination);
            
            return ret;
        }

        /// <summary>
        /// Does nothing with a null Step and returns NoError. If CheckContinue rejects the
        /// BeforeMotorCommandSent result, that result is returned and no SET OAMP is sent;
        /// otherwise the send result is passed through OnMotorCommandSent, whose result is
        /// returned.
        /// </summary>
        public override ActualCommsError SetAmplitudeInstrumentUnits(double value)
        {
            _requiredDisplacement = value;
            if (Step != null)
            {
                //  units are mm
                ActualCommsError ret = Step.BeforeMotorCommandSent();
                if (Step.CheckContinue(ret))
                {
                    DisplacementValueSent = value;
                    ret = Step.Instrument.SendNewValue("SET OAMP", value, CommsRequestFlags.SupressQeFillOtherwiseQmIsSet);
                    ret = Step.OnMotorCommandSent(ret);
                }
                return ret;
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// In displacement mode the value passes through unchanged. In the strain modes a fresh gap
        /// is read and converted, e.g. AxialStrain with value v and gap g sends
        /// AxialStrainToDisplacement(v, g, instrument). Any other Controlling value is sent
        /// unconverted.
        /// </summary>
        public override ActualCommsError SetAmplitudeEnteredUnits(double value)
        {
            if (Step != null)
            {
                ActualCommsError ret = ActualCommsError.NoError;
                double displacement = value;
                switch (Step.Controlling)
                {
                    case ControlledOscillationVariable.AxialDisplacement:
                        displacement = value;
                        break;
                    case ControlledOscillationVariable.AxialStrain:
                    case ControlledOscillationVariable.AxialPercentStrain:
                        CommsReply<GapValue> gap = Step.ReadGap();
                        ret = gap.CommsError;
                        if (ret.IsNoError)
                        {
                            displacement = Step.Controlling == ControlledOscillationVariable.AxialStrain ? ArInstrumentConversion.AxialStrainToDisplacement(value, gap.Value, Step.Instrument) : ArInstrumentConversion.AxialPercentStrainToDisplacement(value, gap.Value, Step.Instrument);
                        }
                        // The strain value is stored even when the gap read failed, so a later
                        // UpdateDisplacement retries with it; a failed read itself returns its
                        // error without sending.
                        AmplitudeValueSent = value;
                        break;
                }
                return ret.IsNoError ? SetAmplitudeInstrumentUnits(displacement) : ret;
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// The getters read the start, end or increment scalar sets. The instrument-units versions
        /// convert with the overload that takes no gap, unlike the set paths, which read the gap
        /// first.
        /// </summary>
        public override double GetAmplitudeInstrumentUnits()
        {
            return GetAmplitudeInstrumentUnits(DisplacementVariables);
        }

        public override double GetEndAmplitudeInstrumentUnits()
        {
            return GetAmplitudeInstrumentUnits(EndDisplacementVariables);
        }

        public override double GetAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(DisplacementVariables);
        }
        public override double GetEndAmplitudeEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(EndDisplacementVariables);
        }
        public override double GetAmplitudeIncrementEnteredUnits()
        {
            return GetAmplitudeEnteredUnits(DisplacementVariablesIncrement);
        }

        /// <summary>
        /// Returns the discrete entry in entered units for the current mode; a Controlling value
        /// outside the three axial modes gives NaN.
        /// </summary>
        public override double GetDiscreteAmplitude(int index)
        {
            double result = double.NaN;
            switch (Step.Controlling)
            {
                case ControlledOscillationVariable.AxialDisplacement:
                    result = Step.GetParameter(AxialDiscreteDisplacementsId, index);
                    break;
                case ControlledOscillationVariable.AxialStrain:
                    result = Step.GetParameter(AxialDiscreteStrainsId, index);
                    break;
                case ControlledOscillationVariable.AxialPercentStrain:
                    result = Step.GetParameter(AxialDiscreteStrainPercentsId, index);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Converts strain entries to displacement without a gap reading; a Controlling value
        /// outside the three axial modes gives NaN.
        /// </summary>
        public override double GetDiscreteAmplitudeInstrumentUnits(int index)
        {
            double result = double.NaN;
            switch (Step.Controlling)
            {
                case ControlledOscillationVariable.AxialDisplacement:
                    result = Step.GetParameter(AxialDiscreteDisplacementsId, index);
                    break;
                case ControlledOscillationVariable.AxialStrain:
                    result = ArInstrumentConversion.AxialStrainToDisplacement(Step.GetParameter(AxialDiscreteStrainsId, index), Step.Instrument);
                    break;
                case ControlledOscillationVariable.AxialPercentStrain:
                    result = ArInstrumentConversion.AxialPercentStrainToDisplacement(Step.GetParameter(AxialDiscreteStrainPercentsId, index), Step.Instrument);
                    break;
            }
            return result;
        }


        // This is called after each point in a Displacement controlled oscillation to check the gap
        public override ResultsValueStoredFlags CheckDisplacementResultValue(double displacement, GapValue gap)
        {
            // Always returns None, so this check never flags axial displacement results.
            return ResultsValueStoredFlags.None;
        }

        // This is called after each point in an Oscillatory Torque controlled oscillation to check the torque
        public override ResultsValueStoredFlags CheckOscillatoryTorqueResultValue(double torque, int harmonicNumber, HarmonicProfile harmonicProfile)
        {
            // Always returns None, so torque results are never flagged here either.
            return ResultsValueStoredFlags.None;
        }
        /// <summary>
        /// Ignores the gap and returns the last value passed to SetAmplitudeInstrumentUnits, or NaN
        /// before any call; subclasses can override it to use the gap.
        /// </summary>
        protected virtual double GetRequiredDisplacement(GapValue gap)
        {
            return _requiredDisplacement;
        }
        #endregion

        #region ProtectedMethods

        /// <summary>
        /// Displacement mode sends scalar 0 directly. Every other Controlling value, including ones
        /// the switch does not name, reads the gap and converts scalar 1 for AxialStrain or scalar
        /// 2 otherwise. A failed gap read returns at once without sending.
        /// </summary>
        protected ActualCommsError SetDisplacement(Guid[] scalarIds)
        {
            // displacement is in mm
            double displacement;
            ActualCommsError ret = ActualCommsError.NoError;
            switch (Step.Controlling)
            {
                case ControlledOscillationVariable.AxialDisplacement:
                    displacement = Step.GetParameter(scalarIds[0]);
                    break;
                case ControlledOscillationVariable.AxialStrain:
                case ControlledOscillationVariable.AxialPercentStrain:
                default:
                    {
                        CommsReply<GapValue> gap = Step.ReadGap();
                        ret = gap.CommsError;
                        if (ret.IsNoError)
                        {
                            // read the gap so that strain converts correctly
                            double val = Step.GetParameter(Step.Controlling == ControlledOscillationVariable.AxialStrain ? scalarIds[1] : scalarIds[2]);
                            displacement = CalculateDisplacementFromStrain(val, gap.Value);
                        }
                        else
                            return ret;
                    }
                    break;
            }

            if (ret.IsNoError)
                ret = SetAmplitudeInstrumentUnits(displacement);
            return ret;
        }

        /// <summary>
        /// Re-sends only when the amplitude does not vary and a strain amplitude was sent before.
        /// For example, strain s first sent at gap g1 is re-converted with the newly read gap g2,
        /// so the displacement follows the gap at constant strain. Displacement mode sends nothing.
        /// </summary>
        protected virtual ActualCommsError UpdateDisplacement()
        {
            // SET OAMP only in strain mode
            ActualCommsError ret = ActualCommsError.NoError;
            if (!AmplitudeVaries && !double.IsNaN(AmplitudeValueSent))
            {
                if(Step.Controlling == ControlledOscillationVariable.AxialStrain || Step.Controlling == ControlledOscillationVariable.AxialPercentStrain)
                {
                    ret = SetAmplitudeEnteredUnits(AmplitudeValueSent);
                }
            }
            return ret;

        }

        /// <summary>
        /// A NaN amplitude is treated as nothing to send and returns NoError without reading the
        /// gap.
        /// </summary>
        protected ActualCommsError SetDisplacement(double amplitudeEnteredUnits)
        {
            if (double.IsNaN(amplitudeEnteredUnits))
                return ActualCommsError.NoError;
            
            CommsReply<GapValue> gap = Step.ReadGap();
            ActualCommsError ret = gap.CommsError;
            if (ret.IsNoError)
            {
                double displacement = CalculateDisplacementFromStrain(amplitudeEnteredUnits, gap.Value);
                return SetAmplitudeInstrumentUnits(displacement);
            }
            return ret;
        }

        // Updates axial control device setpoint updated in a gap (for strain) controlled procedure.
        // outside of transaction call.
        // Currently used in rotational 2d, not 3d
        public override ActualCommsError SetFlowVariable() {
            // not used for rotational testing
            return ActualCommsError.NoError;
        }
        #endregion


        #region ProtectedMembers

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Besides converting, this records the entered value in AmplitudeValueSent, which is what
        /// later lets UpdateDisplacement re-send it. Any mode other than AxialStrain is converted
        /// as percent strain.
        /// </summary>
        private double CalculateDisplacementFromStrain(double amplitudeEnteredUnits, GapValue gapValue)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double displacement = controlling == ControlledOscillationVariable.AxialStrain ? ArInstrumentConversion.AxialStrainToDisplacement(amplitudeEnteredUnits, gapValue, Step.Instrument) : ArInstrumentConversion.AxialPercentStrainToDisplacement(amplitudeEnteredUnits, gapValue, Step.Instrument);
            AmplitudeValueSent = amplitudeEnteredUnits;
            return displacement;
        }

        /// <summary>
        /// Any Controlling value other than displacement or AxialStrain falls into the
        /// percent-strain branch, whereas GetAmplitudeEnteredUnits returns NaN for such values.
        /// </summary>
        private double GetAmplitudeInstrumentUnits(Guid[] scalarIds)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double ret;
            if (controlling == ControlledOscillationVariable.AxialDisplacement)
            {
                // in mm already
                ret = Step.GetParameter(scalarIds[0]);
            }
            else if (controlling == ControlledOscillationVariable.AxialStrain)
            {
                // convert strain to displacement
                ret = Step.GetParameter(scalarIds[1]);
                ret = ArInstrumentConversion.AxialStrainToDisplacement(ret, Step.Instrument);
            }
            else
            {
                // convert strain to displacement
                ret = Step.GetParameter(scalarIds[2]);
                ret = ArInstrumentConversion.AxialPercentStrainToDisplacement(ret, Step.Instrument);
            }

            return ret;
        }

        private double GetAmplitudeEnteredUnits(Guid[] scalarIds)
        {
            ControlledOscillationVariable controlling = Step.Controlling;
            double ret = double.NaN;
            switch (controlling)
            {
                case ControlledOscillationVariable.AxialDisplacement:
                    ret = Step.GetParameter(scalarIds[0]);
                    break;
                case ControlledOscillationVariable.AxialStrain:
                    ret = Step.GetParameter(scalarIds[1]);
                    break;
                case ControlledOscillationVariable.AxialPercentStrain:
                    ret = Step.GetParameter(scalarIds[2]);
                    break;
            }
            return ret;
        }
        #endregion
    }

    /// <summary>
    /// Scalar handler for amplitude sweep steps; it adds a geometry-change adjustment on top of the
    /// oscillation step handler.
    /// </summary>
    internal class OscillationAmplitudeSweepStepScalarHandler : OscillationStepScalarHandler
    {
        #region Constructors

        public OscillationAmplitudeSweepStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }

        protected OscillationAmplitudeSweepStepScalarHandler()
        {
        }

        #endregion

        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            // The base handler runs first. The ramp check is skipped entirely when Handler, its
            // Instrument, or a bending geometry is missing.
            base.ProcedureGeometryChanged(scalarBucket);
            
            // If changing geometry into one of the bending, adjust the amplitude ramp type if necessary
            if (Handler != null && Handler.Instrument != null && GeometryArHelper.IsBendingGeometry(Handler.Instrument.CurrentGeometry))
            {
                // default the Amplitude Ramp type if not supported by bending.  
                if (scalarBucket.Contains(RheologyScalarIds.ProcedureAmplitudeRampType))
                {
                    // Only SquareRoot and QuadraticPlus are changed, both to Linear; any other
                    // ramp type is left as it is, and nothing happens if the bucket lacks the
                    // scalar.
                    int amplitudeRampType = ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType]).GetInt();
                    if (amplitudeRampType == (int)AmplitudeRampType.SquareRoot ||
                        amplitudeRampType == (int)AmplitudeRampType.QuadraticPlus)
                    {
                        ((SuperValue)scalarBucket[RheologyScalarIds.ProcedureAmplitudeRampType]).SetValue((int)AmplitudeRampType.Linear);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles the strain controlled variable.
    /// Faster version.
    /// </summary>
    internal class StrainFastAsphalt : StrainControlledVariable
    {
        #region Constructors

        public StrainFastAsphalt(OscillationAmplitudeSweepStep step)
            : base(step)
        {
            // FastPoint and Point refer to the same object, so code using Point drives the fast
            // point while this class can still call StartOscillation on it.
            FastPoint = new ArFastOscillationPoint(step, step.Instrument);
            Point = FastPoint;

            // a single step can have multiple sub procedures. So use the step procedure instead of the global tg_hc 
            AsphaltTestType = step.RampTypeEntered == AmplitudeRampType.Asphalt ? 1 : 2;
        }

        protected StrainFastAsphalt()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Multi-frequency is turned off, and fast sampling is reported for this variable.
        /// </summary>
        public override bool AllowMultiFrequency { get { return false; } }

        public override bool IsFastSampling { get { return true; } }


        #region Members

        //For Osc Amp/Work Sweep procedures to inform the correct displacement key.  Virtual for sweep classes.
        public override OscillationStep.OscillationType OscillationType { get { return OscillationStep.OscillationType.Strain; } }

        private ArFastOscillationPoint FastPoint { get; set; }

        private int AsphaltTestType { get; set; }

        #endregion

        /// <summary>
        /// Unlike the axial variable above, this sends no oscillation type, standard values or
        /// displacement. It sends the temperature, initializes the point and then starts the
        /// oscillation, returning the first error.
        /// </summary>
        public override ActualCommsError SendInitialValues()
        {
            ActualCommsError ret = Step.SendInitialTemperature();
            if (!ret.IsNoError)
                return ret;

            // add the point before we start testing!
            if (Point != null)
            {
                ret = Point.SendInitialValues();
                if (!ret.IsNoError)
                    return ret;
            }

            // The displacement for a strain of 1.0 is formatted into the command after the test
            // type. For example, an Asphalt ramp gives a command starting with "program 1"
            // followed by that value and the fixed fields.
            double disp = ArInstrumentConversion.StrainToDisplacement(1.0, Step.Instrument);
            string command = string.Format("program {0} {1} 1e-6 0 0 0 0 0 0 0", AsphaltTestType, CommsRequest.FormatValueForComms(disp));

            ret = FastPoint.StartOscillation(command);
            return ret;
        }
       
        /// <summary>
        /// Does no per-point work: this class sends its only instrument commands in
        /// SendInitialValues.
        /// </summary>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            return ActualCommsError.NoError;
        }

        public override ResultsValueStoredFlags CheckDisplacementResultValue(double displacement, GapValue gap)
        {
            // Always returns None, so displacement results are never flagged for this variable.
            return ResultsValueStoredFlags.None;
        }

        #endregion
    }

    
    /// <summary>
    /// Parameters verification object for oscillation correlation sampling limits.
    /// </summary>
    internal class OscillationCorrelationLimits : StepLimits
    {
        #region Constructors
        /// <summary>
        /// Shared by all instances and returned by ScalarsToMonitor; it covers both the standard
        /// and the OSP frequency scalars, plus the ramp type, type select and acquisition mode.
        /// </summary>
        static readonly List<Guid> Scalars = new List<Guid> {
            RheologyScalarIds.ProcedureFrequency,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureEndFrequency,
            RheologyScalarIds.ProcedureDiscreteAngularFrequencies,
            RheologyScalarIds.ProcedureDiscreteFrequencies,
            RheologyScalarIds.ProcedureFrequencyRampType,
            RheologyScalarIds.ProcedureFrequencyTypeSelect,
            RheologyScalarIds.ProcedureOscAcqMode,
            RheologyScalarIds.ProcedureOspFreq,
            RheologyScalarIds.ProcedureAngularOspFreq,
            RheologyScalarIds.ProcedureEndAngularOspFreq,
            RheologyScalarIds.ProcedureEndOspFreq,
            RheologyScalarIds.ProcedureDiscreteAngularOspFreqs,
            RheologyScalarIds.ProcedureDiscreteOspFreqs
        };

        /// <summary>
        /// Used as the third entry of the sampling-cycles limit array, the same position that holds
        /// 1.00 in the sampling-time array.
        /// </summary>
        public const double MinSamplingCycles = 1.0;

        /// <summary>
        /// Both limit sets are registered with the Minimum error type before
        /// UpdateCorrelationLimits first reads the lowest frequency.
        /// </summary>
        public OscillationCorrelationLimits(IProcedure step) : base(step)
        {
            // These limits require one or more scalars to safely set going forward

            // Sampling Time

            // Minimum for NDSP modes is now 0.1
            AddLimits(ArLimitId.OscillationSamplingTime, (uint)(ErrorTypes.Minimum), new double[] { 0.1, 1000.0, 1.00, 1000.0, 0.00 });
            // Sampling Cycles

            // Minimum for NDSP modes is now 0.1
            AddLimits(ArLimitId.OscillationSamplingCycles, (uint)(ErrorTypes.Minimum), new double[] { 0.1, 1000.0, MinSamplingCycles, 1000.0, 0.00 });


            UpdateCorrelationLimits();
        }

        #endregion

        #region Methods

        #region Members

        protected override List<Guid> ScalarsToMonitor { get { return Scalars; } }

        /// <summary>
        /// The lowest frequency used during the test to help determine sampling cycles.
        /// </summary>
        protected double LowestFrequency
        {
            get
            {
                // Returns 0 when there is no step. Only ProcedureType.Oscillation uses
                // FrequencyRamp; every other type, such as OrthogonalOscillationFreqSweep, casts
                // RampType to OrthogonalOscRampType and uses OrthoFrequencyRamp.
                if (Step == null)
                    return 0;
                if (Step.ProcedureType == ProcedureType.Oscillation)
                    return FrequencyRamp.GetLowestFrequency((OscillationRampType)Step.RampType, Step);

                return OrthoFrequencyRamp.GetLowestFrequency((OrthogonalOscRampType)Step.RampType, Step);
            }
        }

        #endregion

        protected override void UpdateLimits()
        {
            // Called again whenever the limits need updating, so the lowest frequency is re-read
            // each time.
            UpdateCorrelationLimits();
        }

        #region PrivateMethods
        /// <summary>
        /// Evaluates the lowest test frequency within a transaction on these limits.
        /// </summary>
        private void UpdateCorrelationLimits()
        {
            // The lowest frequency is read inside a transaction opened on these limits.
            using (Transaction.On(this))
            {
                double lowestFrequency = LowestFrequency;
                if (!DoubleRange.IsValueZero(lowestFrequency))
                {
                }
            }
        }

        #endregion

        public override object Clone()
        {
            // The new instance runs the constructor for the same Step, which registers its limits
            // again; CloneLimits then copies this object's limits onto it.
            OscillationCorrelationLimits clone = new OscillationCorrelationLimits(Step);
            CloneLimits(clone);
            return clone;
        }

        #endregion
    }
}
