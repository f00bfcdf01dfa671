/*
 * Supplies the real-time scalar set for an instrument and derives steady values on each refresh.
 * The constructor picks one pair of variable lists by instrument type (RSAG2 or any other), wires
 * data logging and publishes the chosen list as available scalars. Refresh computes stress, rate,
 * viscosity and strain from the motor and transducer buckets and writes them into the Default
 * procedure bucket. For non-RSA instruments it also writes a cell pressure while a pressure-cell
 * Couette geometry is selected. That pressure switch is shared state, set by InitForTest and by
 * geometry-change events. A companion provider exposes the current-point bucket read-only.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using General = CommonComponents.General;
    using InstrumentAres = CommonComponents.InstrumentAres;
    using InstrumentAresG2 = CommonComponents.InstrumentAresG2;
    using ResultsHandler = CommonComponents.ResultsHandler;
    using RheologyGeneral = CommonComponents.RheologyGeneral;
    using Geometries = CommonComponents.InstrumentAresG2.Geometries;

    public class AresG2RealTimeParameters : TartRealTimeParameters
    {
        /// <summary>
        /// Scalars published when the instrument is not RSAG2: transducer torque and normal force,
        /// temperatures, gap, motor position, displacement and velocity, the four steady values
        /// computed in calcAresStdy, the constants those use, and the cell pressure.
        /// </summary>
        readonly Guid[] aresRealTimeVariables = new Guid[]
        {
            InstrumentAres.TartScalarIds.CntrlXducerTorqueMeasG,
            InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG,
            InstrumentAres.TartScalarIds.TempCntrlSampleTempG,
            InstrumentAres.TartScalarIds.TempCntrlSetPtTempG,
            RheologyGeneral.RheologyScalarIds.ControlGap,
            InstrumentAres.TartScalarIds.CntrlMotorCurrPosG,
            TartScalarIds.CntrlMotorCurrDispG,
            TartScalarIds.CntrlMotorCurrVelG,
            InstrumentAres.TartScalarIds.StdyEtaCalc,
            InstrumentAres.TartScalarIds.StdyStressCalc,
            InstrumentAres.TartScalarIds.StdyShearRateCalc,
            InstrumentAres.TartScalarIds.StdyStrainCalc,
            RheologyGeneral.RheologyScalarIds.StressConstant,
            RheologyGeneral.RheologyScalarIds.StrainConstant,
            RheologyGeneral.RheologyScalarIds.CellPressure,
        };

        /// <summary>
        /// Visible subset of the non-RSA list; it leaves out motor position, the computed steady
        /// values and the constants.
        /// </summary>
        readonly Guid[] aresRealTimeVisVariables = new Guid[]
        {
                InstrumentAres.TartScalarIds.CntrlXducerTorqueMeasG,
                InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG,
                InstrumentAres.TartScalarIds.TempCntrlSampleTempG,
                InstrumentAres.TartScalarIds.TempCntrlSetPtTempG,
                RheologyGeneral.RheologyScalarIds.ControlGap,
                TartScalarIds.CntrlMotorCurrVelG,
                TartScalarIds.CntrlMotorCurrDispG,
                RheologyGeneral.RheologyScalarIds.CellPressure,
        };

        /// <summary>
        /// Scalars published for RSAG2, where calcRsaStdy writes linear stress and strain into the
        /// same steady stress and strain slots the non-RSA path uses.
        /// </summary>
        readonly Guid[] rsaRealTimeVariables = new Guid[]
        {
            InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG,
            InstrumentAres.TartScalarIds.TempCntrlSampleTempG,
            InstrumentAres.TartScalarIds.TempCntrlSetPtTempG,
            RheologyGeneral.RheologyScalarIds.ControlGap,
            // These are related to the ProcessRSACntrlMotor RTModel which creates
            // position and displacement from the displ cmpnent of the RSA control
            // struct.
            InstrumentAres.TartScalarIds.CntrlMotorRSACurrPosG,
            // Note: These values and times values are from the current point, and not
            // the standard step values, so we use the standard step values to stay
            // consistant with Ares data.
            InstrumentAres.TartScalarIds.StdyStressCalc,
            InstrumentAres.TartScalarIds.StdyStrainCalc,
            InstrumentAres.TartScalarIds.StdyStepDispl,
            RheologyGeneral.RheologyScalarIds.LinearStressConstant,
            RheologyGeneral.RheologyScalarIds.LinearStrainConstant,
        };

        /// <summary>
        /// Visible subset of the RSA list, without the computed values, the step displacement and
        /// the constants.
        /// </summary>
        readonly Guid[] rsaRealTimeVisVariables = new Guid[]
        {
            InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG,
            InstrumentAres.TartScalarIds.TempCntrlSampleTempG,
            InstrumentAres.TartScalarIds.TempCntrlSetPtTempG,
            RheologyGeneral.RheologyScalarIds.ControlGap,
            InstrumentAres.TartScalarIds.CntrlMotorRSACurrPosG,
        };

        /// <summary>
        /// Control scalars whose changes are recorded in the real-time data log; WireRealTime
        /// subscribes a handler to each and builds the log over the same ids.
        /// </summary>
        readonly Guid[] dataLogVariables = new Guid[]
        {
            InstrumentAres.TartScalarIds.CntrlXducerTorqueMeasG,
            InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG,
            // We actually use this one to drive the motor
            TartScalarIds.CntrlMotorCurrVelG,
        };

        /// <summary>
        /// Created in WireRealTime and exposed through DataLog.
        /// </summary>
        private RTDataLogSet rtDataLog;
        /// <summary>
        /// When true, calcAresStdy also writes the cell pressure; InitForTest and OnGeometryChanged
        /// reset it from the selected geometry.
        /// </summary>
        private bool _calculatePressure;

        public AresG2RealTimeParameters( AresG2Instrument instr, Utils.IMainApp mainApp )
            : base( instr, mainApp )
        {
            // The RSA branch sets isRSADMA, which later selects calcRsaStdy in Refresh and picks
            // the settings key.
            if ( this.InstrType == ResultsHandler.InstrumentGeneral.InstrumentType.RSAG2
                || this.InstrType == ResultsHandler.InstrumentGeneral.InstrumentType.RSAG2 )
            {
                this.isRSADMA = true;
                this.RealTimeVariables = rsaRealTimeVariables;
                this.RealTimeVisVariables = rsaRealTimeVisVariables;
            }
            else
            {
                this.isRSADMA = false;
                this.RealTimeVariables = aresRealTimeVariables;
                this.RealTimeVisVariables = aresRealTimeVisVariables;
            }

            // Wiring runs after the variable lists are set; afterwards every chosen real-time
            // variable is offered as an available scalar.
            WireRealTime();
            //Default, indicate we want every variable
            viewProvider.SetAvailableScalars( RealTimeVariables.ToList() );        
            // Pressure is computed until a test init or a geometry change finds no pressure-cell
            // Couette geometry.
            _calculatePressure = true;
        }

        public override void Refresh()
        {
            base.Refresh();

            if ( isRSADMA )
                calcRsaStdy();
            else
                calcAresStdy();

            // Notification comes after the derived scalars are set, so listeners see this
            // refresh's values.
            this.NotifyPyThunk();
        }

        /// <summary>
        /// Reads constants, torque, velocity and displacement from the motor and transducer buckets
        /// and writes derived steady values into the Default procedure bucket. Example: velocity 10
        /// deg/s, strain constant 0.5, torque 2 and stress constant 3 give shear rate 5, stress 6
        /// and viscosity 1.2; displacement 4 gives strain 2.
        /// </summary>
        private void calcAresStdy()
        {
            General.ScalarBucket bucket = ProcScalars( ResultsHandler.InstrumentGeneral.ProcedureType.Default );
            double strainConstant = ( (General.SuperValue) ares.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.StrainConstant ] ).GetDouble();
            double stressConstant = ( (General.SuperValue) ares.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.StressConstant ] ).GetDouble();
            double torque = ( (General.SuperValue) ares.TransducerControl.Bucket[ InstrumentAres.TartScalarIds.CntrlXducerTorqueMeasG ] ).GetDouble();
            double velocityDegPerSec = ( (General.SuperValue) ares.MotorControl.Bucket[ TartScalarIds.CntrlMotorCurrVelG ] ).GetDouble();
            double currDispDeg = ( (General.SuperValue) ares.MotorControl.Bucket[ TartScalarIds.CntrlMotorCurrDispG ] ).GetDouble();

            // The motor operation id decides whether the velocity is halved below; for example, 10
            // deg/s becomes 5 during motor conditioning.
            ISLCode.BaseOp.OpId motorOp = (ISLCode.BaseOp.OpId) ( (General.SuperValue) ares.MotorControl.Bucket[ MotorControlBase.CntrlMotorOpG ] ).GetInt();

            // For conditioning the motor we need to cut the rate in both directions, otherwise the rate would be 2 times (TTS-53954).
            if ( motorOp == MotorControlBase.MOTOR_OPERATION_TYPE_CONDITION_MOTOR )
                velocityDegPerSec = velocityDegPerSec * 0.5;

            // Shear rate and stress and viscosity
            double shearRate = velocityDegPerSec * strainConstant;
            double shearStress = torque * stressConstant;
            // Viscosity is NaN when NotZeroish rejects the shear rate, so the division is never
            // attempted with such a rate.
            double viscosity = General.ExtensionMethods.NotZeroish( shearRate ) ? shearStress / shearRate : double.NaN;

            // Strain
            double strain = currDispDeg * strainConstant;

            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyStressCalc ] ).SetNumericValue( shearStress );
            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyEtaCalc ] ).SetNumericValue( viscosity );
            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyShearRateCalc ] ).SetNumericValue( shearRate );
            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyStrainCalc ] ).SetNumericValue( strain );

            // When this is false, NullifyCellPressure has already set the pressure to NaN.
            if ( _calculatePressure ) // only for G2
            {
                CalculatePressure( bucket );
            }
        }

        /// <summary>
        /// Normal force times the linear stress constant gives stress, and motor displacement times
        /// the linear strain constant gives strain. Example: force 5 and constant 2 give stress 10;
        /// displacement 0.3 and constant 10 give strain 3.
        /// </summary>
        private void calcRsaStdy()
        {
            General.ScalarBucket bucket = ProcScalars( ResultsHandler.InstrumentGeneral.ProcedureType.Default );
            double normalStressConstant = ( (General.SuperValue) ares.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.LinearStressConstant ] ).GetDouble();
            double normalStrainConstant = ( (General.SuperValue) ares.MotorControl.Bucket[ RheologyGeneral.RheologyScalarIds.LinearStrainConstant ] ).GetDouble();
            double normalForce = ( (General.SuperValue) ares.TransducerControl.Bucket[ InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG ] ).GetDouble();
            double normalStress = normalForce * normalStressConstant;

            double currDispMm = ( (General.SuperValue) ares.MotorControl.Bucket[ TartScalarIds.CntrlMotorCurrDispG ] ).GetDouble();
            double normalStrain = currDispMm * normalStrainConstant;

            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyStressCalc ] ).SetNumericValue( normalStress );
            ( (General.SuperValue) bucket[ InstrumentAres.TartScalarIds.StdyStrainCalc ] ).SetNumericValue( normalStrain );
        }

        /// <summary>
        /// Extends the base wiring by building the data log over dataLogVariables and subscribing a
        /// change handler on each matching control scalar of the instrument.
        /// </summary>
        protected override void WireRealTime()
        {
            base.WireRealTime();
            rtDataLog = new RTDataLogSet( Instr as ResultsHandler.InstrumentGeneral.IInstrumentPointData, dataLogVariables );
            // Logging starts off; the handlers below are attached regardless of this flag.
            rtDataLog.LogOn = false;

            foreach ( Guid idToLog in dataLogVariables )
                ( (General.SuperValue) this.ares.ControlScalars[ idToLog ] ).SuperValueChanged +=
                    new EventHandler<General.SuperValueChangedEventArgs>( AresG2RealTimeParameters_SuperValueChanged );
        }

        /// <summary>
        /// Sets the pressure switch from the currently selected geometry and keeps a subscription
        /// for later selection changes. It returns true in every case.
        /// </summary>
        public override Boolean InitForTest()
        {
            ResultsHandler.InstrumentGeneral.IGeometryManager geomManager = ( this.instr as ResultsHandler.InstrumentGeneral.IInstrumentGeometry )?.GeometryManager;
            // Removing before adding keeps repeated calls from attaching the handler twice.
            geomManager.SelectedGeometryChanged -= OnGeometryChanged;
            geomManager.SelectedGeometryChanged += OnGeometryChanged;
            Geometries.AresG2Couette couette = geomManager?.SelectedGeometry as Geometries.AresG2Couette;
            // Pressure is computed only for a Couette geometry flagged as a pressure cell; any
            // other geometry, or no selection, turns it off.
            _calculatePressure = couette != null && couette.IsPressureCell;
            if ( !_calculatePressure )
            {
                NullifyCellPressure();
            }
            return true;
        }

        /// <summary>
        /// Applies the InitForTest rule to later selection changes; a sender that is not an
        /// AresG2GeometryManager counts as no pressure cell.
        /// </summary>
        void OnGeometryChanged(object sender, Utils.AppDocEventArgs e)
        {
            Geometries.AresG2Couette couette = ( sender as AresG2GeometryManager )?.SelectedGeometry as Geometries.AresG2Couette;
            _calculatePressure = couette != null && couette.IsPressureCell;
            if ( !_calculatePressure )
            {
                NullifyCellPressure();
            }
        }

        /// <summary>
        /// Normal force is read from the bucket passed in, not from the transducer bucket, and
        /// converted by the Couette geometry's static conversion.
        /// </summary>
        void CalculatePressure( General.ScalarBucket realTimeBucket )
        {
            double normalForce = ((General.SuperValue)realTimeBucket[InstrumentAres.TartScalarIds.CntrlXducerNormalMeaseG ]).GetDouble();
            double pressure = Geometries.AresG2Couette.ConvertNormalForceToPressure( normalForce );
            General.Scalar pressureScalar = realTimeBucket[RheologyGeneral.RheologyScalarIds.CellPressure];
            ( (General.SuperValue)pressureScalar ).SetNumericValue( pressure );
        }

        /// <summary>
        /// Sets the cell pressure in the Default procedure bucket to NaN so that no stale value
        /// remains once pressure calculation is switched off.
        /// </summary>
        void NullifyCellPressure()
        {
            General.ScalarBucket normalBucket = ProcScalars( ResultsHandler.InstrumentGeneral.ProcedureType.Default );
            ( (General.SuperValue)normalBucket[RheologyGeneral.RheologyScalarIds.CellPressure]).SetValue( double.NaN );
        }
        
        /// <summary>
        /// Logs a changed control scalar only when the Default procedure bucket exists and holds a
        /// scalar with the same id; the log entry is added while a transaction is open on that
        /// bucket.
        /// </summary>
        void AresG2RealTimeParameters_SuperValueChanged( object sender, General.SuperValueChangedEventArgs e )
        {
            General.Scalar s = sender as General.Scalar;
            if ( ProcBuckets.ContainsKey( ResultsHandler.InstrumentGeneral.ProcedureType.Default ) )
            {
                if ( ProcBuckets[ ResultsHandler.InstrumentGeneral.ProcedureType.Default ].Contains( s.Id ) )
                {
                    General.ScalarBucket activeBucket = ProcBuckets[ ResultsHandler.InstrumentGeneral.ProcedureType.Default ];
                    if ( activeBucket != null )
                    {
                        using ( General.Transaction t = General.Transaction.On( activeBucket ) )
                        {
                            s.Editable = false;
                            s.Editable = true;
                            rtDataLog.AddValue( s );
                        }
                    }
                }
            }
        }

        public override string SettingsKey
        {
            // Separate keys keep RSA and non-RSA settings apart.
            get { return this.isRSADMA ? "RSAG2RealTime" : "AresG2RealTime"; }
        }

        /// <summary>
        /// Exposes the log built in WireRealTime, which the constructor calls.
        /// </summary>
        public IRTDataLogSet DataLog
        {
            get { return rtDataLog; }
        }

        /// <summary>
        /// Set once in the constructor from the instrument type.
        /// </summary>
        private bool isRSADMA { get; set; }
    }

    /// <summary>
    /// For now, we are adhering to the pattern of exposing all RealTime variables, as we did in ARESG1
    /// The RealTimeVariables and RealTimeVisVariables must be the same as what we have in AresG2RealTimeParameters
    /// </summary>
    internal class CurrentPointScalarProvider : ResultsHandler.InstrumentGeneral.IScalarViewProvider
    {
        public CurrentPointScalarProvider( TartRealTimeParameters parameters )
        {
            this.Parameters = parameters;
        }

        private TartRealTimeParameters Parameters { get; set; }

        /// <summary>
        /// Always the parameters' current-point bucket, fetched on each access.
        /// </summary>
        public General.ScalarBucket Scalars { get { return Parameters.CurrentPointBucket; } }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> VisibleScalars
        {
            get
            {
                // Visibility comes from the parameters for procedure type None; a null result
                // becomes an empty collection.
                List<Guid> retScalars = Parameters.GetVisibleVariables( ResultsHandler.InstrumentGeneral.ProcedureType.None );
                if ( retScalars != null )
                    return new System.Collections.ObjectModel.ReadOnlyCollection<Guid>( retScalars );
                return new System.Collections.ObjectModel.ReadOnlyCollection<Guid>( new List<Guid>() );
            }
            set { throw new NotSupportedException(); }
            // Visibility is kept in the normal bucket/preview bucket settings
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> DefaultVisibleScalars
        {
            // Default visibility is not supported, and reading it throws.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Selection is fixed, so AvailableScalars returns null rather than a list.
        /// </summary>
        public bool CanChangeSelection { get { return false; } }
        public System.Collections.ObjectModel.ReadOnlyCollection<Guid> AvailableScalars { get { return null; } }

        public System.Collections.ObjectModel.ReadOnlyCollection<ResultsHandler.InstrumentGeneral.AlternativeScalarsDefinition> AlternativeScalars
        {
            get
            {
                // A new empty collection is built on each read because no alternatives are
                // defined.
                List<ResultsHandler.InstrumentGeneral.AlternativeScalarsDefinition> altDefs = new List<ResultsHandler.InstrumentGeneral.AlternativeScalarsDefinition>();
                return new System.Collections.ObjectModel.ReadOnlyCollection<ResultsHandler.InstrumentGeneral.AlternativeScalarsDefinition>( altDefs );
            }
        }
    }
}
