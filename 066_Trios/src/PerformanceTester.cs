using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Trios.DocumentManagers;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using AddDefaultVariables = CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables;

namespace Trios
{
	/// <summary>
	/// A tool for testing the responsiveness of the Spreadsheet, Graph, and Analysis components to changing data.
	/// Meant for usage at Compile-time only
	/// </summary>
	public sealed class PerformanceTester
	{
		/// <summary>
		/// The instance
		/// </summary>
		private static readonly PerformanceTester instance = new PerformanceTester();

		/// <summary>
		/// The document that is emulating a running experiment.
		/// </summary>
		private ResultsDoc document;

		/// <summary>
		/// Whether or not an experiment is running
		/// </summary>
		public bool Running = false;

		/// <summary>
		/// One step should generate this many data points
		/// </summary>
		private static int inBlocksOf = 100;

		/// <summary>
		/// The rate, in points per second, at which points will be generated.
		/// </summary>
		private static int rate = 1000;

		/// <summary>
		/// How often a new ramp begins, in seconds
		/// </summary>
		private static int newStepEvery = 60;

		/// <summary>
		/// The experiment will end after this amount of time, in seconds
		/// </summary>
		private static int duration = 300;

		/// <summary>
		/// Whether or not the experiment should have a new step after the first one
		/// </summary>
		private static bool multiStep = true;

        /// <summary>
        /// Whether to batch by step
        /// </summary>
        private static bool useSingleSetValues = false;

        /// <summary>
        /// Whether to suppress graph during this test run
        /// </summary>
        public static bool SuppressGraph = false;

        /// <summary>
        /// Whether to suppress spreadsheet during this test run
        /// </summary>
        public static bool SuppressSpreadsheet = false;

        /// <summary>
		/// Prevents a default instance of the <see cref="PerformanceTester"/> class from being created.
		/// </summary>
		private PerformanceTester()
		{
			// Every finished run goes through EndRun. The run loop raises RunEnded from the worker
			// thread.
			RunEnded += new EventHandler(PerformanceTester_RunEnded);
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		/// <remarks>
		/// I'm not really using a singleton patter, this is just to be convenient.
		/// </remarks>
		public static PerformanceTester Instance
		{
			get
			{
				// There is one shared instance. The settings fields are static, so values accepted
				// in the dialog carry over to later runs.
				return instance;
			}
		}

		/// <summary>
		/// Delegate for an event for when a run is finished.
		/// </summary>
		private event EventHandler RunEnded;

		/// <summary>
		/// Delegate used to end the run on the UI thread.
		/// </summary>
		private delegate void RunEndedDelegate();

		/// <summary>
		/// Handles the RunEnded event of the PerformanceTester control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void PerformanceTester_RunEnded(object sender, EventArgs e)
		{
			// Run raises RunEnded on its worker thread, so ending the document is sent to the UI
			// thread.
			EuphylliaAppWrap.Instance.InvokeForUI(new RunEndedDelegate(EndRun));
		}

		/// <summary>
		/// Ends the current experiment.
		/// </summary>
		private void EndRun()
		{
			document.EndRun(true);
		}

		#region Run management
		/// <summary>
		/// Whether the PerformanceTester can begin a new experiment.
		/// </summary>
		public bool CanStart
		{
			get
			{
				// A new run needs an active results document, because Start clones it, and no run
				// already going.
				return EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc && !Running;
			}
		}

		/// <summary>
		/// Begins a new experiment!
		/// </summary>
		public void Start()
		{
			// The dialog is prefilled with the last accepted settings. On Cancel nothing changes
			// and no run starts.
			PerformanceTesterForm form = new PerformanceTesterForm();
			form.Rate = rate;
			form.Duration = duration;
			form.MultiStep = multiStep;
			form.NewStepEvery = newStepEvery;
			form.InBlocksOf = inBlocksOf;
            form.UseSingleSetValues = useSingleSetValues;
            form.SuppressGraph = SuppressGraph;
            form.SuppressSpreadsheet = SuppressSpreadsheet;
			if (form.ShowDialog() == DialogResult.OK)
			{
				rate = form.Rate;
				duration = form.Duration;
				multiStep = form.MultiStep;
				newStepEvery = form.NewStepEvery;
                useSingleSetValues = form.UseSingleSetValues;
                inBlocksOf = form.InBlocksOf;
                SuppressGraph = form.SuppressGraph;
                SuppressSpreadsheet = form.SuppressSpreadsheet;
				ResultsManager manager = EuphylliaAppWrap.Instance.ResultsManager;
				// The active document is only the template. The run writes into its clone, never
				// into the open document itself.
				document = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

                // Clone this document.
				document = manager.CloneAsNewExperiment(document);
				// Views are created and the run started before the clone is added to the app.
				// Running is set before the thread starts, so the loop's first check passes.
				document.CreateDefaultViews();
				document.StartRun();
				EuphylliaAppWrap.Instance.Add(document);
				Running = true;
				// The generator runs on its own thread so the UI stays responsive while data is
				// added.
				Thread thread = new Thread(new ThreadStart(Run));
				thread.Start();
			}
		}

		/// <summary>
		/// Ends the current experiment.
		/// </summary>
		public void Stop()
		{
			// This only clears the flag. The worker sees it after the current block and then ends
			// the run itself.
			Running = false;
		}

		/// <summary>
		/// Whether the PerformanceTester can end an experiment.
		/// </summary>
		public bool CanStop
		{
			get
			{
				return Running;
			}
		}

        /// <summary>
        /// The method that runs on a new thread.
        /// </summary>
        private void Run()
        {
            // Time
            var stopWatchOverall = new Stopwatch();
			stopWatchOverall.Start();

            // How long one block of data should take.
            var secondsPerBlock = inBlocksOf / (double)rate;

            // The time that a point will be added at, first entry will be [date]:[secondsPerBlock].
            var timeAtWhichToAddPoint = secondsPerBlock;

            // The exact number of seconds that have gone by. This will have more significant figures than timeAtWhichToAddPoint
            double secondsGoneBy = 0;

            // To restart experiments, we will wait until this amount of time has gone by.
            double newStepAfterNumberOfSeconds = 0;

            int newStepUpdate = 0; 

            bool firstStepRun;
            bool timeToEnd;
			do
			{
				// Without multistep this is set to infinity, so no new step is ever started.
				newStepAfterNumberOfSeconds = multiStep ? newStepAfterNumberOfSeconds + newStepEvery : Double.PositiveInfinity;

				// Time for a whole new startup
				Stopwatch stopWatchStartup = new Stopwatch();
				// Measures the time from the start of a step to the zone transaction opening, then
				// zone setup, then the transaction commit. The watch restarts at each point.
				stopWatchStartup.Start();

                // Stuff that we need now
                #region Diagnostic Stopwatch variables
                double secondsFromStartupToZoneCreationStart;
                double secondsFromZoneCreationStartToZoneCreationComplete;
                double secondsFromZoneCreationStopToZoneCreationComplete;
                #endregion Diagnostic Stopwatch variables
                ResultsMatrix matrix;
				IResultsZone zone;
                List<int> serializableColumns;
                int pointIndex = 0;
                int variableIndexTime = 0;
                int variableIndexTemperature = 0;
                double lastUpdateStopped = double.NaN;
                double lastUpdateStarted = double.NaN;
                bool supressUpdatesOfStepDiagnosticScalars;
                // Marks the first block of each step. The step's diagnostic scalars are written
                // only then, and there are no previous-block timings yet.
                bool justStarted = true;

                #region Startup
                // Startup up a transaction. This will create a new step.
                using (Transaction zoneCreation = Transaction.On(document))
				{
                    // Diagnostics around zone start up time
                    secondsFromStartupToZoneCreationStart = stopWatchStartup.Elapsed.TotalSeconds;
					stopWatchStartup.Restart();

					// Create a zone. A new matrix is also started.
					zone = document.Results.AddZone(ProcedureType.ExperimentLevel, AddDefaultVariables.NotYet, FromExperiment.Yes, false, false, false, false);

					// Make it a rampy one and name it.
					zone.RampType = 1;
					// The counter spans the whole run, so zones are named Step 0, Step 1, and so
					// on.
					zone.Name = string.Format("Step {0}", newStepUpdate++);


					// Initialize the matrix.
					matrix = zone.Matrix;
					matrix.AddDefaultVariables();
					// Add the Random Guid, which is your favorite number and mine
					matrix.AddVariable(new Guid(" C58E0693-8912-4b59-B877-1C6AA8C6A9D3"), ValueStorageType.Double);
					// Add some calculated variables that are based on the other variables.
					matrix.AddAvailableCalculatedVariables();
                    var guids = matrix.GetVariables();

                    // Stored columns are collected before the four speed-test variables are added
                    // below. The per-column loop therefore never fills those; they are set
                    // explicitly.
                    serializableColumns = new List<int>();
                    for (int i=0; i < guids.Count; ++i)
                    {
                        if (matrix.IsColumnStored(i))
                            serializableColumns.Add(i);
                    }

                    //	Add few performance tracking variables that are special purpose
                    matrix.AddVariable(VariableConstants.SpeedTestTimeToAddData);
                    matrix.AddVariable(VariableConstants.SpeedTestTimeToStartAddDataTransaction);
                    matrix.AddVariable(VariableConstants.SpeedTestTimeToFinishAddDataTransaction);
                    matrix.AddVariable(VariableConstants.SpeedTestIdleTime);

                    // These indices are compared against serializableColumns so the time and
                    // temperature columns get realistic values instead of index multiples.
                    variableIndexTime = matrix.GetVariableIndex(VariableConstants.TimeSeconds);
                    variableIndexTemperature = matrix.GetVariableIndex(VariableConstants.Temperature);

                    // Diagnostics around zone creation
                    secondsFromZoneCreationStartToZoneCreationComplete = stopWatchStartup.Elapsed.TotalSeconds;
					stopWatchStartup.Restart();
				}
				// Diagnostics around transaction operation completion
				secondsFromZoneCreationStopToZoneCreationComplete = stopWatchStartup.Elapsed.TotalSeconds;
                #endregion Startup

                // Now do a new step. Note that the first time we do this, it will zip past itself as quickly as possible.
                do
				{
                    // Note how much idle time remains before this block is due.
                    var timeRemainingInCurrentStep = timeAtWhichToAddPoint - stopWatchOverall.Elapsed.TotalSeconds;

                    // Always wait for the time of this step to go by first.
                    while (stopWatchOverall.Elapsed.TotalSeconds < timeAtWhichToAddPoint) ;

					// Time for this block
					Stopwatch stopWatchAddData = new Stopwatch();
					stopWatchAddData.Start();

                    // Add all data in a single batch
                    using (Transaction t = Transaction.On(matrix))
                    {
                        // Diagnostics to show point-in-time of transaction start, before any heavy work
                        var secondsFromStartAddDataToTransactionStart = stopWatchAddData.Elapsed.TotalSeconds;
                        stopWatchAddData.Restart();

                        if (justStarted)
                        {
                            // Need the scalar in the zone to pass this out to the sending layer.
                            zone.ScalarPool[ScalarIds.SpeedTestTimeToStartZoneCreationTransaction].SetValue(secondsFromStartupToZoneCreationStart * 1000.0);
                            zone.ScalarPool[ScalarIds.SpeedTestTimeToAddZoneAndVariables].SetValue(secondsFromZoneCreationStartToZoneCreationComplete * 1000.0);
                            zone.ScalarPool[ScalarIds.SpeedTestTimeToFinishZoneCreationTransaction].SetValue(secondsFromZoneCreationStopToZoneCreationComplete * 1000.0);
                        }

                        // When useSingleSetValues is set, this adds no points. Only the
                        // transaction timing is measured.
                        if (!useSingleSetValues)
                        {
                            // Loop for how many points we need to complete one block.
                            for (int i = 0; i < inBlocksOf; i++)
                            {
                                matrix.AddPoint();
                                double value = pointIndex;

                                // Set all values to the current index + current column index
                                for (int c = 0; c < serializableColumns.Count; ++c)
                                {
                                    // For example, point 7 gets 7, 14, 21 and so on across the
                                    // stored columns.
                                    var columnValue = value * (c + 1);

                                    if (serializableColumns[c] == variableIndexTime)
                                        columnValue = (timeAtWhichToAddPoint - secondsPerBlock + i / (double)inBlocksOf * secondsPerBlock);

                                    if (serializableColumns[c] == variableIndexTemperature)
                                        columnValue = 25.00;

                                    matrix.SetValue(serializableColumns[c], pointIndex, columnValue, FromExperiment.Yes);
                                }

                                matrix.SetValue(VariableConstants.SpeedTestTimeToStartAddDataTransaction, pointIndex, secondsFromStartAddDataToTransactionStart * 1000.0, FromExperiment.Yes);
                                matrix.SetValue(VariableConstants.SpeedTestIdleTime, pointIndex, timeRemainingInCurrentStep * 1000.0, FromExperiment.Yes);

                                // Well, lastUpdateStarted and Stopped are not known for the first update.
                                if (!justStarted)
                                {
                                    // The previous block's timings are only known now. They go to
                                    // the row one block back: the same position i in the previous
                                    // block.
                                    matrix.SetValue(VariableConstants.SpeedTestTimeToAddData, pointIndex - inBlocksOf, lastUpdateStarted * 1000.0, FromExperiment.Yes);
                                    matrix.SetValue(VariableConstants.SpeedTestTimeToFinishAddDataTransaction, pointIndex - inBlocksOf, lastUpdateStopped * 1000.0, FromExperiment.Yes);
                                }

                                // Oh, and your favorite number
                                matrix.SetValue(new Guid(" C58E0693-8912-4b59-B877-1C6AA8C6A9D3"), pointIndex, Int32.MaxValue, FromExperiment.Yes);

                                // Let's put some attachments on there.
                                ResultsMatrix attachmentMatrix = new ResultsMatrix();
                                Guid time = new Guid("D121CA17-7A1E-4468-842C-3BC43AE28918");
                                attachmentMatrix.AddVariable(time);
                                Guid step = new Guid("CC5069A1-88A4-45f9-9D45-05B1FEC43DF6");
                                attachmentMatrix.AddVariable(step);
                                attachmentMatrix.AddPoint(10);
                                // A new Random is created for each point.
                                Random rnd = new Random();
                                for (int m = 0; m < 10; m++)
                                {
                                    attachmentMatrix.SetValue(0, m, m);
                                    attachmentMatrix.SetValue(1, m, rnd.Next(1, 10));
                                }
                                matrix.AddPointAttachment(pointIndex, new Attachment(AttachmentType.Curve, (IWritable)attachmentMatrix, AttachmentVisualNotification.NotifyError, new Guid("{8316C16B-314D-496c-B911-4679E3D0CCFC}")));

                                zone.BackupPoint(pointIndex);
                                pointIndex++;
                            }
                        }

                        // Diagnostics around end of transaction
                        lastUpdateStarted = stopWatchAddData.Elapsed.TotalSeconds;
                        stopWatchAddData.Restart();
                    }

                    // Diagnostics around add data transaction
                    lastUpdateStopped = stopWatchAddData.Elapsed.TotalSeconds;

					justStarted = false;

                    // Set up for next update
                    timeAtWhichToAddPoint += secondsPerBlock;

                    // Time for a new startup?
                    secondsGoneBy = stopWatchOverall.Elapsed.TotalSeconds;
                    // Passing the step threshold ends this inner loop. The outer loop then opens a
                    // new zone.
                    supressUpdatesOfStepDiagnosticScalars = secondsGoneBy > newStepAfterNumberOfSeconds;

                    // Cycle thru this step until we are done
                    firstStepRun = Running && !supressUpdatesOfStepDiagnosticScalars && secondsGoneBy <= duration;
				}
				while (firstStepRun);

				// Check for end of experiment. Are we still legal and have we run long enough?
				timeToEnd = Running && secondsGoneBy <= duration;
			}
            while (timeToEnd);

            // Clearing the flag before raising RunEnded lets CanStart report true again once the
            // document is ended.
            Running = false;
			RunEnded(null, null);
		}
        #endregion
    }
}
