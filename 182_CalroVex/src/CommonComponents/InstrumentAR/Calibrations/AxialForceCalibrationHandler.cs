/*
 * Calibrates the instrument's axial force factor. It reads normal force without and then with a
 * certified mass, computes a factor from the difference, and writes that factor to flash parameter
 * 46 only when the result is accepted. PerformCalibration runs the measurement and pauses at the
 * AttachWeight stage on _completeWaitEvent until ContinueCalibration or CancelCalibration signals
 * it. All values live in the base class's ScalarPool and are reached through the typed properties,
 * while each Stage change stamps TimeStageStarted and raises a Calibrating state change. Callers
 * check the mass with BeforeCalibration, get the result in WaitingForAccept, then call Accept or
 * CloseCalibration.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using System;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	internal class AxialForceCalibrationHandler : InstrumentCalibrationBase, IAxialForceCalibration
	{
		private static readonly Guid CalibrationTimeId = ARScalarIds.ARCalibrationTime;

		private static readonly Guid CertifiedMassId = ARScalarIds.ArAxialForceCalibrationCertifiedMass;

		private static readonly Guid NormalForceValue1Id = ARScalarIds.ArAxialForceCalibrationNormalForce1;

		private static readonly Guid NormalForceValue2Id = ARScalarIds.ArAxialForceCalibrationNormalForce2;

		private static readonly Guid CalibrationValueId = ARScalarIds.ArAxialForceCalibrationValue;

		private const string SettingsKey = "AxialForceCalibration";

		private const int AxialForceCalibrationFlashParameter = 46;

		/// <summary>
		/// The four double values that Initialize registers with the scalar pool; they are read and
		/// written through WeightMass, NormalForceValue1, NormalForceValue2 and CalibrationValue.
		/// </summary>
		private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[4]
		{
			new CalibrationScalarDefinition(CertifiedMassId),
			new CalibrationScalarDefinition(NormalForceValue1Id),
			new CalibrationScalarDefinition(NormalForceValue2Id),
			new CalibrationScalarDefinition(CalibrationValueId)
		};

		private static readonly CalibrationScalarDefinition[] IntScalars = new CalibrationScalarDefinition[0];

		private AxialForceCalibrationStage _stage;

		/// <summary>
		/// Holds the measurement at AttachWeight. It starts unsignalled, is reset at the start of
		/// each run, and Disconnect disposes it and sets it to null.
		/// </summary>
		private ManualResetEvent _completeWaitEvent = new ManualResetEvent(initialState: false);

		public string Title => Resources.AxialForceCalibrationTitle;

		public double WeightMass
		{
			get
			{
				return ((SuperValue)ScalarPool[CertifiedMassId]).GetDouble();
			}
			set
			{
				((SuperValue)ScalarPool[CertifiedMassId]).SetNumericValue(value);
			}
		}

		public double NormalForceValue1
		{
			get
			{
				return ((SuperValue)ScalarPool[NormalForceValue1Id]).GetDouble();
			}
			set
			{
				((SuperValue)ScalarPool[NormalForceValue1Id]).SetNumericValue(value);
			}
		}

		public double NormalForceValue2
		{
			get
			{
				return ((SuperValue)ScalarPool[NormalForceValue2Id]).GetDouble();
			}
			set
			{
				((SuperValue)ScalarPool[NormalForceValue2Id]).SetNumericValue(value);
			}
		}

		public double CalibrationValue
		{
			get
			{
				return ((SuperValue)ScalarPool[CalibrationValueId]).GetDouble();
			}
			set
			{
				((SuperValue)ScalarPool[CalibrationValueId]).SetNumericValue(value);
			}
		}

		public override CalibrationRequiredState CalibrationRequiredState => CalibrationRequiredState.None;

		public override string CalibrationSettingsKey => "AxialForceCalibration";

		public override ArInstrumentDocumentType DocumentType => ArInstrumentDocumentType.Service;

		public AxialForceCalibrationStage Stage
		{
			get
			{
				return _stage;
			}
			set
			{
				// Only a real change stamps the time and raises the state change, so assigning the
				// current stage again does nothing.
				if (_stage != value)
				{
					TimeStageStarted = DateTime.UtcNow;
					_stage = value;
					OnCalibrationStateChanged(CalibratingState.Calibrating);
				}
			}
		}

		public DateTime TimeStageStarted { get; private set; }

		/// <summary>
		/// True only while calibrating and in one of the two timed force-reading stages.
		/// </summary>
		public bool DoDisplayProgressBar
		{
			get
			{
				if (IsCalibrating)
				{
					if (Stage != AxialForceCalibrationStage.ReadNormalForceWithoutWeight)
					{
						return Stage == AxialForceCalibrationStage.ReadNormalForceWithWeight;
					}
					return true;
				}
				return false;
			}
		}

		protected override string CalibrationName => "AxialForce";

		protected override CalibrationScalarDefinition[] IntScalarDefinitions => IntScalars;

		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => DoubleScalars;

		public AxialForceCalibrationHandler(IInstrumentAr instrument)
			: base(instrument)
		{
		}

		public override void Initialize()
		{
			AddScalars(DoubleScalars);
			AddScalars(IntScalars);
			AddScalar(CalibrationTimeId, CalibrationTime);
			OnFinishInitializingScalars();
		}

		/// <summary>
		/// Returns true only when the certified mass lies in the instrument's limit range for that
		/// scalar and the state was Idle on entry. A mass out of range shows a message with the
		/// formatted minimum and maximum. The state is forced back to Idle in every case.
		/// </summary>
		public bool BeforeCalibration()
		{
			bool result = true;
			bool num = CalibratingState != CalibratingState.Idle;
			ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(CertifiedMassId);
			bool active;
			DoubleRange range = InstrumentLocal.Limits.GetRange(scalarDefinition.RangeId, out active);
			if (!range.InRange(WeightMass))
			{
				IVariableDisplay variable = ApplicationHelper.VariablesHandler.GetVariable(scalarDefinition.VariableId);
				IVariablePreferences variablePreferences = ApplicationHelper.VariablePreferences;
				string minText = variable.Format(range.Min, variablePreferences, null, true, 0, false);
				string maxText = variable.Format(range.Max, variablePreferences, null, true, 0, false);
				TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.AxialForceCalibrationTitle, string.Format(Resources.AxialForceCalibrationInvalidMass, minText, maxText), MessageBoxIcon.Hand);
				result = false;
			}
			CalibratingState = CalibratingState.Idle;
			if (result)
			{
				return !num;
			}
			return false;
		}

		public void ContinueCalibration()
		{
			_completeWaitEvent.Set();
		}

		public void CloseCalibration()
		{
			Stage = AxialForceCalibrationStage.Start;
			CalibratingState = CalibratingState.Idle;
		}

		/// <summary>
		/// Does nothing unless the base FailReason shows no error. Otherwise it writes the computed
		/// factor to flash parameter 46, posts a success notice and completes with Idle, passing on
		/// any comms error from the write.
		/// </summary>
		public override void Accept()
		{
			if (FailReason.IsNoError)
			{
				IsCalibrating = false;
				ActualCommsError failReason = InstrumentLocal.SendNewFlashValue(46, CalibrationValue, CommsRequestFlags.AppendResponse);
				AddNotificationMessage();
				OnCalibrationCompleted(failReason, CalibratingState.Idle);
			}
		}

		/// <summary>
		/// The stage is set to Cancel before the event is signalled, so the blocked measurement
		/// sees Cancel when it wakes. The null check covers a call after Disconnect.
		/// </summary>
		protected override void CancelCalibration()
		{
			base.CancelCalibration();
			Stage = AxialForceCalibrationStage.Cancel;
			if (_completeWaitEvent != null)
			{
				_completeWaitEvent.Set();
			}
		}

		protected override void PerformCalibration()
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			// Clears any earlier signal so the wait at AttachWeight really waits for the user.
			_completeWaitEvent.Reset();
			Stage = AxialForceCalibrationStage.Start;
			// NaN marks the factor as not yet computed for this run.
			CalibrationValue = double.NaN;
			try
			{
				ResetValues();
				failReason = InitialiseCalibration();
				if (CheckContinue(failReason))
				{
					failReason = ReadNormalForce(out var normalForce);
					NormalForceValue1 = normalForce;
				}
				if (CheckContinue(failReason))
				{
					Stage = AxialForceCalibrationStage.AttachWeight;
					// Blocks until ContinueCalibration (weight attached) or CancelCalibration sets
					// the event.
					_completeWaitEvent.WaitOne();
					if (Stage == AxialForceCalibrationStage.Cancel)
					{
						failReason = FailReason;
					}
				}
				if (CheckContinue(failReason) && Stage != AxialForceCalibrationStage.Cancel)
				{
					failReason = ReadNormalForce(out var normalForce2);
					NormalForceValue2 = normalForce2;
					if (CheckContinue(failReason))
					{
						// The divisor is the magnitude of the with-weight reading minus the first
						// reading. For example, readings of 0.2 and -1.2 give 1.2 - 0.2 = 1.0.
						double num = Math.Abs(NormalForceValue2) - NormalForceValue1;
						if (num.IsZeroish())
						{
							failReason = new ActualCommsError(32090, string.Format(Resources.NotifyAxialForceCalibrationOutOfRange, FormatValueAndUnitsFromScalar(CalibrationValue, CalibrationValueId, out _)));
							// This return still runs the finally block, so the run completes with
							// this error.
							return;
						}
						// Mass times standard gravity 9.80665, divided by the force difference. A
						// mass of 0.1 with a difference of 1.0 gives 0.980665, which lies inside
						// the accepted 0.8 to 1.2 band.
						CalibrationValue = WeightMass * 9.80665 / num;
						if (CalibrationValue < 0.8 || CalibrationValue > 1.2)
						{
							string units;
							string valueAndUnitsFromScalar = FormatValueAndUnitsFromScalar(CalibrationValue, CalibrationValueId, out units);
							failReason = new ActualCommsError(32090, string.Format(Resources.NotifyAxialForceCalibrationOutOfRange, valueAndUnitsFromScalar));
						}
					}
				}
			}
			finally
			{
				failReason = UpdateFailReason(EndCalibration(), failReason);
				OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
				// Set through the field rather than Stage, so no further Calibrating state change
				// follows the completion just raised.
				_stage = AxialForceCalibrationStage.Start;
			}
		}

		protected void AddNotificationMessage()
		{
			string units;
			string arg = FormatValueAndUnitsFromScalar(CalibrationValue, CalibrationValueId, out units);
			MainAppNotify.NotifyNoDialog(NotificationLevel.Success, 32089, string.Format(CultureInfo.CurrentCulture, Resources.AxialForceCalibrated, arg, units));
		}

		protected ActualCommsError InitialiseCalibration()
		{
			OnCalibrationStarted();
			ActualCommsError actualCommsError = StartCalibration(CommsRequestFlags.AppendResponse);
			if (CheckContinue(actualCommsError))
			{
				// Sets the flash factor to 1.0 before any reading, so both force readings are
				// taken with that factor in place.
				actualCommsError = InstrumentLocal.SendNewFlashValue(46, 1.0, CommsRequestFlags.AppendResponse);
			}
			return actualCommsError;
		}

		protected ActualCommsError ReadNormalForce(out double normalForce)
		{
			normalForce = double.NaN;
			CalibrationTime = 5;
			// The first call comes from Start and becomes ReadNormalForceWithoutWeight; the second
			// comes from AttachWeight and becomes ReadNormalForceWithWeight.
			Stage = Stage == AxialForceCalibrationStage.AttachWeight ? AxialForceCalibrationStage.ReadNormalForceWithWeight : AxialForceCalibrationStage.ReadNormalForceWithoutWeight;
			// Waits 5.0, matching CalibrationTime, and reads the force only if CheckContinue
			// allows it afterwards.
			ActualCommsError result = WaitForTime(5.0, ActualCommsError.NoError);
			if (CheckContinue(result))
			{
				result = InstrumentLocal.ReadNormalForce(out normalForce);
			}
			return result;
		}

		protected override void Disconnect()
		{
			_completeWaitEvent.Dispose();
			_completeWaitEvent = null;
		}

		private void ResetValues()
		{
			NormalForceValue1 = double.NaN;
			NormalForceValue2 = double.NaN;
		}
	}
}
