namespace CalroVex.CommonComponents.InstrumentAR
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using System.Threading;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
    using CalroVex.CommonComponents.InstrumentAR.Interfaces;
    using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARComms;
    using CalroVex.Common.General.ModalDialogSentinel;
    using Utils;
    using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
    using System.Windows.Forms;

    ///<summary>
    /// Temperature part of AR-XXXX
    ///</summary>
    ///<seealso cref="InstrumentAR.ArControlBase" />
    ///<seealso cref="CalroVex.CommonComponents.InstrumentAR.Interfaces.IArTemperatureControl" />
    internal class ArTemperatureControl : ArControlBase, IArOvenCameraControl, IArTemperatureControl, IArTemperatureControlBackground, IArTemperatureControlMonitor, RequestCenter.IRequestHandler
    {
        #region Fields

        // the following four are background on commands:
        // ?TMXSET
        // ?TMNSET
        // TEMP XFER HI
        // TEMP XFER LO

        /// <summary>
        /// This is well known in that SuperValue.GetDouble calls translate Kelvin in RE 1 into Celsius in RE 2.
        /// So, in order to be able to <see cref="CheckValueInRange"/> between the user set point specified in RE 2 Celcius
        /// and the commanded against <see cref="TemperatureSetPointId"/> limits expressed in Kelvin, we keep several different
        /// value definitions - one for getting the new user commanded setpoint and one for wiring
        /// </summary>
        private static readonly RefreshValueDefinition LocalCurrentTemperatureValueDefinition = new RefreshValueDefinition("READ TEMP", ARScalarIds.ARTemperature, 1, 0.0, true, 1);
        #endregion Fields

        #region Member Fields

        private static readonly Guid TemperatureBucketGuid = new Guid("53A13B9E-4210-427d-88AE-77D89A0A1801");

        /// <summary>
        /// Cache identifier for the scalar whose value is set from temperature system
        /// </summary>
        private static readonly Guid CurrentTemperatureId = ARScalarIds.ARTemperature;

        private static readonly Guid TemperatureSetPointId = ARScalarIds.ARTemperatureSetPoint;

        private static readonly Guid TemperatureUserSetPointId = ARScalarIds.ARTemperatureUserSetPoint;

        private static readonly Guid TemperatureSystemReadId = ARScalarIds.ARTemperatureSystemRead;

        private static readonly Guid TemperatureSpanId = ARScalarIds.CurrentTemperatureSystemSpan;

        private static readonly Guid TemperatureOffsetId = ARScalarIds.CurrentTemperatureSystemOffset;

        private static readonly Guid TemperatureCompensationId = ARScalarIds.CurrentTemperatureSystemCompensation;

        /// <summary>
        /// Is upper temperature system fitted
        /// </summary>
        private static readonly Guid UpperTemperatureSystemFittedId = ARScalarIds.ARUpperTemperatureSystemFitted;

        /// <summary>
        /// Min temperature float
        /// </summary>
        private static readonly Guid MinTemperatureId = ARScalarIds.ARMinTemperature;

        /// <summary>
        /// Max temperature float
        /// </summary>
        private static readonly Guid MaxTemperatureId = ARScalarIds.ARMaxTemperature;

        /// <summary>
        /// Temperature panel status
        /// </summary>
        private static readonly Guid TemperatureStatusId = ARScalarIds.ARTemperaturePanelStatus;

        /// <summary>
        /// This is a value define of cache variable belonging to temperature control.
        /// This value define is used together with ?SET TEMP instrument command, and the value defined
        /// in this entry is automatically kept up to date. The purpose of this entry is to only refresh this entry,
        /// and not all other temperature control entries. This value, in contrast to all other fields in this entry is
        /// (due to the workings of the AR comms protocol) not valid while the motor is running.
        /// </summary>
        private static readonly RefreshValueDefinition TemperatureSetPointValueDefinition
            = new RefreshValueDefinition("READ SETTEMP", TemperatureSetPointId, 1, true) { IsOptionalValue = true };

        private static readonly Guid HumidityUserSetPointId = ARScalarIds.ArHumidityUserSetPoint;

        private static readonly Guid HumidityCommandedSetPointId = ARScalarIds.ArHumiditySetPoint;

        private static readonly RefreshValueDefinition HumiditySetPointValueDefinition = new RefreshValueDefinition("READ SETHUMIDITY", HumidityCommandedSetPointId, 1, true) { IsOptionalValue = true };

        /// <summary>
        /// Current read the current temperature system - basically this is checking + -
        /// and if the temperaturesystem is missing the setting is -1
        /// </summary>
        private static readonly RefreshValueDefinition CurrentTemperatureSystemDefinition
            = new RefreshValueDefinition("TCALACTIVE", new Guid[] { ArTemperatureControlHelper.TemperatureSystemControlId, TemperatureSystemReadId }, 1, false);

        /// <summary>
        /// Whether or not the upper temperature system is fitted
        /// </summary>
        private static readonly RefreshValueDefinition UpperTemperatureSystemFittedDefinition = new RefreshValueDefinition("UTSFITTED", UpperTemperatureSystemFittedId, 1, false);

        #endregion Member Fields

        #region Constructor, Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="ArTemperatureControl"/> class.
        /// </summary>
        /// <param name="instrument">the AR instrument</param>
        public ArTemperatureControl(ArInstrument instrument)
            : base(instrument, TemperatureBucketGuid)
        {
            // Construction fails here if the instrument is offline, before any bucket entry or
            // event subscription is made.
            CheckInstrumentOnline(Properties.ExceptionResources.ArTemperatureControl_ArTemperatureControl_temperature);

            // initScalars subscribes to bucket changes that can raise
            // CurrentTemperatureSystemChanged, and that handler replaces the wrapper. The
            // constructor sets the default wrapper afterwards if none was set, so the property is
            // never null once construction ends.
            initScalars();

            // do this before we start listening to things - by reading there must now always be a TemperatureSystemWrapper instance
            if (TemperatureSystemWrapper == null)
            {
                TemperatureSystemWrapper = new OtherTemperatureSystem();
            }
            // Registered last, once the scalars and the wrapper are in place, so a request from
            // the RequestCenter never finds the control half built.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }
        /// <summary>
        /// Occurs when the temperature system changed.
        /// The <see cref="TemperatureSystemConnected" />becomes <see langword="true" /> if
        /// there was a new temperature system added however.
        /// Otherwise it becomes false, i.e. if there was an existing temperature
        /// system removed.
        /// </summary>
        public event EventHandler<TemperatureSystemChangedEventArgs> TemperatureSystemChanged;

        /// <summary>
        /// Occurs when the temperature range is changed
        /// </summary>
        public event EventHandler<TemperatureSystemChangedEventArgs> TemperatureRangeChanged;

        /// <summary>
        /// Gets the  current temperature <see cref="RefreshValueDefinition" />
        /// </summary>
        /// <value>The current temperature value definition</value>
        public static RefreshValueDefinition CurrentTemperatureValueDefinition
        {
            get { return LocalCurrentTemperatureValueDefinition; }
        }

        /// <summary>
        /// Gets the current temperature set point <see cref="RefreshValueDefinition" />
        /// </summary>
        /// <value>The current temperature set point value definition</value>
        public static RefreshValueDefinition CurrentTemperatureSetPointValueDefinition
        {
            get { return TemperatureSetPointValueDefinition; }
        }

        /// <summary>
        /// Gets the current temperature value
        /// </summary>
        /// <value>The current temperature value</value>
        public double CurrentTemperature
        {
            get { return GetDouble(CurrentTemperatureId); }
        }

        /// <summary>
        /// Gets the current temperature set point
        /// </summary>
        /// <value>The current temperature set point</value>
        public double CurrentTemperatureSetPoint
        {
            get { return GetDouble(TemperatureSetPointId); }
        }

        /// <summary>
        /// Gets the current temperature system
        /// </summary>
        /// <value>The current temperature system</value>
        public TemperatureSystem CurrentTemperatureSystem
        {
            get { return (TemperatureSystem)GetInt(ArTemperatureControlHelper.TemperatureSystemControlId); }
        }

        /// <summary>
        /// Gets the current temperature system
        /// </summary>
        /// <value>The current temperature system</value>
        public TemperatureSystem CurrentReadTemperatureSystem
        {
            get { return (TemperatureSystem)GetInt(TemperatureSystemReadId); }
        }

        /// <summary>
        /// Gets the current temperature system name
        /// </summary>
        /// <value>The current temperature system name</value>
        public string CurrentTemperatureSystemName
        {
            get
            {
                return GetTemperatureSystemName(CurrentTemperatureSystem, OspLowerGeometryDetected(Instrument));
            }
        }

        /// <summary>
        /// Returns if OSP lower geometry is detected by the motor
        /// </summary>
        /// <param name="instrument">Instrument object</param>
        public static bool OspLowerGeometryDetected(ArInstrument instrument)
        {
            return ((OspAccessoryStatus)instrument.RequiredControl.OspAccessoryStatus) != OspAccessoryStatus.NotConnected;
        }

        /// <summary>
        /// Get the temperature system name
        /// </summary>
        /// <param name="temperatureSystem">temperature system</param>
        /// <param name="ospLowerGeometryDetected">OSP lower geometry detected</param>
        public static string GetTemperatureSystemName(TemperatureSystem temperatureSystem, bool ospLowerGeometryDetected)
        {
            // An oven in solid sample mode gets the OSP name only while the OSP accessory reports
            // something other than NotConnected.
            if (temperatureSystem == TemperatureSystem.OvenSolidSampleMode && ospLowerGeometryDetected)
            {
                return Properties.Resources.TemperatureSystemNameOvenOsp;
            }
            else
            {
                // use the ScalarManager2 since this static methods cannot use ResourceManagerInstrumentAR.
                ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(ArTemperatureControlHelper.TemperatureSystemControlId);
                // Throws through CheckParameter if no variable is registered for the system
                // scalar.
                var variable = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.Id);
                CheckParameter.ForNull(variable, "variable");
                return variable.Format((double)temperatureSystem, ApplicationSupport.ApplicationHelper.VariablePreferences, null, false, 0, false);
            }
        }

        /// <summary>
        /// Gets the current temperature system name for the status tab
        /// </summary>
        /// <value>The current temperature system name for the status tab</value>
        public string CurrentTemperatureSystemForStatus
        {
            get
            {
                var variable = ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(ARVariableConstants.ARTemperatureSystemForStatus);
                CheckParameter.ForNull(variable, "variable");
                return variable.Format((double)CurrentTemperatureSystem, ApplicationSupport.ApplicationHelper.VariablePreferences, null, false, 0, false);
            }
        }

        /// <summary>
        /// Gets the wrapper for the current temperature system
        /// </summary>
        /// <value>The temperature system wrapper</value>
        public ITemperatureSystem TemperatureSystemWrapper { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a temperature system (already) is connected
        /// </summary>
        /// <value><see langword="true" /> if a temperature system is connected; otherwise,<see langword="false" /></value>
        public bool TemperatureSystemConnected
        {
            // NotConnected and any value of zero or below count as "no system". Values 1 to 15
            // count as connected, as IsValidTemperatureSystem allows.
            get { return (int)CurrentTemperatureSystem > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether an upper temperature system is fitted
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is upper temperature system fitted]; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpperTemperatureSystemFitted
        {
            get { return GetBool(UpperTemperatureSystemFittedId); }
        }

        /// <summary>
        /// Gets a value indicating whether the temperature system is enabled.
        /// note that this is not documented to be set when in OVENSSAMODE
        /// </summary>
        /// <value><see langword="true" /> if the temperature system is enabled; otherwise, <see langword="false" /></value>
        public bool IsTemperatureSystemEnabled
        {
            get
            {
                double setPoint = GetDouble(TemperatureSetPointId);
                double userSetPoint = GetDouble(TemperatureUserSetPointId);

                // The system counts as enabled only while both the commanded and the user set
                // point hold numbers. A NaN in either one, for example a set point read that came
                // back empty, reports it as idle.
                return !double.IsNaN(setPoint) && !double.IsNaN(userSetPoint);
            }
        }

        /// <summary>
        /// Gets the available diagnostic signals
        /// </summary>
        /// <value>
        /// The available diagnostic signals
        /// </value>
        public DiagnosticSignals AvailableDiagnosticSignals
        {
            get
            {
                switch (CurrentTemperatureSystem)
                {
                    case TemperatureSystem.Upp:
                        return DiagnosticSignals.All;
                    case TemperatureSystem.Peltier:
                        return DiagnosticSignals.LppHeatSinkTemperature;
                    default:
                        return DiagnosticSignals.None;
                }
            }
        }

        /// <summary>
        /// Gets the temperature range
        /// </summary>
        /// <value>
        /// The temperature range
        /// </value>
        public DoubleRange TemperatureRange
        {
            get { return new DoubleRange(GetDouble(MinTemperatureId), GetDouble(MaxTemperatureId)); }
        }

        /// <summary>
        /// Gets or sets the camera light.
        /// </summary>
        /// <value>
        /// The camera light.
        /// </value>
        public int CameraLight
        {
            get { return CameraControl.CameraLight; }
            set { CameraControl.CameraLight = value; }
        }

        /// <summary>
        /// Gets or sets the camera light command.
        /// </summary>
        /// <value>
        /// The camera light command.
        /// </value>
        public int CameraLightCmd
        {
            get { return CameraControl.CameraLightCmd; }
            set { CameraControl.CameraLightCmd = value; }
        }

        /// <summary>
        /// Gets or sets the peripheral light.
        /// </summary>
        /// <value>
        /// The peripheral light.
        /// </value>
        public int PeripheralLight
        {
            get { return CameraControl.PeripheralLight; }
            set { CameraControl.PeripheralLight = value; }
        }

        /// <summary>
        /// Gets or sets the peripheral light command.
        /// </summary>
        /// <value>
        /// The peripheral light command.
        /// </value>
        public int PeripheralLightCmd
        {
            get { return CameraControl.PeripheralLightCmd; }
            set { CameraControl.PeripheralLightCmd = value; }
        }

        /// <summary>
        /// Gets the instrument loaded property OvenCameraConnected from the status group
        /// </summary>
        /// <value>
        ///   <c>true</c> if the Oven Camera physically present on instrument; otherwise, <c>false</c>.
        /// </value>
        public bool OvenCameraConnected
        {
            get
            {
                CheckParameter.ForNull(Instrument, null);
                return Instrument.RequiredControlInternal.OvenCameraConnected;
            }
        }
        #endregion Constructor, Dispose

        #region Public static methods

        public static InstrumentARComms.ActualCommsError RequestTemperatureCalibrationActiveValues(
            ArInstrument instrument,
            out TemperatureSystem controlTemperatureSystem,
            out TemperatureSystem readTemperatureSystem,
            CommsRequestFlags flags)
        {
            var request = new CommsValueRequest("TCALACTIVE", flags, instrument);

            controlTemperatureSystem = TemperatureSystem.NotConnected;
            readTemperatureSystem = TemperatureSystem.NotConnected;

            var error = request.Request();
            if (error.IsNoError)
            {
                string[] values = request.SplitReply(0);
                // A reply with a field count other than two leaves both outputs at NotConnected
                // but keeps the comms result as no error.
                if (values.Length == 2)
                {
                    bool isValid = false;
                    int controlTemperatureSystemTemp;
                    if (CommsRequest.TryParse(values[0], out controlTemperatureSystemTemp))
                    {
                        int readTemperatureSystemTemp;
                        if (CommsRequest.TryParse(values[1], out readTemperatureSystemTemp))
                        {
                            if (IsValidTemperatureSystem(controlTemperatureSystemTemp) && IsValidTemperatureSystem(readTemperatureSystemTemp))
                            {
                                controlTemperatureSystem = (TemperatureSystem)controlTemperatureSystemTemp;
                                readTemperatureSystem = (TemperatureSystem)readTemperatureSystemTemp;
                                isValid = true;
                            }
                        }
                    }

                    // If either field fails to parse or falls outside the valid range, both
                    // outputs stay NotConnected and the caller gets InvalidCommsReply, which
                    // quotes the raw reply.
                    if (!isValid)
                    {
                        error = new ActualCommsError(
                            ArCommsErrorCode.InvalidCommsReply,
                            string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                Properties.Resources.InvalidCommsReply,
                                request.Command,
                                request.GetReply(0)),
                            request.Command);
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Determines whether or not [is valid temperature system] [the specified temperature system].
        /// </summary>
        /// <param name="temperatureSystem">The temperature system.</param>
        /// <returns></returns>
        public static bool IsValidTemperatureSystem(int temperatureSystem)
        {
            // The accepted codes run from NotConnected up to 15 inclusive. Any other code makes
            // the TCALACTIVE reply be treated as invalid.
            return temperatureSystem >= (int)TemperatureSystem.NotConnected &&
                temperatureSystem <= 15;
        }

        public static InstrumentARComms.ActualCommsError ReadUpperTemperatureSystemFitted(ArInstrument instrument, out bool isUpperTemperatureSystemFitted)
        {
            CheckParameter.ForNull(instrument, null);

            ActualCommsError error = ActualCommsError.NoError;
            isUpperTemperatureSystemFitted = false;

            if (instrument.SupportsUpperTemperatureSystem)
            {
                CommsValueRequest request = new CommsValueRequest("UTSFITTED", CommsRequestFlags.IsVolatile, instrument);
                error = request.Request();
                if (error.IsNoError)
                {
                    isUpperTemperatureSystemFitted = request.IntValue != 0;
                }
            }

            return error;
        }

        /// <summary>
        /// Method to make command with parameters
        /// </summary>
        /// <param name="temperatureSystem">The temperature system.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="span">The span.</param>
        /// <param name="gapTemperatureCompensation">The gap temperature compensation.</param>
        public static string MakeTemperatureCalibrationWriteCommand(TemperatureSystem temperatureSystem, double offset, double span, double gapTemperatureCompensation)
        {
            StringBuilder builder = new StringBuilder(ArInstrumentBase.MakeParameteredCommand("TCALWR", (int)temperatureSystem));
            builder.Append(" ");

            CommsRequest.AppendListValueForComms(offset, builder);
            CommsRequest.AppendListValueForComms(span, builder);
            // The compensation is stored scaled by 1e-6, as the TCALRD factors below show, so it
            // is sent back times 1e6. For example, 0.000002 is sent as 2.
            CommsRequest.AppendListValueForComms(gapTemperatureCompensation * 1e6, builder);
            return builder.ToString();
        }

        public static TemperatureControlCommand GetCommandFromTag(string tag)
        {
            TemperatureControlCommand command = TemperatureControlCommand.None;
            try
            {
                // Enum.Parse is case sensitive here, and also accepts numeric strings. An unknown
                // name is traced and gives None, which DoCommand ignores.
                command = (TemperatureControlCommand)Enum.Parse(typeof(TemperatureControlCommand), tag);
            }
            catch (ArgumentException)
            {
                Trace.WriteLine("ArTemperatureControl.GetCommandFromTag - tag is not command " + tag);
            }

            return command;
        }

        /// <summary>
        /// Executes a command based on the given command string
        /// </summary>
        /// <param name="command">The command to execute</param>
        public override void DoCommand(string command)
        {
            // Null, empty and unrecognised tags are ignored without any message.
            if (!string.IsNullOrEmpty(command))
            {
                TemperatureControlCommand tempControlCommand = GetCommandFromTag(command);
                if (tempControlCommand != TemperatureControlCommand.None)
                {
                    DoCommand(tempControlCommand);
                    return;
                }
            }
        }

        #endregion Public static methods

        #region Public methods

        /// <summary>
        /// Do a pre defined command
        /// </summary>
        /// <param name="command">the enum defining the command</param>
        /// <param name="displayWarning">if true, display warnings </param>
        public void DoCommand(TemperatureControlCommand command, bool displayWarning = false)
        {
            CheckParameter.ForNull(Instrument, null);
            // The last comms error is cleared first, so a failure reported after this call comes
            // from this command only.
            Instrument.Comms.ClearLastError();

            switch (command)
            {
                case TemperatureControlCommand.SetTemperature:
                    SendTemperature(displayWarning);
                    break;

                case TemperatureControlCommand.TemperatureSystemOff:
                    SetTemperatureSystemOff();
                    break;

                case TemperatureControlCommand.PurgeGasOnly:
                    SetPurgeGasOnly();
                    break;

                case TemperatureControlCommand.SetSpanAndOffset:
                    SetSpanAndOffset();
                    break;

                case TemperatureControlCommand.Fill:
                    FillBathUiThread();
                    break;

                case TemperatureControlCommand.Drain:
                    DrainBathUiThread();
                    break;

                case TemperatureControlCommand.SetHumidity:
                    SendHumidity();
                    break;
            }
        }

        /// <summary>
        /// Reads the temperature.
        /// </summary>
        /// <returns>The temperature from the instrument as a double- output engineering units</returns>
        /// <remarks>See the Instrument AR Specifications for more information</remarks>
        public CommsReply<double> ReadTemperature()
        {
            CommsValueRequest request = new CommsValueRequest("READ TEMP", CommsRequestFlags.IsVolatile, Instrument);
            request.Request();

            return request.GetDoubleReply();
        }

        /// <summary>
        /// Reads the set temperature.
        /// </summary>
        /// <returns>The temperature from the instrument as a double - output engineering units</returns>
        /// <remarks>See the Instrument AR Specifications for more information</remarks>
        public CommsReply<double> ReadSetTemperature()
        {
            CommsValueRequest request = new CommsValueRequest("READ SETTEMP", CommsRequestFlags.IsVolatile, Instrument);
            request.Request();
            return request.GetDoubleReply();
        }

        /// <summary>
        /// Sets the temperature.
        /// </summary>
        /// <param name="temperature">The temperature as a double(output eng. Units)</param>
        /// <returns>an error object</returns>
        /// <remarks>See the Instrument AR Specifications for more information</remarks>
        public ActualCommsError SetTemperature(double temperature)
        {
            CheckParameter.ForNull(Instrument, null);
            ActualCommsError error = Instrument.SendNewValue("SET TEMP", temperature, CommsRequestFlags.IsVolatile);

            if (error.IsNoError)
            {
                RequestUserSetPointOnBackgroundThread();
            }

            return error;
        }

        /// <summary>
        /// Sets the temperature and wait.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="doWait">if set to <c>true</c> [do wait].</param>
        /// <param name="soakTime">The soak time.</param>
        /// <param name="doAllowUserOverride">if set to <c>true</c> [do allow user override].</param>
        /// <param name="doShowTimeToGo">if set to <c>true</c> [do show time to go].</param>
        /// <param name="waitEvenIfInTolerance">if set to <c>true</c> [wait even if in tolerance].</param>
        /// <returns>The actual Comms Error</returns>
        public ActualCommsError SetTemperatureAndWait(
            double temperature,
            bool doWait,
            int soakTime,
            bool doAllowUserOverride,
            bool doShowTimeToGo = false,
            bool waitEvenIfInTolerance = true)
        {
            return SetTemperatureAndWait(
                temperature,
                doWait,
                soakTime,
                doAllowUserOverride ? AllowUserOverride.Yes : AllowUserOverride.No,
                Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance,
                Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitDuration,
                doShowTimeToGo,
                waitEvenIfInTolerance,
                true);
        }

        /// <summary>
        /// Sets the temperature and wait.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="doWait">if set to <c>true</c> [do wait].</param>
        /// <param name="soakTime">The soak time.</param>
        /// <param name="allowUserOverride">The allow user override.</param>
        /// <param name="doShowTimeToGo">if set to <c>true</c> [do show time to go].</param>
        /// <param name="waitEvenIfInTolerance">if set to <c>true</c> [wait even if in tolerance].</param>
        /// <returns>The actual Comms Error</returns>
        public ActualCommsError SetTemperatureAndWait(
            double temperature,
            bool doWait,
            int soakTime,
            AllowUserOverride allowUserOverride,
            bool doShowTimeToGo = false,
            bool waitEvenIfInTolerance = true)
        {
            return SetTemperatureAndWait(
                temperature,
                doWait,
                soakTime,
                allowUserOverride,
                Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance,
                Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitDuration,
                doShowTimeToGo,
                waitEvenIfInTolerance,
                true);
        }

        /// <summary>
        /// Sets the temperature and wait.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="doWait">if set to <c>true</c> [do wait].</param>
        /// <param name="soakTime">The soak time.</param>
        /// <param name="doAllowUserOverride">if set to <c>true</c> [do allow user override].</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="toleranceTime">The tolerance time.</param>
        /// <param name="doShowTimeToGo">if set to <c>true</c> [do show time to go].</param>
        /// <param name="waitEvenIfInTolerance">if set to <c>true</c> [wait even if in tolerance].</param>
        /// <param name="doSetTemperatureState">if set to <c>true</c> [do set temperature state].</param>
        /// <returns>The actual Comms Error</returns>
        public ActualCommsError SetTemperatureAndWait(
            double temperature,
            bool doWait,
            int soakTime,
            bool doAllowUserOverride,
            double tolerance,
            double toleranceTime,
            bool doShowTimeToGo = false,
            bool waitEvenIfInTolerance = true,
            bool doSetTemperatureState = true)
        {
            return SetTemperatureAndWait(
                temperature,
                doWait,
                soakTime,
                doAllowUserOverride ? AllowUserOverride.Yes : AllowUserOverride.No,
                tolerance,
                toleranceTime,
                doShowTimeToGo,
                waitEvenIfInTolerance,
                doSetTemperatureState);
        }

        /// <summary>
        /// Sets the temperature and wait.
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="doWait">if set to <c>true</c> [do wait].</param>
        /// <param name="soakTime">The soak time.</param>
        /// <param name="allowUserOverride">The allow user override.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="toleranceTime">The tolerance time.</param>
        /// <param name="doShowTimeToGo">if set to <c>true</c> [do show time to go].</param>
        /// <param name="waitEvenIfInTolerance">if set to <c>true</c> [wait even if in tolerance].</param>
        /// <param name="doSetTemperatureState">if set to <c>true</c> [do set temperature state].</param>
        /// <returns>The actual Comms Error</returns>
        public ActualCommsError SetTemperatureAndWait(
            double temperature,
            bool doWait,
            int soakTime,
            AllowUserOverride allowUserOverride,
            double tolerance,
            double toleranceTime,
            bool doShowTimeToGo = false,
            bool waitEvenIfInTolerance = true,
            bool doSetTemperatureState = true)
        {
            CheckParameter.ForNull(Instrument, null);
            var error = ActualCommsError.NoError;

            try
            {
                // The state is raised only if the caller waits or soaks. A plain set leaves
                // TemperatureSetStateChanged silent.
                if ((doSetTemperatureState) && (doWait || soakTime > 0))
                {
                    SetTemperatureState(TemperatureSetState.SettingTemperature, temperature, tolerance);
                }

                // This goes through Instrument.SetTemperature, not the local SetTemperature, so
                // the user set point refresh that the local one queues is not triggered here.
                error = Instrument.SetTemperature(temperature);
                if (error.IsNoError)
                {
                    if (doWait)
                    {
                        error = WaitForTemperature(
                            temperature,
                            (int)toleranceTime,
                            tolerance,
                            allowUserOverride,
                            doShowTimeToGo,
                            waitEvenIfInTolerance);
                    }

                    // The soak still runs when doWait is false, but only if setting the
                    // temperature and any wait succeeded. A cancelled or failed wait skips the
                    // soak.
                    if (error.IsNoError && soakTime > 0)
                    {
                        SetTemperatureState(TemperatureSetState.WaitingForSoakTime, temperature, tolerance);
                        error = WaitTime(soakTime, allowUserOverride);
                    }
                }
            }
            finally
            {
                // The state returns to Idle even when a wait throws or is overridden, under the
                // same condition that raised it, so states stay paired.
                if ((doSetTemperatureState) && (doWait || soakTime > 0))
                {
                    SetTemperatureState(TemperatureSetState.Idle, temperature, tolerance);
                }
            }

            return error;
        }

        public event EventHandler<TemperatureSetStateChangedEventArgs> TemperatureSetStateChanged;

        public double CurrentSetTemperature
        {
            get;
            private set;
        }

        public double CurrentTemperatureTolerance
        {
            get;
            private set;
        }

        public TemperatureSetState TemperatureSetState
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets state, temperature and tolerance
        /// </summary>
        /// <param name="temperatureSetState">New temperature set state</param>
        /// <param name="temperature">New set temperature</param>
        /// <param name="tolerance">New tolerance value</param>
        public void SetTemperatureState(TemperatureSetState temperatureSetState, double temperature, double tolerance)
        {
            TemperatureSetState = temperatureSetState;
            CurrentSetTemperature = temperature;
            CurrentTemperatureTolerance = tolerance;

            EventHandler<TemperatureSetStateChangedEventArgs> handler = TemperatureSetStateChanged;
            if (handler != null)
            {
                handler(this, new TemperatureSetStateChangedEventArgs(
                    temperatureSetState,
                    temperature,
                    tolerance));
            }
        }

        /// <summary>
        /// Sets temperature state
        /// </summary>
        /// <param name="temperatureSetState">New temperature set state</param>
        public void SetTemperatureState(TemperatureSetState temperatureSetState)
        {
            // Only the state changes. The listeners receive the set temperature and tolerance from
            // the last full SetTemperatureState call.
            TemperatureSetState = temperatureSetState;

            EventHandler<TemperatureSetStateChangedEventArgs> handler = TemperatureSetStateChanged;
            if (handler != null)
            {
                handler(this, new TemperatureSetStateChangedEventArgs(
                    temperatureSetState,
                    CurrentSetTemperature,
                    CurrentTemperatureTolerance));
            }
        }

        private ActualCommsError WaitForTemperature(
            double temperatureToWaitFor,
            int duration,
            double tolerance,
            AllowUserOverride allowUserOverride,
            bool doShowTimeToGo = false,
            bool waitEvenIfInTolerance = true)
        {
            CheckParameter.ForNull(Instrument, null);

            SetTemperatureState(TemperatureSetState.WaitingForTemperature, temperatureToWaitFor, tolerance);

            ActualCommsError error;
            var scalarRequest = new ScalarCommsRequest(
                "READ TEMP",
                CommsRequestFlags.IsVolatile,
                Instrument,
                1.0)
                {
                    ScalarId = ScalarIds.StatusCurrentValue,
                    Scalars = Instrument.StatusScalarPool.MainBucket
                };

            var waitData = new WaitValueRequiredFixed(scalarRequest, temperatureToWaitFor) { Tolerance = tolerance };
            using (var handler = new WaitValueHandler(waitData, Properties.Resources.WaitingForTemperature, allowUserOverride, Instrument))
            {
                handler.TimeToWait = duration;
                handler.ShowTimeToGo = doShowTimeToGo;
                handler.WaitEvenIfInTolerance = waitEvenIfInTolerance;
                // Entering and leaving tolerance switches the published state between
                // WaitingForSoakTime and WaitingForTemperature while the wait runs.
                handler.ToleranceStateChanged += waitHandler_ToleranceStateChanged;
                error = handler.Wait();
                // Unsubscribed before the handler is disposed, but this is skipped if Wait throws.
                handler.ToleranceStateChanged -= waitHandler_ToleranceStateChanged;
            }

            return error;
        }

        /// <summary>
        /// Handles tolerance state changes
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void waitHandler_ToleranceStateChanged(object sender, ToleranceStateChangedEventArgs e)
        {
            SetTemperatureState(e.InTolerance ? TemperatureSetState.WaitingForSoakTime : TemperatureSetState.WaitingForTemperature);
        }

        /// <summary>
        /// Waits for X amount of seconds
        /// </summary>
        /// <param name="timeToWait">Time in seconds to wait/soak</param>
        /// <param name="allowUserOverride">Should the user be allowed to override this?</param>
        /// <returns>The actual Comms Error</returns>
        private ActualCommsError WaitTime(int timeToWait, AllowUserOverride allowUserOverride)
        {
            ActualCommsError error = ActualCommsError.NoError;

            // Zero or negative soak times return NoError without creating a handler.
            if (timeToWait > 0)
            {
                using (var handler = new WaitTimeHandler(timeToWait, Properties.Resources.TemperatureSoak, allowUserOverride, Instrument))
                {
                    handler.ShowTimeToGo = true;
                    error = handler.Wait();
                }
            }

            return error;
        }

        /// <summary>
        /// Read the temperature system
        /// </summary>
        /// <param name="temperatureSystem">[out] the temperature system</param>
        /// <returns>any comms error</returns>
        public ActualCommsError ReadTemperatureSystem(out TemperatureSystem temperatureSystem)
        {
            TemperatureSystem readTemperatureSystem;
            ActualCommsError error = RequestTemperatureCalibrationActiveValues(
                Instrument,
                out temperatureSystem,
                out readTemperatureSystem,
                CommsRequestFlags.IsVolatile);

            // NotConnected is forced on error so callers never act on a partly filled value.
            temperatureSystem = error.IsNoError ? temperatureSystem : TemperatureSystem.NotConnected;
            return error;
        }

        /// <summary>
        /// Commands the bath to fill.
        /// </summary>
        /// <returns>An instance of <see cref="ActualCommsError"/> class</returns>
        /// <remarks>See the Instrument AR Specifications for more information</remarks>
        public ActualCommsError FillBath()
        {
            CommsRequest request = new CommsRequest("ASPHFILL", CommsRequestFlags.None, Instrument, 0);
            var error = request.Request();
            return error;
        }

        /// <summary>
        /// Commands the bath to drain.
        /// </summary>
        /// <returns>An instance of <see cref="ActualCommsError"/> class</returns>
        /// <remarks>See the Instrument AR Specifications for more information</remarks>
        public ActualCommsError DrainBath()
        {
            CommsRequest request = new CommsRequest("ASPHDRAIN", CommsRequestFlags.None, Instrument, 0);
            var error = request.Request();
            return error;
        }

        /// <summary>
        /// Commands TSYSOFF
        /// </summary>
        /// <returns>An instance of ActualCommsError class</returns>
        public ActualCommsError SetTemperatureSystemIdle()
        {
            CheckParameter.ForNull(Instrument, null);
            var error = Instrument.SendCommsRequest("TSYSOFF", CommsRequestFlags.IsVolatile);
            if (error.IsNoError)
            {
                // TSYSOFF forces a change to off bit.
                // However the control loop is still checking the control settings
                // in EXP_PARAM, we need to explecitely refresh our active list
                // in order to make the main window to updates itself
                RequestOptions();
            }

            return error;
        }

        /// <summary>
        /// Handles the instrument valueId is it connected
        /// </summary>
        /// <param name="isConnected">Is temperature system connected</param>
        /// <returns>An instance of ActualCommsError class</returns>
        public ActualCommsError IsTemperatureSystemConnected(out bool isConnected)
        {
            TemperatureSystem tempSystemCmd;
            var result = ReadTemperatureSystem(out tempSystemCmd);
            isConnected = (int)tempSystemCmd > 0;
            return result;
        }

        /// <summary>
        /// Update all cache quantities
        /// </summary>
        public ActualCommsError ForceUpdate()
        {
            var error = RequestOptions();
            return error;
        }

        /// <summary>
        /// Read the temperature calibration values
        /// </summary>
        /// <param name="temperatureSystem">the temperature system</param>
        /// <param name="settings">[out] the values read</param>
        /// <returns>any comms error</returns>
        public ActualCommsError ReadTemperatureCalibrationValues(TemperatureSystem temperatureSystem, out TemperatureSystemSettings settings)
        {
            return Instrument.InstrumentOptionsInternal.ReadTemperatureCalibrationValues(temperatureSystem, out settings);
        }

        /// <summary>
        /// Send the temperature calibration values
        /// </summary>
        /// <param name="temperatureSystem">The temperature system</param>
        /// <param name="offset">The offset</param>
        /// <param name="span">The span</param>
        /// <param name="compensation">The compensation</param>
        /// <param name="flags">the necessary flags</param>
        /// <returns>any comms error</returns>
        public ActualCommsError SendTemperatureCalibrationValues(TemperatureSystem temperatureSystem, double offset, double span, double compensation, CommsRequestFlags flags = CommsRequestFlags.IsVolatile)
        {
            return Instrument.InstrumentOptionsInternal.SendTemperatureCalibrationValues(temperatureSystem, offset, span, compensation, flags);
        }

        /// <summary>
        /// Send the temperature calibration values
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <returns>any comms error</returns>
        public ActualCommsError SendTemperatureCalibrationValues(TemperatureSystemSettings settings)
        {
            if (settings != null)
            {
                return Instrument.InstrumentOptionsInternal.SendTemperatureCalibrationValues(settings);
            }
            else
                return new ActualCommsError((ArCommsErrorCode)30000, string.Empty, string.Empty);
        }

        #endregion Public methods

        #region Member methods

        protected override void Dispose(bool isDisposing)
        {
            // Repeated Dispose calls do nothing. Handlers are detached only on an explicit
            // dispose, and the base is disposed once.
            if (_alreadyDisposed) return;

            if (isDisposing)
            {
                RequestCenter.RequestCenter.Manager.RemoveHandler(this);
                Instrument.RequiredControl.Bucket[ArRequiredControl.OspAccessoryStatusId].SuperValueChanged -= CurrentTemperatureSystemChanged;
            }

            _alreadyDisposed = true;

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Do a camera command
        /// </summary>
        /// <param name="cmd">the command</param>
        /// <returns>true, if an exception was thrown on attempted execution</returns>
        public bool DoCmd(TempCameraCmd cmd)
        {
            return CameraControl.DoCmd(cmd);
        }

        #endregion Member methods

        #region private methods

        /// <summary>
        /// Initialize the scalar list
        /// </summary>
        protected override void initScalars()
        {
            CheckParameter.ForNull(Instrument, null);

            // TEMPERATURE_CONTROL
            base.initScalars();

            AddBackgroundRefresh(CurrentTemperatureValueDefinition);
            AddBackgroundRefresh(TemperatureSetPointValueDefinition);

            // note no CommandedTemperatureSetPoolChanged event is ever fired - we may be missing this - but it should not be needed since we now check the the event firering order in two methods CommandedTemperatureSetPointChanged and SetPointChanged instead.
            Bucket[TemperatureSetPointId].SuperValueChanged += CommandedTemperatureSetPointChanged;

            if (Instrument.CheckIfSupportsTemperatureSystem(TemperatureSystem.HumidityChamber))
            {
                AddBackgroundRefresh(HumiditySetPointValueDefinition);
            }

            // The humidity entries exist even without a humidity chamber. Their background refresh
            // is added only when one is supported.
            AddBucket(HumidityCommandedSetPointId);
            AddBucket(HumidityUserSetPointId);
            Bucket[HumidityCommandedSetPointId].SuperValueChanged += CommandedHumiditySetPointChanged;

            // NOTE: When adding further scalars below that are in conjuction/dependent with/on the apparently faked
            // default value NoCurrentTemperatureSystem - then consider using NaN values so interdependencies are easier
            // to spot
            List<RefreshValueDefinition> scalars = new List<RefreshValueDefinition>() { 
                CurrentTemperatureSystemDefinition ,
                UpperTemperatureSystemFittedDefinition,
                CurrentTemperatureValueDefinition, 
            };
            // CurrentTemperatureSystemDefinition is in this list, so the instrument refreshes
            // TCALACTIVE in the background; the control and read systems then reach this bucket
            // and CurrentTemperatureSystemChanged fires on connect and disconnect.
            Instrument.AddBackgroundRefresh(scalars, Bucket);

            // triple trigger - var is set from OSP board when available - and
            // instrument can not poll for it - scalar TEMPERATURE_SYSTEM in fake instrument
            // will also change value at connect/disconnect
            // OspAccessoryStatus when on 0x17 VarPres OSP, buggy firmware, no event :(
            Bucket[ArTemperatureControlHelper.TemperatureSystemControlId].SuperValueChanged += CurrentTemperatureSystemChanged;
            // The same handler is hooked to the OSP accessory status, because whether OSP lower
            // geometry is detected changes the system name and the wrapper chosen for an oven in
            // solid sample mode. Dispose unhooks this subscription since it lives on another
            // control's bucket.
            Instrument.RequiredControl.Bucket[ArRequiredControl.OspAccessoryStatusId].SuperValueChanged += CurrentTemperatureSystemChanged;

            AddBucket(TemperatureStatusId);
            AddBucket(MinTemperatureId);
            AddBucket(MaxTemperatureId);

            Bucket[MinTemperatureId].SuperValueChanged += TemperatureRangeValueChanged;
            Bucket[MaxTemperatureId].SuperValueChanged += TemperatureRangeValueChanged;
            AddBucket(TemperatureUserSetPointId);

            Bucket[TemperatureUserSetPointId].SuperValueChanged += SetPointChanged;

            AddBucket(TemperatureOffsetId);
            AddBucket(TemperatureSpanId);
            AddBucket(TemperatureCompensationId);

            AddBucket(ScalarIds.TempCntrlCameraLightG);
            AddBucket(ScalarIds.TempCntrlCameraLightCmdG);

            AddBucket(ARScalarIds.ARPeripheralLight);
            AddBucket(ARScalarIds.ARPeripheralLightCmd);

            // RequestOptions runs before CameraControl is built, and CameraControl must exist
            // before the two light setters below, which forward to it.
            RequestOptions();
            CameraControl = new ArCameraControl(Instrument, this);
            CameraLight = Instrument.Settings.CameraLightingLevel;
            PeripheralLight = Instrument.Settings.PeripheralLightingLevel;
        }

        /// <summary>
        /// Make command with parameters
        /// </summary>
        /// <param name="enabled">If true, value passed as parameter depends on doInvertValue</param>
        /// <param name="doInvertValue">Whether or not we invert value</param>
        /// <param name="parameter">Value to invert</param>
        /// <returns>Parsed command string</returns>
        private static string MakeParameteredCommand(bool enabled, bool doInvertValue, ConfigurationParameterConstant parameter)
        {
            int value;
            if (doInvertValue)
            {
                // Some parameters hold the opposite sense of "enabled". With inversion, enabled
                // sends 0 and disabled sends 1.
                value = enabled ? 0 : 1;
            }
            else
            {
                value = enabled ? 1 : 0;
            }

            return InstrumentARComms.ArInstrumentBase.MakeParameteredCommand("CNFWR", (int)parameter, InstrumentARComms.CommsRequest.FormatValueForComms(value));
        }

        private ArCameraControl CameraControl { get; set; }

        /// <summary>
        /// Handle event when the current temperature system has changed
        /// </summary>
        private void CurrentTemperatureSystemChanged(object sender, SuperValueChangedEventArgs e)
        {
            if (TemperatureSystemConnected)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 35151,
                    string.Format(Properties.Resources.TemperatureSystemConnected, CurrentTemperatureSystemName), null, false);
                // Range and calibration are queued as background reads, so their values land in
                // the bucket later and are not yet current when the wrapper is built below.
                RequestTemperatureRange();
                RequestSpanAndOffset();
                TemperatureSystemWrapper = TemperatureSystemFactory.CreateTemperatureSystem(CurrentTemperatureSystem, OspLowerGeometryDetected(Instrument));
            }
            else
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 35150,
                    Properties.Resources.TemperatureSystemRemoved, null, false);
                TemperatureSystemWrapper = new OtherTemperatureSystem();
                using (Transaction transaction = Transaction.On(Bucket))
                {
                    // With no system attached the range falls back to -150 to 600. Both values are
                    // set inside one transaction on the bucket.
                    SetValue(MinTemperatureId, -150);
                    SetValue(MaxTemperatureId, 600);
                }
            }

            // This runs for both connect and removal, so the status, user set point and listeners
            // always follow the newly read system.
            SetValue(ARScalarIds.TemperatureControl, (int)CurrentTemperatureSystem);
            UpdateTemperatureSystemStatus();
            UpdateTemperatureUserSetPoint();
            // Listeners are told last, after the status and user set point have been updated.
            OnTemperatureSystemChanged();
        }

        /// <summary>
        /// Event handler for when '(T)Temperature.Cmd.SetPoint' has been changed
        ///
        /// Function sync status panel with active temp. setpoint
        /// </summary>
        /// <param name="sender">Event - owner of the event</param>
        /// <param name="e">Event arguments</param>
        private void SetPointChanged(object sender, SuperValueChangedEventArgs e)
        {
            UpdateTemperatureSystemStatus();
        }

        /// <summary>
        /// Handle when the set point is changed
        /// </summary>
        private void CommandedTemperatureSetPointChanged(object sender, SuperValueChangedEventArgs e)
        {
            UpdateTemperatureSystemStatus();
            UpdateTemperatureUserSetPoint();
        }

        /// <summary>
        /// Handle when the commanded Humidity is changed. (Matches with SuperValue ArCtrl (P)Humidity.Cmd.SetPoint)
        /// </summary>
        private void CommandedHumiditySetPointChanged(object sender, SuperValueChangedEventArgs e)
        {
            // The user humidity set point mirrors every commanded value the instrument reports.
            SetValue(ARScalarIds.ArHumidityUserSetPoint, GetDouble(HumidityCommandedSetPointId));
        }

        /// <summary>
        /// Fire the event for when the temperature range has been changed
        /// </summary>
        private void TemperatureRangeValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            OnTemperatureRangeChanged();
        }

        /// <summary>
        /// The the temperature system span and offset
        /// </summary>
        private void RequestSpanAndOffset()
        {
            CheckParameter.ForNull(Instrument, null);

            // the index is the temperature system, so we can't add span and comp to the comm request...
            var spanAndOffsetRequest = new InstrumentARComms.ScalarCommsRequest(
                InstrumentARComms.ArInstrumentBase.MakeParameteredCommand("TCALRD", (int)CurrentTemperatureSystem),
                InstrumentARComms.CommsRequestFlags.None,
                Instrument,
                1)
            { ScalarIds = new Guid[] { TemperatureOffsetId, TemperatureSpanId, TemperatureCompensationId }, Factors = new double[] { 1, 1, 0.000001 }, Scalars = Bucket };

            Instrument.AddBackgroundCommand(spanAndOffsetRequest, true);
        }

        /// <summary>
        /// Sets the span and offset
        /// </summary>
        private void SetSpanAndOffset()
        {
            if (TemperatureSystemConnected)
            {
                string command = MakeTemperatureCalibrationWriteCommand(
                    CurrentTemperatureSystem,
                    Scalars[TemperatureOffsetId].GetDouble(),
                    Scalars[TemperatureSpanId].GetDouble(),
                    Scalars[TemperatureCompensationId].GetDouble());
                SendCommand(command, Properties.Resources.SetSpanAndOffsetTitle, WaitForCompletion.No);
                RequestOptions();
            }
        }

        /// <summary>
        /// request the user set point
        /// </summary>
        private void RequestUserSetPointOnBackgroundThread()
        {
            var command = new InstrumentARComms.ScalarCommsRequest("READ SETTEMP", InstrumentARComms.CommsRequestFlags.None, Instrument, 1);
            AddBackgroundCommand(command, TemperatureUserSetPointId);
        }

        /// <summary>
        /// request the user set point
        /// </summary>
        private ActualCommsError RequestUserSetPoint()
        {
            var command = new InstrumentARComms.ScalarCommsRequest("READ SETTEMP", InstrumentARComms.CommsRequestFlags.None, Instrument, 1) { ScalarId = TemperatureUserSetPointId, Scalars = Bucket };
            return command.Request();
        }

        /// <summary>
        /// request the temperature Range
        /// eg ?14 0 # TEMP
        /// </summary>
        private void RequestTemperatureRange()
        {
            CheckParameter.ForNull(Instrument, null);

            var temperatureRangeRequest = new InstrumentARComms.ScalarCommsRequest("?SET TEMP", InstrumentARComms.CommsRequestFlags.None, Instrument, 1)
            { ScalarIds = new Guid[] { ARScalarIds.ARTemperatureRangeInfo, MinTemperatureId, MaxTemperatureId }, Scalars = Bucket };

            Instrument.AddBackgroundCommand(temperatureRangeRequest, true);
        }

        /// <summary>
        /// request all options necessary
        /// </summary>
        private InstrumentARComms.ActualCommsError RequestOptions()
        {
            CheckParameter.ForNull(Instrument, null);

            // make sure we only do it if we are online
            ActualCommsError error = ActualCommsError.NoError;
            // When offline nothing is requested and NoError is returned. The configuration and set
            // point reads are only queued here, while the options read runs directly.
            if (Instrument.IsOnline)
            {
                RequestConfigurationParameterOnBackgroundThread(ConfigurationParameterConstant.TemperatureControlMode,
                    ArTemperatureControlHelper.PurgeGasOnlyId, false);
                RequestConfigurationParameterOnBackgroundThread(ConfigurationParameterConstant.TemperatureSystemOnOff,
                    ArTemperatureControlHelper.TemperatureControlEnabledId, true);

                RequestUserSetPointOnBackgroundThread();

                error = Instrument.InstrumentOptionsInternal.ReadTemperatureOptions(Bucket);
            }

            return error;
        }

        /// <summary>
        /// request all options necessary but on the background thread
        /// </summary>
        private InstrumentARComms.ActualCommsError RequestOptionsBackground()
        {
            CheckParameter.ForNull(Instrument, null);

            // make sure we only do it if we are online
            ActualCommsError error = ActualCommsError.NoError;
            if (Instrument.IsOnline)
            {
                error = RequestConfigurationParameter(ConfigurationParameterConstant.TemperatureControlMode,
                    ArTemperatureControlHelper.PurgeGasOnlyId, false);
                if (error.IsNoError)
                {
                    error = RequestConfigurationParameter(ConfigurationParameterConstant.TemperatureSystemOnOff,
                        ArTemperatureControlHelper.TemperatureControlEnabledId, true);
                }

                if (error.IsNoError)
                {
                    error = RequestUserSetPoint();
                }

                if (error.IsNoError)
                {
                    error = Instrument.InstrumentOptionsInternal.ReadTemperatureOptions(Bucket);
                }
            }

            return error;
        }

        /// <summary>
        /// Read a configuration parameter
        /// </summary>
        private ActualCommsError RequestConfigurationParameter(ConfigurationParameterConstant parameter,
            Guid scalarId, bool doInvertValue)
        {
            var exp = new InstrumentARComms.ScalarCommsRequest
                  (
                  InstrumentARComms.ArInstrumentBase.MakeParameteredCommand("CNFRD", (int)parameter),
                      InstrumentARComms.CommsRequestFlags.None, Instrument, 1)
            { DoInvertValue = doInvertValue, ScalarId = scalarId, Scalars = Bucket };

            return exp.Request();
        }

        /// <summary>
        /// Read a configuration parameter
        /// </summary>
        private void RequestConfigurationParameterOnBackgroundThread(ConfigurationParameterConstant parameter,
            Guid scalarId, bool doInvertValue)
        {
            var command = new InstrumentARComms.ScalarCommsRequest
                (
                InstrumentARComms.ArInstrumentBase.MakeParameteredCommand("CNFRD", (int)parameter),
                    InstrumentARComms.CommsRequestFlags.None, Instrument, 1) { DoInvertValue = doInvertValue };

            AddBackgroundCommand(command, scalarId);
        }

        private void AddBackgroundCommand(ScalarCommsRequest request, Guid scalarId)
        {
            CheckParameter.ForNull(Instrument, null);

            // The bucket entry is created with 0 before the background reply arrives, so readers
            // see 0 rather than a missing value.
            AddBucket(scalarId, 0);
            request.Scalars = Bucket;
            request.ScalarId = scalarId;

            Instrument.AddBackgroundCommand(request, true);
        }

        /// <summary>
        /// Send commanded temperature with prior checking of limits
        /// </summary>
        private void SendTemperature(bool displayWarning = false)
        {
            // Check parameters are available. We only check for value definition since the other
            // error cases returns with the value Temperature.Cmd.SetPoint
            double temperature = Scalars[TemperatureUserSetPointId].GetDouble();
            // A NaN user set point means no value is available, so nothing is sent and no error is
            // shown.
            if (double.IsNaN(temperature))
            {
                return;
            }

            // Check temperature is in range
            ActualCommsError error = CheckValueInRange(temperature, TemperatureUserSetPointId);

            if (error.IsNoError)
            {
                bool sendTemperature = true;
                using (var geometryChecker = new GeometryChecker(Instrument.CurrentGeometry, Instrument))
                {
                    sendTemperature &= CanRunChecker.CheckMaxTemperature(geometryChecker, temperature,
                        Properties.Resources.GeometryMaxTemperatureExceededSetTemperatureMessage, 35240,
                        Properties.Resources.GeometryMaxTemperatureExceededPrompt, Properties.Resources.SendTemperatureTitle, false);
                }
                // temperature exceeds continuous operation range of UPP
                if (sendTemperature && displayWarning && CurrentTemperatureSystem == TemperatureSystem.Upp)
                {
                    var options = Instrument.InstrumentOptions as ArInstrumentOptions;
                    // The UPP upper limit depends on the circulating mode and the circulator set
                    // temperature. The cast assumes the options are ArInstrumentOptions.
                    double upperLimit = options.GetUppContTempUpperLimit(options.UppCirculatingMode, options.UppCirculatorSetTemperature);
                    if (temperature > upperLimit)
                    {
                        string message = string.Format(Properties.Resources.CommandedTemperatureOutOfUPPContinuousOperationRangeWarning, upperLimit);
                        sendTemperature = 
                            TAMessageBox.ShowWithRequest(
                                MainApp.App.MainForm,
                                "CalroVex TRIOS",
                                string.Format(Properties.Resources.ParamCheckWarningTemplate, message), 
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                    .Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                                    .CommonComponents_InstrumentAR_ARTemperatureControl_PromptTemperatureOutOfUPPContinuousOperationRangeWarning())
                            == DialogResult.Yes;
                    }
                }

                if (sendTemperature)
                {
                    SendCommand("SET TEMP " + InstrumentARComms.CommsRequest.FormatValueForComms(temperature),
                        Properties.Resources.SendTemperatureTitle, WaitForCompletion.No);
                    // The user set point is read back after sending, so the bucket shows the value
                    // the instrument accepted.
                    RequestUserSetPointOnBackgroundThread();
                }
            }
            else
            {
                ShowErrorThreadSafe(Properties.Resources.SendTemperatureTitle, error);
            }
        }

        /// <summary>
        /// Set the temperature system off
        /// </summary>
        private void SetTemperatureSystemOff()
        {
            // TSYSOFF and the follow-up reads run on their own thread. Errors are shown
            // thread-safely, and exceptions become an error notification rather than escaping the
            // thread.
            Thread thread = new Thread(new ThreadStart(SetTemperatureSystemOffMethod));
            thread.Name = "AR temperature control enabled";
            thread.Start();
        }

        /// <summary>
        /// Set the temperature system off
        /// </summary>
        private void SetTemperatureSystemOffMethod()
        {
            try
            {
                var request = new
                           InstrumentARComms.CommsRequest("TSYSOFF", InstrumentARComms.CommsRequestFlags.None,
                               Instrument, 0);
                var error = request.Request();
                if (error.IsNoError)
                {
                    // The reads here run in sequence and stop at the first failure, unlike
                    // RequestOptions, which only queues them.
                    error = RequestOptionsBackground();
                }

                if (!error.IsNoError)
                {
                    ShowErrorThreadSafe(Properties.Resources.SetTemperatureControlEnabledTitle, error);
                }
            }
            catch (Exception exception)
            {
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 35208,
                    Properties.Resources.SetTemperatureSystemOffFailed, exception, true, false);
            }
        }

        /// <summary>
        /// Set the purge gas only
        /// </summary>
        private void SetPurgeGasOnly()
        {
            // If the touchscreen just set the value, it is not written back to the instrument. The
            // flag is consumed once, and the external display is still told the value changed.
            if (!_valueSetByTouchsreen)
            {
                SendConfigurationValue(Scalars[ArTemperatureControlHelper.PurgeGasOnlyId].GetBool(), false,
                    ConfigurationParameterConstant.TemperatureControlMode, Properties.Resources.SetPurgeGasOnlyTitle);
            }

            _valueSetByTouchsreen = false;

            RequestCenter.IRequestManager manager = RequestCenter.RequestCenter.Manager;
            RequestCenter.Request request = new RequestCenter.Request()
            {
                Facility = "ExternalDisplay",
                Command = "InstValuesSetByTrios",
                InfoEx = new Dictionary<string, object>() { { "ValuesSet", new InstrumentValueItem[] { InstrumentValueItem.TempPurgeGasOnlyMode } } }
            };

            manager.HandleRequest(request);
        }

        /// <summary>
        /// Send a command to set the temperature control mode
        /// </summary>
        /// <param name="enabled">the enabled or not</param>
        /// <param name="doInvertValue">to invert the value or not</param>
        /// <param name="parameter">the parmater to send</param>
        /// <param name="action">the action</param>
        private void SendConfigurationValue(bool enabled, bool doInvertValue, ConfigurationParameterConstant parameter, string action)
        {
            SendCommand(MakeParameteredCommand(enabled, doInvertValue, parameter), action,
                WaitForCompletion.Yes);
            RequestOptions();
        }

        /// <summary>
        /// Fills the bath.
        /// </summary>
        private void FillBathUiThread()
        {
            SendCommand("ASPHFILL", Properties.Resources.FillBathTitle, WaitForCompletion.No);
        }

        /// <summary>
        /// Drains the bath.
        /// </summary>
        private void DrainBathUiThread()
        {
            SendCommand("ASPHDRAIN", Properties.Resources.DrainBathTitle, WaitForCompletion.No);
        }

        /// <summary>
        /// Update the status string
        /// </summary>
        private void UpdateTemperatureSystemStatus()
        {
            string status;
            if (TemperatureSystemConnected)
            {
                string formatString = IsTemperatureSystemEnabled ? Properties.Resources.TemperatureSystemOn : Properties.Resources.TemperatureSystemIdle;

                status = string.Format(System.Globalization.CultureInfo.CurrentCulture, formatString, CurrentTemperatureSystemName);
            }
            else
            {
                // With no system attached, the status is just the name formatted for NotConnected,
                // with no on or idle wording.
                status = CurrentTemperatureSystemName;
            }

            SetValue(TemperatureStatusId, status);
        }

        /// <summary>
        /// Updates the temperature user set point based on new commanded value.
        /// </summary>
        private void UpdateTemperatureUserSetPoint()
        {
            // The user set point is overwritten with the commanded value, so any unsent user edit
            // is lost when a new commanded value or a system change arrives.
            SetValue(TemperatureUserSetPointId, GetDouble(TemperatureSetPointId));
        }

        /// <summary>
        /// raises the TemperatureSystemChanged event
        /// </summary>
        private void OnTemperatureSystemChanged()
        {
            EventHandler<TemperatureSystemChangedEventArgs> handler = TemperatureSystemChanged;
            if (handler != null)
            {
                handler(this, new TemperatureSystemChangedEventArgs(CurrentTemperatureSystem));
            }
        }

        /// <summary>
        /// Raises the TemperatureRangedChanged event
        /// </summary>
        private void OnTemperatureRangeChanged()
        {
            EventHandler<TemperatureSystemChangedEventArgs> handler = TemperatureRangeChanged;
            if (handler != null)
            {
                handler(this, new TemperatureSystemChangedEventArgs(CurrentTemperatureSystem));
            }
        }

        /// <summary>
        /// Update the humidity user set point with eht commanded value.
        /// </summary>
        private void SendHumidity()
        {
            double humidity = Scalars[HumidityUserSetPointId].GetDouble();

            // Check humidity is in range
            ActualCommsError error = CheckValueInRange(humidity, HumidityUserSetPointId);

            if (error.IsNoError)
            {
                SendCommand("SET HUMIDITY " + InstrumentARComms.CommsRequest.FormatValueForComms(humidity),
                    Properties.Resources.SendHumidityTitle, WaitForCompletion.No);
                // refresh
                AddBackgroundCommand(new InstrumentARComms.ScalarCommsRequest("READ SETHUMIDITY", InstrumentARComms.CommsRequestFlags.None, Instrument, 1), HumidityUserSetPointId);
            }
            else
            {
                ShowErrorThreadSafe(Properties.Resources.SendHumidityTitle, error);
            }
        }

        /// <summary>
        /// Handle a request sent by the RequestCenter
        /// </summary>
        /// <param name="request">The sent request</param>
        /// <returns>True if the request has been successfully treated</returns>
        public bool HandleRequest(RequestCenter.IRequest request)
        {
            if (request.Facility == "ExternalDisplay" && request.Command == "InstValueSetByTouchscreen")
            {
                // Only ValueSet 0 is handled, which marks the next purge gas only command as
                // coming from the touchscreen. The cast throws if InfoEx is not a dictionary
                // holding that key.
                if ((int)((Dictionary<string, object>)request.InfoEx)["ValueSet"] == 0)
                {
                    _valueSetByTouchsreen = true;

                    // It is possible that the Trios Application is no sync with the instrument (ie after
                    // an instrument software reset while TRIOS is already open)
                    // Doesn't cost much
                    RequestConfigurationParameterOnBackgroundThread(ConfigurationParameterConstant.TemperatureControlMode,
                        ArTemperatureControlHelper.PurgeGasOnlyId, false);

                    return true;
                }
            }
            return false;
        }
        #endregion private methods

        private bool _alreadyDisposed = false;
        private bool _valueSetByTouchsreen = false;
    }
}
