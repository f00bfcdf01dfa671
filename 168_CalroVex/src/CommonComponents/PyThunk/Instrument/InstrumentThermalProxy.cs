/*
 * Base for thermal instrument proxies. Procedure files are loaded through the application's
 * PyThunk interface factory. Experiment and sample-pan calls are forwarded on the UI thread when
 * the instrument implements IScriptableInstrument. The TGA/DSC members default to null, no action,
 * a not-supported notice or NotImplementedException, for subclasses such as the TGA proxy to
 * override.
 */
using System;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{

    public abstract class InstrumentThermalProxy : InstrumentBaseProxy, IThermalInstrProxy, IInstrumentProxy, Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy
    {
        //
        // Constructor
        public InstrumentThermalProxy(IInstrument instr) : base(instr)
        {
        }

        public override bool RunProcedureFile(string procFileName)
        {
            // Loading and running are tied: RunTest is called only when the load succeeds.
            bool rc = ((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.ProcHelper.LoadProcedureFile(procFileName);
            if (rc)
            {
                rc = RunTest();
            }
            return rc;
        }

        public override bool LoadProcedureFile(string procFileName)
        {
            return ((Common.RenmeDor.PyThunk.IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.ProcHelper.LoadProcedureFile(procFileName);
        }

        public override void CreateNewExperiment()
        {
            // Instruments that are not scriptable are skipped without any notice, unlike in
            // SetSamplePanInformation.
            if (_instrument is IScriptableInstrument)
            {
                MainApp.App.InvokeForUI(new Action(() => { (_instrument as IScriptableInstrument).NewExperiment(); }));
            }
        }
        #region TGA/DSC Specific

        public virtual IBlocklyTest CreateTest() { return null; }
        public virtual IMercuryProcedure CreateMethod() { return null; }

        public virtual void AddTestToQueue(ITest test, MercuryTestStatus queue) { }
        public virtual void AddTestToQueue(IBlocklyTest test, MercuryTestStatus queue) { }

        public virtual void AddMethodToTest(ITest test, IMercuryProcedure procedure) { }

        /// <summary>
        /// new hides the inherited member, so a call through a base-class reference does not reach
        /// this one.
        /// </summary>
        public new virtual bool RunAndPauseAtEnd() { throw new NotImplementedException("InstrumentThermalProxy.RunAndPauseAtEnd"); }

        public override void SetSamplePanInformation(int sample_number, double sample_size, double sample_mass, int ref_number, double ref_mass)
        {
            if (_instrument is IScriptableInstrument)
            {
                // The lambda captures the arguments and passes them unchanged on the UI thread.
                MainApp.App.InvokeForUI(new Action(() => { (_instrument as IScriptableInstrument).SetSamplePanInformation(sample_number, sample_size, sample_mass, ref_number, ref_mass); }));
            }
            else
            {
                NotifyNotSupported("SetSamplePanInformation");
            }
        }

        public virtual long DaysSinceAppliedCalibration(CalibrationTypes calibrationType, IMercuryNode node = null)
        {
            NotifyNotSupported("DaysSinceAppliedCalibration");
            // long.MaxValue serves as the no-calibration answer. The TGA override returns the same
            // value when no weight calibration has been applied.
            return long.MaxValue;
        }

        public virtual void ContinueFromPause() { throw new NotImplementedException("InstrumentThermalProxy.ContinueFromPause"); }

        #endregion
    }
}
