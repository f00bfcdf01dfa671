/*
 * Drives Mercury thermal instruments for scripts. BlocklyTest pairs a test from the test service
 * with an MTA procedure, so a script can fill in sample fields and add segments, then queue the
 * test through AddTestToQueue. InstrumentMercuryProxy reaches the instrument three ways: through
 * services resolved from the Unity container, through RequestCenter requests to the "CurrentTest"
 * facility for sample and step changes, and through NotificationCenter events to wait for a run to
 * start or a sequence to end. A procedure file is loaded into a new test before RunTest starts
 * execution.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.PyThunk.GUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Unity;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Utils;
using CommonServiceLocator;
using System.Collections.Generic;
using TANotificationCenter;
using RequestCenter;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
    /// <summary>
    /// Holds one test and its procedure, made together in the constructor; segments go into the
    /// procedure and are copied to the test when Test is read.
    /// </summary>
    public class BlocklyTest : IBlocklyTest
    {
        private ITest _test;
        public ITest Test
        {
            // Each read applies the current procedure to the test again, so segments added after
            // construction show up in the returned test.
            get
            {
                _test.FromInstrument(_procedure, null);
                return _test;
            }
        }

        private Thermal.Mercury.InstrumentSupport.IMercuryProcedure _procedure;
        public Thermal.Mercury.InstrumentSupport.IMercuryProcedure Procedure
        {
            get
            {
                return _procedure;
            }
        }

        /// <summary>
        /// The test starts in the Scheduling status and gets an MTA procedure from the instrument
        /// service; FromInstrument is called at once so the test has the procedure before any
        /// segment is added.
        /// </summary>
        public BlocklyTest(ITestService testService)
        {
            _test = testService.CreateTest(MercuryTestStatus.Scheduling);
            _procedure = testService.InstrumentService.GetProcedureOfType(MercuryProcedureType.MTA);
            _test.FromInstrument(_procedure, null);
        }

        public string SampleName
        {
            get
            {
                return _test.SampleName;
            }
            set
            {
                _test.SampleName = value;
            }
        }
        public string Operator
        {
            get
            {
                return _test.Operator;
            }
            set
            {
                _test.Operator = value;
            }
        }

        public string Comments
        {
            get
            {
                return _test.Comments;
            }
            set
            {
                _test.Comments = value;
            }
        }
        /// <summary>
        /// Pan numbers and sample size live in the procedure's setup section as floats, so each
        /// setter converts its value to float before storing it.
        /// </summary>
        public int SamplePanNumber
        {
            get
            {
                return (int)_procedure.SetupSection["SamplePanNumberToLoad"];
            }
            set
            {
                _procedure.SetupSection["SamplePanNumberToLoad"] = (float)value;
            }
        }
        /// <summary>
        /// SampleMass reads and writes the "SampleSize" setup entry.
        /// </summary>
        public float SampleMass
        {
            get
            {
                return (float)_procedure.SetupSection["SampleSize"];
            }
            set
            {
                _procedure.SetupSection["SampleSize"] = (float)value;
            }
        }
        public string Project
        {
            get
            {
                return _test.Project;
            }
            set
            {
                _test.Project = value;
            }
        }
        public string FileDirectory
        {
            get
            {
                return _test.FileDirectory;
            }
            set
            {
                _test.FileDirectory = value;
            }
        }
        public int ReferencePanNumber
        {
            get
            {
                return (int)_procedure.SetupSection["ReferencePanNumberToLoad"];
            }
            set
            {
                _procedure.SetupSection["ReferencePanNumberToLoad"] = (float)value;
            }
        }
        /// <summary>
        /// Adds the segment to the procedure only; the test sees it the next time Test is read.
        /// </summary>
        public void Add(IMercurySegment segment)
        {
            _procedure.Add(segment);
        }
    }

    /// <summary>
    /// The factory in InstrumentBaseProxy creates this proxy for the Mercury TGA and DSC types;
    /// DSCInstrumentProxy builds on it.
    /// </summary>
    public class InstrumentMercuryProxy : InstrumentThermalProxy, IInstrumentMercuryProxy
    {
        CalroVex.MercuryCommonTestService.ITestService _testService = null;
        CalroVex.MercuryCommonExecutionService.IExecutionService _executionService = null;
        IMercuryInstrument _mercuryInstrument = null;

        /// <summary>
        /// Resolves the three services from the Unity container reached through the service
        /// locator; RealTimeParameters gets a Mercury real-time parameter proxy for the same
        /// instrument.
        /// </summary>
        public InstrumentMercuryProxy(IInstrument instr) : base(instr)
        {
            IUnityContainer container = CommonServiceLocator.ServiceLocator.Current.GetInstance<IUnityContainer>();
            _testService = container.Resolve<CalroVex.MercuryCommonTestService.ITestService>();
            _executionService = container.Resolve<CalroVex.MercuryCommonExecutionService.IExecutionService>();
            _mercuryInstrument = container.Resolve<IMercuryInstrument>();
            RealTimeParameters = new RealTimeParamProxyMercury(instr);
        }

        public override bool WaitForIdle()
        {
            if (this.InstrRunState != RunState.RunStateIdle)
            {
                // Waits for the sequence-end notification with no time limit, so this blocks
                // until that notification is posted.
                NotificationCenter.Manager.waitFor("ES_SEQUENCEEND");
            }

            // After the wait, the run state is read again, so this returns true only if the
            // instrument is idle at that point.
            return (RunState.RunStateIdle == InstrRunState);
        }

        /// <summary>
        /// Sets the sample information of the current test.
        /// </summary>
        public override bool SetSampleInformation(string sampleName, string operatorName,
                                        string notes, string project)
        {
            // Sends the four values as string properties of the current test through
            // RequestCenter; the result tells whether the request was handled.
            var request = new RequestCenter.Request
            {
                Facility = "CurrentTest",
                Command = "SetProperties",
                Info = new Dictionary<string, string>()
                {
                    { "SAMPLE_NAME", sampleName },
                    { "TEST_OPERATOR", operatorName },
                    { "TEST_NOTES", notes },
                    { "TEST_PROJECT", project }
                }
            };
            return RequestCenter.RequestCenter.Manager.HandleRequest(request);
        }


        /// <summary>
        /// Interactively get sample information.
        /// Fires UI, gets update from user.
        /// </summary>
        public override bool QuerySampleInformation()
        {
            string sampleName = null;
            string operatorName = null;
            string notes = null;
            string project = null;

            bool bUpdate = false;

            Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                // Fills the four strings from the shared form helper on the UI side; if the user
                // does not confirm, nothing is sent.
                bUpdate = this.FormHelper.QuerySampleName(ref sampleName, ref operatorName,
                    ref notes, ref project);
            }));

            if (!bUpdate)
            {
                return false;
            }

            // Goes to the RequestCenter override above, not to the procedure helper used by the
            // base class.
            return SetSampleInformation(sampleName, operatorName, notes, project);
        }

        /// <summary>
        /// For Varible Measurement
        /// </summary>
        /// <param name="calibrationType"> Calibration Type </param>
        /// <returns> The Number of Days since last Calibration </returns>
        /// <param name="node"> IMercuryNode </param>
        public override long DaysSinceAppliedCalibration(CalibrationTypes calibrationType, IMercuryNode node = null)
        {
            // Int64.MaxValue stands for "no applied calibration": it is returned when none is
            // found or when its TimeApplied is DateTime.MinValue.
            long days = Int64.MaxValue;
            IMercuryCalibration foundCalibration = null;

            // Without a node, the calibration is looked up on the instrument's Cortex; otherwise
            // it is looked up on the given node.
            if (node == null)
            {
                foundCalibration = _mercuryInstrument.Cortex.GetCalibration(calibrationType);
            }
            else
            {
                foundCalibration = node.GetCalibration(calibrationType);
            }

            if ((foundCalibration != null) && (foundCalibration.TimeApplied != DateTime.MinValue))
            {
                // TimeSpan.Days counts whole days only, so a calibration applied 3 days and 20
                // hours ago gives 3. The age is measured against local time.
                days = (DateTime.Now - foundCalibration.TimeApplied).Days;
            }

            return days;
        }

        public override bool ModifyActiveProcedureStep( int stepIndex, string paramName, object paramValue )
        {
            // Uses InfoEx, not Info, so the index and value keep their object types; "index" is
            // the zero-based step, sent to the "SetSegmentProperties" command of the current test.
            var request = new RequestCenter.Request
            {
                Facility = "CurrentTest",
                Command = "SetSegmentProperties",
                InfoEx = new Dictionary<string, object>()
                {
                    { "index", (int)stepIndex },
                    { "name", paramName },
                    { "value", paramValue }
                }
            };
            return RequestCenter.RequestCenter.Manager.HandleRequest( request ); ;
        }
        /// <summary>
        /// enables generic isQueueEmpty behavior for common callers.
        /// </summary>
        public override string IsQueueEmptyAsYesNoString
        {
            get
            {
                // When online, the queue is empty if nothing is scheduled; when offline, it is
                // empty if nothing is designed. For example, an online instrument with a scheduled
                // test gives "no".
                bool empty = !( ( _instrument.IsOnline ) ? _testService.HasScheduled : _testService.HasDesigned );
                return ( empty ) ? "yes" : "no";
            }
        }

        //---------------------------------------------------------------------------------
        public IMercuryInstrument MercuryInstrumentInterface
        {
            get
            {
                return _mercuryInstrument;
            }
        }

        /// <summary>
        /// Each call makes a new BlocklyTest with its own MTA procedure, created by the shared test
        /// service.
        /// </summary>
        public override IBlocklyTest CreateTest()
        {
            var test = new BlocklyTest(_testService);
            return test;
        }

        public override bool RunTest()
        {
            // Passes this proxy to the start command, then waits up to 1.5 seconds for an
            // "ES_START" notification. The session is ended and the event disposed whether or not
            // the notification arrived.
            _executionService.Start.Execute(this);
            var manager = TANotificationCenter.NotificationCenter.Manager;
            using (var started = new System.Threading.ManualResetEvent(false))
            {
                int session = manager.startSession();
                manager.addObserver(session, "ES_START", n => started.Set());
                started.WaitOne(1500);
                manager.endSession(session);
            }
            // Returns true both when the start notification arrives and when the wait times out.
            return true;
        }

        public override bool LoadProcedureFile(string procFileName)
        {
            try
            {
                // Loads the procedure file and creates a test from it, then posts
                // "BlocklyProcedureLoaded" with no payload. Any exception from loading or posting
                // makes this return false.
                _testService.LoadProcedureAndCreateTest(procFileName);
                NotificationCenter.Manager.post("BlocklyProcedureLoaded", null);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public override bool RunProcedureFile(string procFileName)
        {
            try
            {
                // RunTest is attempted only after a successful load.
                if (!LoadProcedureFile(procFileName))
                {
                    return false;
                }
                return RunTest();
            }
            catch (Exception ex)
            {
                // Exceptions thrown by RunTest are caught here and turn into false.
                return false;
            }
        }

        public override IMercuryProcedure CreateMethod()
        {
            // Gives back a new MTA procedure; AddMethodToTest can apply it to a test.
            return _testService.InstrumentService.GetProcedureOfType(MercuryProcedureType.MTA);
        }
        /// <summary>
        /// Sets the status first, so the test service gets the test already in the requested queue,
        /// then makes it current. Each use of test.Test applies the procedure to the test again.
        /// </summary>
        public override void AddTestToQueue(IBlocklyTest test, MercuryTestStatus queue)
        {
            test.Test.Status = queue;
            _testService.Add(test.Test);
            _testService.Current = test.Test;
        }

        /// <summary>
        /// Unlike the overload above, this one does not make the test current.
        /// </summary>
        public override void AddTestToQueue(CalroVex.MercuryCommonTestService.ITest test, MercuryTestStatus queue)
        {
            test.Status = queue;
            _testService.Add(test);
        }

        public override void AddMethodToTest(CalroVex.MercuryCommonTestService.ITest test, IMercuryProcedure procedure)
        {
            // Copies the procedure's content into the test; the test service is not involved.
            test.FromInstrument(procedure, null);
        }

        /// <summary>
        /// Returns the test properties legacy versions  of Trios
        /// </summary>
       public Dictionary<String, String> GetTestProperties()
        {
            // Maps property names to their display labels; this is a fixed set of four that does
            // not depend on the instrument.
            return new Dictionary<String, String>()
            {
                { "SampleName",            "Sample Name" },
                { "Operator",              "Operator" },
                { "Comments",              "Comments" },
                { "ReferencePanNumber",    "Reference Pan Number" },
            };

        }

        /// <summary>
        /// Returns the test properties for Discovery TGAs
        /// </summary>
        public override Dictionary<String, String> GetExperimentProperties()
        {
            Dictionary<String, Dictionary<String, String>> temp = _testService.TestProperties;
            Dictionary<String, String> retVal = new Dictionary<String, String>();

            // Each property's display text is its "description" entry; an inner dictionary without
            // that key throws KeyNotFoundException.
            foreach (KeyValuePair<String, Dictionary<String, String>> kp in temp)
            {
                retVal.Add(kp.Key, kp.Value["description"]);
            }
            return retVal;
        }
    }
}
