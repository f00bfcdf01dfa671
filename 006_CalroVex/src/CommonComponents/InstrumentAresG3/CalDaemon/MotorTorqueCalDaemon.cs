/*
 * Runs the motor torque calibration through the base class's calibration status monitoring. Start
 * clears the recorded status, turns monitoring on and subscribes to status changes. Close undoes
 * these steps in reverse order. Once a status of Done arrives, the handler writes the result file.
 * After that, CanCommit turns true, and Commit stamps the calibration date and saves the database.
 * Update sends the DSP calibrate command in motor torque mode.
 */
using TartDBWrapperG3 = CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.CalDaemon
{
	public class MotorTorqueCalDaemon : CalDaemonBase
	{
		const string MotorTorqueFileName = "/home/harmony/config/residual_motor_torque.rad";
		CalStatus currCalStatus;
		public MotorTorqueCalDaemon(TartDBWrapperG3.ISuperTartDB superTart) : base(superTart)
		{
			CalTocDef = TartDBWrapperG3.TocDef.DSP_MOTOR_TORQUE_CAL;
		}

		/// <summary>
		/// True only after MotorTorqueCal_OnCalStatusChanged has recorded Done for the current run.
		/// </summary>
		public override bool CanCommit { get => currCalStatus == CalStatus.Done; }
		/// <summary>
		/// 36 * 60 = 2160.
		/// </summary>
		public int ExpectedRunTime { get => 36 * 60; }

		public override bool Start()
		{
			// Clearing the status here keeps CanCommit false until this run reports Done again.
			currCalStatus = CalStatus.None;
			MonitorCalibration(true);
			OnCalStatusChanged += MotorTorqueCal_OnCalStatusChanged;
			IsCalibrating = true;
			return true;
		}
		public override bool Close()
		{
			DebugNotify("MappingAndImpairments.Close()");
			Reset();
			OnCalStatusChanged -= MotorTorqueCal_OnCalStatusChanged;
			MonitorCalibration(false);
			IsCalibrating = false;
			return true;
		}

		public override bool Commit()
		{
			if (CanCommit)
			{
				SetCalDate();
				DoTDBSave();
			}
			return false;
		}

		public void LoadResults()
		{
			LoadSavedRadFile();
		}

		public void Update()
		{
			SendDSPCalibrate(DSPCalMode.MotorTorque, 0,0,0,0);
		}

        private void MotorTorqueCal_OnCalStatusChanged(CalStatus status)
		{
			DebugNotify($"MotorTorqueCal_OnCalStatusChanged.OnCalStatusChanged: old: {currCalStatus} new: {status}");
			// Each status change is stored, so a later non-Done status makes CanCommit false
			// again.
			currCalStatus = status;
			if (currCalStatus == CalStatus.Done)
			{
				WriteRadFileEx(TartDBWrapperG3.AresFileClient.FileIdent.MOTOR_TORQUE_CORRECTION_RAD, "MotorTorque");
			}
		}
	}
}
