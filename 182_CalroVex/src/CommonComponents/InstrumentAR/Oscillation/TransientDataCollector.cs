using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
    {
    /// <summary>
    /// TransientDataCollector
    /// </summary>
    internal class TransientDataCollector : IDisposable
        {
        #region Constants

        /// <summary>
        /// The motor loop rate.
        /// </summary>
        private const int MotorLoopRate = 15625;

        /// <summary>
        /// The time header
        /// </summary>
        private const string TimeHeader = "Time";

        /// <summary>
        /// The encoder header
        /// </summary>
        private const string EncoderHeader = "Encoder";

        /// <summary>
        /// The torque header
        /// </summary>
        private const string TorqueHeader = "Torque";

        /// <summary>
        /// The gap header
        /// </summary>
        private const string GapHeader = "Gap";

        /// <summary>
        /// The normal force header
        /// </summary>
        private const string NormalForceHeader = "Normal force";

        /// <summary>
        /// The osp force header
        /// </summary>
        private const string OspForceHeader = "OSP force";

        /// <summary>
        /// The osp position header
        /// </summary>
        private const string OspPositionHeader = "OSP pos";

        /// <summary>
        /// The osp velocity header
        /// </summary>
        private const string OspVelocityHeader = "Osp vel";

        /// <summary>
        /// The marker header.
        /// </summary>
        private const string MarkerHeader = "Marker";

        /// <summary>
        /// The HW_OSC FREQ2 INT
        /// </summary>
        private const double HW_OSCFREQ2INT = 1.801439851e+10;

        /// <summary>
        /// The main window class name
        /// </summary>
        private const string MainWindowClassName = "ARTransientDataCollector";

        /// <summary>
        /// The Windows User message.
        /// </summary>
        private const int WM_USER = 0x0400;

        /// <summary>
        /// The base collection rate
        /// </summary>
        public const double BaseCollectionRate = 976.5625;

        #endregion // Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientDataCollector"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="resultsFilename">The results filename.</param>
        /// <param name="stepNumber">The step number.</param>
        /// <param name="isGapValid">if set to <c>true</c> [is gap valid].</param>
        /// <param name="doShiftOspForcePreload">if set to <c>true</c> [do shift osp preload].</param>
        public TransientDataCollector(ArInstrument instrument, string resultsFilename, int stepNumber, bool isGapValid, bool doShiftOspForcePreload = false)
            {
            // The instrument and a non-empty results path are required, because file names and the
            // collector's connection come from them.
            CheckParameter.ForNull(instrument, null);
            CheckParameter.ForNullOrEmpty(resultsFilename, null);

            Instrument = instrument;
            ResultsFilename = resultsFilename;
            StepNumber = stepNumber;
            IsGapValid = isGapValid;
            DoShiftOspForcePreload = doShiftOspForcePreload;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientDataCollector"/> class.
        /// </summary>
        protected TransientDataCollector()
            {
            }

        #endregion // Constructors

        #region Enums

        /// <summary>
        /// The send message timeout flags
        /// </summary>
        [Flags]
        public enum SendMessageTimeoutFlags : uint
            {
            /// <summary>
            /// The SMT o_ normal
            /// </summary>
            SMTO_NORMAL = 0b0000,

            /// <summary>
            /// The SMT o_ block
            /// </summary>
            SMTO_BLOCK = 0b0001,

            /// <summary>
            /// The SMT o_ abortifhung
            /// </summary>
            SMTO_ABORTIFHUNG = 0b0010,

            /// <summary>
            /// The SMT o_ notimeoutifnothung
            /// </summary>
            SMTO_NOTIMEOUTIFNOTHUNG = 0b1000,
            }

        #endregion // Enums

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is gap valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is gap valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsGapValid { get; private set; }

        /// <summary>
        /// Gets or sets the gap.
        /// </summary>
        /// <value>
        /// The gap.
        /// </value>
        public double Gap { get; set; }

        /// <summary>
        /// Gets a value indicating whether [running].
        /// </summary>
        /// <value>
        /// <c>true</c> if [running]; otherwise, <c>false</c>.
        /// </value>
        public bool Running { get; private set; }

        /// <summary>
        /// Gets or sets the name of the point.
        /// </summary>
        /// <value>
        /// The name of the point.
        /// </value>
        public string PointName { get; set; }

        /// <summary>
        /// Gets or sets the results filename.
        /// </summary>
        /// <value>
        /// The results filename.
        /// </value>
        protected string ResultsFilename { get; set; }

        /// <summary>
        /// Gets the data filename.
        /// </summary>
        /// <value>
        /// The data filename.
        /// </value>
        protected string DataFilename { get; private set; }

        /// <summary>
        /// Gets or sets the error filename.
        /// </summary>
        /// <value>
        /// The error filename.
        /// </value>
        protected string ErrorFilename { get; set; }

        /// <summary>
        /// Gets or sets the instrument.
        /// </summary>
        /// <value>
        /// The instrument.
        /// </value>
        private ArInstrument Instrument { get; set; }

        /// <summary>
        /// Gets or sets the data collector process.
        /// </summary>
        /// <value>
        /// The data collector process.
        /// </value>
        private Process DataCollectorProcess { get; set; }

        /// <summary>
        /// Gets or sets the data collector window.
        /// </summary>
        /// <value>
        /// The data collector window.
        /// </value>
        private IntPtr DataCollectorWindow { get; set; }

        /// <summary>
        /// Gets or sets the text of the error.
        /// </summary>
        /// <value>
        /// The text of the error.
        /// </value>
        private string ErrorText { get; set; }

        /// <summary>
        /// Gets or sets the number of the point.
        /// </summary>
        /// <value>
        /// The number of the point.
        /// </value>
        private int PointNumber { get; set; }

        /// <summary>
        /// Gets or sets the number of the point transient data for step.
        /// </summary>
        /// <value>
        /// The number of the point transient data for step.
        /// </value>
        private int PointNumberTransientDataForStep { get; set; }

        /// <summary>
        /// Gets or sets the mode of the collection.
        /// </summary>
        /// <value>
        /// The collection mode.
        /// </value>
        public TransientCollectionMode CollectionMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is discrete sampling.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is discrete sampling; otherwise, <c>false</c>.
        /// </value>
        public bool IsDiscreteSampling { get; set; }

        /// <summary>
        /// Gets the end of point time delay seconds.
        /// </summary>
        /// <value>
        /// The end of point time delay seconds.
        /// </value>
        private double EndOfPointTimeDelaySeconds
            {
            // With discrete sampling, one second at the end of each point is excluded from storage
            // and added back to the time offsets.
            get { return IsDiscreteSampling ? 1.0 : 0.0; }
            }

        /// <summary>
        /// Gets or sets the collection rate.
        /// </summary>
        /// <value>
        /// The collection rate.
        /// </value>
        public int CollectionRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [store values at end].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [store values at end]; otherwise, <c>false</c>.
        /// </value>
        public bool StoreValuesAtEnd { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [ignore markers].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore markers]; otherwise, <c>false</c>.
        /// </value>
        public bool IgnoreMarkers { get; set; }

        /// <summary>
        /// Gets or sets the step number.
        /// </summary>
        /// <value>
        /// The step number.
        /// </value>
        private int StepNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [background suspended].
        /// </summary>
        /// <value>
        /// <c>true</c> if [background suspended]; otherwise, <c>false</c>.
        /// </value>
        private bool BackgroundSuspended { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [do shift osp force preload].
        /// </summary>
        /// <value>
        /// <c>true</c> if [do shift osp force preload]; otherwise, <c>false</c>.
        /// </value>
        private bool DoShiftOspForcePreload { get; set; }

        /// <summary>
        /// Gets or sets the diagnostic data.
        /// </summary>
        /// <value>
        /// The diagnostic data.
        /// </value>
        public ResultsMatrix DiagnosticData { get; set; }

        #endregion // Properties

        #region Methods

        #region Public Functions

        #region Start

        /// <summary>
        /// Starts the specified wait for window.
        /// </summary>
        /// <param name="waitForWindow">if set to <c>true</c> [wait for window].</param>
        /// <param name="initialWaitTime">The initial wait time.</param>
        /// <param name="pointNumber">The point number.</param>
        /// <returns></returns>
        public ActualCommsError Start(bool waitForWindow = true, int initialWaitTime = 10, int pointNumber = -1)
            {
            ActualCommsError status = ActualCommsError.NoError;

            PointNumber = pointNumber;
            PointNumberTransientDataForStep = 0;

            // Marking the background as suspended makes Stop call ResumeBackground exactly once,
            // even if this start fails.
            BackgroundSuspended = true;
            // New file names are made on every start, so files from earlier points are never
            // reused.
            MakeFileNames();

            if (!Running)
                {
                // The collector executable must be in the application's exe folder. If it is
                // missing, the start fails without raising an exception.
                string filename = Path.Combine(MainApp.App.Prefs.ExePath, "ARTransient.EXE");
                if (File.Exists(filename))
                    {
                    // If the external application gets busy during startup it might not shut down immediately.
                    // Try and restart a few times in that case.
                    int attemptIndex = 0;
                    // Attempts repeat only when the window was not found and the error file was
                    // empty, up to 4 in all. An error text or a start failure ends the loop at
                    // once.
                    bool failedFindWindow = true;
                    do
                        {
                        attemptIndex++;
                        status = StartProcess(filename, waitForWindow, initialWaitTime, out failedFindWindow);
                        }
                    // Don't bother retrying if we're not going to wait for the window's existence...
                    while (failedFindWindow && attemptIndex < 4);
                    }
                else
                    {
                    Trace.WriteLine("Transient data collection - exe file not found " + filename);
                    status = MakeFailReason(String.Format(Resources.TransientApplicationNotFound, filename));
                    }
                }

            return status;
            }

        /// <summary>
        /// Starts the process.
        /// </summary>
        /// <param name="applicationFileName">Name of the application file.</param>
        /// <param name="waitForWindow">if set to <c>true</c> [wait for window].</param>
        /// <param name="initialWaitTime">The initial wait time.</param>
        /// <param name="failedFindWindow">if set to <c>true</c> [failed find window].</param>
        private ActualCommsError StartProcess(string applicationFileName, bool waitForWindow, int initialWaitTime, out bool failedFindWindow)
            {
            ActualCommsError status = ActualCommsError.NoError;
            failedFindWindow = false;

            if (!Running)
                {
                // Very helpful in eliminating intermittent crashes and out of memory exceptions on program start.
                GC.Collect();

                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo(applicationFileName);
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                // The collector receives the instrument connection, the data and error file paths,
                // the mode as an integer and the rate exponent on its command line.
                startInfo.Arguments = String.Format(
                    "/IP {0} /File \"{1}\" /Error \"{2}\" /Mode {3} /Rate {4}",
                    Instrument.ConnectionPoint,
                    DataFilename,
                    ErrorFilename,
                    (int)CollectionMode,
                    CollectionRate);

                process.StartInfo = startInfo;
                process.EnableRaisingEvents = true;
                process.Exited += DataCollectorProcessExited;

                try
                    {
                    if (process.Start())
                        {
                        DataCollectorProcess = process;

                        if (DataCollectorProcess != null)
                            {
                            // This waits until the collector's message loop is idle, before the
                            // fixed startup wait.
                            DataCollectorProcess.WaitForInputIdle();

                            // This gives ARTransient time to make sure the COM port number is readable
                            // on Windows 10 (1709).  3 seconds seems to be the minimum
                            // which works consistently.
                            if (initialWaitTime > 0)
                                {
                                Thread.Sleep(initialWaitTime * 1000);
                                }

                            // Running is set before the window search, because
                            // FindDataCollectorWindow and Stop both do nothing unless it is true.
                            Running = true;

                            if (waitForWindow)
                                {
                                status = FindDataCollectorWindow(out failedFindWindow);
                                // If the window is not found, the process is stopped right away.
                                // With no window handle, Stop closes the process handle instead of
                                // sending the stop message.
                                if (!status.IsNoError)
                                    Stop();
                                }
                            }
                        }
                    else
                        {
                        Trace.WriteLine("Null data collector process");
                        status = MakeFailReason(Resources.TransientFailedProcess);
                        }
                    }
                catch (FileNotFoundException error)
                    {
                    Trace.WriteLine("File not found " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                catch (Win32Exception error)
                    {
                    Trace.WriteLine("Win32 exception " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                catch (Exception error)
                    {
                    Trace.WriteLine("Exception " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                }

            return status;
            }

        /// <summary>
        /// Finds the data collector window.
        /// </summary>
        /// <param name="failedFindWindow">if set to <c>true</c> [failed find window].</param>
        /// <param name="maxPassCount">The maximum pass count.</param>
        /// <returns></returns>
        public ActualCommsError FindDataCollectorWindow(out bool failedFindWindow, int maxPassCount = 100)
            {
            ActualCommsError status = ActualCommsError.NoError;
            failedFindWindow = false;

            if (Running && DataCollectorWindow == IntPtr.Zero)
                {
                try
                    {
                    int passCount = 0;
                    // The window is polled every 20 ms for up to maxPassCount passes, which is
                    // about 2 seconds with the default of 100.
                    while (FindWindow(MainWindowClassName, null) == IntPtr.Zero && passCount++ < maxPassCount)
                        {
                        Thread.Sleep(20);
                        }

                    DataCollectorWindow = FindWindow(MainWindowClassName, null);
                    if (DataCollectorWindow == IntPtr.Zero)
                        {
                        // An error reported by the collector takes priority over the generic
                        // not-found message, and it does not trigger a restart.
                        status = CheckError();
                        if (status.IsNoError)
                            {
                            failedFindWindow = true;
                            status = MakeFailReason(Resources.TransientFailedFindWindow);
                            }
                        }
                    }
                catch (FileNotFoundException error)
                    {
                    Trace.WriteLine("File not found " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                catch (Win32Exception error)
                    {
                    Trace.WriteLine("Win32 exception " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                catch (Exception error)
                    {
                    Trace.WriteLine("Exception " + error.Message);
                    status = MakeFailReason(error.Message);
                    }
                }

            return status;
            }

        /// <summary>
        /// Makes the fail reason.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private ActualCommsError MakeFailReason(string text)
            {
            return new ActualCommsError(
                    ArCommsErrorCode.TransientCollectorStartFailed,
                    String.Format(Resources.TransientDataCollectionFailed, text), String.Empty);
            }

        #endregion // Start

        #region File Names

        /// <summary>
        /// Makes the file names.
        /// </summary>
        public void MakeFileNames()
            {
            string filePath = Path.GetDirectoryName(this.ResultsFilename);
            // ResultsFilename must include a directory, because the collector's files are written
            // next to it.
            CheckParameter.ForNull(filePath, "directory");

            if (filePath != null)
                {
                // Make the file names with a guid to eliminate any chance of being interrupted by a virus scanner
                // right after creation, but before access.
                string tempName = "Transient" + "-" + Guid.NewGuid().ToString();

                string filename = tempName;
                filename += "-step";
                filename += (StepNumber).ToString(CultureInfo.InvariantCulture);

                if (PointNumber >= 0)
                    {
                    filename += "-point";
                    filename += (PointNumber).ToString(CultureInfo.InvariantCulture);
                    }

                filename += "-Transient";

                filename = Path.ChangeExtension(filename, ".trans");
                DataFilename = Path.Combine(filePath, filename);
                // Any file left over under the same name is removed first, so the collector always
                // starts with a fresh file.
                File.Delete(DataFilename);

                filename = tempName + "-Error";
                filename = Path.ChangeExtension(filename, ".txt");
                ErrorFilename = Path.Combine(filePath, filename);
                File.Delete(ErrorFilename);
                }
            }

        #endregion // File Names

        #region Data Collector

        /// <summary>
        /// Datas the collector process exited.
        /// </summary>
        /// <param name="sender">The <see cref="object"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DataCollectorProcessExited(object sender, EventArgs e)
            {
            // When the collector exits, its error text is captured and the error file is removed.
            // A CheckError made after this finds no file and reports no error.
            Trace.WriteLine("DataCollectorProcessExited");
            CheckErrorFile();
            File.Delete(ErrorFilename);
            }

        #endregion // Data Collector

        #region Check Error

        /// <summary>
        /// Checks the error file.
        /// </summary>
        private void CheckErrorFile()
            {
            // ErrorText is cleared on every check, so it reflects only the current error file.
            ErrorText = string.Empty;
            if (File.Exists(ErrorFilename))
                {
                try
                    {
                    const int bufferSize = 1024;
                    // The file is shared for read and write, so the collector can keep writing it
                    // while it is read here.
                    using (var fileStream = File.Open(ErrorFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                        using (StreamReader reader = new StreamReader(fileStream, System.Text.Encoding.UTF8, true, bufferSize))
                            {
                            // Only the first line, trimmed, counts as the error. An empty first
                            // line means no error.
                            if (!reader.EndOfStream)
                                {
                                string line = reader.ReadLine();
                                if (line != null)
                                    {
                                    line = line.Trim();
                                    if (line.Length > 0)
                                        {
                                        ErrorText = line;
                                        Trace.WriteLine("Error in transient data collector " + ErrorText);
                                        }
                                    }
                                }
                            }
                        }
                    }
                catch (IOException error)
                    {
                    ErrorText = String.Format(Resources.TransientErrorFileFailed, ErrorFilename, error.Message);
                    }
                }
            }

        /// <summary>
        /// Checks the error.
        /// </summary>
        /// <returns></returns>
        public ActualCommsError CheckError()
            {
            ActualCommsError status = ActualCommsError.NoError;

            if (Running)
                {
                CheckErrorFile();

                if (!string.IsNullOrEmpty(ErrorText))
                    {
                    status = new ActualCommsError(
                        (ushort)ArCommsErrorCode.TransientDataCollectionFailed,
                        String.Format(Resources.TransientDataCollectionFailed, ErrorText));
                    }
                }

            return status;
            }

        #endregion // Check Error

        #region File Conversion

        /// <summary>
        /// Completes the specified data step.
        /// </summary>
        /// <param name="step">The data step.</param>
        /// <returns></returns>
        public ActualCommsError Complete(ITransientCollectionStep step)
            {
            ActualCommsError status = ActualCommsError.NoError;

            if (Running)
                {
                // Stopping first makes the collector finish and close the data file before it is
                // read. The error text captured when the process exits is checked next.
                Stop();

                if (!string.IsNullOrEmpty(ErrorText))
                    {
                    status = new ActualCommsError(
                        (ushort)ArCommsErrorCode.TransientDataCollectionFailed,
                        String.Format(Resources.TransientDataCollectionFailed, ErrorText));
                    }
                else
                    {
                    ITransientCollectionOscillationStep oscillationStep = step as ITransientCollectionOscillationStep;
                    // Oscillation steps that save all data are merged into one zone. Every other
                    // step gets one zone per end-of-point marker.
                    if (oscillationStep != null && oscillationStep.SaveAllData)
                        {
                        status = CreateAllDataStep(oscillationStep);
                        }
                    else
                        {
                        status = CreateDataSteps(step);
                        }
                    }
                }

            return status;
            }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
            {
            if (Running)
                {
                if (DataCollectorProcess != null)
                    {
                    // With a window, a WM_USER + 1 message asks the collector to finish, and it
                    // gets up to 6 seconds to exit. If it does not exit in time, the process
                    // reference and its exit handler are kept.
                    if (DataCollectorWindow != IntPtr.Zero)
                        {
                        // ReSharper disable InconsistentNaming
                        IntPtr wParam = IntPtr.Zero;
                        IntPtr lParam = IntPtr.Zero;
                        IntPtr lpdwResult;
                        // ReSharper restore InconsistentNaming

                        SendMessageTimeout(
                            DataCollectorWindow,
                            WM_USER + 1,
                            wParam,
                            lParam,
                            SendMessageTimeoutFlags.SMTO_NORMAL,
                            1000,
                            out lpdwResult);

                        DataCollectorProcess.WaitForExit(6000);
                        if (DataCollectorProcess.HasExited)
                            {
                            DataCollectorProcess.Exited -= DataCollectorProcessExited;
                            DataCollectorProcess.Dispose();
                            DataCollectorProcess = null;
                            }
                        }
                    else
                        {
                        // Without a window there is no way to ask the collector to finish, so only
                        // this process handle is released.
                        DataCollectorProcess.Close();
                        DataCollectorProcess.Exited -= DataCollectorProcessExited;
                        DataCollectorProcess = null;
                        }
                    }

                Running = false;
                }
            else
                {
                if (DataCollectorProcess != null)
                    {
                    DataCollectorProcess.Exited -= DataCollectorProcessExited;
                    DataCollectorProcess = null;
                    }
                }

            // The instrument's background work resumes only once for each Start, whatever path
            // Stop took.
            if (BackgroundSuspended)
                {
                BackgroundSuspended = false;
                Instrument.ResumeBackground();
                }
            }

        /// <summary>
        /// Creates the data steps.
        /// </summary>
        /// <param name="step">The data step.</param>
        /// <returns></returns>
        private ActualCommsError CreateDataSteps(ITransientCollectionStep step)
            {
            ActualCommsError status = ActualCommsError.NoError;

            if (File.Exists(DataFilename))
                {
                try
                    {
                    string failReason = string.Empty;
                    using (var stream = File.Open(DataFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                        using (BinaryReader binaryReader = new BinaryReader(stream))
                            {
                            bool success = false;
                            bool deleteFile = true;

                            if (binaryReader.BaseStream.Length == 0)
                                {
                                failReason = Resources.TransientDataFileEmpty;
                                }
                            else
                                {
                                // These are what we received from the ARTransient file.
                                List<Guid> variableIds = new List<Guid>();
                                List<int> sizes = new List<int>();
                                List<int> variablePositions = new List<int>();
                                List<double> factors = new List<double>();

                                // Indices after ignoring variables which we don't store.
                                int rawStepCount = 0;
                                int transientStepCount = 0;
                                int unignoredPointNumber = 0;
                                string headerRow = String.Empty;

                                // Read the initial sizing info.
                                status = ReadHeader(binaryReader, factors, variablePositions, out headerRow);

                                var variableIndices = new Dictionary<string, int>();
                                success = ReadColumnHeaders(
                                    headerRow,
                                    variableIds,
                                    sizes,
                                    step.OspPositionVariableId,
                                    step.OspForceVariableId,
                                    out variableIndices);

                                // Find the column indices.
                                Func<string, int> getColumnIndex = column => variableIndices.TryGetValue(column, out var index) ? index : -1;
                                var markerIndex = getColumnIndex(MarkerHeader);
                                var timeIndex = getColumnIndex(TimeHeader);
                                var gapIndex = getColumnIndex(GapHeader);
                                var ospPosIndex = getColumnIndex(OspPositionHeader);
                                var ospForceIndex = getColumnIndex(OspForceHeader);

                                if (!success)
                                    {
                                    failReason = Resources.TransientFailedReadHeader;
                                    }
                                else
                                    {
                                    for (int index = 0; index < variablePositions.Count; index++)
                                        {
                                        rawStepCount = rawStepCount + Math.Abs(variablePositions[index]);
                                        }
                                    }

                                long dataStartPosition = binaryReader.BaseStream.Position;
                                if (success)
                                    {
                                    // These are what we'll eventually store in the zone.
                                    List<List<double>> values = new List<List<double>>();

                                    for (int index = 0; index < variableIds.Count; index++)
                                        {
                                        values.Add(new List<double>());
                                        }

                                    double startTimeThisSineStrain = 0.0;
                                    double startTimeFirstSineStrain = 0.0;

                                    bool isFirstDataPoint = true;
                                    bool ignorePoint = step.IgnoreDataPoint(unignoredPointNumber) && !IgnoreMarkers;
                                    int ignoredValueStepCount = 0;
                                    int markerStepCount = 0;
                                    int totalValueStepCount = 0;
                                    int storedPointCount = 0;

                                    while (success)
                                        {
                                        byte[] buffer = binaryReader.ReadBytes(rawStepCount);

                                        // We've reached the end of the file.
                                        if (buffer.Length < rawStepCount)
                                            {
                                            break;
                                            }

                                        // Read all variables from a single step / sample.
                                        List<double> dataList = ExtractValues(buffer, variablePositions, factors);

                                        // Truncation decides whether this is an end-of-point row,
                                        // and the ceiling decides validity. For example, 0.9999
                                        // truncates to 0 and ceils to 1, so the row counts as
                                        // ordinary data. A value of 1.5 truncates to 1 but ceils
                                        // to 2, so it counts as an end of point with all values
                                        // replaced by NaN.
                                        bool isEndOfPointMarker = (int)(dataList[markerIndex]) == 1;

                                        // Must not use dataList[markerIndex] == 1, as doubles may get unequal by a binary digit and
                                        // the sizes are slightly different.
                                        int markerValue = (int)Math.Ceiling(dataList[markerIndex]);
                                        if (markerValue != 0 && markerValue != 1)
                                            {
                                            // A bad marker, like 255, can result when the USB is busy causing data loss.  Since
                                            // the marker is out of whack, we can't trust any of the information from the data
                                            // collector, so the data file is kept.
                                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)ArCommsErrorCode.TransientDataMarkerInvalid, string.Format(Resources.TransientDataInvalidMarker, dataList[markerIndex]), null);
                                            // After a bad marker the row is still processed, but
                                            // with NaN values. The file is kept on disk for
                                            // inspection instead of being deleted.
                                            for (int index = 0; index < dataList.Count; index++)
                                                dataList[index] = double.NaN;
                                            deleteFile = false;
                                            }

                                        if (isEndOfPointMarker)
                                            markerStepCount++;

                                        // With IgnoreMarkers set, marker rows only add to the
                                        // count and fall into the data branch, so everything is
                                        // gathered for the end-of-data store.
                                        if (isEndOfPointMarker && !IgnoreMarkers)
                                            {
                                            // Create a zone at the end of a data point.
                                            if (!ignorePoint)
                                                {
                                                // Create the new zone.
                                                failReason = CreateDataStep(
                                                    step,
                                                    variableIds,
                                                    values,
                                                    startTimeThisSineStrain,
                                                    startTimeFirstSineStrain,
                                                    timeIndex,
                                                    gapIndex,
                                                    ospPosIndex,
                                                    ospForceIndex,
                                                    transientStepCount++);
                                                success = string.IsNullOrEmpty(failReason);

                                                for (int index = 0; index < variableIds.Count; index++)
                                                    {
                                                    values[index].Clear();
                                                    }
                                                storedPointCount++;

                                                // Leaving the loop here skips the rest of the file,
                                                // so later markers are not counted and the no-marker
                                                // warning cannot fire.
                                                if (step.OnlyStoreFirstDataPoint)
                                                    break;
                                                }

                                            // Each marker moves to the next point number, whether
                                            // or not the point that just closed was stored.
                                            ignorePoint = step.IgnoreDataPoint(++unignoredPointNumber);
                                            }
                                        else
                                            {
                                            // No marker, so we're storing data.
                                            if (!ignorePoint)
                                                {
                                                // Store the values until we reach the marker for the end of a point.
                                                for (int index = 0; index < dataList.Count; index++)
                                                    {
                                                    // The marker column is skipped, and every other
                                                    // value goes to the list picked by its position
                                                    // entry, which drops the marker's gap.
                                                    if (index == markerIndex)
                                                        continue;

                                                    var offsetIndex = sizes[index];
                                                    var value = dataList[index];
                                                    values[offsetIndex].Add(value);
                                                    }

                                                totalValueStepCount++;

                                                // Turn time into offset time.  We're shifting by the sweep start time to make the
                                                // multisweep header sequences (like Y and X in the screen capture) meaningful.
                                                // We can't do this in the data collector because we don't have a test until now.
                                                if (values[timeIndex].Count == 1)
                                                    {
                                                    startTimeThisSineStrain = values[timeIndex][0];

                                                    // The logic below isn't perfect, but it should work out when we look at the first
                                                    // step of multiple sweeps.
                                                    //   Sweep 1 - will not have a section.  StartTimeThisSineStrain = StartTimeFirstSineStrain.
                                                    //   Sweep 2 - will have a section.  StartTimeFirstSineStrain = StartTimeThisSineStrain.
                                                    //             In this case the run time at start will not get a shift.
                                                    //             StartFirstSineStrain - .RunTimeAtStart == StartFirstSineStrain - StartFirstSineStrain == 0
                                                    //   Sweep 3 - will have a section.  StartTimeFirstSineStrain = StartTimeThisSineStrain
                                                    //             In this case the run time at start will be shifted by the sine strain sections time.
                                                    if (isFirstDataPoint)
                                                        {
                                                        startTimeFirstSineStrain = startTimeThisSineStrain;
                                                        isFirstDataPoint = false;
                                                        }
                                                    }
                                                }
                                            else
                                                {
                                                ignoredValueStepCount++;
                                                }
                                            }
                                        }

                                    // Rows after the last marker are stored only when
                                    // StoreValuesAtEnd is set. With OnlyStoreFirstDataPoint they
                                    // are stored only if no marker point was stored before.
                                    if (success && StoreValuesAtEnd && values.Count > 0 && values[0].Count > 0)
                                        {
                                        if (storedPointCount == 0 || !step.OnlyStoreFirstDataPoint)
                                            {
                                            // Store the rest.
                                            failReason = CreateDataStep(
                                                step,
                                                variableIds,
                                                values,
                                                startTimeThisSineStrain,
                                                startTimeFirstSineStrain,
                                                timeIndex,
                                                gapIndex,
                                                ospPosIndex,
                                                ospForceIndex,
                                                transientStepCount);
                                            success = string.IsNullOrEmpty(failReason);
                                            }
                                        }

                                    string message =
                                        $"Transient data collection ignored={ignoredValueStepCount}, markers={markerStepCount}, total values={totalValueStepCount}";
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, (ushort)ArCommsErrorCode.TransientDataCollectionInformation, message, null);
                                    // A file with no end-of-point markers is kept and reported
                                    // only when a point name is set. Otherwise only the debug
                                    // counts are logged.
                                    if (markerStepCount == 0 && !String.IsNullOrEmpty(PointName))
                                        {
                                        message = String.Format(Resources.TransientDataFailedNoMarker, PointName, markerStepCount, ignoredValueStepCount);
                                        MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, (ushort)ArCommsErrorCode.TransientDataNoMarker, message, null);
                                        deleteFile = false;
                                        }
                                    }
                                }

                            binaryReader.Close();  // Explicitly close the binary reader.

                            // A failed conversion always keeps the data file. A successful one
                            // deletes it unless a bad marker or a missing marker cleared
                            // deleteFile.
                            if (!success)
                                {
                                status = new ActualCommsError(
                                    (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                    String.Format(Resources.TransientFileFailed, DataFilename, failReason));
                                }
                            else if (deleteFile)
                                File.Delete(DataFilename);
                            }
                        }
                    }
                catch (IOException error)
                    {
                    status = new ActualCommsError(
                        (ushort)ArCommsErrorCode.TransientDataFileFailed,
                        String.Format(Resources.TransientFileFailed, DataFilename, error.Message));
                    }
                }

            return status;
            }

        /// <summary>
        /// Creates the all data step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns></returns>
        public ActualCommsError CreateAllDataStep(ITransientCollectionOscillationStep step)
            {
            // A NaN first step time means there is nothing to anchor the data to, so nothing is
            // stored and no error is returned.
            double firstTime = step.GetFirstOscillationPointStepTime();
            if (double.IsNaN(firstTime))
                return ActualCommsError.NoError;

            if (File.Exists(DataFilename))
                {
                try
                    {
                    bool deleteFile = true;
                    // The file is opened with no sharing, so conversion cannot start while the
                    // collector still has it open.
                    using (var stream = new FileStream(DataFilename, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                        using (BinaryReader binaryReader = new BinaryReader(stream))
                            {
                            if (binaryReader.BaseStream.Length == 0)
                                {
                                return new ActualCommsError(
                                    (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                    String.Format(Resources.TransientFileFailed, DataFilename, Resources.TransientDataFileEmpty));
                                }

                            Guid ospPositionVariableId = step.OspPositionVariableId;
                            Guid ospForceVariableId = step.OspForceVariableId;
                            if (!ReadFileInfo(
                                binaryReader,
                                ospPositionVariableId,
                                ospForceVariableId,
                                out var variableIndices,
                                out int rawStepCount,
                                out List<int> sizes,
                                out List<double> factors,
                                out List<Guid> variableIds,
                                out List<int> variablePositions))
                                {
                                return new ActualCommsError(
                                    (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                    String.Format(Resources.TransientFileFailed, DataFilename, Resources.TransientFailedReadHeader));
                                }

                            int GetIndex(string column)
                                {
                                return variableIndices.TryGetValue(column, out var columnIndex) ? columnIndex : -1;
                                }

                            var markerIndex = GetIndex(MarkerHeader);
                            var timeIndex = GetIndex(TimeHeader);
                            var gapIndex = GetIndex(GapHeader);
                            var ospPosIndex = GetIndex(OspPositionHeader);
                            var ospForceIndex = GetIndex(OspForceHeader);

                            // These are what we'll eventually store in the zone.
                            List<List<double>> values = new List<List<double>>();
                            for (int index = 0; index < variableIds.Count; index++)
                                {
                                values.Add(new List<double>());
                                }

                            // The first point is skipped if the step ignores point 0. Every later
                            // point is stored and merged into one zone.
                            bool storePoint = !step.IgnoreDataPoint(0);
                            IResultsZone zone = null;
                            double fullTimespan = double.NaN;
                            while (true)
                                {
                                byte[] buffer = binaryReader.ReadBytes(rawStepCount);

                                // We've reached the end of the file.
                                if (buffer.Length < rawStepCount)
                                    {
                                    break;
                                    }

                                // Read all variables from a single step / sample.
                                List<double> dataList = ExtractValues(buffer, sizes, factors);

                                // Store the values until we reach the marker for the end of a point.
                                for (int index = 0; index < dataList.Count; index++)
                                    {
                                    if (index == markerIndex)
                                        continue;

                                    var offsetIndex = variablePositions[index];
                                    var value = dataList[index];
                                    values[offsetIndex].Add(value);
                                    }

                                double markerValue = dataList[markerIndex];
                                bool isValidMarker;
                                // The marker row's own values are already added above, so each
                                // point includes its end-of-point row.
                                if (IsEndOfPointMarker(markerValue, out isValidMarker))
                                    {
                                    // Create a zone at the end of a data point.
                                    if (storePoint)
                                        {
                                        if (zone == null)
                                            {
                                            // Turn time into offset time, so the end of the test is the 0 offset time.
                                            // We can't do this in the data collector because we don't have the exact sampling time.
                                            double actualLastTime = dataList[timeIndex];
                                            // The last time in the first stored point minus the
                                            // step's first oscillation time gives the shift that
                                            // makes this point's end line up with that time.
                                            fullTimespan = actualLastTime - firstTime;

                                            List<double> dataLists = values[variablePositions[timeIndex]];

                                            // Start at the end of the list, the fullTimespan should be very small,
                                            // but even if it is bad, we'll have our entire list removed, which is a reasonable fallback.
                                            int removeCount = dataLists.Count - 1;
                                            // Samples are trimmed from the front up to and
                                            // including the last one whose time is at most the
                                            // shift. For times 0, 1, 2, 3 and a shift of 1.5, the
                                            // first two are removed. If none qualify, nothing is
                                            // removed.
                                            while (removeCount >= 0 && dataLists[removeCount] - fullTimespan > 0)
                                                removeCount--;

                                            removeCount++;
                                            if (removeCount > 0)
                                                {
                                                foreach (var currentDataList in values)
                                                    currentDataList.RemoveRange(0, removeCount);
                                                }

                                            // Create the new zone.  No need to ignore points we'll merge everything.
                                            bool timeAlreadySet;
                                            zone = step.AddTransientZone(false, 0, PointNumberTransientDataForStep++, out timeAlreadySet);
                                            StoreStartTime(step, zone, timeAlreadySet, 0.0, 0.0, firstTime);
                                            }

                                        // Each later point is added to the end of the same zone
                                        // and shifted by the same timespan as the first.
                                        StoreRawDataToZone(zone, values, variableIds, timeIndex, gapIndex, ospPosIndex, fullTimespan);
                                        }
                                    else
                                        {
                                        storePoint = true;
                                        }

                                    // We've finished with the current data point, now for the next one...
                                    for (int index = 0; index < variableIds.Count; index++)
                                        values[index].Clear();
                                    }
                                else if (!isValidMarker)
                                    {
                                    // An invalid marker leaves its row's values in the current
                                    // point and keeps the file on disk for inspection.
                                    deleteFile = false;
                                    }
                                }

                            if (zone != null)
                                {
                                // Passing -1 makes the temperature lookup use this collector's
                                // point number.
                                SetTemperatureValues(step, zone, -1);
                                SetGapValues(step, gapIndex, zone, PointNumber);
                                SetDiagnosticValues(zone, 0);
                                if (step.CalcStrainStressRequired)
                                    {
                                    SetStrainAndStress(zone);
                                    SetVelocityAndRate(zone);
                                    }

                                StoreInitialDataValues(zone);
                                // All points are backed up at once, after every derived column has
                                // been written.
                                zone.BackupPoints(0, zone.Matrix.PointCount, false);
                                }
                            }
                        }

                    if (deleteFile)
                        {
                        File.Delete(DataFilename);
                        }

                    return ActualCommsError.NoError;
                    }
                catch (IOException error)
                    {
                    return new ActualCommsError(
                        (ushort)ArCommsErrorCode.TransientDataFileFailed,
                        String.Format(Resources.TransientFileFailed, DataFilename, error.Message));
                    }
                }

            return new ActualCommsError(
                (ushort)ArCommsErrorCode.TransientDataFileFailed,
                String.Format(Resources.TransientFileFailed, DataFilename, Resources.FileNotFound));
            }

        /// <summary>
        /// Reads the file information.
        /// </summary>
        /// <param name="binaryReader">The binary reader.</param>
        /// <param name="ospPositionVariableId">The osp position variable unique identifier.</param>
        /// <param name="ospForceVariableId">The osp force variable unique identifier.</param>
        /// <param name="variableIndices">The variable indices.</param>
        /// <param name="rowTotalSize">The row total size.</param>
        /// <param name="sizes">The sizes.</param>
        /// <param name="factors">The factors.</param>
        /// <param name="variableIds">The variable ids.</param>
        /// <param name="variablePositions">The variable positions.</param>
        /// <returns><c>true</c> if the column headers were read, <c>false</c> otherwise.</returns>
        public static bool ReadFileInfo(BinaryReader binaryReader, Guid ospPositionVariableId, Guid ospForceVariableId, out Dictionary<string, int> variableIndices, out int rowTotalSize, out List<int> sizes, out List<double> factors, out List<Guid> variableIds, out List<int> variablePositions)
            {
            rowTotalSize = 0;
            variableIds = new List<Guid>();
            variablePositions = new List<int>();
            sizes = new List<int>();
            factors = new List<double>();

            // Read the initial header info.
            string headerRow = String.Empty;
            // ReadHeader's status is discarded here, so a short factors or sizes list shows up
            // only through the column-header check or the later row arithmetic.
            ReadHeader(binaryReader, factors, sizes, out headerRow);

            if (!ReadColumnHeaders(headerRow, variableIds, variablePositions, ospPositionVariableId, ospForceVariableId, out variableIndices))
                return false;
            for (int index = 0; index < sizes.Count; index++)
                {
                // The row width is the sum of the absolute column sizes, because a negative size
                // marks a column without the first-column factor, not a negative width.
                rowTotalSize = rowTotalSize + Math.Abs(sizes[index]);
                }

            return true;
            }

        private void StoreRawDataToZone(
            IResultsZone zone,
            List<List<double>> values,
            List<Guid> variableIds,
            int timeIndex,
            int gapIndex,
            int ospPosIndex,
            double timeShift)
            {
            ResultsMatrix matrix = zone.Matrix;

            var numDatapoints = values[0].Count;
            var currentDataPoints = matrix.PointCount;
            // Capacity and point count grow by the new point's sample count, and the new values
            // are written after the existing ones.
            matrix.Capacity += numDatapoints;
            matrix.PointCount += numDatapoints;

            for (int index = 0; index < variableIds.Count; index++)
                {
                if (matrix.ContainsVariable(variableIds[index]))
                    {
                    var v = matrix.GetVariableIndex(variableIds[index]);
                    var dataList = values[index];

                    if (index == timeIndex)
                        {
                        for (int i = 0; i < numDatapoints; i++)
                            {
                            // Times are shifted in place, so the caller's lists change too. They
                            // are cleared right after.
                            dataList[i] -= timeShift;
                            }
                        }

                    if (index == gapIndex)
                        {
                        for (int i = 0; i < numDatapoints; i++)
                            {
                            dataList[i] *= 1e-06;
                            }
                        }

                    if (index == ospPosIndex)
                        {
                        for (int i = 0; i < numDatapoints; i++)
                            {
                            dataList[i] *= 1e-06;
                            }
                        }

                    matrix.SetValues(v, currentDataPoints, numDatapoints, dataList.ToArray(), FromExperiment.Yes);
                    }
                }
            }//storerawdatatozone

        /// <summary>
        /// Reads the entire transient data file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="ospPositionVariableId">The osp position variable unique identifier.</param>
        /// <param name="ospForceVariableId">The osp force variable unique identifier.</param>
        /// <param name="variableIndices">The variable indices.</param>
        /// <param name="values">The values.</param>
        /// <param name="endMarkerIndices">The index for each point of one beyond the last point.</param>
        /// <param name="variableIds">The variable ids.</param>
        /// <returns></returns>
        public static ActualCommsError ReadEntireTransientDataFile(
            string fileName,
            Guid ospPositionVariableId,
            Guid ospForceVariableId,
            out Dictionary<string, int> variableIndices,
            out List<List<double>> values,
            out List<int> endMarkerIndices,
            out List<Guid> variableIds)
            {
            values = new List<List<double>>();
            endMarkerIndices = new List<int>();
            variableIds = new List<Guid>();

            // Marker not found yet.
            variableIndices = null;

            if (File.Exists(fileName))
                {
                try
                    {
                    using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                        {
                        using (BinaryReader binaryReader = new BinaryReader(stream))
                            {
                            if (binaryReader.BaseStream.Length == 0)
                                {
                                return new ActualCommsError(
                                    (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                    String.Format(Resources.TransientFileFailed, fileName, Resources.TransientDataFileEmpty));
                                }

                            List<int> variablePositions = new List<int>();
                            List<int> sizes = new List<int>();
                            List<double> factors = new List<double>();

                            string headerRow = string.Empty;
                            var error = ReadHeader(binaryReader, factors, sizes, out headerRow);
                            if (!error.IsNoError)
                                {
                                return error;
                                }

                            bool success = ReadColumnHeaders(headerRow, variableIds, variablePositions, ospPositionVariableId, ospForceVariableId, out variableIndices);
                            if (!success)
                                {
                                return new ActualCommsError(
                                    (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                    String.Format(Resources.TransientFileFailed, fileName, Resources.TransientFailedReadHeader));
                                }

                            // Find the marker column index.
                            int markerIndex;
                            // If there is no marker column, markerIndex stays at -1.
                            // ReadColumnHeaders rejects that case before this point.
                            markerIndex = variableIndices.TryGetValue(MarkerHeader, out var index) ? index : -1;

                            // Calculate the size of each chunk (each data row we need to read).
                            int exportedSize = 0;
                            for (int rowIndex = 0; rowIndex < sizes.Count; rowIndex++)
                                {
                                exportedSize += Math.Abs(sizes[rowIndex]);
                                }

                            for (int index2 = 0; index2 < variableIds.Count; index2++)
                                {
                                values.Add(new List<double>());
                                }

                            while (true)
                                {
                                byte[] buffer = binaryReader.ReadBytes(exportedSize);

                                // We've reached the end of the file.
                                if (buffer.Length < exportedSize)
                                    {
                                    break;
                                    }

                                // Read all variables from a single step / sample.
                                List<double> dataList = ExtractValues(buffer, sizes, factors);

                                var markerValue = dataList[markerIndex];

                                bool isValidMarker;
                                if (IsEndOfPointMarker(markerValue, out isValidMarker))
                                    {
                                    // Each entry is the value count before this marker row is
                                    // added. The marker row's own values go into the next point.
                                    endMarkerIndices.Add(values[0].Count);
                                    }
                                else if (!isValidMarker)
                                    {
                                    // Any marker other than 0 or 1 stops the read and keeps the
                                    // file. The values read so far are still returned in the out
                                    // lists.
                                    return new ActualCommsError(
                                        (ushort)ArCommsErrorCode.TransientDataFileFailed,
                                        String.Format(Resources.TransientFileFailed, fileName, string.Format(Resources.TransientDataInvalidMarker, markerValue)));
                                    }

                                for (int dataListIndex = 0; dataListIndex < dataList.Count; dataListIndex++)
                                    {
                                    if (dataListIndex == markerIndex)
                                        continue;

                                    var offsetIndex = variablePositions[dataListIndex];
                                    var value = dataList[dataListIndex];
                                    values[offsetIndex].Add(value);
                                    }
                                }
                            }
                        }

                    // The file is deleted only after a complete read with every marker valid.
                    File.Delete(fileName);
                    return ActualCommsError.NoError;
                    }
                catch (IOException error)
                    {
                    return new ActualCommsError(
                        (ushort)ArCommsErrorCode.TransientDataFileFailed,
                        String.Format(Resources.TransientFileFailed, fileName, error.Message));
                    }
                }

            return new ActualCommsError(
                (ushort)ArCommsErrorCode.TransientDataFileFailed,
                String.Format(Resources.TransientFileFailed, fileName, Resources.FileNotFound));
            }

        private static bool IsEndOfPointMarker(double markerValue, out bool isValidMarker)
            {
            // This uses exact comparison, so 0.999 counts as invalid here, unlike the rounding
            // used in CreateDataSteps. Each invalid value is reported right away.
            isValidMarker = markerValue == 1.0 || markerValue == 0.0;
            if (!isValidMarker)
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)ArCommsErrorCode.TransientDataMarkerInvalid, string.Format(Resources.TransientDataInvalidMarker, markerValue), null);

            return markerValue == 1.0;
            }

        /// <summary>
        /// Extracts the values.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="sizes">The sizes.</param>
        /// <param name="scaleFactors">The scale factors.</param>
        /// <returns></returns>
        public static List<double> ExtractValues(byte[] bytes, List<int> sizes, List<double> scaleFactors)
            {
            // Each row is laid out as consecutive little-endian integers whose widths are the
            // absolute values of sizes. The first column is never returned, so the result has one
            // entry fewer than sizes.
            var dataList = new List<double>();
            int offset = 0;
            double factor = 1.0;

            for (int index = 0; index < sizes.Count; index++)
                {
                var actualLength = Math.Abs(sizes[index]);

                // Obtain the byte offset.
                var actualBytes = new byte[actualLength];
                for (int i = 0; i < actualLength; i++)
                    {
                    // This throws if the buffer is shorter than the sum of the absolute sizes, so
                    // callers must read exactly that many bytes per row.
                    actualBytes[i] = bytes[offset + i];
                    }

                // Convert bytes to double.
                var doubleValue = ConvertByteDataToDouble(actualBytes, actualLength, true);

                // Apply the conversion factor.
                doubleValue = doubleValue * scaleFactors[index];
                offset += actualLength;

                // The first value is used for all values following it.  Since we're writing time in
                // it, set the factor such that it will be 1, 10, 100, 1000, etc.
                if (index == 0)
                    {
                    if (doubleValue < 1)
                        factor = 1;
                    else
                        factor = 1 / doubleValue;
                    }
                else
                    {
                    if (sizes[index] > 0)
                        doubleValue *= factor;
                    dataList.Add(doubleValue);
                    }
                }

            return dataList;
            }

        /// <summary>
        /// The header order is fixed: count line, factors line, sizes line, then the tab-separated
        /// names. Each part is read only if the one before succeeded, and the binary rows start
        /// right after the names line.
        /// </summary>
        private static ActualCommsError ReadHeader(BinaryReader reader, List<double> factors, List<int> sizes, out string variableNames)
            {
            variableNames = string.Empty;

            int count;
            var sizeError = ReadVariableCount(reader, out count);
            if (sizeError.IsNoError)
                {
                sizeError = ReadFactors(reader, count, factors);
                if (sizeError.IsNoError)
                    {
                    sizeError = ReadSizes(reader, count, sizes);
                    if (sizeError.IsNoError)
                        variableNames = ReadLine(reader);
                    }
                }

            return sizeError;
            }

        /// <summary>
        /// Reads the number of variables in the header.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="count">The number of variables.</param>
        /// <returns></returns>
        public static ActualCommsError ReadVariableCount(BinaryReader reader, out int count)
            {
            ActualCommsError status = ActualCommsError.NoError;

            // Remove (strip out) the Unicode UTF-8 BOM (marker) sequence [EF BB BF] (with Unicode codepoint U+FEFF), any such character is considered insignificant.
            string readString = ReadLine(reader).Trim(new char[] { '\uFEFF' });
            // A count that fails to parse is only traced, so count stays 0 and the status is still
            // NoError. Later checks on part counts are what catch it.
            if (!int.TryParse(readString, NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
                {
                Trace.WriteLine("Failed to read count");
                }


            return status;
            }

        private static ActualCommsError ReadFactors(BinaryReader reader, int count, List<double> factors)
            {
            ActualCommsError status = ActualCommsError.NoError;

            string line = ReadLine(reader);
            string[] parts = line.Split(',');
            // If the number of comma-separated parts differs from count, the list is left empty.
            // Parsing stops at the first bad entry, so the list can also end up shorter than
            // count. In every case the status is NoError.
            if (parts.Length == count)
                {
                for (int index = 0; index < count; index++)
                    {
                    if (double.TryParse(parts[index],
                                        NumberStyles.Float,
                                        CultureInfo.InvariantCulture,
                                        out double factor))
                        {
                        factors.Add(factor);
                        }
                    else
                        {
                        break;
                        }
                    }
                }

            return status;
            }

        private static ActualCommsError ReadSizes(BinaryReader reader, int count, List<int> sizes)
            {
            ActualCommsError status = ActualCommsError.NoError;

            string line = ReadLine(reader);
            string[] parts = line.Split(',');
            // This follows the same rule as ReadFactors. A length mismatch or an unparsable entry
            // leaves the sizes list short, and no error is returned.
            if (parts.Length == count)
                {
                for (int index = 0; index < count; index++)
                    {
                    int size;
                    if (int.TryParse(parts[index],
                                     NumberStyles.Integer,
                                     CultureInfo.InvariantCulture,
                                     out size))
                        {
                        sizes.Add(size);
                        }
                    else
                        {
                        break;
                        }
                    }
                }

            return status;
            }

        /// <summary>
        /// Reads the line.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public static string ReadLine(BinaryReader reader)
            {
            // A line ends only at CR followed by LF. A lone CR or LF is dropped rather than kept.
            // Reading past the end of the stream throws EndOfStreamException instead of returning
            // a partial line.
            string line = string.Empty;

            bool done = false;
            bool hasCr = false;
            while (!done)
                {
                char c = reader.ReadChar();
                if (c == '\r')
                    {
                    hasCr = true;
                    }
                else if (c == '\n')
                    {
                    if (hasCr)
                        done = true;
                    }
                else
                    {
                    line += c;
                    }
                }

            return line;
            }

        /// <summary>
        /// Creates a data step.
        /// </summary>
        /// <param name="step">The data step.</param>
        /// <param name="variableIds">The variable ids.</param>
        /// <param name="values">The values.</param>
        /// <param name="startTimeThisSineStrain">The start time this sine strain.</param>
        /// <param name="startTimeFirstSineStrain">The start time first sine strain.</param>
        /// <param name="timeIndex">The time index.</param>
        /// <param name="gapIndex">Index of the gap.</param>
        /// <param name="ospPosIndex">Index of the osp position.</param>
        /// <param name="ospForceIndex">Index of the osp force.</param>
        /// <param name="transientStepNumber">The transient step number.</param>
        /// <returns></returns>
        private string CreateDataStep(
            ITransientCollectionStep step,
            List<Guid> variableIds,
            List<List<double>> values,
            double startTimeThisSineStrain,
            double startTimeFirstSineStrain,
            int timeIndex,
            int gapIndex,
            int ospPosIndex,
            int ospForceIndex,
            int transientStepNumber)
            {
            string failReason = null;

            if (step != null)
                {
                bool transactionStarted = false;
                try
                    {
                    // Without transaction protection You would get inconsistent results if other families of threads are accessing the ResultsFile or Zones using IEnumerable Properties such as Zone.AllScalars. The IEnumerables read the pool counts at the start. If a Scalar is added or removed during a iteration, Exceptions or ArgumentOutOfRange Indexes result. 
                    // Use Start/EndTransaction() type Transaction protection on zone operations to serialize access to ResultsFile or zones and ensure that there is no interaction.
                    while (step.ResultsFile.StartTransaction(false, 20) == -1)
                        {
                        }

                    transactionStarted = true; // In cases of Severe resource contention on the ResultsFile it is possible that the transaction failed. This flag Allows test to continue, although some attempts to write scalars or zones might fail if the transaction timed out.

                    IResultsZone zone = null;
                    try
                        {
                        // Create the zone.
                        bool timeAlreadySet;
                        if (PointNumber < 0)
                            {
                            // Without a fixed point number, every zone from this collector takes
                            // the next running number. With one, every zone from this run shares
                            // it.
                            zone = step.AddTransientZone(false, transientStepNumber, PointNumberTransientDataForStep++, out timeAlreadySet);
                            }
                        else
                            {
                            zone = step.AddTransientZone(false, transientStepNumber, PointNumber, out timeAlreadySet);
                            }

                        if (zone != null)
                            {
                            // The base rate is halved for each CollectionRate step, with a floor
                            // of 1. Rate 0 gives 976 points per second and rate 3 gives 122.
                            var individualPointsPerSecond =
                                (int)Math.Max(1, BaseCollectionRate / Math.Pow(2, CollectionRate));
                            var countToStore = step.GetCountToStore(values[0].Count, individualPointsPerSecond,
                                PointNumber >= 0 ? PointNumber : transientStepNumber);
                            // With discrete sampling the last second of each point is left out. At
                            // rate 0 that is 976 samples.
                            int pointCountToIgnore = (int)(individualPointsPerSecond * EndOfPointTimeDelaySeconds);

                            if (countToStore > 0)
                                {
                                // The span from the first to the last collected time is passed in
                                // case the zone already has a start time, which is then moved back
                                // by that span.
                                double fullTimespan = values[timeIndex][values[timeIndex].Count - 1] - values[timeIndex][0];
                                StoreStartTime(step, zone, timeAlreadySet, startTimeThisSineStrain, startTimeFirstSineStrain, fullTimespan);

                                // The zone is sized to exactly the points to be copied before any
                                // SetValues call writes into it.
                                zone.Matrix.PointCount = countToStore;
                                ((IResultsZoneMain)zone).Matrix.Capacity = countToStore;

                                // Store off the variables.
                                for (int index = 0; index < variableIds.Count; index++)
                                    {
                                    if (zone.Matrix.ContainsVariable(variableIds[index]))
                                        {
                                        int variableIndex = zone.Matrix.GetVariableIndex(variableIds[index]);
                                        if (variableIndex < 0)
                                            continue;

                                        int startCopy;

                                        if (index == timeIndex)
                                            {
                                            for (int i = 0; i < values[index].Count; i++)
                                                {
                                                // Times become offsets from this point's first
                                                // sample, raised by the end delay so that the
                                                // skipped tail lines up with the delay.
                                                values[index][i] -= startTimeThisSineStrain - EndOfPointTimeDelaySeconds;
                                                }
                                            }

                                        if (index == gapIndex)
                                            {
                                            for (int i = 0; i < values[index].Count; i++)
                                                {
                                                // The collector writes gap and OSP position one
                                                // million times larger than the stored unit, so both
                                                // are scaled by 1e-06.
                                                values[index][i] *= 1e-06;
                                                }
                                            }

                                        if (index == ospPosIndex)
                                            {
                                            for (int i = 0; i < values[index].Count; i++)
                                                {
                                                values[index][i] *= 1e-06;
                                                }
                                            }

                                        // With preload shifting, the last force sample of the
                                        // point becomes zero and every other sample is taken
                                        // relative to it.
                                        if (index == ospForceIndex && DoShiftOspForcePreload)
                                            {
                                            int cnt = values[index].Count;
                                            double lastValue = values[index][cnt - 1];
                                            for (int i = 0; i < cnt; i++)
                                                values[index][i] -= lastValue;
                                            }

                                        // The newest countToStore samples are copied, just before
                                        // the ignored tail. For example, with 1000 samples, 500 to
                                        // store and 122 ignored, copying starts at index 378. The
                                        // start is held at 0 or above.
                                        startCopy = Math.Max(0,
                                            values[index].Count - countToStore - pointCountToIgnore);

                                        var dataPoints = new double[countToStore];
                                        values[index].CopyTo(startCopy, dataPoints, 0, countToStore);

                                        zone.Matrix.SetValues(variableIndex, 0, countToStore, dataPoints,
                                            FromExperiment.Yes);
                                        }
                                    }

                                // Temperature, gap and diagnostics are filled in before strain and
                                // stress, because strain can read the gap column and the
                                // derivatives read the time column.
                                SetTemperatureValues(step, zone, transientStepNumber);
                                SetGapValues(step, gapIndex, zone, transientStepNumber);
                                SetDiagnosticValues(zone, startTimeFirstSineStrain);
                                if (step.CalcStrainStressRequired)
                                    {
                                    SetStrainAndStress(zone);
                                    SetVelocityAndRate(zone);
                                    }

                                StoreInitialDataValues(zone);
                                zone.BackupPoints(0, countToStore, false);
                                }
                            }
                        }
                    catch (OutOfMemoryException)
                        {
                        failReason = Resources.TransientFailedCreateDataStepOutOfMemory;
                        if (zone != null)
                            step.ResultsFile.RemoveZone(zone.Id);
                        }
                    }
                finally
                    {
                    // This "finally" ensures that the transaction is always closed even if our
                    // code does a previously-deferred "return" because of an encountered exception.
                    // Local transaction lock is created for the time period of this call and needs to be released after the call to AddSegment
                    if (transactionStarted)
                        step.ResultsFile.EndTransaction();
                    }

                // For some reason this make it more reliable.  The odd part is that ARViolinsApp/Visualizer
                // fiddles with the treelist of events in its 1 millisecond timer...
                Thread.Sleep(2000);
                }
            else
                {
                failReason = Resources.TransientFailedCreateDataStep;
                }

            return failReason;
            }

        /// <summary>
        /// Sets the start time.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="timeAlreadySet">if set to <c>true</c> [time already set].</param>
        /// <param name="startTimeThisSineStrain">The start time this sine strain.</param>
        /// <param name="startTimeFirstSineStrain">The start time first sine strain.</param>
        /// <param name="timeForPoint">The run time for the point.</param>
        private static void StoreStartTime(
            ITransientCollectionStep step,
            IResultsZone zone,
            bool timeAlreadySet,
            double startTimeThisSineStrain,
            double startTimeFirstSineStrain,
            double timeForPoint)
            {
            // Adjust to compensate.
            if (timeAlreadySet)
                {
                double time = zone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble();
                zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(time - timeForPoint);
                }
            else
                {
                zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(
                    (startTimeThisSineStrain - startTimeFirstSineStrain) + step.RunTimeAtStart);
                }
            }

        /// <summary>
        /// Stores the initial data values after a zone is completely written out.
        /// </summary>
        /// <param name="zone">The zone.</param>
        private static void StoreInitialDataValues(IResultsZone zone)
            {
            if (zone.Matrix.PointCount > 0)
                {
                CopyFirstDataValue(zone, VariableConstants.Torque, ScalarIds.TorqueAtStart);
                CopyFirstDataValue(zone, VariableConstants.Displacement, ScalarIds.DisplacementAtStart);
                }
            }

        /// <summary>
        /// Copies the first data value.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <param name="variableId">The variable id.</param>
        /// <param name="scalarIdAtStart">The scalar id at start.</param>
        private static void CopyFirstDataValue(IResultsZone zone, Guid variableId, Guid scalarIdAtStart)
            {
            if (zone.Matrix.ContainsVariable(variableId) && zone.Matrix.PointCount > 0)
                {
                double value = zone.Matrix.GetDouble(variableId, 0);
                zone.ScalarPool[scalarIdAtStart].SetValue(value);
                }
            }

        private void SetTemperatureValues(ITransientCollectionStep step, IResultsZone zone, int pointNumberOverride)
            {
            // This temperature and its flags are written to every point in the zone.
            double temperature = step.GetTemperature(pointNumberOverride == -1 ? PointNumber : pointNumberOverride, out var flags);
            int temperatureIndex = zone.Matrix.GetVariableIndex(VariableConstants.Temperature);
            if (temperatureIndex >= 0)
                {
                for (int pointIndex = 0; pointIndex < zone.Matrix.PointCount; pointIndex++)
                    {
                    zone.Matrix.SetValue(temperatureIndex, pointIndex, temperature, FromExperiment.Yes);
                    zone.Matrix.SetValueFlags(temperatureIndex, pointIndex, flags);
                    }
                }
            }

        /// <summary>
        /// Sets the diagnostic values.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <param name="startTimeFirstSineStrain">The start time first sine strain.</param>
        private void SetDiagnosticValues(IResultsZone zone, double startTimeFirstSineStrain)
            {
            if (DiagnosticData != null && DiagnosticData.PointCount > 0)
                {
                int Index = 0;

                bool hasUHT = DiagnosticData.ContainsVariable(ARVariableConstants.UppHeatSinkTemperature);
                bool hasLHT = DiagnosticData.ContainsVariable(ARVariableConstants.LppHeatSinkTemperature);
                bool hasCST = DiagnosticData.ContainsVariable(ARVariableConstants.CirculatorSetTemperature);
                bool hasCT = DiagnosticData.ContainsVariable(ARVariableConstants.CirculatorTemperature);
                bool hasMGDEN = DiagnosticData.ContainsVariable(ARVariableConstants.MagnetoRheologyFluxDensity);
                for (int index = 0; index < zone.Matrix.PointCount; index++)
                    {
                    // The times can go out of sync by small amounts because the CAN
                    // reading code runs at a different rate than the test start up code.
                    // So, always find the last match for the time stamp and use it.
                    double zoneTime = zone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, index);
                    // The diagnostic index only moves forward, so each zone point takes the first
                    // diagnostic row whose offset time is not earlier, or the last row if none is.
                    // This relies on both time columns rising.
                    while (Index < DiagnosticData.PointCount &&
                           zoneTime > DiagnosticData.GetDouble(VariableConstants.ZoneTimeSeconds, Index) -
                                      startTimeFirstSineStrain)
                        {
                        Index++;
                        }

                    Index = Math.Min(Index, DiagnosticData.PointCount - 1);

                    if (hasUHT)
                        {
                        zone.Matrix.SetValue(
                            ARVariableConstants.UppHeatSinkTemperature,
                            index,
                            DiagnosticData.GetDouble(ARVariableConstants.UppHeatSinkTemperature, Index),
                            FromExperiment.Yes);
                        }

                    if (hasLHT)
                        {
                        zone.Matrix.SetValue(
                            ARVariableConstants.LppHeatSinkTemperature,
                            index,
                            DiagnosticData.GetDouble(ARVariableConstants.LppHeatSinkTemperature, Index),
                            FromExperiment.Yes);
                        }

                    if (hasCST)
                        {
                        zone.Matrix.SetValue(
                            ARVariableConstants.CirculatorSetTemperature,
                            index,
                            DiagnosticData.GetDouble(ARVariableConstants.CirculatorSetTemperature, Index),
                            FromExperiment.Yes);
                        }

                    if (hasCT)
                        {
                        zone.Matrix.SetValue(
                            ARVariableConstants.CirculatorTemperature,
                            index,
                            DiagnosticData.GetDouble(ARVariableConstants.CirculatorTemperature, Index),
                            FromExperiment.Yes);
                        }

                    if (hasMGDEN)
                        {
                        zone.Matrix.SetValue(
                            ARVariableConstants.MagnetoRheologyFluxDensity,
                            index,
                            DiagnosticData.GetDouble(ARVariableConstants.MagnetoRheologyFluxDensity, Index),
                            FromExperiment.Yes);
                        }
                    }
                }
            else
                {
                // However, to be safe check to see if the columns were removed
                // anyway, so to be consistent with the upp/lpp and code push out.
                if (zone.Matrix.ContainsVariable(ARVariableConstants.UppHeatSinkTemperature))
                    zone.Matrix.RemoveVariable(ARVariableConstants.UppHeatSinkTemperature);
                if (zone.Matrix.ContainsVariable(ARVariableConstants.LppHeatSinkTemperature))
                    zone.Matrix.RemoveVariable(ARVariableConstants.LppHeatSinkTemperature);
                if (zone.Matrix.ContainsVariable(ARVariableConstants.CirculatorSetTemperature))
                    zone.Matrix.RemoveVariable(ARVariableConstants.CirculatorSetTemperature);
                if (zone.Matrix.ContainsVariable(ARVariableConstants.CirculatorTemperature))
                    zone.Matrix.RemoveVariable(ARVariableConstants.CirculatorTemperature);
                if (zone.Matrix.ContainsVariable(ARVariableConstants.MagnetoRheologyFluxDensity))
                    zone.Matrix.RemoveVariable(ARVariableConstants.MagnetoRheologyFluxDensity);
                }
            }

        /// <summary>
        /// Sets the strain and stress.
        /// </summary>
        /// <param name="step">The step.</param>
        private void SetStrainAndStress(IResultsZone step)
            {
            // Strain needs both displacement and torque. Without a rheology geometry, both strain
            // and stress are left as they are.
            if (step.Matrix.ContainsVariable(VariableConstants.Displacement) &&
                step.Matrix.ContainsVariable(VariableConstants.Torque))
                {
                int pointCount = step.Matrix.PointCount;
                RheologyGeometry geometry = step.File.Geometry as RheologyGeometry;
                if (geometry != null)
                    {
                    double baseStrainConstant = geometry.StrainConstant;
                    // When factors depend on the gap, the strain constant is taken at the mean gap
                    // over the whole zone.
                    if (geometry.FactorsVary)
                        {
                        double gap = 0.0;
                        for (int index = 0; index < pointCount; index++)
                            {
                            gap += step.Matrix.GetDouble(VariableConstants.Gap, index);
                            }

                        gap /= pointCount;
                        baseStrainConstant = geometry.GetFactor(RheologyScalarIds.StrainConstant,
                            RheologyScalarIds.Gap, gap);
                        }

                    double compliance = geometry.Compliance;
                    double[] strainValues = new double[pointCount];

                    var encoderValues = step.Matrix.GetDoubles(step.Matrix.GetVariableIndex(VariableConstants.Displacement), 0, pointCount, true);
                    var torqueValues = step.Matrix.GetDoubles(step.Matrix.GetVariableIndex(VariableConstants.Torque), 0, pointCount, true);

                    double minStrain = double.PositiveInfinity;
                    double maxStrain = double.NegativeInfinity;
                    for (int index = 0; index < pointCount; index++)
                        {
                        // Each displacement is first reduced by the compliance deflection under
                        // the current torque.
                        double strain = (encoderValues[index] - compliance * torqueValues[index]) * baseStrainConstant;
                        strainValues[index] = strain;
                        if (strain < minStrain)
                            minStrain = strain;
                        if (strain > maxStrain)
                            maxStrain = strain;
                        }

                    // Strain is centred on the midpoint of its range. A span of -1 to 3 gives an
                    // offset of 1, so the result runs from -2 to 2.
                    double offset = (minStrain + maxStrain) / 2.0;
                    for (int index = 0; index < pointCount; index++)
                        {
                        strainValues[index] = strainValues[index] - offset;
                        }

                    double instInertia =
                        step.File.Options.ScalarPool[RheologyScalarIds.InstrumentInertia].GetDouble() + geometry.Inertia;
                    // A constant sample interval is assumed from the first and last times. A zone
                    // with one point divides by zero here.
                    double secondsPerPoint = (step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointCount - 1) -
                                              step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0)) / (pointCount - 1);
                    double doubleTimeSquared = 12.0 * secondsPerPoint * secondsPerPoint;
                    double[] secondDerivativeValues = new double[pointCount];
                    // The five-point centred second difference needs two neighbours on each side.
                    // The two points at each end use one-sided six-point forms instead. Fewer than
                    // 7 points give NaN for every point, so stress becomes NaN too.
                    if (pointCount >= 7)
                        {
                        for (int index = 0; index <= 1; index++)
                            {
                            secondDerivativeValues[index] = instInertia *
                                                            (45.0 * encoderValues[index] - 154.0 * encoderValues[index + 1] +
                                                             214.0 * encoderValues[index + 2] - 156.0 * encoderValues[index + 3] +
                                                             61.0 * encoderValues[index + 4] -
                                                             10.0 * encoderValues[index + 5]) / doubleTimeSquared;
                            }

                        for (int index = pointCount - 2; index <= pointCount - 1; index++)
                            {
                            secondDerivativeValues[index] = instInertia *
                                                            (-10.0 * encoderValues[index - 5] + 61.0 * encoderValues[index - 4] -
                                                             156.0 * encoderValues[index - 3] + 214.0 * encoderValues[index - 2] -
                                                             154.0 * encoderValues[index - 1] +
                                                             45.0 * encoderValues[index]) / doubleTimeSquared;
                            }

                        for (int index = 2; index <= pointCount - 3; index++)
                            {
                            secondDerivativeValues[index] = instInertia *
                                                            (-encoderValues[index - 2] + 16.0 * encoderValues[index - 1] -
                                                             30.0 * encoderValues[index] + 16.0 * encoderValues[index + 1] -
                                                             encoderValues[index + 2]) / doubleTimeSquared;
                            }
                        }
                    else
                        {
                        for (int index = 0; index < pointCount; ++index)
                            secondDerivativeValues[index] = double.NaN;
                        }

                    double stressConstant = geometry.StressConstant;
                    double[] stressValues = new double[pointCount];
                    for (int index = 0; index < pointCount; index++)
                        {
                        double torque = torqueValues[index];
                        double derivative = secondDerivativeValues[index];
                        // Stress is torque less the inertia times angular acceleration, scaled by
                        // the geometry's stress constant.
                        stressValues[index] = (torque - derivative) * stressConstant;
                        }

                    step.Matrix.SetValues(step.Matrix.GetVariableIndex(VariableConstants.Strain), 0, pointCount,
                        strainValues,
                        FromExperiment.Yes);
                    step.Matrix.SetValues(step.Matrix.GetVariableIndex(VariableConstants.ShearStress), 0, pointCount,
                        stressValues,
                        FromExperiment.Yes);
                    }
                }
            }

        /// <summary>
        /// Sets the velocity and rate.
        /// </summary>
        /// <param name="step">The step.</param>
        private void SetVelocityAndRate(IResultsZone step)
            {
            if (step.Matrix.ContainsVariable(VariableConstants.Displacement) &&
                step.Matrix.ContainsVariable(VariableConstants.Velocity) &&
                step.Matrix.ContainsVariable(VariableConstants.ShearRate))
                {
                int pointCount = step.Matrix.PointCount;
                double[] velocityValues = CreateDerivative(step, pointCount, VariableConstants.Displacement);
                // This must run after SetStrainAndStress, because shear rate is the time
                // derivative of the strain column written there.
                double[] rateValues = CreateDerivative(step, pointCount, VariableConstants.Strain);

                step.Matrix.SetValues(step.Matrix.GetVariableIndex(VariableConstants.Velocity), 0, pointCount,
                    velocityValues,
                    FromExperiment.Yes);
                step.Matrix.SetValues(step.Matrix.GetVariableIndex(VariableConstants.ShearRate), 0, pointCount,
                    rateValues,
                    FromExperiment.Yes);
                }
            }

        /// <summary>
        /// Creates the derivative.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="pointCount">The point count.</param>
        /// <param name="variableId">The variable id.</param>
        /// <returns></returns>
        private static double[] CreateDerivative(IResultsZone step, int pointCount, Guid variableId)
            {
            double[] array = new double[pointCount];

            DerivativeModel model = (DerivativeModel)AnalysisManager.Instance.Create(AnalysisModels.Derivative);
            model.DerivativeTechnique = DerivativeTechnique.CenteredDifference;
            model.SetInputData(null, step, null, null,
                new AnalysisVariables(VariableConstants.ZoneTimeSeconds, new List<Guid> { variableId }));
            model.Start(AnalysisModelThreading.SingleThreaded);

            AnalysisMatrixInputData matrixInputData = model.Step.InputData[0] as AnalysisMatrixInputData;
            CopyAnalysisData(pointCount, array, matrixInputData);
            return array;
            }

        /// <summary>
        /// Copies the analysis data.
        /// </summary>
        /// <param name="pointCount">The point count.</param>
        /// <param name="array">The array.</param>
        /// <param name="matrixInputData">The matrix input data.</param>
        private static void CopyAnalysisData(int pointCount, double[] array, AnalysisMatrixInputData matrixInputData)
            {
            if (matrixInputData != null)
                {
                int count = Math.Min(pointCount, matrixInputData.OutputData[0].RowCount);
                int index;
                for (index = 0; index < count; index++)
                    {
                    // The derivative value is taken from column 1 of the model output. Points
                    // beyond the output rows are set to NaN.
                    array[index] = matrixInputData.OutputData[0][index, 1];
                    }

                for (; index < pointCount; index++)
                    {
                    array[index] = double.NaN;
                    }
                }
            }

        /// <summary>
        /// Calculates the collection frequency from the experiment frequency and sampling time.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <param name="samplingTime">The sampling time.</param>
        /// <returns></returns>
        public static double GetAdjustedFrequency(double frequency, double samplingTime)
            {
            // The frequency is first quantized to the hardware frequency resolution given by
            // HW_OSCFREQ2INT.
            frequency = RoundToDouble(frequency * HW_OSCFREQ2INT) / HW_OSCFREQ2INT;

            // Round to a sampling time that is an integer multiple of the MotorLoopRate.
            int individualPointsPerSecondWholeNumber = RoundToInteger(samplingTime * frequency);
            if (individualPointsPerSecondWholeNumber < 1)
                individualPointsPerSecondWholeNumber = 1;

            // Don't round off by so much to risk missing a point...
            double tempSamplingTime = RoundToDouble(individualPointsPerSecondWholeNumber / frequency * MotorLoopRate);

            // The result is the frequency whose period count divides evenly into the motor-loop
            // ticks. For 1 Hz over 10 s this gives 10 points and 156250 ticks, so the result is 1
            // Hz.
            frequency = individualPointsPerSecondWholeNumber * MotorLoopRate / tempSamplingTime;
            return frequency;
            }

        /// <summary>
        /// Rounds to integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static int RoundToInteger(double value)
            {
            // Adding 0.4999999 before the floor rounds an exact .5 down, so 2.5 gives 2 and
            // 2.5000002 gives 3.
            return (int)Math.Floor(value + 0.4999999);
            }

        /// <summary>
        /// Rounds to a whole number.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private static double RoundToDouble(double value)
            {
            return Math.Floor(value + 0.4999999);
            }

        /// <summary>
        /// Sets the gap values.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="gapIndex">Index of the gap.</param>
        /// <param name="zone">The zone.</param>
        /// <param name="pointNumber">The point number.</param>
        private void SetGapValues(ITransientCollectionStep step, int gapIndex, IResultsZone zone, int pointNumber)
            {
            bool overrideGap;
            double gap;
            ResultsValueFlags flags = new ResultsValueFlags();
            // When the file has a gap column, its values are kept unless the gap is marked
            // invalid, in which case the fixed Gap property replaces every point. Without a gap
            // column, the step's gap and its flags are used.
            if (gapIndex >= 0)
                {
                overrideGap = !IsGapValid;
                gap = Gap;
                }
            else
                {
                overrideGap = true;
                gap = step.GetGap(pointNumber, out flags);
                }

            if (overrideGap)
                {
                int gapValueIndex = zone.Matrix.GetVariableIndex(VariableConstants.Gap);
                if (gapValueIndex >= 0)
                    {
                    for (int pointIndex = 0; pointIndex < zone.Matrix.PointCount; pointIndex++)
                        {
                        zone.Matrix.SetValue(gapValueIndex, pointIndex, gap, FromExperiment.Yes);
                        zone.Matrix.SetValueFlags(gapValueIndex, pointIndex, flags);
                        }
                    }
                }
            }

        /// <summary>
        /// Reads the column headers.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="variableIds">The variable ids.</param>
        /// <param name="variablePositions">The variable positions.</param>
        /// <param name="ospPositionVariableId">The osp position variable unique identifier.</param>
        /// <param name="ospForceVariableId">The osp force variable unique identifier.</param>
        /// <param name="variableIndices">The variable indices.</param>
        /// <returns><c>true</c> if all headers are known and a marker column exists, <c>false</c> otherwise.</returns>
        private static bool ReadColumnHeaders(string line, List<Guid> variableIds, List<int> variablePositions, Guid ospPositionVariableId, Guid ospForceVariableId, out Dictionary<string, int> variableIndices)
            {
            variableIndices = new Dictionary<string, int>();

            bool success = true;
            // Headers are tab separated, and anything from the first '(' onward is dropped, so
            // "Time (s)" matches TimeHeader.
            string[] parts = line.Split('\t');

            int positionIndex = 0;
            for (int index = 0; index < parts.Length; index++)
                {
                string[] subParts = parts[index].Split('(');
                if (subParts.Length == 0)
                    continue;
                var header = subParts[0].Trim();

                bool skip = false;
                // A header that appears twice keeps only its last column index, while variableIds
                // and variablePositions still get one entry per column.
                variableIndices[header] = index;

                switch (header)
                    {
                    case TimeHeader:
                        variableIds.Add(VariableConstants.ZoneTimeSeconds);
                        break;

                    case EncoderHeader:
                        variableIds.Add(VariableConstants.Displacement);
                        break;

                    case TorqueHeader:
                        variableIds.Add(VariableConstants.Torque);
                        break;

                    case GapHeader:
                        variableIds.Add(VariableConstants.Gap);
                        break;

                    case NormalForceHeader:
                        variableIds.Add(VariableConstants.NormalForce);
                        break;

                    case OspForceHeader:
                        variableIds.Add(ospForceVariableId);
                        break;

                    case OspPositionHeader:
                        variableIds.Add(ospPositionVariableId);
                        break;

                    case OspVelocityHeader:
                        variableIds.Add(ARVariableConstants.ArOspVelocity);
                        break;

                    // Any header outside the known set makes the whole read fail. The marker
                    // column is the only one that gets no variable id.
                    default:
                        if (header == MarkerHeader)
                            {
                            skip = true;
                            }
                        else
                            {
                            success = false;
                            }

                        break;
                    }

                if (!skip)
                    {
                    variablePositions.Add(positionIndex);
                    positionIndex++;
                    }
                else
                    {
                    // The marker column takes -1 in the position list, and every column after it
                    // takes the next running position, so stored positions have no gap.
                    variablePositions.Add(-1);
                    }
                }

            // Fix the offsets for indices after the marker.
            int markerIndex;
            // Every column index after the marker drops by one so it addresses the extracted value
            // list. For Time, Marker, Encoder, Encoder moves from 2 to 1. Without a marker column
            // the header is rejected.
            if (variableIndices.TryGetValue(MarkerHeader, out markerIndex))
                {
                if (markerIndex >= 0)
                    {
                    // Make a copy of the keys so we can modify the dictionary on the fly.
                    // ReSharper disable once PossibleNullReferenceException
                    var keys = variableIndices.Keys.ToArray();
                    foreach (string key in keys)
                        {
                        int index;
                        if (variableIndices.TryGetValue(key, out index))
                            {
                            if (index > markerIndex)
                                {
                                variableIndices[key] = index - 1;
                                }
                            }
                        }
                    }
                else
                    {
                    return false;
                    }
                }
            else
                {
                return false;
                }

            // At least one stored variable is required, so a header with only a marker fails.
            return success && variableIds.Count > 0;
            }

        /// <summary>
        /// Converts the byte data to double.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="length">The length.</param>
        /// <param name="byteOrder">if set to <c>true</c> [byte order].</param>
        /// <returns></returns>
        private static double ConvertByteDataToDouble(byte[] buffer, int length, bool byteOrder)
            {
            // The scratch array holds at most 20 bytes, so a column wider than 20 bytes cannot be
            // converted here. Bytes are taken as given when byteOrder is true, so the lowest byte
            // comes first.
            int[] val = new int[20];
            bool negative;
            double factor;
            double outval;

            for (int i = 0; i < length; i++)
                {
                if (byteOrder)
                    val[i] = buffer[i];
                else
                    val[i] = buffer[length - i - 1];
                }

            // The top bit of the most significant byte sets the sign. A negative value is rebuilt
            // by inverting every byte, adding one and negating the result, so the bytes FE FF give
            // -2 and FF FF give -1.
            negative = val[length - 1] > 127;
            if (negative)
                {
                for (int i = 0; i < length; i++)
                    {
                    val[i] = val[i] ^ 0xFF;
                    }
                }

            factor = 1.0;
            outval = 0.0;
            // The bytes are summed in base 256. For example, the bytes 34 12 give 0x12 * 256 +
            // 0x34 = 4660.
            for (int i = 0; i < length; i++)
                {
                outval = outval + (val[i] * factor);
                factor = factor * 0x100;
                }

            if (negative)
                outval = -outval - 1.0;

            return outval;
            }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If set to true, dispose of aggregate objects.</param>
        protected void Dispose(bool disposing)
            {
            // Disposing stops the collector and resumes the instrument background. No finalizer
            // does this, so Dispose must be called.
            if (disposing)
                Stop();
            }

        #endregion // File Conversion

        #endregion // Public Functions

        #region imports

        /// <summary>
        /// Finds the window.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <param name="windowName">Name of the window.</param>
        /// <returns></returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string className, string windowName);

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="hWnd">The handle.</param>
        /// <param name="msg">The MSG.</param>
        /// <param name="wParam">The parameter.</param>
        /// <param name="lParam">The parameter.</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, long wParam, long lParam);

        /// <summary>
        /// Adds the global atom.
        /// </summary>
        /// <param name="atomName">Name of the atom.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern short GlobalAddAtom(string atomName);

        /// <summary>
        /// Sends the message timeout.
        /// </summary>
        /// <param name="windowHandle">The window handle.</param>
        /// <param name="msg">The message.</param>
        /// <param name="wParam">The parameter.</param>
        /// <param name="lParam">The parameter.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageTimeout(IntPtr windowHandle, uint msg, IntPtr wParam, IntPtr lParam,
            SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

        #endregion // imports

        #endregion // Methods
    }//class    transientdatacollector
    }//namespace
