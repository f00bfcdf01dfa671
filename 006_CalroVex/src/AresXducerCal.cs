/*
 * Drives a step-by-step calibration of the ARES torque and normal-force transducers, with separate
 * normal handling when the instrument is an RSA. Operator commands enter through DoCmd, which sets
 * CalState and, for zero and measure runs, picks the active channel and resets the sample counter.
 * Transducer scalar change events then fill a 20-sample ring buffer and recompute its mean and
 * spread on every new sample, and cmdTick advances CalState once the spread falls below RSDGoal. A
 * zero run stores the mean as the offset, and a measure run scales the current factor by applied
 * over (mean minus offset). The Apply commands push the new factors to the instrument through Tart
 * and finish with CommitCal. Every displayed value lives in scalars of the base Bucket, which
 * initScalars creates before any property is used, and EndCal removes the subscriptions InitCal
 * made.
 */
using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.Common;
using CalroVex.Utils;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace
    CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>Transducer calibration wrapper for ARES kernel.</summary>
    public sealed class AresXducerCal : AresCalWrapper, IAresXducerCal
    {
        #region Super Value Support
        /// <summary>
        /// Transducer control taken from the instrument in the constructor; every sample, tare,
        /// acquisition zero and transducer-position read goes through it, and its scalars are the
        /// ones InitCal subscribes to.
        /// </summary>
        private readonly AresG3TransducerControl aresXducer;
        /// <summary>Super Value identifier.</summary>
        public static Guid CalStateG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid CalStateCmdG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid CurrTqFactorG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid CurrNormFactorG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TorqueArmG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TorqueMassG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TqAppliedG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NormAppliedG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TqMeasuredG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NormMeasuredG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TqZerodG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NormZerodG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TqAvgG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NormAvgG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid TqRSDG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NormRSDG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid RSDGoalG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid MeasureTimeG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NewTqFactorG = Guid.NewGuid();
        /// <summary>Super Value identifier.</summary>
        public static Guid NewNormFactorG = Guid.NewGuid();
        #endregion Super Value Support

        #region  CTOR and Scalar management
        /// <summary>
        /// Selects which sample handler fills its ring buffer; DoCmd sets Torque or Normal for a
        /// run and cmdTick sets it back to None once the run settles, so later events update only
        /// the live readings.
        /// </summary>
        private ActiveChan activeChan = ActiveChan.None;
        /// <summary>
        /// Window size of both ring buffers and the divisor in the mean and spread; changing it
        /// changes how many samples each run needs before cmdTick is first called.
        /// </summary>
        private const int measWidth = 20;
        /// <summary>
        /// Sample counter shared by both channels and exposed as TickCnt; DoCmd resets it to 0 at
        /// each zero or measure run so the buffer refills before any statistics are taken.
        /// </summary>
        private int iTick = 0;
        /// <summary>
        /// Ring buffer of torque samples, written at iTick modulo measWidth so that once it is full
        /// it always holds the newest 20.
        /// </summary>
        private readonly double[] tqSet = new double[measWidth];
        private readonly double[] normSet = new double[measWidth];
        /// <summary>
        /// Set by calcNewNormCal and cleared by the Init or RunZeroNormal commands; together with
        /// bTorqueSet it decides whether IsValidCmd allows CalCommited.
        /// </summary>
        private bool bNormalSet = false;
        private bool bTorqueSet = false;
        private readonly bool isRSA ;  // copy of the instrument setting, sampled at start
        /// <summary>
        /// Transducer position taken when the normal zero run settles; with rsaXducerPos2, taken
        /// when the normal measure run settles, it gives the compliance in setRSAXducerCompliance.
        /// </summary>
        private double rsaXducerPos1 = 0.0;
        private double rsaXducerPos2 = 0.0;
        private double rsaXducerCompl = 0.0;
        private readonly AresG3Instrument ares;
        /// <summary> Aproximate value for Nominal normal and torque settings. </summary>
        private const double aresNominalTorque = 2105.0;
        /// <summary>
        /// Nominal normal factors for ARES and RSA; SanityCheck accepts a factor within slopFactor
        /// of these, and resetTransducerScaling writes them back as the factors.
        /// </summary>
        private const double aresNominalNormal = 2700.0;
        private const double rsaNominalNormal = 3500.0;

        /// <summary> % window when to warn for correction factor. </summary>
        private const double slopFactor = 1.1;
        /// <summary> Maximum and minimum torque settings in ?? . </summary>
        private const double maxTorque = 2500;  // uNm
        private const double minTorque = 1500;  // uNm
        /// <summary> Maximum and minimum normal settings in ?? . </summary>
        private const double maxNormal = 4500;
        private const double minNormal = 1500;
        /// <summary>
        /// Scales millimetres to microns in the compliance result, and also serves as the default
        /// NormApplied value of 1000.
        /// </summary>
        private const double mmToMicrons = 1000.0;
        private const double gmToKg = 0.001;

        /// <summary>
        /// Set by InitCal when it had to turn force rebalance off on an RSA, so stopAcqTrans turns
        /// it back on once and then clears the flag.
        /// </summary>
        private bool resetFRTMode = false;
        /// <summary>Public constructor.</summary>
        public  AresXducerCal (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr)
            : base(instr, AresG3ScalarPoolIds.AresXducerCal)
        {
            // The instrument must be an AresG3Instrument: the next line dereferences the cast
            // result, so any other instrument type throws here.
            ares = Instr as AresG3Instrument;
            // RSA mode is read once here and held in the readonly field, so TdNormScale, the
            // commit path and all range checks keep one mode for the life of this object.
            isRSA = ares.IsRSADMA;
            aresXducer = (AresG3TransducerControl)ares.TransducerControl;  // copy of AresG3 instrument overrides
            tart = ares.SuperTart;
            // Must run before the two property assignments below, since CurrTqFactor and
            // CurrNormFactor read and write scalars that initScalars adds to Bucket.
            initScalars ();

            // Starting factors come from the instrument's calibration scalar bucket; InitCal reads
            // them again from this wrapper's Scalars when a calibration starts.
            var sb=ares.CalScalars.Bucket;
            // show the last values upon diaplay start, not the current reference value stored in the G3
            CurrTqFactor = TartScalar.GetScalar(TocDef.Ant_Torque_Cal_Scale_STD200, sb).GetDouble();
            CurrNormFactor =  TartScalar.GetScalar(TdNormScale, sb).GetDouble();
        }

        /// <summary> Check if scaling factors are within the safe range.  </summary>
        /// <returns>true if scales are within absolute range bounds</returns>
        public bool SanityCheck()
        {
            // The else-if chain stops at the first bound that fails. Example on ARES: torque must
            // lie between 2105/1.1 ≈ 1913.6 and 2105*1.1 = 2315.5, and normal between 2700/1.1 ≈
            // 2454.5 and 2970. On RSA only the normal factor is checked, against about 3181.8 to
            // 3850.
            var bOk = true;
            if (IsRSA) {
                if (CurrNormFactor> rsaNominalNormal*slopFactor) bOk = false;
                else if (CurrNormFactor<rsaNominalNormal/slopFactor) bOk = false;
            }
            else  // need range checks on both
            {
                if (CurrTqFactor> aresNominalTorque*slopFactor) bOk= false;
                else if (CurrTqFactor<aresNominalTorque/slopFactor) bOk= false;
                else if (CurrNormFactor> aresNominalNormal*slopFactor) bOk = false;
                else if (CurrNormFactor<aresNominalNormal/slopFactor) bOk = false;
            }
            // The factors are logged on every call; the warning notification below is raised only
            // when a bound failed.
            var fd=$"torque: {CurrTqFactor:F2} normal: {CurrNormFactor:F2}";
            MainAppNotify.NotifyNoDialogDebug("AresXducerCal range check: "+fd);
            if(!bOk)
                ((ITartInstrNotify)ares).Notify(NotificationLevel.Warn, TartInstrError.XducerCalRange, fd);
            return bOk;
        }
        /// <summary>One time copy of instrument value, to prevent glitches. </summary>
        public bool IsRSA => isRSA;
        /// <summary>
        /// Scalar holding the current normal scale factor for the chosen mode, used by the
        /// constructor to seed CurrNormFactor.
        /// </summary>
        TocDef TdNormScale => IsRSA ? ARESCalFactorFR_STD200 : Ant_Normal_Cal_Scale_STD200;
        TocDef TdNormForce => IsRSA ? DSP_Normal_Force_Rebalanced : DSP_Normal_Force;


        /// <summary>Correction factor calculated: measurement over 'truth'. </summary>
        public double CorrectionFactor { get; set; }
        /// <summary>Recommendation that operator abort calibration and use a previous calibration that is more accurate.</summary>
        public bool CommitWarningFlag => CorrectionFactor > slopFactor || CorrectionFactor < 0.9;

        /// <summary>
        /// Registers the calibration scalars and their start values in the base Bucket; the two
        /// state scalars use ValueStorageType.None, and the rest use AppendScalar's default
        /// storage.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();
            // super value identifiers
            AppendScalar("CalState", CalStateG, ValueStorageType.None);
            AppendScalar("CalStateCmd", CalStateCmdG, ValueStorageType.None);
            AppendScalar("CurrTqFactor", CurrTqFactorG);
            AppendScalar("CurrNormFactor", CurrNormFactorG);
            AppendScalar("TorqueArmG", TorqueArmG);
            AppendScalar("TorqueMassG", TorqueMassG);
            AppendScalar("TqApplied", TqAppliedG);
            AppendScalar("NormApplied", NormAppliedG);
            AppendScalar("TqMeasured", TqMeasuredG);
            AppendScalar("NormMeasured", NormMeasuredG);
            AppendScalar("TqZerod", TqZerodG);
            AppendScalar("NormZerod", NormZerodG);
            AppendScalar("TqAvg", TqAvgG);
            AppendScalar("NormAvg", NormAvgG);
            AppendScalar("TqRSD", TqRSDG);
            AppendScalar("NormRSD", NormRSDG);
            AppendScalar("RSDGoal", RSDGoalG);
            AppendScalar("MeasureTime", MeasureTimeG);
            AppendScalar("NewTqFactor", NewTqFactorG);
            AppendScalar("NewNormFactor", NewNormFactorG);

            // CalState starts at Init, and the torque arm of 2.50 times the mass of 500 gives the
            // TqApplied default of 1250, the same value calcAppliedTorque would produce.
            AddBucket(CalStateG, (int)AresXducerCalState.Init);
            AddBucket(CalStateCmdG, (int)AresXducerCalState.Init);
            AddBucket(CurrTqFactorG, 0.0);
            AddBucket(CurrNormFactorG, 0.0);
            AddBucket(TorqueArmG, 2.50);
            AddBucket(TorqueMassG, 500.0);  // mg
            AddBucket(TqAppliedG, 1250.0);
            AddBucket(NormAppliedG, mmToMicrons);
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

            // Only these four scalars are made editable here: the arm, the mass, the applied
            // normal and the RSD goal.
            Bucket.SetAllScalarsVisible(true);
            Bucket[TorqueArmG].Editable = true;
            Bucket[TorqueMassG].Editable = true;
            Bucket[NormAppliedG].Editable = true;
            Bucket[RSDGoalG].Editable = true;
            // Editing the arm or the mass recomputes TqApplied; killScalars removes these
            // handlers.
            Bucket[TorqueArmG].SuperValueChanged+= calcAppliedTorque;
            Bucket[TorqueMassG].SuperValueChanged += calcAppliedTorque;

        }
        /// <summary>
        /// Example: arm 3.0 and mass 400 give TqApplied 1200. TqApplied can also be set directly,
        /// and the next arm or mass edit overwrites it.
        /// </summary>
        private void calcAppliedTorque(object sender, SuperValueChangedEventArgs e)
        {
            // apply torque arm to specified mass to determine torque
            Bucket[TqAppliedG].SetNumericValue(
                Bucket[TorqueArmG].GetDouble()* Bucket[TorqueMassG].GetDouble());
        }
        /// <summary>
        /// Handlers are detached before the base tears down the scalars, while the Bucket entries
        /// still exist to look them up.
        /// </summary>
        protected override void killScalars()
        {
            Bucket[TorqueArmG].SuperValueChanged -= calcAppliedTorque;
            Bucket[TorqueMassG].SuperValueChanged -= calcAppliedTorque;
            base.killScalars();
        }
        #endregion  CTOR and Scalar management

        /// <summary>Stop the calibration sequence and write new data to Ares. </summary>
        /// <remarks> commit the data  and restart acq for a test.</remarks>
        public override void CommitCal()
        {
            // Stops transducer acquisition first, then sends XdcrScale followed by Seq_Init, each
            // waiting on Seq_Operation. The state becomes CalCommited only if both acknowledge,
            // otherwise CalTimeOut. In CalCommited, cmdTick restarts acquisition once the
            // transducer op reads 0.
            var bOk = false;
            stopAcqTrans();
            // higher level for safety
            Tart.SetCmdOpRemote(RunbookOp.CmdOp.XdcrScale);
            if (Tart.WaitTx(Seq_Operation))
            {
                Tart.SetCmdOpRemote(RunbookOp.CmdOp.Seq_Init);
                if (Tart.WaitTx(Seq_Operation))
                    bOk = true;
            }
            CalState= bOk ? AresXducerCalState.CalCommited : AresXducerCalState.CalTimeOut;

        }

        // for measure mode, we have to wait for new data to arrive before acting on it
        private void onMeasuredTqChng(object sender, SuperValueChangedEventArgs e)
        {
            var valNow = aresXducer.CurrentDSPTq * 10197.162129779283;  // grams-cm
            // Samples go into the buffer only while a torque run is active; TqMeasured below is
            // updated on every event so the display keeps tracking the live value.
            if (activeChan==ActiveChan.Torque)
            {
                tqSet[iTick % measWidth] = valNow;
                iTick++;
                // Statistics start only from the 21st sample, when the buffer has been fully
                // written once; each later sample replaces the oldest and recomputes. Example:
                // twenty equal readings give TqRSD 0, which settles any positive RSDGoal.
                if (iTick > measWidth) {
                    double sum = 0, sumSqr = 0;
                    for (var i=0; i<measWidth; i++)
                    {
                        var v = tqSet[i];
                        sum += v;
                        sumSqr += v*v;
                    }
                    TqAvg = sum / measWidth;
                    // This population spread is not divided by the mean, like NormRSD, so it is
                    // compared with RSDGoal in the same units as TqAvg.
                    TqRSD = Math.Sqrt((sumSqr - measWidth * TqAvg * TqAvg) / measWidth);
                    // cmdTick compares TqRSD with RSDGoal and may end the run, storing the zero or
                    // computing the new factor.
                    cmdTick();
                }
            }
            TqMeasured = valNow;
        }

        private void onMeasuredNormChng(object sender, SuperValueChangedEventArgs e)
        {
            // Normal events also act as a timer while waiting in SetSpring, so cmdTick can move on
            // to AcqZero once force rebalance has cleared.
            if (CalState == AresXducerCalState.SetSpring) cmdTick();

            // normal force always reaches this node
            var valNow = (IsRSA ? aresXducer.CurrentRSANorm
                      : aresXducer.CurrentDSPNorm) * 101.9716213;
            // This handler is attached to both the ARES and the force-rebalanced normal scalars,
            // so a change on either adds a sample while a normal run is active.
            if (activeChan == ActiveChan.Normal)
            {
                normSet[iTick % measWidth] = valNow;
                iTick++;
                if (iTick > measWidth)
                {
                    // after first block full of data, commit our data
                    double sum = 0, sumSqr = 0;
                    for (var i = 0; i < measWidth; i++)
                    {
                        var v = normSet[i];
                        sum += v;
                        sumSqr += v * v;
                    }
                    NormAvg = sum / measWidth;
                    // This population spread is not divided by the mean, so a mean near zero
                    // still settles and it is compared with RSDGoal in the same units as NormAvg.
                    NormRSD = Math.Sqrt((sumSqr - measWidth * NormAvg * NormAvg) / measWidth);
                     cmdTick();
                }
            }
            NormMeasured = valNow;
        }

        /// <summary>
        /// Position read at the end of the normal zero and measure runs for the RSA compliance
        /// calculation.
        /// </summary>
        private double CurrXducerPos => aresXducer.Scalars[TartScalar.toGuid(Ant_Xducer_Position_RSAF)].GetDouble();

        /// <summary>Initiate the calibration sequence. </summary>
        /// <remarks>Capture instrument state. Disable Engine Acq. Enable Transducer Acq. Allow Kernel to determine data reduction.</remarks>
        public override void InitCal()
        {
            // Marks the instrument busy for calibration and hooks three handlers: the torque
            // handler, the normal handler on both normal-force scalars, and the acquisition-op
            // handler. It then refreshes the current factors before commanding the instrument.
            Instr.IsBusy = true;
            ares.Activity = RheologyInstrumentActivity.Acq_Calibration;
            aresXducer.Scalars[TartScalar.toGuid(DSP_Torque)].SuperValueChanged += onMeasuredTqChng;
            aresXducer.Scalars[TartScalar.toGuid(Ant_Normal_Force)].SuperValueChanged += onMeasuredNormChng;
            aresXducer.Scalars[TartScalar.toGuid(ARESNormalForce_FR)].SuperValueChanged += onMeasuredNormChng;
            Tart.TartDic[Acq_Operation].OnValueChanged += onAcqOpChng;
            CurrTqFactor = Scalars[TartScalar.toGuid(Ant_Torque_Cal_Scale_STD200)].GetDouble();
            CurrNormFactor = Scalars[TartScalar.toGuid(IsRSA ? ARESCalFactorFR_STD200 : Ant_Normal_Cal_Scale_STD200)].GetDouble();
            // Each step waits for acknowledgement. The XdcrSetup wait result is not checked, while
            // the bidirectional switching write, XdcrScale and the acquisition zero must all
            // succeed or the state becomes CalTimeOut.
            Tart.SetCmdOpRemote((RunbookOp.CmdOp.XdcrSetup));
            Tart.WaitTx(Seq_Operation);
            var bOk = false;
            Tart.SetObject(Acq_Bidir_Motor_switching_STD200, IsRSA ? 1 : 2);
            Tart.PushObjectToServer(Acq_Bidir_Motor_switching_STD200);
            if (Tart.WaitTx(Acq_Bidir_Motor_switching_STD200))
            {
                Tart.SetCmdOpRemote((RunbookOp.CmdOp.XdcrScale));
                if (Tart.WaitTx(Seq_Operation))
                {
                    aresXducer.DoAcqZero(0, 1922u);
                    if (Tart.WaitTx(Seq_Operation))  // bidir refers to bad data queuing
                    {
                        bOk = true;
                    }
                }
            }
            if (!bOk)
            {
                CalState = AresXducerCalState.CalTimeOut;
            }
            else {
                // On an RSA with force rebalance on, rebalance is switched off for calibration,
                // and resetFRTMode records that stopAcqTrans must restore it. AcqZero then waits
                // for the next acquisition-op change, whose cmdTick may start transducer
                // acquisition.
                if (IsRSA && IsNormalFRT)
                {
                    setNormalSprFRT(false);
                    resetFRTMode = true;
                }
                CalState = AresXducerCalState.AcqZero;
            }
        }
        /// <summary>
        /// Every acquisition-op change drives the state machine one step; this is what moves
        /// AcqZero on to RunAcqTrans and then to Init.
        /// </summary>
        private void onAcqOpChng(ITartWrap tw, TocDef tdChng)
        {
            // allocate and start gathering the samples
            cmdTick();
        }

        /// <summary>Reset the calibration sequence to the Initialize state. </summary>
        /// <remarks> No changes written to Ares.</remarks>
        public override void ResetCal()
        {
            // Only the zero, live and new-factor results are cleared. CalState, the sample
            // buffers, the averages and the set flags are left as they are, and nothing is sent to
            // the instrument.
            NormZerod = 0;
            TqZerod = 0;
            TqMeasured = 0;
            NormMeasured = 0;
            NewTqFactor = 0;
            NewNormFactor = 0;
        }

        /// <summary>Cleanup after the calibration sequence. </summary>
        /// <remarks>Capture instrument state. Enable Engine Acq. Disable Transducer Acq. Allow Kernel to determine data reduction.</remarks>
        public override void EndCal()
        {
            // Undoes InitCal: clears busy, sets Idle and stops acquisition, which also restores
            // force rebalance if InitCal turned it off. It then detaches every handler InitCal
            // attached, so a later InitCal starts from no subscriptions.
            Instr.IsBusy = false;
            ares.Activity = RheologyInstrumentActivity.Idle;
            stopAcqTrans();
            aresXducer.Scalars[TartScalar.toGuid(DSP_Torque)].SuperValueChanged -= onMeasuredTqChng;
            aresXducer.Scalars[TartScalar.toGuid(Ant_Normal_Force)].SuperValueChanged -= onMeasuredNormChng;
            aresXducer.Scalars[TartScalar.toGuid(ARESNormalForce_FR)].SuperValueChanged -= onMeasuredNormChng;
            Tart.TartDic[Acq_Operation].OnValueChanged -= onAcqOpChng;
            aresXducer.DoTareTorque(1); aresXducer.DoTareNormal(1);
        }
        /// <summary>
        /// Ratio is applied over the magnitude of measured minus zero, and it scales the current
        /// factor. Example: TqApplied 1250, TqAvg 1200 and TqZerod 50 give 1250/1150 ≈ 1.087; with
        /// CurrTqFactor 2105 the new factor is about 2288.0, inside 1500 to 2500, so it returns
        /// true. If TqAvg equals TqZerod the ratio is infinite and the range test returns false.
        /// </summary>
        public bool calcNewTqCal()
        {
            // Take zero torque out of equation.
            var ratio = TqApplied/Math.Abs(TqAvg-TqZerod);
            CorrectionFactor = ratio;
            NewTqFactor = CurrTqFactor*ratio;
            // Marks a torque result as available, which lets IsValidCmd accept CalCommited, even
            // if the range test below fails.
            bTorqueSet = true;
            aresXducer.DoTareTorque(-TqApplied);  // cause to read zero
            return NewTqFactor>minTorque && NewTqFactor<maxTorque;
        }
        /// <summary>
        /// Same scheme as calcNewTqCal for the normal channel. Example: NormApplied 1000, NormAvg
        /// 1040 and NormZerod 20 give 1000/1020 ≈ 0.980; with CurrNormFactor 2700 the new factor is
        /// about 2647.1, inside 1500 to 4500.
        /// </summary>
        public bool calcNewNormCal()
        {
            // Take zero normal out of equation.
            var ratio = NormApplied/Math.Abs(NormAvg-NormZerod);
            // CorrectionFactor is shared with the torque calculation, so CommitWarningFlag
            // reflects whichever channel was calculated last.
            CorrectionFactor = ratio;
            NewNormFactor = CurrNormFactor*ratio;
            bNormalSet = true;
            aresXducer.DoTareNormal(-NormApplied);  // cause to read zero
            return NewNormFactor>minNormal && NewNormFactor<maxNormal;
        }
        /// <summary>
        /// Writes the factor and two derived values to the instrument, all three sent as float.
        /// Example: 2200 gives 220 for the tension and compression factor and 55 for the
        /// compressed-form factor.
        /// </summary>
        public void commitTqCal()
        {
            var valNew = NewTqFactor;
            var ctdNew = valNew / 10.0;  // for tension and compression also
            var valCmp = valNew / 40.0;  // for RSA cubed expression
            Tart.SetObject(ARES_Cal_Factor,(float)valNew);  // store in G3 tart
            Tart.SetObject(Ant_Compression_Tension_Cal_Factor,(float)ctdNew);
            Tart.SetObject(ARES_Cal_Factor_Cmp,(float)valCmp);
            Tart.PushObjectToServer(ARES_Cal_Factor);
            Tart.PushObjectToServer(Ant_Compression_Tension_Cal_Factor);
            Tart.PushObjectToServer(ARES_Cal_Factor_Cmp);
            // Success needs all three acknowledgements in order; only then are the commit, the
            // timestamp and CurrTqFactor updated. Any failure leaves CurrTqFactor unchanged and
            // sets CalTimeOut.
            var bErr = true;
            if (tart.WaitTx(ARES_Cal_Factor))
            {
                if (tart.WaitTx(Ant_Compression_Tension_Cal_Factor))
                {
                    if (tart.WaitTx(ARES_Cal_Factor_Cmp)) bErr = false;

                }
            }
            if (!bErr) {
                Notify($"Torque Scaling: {valNew:F05}");
                CommitCal();  // analysis needs scaling factor in tart
                updateTqCalStamp();
                CurrTqFactor = NewTqFactor;
            }
            else  CalState = AresXducerCalState.CalTimeOut;
            // Tare and the transducer reference temperature are applied whether or not the write
            // succeeded.
            aresXducer.DoTareTorque(-TqApplied);
            setAresXducerTempRef();
        }
        /// <summary>
        /// Chooses the RSA or ARES normal commit by the mode sampled at construction; the RSA path
        /// also writes the motor temperature reference and the compliance.
        /// </summary>
        public void commitNormCal()
        {
            if (IsRSA) commitNormCalRSA(true);
            else commitNormCalAres();
            aresXducer.DoTareNormal(-NormApplied);  // normal is done for both modes
        }
        /// <summary>
        /// A single scalar carries the ARES normal factor, and its acknowledgement alone decides
        /// between commit and CalTimeOut.
        /// </summary>
        public void commitNormCalAres()
        {
            var valNew = NewNormFactor;
            Tart.SetObject(Ant_Normal_Cal_Scale_STD200, (float)valNew);  // store in G3 tart
            Tart.PushObjectToServer(Ant_Normal_Cal_Scale_STD200);
            if (tart.WaitTx(Ant_Normal_Cal_Scale_STD200))
            {
                Notify($"Normal Scaling: {valNew:F05}");
                CommitCal();  // analysis needs scaling factor in tart
                updateNormCalStamp();
                CurrNormFactor = NewNormFactor;
            }
            else  CalState = AresXducerCalState.CalTimeOut;
        }
        /// <summary>
        /// On RSA the normal factor goes into the same three scalars commitTqCal uses for torque:
        /// the factor, the same factor again, and a tenth of it. Example: 3500 gives 3500, 3500 and
        /// 350.
        /// </summary>
        public void commitNormCalRSA(bool bSetCompliance)
        {
            // When set, the motor temperature reference and the compliance are written first;
            // resetTransducerScaling passes false to skip both.
            if (bSetCompliance){
                setMotorTempRef();
                setRSAXducerCompliance();
            }
            var valNew = NewNormFactor;
            Tart.SetObject(ARES_Cal_Factor, (float)valNew);  // store in G3 tart
            Tart.SetObject(Ant_Compression_Tension_Cal_Factor, (float)valNew);
            Tart.SetObject(ARES_Cal_Factor_Cmp, (float)(valNew/10.0));
            Tart.PushObjectToServer(ARES_Cal_Factor);
            Tart.PushObjectToServer(Ant_Compression_Tension_Cal_Factor);
            Tart.PushObjectToServer(ARES_Cal_Factor_Cmp);
            // The motor temperature scalar is pushed in either case, and only the ARES_Cal_Factor
            // acknowledgement decides between commit and CalTimeOut.
            Tart.PushObjectToServer(RSAF_ARES_Motor_Temp);
            if (tart.WaitTx(ARES_Cal_Factor))
            {
                Notify($"Force Scaling: {valNew:F05}");
                CommitCal();  // analysis needs scaling factor in tart
                updateNormCalStamp();
                CurrNormFactor = NewNormFactor;
            }
            else  CalState = AresXducerCalState.CalTimeOut;
        }
        /// <summary>
        /// Restores nominal factors through the normal commit paths. RSA writes 3500 without
        /// compliance. ARES writes torque 2105 and then normal 2700, each followed by its own
        /// CommitCal, timestamp and current-factor update.
        /// </summary>
        public void resetTransducerScaling()
        {
            if (IsRSA) {
                NewNormFactor = rsaNominalNormal;
                commitNormCalRSA(false);
            } else {
                NewTqFactor = aresNominalTorque;
                commitTqCal();
                NewNormFactor = aresNominalNormal;
                 commitNormCalAres();

            }
        }
        /// <summary> Indicator of a new measurement. Locked step with time base.  </summary>
        /// <returns>Count of number of kernel output to scalars.</returns>
        public int TickCnt => iTick;
        /// <summary>Check if indicated command type is supported. </summary>
        /// <param name="cs">the command to check, other than Init which is always valid.</param>
        /// <returns>true if command is supported in this state with this history.</returns>
        public bool IsValidCmd(AresXducerCalState cs)
        {
            // Answers from CalState and the set flags only; Init and any command not listed give
            // false. Zero runs are allowed from Init or after either channel is done, and measure
            // runs only straight after their own zero. Apply is allowed only after its own
            // calculation, and abort only during a run or after a bad value.
            var bOk = false;

            switch (cs)
            {
                case AresXducerCalState.Init: bOk = false; break;
                case AresXducerCalState.RunZeroTorque:
                    // avalid after changing attributes
                    bOk = isState(new[] {
                        AresXducerCalState.Init,
                        AresXducerCalState.TqCalDone,
                        AresXducerCalState.NormCalDone});
                    break;
                case AresXducerCalState.RunMeasTorque:
                    bOk = isState(new[] { AresXducerCalState.ZeroTorque });
                    break;
                case AresXducerCalState.RunZeroNormal:
                    bOk = isState(new[] {
                        AresXducerCalState.Init,
                        AresXducerCalState.TqCalDone,
                        AresXducerCalState.NormCalDone});
                    break;
                case AresXducerCalState.RunMeasNormal:
                    bOk = isState(new[] { AresXducerCalState.ZeroNormal });
                    break;
                case AresXducerCalState.CalCommited:
                     // Committing needs at least one channel calculated since the last Init, or
                     // since the last zero run of that channel.
                     bOk = bTorqueSet || bNormalSet; break;
                case AresXducerCalState.ApplyTqCal:
                    bOk = isState(new[] { AresXducerCalState.TqCalDone }); break;
                case AresXducerCalState.ApplyNormCal:
                    bOk = isState(new[] { AresXducerCalState.NormCalDone }); break;
                case AresXducerCalState.CalAbort:
                    // after measuring zero or calibration mode, 
                    // reset to previous state before abandoning
                    bOk = isState(new[] {
                        AresXducerCalState.RunMeasTorque,
                        AresXducerCalState.RunZeroTorque,
                        AresXducerCalState.RunMeasNormal,
                        AresXducerCalState.RunZeroNormal,
                        AresXducerCalState.CalBadValue
                        }); break;
            default: bOk = false; break;
            }
            return bOk;
        }
        private bool isState(AresXducerCalState[] states)
        {
            // Linear search over the given states; an empty array gives false.
            foreach (var state in states) if (state==CalState) return true;
            return false;
        }

        private void Notify(string msg)
        {
                ares.Notify(NotificationLevel.Inform, TartInstrError.XducerCal, msg);
        }
        /// <summary>Clear the Force Rebalance bit.</summary>
        /// Must be called before calibtation, or upon restore
        private void setNormalSprFRT(bool setFRT)
        {
            // The flag picks one of two parameters for MyCmd0, and the call waits on Seq_Operation
            // without checking the result. InitCal passes false to turn rebalance off, and
            // stopAcqTrans passes true to put it back.
            var parm = setFRT ? 4 : 8;
            Tart.SetCmdOp(RunbookOp.CmdOp.MyCmd0,
                new UVar((object)parm), new UVar(10u)
            );
            Tart.WaitTx(Seq_Operation);
        }
        private bool IsNormalFRT
        {
            get
            {
                // Reads the transducer bit flags on each access, so cmdTick in SetSpring sees the
                // bit clear as soon as the instrument reports it.
                var iFlags = aresXducer.BitFlags;
                var bAns = (iFlags & 0x20) == 0x20;
                return bAns;
            }
        }
        /// <summary>Check if transducer kernel acq task in control.</summary>
        public bool IsAcqOn => aresXducer.XducerOp == RunbookOp.CmdOp.XdcrAcq;

        /// <summary> Consistent measurements using reference temperature and force rebalance. </summary>
        private void startAcqTrans()
        {
            // Sends three commands in fixed order, each waited on Seq_Operation: filter setup,
            // acquisition parameters, then start. Command tracing is switched on and left on.
            Tart.TraceCmd = true;
            Tart.SetCmdOpRemote(RunbookOp.CmdOp.XdcrFilterSetup, new UVar(0u), new UVar(0u), new UVar(0u));
            Tart.WaitTx(Seq_Operation);
            Tart.SetCmdOpRemote(RunbookOp.CmdOp.XdcrAcq,
                new UVar(0u),
                new UVar(4u),
                new UVar(0u),
                new UVar(10000u),
                new UVar(20000u),
                new UVar(0u),
                new UVar(0u));  
            Tart.WaitTx(Seq_Operation);
            Tart.SetCmdOpRemote(RunbookOp.CmdOp.CmdOp_Start);
            Tart.WaitTx(Seq_Operation);
        }
        private void stopAcqTrans()
        {
            // Sends XdcrSetup with its parameter and waits. The force rebalance restore then runs
            // at most once for each InitCal that disabled it.
            Tart.SetCmdOpRemote(RunbookOp.CmdOp.XdcrSetup, new UVar(256u));
            Tart.WaitTx(Seq_Operation);
            if (resetFRTMode) { setNormalSprFRT(true); resetFRTMode = false; }
        }

        #region Operator Inteface
        /// <summary>
        /// Records the request in CalStateCmd, then acts; it always returns true, so callers learn
        /// the outcome from CalState. Zero runs need no check here, and measure runs fall to
        /// CalError unless their own zero has settled. Apply commands commit without consulting
        /// IsValidCmd.
        /// </summary>
        public bool DoCmd(AresXducerCalState cmd)
        {
            CalStateCmd = cmd;
            switch (cmd)
            {
                case AresXducerCalState.RunAcqZero:
                    CalState = cmd;
                    // CalState is set to RunAcqZero before InitCal, so it reads RunAcqZero until
                    // InitCal sets AcqZero or CalTimeOut.
                    InitCal();
                    break;
                case AresXducerCalState.RunAcqTrans:
                    startAcqTrans();
                    break;
                case AresXducerCalState.Init:
                    CalState = cmd;
                    // Clearing both flags blocks CalCommited in IsValidCmd until a channel is
                    // calculated again.
                    bTorqueSet = bNormalSet =false;
                    break;
                case AresXducerCalState.RunZeroTorque:
                    activeChan = ActiveChan.Torque;
                    bTorqueSet = false;
                    // Resetting iTick makes the new run refill the whole buffer, so values from an
                    // earlier run never count toward the spread.
                    iTick = 0;
                    CalState = cmd;
                    break;
                case AresXducerCalState.RunMeasTorque:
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
                    commitTqCal();
                    break;
                case AresXducerCalState.RunZeroNormal:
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
                    resetTransducerScaling();
                    break;
                default:
                    break;
            }
            return true;
        }
        #endregion

        #region Machinery

        /// <summary>
        /// The current magnet temperature becomes the RSA motor temperature reference; nothing
        /// happens on ARES.
        /// </summary>
        private void setMotorTempRef()
        {
            if (IsRSA){
                var tRef = Tart.TartDic.GetTV(Ant_Mag_Temp).GetDouble(); // default on kernel
                Notify($"MagTemp correction reference temperature: {tRef:F05} C");
                Tart.SetObject(RSAF_ARES_Motor_Temp, (float)tRef);
                Tart.PushObjectToServer(RSAF_ARES_Motor_Temp);
                Tart.WaitTx(RSAF_ARES_Motor_Temp);
            }
        }
        private void setAresXducerTempRef()
        {
            // Runs only on ARES and only if the instrument knows the reference scalar. A reading
            // outside the open range 0 to 150 is reported and not written.
            if ((!IsRSA) && Tart.HasTocDef(TC_D_Temp_T_Reference))
            {
                var tRef = Tart.TartDic.GetTV(TcTempTic).GetDouble();
                if (tRef > 0 && tRef <150) // valid transducer temp
                {
                    Tart.SetObject(TC_D_Temp_T_Reference, (float)tRef);
                    Tart.PushObjectToServer(TC_D_Temp_T_Reference);
                    Tart.WaitTx(TC_D_Temp_T_Reference);
                    // Status is read back and one bit is ORed in so the other status bits are
                    // kept; the call blocks until the pull completes.
                    var TCStatus1 = (int)Tart.PullAndGetObjectIgnoringTimeoutsAsync(Ant_Status_1, 3000).Result;
                    TCStatus1 |= 0x1;
                    Tart.SetObject(Ant_Status_1, TCStatus1);
                    Tart.PushObjectToServer(Ant_Status_1);
                    Tart.WaitTx(Ant_Status_1);
                    Notify($"Torque transducer reference temperature: {tRef:F05} C");
                }
                else Notify($"Invalid Torque transducer reference temperature: {tRef:F05} C.  Not committed");
            }
        }
        private void setRSAXducerCompliance()
        {
            if (IsRSA) {
                // Example: positions 0.050 and 0.040 with NormApplied 1000 give
                // 0.010*1000/(1000*0.001) = 10 microns/kg. A NormApplied of 0 divides by zero and
                // gives an infinite or NaN value.
                rsaXducerCompl = (rsaXducerPos1 - rsaXducerPos2)*mmToMicrons / (NormApplied*gmToKg);
                Notify($"Transducer compliance calibration: {rsaXducerCompl:F05} microns/kg");
                Tart.SetObject(RSAF_ARES_Compliance_STD200, (float)rsaXducerCompl);
                Tart.PushObjectToServer(RSAF_ARES_Compliance_STD200);
                Tart.WaitTx(RSAF_ARES_Compliance_STD200);
            }
        }
        private void updateNormCalStamp()
        {
            // ToFileTime stores the local current time as a UTC FILETIME count of 100-nanosecond
            // intervals, cast to an unsigned 64-bit value.
            Tart.SetObject(Ant_Normal_Cal_Timestamp, (UInt64)DateTime.Now.ToFileTime());
            Tart.PushObjectToServer(Ant_Normal_Cal_Timestamp);
            Tart.WaitTx(Ant_Normal_Cal_Timestamp);
        }
        private void updateTqCalStamp()
        {
            Tart.SetObject(Ant_Torque_Cal_Timestamp,(UInt64) DateTime.Now.ToFileTime());
            Tart.PushObjectToServer(Ant_Torque_Cal_Timestamp);
            Tart.WaitTx(Ant_Torque_Cal_Timestamp);
        }
        /// <summary>
        /// One step of the state machine, called from the acquisition-op handler and the sample
        /// handlers. States not listed are left unchanged, and the result is always false. A run
        /// ends only once its spread is below RSDGoal, after which activeChan returns to None so
        /// sampling stops.
        /// </summary>
        public bool cmdTick()
        {
            switch (CalState) {
            case AresXducerCalState.AcqZero:
                // Acquisition restarts only once the transducer reports op 0; until then each tick
                // retries.
                if (aresXducer.XducerOp == 0) {
                    startAcqTrans();
                    CalState = AresXducerCalState.RunAcqTrans;
                }
                break;
            case AresXducerCalState.RunAcqTrans:
                if (IsAcqOn) CalState = AresXducerCalState.Init;  // idle state
                break;
            case AresXducerCalState.RunZeroTorque:
                if (TqRSD < RSDGoal) {
                    CalState = AresXducerCalState.ZeroTorque;
                    activeChan = ActiveChan.None;
                    // The settled torque mean becomes the offset subtracted in calcNewTqCal.
                    TqZerod = TqAvg;
                }
                break;
            case AresXducerCalState.RunMeasTorque:
                if (TqRSD < RSDGoal) {
                    CalState = calcNewTqCal() ? AresXducerCalState.TqCalDone : AresXducerCalState.CalBadValue;
                    activeChan = ActiveChan.None;
                }
                break;
            case AresXducerCalState.RunZeroNormal:
                if (NormRSD < RSDGoal) {
                    CalState = AresXducerCalState.ZeroNormal;
                    activeChan = ActiveChan.None;
                    NormZerod = NormAvg;
                    // Position at zero load is stored for the RSA compliance, paired with
                    // rsaXducerPos2 taken after the measure run.
                    rsaXducerPos1 = CurrXducerPos;
                }
                break;
            case AresXducerCalState.RunMeasNormal:
                if (NormRSD < RSDGoal) {
                    CalState = calcNewNormCal() ? AresXducerCalState.NormCalDone : AresXducerCalState.CalBadValue;
                    activeChan = ActiveChan.None;
                    rsaXducerPos2 = CurrXducerPos;
                }
                break;
            case AresXducerCalState.SetSpring:
                // wait for Springing Frequency Prep Operation to complete before starting acq.
                if (!IsNormalFRT) CalState = AresXducerCalState.AcqZero;
                break;
            case AresXducerCalState.CalCommited:
                if (aresXducer.XducerOp == 0) {
                    startAcqTrans();
                    CalState = AresXducerCalState.RunAcqTrans;
                }
                break;

            }
            return false;
        }
        #endregion

        #region Interface collection

        /// <summary>
        /// These properties read and write scalars in the base Bucket rather than fields, so each
        /// assignment goes through SetNumericValue and is visible to anything bound to that scalar.
        /// CalState and CalStateCmd are stored as the enum's int value.
        /// </summary>
        public AresXducerCalState CalState { get { return (AresXducerCalState)base.Bucket[CalStateG].GetInt(); } set { base.Bucket[CalStateG].SetNumericValue((int)value); } }
        public AresXducerCalState CalStateCmd { get { return (AresXducerCalState)base.Bucket[CalStateCmdG].GetInt(); } set { base.Bucket[CalStateCmdG].SetNumericValue((int)value); } }
        public double CurrTqFactor { get {return base.Bucket[CurrTqFactorG].GetDouble ();} set { base.Bucket[CurrTqFactorG].SetNumericValue (value); } }
        public double CurrNormFactor { get {return base.Bucket[CurrNormFactorG].GetDouble ();} set { base.Bucket[CurrNormFactorG].SetNumericValue (value); } }
        public double TqApplied { get { return base.Bucket[TqAppliedG].GetDouble(); } set { base.Bucket[TqAppliedG].SetNumericValue(value); } }
        public double NormApplied { get { return base.Bucket[NormAppliedG].GetDouble(); } set { base.Bucket[NormAppliedG].SetNumericValue(value); } }
        public double TqMeasured { get { return base.Bucket[TqMeasuredG].GetDouble(); } set { base.Bucket[TqMeasuredG].SetNumericValue(value); } }
        public double NormMeasured { get { return base.Bucket[NormMeasuredG].GetDouble(); } set { base.Bucket[NormMeasuredG].SetNumericValue(value); } }
        public double TqZerod { get { return base.Bucket[TqZerodG].GetDouble(); } set { base.Bucket[TqZerodG].SetNumericValue(value); } }
        public double NormZerod { get { return base.Bucket[NormZerodG].GetDouble(); } set { base.Bucket[NormZerodG].SetNumericValue(value); } }
        public double TqAvg { get { return base.Bucket[TqAvgG].GetDouble(); } set { base.Bucket[TqAvgG].SetNumericValue(value); } }
        public double NormAvg { get { return base.Bucket[NormAvgG].GetDouble(); } set { base.Bucket[NormAvgG].SetNumericValue(value); } }
        public double TqRSD { get { return base.Bucket[TqRSDG].GetDouble(); } set { base.Bucket[TqRSDG].SetNumericValue(value); } }
        public double NormRSD { get { return base.Bucket[NormRSDG].GetDouble(); } set { base.Bucket[NormRSDG].SetNumericValue(value); } }
        public double RSDGoal { get { return base.Bucket[RSDGoalG].GetDouble(); } set { base.Bucket[RSDGoalG].SetNumericValue(value); } }
        public double MeasureTime { get { return base.Bucket[MeasureTimeG].GetDouble(); } set { base.Bucket[MeasureTimeG].SetNumericValue(value); } }
        public double NewTqFactor { get { return base.Bucket[NewTqFactorG].GetDouble(); } set { base.Bucket[NewTqFactorG].SetNumericValue(value); } }
        public double NewNormFactor { get { return base.Bucket[NewNormFactorG].GetDouble(); } set { base.Bucket[NewNormFactorG].SetNumericValue(value); } }
        #endregion
    }
}
