using System;
using System.Threading;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
	public class InstrumentDiscoveryProxy : InstrumentThermalProxy
	{
        private IResultsDoc createEmptyExperimentDoc( IResultsDoc doc )
        {
            throw new NotImplementedException("InstrumentDiscoveryProxy.createEmptyExperimentDoc()");
        }

		//---------------------------------------------------------------------------------
		public InstrumentDiscoveryProxy( CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr ) : base( instr )
		{
		}
        /// <summary>
        /// ***DISCOVERY ONLY***
        /// Inserts step relative to the current active step.
        /// </summary>
        /// <param name="stepName">Name of the step to insert</param>
        /// <param name="parameters">FUTURE</param>
        public override void InsertStep( string stepName, object parameters)
        {
            // Instruments that are not scriptable are skipped silently with no notification to the
            // script.
            if (_instrument as IScriptableInstrument == null)
                return;

            // The insert runs on the UI thread because it changes the displayed procedure.
            Utils.MainApp.App.InvokeForUI( new Action( () =>
            {
                (_instrument as IScriptableInstrument).InsertStep(stepName, parameters);
            } ) );

            return;
        }

        /// <summary>
        /// ***DISCOVERY ONLY***
        /// Runs a test asynchronousely.  The running script will wait for instrument's state to
        /// enter 'Pause' or 'Complete'
        /// </summary>
		public override bool RunAndPauseAtEnd()
		{
			// The result is always true; a failed start is not reported through the return value.
			bool bRet = true;

            if ( _instrument as IScriptableInstrument != null )
            {
                Utils.MainApp.App.InvokeForUI( new Action( () =>
                {
                    ( _instrument as IScriptableInstrument ).RunAndPauseAtEnd();
                } ) );
            }

            // Polls every 10 seconds while the instrument is neither paused nor running. A
            // non-scriptable instrument skips the wait and returns at once.
            while ( ( _instrument as IScriptableInstrument ) != null && !( _instrument as IScriptableInstrument ).Paused && ( _instrument.RunState != RunState.RunStateRunning ) )
            {
                Thread.Sleep( TimeSpan.FromSeconds( 10.0 ) );
            }
            return bRet;

		}
        /// <summary>
        /// Config the procedure before running the test
        /// </summary>
        /// <param name="name">Name of sample</param>
        /// <param name="operatorsName">Name of operator</param>
        /// <param name="notes">Notes for the test.</param>
        /// <param name="project">Value for project name</param>
		public override bool SetSampleInformation( string name, string operatorsName, string notes, string project)
		{
            return base.SetSampleInformation( name, operatorsName, notes, project );
		}

        public override void SetSamplePanInformation( int sample_number, double sample_size, double sample_mass, int ref_number, double ref_mass )
        {
            if (_instrument as IScriptableInstrument == null)
                return;
            Utils.MainApp.App.InvokeForUI( new Action( () =>
            {
                (_instrument as IScriptableInstrument).
                    SetSamplePanInformation( sample_number, sample_size, sample_mass, ref_number, ref_mass );
            } ) );

            return;
        }

        public override void ContinueFromPause()
        {
            if (_instrument as IScriptableInstrument != null)
            {
                (_instrument as IScriptableInstrument).ContinueFromPause();
            }
        }
        public override bool RunTest()
        {
            throw new System.NotImplementedException("InstrumentDiscoveryProxy.RunTest()");
        }
        /// <summary>
        /// Reports the limitation and returns false instead of throwing as the base class does.
        /// </summary>
        public override bool ModifyActiveProcedureStep( int stepIndex, string paramName, object paramValue )
        {
            PyNotify.NotifyInfo( PyNotifyId.NotImplemented, "ModifyActiveProcedureStep is not supported on Discovery instruments." );
            return false;
        }
    }
}
