/*
 * Lets the script bridge create experiments, load or save procedures, start runs and set sample
 * details in the host application. Most public methods first check what the instrument can do.
 * They then do their document work inside a delegate passed to InvokeForUI and capture the outcome
 * in a local flag. Sample details given to SetSampleInformation are kept in four fields, and
 * updateSample applies them to the active not-run document and to experiments later loaded or run
 * through LoadProcedureFile or RunProcedure. LoadProcedureFile calls reconsileDMA before loading,
 * so a switch between standard and simple-step procedure modes replaces the not-run experiment
 * first.
 */
using System.IO;
using CalroVex.Common.RenmeDor.PyThunk;
using System.Threading;
using System.Media;
using System.Diagnostics;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;


namespace Trios.PyThunkHelpers
{
    public class ProcedureHelper : IProcedureHelper
    {

        //----------------------------------------------------------------------

        private IInstrument _instrument;
        /// <summary>
        /// Last values from SetSampleInformation; a null field leaves that sample property as the
        /// document already has it when updateSample runs.
        /// </summary>
        private string _lastSampleName = null;
        private string _lastOperatorName = null;
        private string _lastNotes = null;
        private string _lastProject = null;



        //----------------------------------------------------------------------

        protected ProcedureHelper()
        {
            // Construction expects the main application to implement IHasInstrument, since the
            // cast result is dereferenced directly; the capability checks and RunTest calls below
            // all use this stored reference.
            IHasInstrument hasInstrument = CalroVex.Utils.MainApp.App as IHasInstrument;
            _instrument = hasInstrument.Instrument;

        }



        //----------------------------------------------------------------------
        private static ProcedureHelper _instance;
        /// <summary>
        /// Created on the first call and returned on every later call; the constructor is
        /// protected, so outside code gets the helper only through here.
        /// </summary>
        internal static ProcedureHelper Instance()
        {
            if (_instance == null)
            {
                _instance = new ProcedureHelper();
            }
            return _instance;
        }


        //----------------------------------------------------------------------
        //  Procedure Commands
        //----------------------------------------------------------------------

        public bool CreateNewExperiment()
        {
            bool rtnValue = false;
            // Returns true whenever the instrument allows experiments, once creation of the empty
            // experiment has been passed to InvokeForUI; it does not report whether that creation
            // worked.
            if (_instrument.CanCreateExperiments == true)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                    createEmptyExperimentDoc());
                rtnValue = true;
            }

            return rtnValue;
        }



        /// <summary>
        /// Loads a procedure file into the not-run experiment, making a new one when none exists or
        /// when the mode check closed it. Returns true only when LoadProcedureDocument gives an
        /// empty string, and false when experiments cannot be created.
        /// </summary>
        public bool LoadProcedureFile(string procFileName)
        {
            bool rtn = false;
            if (_instrument.CanCreateExperiments == true)
            {
                Trace.WriteLine("LoadProcedureFile( " + procFileName + " )");

                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                {
                    // Dirty is cleared on the current not-run experiment before the mode check,
                    // which may close it.
                    ResultsDoc udoc = EuphylliaAppWrap.Instance.ResultsManager.GetNotRunExperiment() as ResultsDoc;
                    if (udoc != null)
                        udoc.Dirty = false;

                    // test for change between DMA standard and simple step modes
                    bool bClosed = reconsileDMA(procFileName);
                    // Example: with the instrument in standard mode and a simple-step file,
                    // reconsileDMA flips the mode and returns true, so the existing not-run
                    // document is closed and rebuilt below.
                    if (bClosed == true && udoc != null)
                    {
                        udoc.Close();
                        udoc = null;
                    }

                    // See if we have to create a new document.
                    if (udoc == null)
                    {
                        // we need to create a new experiment doc.
                        // otherwise we're going to munge an old experiment that is showing results

                        // So just make a new experiment!
                        EuphylliaAppWrap.Instance.CloneLastExperiment(true);

                        // CloneLastExperiment(true) must leave a not-run experiment to fetch here,
                        // because the load below dereferences udoc without a null check.
                        udoc = EuphylliaAppWrap.Instance.ResultsManager.GetNotRunExperiment() as ResultsDoc;
                    }

                    // At this point we have an active experiment.

                    string result = udoc.LoadProcedureDocument(procFileName);

                    // a non-empty result means a fatal error with the load
                    if (result != string.Empty)
                    {
                        rtn = false;
                    }
                    else
                    {
                        // Stored sample details are applied only after a successful load. The
                        // procedure is then named after the file, so Procs/Creep.proc gives Creep.
                        updateSample(udoc);

                        udoc.Procedure.Name = Path.GetFileNameWithoutExtension(procFileName);

                        rtn = true;
                    }
                }
                       );

                // Fixed two-second pause after the UI work, before rtn is handed back to the
                // script.
                Thread.Sleep(2000);

                return rtn;
            }
            return false;
        }
    


        /// <summary>
        /// Builds a fresh experiment from procObj, applies stored sample details, saves it with
        /// autosave on and starts the run. Returns true once the instrument can create experiments
        /// and run, without reporting anything that fails inside the UI delegate.
        /// </summary>
        public bool RunProcedure(object procObj)
        {
            if (_instrument.CanCreateExperiments == true && _instrument.CanRun == true)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                {

                    // If procObj is not an IProcedure, the new experiment keeps its default
                    // procedure and is still saved and run.
                    ResultsDoc runDoc = loadProcedure(procObj);
                    updateSample(runDoc);

                    // autosave is turned on
                    runDoc.Results.Sample.SampleAutoSave = true;
                    // The file name is read from the sample after updateSample has called
                    // UpdateSampleFileName, so the save below uses the name refreshed from the
                    // sample details.
                    runDoc.FileName = runDoc.Results.Sample.FileName;

                    runDoc.Save();

                    // start the run
                    _instrument.RunTest(runDoc);
                    // Order kept here: save the document, pass it to the instrument with RunTest,
                    // then call StartRun on the document.
                    runDoc.StartRun();

                }
                );

                return true;
            }

            return false;
        }



        /// <summary>
        /// Wraps proc in a new ProcedureDoc and returns what SaveAs reports; a non-IProcedure
        /// argument returns false with no UI work.
        /// </summary>
        public bool SaveProcedure(object proc, string procFileName)
        {
            bool rtn = false;
            IProcedure iproc = proc as IProcedure;
            if (iproc != null)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                {
                    ProcedureDoc doc = new ProcedureDoc(_instrument, iproc);

                    rtn = doc.SaveAs( procFileName );
                });
            }
            return rtn;
        }



        /// <summary>
        /// Starts the active experiment by dispatching the ControlStart menu command. With
        /// waitOnCmd true the result comes from waitForRunState; with false the command goes
        /// through BeginInvokeForUI and true is returned at once.
        /// </summary>
        public bool RunActiveDocument(bool waitOnCmd = true )
        {
            bool rtn = false;
            if( _instrument.CanCreateExperiments == true 
                && _instrument.CanRun == true )
            { 
                var runDoc = EuphylliaAppWrap.Instance.ActiveDoc;
                IResultsDoc doc = runDoc as IResultsDoc;
                // Only an experiment results document qualifies; any other active document falls
                // through to the false return.
                if (doc != null && doc.IsExperimentDoc)
                {

                    var menuCmd = new CalroVex.Utils.MenuItemWrapper("ControlStart");

                    if (waitOnCmd == true)
                    {
                        CalroVex.Utils.MainApp.App.InvokeForUI(() =>
                            CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.CommandConsumer.HandleCmd(menuCmd));

                        return waitForRunState();
                    }
                    else
                    {
                        CalroVex.Utils.MainApp.App.BeginInvokeForUI(() =>
                            CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.CommandConsumer.HandleCmd(menuCmd));
                        return true;
                    }
                }
            }

            // Reached only on the failing paths, so this debug note always reports false.
            CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(
                string.Format("RunActiveDocument() returns {0}",
                    rtn), null, false);

            return rtn;
        }


        //---------------------------------------------------------------------
        // Status based commands
        //---------------------------------------------------------------------

        public bool HasNotRunExperiment
        {
            get
            {
                // A missing ResultsManager counts as no not-run experiment instead of throwing.
                if (EuphylliaAppWrap.Instance.ResultsManager == null)
                    return false;
                return EuphylliaAppWrap.Instance.ResultsManager.GetNotRunExperiment() != null;
            }
        }



        public bool MakeExperimentActive()
        {
            // Always returns true after asking the window manager to display the not-run
            // experiment.
            var runDoc = EuphylliaAppWrap.Instance.ResultsManager.GetNotRunExperiment();
            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(runDoc);
            return true;
        }


        //---------------------------------------------------------------------
        // Sample Information Methods
        //---------------------------------------------------------------------
        public bool SetSampleInformation(string name, string operatorName, string notes, string project)
        {
            bool sampleInfoSet = false;

            // Values are stored before the document check, so they still reach later loads and
            // runs when no document takes them now.
            _lastNotes = notes;
            _lastOperatorName = operatorName;
            _lastSampleName = name;
            _lastProject = project;

            EuphylliaAppWrap.Instance.InvokeForUI(() =>
            {

                IResultsDoc doc = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;
                // Only an active results document that has not run yet is updated; in every other
                // case false is returned.
                if (doc != null && doc.RunningState == CalroVex.CommonComponents.ResultsHandler.RunningState.NotRun)
                {
                    updateSample(doc);
                    sampleInfoSet = true;
                }
            }
            );
            return sampleInfoSet;
        }



        //---------------------------------------------------------------------
        // Document Administration Methods
        //---------------------------------------------------------------------
        public object GetActiveDocProcedure()
        {
            IResultsDoc doc = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;
            if (doc != null)
                return doc.Procedure;
            return null;
        }
        public bool EditProcedure(object procObj)
        {
            return true;
        }
        public bool EditProcedureStep(object procStepObj)
        {
            return true;
        }



        /// <summary>
        /// Make the Experiments Document visible
        /// </summary>
        /// <returns></returns>
        public bool SetFocusToExperiment()
        {
            // The application must implement IDocViewApp. The context is switched only when it
            // differs, and the return value comes from reading it again afterwards.
            CalroVex.Utils.IDocViewApp docApp = CalroVex.Utils.MainApp.App as CalroVex.Utils.IDocViewApp;
            string context = docApp.CurrentContext;
            if (context != "Experiments")
            {
                EuphylliaAppWrap.Instance.InvokeForUI(() =>
                    docApp.CurrentContext = "Experiments");
            }

            return docApp.CurrentContext == "Experiments";
        }

        //---------------------------------------------------------------------
        // Utility Methods 
        //---------------------------------------------------------------------


        /// <summary>
        /// Determine if there is a possibility of change in state between
        /// DMA Standard procedures and DMA Simple Step procedures
        /// </summary>
        /// <param name="procedureFile">The current procedure</param>
        /// <returns>True of a mode switch is required.</returns>
        private bool reconsileDMA(string procedureFile)
        {
            // Returns true only for a simple-step capable instrument whose IsSimpleStep differs
            // from what the procedure factory reports for the file, and flips IsSimpleStep to
            // match. Example: IsSimpleStep false with a simple-step file sets it true and returns
            // true; other instruments always get false.
            bool newInstrumentMode = false;
            var isa = CalroVex.Utils.MainApp.App as IHasInstrument;
           if( isa!=null && (isa.Instrument as ISimpleStepInstrument) != null )
           {
               IInstrumentProcedure insProcBase =  isa.Instrument as IInstrumentProcedure;
               IProcedureFactoryEx factex = insProcBase.ProcedureFactory as IProcedureFactoryEx;

               bool bNewMode = factex.IsSimpleStepProcedure(procedureFile);

               ISimpleStepInstrument insSimpleStep = insProcBase as ISimpleStepInstrument;
               if (insSimpleStep.IsSimpleStep != bNewMode)
               {
                   insSimpleStep.IsSimpleStep = !insSimpleStep.IsSimpleStep;
                   newInstrumentMode= true;
               }
           }
           return newInstrumentMode;
        }

        private ResultsDoc loadProcedureFile(string procFileName)
        {
            ResultsDoc doc = createEmptyExperimentDoc();
            string result = doc.LoadProcedureDocument(procFileName);

            // a non-empty result means a fatal error with the load
            if (result != string.Empty)
            {
                return null;
            }

            return doc;
        }



        private ResultsDoc loadProcedure(object procObj)
        {
            IProcedure iproc = null;
            ResultsDoc runDoc = createEmptyExperimentDoc();
            IProcedure proc = procObj as IProcedure;
            if (proc != null)
                iproc = proc;

            if (iproc != null)
                runDoc.Results.SetProcedure(iproc);


            return runDoc;

        }



        /// <summary>
        /// Builds a new experiment document for the instrument type. CreateExperiment runs before
        /// the active geometry is connected and before the application completes its new-document
        /// handling.
        /// </summary>
        private ResultsDoc createEmptyExperimentDoc()
        {
            ResultsDoc emptyDoc = new ResultsDoc(_instrument.InstrumentType);
            emptyDoc.CreateExperiment();
            EuphylliaAppWrap.Instance.ConnectActiveGeometry(emptyDoc);
            EuphylliaAppWrap.Instance.CompleteNewResultsDocumentCreate(emptyDoc);
            return emptyDoc;
        }

        /// <summary>
        /// Copies each non-null stored field onto the document's sample, then calls
        /// UpdateSampleFileName. runDoc must be a ResultsDoc holding a general Sample, as both
        /// casts are dereferenced directly.
        /// </summary>
        private void updateSample(IResultsDoc runDoc)
        {
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample sample
                = runDoc.Results.Sample as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;

            if (_lastNotes != null)
                sample.Notes = _lastNotes;
            if (_lastOperatorName != null)
                sample.Operator = _lastOperatorName;
            if (_lastSampleName != null)
                sample.Name = _lastSampleName;
            if (_lastProject != null)
                sample.Project = _lastProject;

            (runDoc as ResultsDoc).UpdateSampleFileName();

        }

        /// <summary>
        /// Polls once a second for the Running state. The do-while tests ticks before incrementing,
        /// so up to 21 checks, about 21 seconds, pass before false is returned; a hit on the first
        /// check reports 0 ticks.
        /// </summary>
        private bool waitForRunState()
        {
            int ticks = 0;
            int MAX_TICKS = 20;
            do
            {
                Thread.Sleep(1000);
                if (_instrument.RunState == RunState.Running)
                {
                    CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(
                        string.Format("waitForRunState returns true in {0} ticks", ticks), null, false);
                    return true;
                }

            } while (ticks++ < MAX_TICKS);

            CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug(
                "waitForRunState failed with RunState = " + _instrument.RunState, null, false);

            return false;
        }
    }
}
