/*
 * Calibrates the instrument's asphalt temperature reading against an external digital voltmeter
 * that measures resistance through a native library. DoPerformCalibration connects to the meter,
 * prepares the instrument, and then runs PerformTemperatureCalibration. That method steps through
 * the temperature points, averaging about 60 seconds of meter readings at each one.
 * CalculateResults then fits a straight line to the points and derives the span and offset.
 * Connection is asynchronous: the calling thread waits on _connectedEvent until a native callback,
 * routed through the static HandlersForCallBack queue, reports success, a wrong meter mode, or
 * that every serial port has been tried. The shared FailReason property carries the outcome
 * between the two threads.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using System.Threading;

    using CalroVex.InstrumentARComms;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.Variables;
    using Microsoft.Win32;

    using static CalroVex.Utils.MainApp;

    internal class AutoAsphaltTemperatureCalibrationHandler : AsphaltTemperatureCalibrationHandlerBase
    {
        /// <summary>
        /// Value names read under CalibrationSettingsKey by LoadDeviceSettings.
        /// </summary>
        private const string DeviceKey = "Device";
        private const string PortNumberKey = "Port";
        private const string BaudRateKey = "BaudRate";

        /// <summary>
        /// Serial framing values passed unchanged to ConnectDVM64 on every connection attempt.
        /// </summary>
        private const int DataBits = 8;
        private const int StopBits = 0;
        private const int NoParity = 0;

        private const string DefaultDevice = "Agilent U1251A";

        /// <summary>
        /// FIFO of handlers waiting for a connect callback. The native callback carries no handler
        /// context, so the static OnConnect hands each callback to the oldest entry.
        /// </summary>
        private static readonly List<AutoAsphaltTemperatureCalibrationHandler> HandlersForCallBack =
            new List<AutoAsphaltTemperatureCalibrationHandler>();

        /// <summary>
        /// Held in a static field so the delegate stays reachable by the garbage collector while
        /// native code may still call it after ConnectDVM64 returns.
        /// </summary>
        private static NativeMethods.CallBackDelegate _callBack;

        /// <summary>
        /// COM port numbers found in the registry, tried in order; an empty list makes the
        /// configured _portNumber the only port tried.
        /// </summary>
        private List<int> _availablePorts;

        /// <summary>
        /// Index into _availablePorts of the port most recently tried; TryNextPort advances it.
        /// </summary>
        private int _lastPortTriedIndex;

        /// <summary>
        /// Readings for the current point only; CollectData clears it before each collection.
        /// </summary>
        private readonly List<NativeMethods.DVMREADING> _readings = new List<NativeMethods.DVMREADING>();
        /// <summary>
        /// Manual-reset event the calibration thread blocks on after starting a connection; it is
        /// set on success, on wrong meter mode and when all ports are exhausted.
        /// </summary>
        private readonly ManualResetEvent _connectedEvent = new ManualResetEvent(false);

        private int _portNumber;
        private int _baudRate;

        private string _deviceName;

        /// <summary>
        /// Native meter handle; IntPtr.Zero means none is held.
        /// </summary>
        private IntPtr _voltmeter;

        /// <summary>
        /// Scalars are finished before LoadDeviceSettings reads the device name, port and baud rate
        /// from user preferences.
        /// </summary>
        public AutoAsphaltTemperatureCalibrationHandler(IInstrumentAr instrument)
            : base(instrument)
        {
            OnFinishInitializingScalars();
            LoadDeviceSettings();
        }

        public override bool VerifyingTemperature { get; set; }

        protected override string CalibrationName
        {
            get
            {
                return "Auto asphalt";
            }
        }

        protected override string PreRampPrompt
        {
            get
            {
                return Properties.Resources.AutoAsphaltConnectPrompt;
            }
        }

        /// <summary>
        /// Fixed loading and gap limits for this calibration, read by the base class.
        /// </summary>
        protected override double NormalForce
        {
            get
            {
                return 5.0;
            }
        }

        protected override double NormalForceTolerance
        {
            get
            {
                return 0.2;
            }
        }

        protected override double GapChangeLimitDown
        {
            get
            {
                return 0.01;
            }
        }

        protected override double GapChangeLimitUp
        {
            get
            {
                return 0.01;
            }
        }

        /// <summary>
        /// A non-null LocalNotificationMessage overrides the default resource text.
        /// </summary>
        protected override string NotificationMessageCalibrated
        {
            get
            {
                return
                    LocalNotificationMessage
                    ?? Properties.Resources.AutoAsphaltTemperatureCalibrated;
            }
        }

        /// <summary>
        /// A LocalNotificationNumber of 0 counts as unset and selects the default number.
        /// </summary>
        protected override ushort NotificationNumberCalibrated
        {
            get
            {
                return
                    LocalNotificationNumber == 0
                        ? Properties.NotificationNumber.NotifyAutoAsphaltTemperatureCalibrated
                        : LocalNotificationNumber;
            }
        }

        protected override int TimeEstimatePerPoint
        {
            get
            {
                // Ceiling of an integral value, so the per-point estimate is 360.
                return (int)Math.Ceiling(360.0);
            }
        }

        /// <summary>
        /// The calibration date is stamped only for a successful calibration run; a verification
        /// run leaves it unchanged.
        /// </summary>
        public override void Accept()
        {
            if (FailReason.IsNoError && !VerifyingTemperature)
            {
                InstrumentLocal.AutoAsphaltCalibrationDate = DateTime.Now;
            }

            base.Accept();
        }

        protected override void PerformCalibration()
        {
            DoPerformCalibration(VerifyingTemperature);
        }

        /// <summary>
        /// Each step receives the previous failReason and passes it through once it fails, so later
        /// steps are skipped. The finally block restores instrument settings, stops monitoring,
        /// reports completion and releases the meter on every path, including an exception. A
        /// NullReferenceException is reported as UserAbort.
        /// </summary>
        private void DoPerformCalibration(bool isVerification = false)
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            try
            {
                SaveSettings();
                CreateResults();
                SetSubState(AsphaltTemperatureCalibrationSubState.Idle, (int)StepSettings.None);
                OnCalibrationStarted();

                failReason = RememberInstrumentSettings();
                IsWaitingForMsgAck = false;

                failReason = ConnectToDvm(failReason);

                if (CheckContinue(failReason))
                {
                    // Verification runs with the current Span and Offset. A calibration run uses
                    // span 1.0 and offset 0.0, which leaves readings unchanged.
                    failReason = isVerification
                                     ? InitializeInstrumentForCalibration(Span, Offset, failReason)
                                     : InitializeInstrumentForCalibration(1.0, 0.0, failReason);

                    failReason = LoadProbe(failReason);

                    if (CheckContinue(failReason))
                    {
                        Trace.WriteLine("PerformTemperatureCalibration");
                        failReason = PerformTemperatureCalibration();
                    }

                    if (CheckContinue(failReason))
                    {
                        Trace.WriteLine("Calcresults");
                        failReason = CalculateResults(isVerification);
                    }
                }

                Trace.WriteLine("Finish " + failReason);
            }
            catch (NullReferenceException)
            {
                failReason = ActualCommsError.UserAbort;
            }
            finally
            {
                failReason = ReinstateInstrumentSettings(failReason);
                StopMonitorTemperature();

                OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);

                ReleaseVoltmeter();

                // Success leaves only ReadyForReady enabled. Failure returns to the base class's
                // initial step settings.
                StepSettings settings = StepSettings.None;
                if (failReason.IsNoError)
                {
                    settings |= StepSettings.ReadyForReady;
                }
                else
                {
                    settings = (StepSettings)AsphaltTemperatureCalibrationHandlerBase.InitialSettings;
                }

                SetSubState(AsphaltTemperatureCalibrationSubState.Idle, (int)settings);

                FailReason = failReason;
            }
        }

        /// <summary>
        /// For each point, the method sets the temperature, collects meter readings and stores
        /// three columns: set temperature, temperature converted from resistance, and average
        /// resistance. The loop stops at the first failure, so row indices match pointCounter.
        /// </summary>
        protected virtual ActualCommsError PerformTemperatureCalibration()
        {
            SetSubState(AsphaltTemperatureCalibrationSubState.Calibrating, (int)(StepSettings.ReadyForPause | StepSettings.ReadyForAbort));
            
            ResultsMatrix matrix = ((IResultsZoneMain)ResultsFile[0]).Matrix;
            InitializeProgressBar();

            ActualCommsError failReason = ActualCommsError.NoError;

            _readings.Clear();
            for (int pointCounter = 0; pointCounter < NumberOfPoints && CheckContinue(failReason); pointCounter++)
            {
                OnPointStarted(pointCounter);
                double temp;

                using (Transaction.On(ScalarPool))
                {
                    UpdateProgressBar(pointCounter);
                }

                temp = SetTemperature(
                    pointCounter,
                    InstrumentLocal.TemperatureControlBackground,
                    string.Format(CultureInfo.CurrentCulture, Properties.Resources.SettingTemperaturePoint, pointCounter + 1, NumberOfPoints),
                    (int)StepSettings.ReadyForPause,
                    ref failReason);

                if (CheckContinue(failReason))
                {
                    Trace.WriteLine("Reading data " + DateTime.Now);
                    ShowStatus(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ReadingData, (pointCounter + 1), NumberOfPoints));

                    // CountingTime is true only while meter data is being collected for this
                    // point.
                    CountingTime = true;
                    failReason = CollectData();

                    if (CheckContinue(failReason))
                    {
                        Trace.WriteLine("After Reading data " + DateTime.Now);

                        double averageImpedance;
                        // The temperature converted from the averaged reading, with the average
                        // itself returned through averageImpedance.
                        double adjustTemp = CalculatePointResults(out averageImpedance);

                        matrix.AddPoint();
                        matrix.SetValue(
                            VariableConstants.Temperature,
                            pointCounter,
                            temp,
                            FromExperiment.Value);
                        matrix.SetValue(
                            ARVariableConstants.UHPAdjustmentTemperature,
                            pointCounter,
                            adjustTemp,
                            FromExperiment.Value);
                        matrix.SetValue(
                            ARVariableConstants.ARAverageImpedance,
                            pointCounter,
                            averageImpedance,
                            FromExperiment.Value);

                        Trace.WriteLine(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Data temp {0} impedance {1} adjusttemp {2} ",
                                temp,
                                averageImpedance,
                                adjustTemp));
                    }

                    CountingTime = false;
                }

                OnPointCompleted();
            }

            return failReason;
        }

        /// <summary>
        /// Reads back the ARAverageImpedance column written for this point by
        /// PerformTemperatureCalibration.
        /// </summary>
        protected override double GetImpedance(int pointNumber)
        {
            return ((IResultsZoneMain)ResultsFile[0]).Matrix.GetDouble(
                ARVariableConstants.ARAverageImpedance, pointNumber);
        }

        /// <summary>
        /// Averages the resistance readings of the current point and converts the result to
        /// temperature. For example, readings 100.0 and 102.0 give 101.0. With no readings the
        /// average is 0.0, and that value is still converted.
        /// </summary>
        protected double CalculatePointResults(out double averageImpedance)
        {
            double averageReading = 0.0;

            if (_readings.Count > 0)
            {
                double sumReading = 0.0;

                foreach (NativeMethods.DVMREADING reading in _readings)
                {
                    sumReading += reading.Value;
                }

                averageReading = sumReading / _readings.Count;
            }

            averageImpedance = averageReading;

            return ConvertResistanceToTemperature(averageReading);
        }

        /// <summary>
        /// Fits a straight line y = Slope·x + Yield to each point's temperature (x) and adjustment
        /// (y). It then inverts the line to x = span·y + offset. For example, slope 2 and yield 4
        /// give span 0.5 and offset −2. A zero slope gives span 0 and offset equal to Yield.
        /// </summary>
        protected ActualCommsError CalculateResults(bool isVerification = false)
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            RollingStraightLineFit fit =
                new RollingStraightLineFit();

            using (Transaction.On(ResultsFile))
            {
                IResultsZone dataZone = ResultsFile[0];

                int pointCount = ((IResultsZoneMain)dataZone).Matrix.PointCount;

                IResultsZone fitResultsZone = AddZone("Fit");

                for (int pointCounter = 0; pointCounter < pointCount; pointCounter++)
                {
                    double temperature = GetTemperature(pointCounter);
                    double adjustment = GetAdjustment(pointCounter);

                    fit.AddPoint(temperature, adjustment);
                }

                double span = DoubleRange.IsValueZero(fit.Slope) ? 0.0 : 1.0 / fit.Slope;
                double offset = DoubleRange.IsValueZero(fit.Slope) ? fit.Yield : -fit.Yield / fit.Slope;
                double regression = fit.Regression;

                AddFitLineToZone(dataZone, fit, fitResultsZone);

                // Only a calibration run stores span and offset and checks their ranges. A
                // verification run records just the regression.
                if (!isVerification)
                {
                    using (Transaction.On(ScalarPool))
                    {
                        NewRegression = regression;
                        Span = span;
                        Offset = offset;
                    }

                    failReason = CheckSpanAndOffset(span, offset);
                }
                else
                {
                    using (Transaction.On(ScalarPool))
                    {
                        NewRegression = regression;
                    }
                }
            }

            return failReason;
        }

        /// <summary>
        /// Reads the registry values under HARDWARE\DEVICEMAP\SERIALCOMM, each holding a port name.
        /// The names are trimmed and upper-cased. "COM3" yields 3. A bare "COM" or a suffix with a
        /// sign or spaces fails NumberStyles.None parsing and is skipped. A missing key returns an
        /// empty list.
        /// </summary>
        private static List<int> EnumeratePorts()
        {
            List<int> ports = new List<int>();

            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM");

            if (registryKey != null)
            {
                string[] names = registryKey.GetValueNames();

                foreach (string name in names)
                {
                    string portName = (string)registryKey.GetValue(name, string.Empty);

                    portName = portName.Trim();
                    portName = portName.ToUpper(CultureInfo.InvariantCulture);

                    if (portName.StartsWith("COM"))
                    {
                        int portNumber;
                        if (int.TryParse(
                            portName.Substring(3),
                            NumberStyles.None,
                            CultureInfo.InvariantCulture,
                            out portNumber))
                        {
                            ports.Add(portNumber);
                        }
                    }
                }

                registryKey.Close();
            }

            return ports;
        }

        /// <summary>
        /// Native callback entry. It removes the oldest queued handler and forwards the result to
        /// it. A callback with an empty queue is only traced.
        /// </summary>
        private static void OnConnect(uint nId, int success, IntPtr parameter)
        {
            Trace.WriteLine("OnConnect " + success);
            if (HandlersForCallBack.Count > 0)
            {
                AutoAsphaltTemperatureCalibrationHandler handler = HandlersForCallBack[0];
                HandlersForCallBack.RemoveAt(0);
                handler.OnConnect(success);
            }
        }

        /// <summary>
        /// Starts connecting on the first enumerated port, trying later ports synchronously while
        /// ConnectDVM64 refuses to start. It then blocks on _connectedEvent until the callback path
        /// finishes. With no enumerated ports, only the configured port is tried. If that attempt
        /// cannot start, the error is set without waiting.
        /// </summary>
        private ActualCommsError ConnectToDvm(ActualCommsError failReason)
        {
            if (CheckContinue(failReason))
            {
                // Cleared here because the callback thread and TryNextPort report failures only
                // through FailReason.
                FailReason = ActualCommsError.NoError;
                try
                {

                    _voltmeter = NativeMethods.CreateDVM64(_deviceName);

                    if (_voltmeter != IntPtr.Zero)
                    {
                        SetSubState(
                            AsphaltTemperatureCalibrationSubState.ConnectToVoltmeter,
                            (int)StepSettings.ReadyForBack);

                        ShowStatus(Properties.Resources.AutoAsphaltConnectingToVoltmeter);

                        _availablePorts = EnumeratePorts();

                        _lastPortTriedIndex = 0;
                        // Reset before any attempt so a signal left from an earlier run cannot end
                        // the wait early.
                        _connectedEvent.Reset();

                        if (_availablePorts.Count > 0)
                        {
                            if (!ConnectToDvm(_availablePorts[_lastPortTriedIndex]))
                            {
                                while (CheckContinue(FailReason))
                                {
                                    if (TryNextPort())
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!ConnectToDvm(_portNumber))
                            {
                                FailReason = new ActualCommsError((ushort)CustomError.Intialization,
                                    Properties.Resources.AutoAsphaltFailConnectVoltmeter,
                                    String.Empty);
                            }
                        }

                        if (FailReason.IsNoError)
                        {
                            _connectedEvent.WaitOne();
                        }
                    }
                    else
                    {
                        FailReason = new ActualCommsError(
                            (ushort)CustomError.FailCreate,
                            Properties.Resources.AutoAsphaltFailCreateVoltmeter,
                            String.Empty);
                    }
                }
                catch(DllNotFoundException)
                {
                    FailReason = new ActualCommsError(
                        (ushort)CustomError.FailCreateDll,
                        Properties.Resources.AutoAsphaltDllMissing,
                        String.Empty);
                }

                // The result decided on either thread is copied back for the caller.
                failReason = FailReason;
            }

            return failReason;
        }

        /// <summary>
        /// Queues this handler before calling the library so the callback can find it. If the
        /// library refuses to start, the entry just added is removed again. Returns whether an
        /// attempt is now pending.
        /// </summary>
        private bool ConnectToDvm(int portNumberToTry)
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture,
                "Opening DVM on port {0} at {1} [bps]", portNumberToTry, _baudRate));

            _callBack = new NativeMethods.CallBackDelegate(AutoAsphaltTemperatureCalibrationHandler.OnConnect);
            HandlersForCallBack.Add(this);

            bool connecting = NativeMethods.ConnectDVM64(
                _voltmeter,
                portNumberToTry,
                _baudRate,
                DataBits,
                StopBits,
                NoParity,
                _callBack,
                0,
                IntPtr.Zero);

            if (!connecting)
            {
                HandlersForCallBack.RemoveAt(HandlersForCallBack.LastIndexOf(this));
            }

            return connecting;
        }

        /// <summary>
        /// Runs on the callback path. A connection counts only when the meter reports two-wire
        /// resistance mode. Any other mode sets WrongVoltmeterMode and still releases the waiting
        /// thread. A failed connection moves on to the next port until an attempt starts or the
        /// ports run out.
        /// </summary>
        private void OnConnect(int success)
        {
            Trace.WriteLine("object OnConnect " + success);

            if (success != 0)
            {
                NativeMethods.DVMFunction function = (NativeMethods.DVMFunction)NativeMethods.GetDVMFunction64(_voltmeter);

                if (function == NativeMethods.DVMFunction.f_ohm2w)
                {
                    _connectedEvent.Set();
                }
                else
                {
                    FailReason = new ActualCommsError(
                        (ushort)CustomError.WrongVoltmeterMode,
                        Properties.Resources.AutoAsphaltVoltmeterWrongMode,
                        String.Empty);

                    _connectedEvent.Set();
                }
            }
            else
            {
                while (CheckContinue(FailReason))
                {
                    if (TryNextPort())
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves to the next enumerated port and starts connecting. With 3 ports, indices go 0→1→2;
        /// at 2 the list is exhausted, so the method sets the failure and the event. With no
        /// enumerated ports it fails at once. It returns true only when a new attempt is pending.
        /// </summary>
        private bool TryNextPort()
        {
            bool result = false;
            Trace.WriteLine("Try next port " + _lastPortTriedIndex + " count " + _availablePorts.Count);
            if (_lastPortTriedIndex < _availablePorts.Count - 1)
            {
                _lastPortTriedIndex++;
                result = ConnectToDvm(_availablePorts[_lastPortTriedIndex]);
            }
            else
            {
                Trace.WriteLine("All ports tried and not found");
                FailReason = new ActualCommsError(
                    (ushort)CustomError.Intialization,
                    Properties.Resources.AutoAsphaltFailConnectVoltmeter,
                    String.Empty);

                _connectedEvent.Set();
            }

            return result;
        }

        /// <summary>
        /// Repeats wait-then-read until 60 seconds of UTC time have passed or the wait fails. The
        /// do-while guarantees at least one wait. The number of readings depends on the wait
        /// handler's interval.
        /// </summary>
        private ActualCommsError CollectData()
        {
            _readings.Clear();

            ActualCommsError failReason;
            DateTime timeOut = DateTime.UtcNow + new TimeSpan(0, 0, 60);

            Trace.WriteLine("Wait " + timeOut.ToLongTimeString() + " now " + DateTime.Now.ToLongTimeString());
            using (WaitTimeHandler waitTimeHandler = new WaitTimeHandler(0.1,
                Properties.Resources.StatusCalibrating, AllowUserOverride.No, InstrumentLocal))
            {
                Trace.WriteLine("Wait finished " + DateTime.Now.ToLongTimeString());
                do
                {
                    failReason = waitTimeHandler.Wait();

                    if (CheckContinue(failReason))
                    {
                        ReadValue();
                    }
                }
                while (DateTime.UtcNow < timeOut && CheckContinue(failReason));
            }

            return failReason;
        }

        /// <summary>
        /// Appends one reading from the library to _readings for averaging.
        /// </summary>
        private void ReadValue()
        {
            NativeMethods.DVMREADING reading;
            NativeMethods.GetDVMValue64(_voltmeter, out reading);

            Trace.WriteLine("Read value " + reading.Value);
            _readings.Add(reading);
        }

        private void LoadDeviceSettings()
        {
            // Defaults apply when no user setting exists: port 1 and 9600 baud.
            _deviceName = (string)App.Prefs.GetUserSetting(CalibrationSettingsKey, DeviceKey, DefaultDevice);
            _portNumber = (int)App.Prefs.GetUserSetting(CalibrationSettingsKey, PortNumberKey, 1);
            _baudRate = (int)App.Prefs.GetUserSetting(CalibrationSettingsKey, BaudRateKey, 9600);
        }

        /// <summary>
        /// Checks an offset against the range tied to OffsetId, using the gap temperature
        /// compensation message and the OffsetOutOfRange code.
        /// </summary>
        public static ActualCommsError GetInvalidOffsetValueReason(double value)
        {
            return GetInvalidValueReason(
                value, OffsetId, Properties.Resources.GapTemperatureCompensationValueOutOfRange, (ushort)CustomError.OffsetOutOfRange);
        }

        /// <summary>
        /// The event is closed only on explicit disposal; the base class is disposed afterwards in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                if(_connectedEvent != null)
                {
                    _connectedEvent.Close();
                }
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Releases the meter handle; ReleaseVoltmeter makes this harmless if the handle is already
        /// released.
        /// </summary>
        protected override void Disconnect()
        {
            ReleaseVoltmeter();
        }

        /// <summary>
        /// Zeroing the handle after release makes repeat calls no-ops. Both Disconnect and the
        /// calibration's finally block call it.
        /// </summary>
        private void ReleaseVoltmeter()
        {
            if (_voltmeter != IntPtr.Zero)
            {
                NativeMethods.ReleaseDVM64(_voltmeter);
                _voltmeter = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Entry points of the native digital voltmeter library (DVM64.dll, not in the tree). Only
        /// the calls this handler makes are declared.
        /// </summary>
        private static class NativeMethods
        {
            private const string DvmDll = "DVM64.dll";

            /// <summary>
            /// Called by the library when a connection attempt ends; success is non-zero when the
            /// meter answered, and parameter is the value passed to ConnectDVM64.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void CallBackDelegate(uint nId, int success, IntPtr parameter);

            /// <summary>
            /// Measuring function the meter is set to. Only two-wire resistance is used here.
            /// </summary>
            public enum DVMFunction
            {
                f_unknown = 0,
                f_ohm2w = 1,
            }

            /// <summary>
            /// One reading from the meter.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct DVMREADING
            {
                public double Value;
            }

            /// <summary>
            /// Ansi marshalling with best-fit mapping off and ThrowOnUnmappableChar set makes a
            /// device name with characters outside the ANSI code page throw rather than being
            /// replaced.
            /// </summary>
            [DllImport(DvmDll, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
            public static extern IntPtr CreateDVM64(string deviceName);

            /// <summary>
            /// The return value is marshalled as a 4-byte Win32 BOOL. true means an attempt was
            /// started and its result will arrive through callBack.
            /// </summary>
            [DllImport(DvmDll)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ConnectDVM64(
                IntPtr voltmeter,
                int portNumber,
                int baudRate,
                int dataBits,
                int stopBits,
                int parity,
                CallBackDelegate callBack,
                int callBackData,
                IntPtr window);

            /// <summary>
            /// Returns the meter's current function as an int; OnConnect casts it to DVMFunction.
            /// </summary>
            [DllImport(DvmDll)]
            public static extern int GetDVMFunction64(IntPtr voltmeter);

            /// <summary>
            /// Fills the caller's struct with the meter's current reading.
            /// </summary>
            [DllImport(DvmDll)]
            public static extern void GetDVMValue64(IntPtr voltmeter, out DVMREADING reading);

            /// <summary>
            /// Frees the handle returned by CreateDVM64.
            /// </summary>
            [DllImport(DvmDll)]
            public static extern void ReleaseDVM64(IntPtr voltmeter);
        }
    }
}
