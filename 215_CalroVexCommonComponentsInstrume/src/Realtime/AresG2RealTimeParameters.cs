/*
 * Computes and publishes real-time readings for an ARES G2 or RSA G2 instrument. The constructor
 * picks an ARES or RSA variable set from the instrument type, wires the base real-time scalars and
 * hands the chosen set to the view provider. On each Refresh, calibration constants and raw
 * readings are turned into steady stress, strain and (ARES only) shear rate, viscosity and cell
 * pressure in the Standard procedure bucket. Changes to three control scalars are copied into a
 * data log. The selected geometry, checked in InitForTest and on every geometry change, decides
 * whether cell pressure is computed or set to NaN.
 */
using System;
using System.Linq;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentRheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;


namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    using System;
    using System.Linq;
    using CalroVex.AresLink.Toc09Def;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.InstrumentRheologyGeneral;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.Utils;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

    /// <summary>
    /// This class wires up the real time values for ARES.
    /// </summary>
    public class AresG2RealTimeParameters : TartRealTimeParameters
    {
        #region private members
        /// <summary>
        /// Created in WireRealTime for the scalars in dataLogVariables and exposed through DataLog.
        /// </summary>
        private RTDataLogSet rtDataLog;
        /// <summary>
        /// Set once in the constructor for either RSA G2 instrument type; it then selects the
        /// variable sets, SettingsKey and which steady calculation Refresh runs.
        /// </summary>
        private bool isRSADMA { get; set; }
        /// <summary>
        /// Full ARES set: raw transducer, temperature, gap and motor readings, plus the steady
        /// values and rotational constants that calcAresStdy reads or writes.
        /// </summary>
        private readonly Guid[] aresRealTimeVariables = {

            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,

            RheologyScalarIds.ControlGap,

            //motor real time
            TartScalarIds.CntrlMotorCurrPosG,
            MotorControlBase.CntrlMotorCurrDispG,
            MotorControlBase.CntrlMotorCurrVelG,

            //steady state
            TartScalarIds.StdyEtaCalc,
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyShearRateCalc,
            TartScalarIds.StdyStrainCalc,
            RheologyScalarIds.StressConstant,
            RheologyScalarIds.StrainConstant,
            RheologyScalarIds.CellPressure
        };

        /// <summary>
        /// Shorter ARES list used as RealTimeVisVariables; it has no computed steady values or
        /// constants.
        /// </summary>
        private readonly Guid[] aresRealTimeVisVariables = {

            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,

            RheologyScalarIds.ControlGap,
            MotorControlBase.CntrlMotorCurrVelG,
            MotorControlBase.CntrlMotorCurrDispG,
            RheologyScalarIds.CellPressure

        };

        /// <summary>
        /// RSA set has no torque, uses the RSA motor position and the linear constants that
        /// calcRsaStdy reads.
        /// </summary>
        private readonly Guid[] rsaRealTimeVariables = {

            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,

            RheologyScalarIds.ControlGap,
            TartScalarIds.CntrlMotorRSACurrPosG,


            //steady state
            TartScalarIds.StdyStressCalc,
            TartScalarIds.StdyStrainCalc,
            TartScalarIds.StdyStepDispl,
            RheologyScalarIds.LinearStressConstant,
            RheologyScalarIds.LinearStrainConstant,


        };

        /// <summary>
        /// Shorter RSA list used as RealTimeVisVariables.
        /// </summary>
        private readonly Guid[] rsaRealTimeVisVariables ={
            TartScalarIds.CntrlXducerNormalMeaseG,
            TartScalarIds.TempCntrlSampleTempG,
            TartScalarIds.TempCntrlSetPtTempG,
            RheologyScalarIds.ControlGap,
            TartScalarIds.CntrlMotorRSACurrPosG,
        };

        /// <summary>
        /// The three control scalars whose SuperValueChanged events feed rtDataLog.
        /// </summary>
        private readonly Guid[] dataLogVariables = 
        { 
            TartScalarIds.CntrlXducerTorqueMeasG,
            TartScalarIds.CntrlXducerNormalMeaseG,
            MotorControlBase.CntrlMotorCurrVelG            
        };
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="instr">target instrument</param>
        public AresG2RealTimeParameters(AresG2Instrument instr) : base(instr)
        {
            // Only the two RSA G2 normal types are treated as RSA; every other instrument type
            // takes the ARES sets.
            if (InstrType == InstrumentType.RSA_G2_NORMAL_STANDARD || InstrType == InstrumentType.RSA_G2_NORMAL_SAMPLE_OVEN)
            {
                isRSADMA = true;
                RealTimeVariables = rsaRealTimeVariables;
                RealTimeVisVariables = rsaRealTimeVisVariables;
            }
            else
            {
                isRSADMA = false;
                RealTimeVariables = aresRealTimeVariables;
                RealTimeVisVariables = aresRealTimeVisVariables;
            }
            

            // The variable sets are assigned first, so the list given to the view provider on the
            // next line matches the instrument type.
            WireRealTime();
            viewProvider.SetAvailableScalars(RealTimeVariables.ToList());
            // Pressure starts enabled; InitForTest and geometry changes later narrow it to
            // pressure-cell Couette geometries.
            _calculatePressure = true;
        }


        /// <summary>
        /// called when experiment starts to refresh cal info
        /// </summary>
        public override void Refresh()
        {
            // Base refresh runs first, then the steady values are recomputed into the Standard
            // bucket before NotifyPyThunk.
            base.Refresh();
            if (isRSADMA)           
                calcRsaStdy();
            else
                calcAresStdy();

            NotifyPyThunk();
        }



        /// <summary>
        /// key to index into the UserPreference Setting values, this is the flavor method
        /// </summary>
        public override string SettingsKey => isRSADMA ? "RSAG2RealTime" : "AresG2RealTime";

        /// <summary>
        /// Shear rate is velocity times strain constant and stress is torque times stress constant;
        /// e.g. velocity 2, strain constant 5, torque 3, stress constant 4 give shear rate 10,
        /// stress 12 and viscosity 1.2.
        /// </summary>
        private void calcAresStdy()
        {
            ScalarBucket realTimeBucket = ProcScalars(ProcedureType.Standard);
            double strainConstant = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.StrainConstant]).GetDouble();
            double stressConstant = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.StressConstant]).GetDouble();
            double torqueMeas = ((SuperValue)ares.TransducerControl.Bucket[TartScalarIds.CntrlXducerTorqueMeasG]).GetDouble();
            double currentVelocity = ((SuperValue)ares.MotorControl.Bucket[MotorControlBase.CntrlMotorCurrVelG]).GetDouble();
            double currentDisplacement = ((SuperValue)ares.MotorControl.Bucket[MotorControlBase.CntrlMotorCurrDispG]).GetDouble();
            double shearRate = currentVelocity * strainConstant;
            double stress = torqueMeas * stressConstant;
            // When NotZeroish rejects the shear rate, viscosity is NaN instead of dividing by a
            // near-zero value.
            double viscosity = shearRate.NotZeroish() ? stress / shearRate : double.NaN;
            double currentStrain = currentDisplacement * strainConstant;
            

            ((SuperValue)realTimeBucket[TartScalarIds.StdyStressCalc]).SetNumericValue(stress);
            ((SuperValue)realTimeBucket[TartScalarIds.StdyEtaCalc]).SetNumericValue(viscosity);
            ((SuperValue)realTimeBucket[TartScalarIds.StdyShearRateCalc]).SetNumericValue(shearRate);
            ((SuperValue)realTimeBucket[TartScalarIds.StdyStrainCalc]).SetNumericValue(currentStrain);

            // Cell pressure is only written here, so RSA instruments never compute it.
            if (_calculatePressure)
            {
                CalculatePressure(realTimeBucket);
            }                
        }

        /// <summary>
        /// Stress is normal force times the linear stress constant and strain is motor displacement
        /// times the linear strain constant; e.g. force 2 and constant 10 give stress 20.
        /// </summary>
        private void calcRsaStdy()
        {
            ScalarBucket realTimeBucket = ProcScalars(ProcedureType.Standard);
            double stressConstant = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStressConstant]).GetDouble();
            double strainConstant = ((SuperValue)ares.MotorControl.Bucket[RheologyScalarIds.LinearStrainConstant]).GetDouble();
            double normalForce = ((SuperValue)ares.TransducerControl.Bucket[TartScalarIds.CntrlXducerNormalMeaseG]).GetDouble();
            double stress = normalForce * stressConstant;

            double currentDisplacement = ((SuperValue)ares.MotorControl.Bucket[MotorControlBase.CntrlMotorCurrDispG]).GetDouble();
            double strain = currentDisplacement * strainConstant;

            ((SuperValue)realTimeBucket[TartScalarIds.StdyStressCalc]).SetNumericValue(stress);
            ((SuperValue)realTimeBucket[TartScalarIds.StdyStrainCalc]).SetNumericValue(strain);
        }

        /// <summary>
        /// Wire up the real time values for ARES G2
        /// </summary>
        protected override void WireRealTime()
        {
            base.WireRealTime();
            // The log starts with logging off.
            this.rtDataLog = new RTDataLogSet(this.Instr as IInstrumentPointData, this.dataLogVariables);
            this.rtDataLog.LogOn = false;
            
            // Each change to one of the three scalars calls
            // AresG2RealTimeParameters_SuperValueChanged.
            foreach (Guid sID in dataLogVariables)
                ((SuperValue)ares.ControlScalars[sID]).SuperValueChanged += AresG2RealTimeParameters_SuperValueChanged;
        }

        /// <summary>
        /// Init scalars for test.
        /// </summary>
        /// <returns>true</returns>
        public override bool InitForTest()
        {
            // The handler is removed before it is added, so OnGeometryChanged runs once per change
            // however often this is called.
            IGeometryManager geometryManager = (instr as IInstrumentGeometry)?.GeometryManager;
            geometryManager.SelectedGeometryChanged -= OnGeometryChanged;
            geometryManager.SelectedGeometryChanged += OnGeometryChanged;

            // Any geometry other than a Couette reporting IsPressureCell, including none, turns
            // pressure off.
            AresG2Couette couette = geometryManager.SelectedGeometry as AresG2Couette;
            _calculatePressure = couette != null && couette.IsPressureCell;

            if (!_calculatePressure)
            {
                // Writing NaN leaves the bucket showing no pressure instead of the last computed
                // value.
                NullifyCellPressure();
            }

            return true;
        }

        /// <summary>
        /// Tells us when its time to calculate pressure based on the geometry that is selected
        /// </summary>
        /// <param name="sender">The geometry manager</param>
        /// <param name="e">Contains information on the new geometry</param>
        private void OnGeometryChanged(object sender, AppDocEventArgs e)
        {
            AresG2GeometryManager man = sender as AresG2GeometryManager;
            // A sender that is not an AresG2GeometryManager yields a null couette and so turns
            // pressure off.
            AresG2Couette couette = man?.SelectedGeometry as AresG2Couette;
            _calculatePressure = couette != null && couette.IsPressureCell;

            if (!_calculatePressure)
            {
                NullifyCellPressure();
            }
        }

        /// <summary>
        /// Calculates pressure based on the normal force
        /// </summary>
        /// <param name="realTimeBucket">The bucket that has normal force and where CellPressure will go</param>
        private void CalculatePressure(ScalarBucket realTimeBucket)
        {
            // Normal force is read from the same Standard bucket that receives the result, and
            // AresG2Couette converts it to pressure.
            double normalForce = ((SuperValue)realTimeBucket[TartScalarIds.CntrlXducerNormalMeaseG]).GetDouble();
            double pressure = AresG2Couette.ConvertNormalForceToPressure(normalForce);
            Scalar cellPressureScalar = realTimeBucket[RheologyScalarIds.CellPressure];
            ((SuperValue)cellPressureScalar).SetNumericValue(pressure);
        }


        /// <summary>
        /// Sets CellPressure in the Standard bucket to NaN through SetValue.
        /// </summary>
        private void NullifyCellPressure()
        {
            ScalarBucket realTimeBucket = ProcScalars(ProcedureType.Standard);
            Scalar cellPressureScalar = realTimeBucket[RheologyScalarIds.CellPressure];
            ((SuperValue)cellPressureScalar).SetValue(double.NaN);
        }


        /// <summary>
        /// Written by the constructor, InitForTest and OnGeometryChanged; read only by
        /// calcAresStdy.
        /// </summary>
        private bool _calculatePressure;
        /// <summary>
        /// this handles the *.G signals for logging
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void AresG2RealTimeParameters_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            Scalar changedScalar = sender as Scalar;

            // Only scalars held in an existing Standard procedure bucket are logged; changes from
            // any other scalar are ignored.
            if (ProcBuckets.ContainsKey(ProcedureType.Standard))
            {
                if (ProcBuckets[ProcedureType.Standard].Contains(changedScalar.Id))
                {
                    ScalarBucket realTimeBucket = ProcBuckets[ProcedureType.Standard];
                    if (realTimeBucket != null)
                    {

                        // The Editable toggle and the log append happen inside one transaction on
                        // the Standard bucket.
                        using (Transaction trans = Transaction.On(realTimeBucket))
                        {
                            changedScalar.Editable = false;
                            changedScalar.Editable = true;
                            rtDataLog.AddValue(changedScalar);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// gives us the data log set for current real time
        /// </summary>
        public IRTDataLogSet DataLog
        {
            get
            {
                // Returns the log built in WireRealTime.
                return rtDataLog;
            }
        }
    }
}
