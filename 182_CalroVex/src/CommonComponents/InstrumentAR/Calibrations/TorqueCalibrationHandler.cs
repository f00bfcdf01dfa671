namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	using System;
	using System.Globalization;
	using System.Threading;

	using CalroVex.Common.General;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.InstrumentAR.Oscillation;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.InstrumentARComms;
	using CalroVex.Utils;

	/// <summary>
	/// Torque calibration handler. Use this object to fully implement the torque calibration process on the AR instrument.
	/// </summary>
	internal class TorqueCalibrationHandler : InstrumentCalibrationBase, ITorqueCalibration
	{
		#region Constants
		private const string SettingsKey = "TorqueCalibration";
		#endregion // Constants

		#region Fields
		private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;
		private static readonly Guid CertifiedInertiaId = ARScalarIds.ARTorqueCalibrationCertifiedInertia;
		private static readonly Guid InstrumentInertiaId = ARScalarIds.ARTorqueCalibrationInstrumentInertia;
		private static readonly Guid FixtureInertiaId = ARScalarIds.ARTorqueCalibrationFixtureInertia;
		private static readonly Guid CalibrationValueId = ARScalarIds.ARTorqueCalibrationValue;
		private static readonly Guid CalibrationErrorValueId = ARScalarIds.ARTorqueCalibrationErrorValue;
		private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[]
		{
			new CalibrationScalarDefinition(CertifiedInertiaId, null),
			new CalibrationScalarDefinition(InstrumentInertiaId, null),
			new CalibrationScalarDefinition(FixtureInertiaId, null),
			new CalibrationScalarDefinition(CalibrationErrorValueId, null)
		};
		private static readonly CalibrationScalarDefinition[] IntScalars = new CalibrationScalarDefinition[]
		{
			new CalibrationScalarDefinition(CalibrationValueId, null),
		};

		private BearingMode _originalBearingMode;
		private int _originalInertiaCorrection;
		private int _originalBearingFrictionCorrection;
		private int _originalMotorMode;
		private double _originalCalibrationValue;
		private TorqueCalibrationStage _stage;
		private readonly double _calibrationValueRangeMin;
		private readonly double _calibrationValueRangeMax;

		private ManualResetEvent _completeWaitEvent = new ManualResetEvent(false);
		#endregion
		#region Methods

	#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="TorqueCalibrationHandler"/> class.
		/// </summary>
		/// <param name="instrument">
		/// The instrument.
		/// </param>
		public TorqueCalibrationHandler(IInstrumentAr instrument)
			: base(instrument)
		{
			ValueTuple<double, double> calibrationValueRange = instrument.TorqueCalibrationValidationRange;
			this._calibrationValueRangeMin = calibrationValueRange.Item1;
			this._calibrationValueRangeMax = calibrationValueRange.Item2;
		}

	#endregion

	#region Properties

		/// <summary>
		/// Gets the title used for this calibration type.
		/// </summary>
		public string Title
		{
			get
			{
				return Properties.Resources.TorqueCalibrationTitle;
			}
		}

		/// <summary>
		/// Gets or sets the reference inertia.
		/// </summary>
		public double ReferenceInertia
		{
			get
			{
				return this.ScalarPool[CertifiedInertiaId].GetDouble();
			}

			set
			{
				this.ScalarPool[CertifiedInertiaId].SetNumericValue(value);
			}
		}

		/// <summary>
		/// Gets or sets the instrument inertia.
		/// </summary>
		public double InstrumentInertia
		{
			get
			{
				return this.ScalarPool[InstrumentInertiaId].GetDouble();
			}

			set
			{
				this.ScalarPool[InstrumentInertiaId].SetNumericValue(value);
			}
		}

		/// <summary>
		/// Gets or sets the fixture inertia.
		/// </summary>
		public double FixtureInertia
		{
			get
			{
				return this.ScalarPool[FixtureInertiaId].GetDouble();
			}

			set
			{
				this.ScalarPool[FixtureInertiaId].SetNumericValue(value);
			}
		}

		/// <summary>
		/// Gets or sets the calibration value.
		/// </summary>
		public double CalibrationValue
		{
			get
			{
				return this.ScalarPool[CalibrationValueId].GetDouble();
			}

			set
			{
				this.ScalarPool[CalibrationValueId].SetNumericValue(value);
			}
		}

		/// <summary>
		/// Gets or sets the calibration error.
		/// </summary>
		public double CalibrationError
		{
			get
			{
				return this.ScalarPool[CalibrationErrorValueId].GetDouble();
			}

			set
			{
				this.ScalarPool[CalibrationErrorValueId].SetNumericValue(value);
			}
		}

		/// <summary>
		/// Gets the warning to display if the calibration produces a warning, rather than an error.
		/// </summary>
		public string CalibrationWarning { get; private set; }

		/// <summary>
		/// Gets the calibration required state of the instrument.
		/// </summary>
		public override CalibrationRequiredState CalibrationRequiredState
		{
			get
			{
				return CalibrationRequiredState.None;
			}
		}

		/// <summary>
		/// Gets the key to use to load and save values from the application settings dictionary.
		/// </summary>
		public override string CalibrationSettingsKey
		{
			get
			{
				return SettingsKey;
			}
		}

		/// <summary>
		/// Gets the document type to create a calibration document for when starting calibration.
		/// </summary>
		public override ArInstrumentDocumentType DocumentType
		{
			get
			{
				return ArInstrumentDocumentType.Service;
			}
		}

		/// <summary>
		/// Gets or sets the calibration stage the instrument is currently in.
		/// </summary>
		public TorqueCalibrationStage Stage 
		{ 
			get
			{
				return this._stage;
			}

			set
			{
				if (this._stage != value)
				{
					this.TimeStageStarted = DateTime.UtcNow;
					this._stage = value;
					this.OnCalibrationStateChanged(CalibratingState.Calibrating);
				} 
			}
		}

		/// <summary>
		/// Gets or sets the mode of the calibration to undertake.
		/// </summary>
		public TorqueCalibrationMode Mode { get; set; }

		/// <summary>
		/// Gets the time that the current stage started the measurement.
		/// </summary>
		public DateTime TimeStageStarted { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the viewer should display a progress bar or not.
		/// </summary>
		public bool DoDisplayProgressBar
		{
			get
			{
				return this.IsCalibrating && ((this.Stage == TorqueCalibrationStage.MeasureInstrumentInertia) || (this.Stage == TorqueCalibrationStage.MeasureFixtureInertia) || (this.Stage == TorqueCalibrationStage.CheckingCalibration));
			}
		}

		/// <summary>
		/// Gets the name of the calibration for any exception handling.
		/// </summary>
		protected override string CalibrationName
		{
			get
			{
				return "Torque";
			}
		}

		/// <summary>
		/// Gets the scalar definitions of the integer scalars for this calibration.
		/// </summary>
		protected override CalibrationScalarDefinition[] IntScalarDefinitions
		{
			get
			{
				return IntScalars;
			}
		}

		/// <summary>
		/// Gets the scalar definitions of the double scalars for this calibration.
		/// </summary>
		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
		{
			get
			{
				return DoubleScalars;
			}
		}

	#endregion

	#region CalibrationBase methods

		/// <summary>
		/// Populates the scalar pool.
		/// </summary>
		public override void Initialize()
		{
			this.AddScalars(DoubleScalars);
			this.AddScalars(IntScalars);
			this.AddScalar(CalibrationTimeId, this.CalibrationTime);
			this.OnFinishInitializingScalars();
		}
	#endregion // CalibrationBase methods

	#region ITorqueCalibration methods

		/// <summary>
		/// Undertakes any work required prior to starting the calibration.
		/// </summary>
		/// <returns>
		/// A value indicating whether the calibration should proceed or not.
		/// </returns>
		public bool BeforeCalibration()
		{
			bool shouldContinue = true;
			// State is read before it is reset, so a calibration that was already running blocks a
			// new start, even though the state is then forced back to Idle.
			bool isCalibrating = (this.CalibratingState != CalibratingState.Idle);

			// A certified inertia of zero or less would break the error and multiplier divisions,
			// so the user is asked to enter a valid value.
			if (DoubleRange.ValueLessThanOrEqual(this.ReferenceInertia, 0.0))
			{
				TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Properties.Resources.TorqueCalibrationTitle, Properties.Resources.TorqueCalibrationInvalidReferenceInertia, System.Windows.Forms.MessageBoxIcon.Error);
				shouldContinue = false;
			}

			this.CalibratingState = CalibratingState.Idle;
			return shouldContinue && !isCalibrating;
		}

		/// <summary>
		/// Continues the calibration.
		/// </summary>
		public void ContinueCalibration()
		{
			this._completeWaitEvent.Set();
		}

		/// <summary>
		/// Closes any connections etc at the end of calibration.
		/// </summary>
		public void CloseCalibration()
		{
			this.Stage = TorqueCalibrationStage.Start;
			this.CalibratingState = CalibratingState.Idle;
		}

		/// <summary>
		/// Accepts the new calibration value.
		/// </summary>
		public override void Accept()
		{
			if (this.FailReason.IsNoError)
			{
				this.IsCalibrating = false;
			}
		}

		#endregion // ITorqueCalibration methods

		#region Public overrides

		/// <summary>
		/// Cancels any currently in progress calibration.
		/// </summary>
		protected override void CancelCalibration()
		{
			base.CancelCalibration();
			this.Stage = TorqueCalibrationStage.Cancel;
			// The event is null after Disconnect, so a cancel at that point only changes the
			// stage.
			if (this._completeWaitEvent != null)
			{
				this._completeWaitEvent.Set();
			}
		}

		/// <summary>
		/// Performs the calibration of the torque. 
		/// </summary>
		protected override void PerformCalibration()
		{
			ActualCommsError error = ActualCommsError.NoError;
			this._completeWaitEvent.Reset();

			this.Stage = TorqueCalibrationStage.Start;

			try
			{
				this.ResetValues();

				error = this.InitialiseCalibration();

				if (CheckContinue(error))
				{
					error = this.MeasureInstrumentInertia();
				}

				if (CheckContinue(error))
				{
					this.Stage = TorqueCalibrationStage.AttachFixture;
					// Blocks the calibration thread until the user confirms the fixture is
					// attached (ContinueCalibration) or the calibration is cancelled. Cancel also
					// sets this event, so the Stage check after it separates the two cases.
					this._completeWaitEvent.WaitOne();

					if (this.Stage == TorqueCalibrationStage.Cancel)
					{
						error = this.FailReason;
					}
				}

				// In Check mode the run stops after the error has been calculated, and the torque
				// factor is left unchanged. Only Calibrate mode sends a new factor and then
				// remeasures to verify it.
				if (CheckContinue(error) && this.Stage != TorqueCalibrationStage.Cancel)
				{
					error = this.MeasureFixtureInertia(TorqueCalibrationStage.MeasureFixtureInertia);

					if (CheckContinue(error))
					{
						this.CalculateCalibrationError();
						if (this.Mode == TorqueCalibrationMode.Calibrate)
						{
							error = this.CalculateAndSendCalibrationValue();
							if (CheckContinue(error))
							{
								error = this.MeasureFixtureInertia(TorqueCalibrationStage.CheckingCalibration);

								if (CheckContinue(error))
								{
									this.CalculateCalibrationError();
									this.AddNotificationMessage();
								}
							}
						}
					}
				}
			}
			finally
			{
				// The original settings are restored on every exit path, including failures and
				// exceptions. UpdateFailReason is given the main error, so a restore failure takes
				// part in the final result.
				error = UpdateFailReason(this.ReplaceOriginalValues(), error);
				error = UpdateFailReason(this.EndCalibration(CommsRequestFlags.None), error);
				this.OnCalibrationCompleted(error, CalibratingState.Completed);
				// Stage is reset only after completion has been reported, so listeners still see
				// the final stage when they are notified.
				this._stage = TorqueCalibrationStage.Start;
			}
		}

		#endregion

		/// <summary>
		/// Does anything necessary to add a notification about the torque calibration.
		/// </summary>
		protected void AddNotificationMessage()
		{
			string reconstructedUnits;
			string reconstructedCalibrationString = FormatValueAndUnitsFromScalar(this.CalibrationValue, CalibrationValueId, out reconstructedUnits);
			string reconstructedUnitsError;
			string reconstructedCalibrationErrorString = FormatValueAndUnitsFromScalar(this.CalibrationError, CalibrationErrorValueId, out reconstructedUnitsError);

			string reconstructedMessage = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TorqueCalibrated, reconstructedCalibrationString, reconstructedUnits, reconstructedCalibrationErrorString, reconstructedUnitsError);

			MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 32084, reconstructedMessage, null, false);
		}

		/// <summary>
		/// Initialise the calibration.
		/// </summary>
		/// <returns>Returns a value to indicate success or failure.</returns>
		protected ActualCommsError InitialiseCalibration()
		{
			this.OnCalibrationStarted();

			ActualCommsError error = this.StoreCurrentValues();

			if (CheckContinue(error))
			{
				// The original values must be stored before anything is changed, so that
				// ReplaceOriginalValues has values to put back. If storing fails, no setting is
				// changed.
				error = this.StartCalibration(CommsRequestFlags.LongTimeout);
			}

			if (CheckContinue(error))
			{
				// The measurement runs with a stiff bearing and with inertia and friction
				// correction turned off, so that the oscillation sees the raw mechanics. Motor
				// mode is set to 1 for the duration.
				error = this.InstrumentLocal.MotorControlBackground.SendBearingMode(BearingMode.Stiff, CommsRequestFlags.LongTimeout);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.InertiaCorrection, 0, CommsRequestFlags.LongTimeout);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BearingFrictionCorrection, 0, CommsRequestFlags.LongTimeout);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.MotorMode, 1, CommsRequestFlags.LongTimeout);
			}

			return error;
		}

		/// <summary>
		/// Measures the instrument inertia.
		/// </summary>
		/// <returns>Returns a value to indicate success or failure.</returns>
		protected ActualCommsError MeasureInstrumentInertia()
		{
			this.CalibrationTime = 11;
			this.Stage = TorqueCalibrationStage.MeasureInstrumentInertia;

			// The instrument-only pass uses a much lower feedback gain than the fixture pass
			// (0.0005). CalibrationTime is set before each stage so the viewer can show progress
			// for that stage.
			ActualCommsError error = this.InstrumentLocal.SendNewPrmValue(ParameterConstant.FeedbackGain, 0.000018, CommsRequestFlags.LongTimeout);

			if (CheckContinue(error))
			{
				// Use simple oscillation point since there is no generic/material to inform initial displacement algorithm used on the instrument
				ArStandaloneOscillationPoint osPoint = new ArStandaloneOscillationPoint(this.InstrumentLocal);
				error = osPoint.DoStressOscillationPoint(
					0.0048,
					10.0,
					5.0,
					5.0,
					true);

				if (CheckContinue(error))
				{
					error = osPoint.AbortOscillation();
					if (CheckContinue(error))
					{
						double inertia;
						error = this.CalculateInertia(osPoint, 1.0, out inertia);
						this.InstrumentInertia = inertia;
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Measure the fixture inertia.
		/// </summary>
		/// <param name="stageToSet">The stage to set to while measuring the inertia.</param>
		/// <returns>Returns a value to indicate success or failure.</returns>
		protected ActualCommsError MeasureFixtureInertia(TorqueCalibrationStage stageToSet)
		{
			this.CalibrationTime = 32;
			this.Stage = stageToSet;

			ActualCommsError error = this.InstrumentLocal.SendNewPrmValue(ParameterConstant.FeedbackGain, 0.0005, CommsRequestFlags.LongTimeout);
			if (CheckContinue(error))
			{
				// Use simple oscillation point since there is no generic/material to inform initial displacement algorithm used on the instrument
				ArStandaloneOscillationPoint osPoint = new ArStandaloneOscillationPoint(this.InstrumentLocal);
				error = osPoint.DoStressOscillationPoint(
					0.00405,
					2.0,
					20.0,
					10.0,
					true);
				if (CheckContinue(error))
				{
					error = osPoint.AbortOscillation();
					if (CheckContinue(error))
					{
						double inertia;
						error = this.CalculateInertia(osPoint, 0.5, out inertia);

						// Need to subtract instrument inertia to obtain fixture inertia
						this.FixtureInertia = inertia - this.InstrumentInertia;
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Process the measurement to calculate a certain inertia.
		/// </summary>
		/// <param name="oscillationPoint">The standalone oscillation point to process the data from.</param>
		/// <param name="phaseTolerance">The phase tolerance to use when checking whether to display a warning.</param>
		/// <param name="inertia">The calculated inertia.</param>
		/// <returns>Returns a value to indicate success or failure.</returns>
		protected ActualCommsError CalculateInertia(ArStandaloneOscillationPoint oscillationPoint, double phaseTolerance, out double inertia)
		{
			ActualCommsError error = ActualCommsError.NoError;

			// The oscillation is stopped again here, even though both callers have already aborted
			// it.
			oscillationPoint.AbortOscillation();

			// Phase is read in radians and converted to degrees. A clean inertia-dominated
			// response sits near 180°. A phase outside 180 ± tolerance only sets a warning, and
			// the inertia is still calculated.
			double phase = oscillationPoint.GetPhase(0) * 180.0 / Math.PI;
			double frequency = oscillationPoint.GetFrequency(0);
			double torque = oscillationPoint.GetOscillatoryTorque(0);
			double displacement = oscillationPoint.GetOscillatoryDisplacement(0);

			if ((phase < 180.0 - phaseTolerance) || (phase > 180.0 + phaseTolerance))
			{
				string numericalPhaseString;
				string phaseString = FormatValueAndUnitsFromVariable(phase, VariableConstants.RawPhaseDegrees, out numericalPhaseString);
				this.CalibrationWarning = string.Format(CultureInfo.CurrentCulture, Properties.Resources.TorqueCalibrationBadPhaseValueWarning, phaseString, numericalPhaseString);
			}
			
			// A zero frequency or displacement would divide by zero in the formula. The inertia is
			// set to NaN and the run fails with code 32081.
			if (DoubleRange.IsValueZero(frequency) || DoubleRange.IsValueZero(displacement))
			{
				inertia = Double.NaN;
				error = new ActualCommsError(32081, Properties.Resources.TorqueCalibrationInvalidData, string.Empty);
			}
			else
			{
				inertia = TorqueCalibrationHandler.CalculateInertia(torque, displacement, frequency);
			}

			return error;
		}

		/// <summary>
		/// Disconnects any calibration.
		/// </summary>
		protected override void Disconnect()
		{
			// The event is nulled after disposal, so any later Reset or WaitOne in
			// PerformCalibration would throw.
			this._completeWaitEvent.Dispose();
			this._completeWaitEvent = null;
		}

		/// <summary>
		/// Calculate inertia.
		/// </summary>
		/// <param name="torque">Torque value to be used to calculate inertia.</param>
		/// <param name="displacement">Displacement value to be used to calculate inertia.</param>
		/// <param name="frequency">Frequency value to be used to calculate inertia.</param>
		/// <returns>Calculated inertia.</returns>
		protected static double CalculateInertia(double torque, double displacement, double frequency)
		{
			// Inertia from a driven oscillation: torque divided by (2πf)² times displacement. For
			// example, torque 0.001, f = 10 and displacement 0.0001 give 0.001 / (3947.8 × 0.0001)
			// ≈ 0.00253. The caller must reject zero frequency or displacement first.
			return torque / ((2.0 * Math.PI) * (2.0 * Math.PI) * frequency * frequency * displacement);
		}

		/// <summary>
		/// Calculate the calibration error.
		/// </summary>
		private void CalculateCalibrationError()
		{
			// Percentage by which the measured fixture inertia falls short of the certified value.
			// For example, reference 0.002 and fixture 0.0019 give +5%; a fixture reading above
			// the reference gives a negative error. A zero reference divides by zero, which
			// BeforeCalibration blocks before any run.
			this.CalibrationError = ((this.ReferenceInertia - this.FixtureInertia) / this.ReferenceInertia) * 100.0;
		}

		/// <summary>
		/// Calculule the new torque calibration value, based on the difference in inertias, and send the value to the instrument.
		/// </summary>
		/// <returns>Returns a value to indicate success or failure.</returns>
		private ActualCommsError CalculateAndSendCalibrationValue()
		{
			ActualCommsError error = ActualCommsError.NoError;
			// Ratio of measured to certified fixture inertia. A ratio of 1.0 leaves the torque
			// factor unchanged. A ratio of 1.05 means the instrument overstates inertia by 5%, so
			// the factor is scaled up by 5% and the stored instrument inertia is scaled down by
			// the same amount.
			double multiplier = this.FixtureInertia / this.ReferenceInertia;

			// Multipler of 0.15 (i.e. 15%) and greater, or less than -0.15 (i.e. -15%) are considered too large, and prevent the calibration from being applied (TORQ-1741)
			if ((multiplier < 0.85) || (multiplier > 1.15))
			{
				string numericalCalibrationErrorString;
				string calibrationErrorString = FormatValueAndUnitsFromScalar(this.CalibrationError, CalibrationErrorValueId, out numericalCalibrationErrorString);
				this.CalibrationWarning = string.Empty;
				error = new ActualCommsError(32080, string.Format(CultureInfo.CurrentCulture, Properties.Resources.TorqueCalibrationLargeError, calibrationErrorString), string.Empty);
			}

			if (CheckContinue(error))
			{
				// Both values are rescaled in place, so this runs once per calibration. The later
				// check pass measures the fixture inertia against this corrected instrument
				// inertia.
				this.InstrumentInertia /= multiplier;
				this.CalibrationValue *= multiplier;

				// The scaled factor must also lie inside the instrument's own validation range,
				// which is read at construction. Otherwise the run fails with code 32082 before
				// anything is sent.
				if ((this.CalibrationValue < this._calibrationValueRangeMin) || (this.CalibrationValue > this._calibrationValueRangeMax))
				{
					string numericalCalibrationValueString;
					string calibrationValueString = FormatValueAndUnitsFromScalar(this.CalibrationValue, CalibrationValueId, out numericalCalibrationValueString);
					error = new ActualCommsError(32082, string.Format(CultureInfo.CurrentCulture, Properties.Resources.TorqueCalibrationOutOfRange, calibrationValueString), string.Empty);
				}
			}

			if (CheckContinue(error))
			{
				// Flash slot 1 holds the torque factor, the same slot that StoreCurrentValues read
				// it from. The factor must be written first and then committed with "blocksave".
				// Any nonzero blocksave reply is treated as a failed save (code 32083).
				error = this.InstrumentLocal.SendNewFlashValue(1, this.CalibrationValue, CommsRequestFlags.LongTimeout);
				if (CheckContinue(error))
				{
					CommsValueRequest blockSaveRequest = new CommsValueRequest("blocksave", CommsRequestFlags.LongTimeout, this.InstrumentLocal);
					error = blockSaveRequest.Request();
					if (CheckContinue(error))
					{
						int result = blockSaveRequest.IntValue;
						if (result != 0)
						{
							error = new ActualCommsError(32083, string.Format(CultureInfo.CurrentCulture, Properties.Resources.TorqueCalibrationSaveFailed, multiplier.ToString(CultureInfo.CurrentCulture)), string.Empty);
						}
					}
				}
			}

			return error;
		}

		/// <summary>
		/// Reset the current values.
		/// </summary>
		private void ResetValues()
		{
			this.InstrumentInertia = Double.NaN;
			this.FixtureInertia = Double.NaN;
			this.CalibrationError = Double.NaN;
		}

		/// <summary>
		/// Stores the current instrument settings to be restored later.
		/// </summary>
		/// <returns>Returns a value to indicate success or failure.</returns>
		private ActualCommsError StoreCurrentValues()
		{
			ActualCommsError error = this.InstrumentLocal.MotorControlBackground.ReadBearingMode(out this._originalBearingMode);

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.InertiaCorrection, CommsRequestFlags.LongTimeout, out this._originalInertiaCorrection);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.BearingFrictionCorrection, CommsRequestFlags.LongTimeout, out this._originalBearingFrictionCorrection);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.ReadCnfValue(ConfigurationParameterConstant.MotorMode, CommsRequestFlags.LongTimeout, out this._originalMotorMode);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.ReadFlashValue(1, CommsRequestFlags.LongTimeout, out this._originalCalibrationValue);

				if (CheckContinue(error))
				{
					// The factor read from flash becomes the starting point that
					// CalculateAndSendCalibrationValue scales.
					this.CalibrationValue = this._originalCalibrationValue;
				}
			}

			return error;
		}

		/// <summary>
		/// Restores the original values from the calibration.
		/// </summary>
		/// <returns>Returns a value to indicate success or failure.</returns>
		private ActualCommsError ReplaceOriginalValues()
		{
			ActualCommsError error = this.InstrumentLocal.MotorControlBackground.SendBearingMode(this._originalBearingMode, CommsRequestFlags.None);

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.InertiaCorrection, this._originalInertiaCorrection, CommsRequestFlags.None);
			}

			if (CheckContinue(error))
			{
				// The total system inertia is resent after the inertia correction has been
				// restored.
				error = this.InstrumentLocal.SendTotalSystemInertia(CommsRequestFlags.None);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.BearingFrictionCorrection, this._originalBearingFrictionCorrection, CommsRequestFlags.None);
			}

			if (CheckContinue(error))
			{
				error = this.InstrumentLocal.SendNewCnfValue(ConfigurationParameterConstant.MotorMode, this._originalMotorMode, CommsRequestFlags.None);
			}

			return error;
		}
		#endregion
	}
}
