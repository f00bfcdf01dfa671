/*
 * Runs shaft mass compensation calibration on top of the calibration base class. Start clears the
 * last value, begins monitoring, and subscribes to the base status and integer events exactly
 * once. Each integer event is forwarded through OnCompensationChng and recorded. The status event
 * stores the status, and CanCommit becomes true once that status is Done. Update sends a calibrate
 * request to the DSP, and Close commits if the calibration is done, then resets and stops
 * monitoring. Update(double) and Restore throw NotSupportedException.
 */
using System;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using RheologyScalarIds = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using TDO = CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
	public class ShaftMassCompDaemon : CalDaemonBase
	{
		public ShaftMassCompDaemon(ISuperTartDB superTart) : base(superTart)
		{
			// Names the database entry this daemon calibrates.
			CalTocDef = TDO.CAL_SHAFT_MASS_OFFSET;
			currCalStatus = CalStatus.None;

		}

		public event CalIntChanged OnCompensationChng;

		#region CalDaemonBase
		public override bool Start()
		{
			lastShaftMassCal = 0;
			IsCalibrating = true;
			currCalStatus = CalStatus.None;
		
			MonitorCalibration(true);
			
			// Handlers are detached before being attached on every Start, so repeated Starts
			// keep a single subscription.
			OnCalStatusChanged -= ShaftMassCompDaemon_OnCalStatusChanged;
			OnCalIntChanged -= ShaftMassCompDaemon_OnCalIntChanged;
			OnCalStatusChanged += ShaftMassCompDaemon_OnCalStatusChanged;
			OnCalIntChanged += ShaftMassCompDaemon_OnCalIntChanged;

			return true;
		}

		public override void Update(double x)
		{
			throw new NotSupportedException();
		}
		public void Update()
		{
			 // send any int to update
			SendDSPCalibrate(DSPCalMode.ShaftMassCal, 0, 0, 0.0f, 0.0f);
		}

		// This implies no user action is required to determine CalStatus.Done
		public override bool CanCommit { get { return currCalStatus == CalStatus.Done; } }


		public override bool Close()
		{
			// Close commits only a finished calibration, but resets and stops monitoring in every
			// case.
			if (CanCommit)
				Commit();

			DebugNotify("ShaftMassCompDaemon.Close()");
     
			Reset();
		
			MonitorCalibration(false);
			IsCalibrating = false;
		
			return true;
		}
		#endregion


		#region TartScalarIdAndMore
		private void ShaftMassCompDaemon_OnCalIntChanged(int ival)
		{
			// Subscribers get the new value before lastShaftMassCal is updated.
			if (OnCompensationChng != null)
				OnCompensationChng(ival);
			lastShaftMassCal = ival;
		}

		public override bool Commit()
		{
			// SetCalDate runs before DoTDBSave; Commit returns true whatever the save reports.
			SetCalDate();
			DoTDBSave();
			return true;
		}

		public override bool Restore()
		{
			throw new NotSupportedException();
		}
		#endregion

		private void ShaftMassCompDaemon_OnCalStatusChanged(CalStatus status)
		{
			DebugNotify("ShaftMassCompDaemon.OnCalStatusChanged: old: " + currCalStatus.ToString() + " new: " + status.ToString());
			if (status == CalStatus.Done)
				DebugNotify("ShaftMassCompDaemon final value: " + lastShaftMassCal.ToString());
			// The status is stored after logging, so the log line shows both the old and the new
			// status.
			currCalStatus = status;
		}

		private CalStatus currCalStatus;
		private int lastShaftMassCal;
	}
}
