/*
 * Runs axial mapping through the rotational mapping base class, but keeps its done flag in the
 * instrument's AxialMappingStateHandler. Whenever that handler's state changes, its geometry and
 * done flag are mirrored into this handler's scalars. When StoreHeadAlignment is set and the
 * geometry is not a Peltier type, PerformCalibration instead locks the instrument, reads and
 * stores the head alignment position, optionally tares the gap, clamps the spindle and unlocks.
 * Otherwise the base mapping runs: BeforeCalibration first moves to the head alignment position,
 * and AfterCalibration passes the result through unchanged.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	internal class AxialMappingHandler : RotationalMappingHandler, IAxialMapping
	{
		public override bool IsAxialCalibration => true;

		protected override string CalibrationName => "Axial mapping";

		protected override bool MappingDone
		{
			get
			{
				return InstrumentLocal.AxialMappingStateHandler.MappingDone;
			}
			set
			{
				InstrumentLocal.AxialMappingStateHandler.MappingDone = value;
			}
		}

		public bool StoreHeadAlignment { get; set; }

		public bool DoTareGap { get; set; }

		/// <summary>
		/// True for Peltier and PeltierPartitionedCell geometries. With no current geometry the
		/// type is null and the result is false.
		/// </summary>
		public bool SkipHeadAlignment
		{
			get
			{
				GeometryType? type = base.Instrument.GetCurrentGeometry()?.Type;
				if (type != GeometryType.Peltier)
				{
					return type == GeometryType.PeltierPartitionedCell;
				}
				return true;
			}
		}

		public AxialMappingHandler(ArInstrument instrument)
			: base(instrument)
		{
			// Loads the scalars from the shared state when the handler is created, not only on
			// later state changes.
			CopyState();
		}

		protected override void PerformCalibration()
		{
			if (StoreHeadAlignment && !SkipHeadAlignment)
			{
				ReadAndStoreHeadAlignment();
			}
			else
			{
				base.PerformCalibration();
			}
		}

		private void ReadAndStoreHeadAlignment()
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			try
			{
				OnCalibrationStarted();
				failReason = InstrumentLocal.InstrumentLock(CommsRequestFlags.AppendResponse);
				if (CheckContinue(failReason))
				{
					failReason = PerformHeadAlignmentCalibration();
				}
			}
			finally
			{
				// Unlocks even on failure or exception; an unlock error is passed on to completion.
				failReason = UpdateFailReason(InstrumentLocal.InstrumentUnlock(), failReason);
				OnCalibrationCompleted(failReason, CalibratingState.Completed);
			}
		}

		/// <summary>
		/// Returns the result of the last request sent, so when DoTareGap runs, the FORCEGAP result
		/// replaces the alignment result. The tare and the clamp run only while the handler's
		/// FailReason shows no error.
		/// </summary>
		protected ActualCommsError PerformHeadAlignmentCalibration()
		{
			ActualCommsError actualCommsError = InstrumentLocal.MotorControlInternal.ReadAndStoreHeadAlignmentPosition();
			if (FailReason.IsNoError && DoTareGap)
			{
				actualCommsError = InstrumentLocal.SendCommsRequest("FORCEGAP 0");
			}
			if (FailReason.IsNoError)
			{
				InstrumentLocal.MotorControlBackground.StopSpindle(StopSpindleCommand.ClampSpindle, CommsRequestFlags.AppendResponse);
			}
			return actualCommsError;
		}

		protected override ActualCommsError BeforeCalibration()
		{
			// The move to the head alignment position is skipped for Peltier geometries. The
			// spindle is then clamped if the handler's FailReason shows no error.
			ActualCommsError actualCommsError = (SkipHeadAlignment ? ActualCommsError.NoError : InstrumentLocal.MotorControlInternal.GoToHeadAlignmentPosition());
			if (FailReason.IsNoError)
			{
				InstrumentLocal.MotorControlBackground.StopSpindle(StopSpindleCommand.ClampSpindle, CommsRequestFlags.AppendResponse);
			}
			return actualCommsError;
		}

		protected override ActualCommsError AfterCalibration(ActualCommsError failReason)
		{
			return failReason;
		}

		protected override void RotationalMappingStateHandler_StateChanged(object sender, EventArgs e)
		{
			CopyState();
		}

		private void CopyState()
		{
			// Does nothing while ScalarPool is null.
			if (ScalarPool != null)
			{
				((SuperValue)ScalarPool[LastMappingGeometryId]).SetValue(InstrumentLocal.AxialMappingStateHandler.LastMappingGeometry);
				((SuperValue)ScalarPool[MappingDoneId]).SetValue(InstrumentLocal.AxialMappingStateHandler.MappingDone);
			}
		}
	}
}
