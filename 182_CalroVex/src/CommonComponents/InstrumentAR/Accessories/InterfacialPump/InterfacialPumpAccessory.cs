/*
 * Wraps a serial syringe pump as an instrument accessory. Settings are loaded from application
 * settings into a scalar bucket, and the constructor connects when a port above zero is stored.
 * Most pump commands are forwarded to the underlying ISyringePump when one exists and return
 * NoError otherwise. A successful Connect sends syringe count and diameter to the pump, reads its
 * flow-rate range and starts a background thread that polls status once a second. Polled status
 * changes update the shared flags, the infused volume and StatusChanged. The flow-rate range feeds
 * the limit queries and ValuesChanged, and the infused volume is written into run results.
 */
using System.Text;
using System.Threading;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CommsError = CalroVex.InstrumentARComms.ActualCommsError;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump
{
	internal class InterfacialPumpAccessory : IArAccessoryInternal
	{
		public ArInstrument Instrument { get; private set; }
        public ISyringePump Pump { get; private set; }

        #region Private fields

		private static readonly Guid BucketId = new Guid("{FB3B44A1-8539-4016-9B79-7269CA7CE73C}");
		/// <summary>
		/// Scalars added to the bucket in InitializeScalars; the PortNumber, BaudRateIndex,
		/// SyringeCount, SyringeDiameter and ConnectionStatus properties all index the bucket by
		/// these ids, so they depend on these entries being added.
		/// </summary>
		private static readonly Guid[] AdditionalScalars = { ARScalarIds.ArPumpComPort, ARScalarIds.ArPumpBaudRate, 
		                                                        ARScalarIds.ArPumpSyringeCount, ARScalarIds.ArPumpSyringeDiameter, 
		                                                        ARScalarIds.ArPumpConnectionStatus };
		private static readonly Guid[] PumpLimitsIds = { ArLimitId.PumpFlowRate };
	    private static readonly Guid[] LocalAdditionalVariables = { ARVariableConstants.ArPumpInfusedVolume };

		/// <summary>
		/// Set to ask the polling loop to end; the loop also uses it as its one-second wait handle.
		/// </summary>
		private readonly ManualResetEvent _stopThread = new ManualResetEvent( false );
		/// <summary>
		/// Set by the polling thread when its loop ends normally, unless the accessory has already
		/// been disposed.
		/// </summary>
		private readonly ManualResetEvent _threadComplete = new ManualResetEvent( false );

		private bool _alreadyDisposed;
		private Thread _backgroundThread;
		/// <summary>
		/// True only while InitializeScalars runs, so the SyringeCount and SyringeDiameter setters
		/// store loaded settings without sending them to the pump.
		/// </summary>
		private bool Loading { get; set; }
		/// <summary>
		/// Last raw status string from the pump, compared ordinally in RequestStatus() to detect a
		/// change and reset to empty on disconnect.
		/// </summary>
		private string LastPumpStatus { get; set; }

		private InterfacialPumpFlags _pumpStatusFlags = new InterfacialPumpFlags();
	    /// <summary>
	    /// NaN until the first status change has been read, and again after a disconnect.
	    /// </summary>
	    private double InfusedVolume { get; set; }

	    private CommsError BackgroundFailReason { get; set; }

		/// <summary>
		/// Write-only text kept in the bucket; Connect fills it with the port and short version and
		/// Disconnect clears it.
		/// </summary>
		private string ConnectionStatus
		{
			set { ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpConnectionStatus ] ).SetValue( value ); }
		}
		/// <summary>
		/// Last minimum flow rate returned from the pump
		/// </summary>
		private double MinFlowRate { get; set; }

		/// <summary>
		/// Last maximum flow rate returned from the pump
		/// </summary>
		private double MaxFlowRate { get; set; }

		#endregion

		#region Constructor
		/// <summary>
		/// Order matters: InitializeScalars must run before PortNumber is read, because PortNumber
		/// reads from the bucket it creates. A stored port of 0 or below leaves Pump null and
		/// unconnected.
		/// </summary>
		public InterfacialPumpAccessory(ArInstrument instrument)
		{
			Instrument = instrument;
			this.InfusedVolume = Double.NaN;
            Instrument.MotorControl.MotorCommandSent += this.MotorControl_MotorCommandSent;
			this.SetFlowRateRangeToDefault();
			InitializeScalars(instrument);
			if (this.PortNumber > 0)
			{
				this.ConnectPump();
			}
		}
		#endregion

		#region IArAccessory implementation

        /// <summary>
        /// Returns a fixed device name only while connected, otherwise an empty string.
        /// </summary>
        public string TypeName
        {
            get
            {
                if (this.DeviceAvailable)
                {
                    return "PHD ULTRA Syringe Pump";
                }
                return string.Empty;
            }
        }

        public static Guid[] AdditionalVariables
        {
            get { return LocalAdditionalVariables; }
        }

		public DeviceProvider DeviceProvider
        {
            get { return DeviceProvider.None; }
        }

        /// <summary>
        /// True only for a transient step whose ramp type is interfacial tension; every other step
        /// runs without the pump.
        /// </summary>
        public bool StepNeedsAccessory( CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType procedureType,
									    int rampType )
		{
			// This step only makes sense with an interfacial pump in the setup.
			var interfacialTensiometryStep = ( procedureType == InstrumentGeneral.ProcedureType.Transient &&
			                                   rampType == ( int )ArTransientType.InterfacialTension );

			return interfacialTensiometryStep;
		}

        /// <summary>
        /// Availability is checked only for enabled steps that need the pump; any other step is
        /// accepted with an empty message and code 0. When the pump is not connected, the message
        /// is formatted with the step's name.
        /// </summary>
        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message, out ushort notificationCode)
		{
			bool canPerform = true;
			message = string.Empty;
			notificationCode = 0;

			// If this step needs this accessory, make sure it's available:
            if( this.StepNeedsAccessory( step.ProcedureType, step.RampType ) && !step.Disabled )
            {
	            // Repeats the condition in StepNeedsAccessory, so inside this block canPerform
	            // simply becomes DeviceAvailable.
	            if( step.ProcedureType == InstrumentGeneral.ProcedureType.Transient &&
	                step.RampType == ( int )ArTransientType.InterfacialTension )
	            {
		            canPerform = DeviceAvailable;
	            }

	            if (!canPerform)
	            {
		            message = string.Format( CultureInfo.CurrentCulture, Resources.CannotRunStepMissingInterfacialPump,
		                                     step.Name );
		            notificationCode = 33036;
	            }
            }

			return canPerform;
		}

        public bool AllowMultipleSteps( InstrumentGeneral.ProcedureType procedureType, int rampType, out string message, out ushort notificationCode )
        {
			message = string.Empty;
			notificationCode = 0;

			return true;
		}

		/// <summary>
		/// Enabled is always true, so only the run trail can switch storage off. The value written
		/// is the InfusedVolume the poller last saw, which is NaN if no status change has been read
		/// since connecting. Results without the variable are left unchanged.
		/// </summary>
		public void StoreValuesIfRequired( ResultsMatrix results, int pointIndex, double elapsedTime, DateTime stepStartTime,
		                                   ArInstrumentRunTrail runTrail, IArBlockData dataRecord, bool doConvertInstrumentValues = true )
		{
			bool accessoryEnabled = this.Enabled;
			if ( runTrail != null )
			{
				if ( !runTrail.IsAccessoryActive( AccessoryType, false ) )
				{
					accessoryEnabled = false;
				}
			}

			if ( accessoryEnabled )
			{
				StoreValueToResults( ARVariableConstants.ArPumpInfusedVolume, this.InfusedVolume, results, pointIndex );
			}
		}

        public CommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
		{
			// The result of Stop is discarded; NoError is returned whatever the pump replied.
			Stop();
			return CommsError.NoError;
		}

        public CommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            return CommsError.NoError;
        }

        public void EndBackgroundThread()
        {
        }

		#endregion

		#region IArAccessory members

		public string Name
		{
			get { return Resources.InterfacialPumpAccessoryName; }
		}

		public string SerialNumber
		{
			get { return String.Empty; }
		}

		public ArAccessoryState Status
        {
            // IsConnected is false when Pump is null, so a never-created pump reads as Disabled.
            get { return this.IsConnected ? ArAccessoryState.Enabled : ArAccessoryState.Disabled; }
		}

		/// <summary>
		/// Builds a list from the polled flags: first idle or infusing/withdrawing, then stalled,
		/// limit switch and target reached as they apply. Example: flags infusing and stalled give
		/// the infusing text, the culture list separator (a comma in en-US), then the stalled text.
		/// </summary>
		public string StatusText
		{
			get
			{
				string text;
				if (this.IsConnected)
				{
					var textBuilder = new StringBuilder();
					if (this.PumpStatusFlags.IsIdle)
					{
						AppendText(Resources.InterfacialPumpIdle, textBuilder);
					}
					else
					{
						string infusingText = this.PumpStatusFlags.IsInfusing
							                      ? Resources.InterfacialPumpInfusing
							                      : Resources.InterfacialPumpWithdrawing;

						AppendText(infusingText, textBuilder);
					}

					if (this.PumpStatusFlags.HasStalled)
					{
						AppendText(Resources.InterfacialPumpStalled, textBuilder);
					}

                    if (this.PumpStatusFlags.LimitSwitchStatus != InterfacialPumpLimitSwitchStatus.NoLimitHit)
					{
						AppendText(Resources.InterfacialPumpLimitSwitchHit, textBuilder);
					}

					if (this.PumpStatusFlags.TargetReached)
					{
						AppendText(Resources.InterfacialPumpTargetReached, textBuilder);
					}

					text = textBuilder.ToString();
				}
				else
				{
					// When not connected, the disconnected text appears only if a port above 0 is
					// configured; with no port the status is empty.
					text = this.PortNumber > 0 ? Resources.InterfacialPumpDisconnected : String.Empty;
				}

				return text;
			}
		}

		/// <summary>
		/// The separator goes only before the second and later items, so the text never starts with
		/// one.
		/// </summary>
		private void AppendText(string text, StringBuilder builder)
		{
			if (builder.Length > 0)
			{
				builder.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			}

			builder.Append(text);
		}

		public event EventHandler StatusChanged;

        public event EventHandler ValuesChanged;

        public ArAccessoryType AccessoryType
        {
            get { return ArAccessoryType.InterfacialPump; }
        }

        /// <remarks>The only way to disable is to disconnect.</remarks>
        public bool Enabled
        {
            get { return true; }
        }

		public ReadOnlyCollection<Guid> LimitsIds
		{
            // Wraps the shared static array in a new read-only collection on each call.
            get { return new ReadOnlyCollection<Guid>(PumpLimitsIds); }
		}

		public bool DeviceAvailable
		{
            get { return Status == ArAccessoryState.Enabled; }
		}

		/// <summary>
		/// The flow-rate limit is checked against both a low and a high error bound; any other id
		/// has no limits.
		/// </summary>
		public InstrumentGeneral.LimitsRecord.LimitsFlags GetLimitType( Guid id )
        {
            if (id == ArLimitId.PumpFlowRate)
            {
	            return InstrumentGeneral.LimitsRecord.LimitsFlags.LoErr | InstrumentGeneral.LimitsRecord.LimitsFlags.HiErr;
            }

            return InstrumentGeneral.LimitsRecord.LimitsFlags.None;
        }

		/// <summary>
		/// LoError returns the stored minimum and any other check type returns the maximum. Both
		/// come from the last successful range read or the 0 to 100 default.
		/// </summary>
		public double GetLimit( Guid id, InstrumentGeneral.LimitCheck type )
        {
            if (id == ArLimitId.PumpFlowRate)
            {
                return type == InstrumentGeneral.LimitCheck.LoError ? this.MinFlowRate : this.MaxFlowRate;
            }

            return Double.NaN;
        }
		
		public bool Matches( IArAccessory accessoryToMatch )
		{
			return false;
		}

		public string GetDeviceConnectedNotification(out ushort notificationCode)
		{
			notificationCode = 0;
			return string.Empty;
		}

		public string GetDeviceDisconnectedNotification(out ushort notificationCode)
		{
			notificationCode = 0;
			return string.Empty;
		}

        public void StoreOptions( ScalarBucket scalarBucket )
        {
        }
		#endregion

		#region ISyringePumpAccessory implementation

		public int SyringeCount
		{
            // The bucket holds the value; a change is sent to the pump only when connected and not
            // loading. SetSyringeCount then re-reads the flow-rate range into the limits.
            get { return ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpSyringeCount ] ).GetInt(); }
			set
			{
				if ( this.SyringeCount != value )
				{
                    ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpSyringeCount ] ).SetValue( value );
					if ( !this.Loading && this.IsConnected )
					{
						SetSyringeCount( value );
					}
				}
			}
		}


		public double SyringeDiameter
		{
            get { return ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpSyringeDiameter ] ).GetDouble(); }
			set
			{
				// EqualishTo compares approximately, so a diameter differing by a negligible
				// amount is neither stored nor resent.
				if ( !this.SyringeDiameter.EqualishTo( value ) )
				{
                    ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpSyringeDiameter ] ).SetValue( value );
					if ( !this.Loading && this.IsConnected )
					{
						SetDiameter( value );
					}
				}
			}
		}

        /// <summary>
        /// Index into SyringePump.AvailableBaudRates; see BaudRate for how an out-of-range index is
        /// mapped.
        /// </summary>
        public int BaudRateIndex
        {
            get { return ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpBaudRate ] ).GetInt(); }
            set { ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpBaudRate ] ).SetValue( value ); }
        }

        #endregion

		#region ISyringePump implementation

		public bool StartCommandSent
		{
			// False when no pump object exists.
			get { return Pump != null && Pump.StartCommandSent; }
		}

        /// <summary>
        /// Forwards to the pump. With no pump created it does nothing and reports NoError, a
        /// pattern the other forwarding commands below repeat.
        /// </summary>
        public CommsError Clear()
        {
            if (Pump != null)
            {
                return Pump.Clear();
            }

			return CommsError.NoError;
		}

        public CommsError SetFlowRate( double rate )
        {
            if (Pump != null)
            {
                return Pump.SetFlowRate( rate );
            }

			return CommsError.NoError;
		}

        public CommsError GetFlowRate( out double rate )
        {
            if( Pump != null )
            {
                return Pump.GetFlowRate( out rate );
            }

            // With no pump there is no rate, so NaN is returned alongside NoError.
            rate = Double.NaN;
			return CommsError.NoError;
		}

        /// <summary>
        /// The defaults 0 and 100 are used when no pump exists and are then stored as limits, so
        /// the no-pump state falls back to the default range. If the pump replies with an error,
        /// the stored range is left as it was.
        /// </summary>
        public CommsError GetFlowRateRange( out double rateMin, out double rateMax )
        {
            var comms = CommsError.NoError;
			rateMin = 0.0;
			rateMax = 100.0;
            if( Pump != null )
            {
                comms = Pump.GetFlowRateRange( out rateMin, out rateMax );
            }

            if( comms.IsNoError )
            {
                StoreFlowRateRange( rateMin, rateMax );
            }

            return comms;
        }

        public CommsError SetTime( double time )
        {
            if (Pump != null)
            {
                return Pump.SetTime( time );
            }

			return CommsError.NoError;
		}

        public CommsError SetDiameter( double diameter )
        {
            if( Pump != null )
            {
                // A successful diameter change is followed by a fresh range read; the error
                // returned is from whichever call failed first.
                var comms = Pump.SetDiameter( diameter );
                if( comms.IsNoError )
                {
                    comms = GetFlowRateRange();
                }

                return comms;
            }

			return CommsError.NoError;
		}

        public CommsError SetTargetVolume( double volume )
        {
			if (Pump != null)
			{
				return Pump.SetTargetVolume( volume );
			}

			return CommsError.NoError;
		}

		public CommsError SetSyringeCount( int syringeCount )
		{
			if ( Pump != null )
			{
				// Same sequence as SetDiameter: the range is re-read only after the count was
				// accepted.
				var comms = Pump.SetSyringeCount( syringeCount );
				if ( comms.IsNoError )
				{
					comms = GetFlowRateRange();
				}

				return comms;
			}

			return CommsError.NoError;
		}

		public CommsError RequestStatus( out string pumpStatus, out InterfacialPumpFlags pumpFlags, out double infusedVolume )
		{
			// Without a pump the outputs are an empty status, default flags that read as idle, and
			// a NaN volume.
			infusedVolume = Double.NaN;
			if ( Pump != null )
			{
				return Pump.RequestStatus( out pumpStatus, out pumpFlags, out infusedVolume );
			}

			pumpStatus = string.Empty;
			pumpFlags = new InterfacialPumpFlags();

			return CommsError.NoError;
		}

		public PumpFlowDirection Direction
		{
			get
			{
				if ( Pump != null )
				{
					return Pump.Direction;
				}
				// Flow is reported when no pump exists, and a value set then is dropped.
				return PumpFlowDirection.Flow;
			}
			set
			{
				if ( Pump != null )
				{
					Pump.Direction = value;
				}
			}
		}

		public CommsError Start()
		{
			if (Pump != null)
            {
                // The notification is posted before the start command, whether or not the command
                // then succeeds.
                MainAppNotify.NotifyNoDialog(NotificationLevel.InternalUi, 35066, Resources.InterfacialPumpStarted, null);
				return Pump.Start();
			}

			return CommsError.NoError;
		}

		public CommsError Stop()
		{
			if ( Pump != null )
			{
                MainAppNotify.NotifyNoDialog( NotificationLevel.InternalUi, 35067, Resources.InterfacialPumpStopped, null );
				return Pump.Stop();
			}

			return CommsError.NoError;
		}

		#endregion

		#region ISerialPortConnect implementation

		public CommsError ConnectionError
        {
            get 
            { 
                // Connection details come through ISerialPortConnect; a null pump, or one without
                // that interface, gives NoError, false or empty text.
                var serial = Pump as ISerialPortConnect;
                if ( serial != null )
                {
                    return serial.ConnectionError;
                }

				return CommsError.NoError;
			}
        }

        public bool IsConnected
        {
            get 
            { 
                var serial = Pump as ISerialPortConnect;
				if ( serial != null )
				{
					return serial.IsConnected;
				}

				return false;
			}
        }

        public string ShortVersionInformation
        {
            get 
            { 
                var serial = Pump as ISerialPortConnect;
				if ( serial != null )
				{
					return serial.ShortVersionInformation;
				}

				return string.Empty;
			}
        }

		public string VersionInformation
        {
            get 
            { 
                var serial = Pump as ISerialPortConnect;
                if ( serial != null )
                {
                    return serial.VersionInformation;
                }

				return string.Empty;
			}
        }

		/// <summary>
		/// Connect to pump on the given port.
		/// </summary>
		public bool Connect(int portNumber, int baudRate)
		{
			// Reuses an existing pump object, or creates one if there is none.
			CreatePump();

			var serial = Pump as ISerialPortConnect;
			if ( serial != null )
			{
				if ( serial.Connect( portNumber, baudRate ) )
				{
					// Calls Pump.SetSyringeCount and Pump.SetDiameter directly instead of this
					// class's wrappers, so the flow-rate range is read only once, at the end. All
					// four steps must succeed before polling starts and the status text,
					// notification and StatusChanged follow.
					if ( Pump.SetSyringeCount( this.SyringeCount ).IsNoError )
					{
						if ( Pump.SetDiameter( this.SyringeDiameter ).IsNoError )
						{
							if ( GetFlowRateRange().IsNoError )
							{
								StartBackgroundThread();

                                // The port is shown with a COM prefix, so port 3 becomes "COM3".
                                ConnectionStatus = string.Format(Resources.InterfacialPumpConnectionStatus, "COM" + portNumber, serial.ShortVersionInformation);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.InternalUi, 35064, string.Format(Resources.InterfacialPumpConnected, "COM" + portNumber, baudRate, serial.ShortVersionInformation, serial.VersionInformation), null);
								OnStatusChanged();
								return true;
							}
						}
					}
				}
			}

			// Any failed step closes the port again and returns false with no background thread
			// running.
			if ( serial != null && serial.IsConnected )
			{
				serial.Disconnect( false );
			}

			return false;
		}

		/// <summary>
		/// Disconnect from pump
		/// </summary>
		public void Disconnect(bool closeDown)
		{
			var serial = Pump as ISerialPortConnect;
			if ( serial != null )
			{
				// Captured before closing, so StatusChanged is raised only when a live connection
				// actually ended.
				var wasConnected = IsConnected;
				serial.Disconnect( closeDown );
				// Polling is stopped and joined before the status fields are cleared, so no later
				// poll can refill them.
				StopBackgroundThread();
				ClearPumpStatus();
				// Restoring 0 to 100 raises ValuesChanged if the pump had reported a different
				// range.
				SetFlowRateRangeToDefault();
				if ( wasConnected )
				{
					OnStatusChanged();
				}

                MainAppNotify.NotifyNoDialog(NotificationLevel.InternalUi, 35065, Resources.InterfacialPumpDisconnected, null);
			}

			// Cleared even when no pump object exists.
			ConnectionStatus = string.Empty;
		}
		#endregion

		#region ArAccessory info
		public ScalarBucket Bucket { get; private set; }
		public ScalarPool ScalarPool { get; private set; }
		#endregion

		public int PortNumber
		{
            get { return ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpComPort ] ).GetInt(); }
            set { ( ( SuperValue )this.Bucket[ ARScalarIds.ArPumpComPort ] ).SetValue( value ); }
		}

		/// <summary>
		/// Maps BaudRateIndex into SyringePump.AvailableBaudRates; an index of -1, or one past the
		/// end, falls back to the first entry.
		/// </summary>
		public int BaudRate
		{
			get
			{
                var index = this.BaudRateIndex;
                if( index >= 0 && index < SyringePump.AvailableBaudRates.Length )
                {
                    return SyringePump.AvailableBaudRates[ index ];
				}

				return SyringePump.AvailableBaudRates[0];
            }
            set {}
		}

		/// <summary>
		/// The poller replaces the whole flags object on each status change rather than changing it
		/// in place.
		/// </summary>
		public InterfacialPumpFlags PumpStatusFlags
		{
			get { return _pumpStatusFlags; }
			private set { _pumpStatusFlags = value; }
		}
		#region Persisting Settings

		/// <summary>
		/// Counterpart of the Load methods: writes the four settings back and saves them.
		/// </summary>
		public void SaveSettings()
		{
			Properties.Settings.Default.InterfacialPumpComPort = this.PortNumber;
			Properties.Settings.Default.InterfacialPumpBaudRateIndex = this.BaudRateIndex;
			Properties.Settings.Default.InterfacialPumpSyringeDiameter = this.SyringeDiameter;
			Properties.Settings.Default.InterfacialPumpSyringeCount = this.SyringeCount;

			Properties.Settings.Default.Save();
		}

		#endregion

		#region Disposal

        public void Dispose()
		{
            Dispose(true);
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// The flag makes repeated calls do nothing. The pump is stopped, disconnected and
		/// released, which also joins the polling thread, before the wait handles that thread used
		/// are closed.
		/// </summary>
		private void Dispose(bool isDisposing)
		{
			if ( this._alreadyDisposed )
			{
				return;
			}

			if ( Instrument != null )
            {
                Instrument.MotorControl.MotorCommandSent -= this.MotorControl_MotorCommandSent;
			}

			DisconnectPump( true );
			StopBackgroundThread();
			if ( this._stopThread != null )
			{
				_stopThread.Close();
			}

			if ( this._threadComplete != null )
			{
				_threadComplete.Close();
			}

			_alreadyDisposed = true;
		}
		#endregion

        #region Initialize Scalars
        /// <summary>
        /// Creates a new pool and bucket on each call, adds the pump scalars, then loads stored
        /// settings. Loading is cleared in finally, so an exception during loading still leaves the
        /// setters free to update the pump.
        /// </summary>
        public void InitializeScalars(ArInstrument instrument)
        {
            try
            {
                this.Loading = true;

                this.ScalarPool = new ScalarPool();
                this.Bucket = this.ScalarPool.AddBucket(BucketId);
                foreach (Guid id in AdditionalScalars)
                {
                    this.Bucket.Add(id);
                }

                this.LoadComPort();
                this.LoadBaudRate();
                this.LoadSyringeCount();
                this.LoadSyringeDiameter();
            }
            finally
            {
                this.Loading = false;
            }
        }

        private void LoadComPort()
        {
            var portNumber = Settings.Default.InterfacialPumpComPort;
            this.PortNumber = portNumber;
        }

        private void LoadBaudRate()
        {
            var baudRateIndex = Settings.Default.InterfacialPumpBaudRateIndex;
            this.BaudRateIndex = baudRateIndex;
        }

        private void LoadSyringeDiameter()
        {
            var diameter = Settings.Default.InterfacialPumpSyringeDiameter;
            this.SyringeDiameter = diameter;
        }

        private void LoadSyringeCount()
        {
            var count = Settings.Default.InterfacialPumpSyringeCount;
            this.SyringeCount = count;
        }

        #endregion

		#region Private methods
		private void ConnectPump()
		{
            // The result is not used; after a failure Pump exists but IsConnected is false.
            Connect(this.PortNumber, this.BaudRate);
		}

		private void CreatePump()
		{
            // The pump object is kept across reconnects; only DisconnectPump drops it.
            if (this.Pump == null)
			{
                var pump = new SyringePump();
				Pump = pump;
			}
		}

		/// <summary>
		/// Full teardown: stop pumping, close the port and polling, then dispose and drop the pump
		/// object, so the next Connect builds a new one.
		/// </summary>
		private void DisconnectPump(bool closeDown = false)
		{
			Stop();
			Disconnect( closeDown );
			var disposable = Pump as IDisposable;
			if ( disposable != null )
			{
				disposable.Dispose();
			}
			Pump = null;
		}

        private void MotorControl_MotorCommandSent( object sender, EventArgs e )
        {
        }

        private void OnStatusChanged()
		{
			// The handler is copied to a local before the null check so it cannot change between
			// the check and the call; polled changes raise this on the background thread.
			var handler = StatusChanged;
			if ( handler != null )
			{
				handler( this, EventArgs.Empty );
			}
		}

		private void OnValuesChanged()
		{
            var handler = ValuesChanged;
            if ( handler != null )
            {
                handler( this, EventArgs.Empty );
            }
        }

		/// <summary>
		/// Does nothing if a thread already exists. Both events are reset before the start, so a
		/// stop signal left from earlier cannot end the new loop at once.
		/// </summary>
		private void StartBackgroundThread()
		{
			if ( this._backgroundThread == null )
			{
				this._backgroundThread = new Thread( BackgroundMethod ) { Name = "Interfacial pump background" };
				this._stopThread.Reset();
				this._threadComplete.Reset();
				this._backgroundThread.Start();
			}
		}

		private void StopBackgroundThread()
		{
			if ( this._backgroundThread != null )
			{
				this._stopThread.Set();

				// The wait lasts until the thread has finished its current status request and
				// exited, before the reference is dropped.
				this._backgroundThread.Join();
				this._backgroundThread = null;
				// Reset after the join, so the next StartBackgroundThread begins with a clear stop
				// signal.
				this._stopThread.Reset();
			}
		}

		/// <summary>
		/// Each one-second timeout triggers one status request. A stop signal during the wait exits
		/// at once, and the loop condition checks for it again after each request without waiting.
		/// Exceptions end polling and are reported here, since an unhandled exception on this
		/// thread would end the process.
		/// </summary>
		private void BackgroundMethod()
		{
			try
			{
				var events = new WaitHandle[] { this._stopThread };

				do
				{
					// If we got back anything other than WAIT_TIMED_OUT, then we either
					// want to stop or we've failed somehow.
					if ( WaitHandle.WaitAny( events, 1000 ) != WaitHandle.WaitTimeout )
					{
						break;
					}

					BackgroundFailReason = RequestStatus();
				} while ( !this._stopThread.WaitOne( 0, false ) );

				// Skipped after disposal, when Dispose may already have closed the handle.
				if ( !this._alreadyDisposed )
				{
					this._threadComplete.Set();
				}
			}
			catch ( Exception ex )
			{
                MainAppNotify.NotifyNoDialog(NotificationLevel.InternalFinal, 35063, Resources.InterfacialPumpBackgroundFailed, ex, true);
			}
		}

		/// <summary>
		/// Applies a reading only when its raw string differs ordinally from the last one, updating
		/// flags and infused volume together; an unchanged string leaves the volume as it was. A
		/// failed request changes nothing.
		/// </summary>
		public CommsError RequestStatus()
		{
			string status;
			InterfacialPumpFlags flags;
			double infusedVolume;

			CommsError comms = RequestStatus( out status, out flags, out infusedVolume );
			if ( comms.IsNoError )
			{
				// Do we have a change in status?
				if ( string.CompareOrdinal( status, this.LastPumpStatus ) != 0 )
				{
					this.LastPumpStatus = status;
					PumpStatusFlags = flags;
					this.InfusedVolume = infusedVolume;
					OnStatusChanged();
				}
			}

			return comms;
		}

		private void ClearPumpStatus()
		{
			// An empty last status makes the next non-empty reading count as a change.
			LastPumpStatus = string.Empty;
			PumpStatusFlags = new InterfacialPumpFlags();
			InfusedVolume = Double.NaN;
		}

		private void SetFlowRateRangeToDefault()
		{
			// Same 0 to 100 range that GetFlowRateRange uses when no pump exists.
			StoreFlowRateRange( 0.0, 100.0 );
		}

		/// <summary>
		/// Values are always stored, but ValuesChanged is raised only when a bound differs beyond
		/// EqualishTo. Example: replacing 0–100 with 0.001–50 raises it, while storing 0–100 again
		/// does not.
		/// </summary>
		private void StoreFlowRateRange( double rateMin, double rateMax )
		{
			//Update if values change
			bool change = !this.MinFlowRate.EqualishTo( rateMin ) || !this.MaxFlowRate.EqualishTo( rateMax );

			MinFlowRate = rateMin;
			MaxFlowRate = rateMax;

			if ( change )
			{
				OnValuesChanged();
			}
		}

		/// <summary>
		/// Convenience form that discards the outputs; the range is still stored on success.
		/// </summary>
		private CommsError GetFlowRateRange()
		{
			double rateMin;
			double rateMax;
			return this.GetFlowRateRange( out rateMin, out rateMax );
		}

		private void StoreValueToResults( Guid additionalVariable, double value, ResultsMatrix results, int pointIndex )
		{
			// Results that lack the variable are skipped without error.
			if ( results.ContainsVariable( additionalVariable ) )
			{
				results.SetValue( additionalVariable, pointIndex, value, FromExperiment.Yes );
			}
		}

		#endregion
	}
}
