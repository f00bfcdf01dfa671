using System;
using System.Windows.Forms;
using System.ComponentModel;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.Instruments.Spartan
{
    /// <summary>
    /// Example instrument class for Spartan. Spartan uses DMA else where, but this is the principle.
    /// </summary>
    public class InstrumentHelen : IInstrument, IInstrumentProcedure
    {
        #region Member Objects

        /// <summary>
        /// The single UIRequest shared by every command that GetUIRequest dispatches.
        /// </summary>
        private UIRequest uiRequestHandler = new UIRequest();
        /// <summary>
        /// Run state is derived from this field: null means no run is in progress, and non-null
        /// means running.
        /// </summary>
        private IAppDoc runningFile = null;
        private RunSimulator simulator = null;

        #endregion // Member Objects
        #region Constructor

        public InstrumentHelen()
        {
        }

        #endregion Constructor

        #region NewResults

        /// <summary>
        /// Added handlers are dropped, so subscribers never receive NewResults. RunStateChanged and
        /// MasterChanged below behave the same way.
        /// </summary>
        public event EventHandler<NewResultsEventArgs> NewResults { add { }  remove { } }

        #endregion // NewResults

        #region IInstrument Members

        /// <summary>
        /// Instrument will only have a single UIRequest object that will get dispatched for each command.
        /// </summary>
        public object GetUIRequest()
        {
            return uiRequestHandler.GetUIRequest();
        }

        public bool CanCreateExperiments { get { return false; } }

        /// <summary>
        /// This is meant generally to create files that are hanging out in flash somewhere before anything has been read.
        /// 
        /// Generally you you will need to create a null file, but just not assign anything to it unless some Geometry details
        /// have been found, then you would assign a geometry.
        /// 
        /// This is to be a generic instrument that will create a file depending upon the geometry and type.
        /// 
        /// Since spartan has supported geometries we need to assume too that when it creates a new experiment,
        /// it will also know which geometry is connected since all this has to happen at once.
        /// 
        /// The loader will call this function on this instrument when it thinks it has a match. This creates a null
        /// pretty much file object, then for each file, read the header. Then the instrument will try and find a geometry
        /// that can be assigned to the instrument.
        /// </summary>
        public IResultsFile CreateExperiment()
        {
            // Each call attaches a new Geometry and Procedure, so no state is shared between
            // experiments created here.
            IResultsFile file = new ResultsFile();
            file.SetGeometry(new Geometry());
            file.SetProcedure(new Procedure());

            file.CreateDefaultSample();

            return file;
        }

        public InstrumentType InstrumentType { get { return InstrumentType.Spartan; } }

        [Localizable(false)]
        public string InstrumentTypeName { get { return "Data Analysis"; } }
        public string Name { get { return "Data Analysis"; } }
        public string SerialNumber { get { return Properties.Resource.SerialNumber_String; } }
        public string ConnectionPoint { get { return "192.168.1.1"; } }

        public void CloseConnection()
        {
            // do nothing
        }

        /// <summary>
        /// This is the instrument object factory used to view canned results as these instruments are allowed to live past
        /// the time of the running job: Experiment can be Instrument and Analyzed - just no new results...
        /// </summary>
        public IAppViewFactory AppViewFactory { get; set; }

        public bool CanRun { get { return (runningFile == null); } } // canRun == There is no current run in progress (as opposed to in a different experiment file)
        public bool IsRunning { get { return (runningFile != null); } }
        public bool IsOnline { get { return false; } }
        public bool IsMaster { get { return true; } }
        public UserLevels UserLevel { get; set; }
        /// <summary>
        /// With no running file the state reports Paused, never a separate idle state.
        /// </summary>
        public RunState RunState { get { return runningFile != null ? RunState.Run : RunState.Pause; } }
        public bool IsBusy { get { return false; } set { return; } }
        public event EventHandler<RunStateEventArgs> RunStateChanged { add { } remove { } }
        public event EventHandler<EventArgs> MasterChanged { add { } remove { } }

        public bool SingleInstanceOnly { get { return false; } }

        /// <summary>
        /// The results of the run in progress; null while no run is in progress.
        /// </summary>
        public IResultsFile Results { get { return (runningFile as IResults)?.Results; } }

        /// <summary>
        /// Starts the simulated run on the document's results. A second run while one is in
        /// progress is refused.
        /// </summary>
        public bool RunTest(IAppDoc runDoc)
        {
            if (runningFile != null || runDoc == null)
                return false;

            runningFile = runDoc;
            simulator = new RunSimulator(Results);
            simulator.Run();
            return true;
        }

        public bool StopTest(bool stopOnError = false)
        {
            if (runningFile == null)
                return false;

            simulator?.Stop();
            simulator?.Dispose();
            simulator = null;
            runningFile = null;
            return true;
        }

        #endregion //IInstrument Members

        #region IInstrumentProcedure Implementation

        public void ProcedureGeometryChanged(IProcedure procedure)
        {
        }

        /// <summary>
        /// Each read builds a new ProcedureFactory with its own list. Changes made through one
        /// read's list are not seen by the next read.
        /// </summary>
        public IProcedureFactory ProcedureFactory { get { return new ProcedureFactory(); } }

        public void ProcedureCreated(IProcedure procedure)
        {
        }

        public void ProcedureAccessoryChanged(IProcedure procedure)
        {
        }

        #endregion
    }

}
