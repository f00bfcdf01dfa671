using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using CalroVex;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	/// <summary>
	/// Class <see cref="OscillationManualStep"/> defines an oscillation step that can be controlled manually.
	/// </summary>
	internal class OscillationManualStep : OscillationStep, IManualOscillationStep
	{
		#region internal constants

		/// <summary>
		/// The set of scalars that are specific to the settings of the command AR command dump but
		/// do not need to be persisted.
		/// </summary>
		private static readonly Guid[] SettingsScalarIds = new[] {
			ARScalarIds.ARProcedureOscillationControlledVariable,
			ARScalarIds.ARProcedureOscillationAxialControlledVariable,
			RheologyScalarIds.ProcedureOscillatoryTorque,
			RheologyScalarIds.ProcedureOscillatoryStress,
			RheologyScalarIds.ProcedureOscillatoryDisplacement,
			RheologyScalarIds.ProcedureOscillatoryStrain,
			RheologyScalarIds.ProcedureOscillatoryStrainPercent,
			ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
			ARScalarIds.ArProcedureOscillatoryAxialStrain,
			ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
			RheologyScalarIds.ProcedureFrequencyType,
			RheologyScalarIds.ProcedureFrequency,
			RheologyScalarIds.ProcedureAngularFrequency,
			RheologyScalarIds.ProcedureLinearGeometryMode,
		};

		#endregion

		#region private members

		/// <summary>Allow settings to be passed to the manual oscillation dialog.</summary>
		private readonly ScalarPool _settingsScalars;

		/// <summary>
		/// Flag to indicate whether we are performing a standalone step or part
		/// of a larger procedure.
		/// </summary>
		private bool _isStandaloneStep;

		/// <summary>Gets notified when the step is to be ended.</summary>
		private readonly ManualResetEvent _stepEndedEvent = new ManualResetEvent(false);

		/// <summary>Gets notified when a point is to be performed.</summary>
		private readonly ManualResetEvent _doPointEvent = new ManualResetEvent(false);

		#endregion

		#region constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OscillationManualStep"/> class.
		/// </summary>
		/// <param name="stepToRun">The procedure step that this <see cref="ProcedureStep"/> encapsulates.</param>
		/// <param name="instrumentToUse">The instrument to use to perform the handling.</param>
		public OscillationManualStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: this(stepToRun, instrumentToUse, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OscillationManualStep"/> class.
		/// </summary>
		/// <param name="stepToRun">The step the object encapsulates.</param>
		/// <param name="instrumentToUse">The instrument to use to perform the handling.</param>
		/// <param name="isStandaloneStep">Flag to indicate if we are a standalone step.</param>
		public OscillationManualStep(IProcedure stepToRun, ArInstrument instrumentToUse, bool isStandaloneStep)
			: base(stepToRun, instrumentToUse)
		{
			// Only a procedure whose ramp type is manual oscillation may be wrapped by this class;
			// any other ramp type fails the parameter check here.
			CheckParameter.ForEquality(stepToRun.RampType, (int)RampTypes.ManualOscillation, null);
			// This must run before the temperature ramp is created below, because the
			// IsStandaloneStep setter sets TemperatureRamp to null when the step is not
			// standalone. Moving this line later would wipe out the SingleTemperature ramp.
			IsStandaloneStep = isStandaloneStep;

			// Create the frequency ramp.
			FrequencyRamp = new FrequencyRamp(FrequencyRampType.Single, this);

			if (isStandaloneStep)
			{
				TemperatureRamp = new NoTemperature(this);
			}
			else
			{
				TemperatureRamp = new SingleTemperature(this);
			}

			// Create the local scalar pool.
			_settingsScalars = new ScalarPool();
			// The performing flag lives in the same pool as the copied settings, so
			// PerformingPoint can read and write it through _settingsScalars.
			_settingsScalars.MainBucket.Add(ARScalarIds.OscMapPerforming);
			// Each settings scalar starts with the step's current parameter value, so the panel
			// first shows what the procedure already holds.
			foreach (Guid scalarId in OscillationManualStep.SettingsScalarIds)
			{
				AddAndCopyScalar(scalarId);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OscillationManualStep"/> class.
		/// </summary>
		public OscillationManualStep()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OscillationManualStep"/> class.
		/// </summary>
		/// <param name="stepToRun">The procedure step that this <see cref="OscillationManualStep"/> encapsulates.</param>
		public OscillationManualStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}

		#endregion

		#region public properties
		/// <summary>
		/// The panel binds to this pool. Values it edits are checked by CheckLocalParameter before
		/// a point is run.
		/// </summary>
		public ScalarPool ScalarPool
		{
			get { return _settingsScalars; }
		}

		/// <summary>Gets or sets whether a point is being performed.</summary>
		public bool PerformingPoint
		{
			// Reads the OscMapPerforming scalar that the constructor added. Only
			// WaitForNextPointSettings changes it.
			get { return _settingsScalars[ARScalarIds.OscMapPerforming].GetBool(); }
			private set { _settingsScalars[ARScalarIds.OscMapPerforming].SetValue(value); }
		}

		/// <summary>Gets the ramp type.</summary>
		/// <value>The ramp type.</value>
		public override int RampType
		{
			get { return (int)RampTypes.ManualOscillation; }
		}

		/// <summary>
		/// A manual step commands one frequency at a time. This matches the single frequency ramp
		/// built in the constructor.
		/// </summary>
		public override bool AllowMultiFrequency
		{
			get { return false; }
		}

		/// <summary>Gets or sets the torque for local controlling variable.</summary>
		public double LocalTorque
		{
			get { return _settingsScalars[RheologyScalarIds.ProcedureOscillatoryTorque].GetDouble(); }
			set
			{
				// Each amplitude setter writes both the local pool and the step parameter, so the
				// value shown on the panel and the value the step holds stay the same.
				_settingsScalars[RheologyScalarIds.ProcedureOscillatoryTorque].SetNumericValue(value);
				SetParameter(RheologyScalarIds.ProcedureOscillatoryTorque, value);
			}
		}

		/// <summary>Gets or sets the stress for local controlling variable.</summary>
		public double LocalStress
		{
			get { return _settingsScalars[RheologyScalarIds.ProcedureOscillatoryStress].GetDouble(); }
			set
			{
				_settingsScalars[RheologyScalarIds.ProcedureOscillatoryStress].SetNumericValue(value);
				SetParameter(RheologyScalarIds.ProcedureOscillatoryStress, value);
			}
		}

		/// <summary>Gets or sets the displacement for local controlling variable.</summary>
		public double LocalDisplacement
		{
			get { return _settingsScalars[RheologyScalarIds.ProcedureOscillatoryDisplacement].GetDouble(); }
			set
			{
				_settingsScalars[RheologyScalarIds.ProcedureOscillatoryDisplacement].SetNumericValue(value);
				SetParameter(RheologyScalarIds.ProcedureOscillatoryDisplacement, value);
			}
		}

		/// <summary>Gets or sets the strain for local controlling variable.</summary>
		public double LocalStrain
		{
			get { return _settingsScalars[RheologyScalarIds.ProcedureOscillatoryStrain].GetDouble(); }
			set
			{
				_settingsScalars[RheologyScalarIds.ProcedureOscillatoryStrain].SetNumericValue(value);
				SetParameter(RheologyScalarIds.ProcedureOscillatoryStrain, value);
			}
		}

		/// <summary>Gets or sets the percent strain for local controlling variable.</summary>
		public double LocalPercentStrain
		{
			get { return _settingsScalars[RheologyScalarIds.ProcedureOscillatoryStrainPercent].GetDouble(); }
			set
			{
				_settingsScalars[RheologyScalarIds.ProcedureOscillatoryStrainPercent].SetNumericValue(value);
				SetParameter(RheologyScalarIds.ProcedureOscillatoryStrainPercent, value);
			}
		}

		/// <summary>Gets or sets the axial displacement for local controlling variable.</summary>
		public double LocalAxialDisplacement
		{
			get { return _settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialDisplacement].GetDouble(); }
			set
			{
				_settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialDisplacement].SetNumericValue(value);
				SetParameter(ARScalarIds.ArProcedureOscillatoryAxialDisplacement, value);
			}
		}

		/// <summary>Gets or sets the strain for local controlling variable.</summary>
		public double LocalAxialStrain
		{
			get { return _settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialStrain].GetDouble(); }
			set
			{
				_settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialStrain].SetNumericValue(value);
				SetParameter(ARScalarIds.ArProcedureOscillatoryAxialStrain, value);
			}
		}

		/// <summary>Gets or sets the percent strain for local controlling variable.</summary>
		public double LocalAxialPercentStrain
		{
			get { return _settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialStrainPercent].GetDouble(); }
			set
			{
				_settingsScalars[ARScalarIds.ArProcedureOscillatoryAxialStrainPercent].SetNumericValue(value);
				SetParameter(ARScalarIds.ArProcedureOscillatoryAxialStrainPercent, value);
			}
		}

		/// <summary>Gets or sets the frequency for local controlling variable.</summary>
		public double LocalFrequency
		{
			// The frequency or angular frequency may come through depending
			// upon the user entry.
			get
			{
				// Only one of the two frequency scalars reflects what the user typed. Any type
				// other than Frequency is read from the angular scalar and converted to frequency.
				if (LocalFrequencyTypeEntered == FrequencyType.Frequency)
				{
					return _settingsScalars[RheologyScalarIds.ProcedureFrequency].GetDouble();
				}
				else
				{
					return ArInstrumentConversion.AngularFrequencyToFrequency
					  (_settingsScalars[RheologyScalarIds.ProcedureAngularFrequency].GetDouble());
				}
				
			}
			set
			{
				// This setter only updates the local scalar and does not call SetParameter, unlike
				// the amplitude setters.
				_settingsScalars[RheologyScalarIds.ProcedureFrequency].SetNumericValue(value);
			}
		}

		/// <summary>Gets or sets the angular frequency for local.</summary>
		public double LocalAngularFrequency
		{
			get
			{
				return _settingsScalars[RheologyScalarIds.ProcedureAngularFrequency].GetDouble();
			}
			set
			{
				_settingsScalars[RheologyScalarIds.ProcedureAngularFrequency].SetNumericValue(value);
			}
		}

		/// <summary>Gets or sets the local frequency type entered.</summary>
		public FrequencyType LocalFrequencyTypeEntered
		{
			get { return (FrequencyType)_settingsScalars[RheologyScalarIds.ProcedureFrequencyType].GetInt(); }
			set { _settingsScalars[RheologyScalarIds.ProcedureFrequencyType].SetNumericValue((int)value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether we are performing a standalone step or part
		/// of a larger procedure.
		/// </summary>
		/// <value><c>true</c> if this is a standalone step; otherwise, <c>false</c>.</value>
		public bool IsStandaloneStep
		{
			get { return _isStandaloneStep; }
			set
			{
				_isStandaloneStep = value;
				//if we don't allow standalone step there should not be a temp ramp
				if (!_isStandaloneStep)
				{
					// A non-standalone step keeps no temperature ramp of its own. Because of this,
					// the constructor must set this property before it assigns a ramp.
					TemperatureRamp = null;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether a step has a bounds check enabled for the step termination.
		/// </summary>
		/// <value><c>true</c> if a step has bounds checking enabled for the step termination;
		/// otherwise, <c>false</c>.</value>
		public override bool StepTerminationBoundsCheckEnabled
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether a step has an equilibrium check enabled for the step termination.
		/// </summary>
		/// <value><c>true</c> if a step has an equilibrium check enabled for the step termination;
		/// otherwise, <c>false</c>.</value>
		public override bool StepTerminationEquilibriumEnabled
		{
			get { return false; }
		}
		#endregion

		#region public methods
		public static FrequencyRampType ConvertFrequencyRampTypeEntered(int rampTypeEntered)
		{
			// The argument is ignored. This step only ever uses a single frequency ramp.
			return FrequencyRampType.Single;
		}

		/// <summary>
		/// Sends the settings to the instrument.
		/// </summary>
		/// <param name="pointNumber">The point number.</param>
		/// <returns>Whether the method is sucessful.</returns>
		public override ActualCommsError SendSettingsToInstrument(int pointNumber)
		{
			// The base settings are sent first. After that, frequency, oscillation type and
			// amplitude are sent in that order, and each later command is skipped once a failure
			// is returned.
			ActualCommsError failReason = base.SendSettingsToInstrument(pointNumber);

			if (CheckContinue(failReason))
			{
				failReason = this.SetFrequency();
				if (CheckContinue(failReason))
				{
					// The oscillation type is set before the amplitude, so the amplitude is read
					// in the units of the selected controlled variable.
					failReason = this.ControlledVariable.SetOscillationType();
				}
				if (CheckContinue(failReason))
				{
					failReason = this.SetControlledValue();
				}
			}

			return failReason;
		}

		/// <summary>
		/// Gets the number of expected points to do.
		/// </summary>
		/// <param name="fullDecades">The full decades.</param>
		/// <returns>The actual point count.</returns>
		public override int GetActualPointCount(FullDecade fullDecades)
		{
			if (IsStandaloneStep)
			{
				// A count of 0 stands for "unknown", because the user decides how many points are
				// run.
				return 1;
			}
			else
			{
				//can't figure out how many points will be asked for since user has control!
				return 0; 
			}
		}

		/// <summary>Waits for next point settings.</summary>
		/// <param name="pointNumber">The point number.</param>
		/// <returns>The reason the wait has terminated.</returns>
		public override WaitTerminationReason WaitForNextPointSettings(int pointNumber)
		{
			// A standalone step reports StepEnded straight away and never waits for the panel.
			if (IsStandaloneStep)
			{
				//if our step is part of a larger procedure we want to wait for the step end and then move on to next
				//step, not spin forever in a procedure once we have run the step the first time.
				return WaitTerminationReason.StepEnded;
			}
			else
			{
				//if we are inside a process procedure we want to wait and allow the dialog to do the commands
				ShowStatusTextOnly(Resources.WaitingForUserEntryStatus, StatusControlDisplayItems.AmplitudeSweepText);
				// Both events are manual-reset and stay signalled once set. They are reset here so
				// that a DoPoint or EndStep left over from the previous point cannot end this wait
				// at once.
				this._doPointEvent.Reset();
				this._stepEndedEvent.Reset();
				this.PerformingPoint = false;

				// This blocks until the user either requests a point through DoPoint or ends the
				// step through EndStep.
				WaitTerminationReason result = this.Instrument.Comms.WaitForEvent(this._doPointEvent, this._stepEndedEvent, true);

				// If we are not at the end of the step, then we are at the start of a point ready for user entry.
				// In this case, change the WaitTerminationReason so that it looks the same as it would when
				// we are spinning our wheels in PropertyVsTimeStep.IsRampEnded.
				if (result == WaitTerminationReason.EventSignalled)
				{
					// EventSignalled is turned into StepEnded so the caller handles it the same
					// way as the end of a ramp. PerformingPoint marks that this wait actually led
					// to a point.
					result = WaitTerminationReason.StepEnded;
					this.PerformingPoint = true;
				}

				ShowStatusTextOnly(Resources.WaitingForUserEntryStatus, StatusControlDisplayItems.None);
				return result;
			}
		}

		public override ActualCommsError SetFlowVariable()
		{
			// The flow variable is always zero torque for this step.
			return Instrument.MotorControlInternal.SetTorque(0);
		}

		public override ActualCommsError OnMotorCommandSent(ActualCommsError failReason)
		{
			if (CheckContinue(failReason))
			{
				// The motor control is told about the command only when sending did not fail. The
				// base handler runs in either case.
				Instrument.MotorControlInternal.OnMotorCommandSent();
			}

			return base.OnMotorCommandSent(failReason);
		}

		/// <summary>Executes the action to make the instrument do a point.</summary>
		public void DoPoint()
		{
			// Validation stops at the first failure. The point is triggered only when the
			// frequency and the amplitude of the current controlled variable both pass.
			bool result = true;

			// Check the frequency.
			result = CheckLocalParameter((int)LocalFrequencyTypeEntered == (int)FrequencyType.Frequency ? RheologyScalarIds.ProcedureFrequency : RheologyScalarIds.ProcedureAngularFrequency);

			// The amplitude scalar that is checked is chosen the same way SetControlledValue
			// chooses the amplitude, so the value that was validated is the value that gets sent.
			if (result)
			{
				// Check the amplitude.
				if (ControllingAxialStrain)
				{
					// Axial Controllable

					if (Controlling == ControlledOscillationVariable.AxialDisplacement)
					{
						result = CheckLocalParameter(ARScalarIds.ArProcedureOscillatoryAxialDisplacement);
					}
					else
					{
						result = CheckLocalParameter(Controlling == ControlledOscillationVariable.AxialStrain ? ARScalarIds.ArProcedureOscillatoryAxialStrain : ARScalarIds.ArProcedureOscillatoryAxialStrainPercent);
					}
				}
				else
				{
					if (ControllingStrain)
					{

						// Rheology Controllable

						if (Controlling == ControlledOscillationVariable.Displacement)
						{
							result = CheckLocalParameter(RheologyScalarIds.ProcedureOscillatoryDisplacement);
						}
						else
						{
							result = CheckLocalParameter(Controlling == ControlledOscillationVariable.Strain ? RheologyScalarIds.ProcedureOscillatoryStrain : RheologyScalarIds.ProcedureOscillatoryStrainPercent);
						}
					}
					else
					{
						result = CheckLocalParameter((int)Controlling == (int)ControlledOscillationVariable.Torque ? RheologyScalarIds.ProcedureOscillatoryTorque : RheologyScalarIds.ProcedureOscillatoryStress);
					}
				}
			}

			if (result)
			{
				// Carry on and do it.
				_doPointEvent.Set();
			}
		}

		/// <summary>
		/// Checks the local parameter check.
		/// </summary>
		/// <param name="scalarId">The scalar that is to be checked.</param>
		/// <returns>Whether the check is successful.</returns>
		public bool CheckLocalParameter(Guid scalarId)
		{
			bool result = true;

			List<ILimitsPool> instrumentLimits = new List<ILimitsPool>() { Instrument.Limits };
			IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
			IVariablePreferences variablePreferences = ApplicationHelper.VariablePreferences;

			Scalar scalar = _settingsScalars[scalarId];
			double realValue = scalar.GetDouble();
			IVariableDisplay variable = variablesHandler.GetVariable(scalar.VariableId);

			double newValue;
			// A non-empty string means the value is out of the instrument's limits. The string is
			// the message shown to the user.
			string outOfRange = ResultsHandler.InstrumentGeneral.LimitsPool.CheckValueInRange(realValue, scalar, variable, variablePreferences, instrumentLimits, Resources.VariableEnterValueInRange, out newValue);
			if (!string.IsNullOrEmpty(outOfRange))
			{
				// The user is told why the point was refused, and false stops DoPoint from
				// triggering it.
				TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.StatusManualOscillation, outOfRange, MessageBoxIcon.Exclamation);
				result = false;
			}
			else
			{
				// NaN means no adjusted value was produced, so the entered value is kept.
				// Otherwise the adjusted value replaces it.
				if (!double.IsNaN(newValue))
				{
					_settingsScalars[scalarId].SetValue(newValue);
				}
			}

			return result;
		}

		/// <summary>End the Step.</summary>
		public void EndStep()
		{
			// The event stays set, so IsRampEnded keeps reporting true until
			// WaitForNextPointSettings resets it.
			_stepEndedEvent.Set();
		}
		#endregion

		#region protected methods

		protected override OscillationControlledVariable GetControlledVariable()
		{
			OscillationControlledVariable variable = base.GetControlledVariable();
			// The amplitude may change from point to point in this step, so the controlled
			// variable is marked accordingly.
			variable.AmplitudeVaries = true;
			return variable;
		}

		protected override void InitializeStatusDisplay()
		{
			// Both status values are changed inside one transaction on the status scalars.
			using (Transaction.On((ITransactionable)StatusScalars))
			{
				StatusDisplay = StatusControlDisplayItems.None;
				StatusText1 = string.Empty;
			}
		}

		/// <summary>Initialization for perform.  Overridden to show the panel when the step is not standalone.</summary>
		protected override ActualCommsError InitializeForPerform()
		{
			ActualCommsError failReason = base.InitializeForPerform();

			if (CheckContinue(failReason))
			{
				// If we are not standalone ne step we are already set up for temperature.
				if (!(IsStandaloneStep))
				{
					// The panel must be shown on the UI thread. BeginInvoke queues the call and
					// does not block the step while it starts up.
					if (MainApp.App.InvokeRequiredForUI)
					{
						MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ShowPanel));
					}
					else
					{
						ShowPanel();
					}
				}
			}
			return failReason;
		}

		protected override ActualCommsError SendInitialValues()
		{
			ActualCommsError failReason = SetHarmonicTable();

			if (CheckContinue(failReason))
			{
				// The torque is set to zero before any temperature is sent, so the motor starts
				// from rest.
				failReason = Instrument.MotorControlInternal.SetTorque(0);
			}
			// Only a non-standalone step sends an initial temperature here.
			if (!(IsStandaloneStep))
			{
				if (CheckContinue(failReason))
				{
					failReason = SendInitialTemperature();
				}
			}

			return failReason;
		}

		protected override ActualCommsError DoOscillationPoint(int pointNumber)
		{
			// The controlled variable is rebuilt for every point, so a change of controlled
			// variable on the panel takes effect for the next point.
			this.CreateControlledVariable();
			return base.DoOscillationPoint(pointNumber);
		}

		protected override bool IsRampEnded(int pointNumber)
		{
			// A timeout of 0 polls the event without blocking.
			return this._stepEndedEvent.WaitOne(0, false);
		}

		/// <summary>Gets oscillatory mapping settings.</summary>
		/// <param name="constantValue">The constant value.</param>
		/// <param name="startValue">The start value.</param>
		/// <param name="endValue">The end value.</param>
		/// <returns>Gets the Map Test Type.</returns>
		protected override OscillatoryMap.MapTestType GetOscillatoryMappingSettings(out double constantValue, out double startValue, out double endValue)
		{
			constantValue = 0;
			startValue = 0;
			endValue = 0;

			// Mapping settings are only produced while strain is being controlled. In every other
			// case the map type is Undefined and all three outputs stay 0.
			if (this.ControllingStrain)
			{
				startValue = LocalFrequency;
				// The start and end values are the same because a manual point uses one frequency.
				// For example, 1 Hz gives start 1 and end 1.
				endValue = startValue;
				if (this.ControlledVariable is StrainControlledVariable variable)
				{
					// The constant amplitude is taken only when the controlled variable is a
					// StrainControlledVariable. Otherwise it stays 0.
					constantValue = variable.GetAmplitudeInstrumentUnits();
				}

				return OscillatoryMap.MapTestType.ConstantAmplitude;
			}

			return OscillatoryMap.MapTestType.Undefined;
		}

		protected override void OnStepEnded()
		{
			// The end event is set before the base handler runs, so any thread waiting in
			// WaitForNextPointSettings is released.
			_stepEndedEvent.Set();
			base.OnStepEnded();

			if (!(IsStandaloneStep))
			{
				// The panel is closed on the UI thread without blocking the step thread.
				if (MainApp.App.InvokeRequiredForUI)
				{
					MainApp.App.BeginInvokeForUI(new NoParametersDelegate(ClosePanel));
				}
				else
				{
					ClosePanel();
				}
			}
		}
		#endregion

		#region private methods

		/// <summary>Sets the frequency.</summary>
		/// <returns>Returns whether successful.</returns>
		private ActualCommsError SetFrequency()
		{
			// The frequency is chosen the same way the LocalFrequency getter chooses it, so the
			// value sent always matches the value the panel shows.
			double frequency = (LocalFrequencyTypeEntered == FrequencyType.Frequency) ? _settingsScalars[RheologyScalarIds.ProcedureFrequency].GetDouble() 
			  : ArInstrumentConversion.AngularFrequencyToFrequency(_settingsScalars[RheologyScalarIds.ProcedureAngularFrequency].GetDouble());
			return SetFrequency(frequency);
		}

		/// <summary>Sets the controlled value.</summary>
		/// <returns>Whether successful.</returns>
		private ActualCommsError SetControlledValue()
		{
			double localAmplitude;

			if (ControllingAxialStrain)
			{
				// Axial Controllable

				if (Controlling == ControlledOscillationVariable.AxialDisplacement)
				{
					localAmplitude = LocalAxialDisplacement;
				}
				else
				{
					localAmplitude = Controlling == ControlledOscillationVariable.AxialStrain ? LocalAxialStrain : LocalAxialPercentStrain;
				}
			}
			else
			{
				if (ControllingStrain)
				{

					// Rheology Controllable

					if (Controlling == ControlledOscillationVariable.Displacement)
					{
						localAmplitude = LocalDisplacement;
					}
					else
					{
						localAmplitude = Controlling == ControlledOscillationVariable.Strain ? LocalStrain : LocalPercentStrain;
					}
				}
				else
				{
					localAmplitude = (int)Controlling == (int)ControlledOscillationVariable.Torque ? LocalTorque : LocalStress;
				}
			}

			// The amplitude is given in the units the user entered. The oscillation type has
			// already been set by SendSettingsToInstrument.
			return ControlledVariable.SetAmplitudeEnteredUnits(localAmplitude);

		}

		/// <summary>Adds the scalar and copy the value.</summary>
		/// <param name="scalarId">The scalar identifier.</param>
		private void AddAndCopyScalar(Guid scalarId)
		{
			_settingsScalars.MainBucket.Add(scalarId);
			// The scalar must be added before its value is set, because the indexer looks up the
			// scalar that was just added.
			_settingsScalars.MainBucket[scalarId].SetValue(GetParameter(scalarId));
		}

		/// <summary>Shows the panel.</summary>
		private void ShowPanel()
		{
			if (!(IsStandaloneStep))
			{
				// The tool window is shown only for a non-standalone step. The same key is used to
				// hide it in ClosePanel.
				Instrument.ShowToolWindow("ARShowManualOscillationPanel");
			}
		}

		/// <summary>Closes the panel.</summary>
		private void ClosePanel()
		{
			if (!(IsStandaloneStep))
			{
				Instrument.HideToolWindow("ARShowManualOscillationPanel");
			}
		}

		#endregion

		private delegate void NoParametersDelegate();
	}
}
