/*
 * Runs the transducer calibration sequence for the instrument. It zeroes and measures torque or
 * normal force, derives new scaling constants and writes them to the instrument database through
 * Tart. Calibration state, averages and factors live in scalar buckets keyed by the static Guids,
 * so the UI can see them. The sample ring buffers, the active channel and the tick count are
 * private fields. The wizard drives the class through DoCmd and IsValidCmd, and InitCal subscribes
 * to hardware value changes; each callback or acquisition-op change calls cmdTick, which advances
 * CalState once readings settle below RSDGoal. A typical order is InitCal, a RunZero step, the
 * matching RunMeas step, an Apply command to commit, and EndCal to stop acquisition and
 * unsubscribe.
 */
using BaseOp = CalroVex.ISLCode.BaseOp;
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;

    using General;
    using ResultsHandler.InstrumentGeneral;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using ISLCode;

    /// <summary>
    /// active transducer channel for measurement status
    /// </summary>
    public sealed class AresXducerCal : AresCalWrapper, IAresXducerCal
    {
        #region Fields

        #region Scalar Guid tokens

        /// <summary>
        /// Each token is a fresh Guid.NewGuid() created when the type is first used, so the key
        /// values differ from one process run to the next. Scalars must be looked up through these
        /// fields, not through stored Guid values. Every token below is registered in initScalars
        /// with both AppendScalar and AddBucket.
        /// </summary>
        public static Guid CalStateG = Guid.NewGuid();
        public static Guid CalStateCmdG = Guid.NewGuid();

        public static Guid CurrTqFactorG = Guid.NewGuid();
        public static Guid CurrNormFactorG = Guid.NewGuid();

        public static Guid TorqueArmG = Guid.NewGuid();
        public static Guid TorqueMassG = Guid.NewGuid();
        public static Guid TqAppliedG = Guid.NewGuid();
        public static Guid NormAppliedG = Guid.NewGuid();

        public static Guid TqMeasuredG = Guid.NewGuid();
        public static Guid NormMeasuredG = Guid.NewGuid();

        public static Guid TqZerodG = Guid.NewGuid();
        public static Guid NormZerodG = Guid.NewGuid();

        public static Guid TqAvgG = Guid.NewGuid();
        public static Guid NormAvgG = Guid.NewGuid();

        public static Guid TqRSDG = Guid.NewGuid();
        public static Guid NormRSDG = Guid.NewGuid();

        public static Guid RSDGoalG = Guid.NewGuid();
        public static Guid MeasureTimeG = Guid.NewGuid();

        public static Guid NewTqFactorG = Guid.NewGuid();
        public static Guid NewNormFactorG = Guid.NewGuid();
        #endregion Scalar Guid tokens

        /// <summary>
        /// Current transducer controller
        /// </summary>
        private readonly AresG2TransducerControl aresXducer;

        /// <summary>
        /// Window length for both ring buffers. tqSet and normSet hold the last 20 samples, indexed
        /// by iTick % measWidth, and the average and spread are always computed over this fixed
        /// count.
        /// </summary>
        private const int measWidth = 20;

        /// <summary>
        /// Selects which measurement callback records samples into its ring buffer. DoCmd sets it
        /// for the zero and measure steps, and cmdTick returns it to None when a step settles.
        /// After that, readings only update TqMeasured or NormMeasured.
        /// </summary>
        private ActiveChan activeChan = ActiveChan.None;

        /// <summary>
        /// Number of datapoints currently collected
        /// </summary>
        private int iTick = 0;

        /// <summary>
        /// Have normal values been set?
        /// </summary>
        private bool bNormalSet = false;
        /// <summary>
        /// Have torque values been set?
        /// </summary>
        private bool bTorqueSet = false;

        /// <summary>
        /// Store torque values
        /// </summary>
        private readonly double[] tqSet = new double[measWidth];

        /// <summary>
        /// Store normal values
        /// </summary>
        private readonly double[] normSet = new double[measWidth];

        /// <summary>
        /// True if is high-sensitivity normal transducer
        /// </summary>
        private readonly bool isRSA = false;

        /// <summary>
        /// First xducer position in um
        /// </summary>
        private double rsaXducerPos1 = 0.0;

        /// <summary>
        /// Second xducer position in um
        /// </summary>
        private double rsaXducerPos2 = 0.0;

        /// <summary>
        /// Xducer compliance in   um displacement per kg force
        /// </summary>
        private double rsaXducerCompl = 0.0;

        /// <summary>
        /// Current instrument object - cached for callback
        /// </summary>
        private readonly AresG2Instrument ares;

        #region Constant literals
        /// <summary>
        /// nominal torque in counts
        /// </summary>
        private const double aresNominalTorque = 2105.0;

        /// <summary>
        /// nominal Normal in counts
        /// </summary>
        private const double aresNominalNormal = 2105.0;

        /// <summary>
        /// nominal Normal in counts
        /// </summary>
        private const double rsaNominalNormal = 3500.0;

        /// <summary>
        /// slop factor is 10%
        /// </summary>
        private const double slopFactor = 1.1;

        /// <summary>
        /// maximum torse a transducer is capable of
        /// </summary>
        private const double maxTorque = 2500.0;

        /// <summary>
        /// minimum torse a transducer is capable of
        /// </summary>
        private const double minTorque = 1500.0;

        /// <summary>
        /// maximum normal force a transducer is capable of
        /// </summary>
        private const double maxNormal = 4500.0;

        /// <summary>
        /// mimimum normal
        /// </summary>
        private const double minNormal = 1500.0;

        /// <summary>
        /// microns per mm
        /// </summary>
        private const double mmToMicrons = 1000.0;

        /// <summary>
        /// grams per kg
        /// </summary>
        private const double gmToKg = 0.001;
        #endregion Constant literals

        /// <summary>
        /// indicates used reset FRTMode
        /// </summary>
        private bool resetFRTMode = false;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instr">instrument object</param>
        public AresXducerCal(IInstrument instr)
            : base(instr, AresG2ScalarPoolIds.AresXducerCal)
        {
            // Instr must be an AresG2Instrument: the as-cast yields null otherwise, and the next
            // line dereferences it. The instrument is kept for Notify and for the Activity updates
            // in InitCal and EndCal.
            ares = Instr as AresG2Instrument;
            isRSA = ares.IsRSADMA;
            aresXducer = (AresG2TransducerControl)ares.TransducerControl;
            tart = ares.SuperTart;
            // initScalars must run before the two assignments below. The CurrTqFactor and
            // CurrNormFactor setters write into Bucket entries, and those entries exist only after
            // AddBucket has been called.
            initScalars();
            ScalarBucket sb = ares.CalScalars.Bucket;
            // Seeds the current factors from the instrument's calibration scalar bucket. The
            // normal factor comes from the RSA or the standard normal constant, as chosen by
            // TdNormScale.
            CurrTqFactor = ((SuperValue)TartScalar.GetScalar(TocDef.TdXDucerConstAres, sb)).GetDouble();
            CurrNormFactor = ((SuperValue)TartScalar.GetScalar(TdNormScale, sb)).GetDouble();
        }
        #endregion

        /// <summary>
        /// Perform Sanity Check of Tranducer Calibration
        /// </summary>
        public bool SanityCheck()
        {
            // Accepts a factor inside the band from nominal/1.1 to nominal*1.1. For RSA, only the
            // normal factor is checked, against 3500, giving 3181.8 to 3850. Otherwise torque and
            // normal are both checked against 2105, giving 1913.6 to 2315.5, and the first bound
            // that fails ends the chain.
            bool sane = true;
            if (IsRSA)
            {
                if (CurrNormFactor > 1.1 * rsaNominalNormal)
                    sane = false;
                else if (CurrNormFactor < rsaNominalNormal/1.1)
                    sane = false;
            }
            else
            {
                if (CurrTqFactor > 1.1 * aresNominalTorque)
                    sane = false;
                else if (CurrTqFactor < aresNominalTorque / 1.1)
                    sane = false;
                else if (CurrNormFactor > 1.1 * aresNominalNormal)
                    sane = false;
                else if (CurrNormFactor < aresNominalNormal / 1.1)
                    sane = false;
            }
            return sane;
        }

        /// <summary>
        /// Get transducer type
        /// </summary>
        public bool IsRSA
        {
            get { return isRSA; }
        }

        /// <summary>
        /// Get toc def for normal scale
        /// </summary>
        private TocDef TdNormScale
        {
            // RSA transducers keep their normal scaling in the RSA constant; the others use the
            // separate normal constant. The constructor and InitCal both read CurrNormFactor
            // through this choice.
            get { return IsRSA ? TocDef.TdXDucerConstRsa : TocDef.TdXDucerConstNrml; }
        }
        /// <summary>
        /// Get toc def for normal force
        /// </summary>
        private TocDef TdNormForce
        {
            get { return IsRSA ? TocDef.TdXducerNormRsa : TocDef.TdXducerDNormChng; }
        }

        /// <summary>
        /// Current correction factor, for display purposes
        /// </summary>
        public double CorrectionFactor { get; set; }

        /// <summary>
        /// Flag for UI to issue warning on Commit
        /// </summary>
        public bool CommitWarningFlag { get { return (CorrectionFactor > slopFactor) || (CorrectionFactor < 0.9); } }

        #region Scalar Management
        /// <summary>
        /// Add scalars to this code component, defines class scalars with guids for idenification, 
        /// as well as the scalar adapters for accessing hardware variables 
        /// either locally or through the network
        /// </summary>
        protected override void initScalars()
        {
            // Base scalars are registered first. Then each Guid gets a named scalar with its
            // storage type, and AddBucket sets its starting value. The default literal's type
            // matches the storage type: int 0 for the two state scalars, and doubles for the rest.
            base.initScalars();
            AppendScalar("CalState", CalStateG, ValueStorageType.Int);
            AppendScalar("CalStateCmd", CalStateCmdG, ValueStorageType.Int);

            AppendScalar("CurrTqFactor", CurrTqFactorG, ValueStorageType.Double);
            AppendScalar("CurrNormFactor", CurrNormFactorG, ValueStorageType.Double);

            AppendScalar("TorqueArmG", TorqueArmG, ValueStorageType.Double);
            AppendScalar("TorqueMassG", TorqueMassG, ValueStorageType.Double);
            AppendScalar("TqApplied", TqAppliedG, ValueStorageType.Double);
            AppendScalar("NormApplied", NormAppliedG, ValueStorageType.Double);

            AppendScalar("TqMeasured", TqMeasuredG, ValueStorageType.Double);
            AppendScalar("NormMeasured", NormMeasuredG, ValueStorageType.Double);

            AppendScalar("TqZerod", TqZerodG, ValueStorageType.Double);
            AppendScalar("NormZerod", NormZerodG, ValueStorageType.Double);

            AppendScalar("TqAvg", TqAvgG, ValueStorageType.Double);
            AppendScalar("NormAvg", NormAvgG, ValueStorageType.Double);

            AppendScalar("TqRSD", TqRSDG, ValueStorageType.Double);
            AppendScalar("NormRSD", NormRSDG, ValueStorageType.Double);
            AppendScalar("RSDGoal", RSDGoalG, ValueStorageType.Double);
            AppendScalar("MeasureTime", MeasureTimeG, ValueStorageType.Double);

            AppendScalar("NewTqFactor", NewTqFactorG, ValueStorageType.Double);
            AppendScalar("NewNormFactor", NewNormFactorG, ValueStorageType.Double);

            AddBucket(CalStateG, 0);
            AddBucket(CalStateCmdG, 0);
            AddBucket(CurrTqFactorG, 0.0);
            AddBucket(CurrNormFactorG, 0.0);

            // The defaults agree with each other: arm 2.5 times mass 500 gives the TqApplied
            // default of 1250, which is also what calcAppliedTorque would compute. RSDGoal starts
            // at 0.5.
            AddBucket(TorqueArmG, 2.5);
            AddBucket(TorqueMassG, 500.0);
            AddBucket(TqAppliedG, 1250.0);
            AddBucket(NormAppliedG, 1000.0);

            AddBucket(TqMeasuredG, 0.0);
            AddBucket(NormMeasuredG, 0.0);

            AddBucket(TqZerodG, 0.0);
            AddBucket(NormZerodG, 0.0);

            AddBucket(TqAvgG, 0.0);
            AddBucket(NormAvgG, 0.0);

            AddBucket(TqRSDG, 0.0);
            AddBucket(NormRSDG, 0.0);
            AddBucket(RSDGoalG, 0.5);
            AddBucket(MeasureTimeG, 0.0);

            AddBucket(NewTqFactorG, 0.0);
            AddBucket(NewNormFactorG, 0.0);

            // Every scalar is shown in the property grid, but only arm, mass, applied normal force
            // and RSDGoal are editable. TqApplied is derived, and the rest are written by the
            // calibration code. The two handlers keep TqApplied equal to arm times mass whenever
            // either input changes; killScalars removes them.
            Bucket.SetAllScalarsVisible(true);
            Bucket[TorqueArmG].Editable = true;
            Bucket[TorqueMassG].Editable = true;
            Bucket[NormAppliedG].Editable = true;
            Bucket[RSDGoalG].Editable = true;
            ((SuperValue)Bucket[TorqueArmG]).SuperValueChanged += calcAppliedTorque;
            ((SuperValue)Bucket[TorqueMassG]).SuperValueChanged += calcAppliedTorque;
        }

        /// <summary>
        /// Recomputes TqApplied from the current bucket values on every change, ignoring the event
        /// arguments. For example, editing the arm to 3.0 with mass 500 sets TqApplied to 1500.
        /// </summary>
        private void calcAppliedTorque(object sender, SuperValueChangedEventArgs e)
        {
            ((SuperValue)Bucket[TqAppliedG]).SetNumericValue(((SuperValue)Bucket[TorqueArmG]).GetDouble() * ((SuperValue)Bucket[TorqueMassG]).GetDouble());
        }
        /// <summary>
        /// Clear all scalars, called by ApplicationSupport.CodeComponentManager
        /// before class is unloaded, likely only used for software debugging
        /// </summary>
        protected override void killScalars()
        {
            ((SuperValue)Bucket[TorqueArmG]).SuperValueChanged -= calcAppliedTorque;
            ((SuperValue)Bucket[TorqueMassG]).SuperValueChanged -= calcAppliedTorque;
            // Handlers are detached before the base clears the scalars, while Bucket still holds
            // the arm and mass entries to unsubscribe from.
            base.killScalars();
        }
        #endregion

        #region Calibration methods
        /// <summary>
        /// Lock the committed transducer calibration constants
        /// </summary>
        public override void CommitCal()
        {
            // Starts as an error and is cleared only when both the unlock and the lock commands
            // are acknowledged. Acquisition is stopped first, which also restores FRT mode if
            // InitCal turned it off. After CalCommited, cmdTick restarts acquisition once the
            // transducer operation returns to None.
            bool anyErrors = true;
            stopAcqTrans();
            // unlock the machine to set some constants
            Tart.SetCmdOpRemote(BaseOp.OpId.TartOpUnlocker);
            if (Tart.WaitTx(TocDef.TdSifResponseReady))
            {
                Tart.SetCmdOpRemote(BaseOp.OpId.TartOpLock);
                if (Tart.WaitTx(TocDef.TdSifResponseReady))
                    anyErrors = false;
            }
            CalState = anyErrors ? AresXducerCalState.CalBadValue : AresXducerCalState.CalCommited;
        }

        /// <summary>
        /// Torque measured value changed, callback from hardware variable
        /// </summary>
        /// <param name="sender">SuperValue</param>
        /// <param name="e">SuperValueChangeEventArgs</param>
        private void onMeasuredTqChng(object sender, SuperValueChangedEventArgs e)
        {
            // Scales the DSP torque reading by a fixed factor. Every reading updates TqMeasured at
            // the end, but a reading is stored in the ring buffer only while the torque channel is
            // active.
            double value = aresXducer.CurrentDSPTq * 10197.162129779283;
            if (activeChan == ActiveChan.Torque)
            {
                // iTick % measWidth writes into a ring: sample 21 overwrites slot 0, so once full
                // the buffer always holds the newest 20 readings.
                tqSet[iTick % measWidth] = value;
                iTick++;
                // Statistics wait for more than 20 samples, so the first average is taken on the
                // 21st reading, when every slot has been written during this step. After that,
                // each new sample recomputes them.
                if (iTick > measWidth)
                {
                    double avg = 0.0;
                    double sum2 = 0.0;
                    for (int i = 0; i < measWidth; i++)
                    {
                        double  val = tqSet[i];
                        avg += val;
                        sum2 += val * val;
                    }
                    TqAvg = avg / measWidth;
                    // Population standard deviation from the sum and the sum of squares: sqrt((Σx²
                    // − n·avg²)/n). For readings 99, 101, 99, 101 this gives avg 100 and
                    // sqrt((40004 − 40000)/4) = 1. Like NormRSD, this value is not divided by
                    // the average, so RSDGoal is compared against an absolute spread for torque.
                    TqRSD = Math.Sqrt((sum2 - measWidth * TqAvg * TqAvg) / measWidth);
                    // Each recomputation steps the state machine, which compares the new spread
                    // with RSDGoal and may end the zero or measure step.
                    cmdTick();
                }
            }
            TqMeasured = value;
        }

        /// <summary>
        /// Normal measured value changed, callback from hardware variable
        /// </summary>
        /// <param name="sender">SuperValue</param>
        /// <param name="e">SuperValueChangeEventArgs</param>
        private void onMeasuredNormChng(object sender, SuperValueChangedEventArgs e)
        {
            // In SetSpring, every normal update steps the state machine so it can move to AcqZero
            // once the FRT bit reads clear. This runs whatever activeChan is.
            if (CalState == AresXducerCalState.SetSpring)
                cmdTick();   // wait for "SprOut" to go false

            // Reads the RSA or the standard normal value according to transducer type, not
            // according to which scalar fired. InitCal attaches this handler to both normal
            // scalars, so a change of either one adds a sample.
            double value = ((IsRSA) ? aresXducer.CurrentRSANorm : aresXducer.CurrentDSPNorm) * 101.9716213;
            if (activeChan == ActiveChan.Normal)
            {
                // Same ring indexing as the torque buffer: slot iTick % 20, with the oldest sample
                // overwritten.
                normSet[iTick % measWidth] = value;
                iTick++;
                if (iTick > measWidth)
                {
                    double avg = 0.0;
                    double sum2 = 0.0;
                    for (int i = 0; i < measWidth; i++)
                    {
                        double val = normSet[i];
                        avg += val;
                        sum2 += val * val;
                    }
                    NormAvg = avg / measWidth;
                    // Like TqRSD, this spread is not divided by the average, so a mean near zero
                    // still settles and RSDGoal is an absolute limit for both channels.
                    NormRSD = Math.Sqrt((sum2 - measWidth * NormAvg * NormAvg) / measWidth);
                    // Lets cmdTick end a normal zero or measure step once NormRSD is below
                    // RSDGoal.
                    cmdTick();
                }
            }
            // Always updated for display, even when no normal step is running.
            NormMeasured = value;
        }

        /// <summary>
        /// display raw rsa normal value
        /// </summary>
        private double CurrXducerPos
        {
            // Position read at the end of the normal zero step and the normal measure step, into
            // rsaXducerPos1 and rsaXducerPos2. setRSAXducerCompliance turns their difference into
            // a compliance value.
            get { return ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerPos)]).GetDouble(); }
        }

        /// <summary>
        /// Executed when calibration is selected in UI, creates the calibration wizard
        /// </summary>
        public override void InitCal()
        {
            // Marks the instrument busy and calibrating; EndCal reverses both. Each call adds one
            // subscription per source, so InitCal and EndCal calls must pair up for the handlers
            // to be removed again.
            Instr.IsBusy = true;
            ares.Activity = CalroVex.CommonComponents.RheologyGeneral.RheologyInstrumentActivity.Calibrating;
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerTq)]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(onMeasuredTqChng);
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerDNormChng)]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(onMeasuredNormChng);
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerNormRsa)]).SuperValueChanged += new EventHandler<SuperValueChangedEventArgs>(onMeasuredNormChng);
            // Changes of the acquisition operation also step the state machine. This is how
            // AcqZero and RunAcqTrans progress without new readings.
            Tart.TartDic[TocDef.TdAcqOp].OnValueChanged += onAcqOpChng;
            // Refreshes the displayed factors from this component's scalars before calibration
            // starts.
            CurrTqFactor = ((SuperValue)Scalars[TartScalar.toGuid(TocDef.TdXDucerConstAres)]).GetDouble();
            CurrNormFactor = ((SuperValue)Scalars[TartScalar.toGuid(TdNormScale)]).GetDouble();

            // caution: don't smap the transducer, interlocking the air can kill the servo
            // but first ask the DSP to stop all transducer activity

            Tart.SetCmdOpRemote(BaseOp.OpId.ProfioSetupAcq);
            // The result of this wait is ignored; only the later steps decide success.
            Tart.WaitTx(TocDef.TdSifResponseReady);

            // Each following step is entered only if the previous acknowledgement arrives. A
            // timeout at any point leaves succeeded false, and the state becomes CalTimeOut.
            bool succeeded = false;

            // Writes 1 for an RSA transducer and 2 otherwise, then pushes and waits on that same
            // entry.
            Tart.SetObject(TocDef.TdXducerRsaStd, IsRSA ? 1 : 2);
            Tart.PushObjectToServer(TocDef.TdXducerRsaStd);
            if (Tart.WaitTx(TocDef.TdXducerRsaStd))
            {
                Tart.SetCmdOpRemote(BaseOp.OpId.TartOpUnlocker);        // unlock the machine
                if (Tart.WaitTx(TocDef.TdSifResponseReady))
                {
                    // Requests an acquisition zero through the transducer control with fixed
                    // arguments, only after the unlock has been acknowledged.
                    aresXducer.DoAcqZero(0, 0x0782);
                    if (Tart.WaitTx(TocDef.TdSifResponseReady))
                    {
                        succeeded = true;
                    }
                }
            }
            if (!succeeded)
                CalState = AresXducerCalState.CalTimeOut;
            else
            {
                // If an RSA transducer has normal FRT on, it is switched off for calibration.
                // resetFRTMode records that stopAcqTrans must switch it back on.
                if (IsRSA && IsNormalFRT)
                {
                    setNormalSprFRT(false);
                    resetFRTMode = true;
                }
                // In AcqZero, cmdTick waits until the transducer operation reads None, then starts
                // acquisition.
                CalState = AresXducerCalState.AcqZero;
            }
        }

        /// <summary>
        /// Ignores which entry changed and simply steps the state machine.
        /// </summary>
        private void onAcqOpChng(ITartWrap tw, TocDef tdChng)
        {
            cmdTick();
        }

        /// <summary>
        /// Clear results from last calibration run
        /// </summary>
        public override void ResetCal()
        {
            // Clears only the displayed zero, measured and new values. Averages, spreads, CalState
            // and the set flags keep their values.
            NormZerod = 0;
            TqZerod = 0;
            TqMeasured = 0;
            NormMeasured = 0;
            NewTqFactor = 0;
            NewNormFactor = 0;
        }

        /// <summary>
        /// Executes after UI completion of calibration, deletes the wizard
        /// </summary>
        public override void EndCal()
        {
            // Reverses InitCal: clears busy, returns activity to Idle, stops acquisition and
            // detaches the four handlers. Removing with a new delegate works because delegates
            // compare equal when their target and method match.
            Instr.IsBusy = false;
            ares.Activity = CalroVex.CommonComponents.RheologyGeneral.RheologyInstrumentActivity.Idle;

            stopAcqTrans();
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerTq)]).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(onMeasuredTqChng);
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerDNormChng)]).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(onMeasuredNormChng);
            ((SuperValue)aresXducer.Scalars[TartScalar.toGuid(TocDef.TdXducerNormRsa)]).SuperValueChanged -= new EventHandler<SuperValueChangedEventArgs>(onMeasuredNormChng);
            Tart.TartDic[TocDef.TdAcqOp].OnValueChanged -= onAcqOpChng;
        }

        /// <summary>
        /// compute new torque correct factor
        /// </summary>
        /// <returns>true, if the new factor is within range</returns>
        public bool calcNewTqCal()
        {
            // The correction is the applied torque over the measured change from zero; Math.Abs
            // lets a reading that falls under load work too. Example: TqApplied 1250, TqZerod 0
            // and TqAvg 1000 give 1.25, so CurrTqFactor 2105 becomes 2631.25. That is above
            // maxTorque 2500, so the method returns false. If TqAvg equals TqZerod, the division
            // gives infinity or NaN, and both comparisons then return false.
            double correction = TqApplied / Math.Abs(TqAvg - TqZerod);
            // Kept for display and for CommitWarningFlag, which is true outside 0.9 to 1.1; the
            // 1.25 above would raise it.
            CorrectionFactor = correction;
            NewTqFactor = CurrTqFactor * correction;
            // Marks that a torque result exists, which IsValidCmd requires before CalCommited is
            // allowed.
            bTorqueSet = true;

            // Tares the torque channel by the negative applied torque; commitTqCal repeats this
            // after writing the constants.
            aresXducer.DoTareTorque(-TqApplied);
            // The bounds are exclusive: a result of exactly 1500 or 2500 fails, and cmdTick then
            // sets BadDBValue instead of TqCalDone.
            return NewTqFactor > minTorque && NewTqFactor < maxTorque;
        }

        /// <summary>
        /// compute new normal correct factor
        /// </summary>
        /// <returns>true, if the new factor is within range</returns>
        public bool calcNewNormCal()
        {
            // Same rule as torque. NormApplied 1000, NormZerod 5 and NormAvg 1005 give a
            // correction of 1.0, leaving the factor unchanged. The result must lie strictly
            // between 1500 and 4500.
            double correction = NormApplied / Math.Abs(NormAvg - NormZerod);
            CorrectionFactor = correction;
            NewNormFactor = CurrNormFactor * correction;
            bNormalSet = true;

            aresXducer.DoTareNormal(-NormApplied);
            return NewNormFactor > minNormal && NewNormFactor < maxNormal;
        }

        /// <summary>
        /// Store torque correction factor
        /// </summary>
        public void commitTqCal()
        {
            // The other two constants are derived from the torque constant: 2105 gives 210.5 for
            // the RSA constant and 52.625 for the normal ARES constant. All three are written as
            // float and pushed before any wait.
            double torqConstAres = NewTqFactor;
            double normConstRSA = torqConstAres / 10;
            double normConstAres = torqConstAres / 40;

            Tart.SetObject(TocDef.TdXDucerConstAres, (float)torqConstAres);
            Tart.SetObject(TocDef.TdXDucerConstRsa, (float)normConstRSA);
            Tart.SetObject(TocDef.TdXDucerConstNormAres, (float)normConstAres);
            Tart.PushObjectToServer(TocDef.TdXDucerConstAres);
            Tart.PushObjectToServer(TocDef.TdXDucerConstRsa);
            Tart.PushObjectToServer(TocDef.TdXDucerConstNormAres);

            // The nested waits stop at the first entry that is not acknowledged. Only when all
            // three arrive does the code commit, write the timestamp and update CurrTqFactor.
            bool anyErrors = true;
            if (tart.WaitTx(TocDef.TdXDucerConstAres))
                if (tart.WaitTx(TocDef.TdXDucerConstRsa))
                    if (tart.WaitTx(TocDef.TdXDucerConstNormAres))
                        anyErrors = false;
            if (!anyErrors)
            {
                Notify(string.Format("Torque Scaling: {0}", torqConstAres.ToString("F05")));
                // CommitCal locks the machine and sets CalCommited or CalBadValue, so CalState
                // here depends on that lock step rather than on the writes above.
                CommitCal();
                updateTqCalStamp();
                CurrTqFactor = NewTqFactor;
            }
            else
                CalState = AresXducerCalState.CalTimeOut;

            // The tare and the reference temperature are applied even when the writes timed out.
            aresXducer.DoTareTorque(-TqApplied);
            setAresXducerTempRef();
        }

        /// <summary>
        /// Store normal correction factor
        /// </summary>
        public void commitNormCal()
        {
            // The RSA path also computes the compliance and the motor reference temperature. The
            // tare runs after either path, whatever its outcome.
            if (IsRSA)
                commitNormCalRSA(true);
            else
                commitNormCalAres();
            aresXducer.DoTareNormal(-NormApplied);
        }

        public void commitNormCalAres()
        {
            // Writes only the standard normal constant; unlike the torque commit, no other
            // constants are derived from it.
            double normConstAres = NewNormFactor;
            Tart.SetObject(TocDef.TdXDucerConstNrml, (float)normConstAres);
            Tart.PushObjectToServer(TocDef.TdXDucerConstNrml);
            if (tart.WaitTx(TocDef.TdXDucerConstNrml))
            {
                Notify(string.Format("Normal Scaling: {0}", normConstAres.ToString("F05")));
                CommitCal();
                updateNormCalStamp();
                CurrNormFactor = NewNormFactor;
            }
            else
                CalState = AresXducerCalState.CalTimeOut;
        }

        public void commitNormCalRSA(bool bSetCompliance)
        {
            // Compliance uses rsaXducerPos1 and rsaXducerPos2 from the normal zero and measure
            // steps, so this must follow a completed normal measurement. resetTransducerScaling
            // passes false to skip it.
            if (bSetCompliance)
            {
                setMotorTempRef();
                setRSAXducerCompliance();
            }
            // One RSA factor is written to both the torque and the RSA constant entries, and a
            // tenth of it to the normal ARES entry; for example, 3500 gives 350. The damper
            // reference temperature entry is pushed as well.
            double normConstRsa = NewNormFactor;
            Tart.SetObject(TocDef.TdXDucerConstAres, (float)normConstRsa);
            Tart.SetObject(TocDef.TdXDucerConstRsa, (float)normConstRsa);
            Tart.SetObject(TocDef.TdXDucerConstNormAres, (float)(normConstRsa / 10));
            Tart.PushObjectToServer(TocDef.TdXDucerConstAres);
            Tart.PushObjectToServer(TocDef.TdXDucerConstRsa);
            Tart.PushObjectToServer(TocDef.TdXDucerConstNormAres);
            Tart.PushObjectToServer(TocDef.TdXDucerTempRefRsaDamp);
            // Success is judged on the TdXDucerConstAres acknowledgement. It decides whether the
            // commit, the timestamp and the CurrNormFactor update run, or CalTimeOut is set.
            if (tart.WaitTx(TocDef.TdXDucerConstAres))
            {
                Notify(string.Format("Force Scaling: {0}", normConstRsa.ToString("F05")));
                CommitCal();
                updateNormCalStamp();
                CurrNormFactor = NewNormFactor;
            }
            else
                CalState = AresXducerCalState.CalTimeOut;
        }


        /// <summary>
        /// Reset the torque and normal correction factors in DB to nominal
        /// </summary>
        public void resetTransducerScaling()
        {
            // Restores nominal factors through the normal commit paths. RSA gets 3500 without
            // recomputing compliance. Otherwise torque 2105 is committed, which also rewrites the
            // derived constants, and then normal 2105. Each path runs CommitCal and writes a
            // timestamp, just as a measured commit would.
            if (IsRSA)
            {
                NewNormFactor = rsaNominalNormal;
                commitNormCalRSA(false);
            }
            else
            {
                NewTqFactor = aresNominalTorque;
                commitTqCal();
                NewNormFactor = aresNominalNormal;
                commitNormCalAres();
            }
        }


        /// <summary>
        /// Number of datapoints currently collected
        /// </summary>
        public int TickCnt
        {
            // Counts samples since the last zero or measure step began; it keeps growing past 20
            // while the step runs.
            get { return iTick; }
        }

        /// <summary>
        /// Check whether a command is valid in the current calibration state
        /// </summary>
        /// <param name="cs">command state</param>
        /// <returns>true, if the command may be executed</returns>
        public bool IsValidCmd(AresXducerCalState cs)
        {
            // Gates the wizard's commands by the current CalState. Zero steps can start from Init
            // or after either calibration is done. Measure steps can start only right after their
            // own zero step, and apply steps only after a successful result. Commands not listed
            // return false.
            switch (cs)
            {
                case AresXducerCalState.Init:
                    return false;
                case AresXducerCalState.RunZeroTorque:
                    return isState(new AresXducerCalState[] { AresXducerCalState.Init, AresXducerCalState.TqCalDone, AresXducerCalState.NormCalDone });
                case AresXducerCalState.RunMeasTorque:
                    return isState(new AresXducerCalState[] { AresXducerCalState.ZeroTorque });
                case AresXducerCalState.RunZeroNormal:
                    return isState(new AresXducerCalState[] { AresXducerCalState.Init, AresXducerCalState.TqCalDone, AresXducerCalState.NormCalDone });
                case AresXducerCalState.RunMeasNormal:
                    return isState(new AresXducerCalState[] { AresXducerCalState.ZeroNormal });
                case AresXducerCalState.CalCommited:
                    // Depends on the set flags instead of CalState, so a commit is allowed after
                    // any successful calculation since the last Init or zero step.
                    return bTorqueSet || bNormalSet;
                case AresXducerCalState.ApplyTqCal:
                    return isState(new AresXducerCalState[] { AresXducerCalState.TqCalDone });
                case AresXducerCalState.ApplyNormCal:
                    return isState(new AresXducerCalState[] { AresXducerCalState.NormCalDone });
                case AresXducerCalState.CalAbort:
                    return isState(new AresXducerCalState[] { AresXducerCalState.RunMeasTorque, AresXducerCalState.RunZeroTorque, AresXducerCalState.RunMeasNormal, AresXducerCalState.RunZeroNormal, AresXducerCalState.CalBadValue });
            }
            return false;
        }

        /// <summary>
        /// check for current state in given list
        /// </summary>
        /// <param name="states">array of states</param>
        /// <returns>true, if current state is in list</returns>
        private bool isState(AresXducerCalState[] states)
        {
            // Linear scan; returns true on the first match.
            foreach (AresXducerCalState s in states)
                if (s == CalState)
                    return true;
            return false;
        }

        /// <summary>
        /// wrapper for notifictaion methhod
        /// </summary>
        /// <param name="msg">message string</param>
        private void Notify(string msg)
        {
            // Sends an information-level message tagged with the transducer calibration error
            // code.
            ares.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, TartInstrError.XducerCal, msg);
        }

        /// <summary>
        /// methood set FRT mode
        /// </summary>
        private void setNormalSprFRT(bool setFRT)
        {
            // Uses mask 4 to switch FRT on and 8 to switch it off. The command is sent with
            // SetCmdOp, not the remote variant, and the acknowledgement is awaited but not
            // checked.
            int onMask = setFRT ? 4 : 8;
            Tart.SetCmdOp(BaseOp.OpId.SifXducerCtrlSprFrp, new UVar(onMask), new UVar(10u));
            Tart.WaitTx(TocDef.TdSifResponseReady);
        }

        /// <summary>
        /// Helper access to normal FRT mode flag
        /// </summary>
        private bool IsNormalFRT
        {
            get
            {
                int flg = aresXducer.BitFlags;
                // FRT is reported by bit 0x20 of the transducer flags.
                bool ret = (flg & 0x20) == 0x20;
                return ret;
            }
        }

        /// <summary>
        /// Is current tranducer of
        /// </summary>
        public bool IsAcqOn
        {
            // Acquisition counts as on when the transducer operation equals ProfioInitNorm, the
            // same test cmdTick uses to leave RunAcqTrans.
            get { return ((int)aresXducer.XducerOp == (int)BaseOp.OpId.ProfioInitNorm); }
        }

        /// <summary>
        /// start normal acq
        /// </summary>
        private void startAcqTrans()
        {
            // Turns on command tracing, then sends three commands in order: setup,
            // normal-acquisition initialization with fixed arguments, and DSP acquisition start.
            // Each is sent after the previous one is acknowledged or times out, and no result is
            // checked.
            Tart.TraceCmd = true;
            Tart.SetCmdOpRemote(BaseOp.OpId.ProfioSetupTuk, new UVar(0), new UVar(0), new UVar(0));
            Tart.WaitTx(TocDef.TdSifResponseReady);
            Tart.SetCmdOpRemote(BaseOp.OpId.ProfioInitNorm, new UVar(0), new UVar(4), new UVar(0), new UVar(10000), new UVar(20000), new UVar(0), new UVar(0));
            Tart.WaitTx(TocDef.TdSifResponseReady);
            Tart.SetCmdOpRemote(BaseOp.OpId.TuAcqDsp);
            Tart.WaitTx(TocDef.TdSifResponseReady);
        }

        /// <summary>
        /// stop normal acq
        /// </summary>
        private void stopAcqTrans()
        {
            // resetFRTMode is cleared once FRT has been re-enabled.
            Tart.SetCmdOpRemote(BaseOp.OpId.ProfioSetupAcq, new UVar(0x0100));  // stop any remaining acq
            // Acquisition is stopped before FRT is switched back on.
            Tart.WaitTx(TocDef.TdSifResponseReady);
            if (resetFRTMode)
            {
                setNormalSprFRT(true);
                resetFRTMode = false;
            }
        }

        /// <summary>
        /// Execute command passed back from wizard panels
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool DoCmd(AresXducerCalState cmd)
        {
            // Every command is recorded in CalStateCmd before dispatch. The method returns true
            // for any command, including ones it ignores.
            CalStateCmd = cmd;
            switch (cmd)
            {
                case AresXducerCalState.RunAcqZero:
                    // CalState is set here, but InitCal then overwrites it with AcqZero or
                    // CalTimeOut.
                    CalState = cmd;
                    InitCal();
                    break;
                case AresXducerCalState.RunAcqTrans:
                    // Starts acquisition without changing CalState.
                    startAcqTrans();
                    break;
                case AresXducerCalState.Init:
                    // Init clears both set flags, so CalCommited stays invalid until a new
                    // calculation.
                    CalState = cmd;
                    bTorqueSet = false;
                    bNormalSet = false;
                    break;
                case AresXducerCalState.RunZeroTorque:
                    // Starting a zero step resets iTick, so the first statistics come after 21
                    // fresh samples. It also clears bTorqueSet, because the earlier result no
                    // longer applies.
                    activeChan = ActiveChan.Torque;
                    bTorqueSet = false;
                    iTick = 0;
                    CalState = cmd;
                    break;
                case AresXducerCalState.RunMeasTorque:
                    // Measurement needs a completed zero step; from any other state the command
                    // ends in CalError without starting.
                    if (CalState != AresXducerCalState.ZeroTorque)
                        CalState = AresXducerCalState.CalError;
                    else
                    {
                        activeChan = ActiveChan.Torque;
                        iTick = 0;
                        CalState = cmd;
                    }
                    break;
                case AresXducerCalState.ApplyTqCal:
                    // Applying runs the commit directly; CalState is then set by CommitCal, or to
                    // CalTimeOut.
                    commitTqCal();
                    break;
                case AresXducerCalState.RunZeroNormal:
                    // Mirrors the torque zero step for the normal channel: sampling restarts and
                    // the earlier normal result is dropped.
                    activeChan = ActiveChan.Normal;
                    bNormalSet = false;
                    iTick = 0;
                    CalState = cmd;
                    break;
                case AresXducerCalState.RunMeasNormal:
                    if (CalState != AresXducerCalState.ZeroNormal)
                        CalState = AresXducerCalState.CalError;
                    else
                    {
                        activeChan = ActiveChan.Normal;
                        iTick = 0;
                        CalState = cmd;
                    }
                    break;
                case AresXducerCalState.ApplyNormCal:
                    commitNormCal();
                    break;
                case AresXducerCalState.BadDBValue:
                    CalState = cmd;
                    break;
                case AresXducerCalState.ResetDBValue:
                    // Writes the nominal factors through the commit methods.
                    resetTransducerScaling();
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Set reference temperature of the RSA Motor to current
        /// damper temperature.
        /// </summary>
        private void setMotorTempRef()
        {
            // RSA only: copies the current damper temperature to the reference entry and waits for
            // it. commitNormCalRSA pushes the same entry again afterwards.
            if (IsRSA)
            {
                double temp = ((SuperValue)Tart.TartDic.GetTV(TocDef.TdXDucerTempRsaDamp)).GetDouble();
                Notify(string.Format("MagTemp correction reference temperature: {0:F05} C", temp));
                Tart.SetObject(TocDef.TdXDucerTempRefRsaDamp, (float)temp);
                Tart.PushObjectToServer(TocDef.TdXDucerTempRefRsaDamp);
                Tart.WaitTx(TocDef.TdXDucerTempRefRsaDamp);
            }
        }

        /// <summary>
        /// Set reference temperature of the Torque transducer to current
        /// TS temperature.
        /// </summary>
        private void setAresXducerTempRef()
        {
            // Runs only for non-RSA transducers whose database has the reference entry. A reading
            // outside the open range 0 to 150 is reported and not written.
            if (!IsRSA && Tart.HasTocDef(TocDef.TdMechTempRef))
            {
                double temp = ((SuperValue)Tart.TartDic.GetTV(TocDef.TdMechTs1)).GetDouble();
                if (temp > 0.0 && temp < 150.0)
                {
                    Tart.SetObject(TocDef.TdMechTempRef, (float)temp);
                    Tart.PushObjectToServer(TocDef.TdMechTempRef);
                    Tart.WaitTx(TocDef.TdMechTempRef);
                    // The management register is pulled and awaited before it is read, so bit 0 is
                    // set on the current value and the other bits are kept.
                    Tart.PullObjectFromServer(TocDef.TdXDnucerTempMgmtReg);
                    tart.WaitTx(TocDef.TdXDnucerTempMgmtReg);
                    int mask = (int)Tart.GetObject(TocDef.TdXDnucerTempMgmtReg);
                    mask |= 1;
                    Tart.SetObject(TocDef.TdXDnucerTempMgmtReg, mask);
                    Tart.PushObjectToServer(TocDef.TdXDnucerTempMgmtReg);
                    Tart.WaitTx(TocDef.TdXDnucerTempMgmtReg);
                    Notify(string.Format("Torque transducer reference temperature: {0:F05} C", temp));
                }
                else
                    Notify(string.Format("Invalid Torque transducer reference temperature: {0:F05} C.  Not committed", temp));

            }
        }

        /// <summary>
        /// set RSA compliance value
        /// </summary>
        private void setRSAXducerCompliance()
        {
            if (IsRSA)
            {
                // Example: positions 0.05 and 0.03 with NormApplied 1000 give 0.02 × 1000 / (1000
                // × 0.001) = 20. A NormApplied of 0 divides by zero and gives infinity or NaN.
                rsaXducerCompl = (rsaXducerPos1 - rsaXducerPos2) * mmToMicrons / (NormApplied * gmToKg);     // compute compliance in um/kg
                Notify(string.Format("Transducer compliance calibration: {0:F05} microns/kg", rsaXducerCompl));
                Tart.SetObject(TocDef.TdComplianceCorr, (float)rsaXducerCompl);
                Tart.PushObjectToServer(TocDef.TdComplianceCorr);
                Tart.WaitTx(TocDef.TdComplianceCorr);
            }
        }

        /// <summary>
        /// update timestamp in DB of last Normal Calibration
        /// </summary>
        private void updateNormCalStamp()
        {
            // Stored as a Windows file time taken from the local clock and cast to ulong.
            Tart.SetObject(TocDef.TdNormCalTime, (ulong)DateTime.Now.ToFileTime());
            Tart.PushObjectToServer(TocDef.TdNormCalTime);
            Tart.WaitTx(TocDef.TdNormCalTime);
        }

        /// <summary>
        /// update timetamp in DB of last torque calibration
        /// </summary>
        private void updateTqCalStamp()
        {
            // Same encoding as the normal timestamp, written to the torque entry.
            Tart.SetObject(TocDef.TdTqCalTime, (ulong)DateTime.Now.ToFileTime());
            Tart.PushObjectToServer(TocDef.TdTqCalTime);
            Tart.WaitTx(TocDef.TdTqCalTime);
        }

        /// <summary>
        /// called after every "Step" in cmd state machine
        /// </summary>
        /// <returns>always false</returns>
        public bool cmdTick()
        {
            // Called from the acquisition-op handler, after each statistics update, and on normal
            // updates in SetSpring. Each call checks one condition for the current state and moves
            // at most one step; states not listed do nothing.
            switch (CalState)
            {
                case AresXducerCalState.AcqZero:
                    // AcqZero and CalCommited both wait for the transducer operation to be None
                    // before starting acquisition and moving to RunAcqTrans.
                    if (aresXducer.XducerOp == BaseOp.OpId.None)
                    {
                        startAcqTrans();
                        CalState = AresXducerCalState.RunAcqTrans;
                    }
                    break;
                case AresXducerCalState.RunAcqTrans:
                    // RunAcqTrans ends in Init once the operation reads ProfioInitNorm.
                    if ((int)aresXducer.XducerOp == (int)BaseOp.OpId.ProfioInitNorm)
                    {
                        CalState = AresXducerCalState.Init;
                    }
                    break;
                case AresXducerCalState.RunZeroTorque:
                    // Settles when the spread drops below RSDGoal. With goal 0.5, a spread of 1
                    // keeps waiting, while 0.4 saves TqAvg as the zero and stops sampling.
                    if (TqRSD < RSDGoal)
                    {
                        CalState = AresXducerCalState.ZeroTorque;
                        activeChan = ActiveChan.None;
                        TqZerod = TqAvg;
                    }
                    break;
                case AresXducerCalState.RunMeasTorque:
                    if (TqRSD < RSDGoal)
                    {
                        // A settled measurement computes the new factor; an out-of-range result
                        // sends the state to BadDBValue.
                        CalState = calcNewTqCal() ? AresXducerCalState.TqCalDone : AresXducerCalState.BadDBValue;
                        activeChan = ActiveChan.None;
                    }
                    break;
                case AresXducerCalState.RunZeroNormal:
                    if (NormRSD < RSDGoal)
                    {
                        CalState = AresXducerCalState.ZeroNormal;
                        activeChan = ActiveChan.None;
                        NormZerod = NormAvg;
                        // The normal zero and measure steps also capture the transducer position
                        // for the compliance calculation.
                        rsaXducerPos1 = CurrXducerPos;
                    }
                    break;
                case AresXducerCalState.RunMeasNormal:
                    if (NormRSD < RSDGoal)
                    {
                        CalState = calcNewNormCal() ? AresXducerCalState.NormCalDone : AresXducerCalState.BadDBValue;
                        activeChan = ActiveChan.None;
                        rsaXducerPos2 = CurrXducerPos;
                    }
                    break;
                case AresXducerCalState.SetSpring:
                    // SetSpring moves on to AcqZero once the FRT bit reads clear.
                    if (!IsNormalFRT)
                        CalState = AresXducerCalState.AcqZero;
                    break;
                case AresXducerCalState.CalCommited:
                    if (aresXducer.XducerOp == BaseOp.OpId.None)
                    {
                        startAcqTrans();
                        CalState = AresXducerCalState.RunAcqTrans;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }

        #endregion Calibration methods

        #region Scalar based properties for property grid usage

        /// <summary>
        /// Calibration State
        /// </summary>
        public AresXducerCalState CalState
        {
            // Stored as an Int scalar: the setter converts through int to double and the getter
            // casts back, so the bucket holds the enum's integer value.
            get { return (AresXducerCalState)((SuperValue)Bucket[CalStateG]).GetInt(); }
            set { ((SuperValue)Bucket[CalStateG]).SetNumericValue((double)(int)value); }
        }

        /// <summary>
        /// Calibration State Command
        /// </summary>
        public AresXducerCalState CalStateCmd
        {
            get { return (AresXducerCalState)((SuperValue)Bucket[CalStateCmdG]).GetInt(); }
            set { ((SuperValue)Bucket[CalStateCmdG]).SetNumericValue((double)(int)value); }
        }

        /// <summary>
        /// Torque tranducer constant
        /// </summary>
        public double CurrTqFactor
        {
            // These are the factors in effect. The constructor and InitCal load them, and
            // successful commits copy the new factor in.
            get { return ((SuperValue)Bucket[CurrTqFactorG]).GetDouble(); }
            set { ((SuperValue)Bucket[CurrTqFactorG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Normal tranducer constant
        /// </summary>
        public double CurrNormFactor
        {
            get { return ((SuperValue)Bucket[CurrNormFactorG]).GetDouble(); }
            set { ((SuperValue)Bucket[CurrNormFactorG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Torque applied
        /// </summary>
        public double TqApplied
        {
            // Normally derived by calcAppliedTorque from arm and mass; this setter writes the
            // value directly and does not update arm or mass.
            get { return ((SuperValue)Bucket[TqAppliedG]).GetDouble(); }
            set { ((SuperValue)Bucket[TqAppliedG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Normal applied
        /// </summary>
        public double NormApplied
        {
            // Editable in the grid. calcNewNormCal divides it by the measured change, and
            // setRSAXducerCompliance uses it to scale the position change.
            get { return ((SuperValue)Bucket[NormAppliedG]).GetDouble(); }
            set { ((SuperValue)Bucket[NormAppliedG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Last reported torque from DSP IA
        /// </summary>
        public double TqMeasured
        {
            get { return ((SuperValue)Bucket[TqMeasuredG]).GetDouble(); }
            set { ((SuperValue)Bucket[TqMeasuredG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Last normal torque from DSP IA
        /// </summary>
        public double NormMeasured
        {
            get { return ((SuperValue)Bucket[NormMeasuredG]).GetDouble(); }
            set { ((SuperValue)Bucket[NormMeasuredG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Zeroed torque
        /// </summary>
        public double TqZerod
        {
            // Set from the settled average at the end of the torque zero step and subtracted in
            // calcNewTqCal; ResetCal sets it to 0.
            get { return ((SuperValue)Bucket[TqZerodG]).GetDouble(); }
            set { ((SuperValue)Bucket[TqZerodG]).SetNumericValue(value); }
        }

        /// <summary>
        /// zeroed normal
        /// </summary>
        public double NormZerod
        {
            // Set from the settled normal average at the end of the normal zero step and
            // subtracted in calcNewNormCal.
            get { return ((SuperValue)Bucket[NormZerodG]).GetDouble(); }
            set { ((SuperValue)Bucket[NormZerodG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Average torque
        /// </summary>
        public double TqAvg
        {
            get { return ((SuperValue)Bucket[TqAvgG]).GetDouble(); }
            set { ((SuperValue)Bucket[TqAvgG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Average normal
        /// </summary>
        public double NormAvg
        {
            get { return ((SuperValue)Bucket[NormAvgG]).GetDouble(); }
            set { ((SuperValue)Bucket[NormAvgG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Torque residual standard deviation
        /// </summary>
        public double TqRSD
        {
            // Written only by onMeasuredTqChng, once more than 20 samples have arrived; cmdTick
            // compares it with RSDGoal.
            get { return ((SuperValue)Bucket[TqRSDG]).GetDouble(); }
            set { ((SuperValue)Bucket[TqRSDG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Normal residual standard deviation
        /// </summary>
        public double NormRSD
        {
            get { return ((SuperValue)Bucket[NormRSDG]).GetDouble(); }
            set { ((SuperValue)Bucket[NormRSDG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Target RSD
        /// </summary>
        public double RSDGoal
        {
            // Defaults to 0.5 and is editable. A lower goal makes zero and measure steps wait for
            // steadier readings.
            get { return ((SuperValue)Bucket[RSDGoalG]).GetDouble(); }
            set { ((SuperValue)Bucket[RSDGoalG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Length of time for data collection
        /// </summary>
        public double MeasureTime
        {
            get { return ((SuperValue)Bucket[MeasureTimeG]).GetDouble(); }
            set { ((SuperValue)Bucket[MeasureTimeG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Calculated new torque tranducer constant
        /// </summary>
        public double NewTqFactor
        {
            // Written by calcNewTqCal or resetTransducerScaling, and read by commitTqCal.
            get { return ((SuperValue)Bucket[NewTqFactorG]).GetDouble(); }
            set { ((SuperValue)Bucket[NewTqFactorG]).SetNumericValue(value); }
        }

        /// <summary>
        /// Calculated new normal tranducer constant
        /// </summary>
        public double NewNormFactor
        {
            // Written by calcNewNormCal or resetTransducerScaling, and read by the normal commit
            // methods.
            get { return ((SuperValue)Bucket[NewNormFactorG]).GetDouble(); }
            set { ((SuperValue)Bucket[NewNormFactorG]).SetNumericValue(value); }
        }
        #endregion Scalar based properties for property grid usage
    }
}
