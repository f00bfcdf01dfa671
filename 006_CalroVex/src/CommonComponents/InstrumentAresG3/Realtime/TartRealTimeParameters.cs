using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;
using Results = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;
using RunStateEventArgs = CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    /// <summary>
    /// Expose a class for passing parameters spanning multiple methods
    /// </summary>
    /// **CRITICAL THIS CLASS MUST END IN THE WORD "PARAMETERS"****
    public class TartRealTimeParameters : RealTimeParameters
	{
		#region Constructors

		/// <summary>
		/// The scalar view provider is built last, after the fields it reads through this object
		/// are set.
		/// </summary>
		public TartRealTimeParameters(AresG3Instrument instr, IMainApp theMainApp) : base(instr, theMainApp)
        {
			ares = instr;
			// The real-time kind the refresh reads (NotApplicable) is the bucket RealTimeScalars returns.
			ProcBuckets.Add(Results.ProcedureType.NotApplicable, RealTimeScalars());
			geomWrapper = new AresGeometryGapWrapper(instr);
            stepTerm = new StepTerminator(instr);
            viewProvider = new RealTimeScalarProvider(this);
            instrCntrlList.Add(ares.TransducerControl);
            instrCntrlList.Add(ares.MotorControl);
            instrCntrlList.Add(ares.TempControl);
            instrCntrlList.Add(ares.StageControl);
            // For clearing LastPointBucket
            instr.RunStateChanged += instr_RunStateChanged;
        }

		#endregion

		#region Members

		protected readonly AresG3Instrument ares;
		protected readonly AresGeometryGapWrapper geomWrapper;
		protected readonly IStepTerminator stepTerm;
		protected List<IInstrControlBase> instrCntrlList = new List<IInstrControlBase>();
		protected IScalarViewProviderEx viewProvider;
		protected const double blankValue = double.NegativeInfinity;

		#endregion

		#region CurrentZoneId

		/// <summary>
		/// Guid.Empty matches no real zone, so the first zone seen by synchMatrix is always treated
		/// as a change.
		/// </summary>
		private Guid currZoneId = Guid.Empty;
        /// <summary>
        /// Gets current zone id of type Guid
        /// </summary>
		public Guid CurrentZoneId
        {
            get => currZoneId;
			protected set => currZoneId = value;
		}

		#endregion

		#region WireRealTime

		protected virtual void WireRealTime()
		{
			AddVisibleVariables(Results.ProcedureType.NotApplicable, new List<Guid>(RealTimeVisVariables));
			ScalarBucket procScalars = ProcScalars(Results.ProcedureType.NotApplicable);
			foreach (Guid id in RealTimeVariables)
			{
				procScalars.Add(id);
			}
        }

        #endregion

        #region RealTimeVariables

		/// <summary>
		///  Gets or Sets RealTimeVariables
		/// </summary>
		protected System.Collections.Generic.HashSet<Guid> RealTimeVariables
        {
            get;
            set;
        }

        #endregion

        #region RealTimeVisVariables

		/// <summary>
		///  Gets or Sets RealTimeVisVariables
		/// </summary>
		protected System.Collections.Generic.HashSet<Guid> RealTimeVisVariables
        {
            get;
            set;
        }

        #endregion

        #region tartDic type info

        protected int getTartDicInfoTestMode()
        {
            // Get the testmode value from the TART static dictionary:
            TartDBWrapperG3.TocDef tDTC_testmode = TartDBWrapperG3.TocDef.DTC_DYNAMIC_TESTMODE;
            TartDBWrapperG3.ITartDictionary tDic = ares.SuperTart.TartDic;
            return tDic.GetTV(tDTC_testmode).GetInt();
        }

        protected virtual bool IsShear
        {
            get
            {
                int tDicMode = getTartDicInfoTestMode();
                switch (tDicMode)
                {
                    //steady shear
                    case (int)TartDBWrapperG3.TestMode.TstmdStdy:
                    case (int)TartDBWrapperG3.TestMode.TstmdDynaAdv:
                    case (int)TartDBWrapperG3.TestMode.TstmdAmplAdv:
                    case (int)TartDBWrapperG3.TestMode.TstmdAmplSteadyShear:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        protected virtual bool IsCreep
        {
            get
            {
                int tDicMode = getTartDicInfoTestMode();
                switch (tDicMode)
                {
                    case (int)TartDBWrapperG3.TestMode.TstmdCrp:
                    case (int)TartDBWrapperG3.TestMode.TstmdCrpRecovery:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        protected virtual bool IsCreepRecoveryOnly
        {
            get
            {
                int tDicMode = getTartDicInfoTestMode();
                switch (tDicMode)
                {
                    //creep with recover only
                    case (int)TartDBWrapperG3.TestMode.TstmdCrpRcv:
                        return true;
                    default:
                        return false;
                }
            }
        }
        
        public bool IsOtherAxial
        {
            get
            {
                // The procedure type is stored as a numeric scalar, so it is cast to an integer
                // before comparing it to the enum.
                var procedureType = (Int32)Scalars[ScalarIds.ProcedureType].GetNumericValue();
                int tDicMode = getTartDicInfoTestMode();
                //Axial type procedure                
                return (Results.ProcedureType) procedureType == Results.ProcedureType.Axial
					//Dma in axial mode
					&& tDicMode == (int)TartDBWrapperG3.TestMode.TstmdAxialOSC;
            }
        }
        
        protected virtual bool IsOSPEnabled
        {
            get
            {
                AresTartScalars scalars = (AresTartScalars)ares.GeneralScalars;
                return (bool)scalars.OSPEnabled;
            }
        }
        
		#endregion

		#region Refresh

		public override void Refresh()
        {
            base.Refresh();

            // Until the geometry manager exists and initialization is done, only the base refresh
            // runs; the instrument controls and result matrix are not read.
            if (ares.GeometryManager == null || !ares.InitializationComplete) return;

            // If GeometryCalculator is not null, apply constants factors calculated...
            if (geomWrapper.IsValid)
            {
                // Factors are recalculated on every refresh so the motor bucket follows any
                // geometry or gap change.
                geomWrapper.CalculateFactors();
                ares.MotorControl.Bucket[geomWrapper.StrainConstantId].SetNumericValue(geomWrapper.StrainConstant);
                ares.MotorControl.Bucket[geomWrapper.StressConstantId].SetNumericValue(geomWrapper.StressConstant);
            }

            // Copied only while idle; during a run the procedure values are left as they are.
            if (!instr.IsRunning)
            {
                // synch the unit always just in case they changed the temp,
                // The Tart will be refreshed after the change
                realTimeSynch(ProcType, TartScalarIds.TempCntrlSampleTempG,
                        VariableConstants.Temperature);
                realTimeSynch(ProcType, MotorControlBase.CntrlMotorCurrDispG,
                        VariableConstants.Displacement);
                realTimeSynch(ProcType, MotorControlBase.CntrlMotorCurrVelG,
                        VariableConstants.Velocity);                
            }

            refreshInstrControl();
            // Runs after refreshInstrControl, so step termination sees the real-time values from
            // this same refresh.
            synchMatrix();
        }

        private void refreshInstrControl()
        {
            foreach (IInstrControlBase control in instrCntrlList)
            {
                foreach (Guid guid in RealTimeVariables)
                {
                    // Each control supplies only the ids it holds. When several controls hold the
                    // same id, the one later in the list wins.
                    if (control.Bucket.Contains(guid))
                    {
                        Scalar valueScalar = control.Bucket[guid];
                        ProcBuckets[Results.ProcedureType.NotApplicable][guid].CopyValueFrom(valueScalar);
                    }
                }
            }
            //special case for non ngdma to blank the setpoint
            if (ares.InstrType != TartInstrType.NGDMA &&
                (ares.TempControl.TempStat == TempControlStat.TempOff || ares.TempControl.TempStat == TempControlStat.TempPwrOff))
                blankRealtime(TartScalarIds.TempCntrlSetPtTempG);
        }

        private void synchMatrix()
        {
            if (ares.Results != null)
            {
                int count = ares.Results.Count;
                // If there is no data in the results file, just exit
                if (count > 0)
                {
                    // Only the newest zone is watched; earlier zones are never checked again.
                    int index = count - 1;
                    var zone = ares.Results[index];
                    // Check to see if the current zone has changed since we last checked.  If so,
                    //   initialize the locals.
                    if (zone.Id != CurrentZoneId)
                    {
                        // The clear, re-add and zone id change happen inside one transaction on
                        // the last-point bucket.
                        using (Transaction tran = Transaction.On(LastPointBucket))
                        {
                            LastPointBucket.Clear();
                            base.addVariables(zone);
                            CurrentZoneId = zone.Id;
                        }
                        // Raised after the transaction ends, so handlers see the rebuilt bucket
                        // and the new zone id. Step-termination info is rebuilt first.
                        OnCurrentZoneChanged();
                        // Resetting to -1 makes the next check pass even for a new zone with zero
                        // points, so its first matrix is always processed.
                        lastPtCnt = -1;
                    }
                    // Check to see if there is new data.  If so, call updateVariables which
                    //   compares last point bucket with new data.  Update the LastPointBucket
                    //   and call CheckPoint.
                    if (zone.Matrix.PointCount > lastPtCnt)
                    {
                        base.updateVariables(zone, LastPointBucket);
                        lastPtCnt = zone.Matrix.PointCount;
                        stepTerm.CheckPoint(zone.Matrix);
                    }
                }
            }
        }
        
        /// <summary>
        /// -1 is below any point count, so the first comparison always triggers an update.
        /// </summary>
        protected int lastPtCnt = -1;

        protected bool realTimeSynch(Results.ProcedureType pType, Guid srcId, Guid destId)
        {
            // Source and destination would be the same bucket, so nothing is copied.
            if (pType == Results.ProcedureType.NotApplicable) return false;
            var source = ProcScalars(Results.ProcedureType.NotApplicable);
            var dest = ProcScalars(pType);
            // Returns false without changing anything when either id is missing. The procedure may
            // lack a temperature, displacement or velocity scalar.
            if (source.Contains(srcId) && dest.Contains(destId))
            {
                double value = source[srcId].GetNumericValue();
                dest[destId].SetNumericValue(value);
                return true;
            }
            return false;
        }

		#endregion
		
		#region Events

		public event EventHandler CurrentZoneChanged;

		protected void OnCurrentZoneChanged()
		{
			stepTerm.ReBuildInfo();
			// Read-and-invoke on the field; a handler removed on another thread between the check
			// and the call can still leave it null.
			if (CurrentZoneChanged != null)
			{
				CurrentZoneChanged(this, EventArgs.Empty);
			}
		}

		#endregion
		
		#region Event Members
		private void instr_RunStateChanged(object sender, RunStateEventArgs e)
		{
			// Any run-state change fires this, but the last point is cleared only on entering
			// Running, so values from the previous run are not shown.
			if (instr.RunState == RunState.Running)
			{
				LastPointBucket.Clear();
			}
		}
		#endregion
		#region Public Methods

		internal void ClearLastPointData()
		{
			LastPointBucket.Clear();
		}

        #endregion

        #region Abstract Class Accessories

        public override List<Guid> GetAvailableVariables(Results.ProcedureType procedureType)
		{
			// The same list is returned for every procedure type; the argument is ignored.
			return RealTimeScalars().Ids;
		}
		
        public override IScalarViewProvider RealTimeScalarProvider => viewProvider;
		
        /// <summary>
        /// A new provider object is created on each read, so callers should not compare instances.
        /// </summary>
        public override IScalarViewProvider CurrentPointScalarProvider => new CurrentPointScalarProvider(this);

		public override IScalarViewProvider LastPointScalarProvider => new LastPointScalarProvider(this);

		/// <summary>
		/// RealTimeBucket holds the real-time scalars of procedure type NotApplicable.
		/// </summary>
		protected ScalarBucket RealTimeBucket
		{
			get
			{
				return ProcScalars(Results.ProcedureType.NotApplicable);
			}
		}

		#endregion

		/// <summary>
		/// Sets a value in the RealTimeBucket with the double value
		/// </summary>
		/// <param name="id"></param>
		/// <param name="value"></param>
		protected void setRealtime(Guid id, double value)
		{
			if (RealTimeBucket.Contains(id))
				RealTimeBucket[id].SetNumericValue(value);
		}

        /// <summary>
		/// Sets the value in the bucket for id to NaN
		/// </summary>
		/// <param name="id"></param>
		protected void nullRealtime(Guid id)
		{
			// NaN marks a value as missing, unlike blankRealtime, which uses negative infinity.
			setRealtime(id,double.NaN);
		}

        /// <summary>
		/// Sets the value in the bucket for id to blankValue (NegativeInfinity)
		/// </summary>
		/// <param name="id"></param>
		protected void blankRealtime(Guid id)
		{
			// Negative infinity is the blank marker and stays distinct from NaN. Ids missing from
			// the bucket are skipped silently.
			setRealtime(id,blankValue);
		}
	}
}
