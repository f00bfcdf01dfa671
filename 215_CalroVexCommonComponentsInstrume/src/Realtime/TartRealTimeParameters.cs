/*
 * Keeps the real-time scalar buckets current for display and for ending steps. The constructor
 * registers buckets, builds the gap wrapper, step terminator and view provider, and collects four
 * instrument controls. Each Refresh recomputes the strain and stress constants and, while idle,
 * mirrors live values into the current procedure. It then copies control values into the real-time
 * bucket and follows the newest results zone into LastPointBucket. RealTimeVariables must be set
 * before WireRealTime or Refresh reads it.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    public class TartRealTimeParameters : RealTimeParameters
    {
        protected readonly AresG2Instrument ares;
        protected readonly AresGeometryGapWrapper geomWrapper;
        protected readonly IStepTerminator stepTerm;
        protected RealTimeScalarProvider viewProvider;
        /// <summary>
        /// refreshInstrControl visits the controls in this order, so if two buckets hold the same
        /// id, the later control's value is the one left.
        /// </summary>
        protected List<IInstrControlBase> instrCntrlList = new List<IInstrControlBase>();

        public TartRealTimeParameters( AresG2Instrument instr, CalroVex.Utils.IMainApp mainApp = null) : base( instr, mainApp)
        {
            ares = instr;
            // The real-time kinds the subclasses read (RealTime; the ARES G2's Default) are the bucket RealTimeScalars returns.
            ProcBuckets.Add( ProcedureType.RealTime, RealTimeScalars());
            ProcBuckets.Add( ProcedureType.Default, RealTimeScalars());
	        geomWrapper = new AresGeometryGapWrapper( instr);
	        stepTerm = new StepTerminator( instr);
            viewProvider = new RealTimeScalarProvider( this);

            instrCntrlList.Add( ares.TransducerControl);
            instrCntrlList.Add( ares.MotorControl);
            instrCntrlList.Add( ares.TempControl);
            instrCntrlList.Add( ares.StageControl);

	        instr.RunStateChanged += instr_RunStateChanged;
        }

        /// <summary>
        /// Any exception ends the loop and is swallowed, so ids after a failing one are not added.
        /// </summary>
        protected virtual void WireRealTime()
        {
            AddVisibleVariables( ProcedureType.RealTime, new List<Guid>( RealTimeVisVariables));

	        ScalarBucket bucket = ProcScalars( ProcedureType.RealTime);
            try {
                foreach( Guid id in RealTimeVariables)
                    bucket.Add( id);
	        }
	        catch( System.Exception ){
                // InvalidOperation   - No bucket for procedure type
                // ArgumentNullException - id == Guid.Empty
                // ArgumentOutOfBound    - Scalar not in scalar collection.
	        }
        }

        protected Guid[] RealTimeVariables{ get; set; }
        protected Guid[] RealTimeVisVariables{ get; set; }

        private Guid currZoneId = Guid.Empty;

        public Guid CurrentZoneId
        {
	        get{ return currZoneId;}
            protected set{ currZoneId = value;}
        }

        public override void Refresh()
        {
	        base.Refresh();

            // Nothing after base.Refresh runs until a geometry manager exists and initialization
            // is complete.
            if( ( ares.GeometryManager == null) || (!ares.InitializationComplete))
                return;

            if( geomWrapper.IsValid) {
                geomWrapper.CalculateFactors();
                ((SuperValue)ares.MotorControl.Bucket[geomWrapper.StrainConstantId]).SetNumericValue( geomWrapper.StrainConstant);
                ((SuperValue)ares.MotorControl.Bucket[geomWrapper.StressConstantId]).SetNumericValue( geomWrapper.StressConstant);
            }

            // Runs only while idle. A source or target id missing from its bucket is skipped.
            if( ! instr.IsRunning){
                realTimeSynch( ProcType, TartScalarIds.TempCntrlSampleTempG, VariableConstants.Temperature);
                realTimeSynch( ProcType, TartScalarIds.CntrlMotorCurrDispG, VariableConstants.Displacement);
                realTimeSynch( ProcType, TartScalarIds.CntrlMotorCurrVelG, VariableConstants.Velocity);
            }

            refreshInstrControl();
            synchMatrix();
        }

        private void refreshInstrControl()
        {
            foreach( IInstrControlBase instrCont in instrCntrlList) {
                foreach( Guid id in RealTimeVariables) {
                    if( instrCont.Bucket.Contains( id)) {
                        ProcBuckets[ ProcedureType.RealTime][ id].CopyValueFrom( instrCont.Bucket[id]);
                    }
                }
            }
        }

        /// <summary>
        /// A new last-zone id clears and rebuilds LastPointBucket, raises CurrentZoneChanged and
        /// resets lastPtCnt to -1. The next check then updates even an empty zone, since 0 &gt; -1.
        /// After that, updates happen only when the point count grows, for example to 5 from 4, and
        /// the step terminator then checks the matrix.
        /// </summary>
        private void synchMatrix()
        {
            if( ares.Results != null) {
                int cnt = ares.Results.Count;
                if( cnt > 0) {
                    IResultsZone zone = ares.Results[ cnt - 1];
                    if( zone.Id != CurrentZoneId) {
	                    using( Transaction t = Transaction.On( LastPointBucket)) {
		                    LastPointBucket.Clear();
		                    addVariables( zone);
		                    CurrentZoneId = zone.Id;
	                    }
	                    OnCurrentZoneChanged();
	                    lastPtCnt = -1;
                    }
                    if( zone.Matrix.PointCount > lastPtCnt) {
	                    updateVariables( zone, LastPointBucket);
	                    lastPtCnt = zone.Matrix.PointCount;
	                    stepTerm.CheckPoint( zone.Matrix);
                    }
                }
            }
        }
        protected int lastPtCnt = -1;

        /// <summary>
        /// Copies one number from the real-time bucket to pType's bucket. If either id is missing,
        /// it does nothing and returns false.
        /// </summary>
        protected bool realTimeSynch( ProcedureType pType, Guid srcId, Guid destId)
        {
	        ScalarBucket rtBucket = ProcScalars( ProcedureType.RealTime);
	        ScalarBucket slBucket = ProcScalars( pType);

	        if( rtBucket.Contains( srcId) && slBucket.Contains( destId)){
		        ((SuperValue)slBucket[ destId]).SetNumericValue( ((SuperValue)rtBucket[ srcId]).GetNumericValue());
		        return true;
	        }
	        return false;
        }

        public event EventHandler CurrentZoneChanged;

        protected void OnCurrentZoneChanged()
        {
            // The step terminator rebuilds its info before any handler runs.
            stepTerm.ReBuildInfo();
            if( CurrentZoneChanged != null)
                CurrentZoneChanged( this, EventArgs.Empty);
        }

        private void instr_RunStateChanged( object sender, RunStateEventArgs e)
        {
            // Entering Running empties LastPointBucket, dropping the values from the previous run.
            if( instr.RunState == RunState.Running) {
                LastPointBucket.Clear();
            }
        }

	    internal void ClearLastPointData()
        {
	        LastPointBucket.Clear();
        }

        public override List<Guid> GetAvailableVariables( ProcedureType procedureType)
        {
            // procedureType is ignored, so every procedure type is offered the real-time ids.
            return RealTimeScalars().Ids;
        }

        public override IScalarViewProvider RealTimeScalarProvider
        {
            get
            {
                return viewProvider;
            }
        }

        public override IScalarViewProvider CurrentPointScalarProvider
        {
            get
            {
                // Each read returns a new provider, whereas RealTimeScalarProvider returns the
                // single one made in the constructor.
                return new CurrentPointScalarProvider( this);
            }
        }

        public override IScalarViewProvider LastPointScalarProvider
        {
            get
            {
                return new LastPointScalarProvider( this);
            }
        }
    }
}
