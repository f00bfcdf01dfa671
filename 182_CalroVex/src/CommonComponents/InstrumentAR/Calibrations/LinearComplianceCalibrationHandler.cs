/*
 * Calibrates the linear compliance of a double concentric cylinder geometry. It zeroes the gap,
 * runs one axial oscillation point, and computes compliance as displacement over torque times
 * 9.80665, holding the result in NewValue. SetGeometryCompliance writes that value to the geometry
 * through GeometryArHelper. SubState records whether the zero gap or the measurement is running,
 * so CancelCalibration can also stop the zero gap handler. The previous and new values use the two
 * scalar ids supplied to the base compliance handler.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.General;
using System;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	internal class LinearComplianceCalibrationHandler : ComplianceCalibrationHandler
	{
		public const string LinearComplianceCalSettingsKey = "ARLinearComplianceCalibration";

		private static readonly Guid PreviousComplianceValueId = ARScalarIds.ARLinearCompliancePreviousValue;

		private static readonly Guid NewComplianceValueId = ARScalarIds.ARLinearComplianceNewValue;

		private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[2]
		{
			new CalibrationScalarDefinition(PreviousComplianceValueId),
			new CalibrationScalarDefinition(NewComplianceValueId)
		};

		public override bool ZeroGapRequired => true;

		protected override Guid PreviousValueId => PreviousComplianceValueId;

		protected override Guid NewValueId => NewComplianceValueId;

		public override string CalibrationSettingsKey => "ARLinearComplianceCalibration";

		/// <summary>
		/// Required until the geometry is marked calibrated for LinearCompliance, then Done.
		/// </summary>
		public override CalibrationRequiredState CalibrationRequiredState
		{
			get
			{
				if (!GeometryArHelper.GetIsCalibrated(ArGeometryCalibrationState.LinearCompliance, Geometry, InstrumentLocal))
				{
					return CalibrationRequiredState.Required;
				}
				return CalibrationRequiredState.Done;
			}
		}

		protected override string CalibrationName => "Geometry linear compliance";

		/// <summary>
		/// Casts the geometry to ArOspDoubleConcentricCylinders, so any other geometry type throws
		/// InvalidCastException here.
		/// </summary>
		protected override double Compliance => ((ArOspDoubleConcentricCylinders)(object)base.Geometry).LinearCompliance;

		public override int CalibrationTime => 10;

		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions => DoubleScalars;

		public LinearComplianceCalibrationHandler(ArInstrument instrument, RheologyGeometry geometry)
			: base(instrument, geometry)
		{
			// ZeroGap and CancelCalibration both rely on the zero gap handler created here.
			CreateZeroGapHandler();
		}

		protected override void PerformCalibration()
		{
			ActualCommsError failReason = ActualCommsError.NoError;
			try
			{
				OnCalibrationStarted();
				SubState = ComplianceCalSubState.ZeroGap;
				failReason = ZeroGap(false, 0.0, false, null);
				if (CheckContinue(failReason))
				{
					// TimeStarted is stamped after the zero gap, so it times only the measurement.
					base.TimeStarted = DateTime.UtcNow;
					SubState = ComplianceCalSubState.PerformCalibration;
					failReason = StartCalibration(CommsRequestFlags.AppendResponse);
					if (CheckContinue(failReason))
					{
						ArStandaloneOscillationPoint arStandaloneOscillationPoint = new ArStandaloneOscillationPoint(InstrumentLocal);
						failReason = arStandaloneOscillationPoint.DoAxialOscillationPoint(1E-05, 1.0, 5.0, 5.0);
						if (CheckContinue(failReason))
						{
							double oscillatoryTorque = arStandaloneOscillationPoint.GetOscillatoryTorque(0);
							double oscillatoryDisplacement = arStandaloneOscillationPoint.GetOscillatoryDisplacement(0);
							double phase = arStandaloneOscillationPoint.GetPhase(0);
							// Posts the measured phase as an information notice.
							MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 10000, "linear compliance calibration: " + phase);
							// A zero torque returns without setting NewValue; the finally block
							// still ends the calibration and reports completion.
							if (DoubleRange.IsValueZero(oscillatoryTorque))
							{
								return;
							}
							// For example, a displacement of 2e-6 over a torque of 0.5 gives 4e-6,
							// and times 9.80665 that is about 3.92e-5.
							double num = oscillatoryDisplacement / oscillatoryTorque;
							NewValue = num * 9.80665;
						}
					}
				}
			}
			finally
			{
				// Ends the calibration and resets SubState to Idle on every path, including the
				// early return and exceptions.
				failReason = UpdateFailReason(EndCalibration(), failReason);
				SubState = ComplianceCalSubState.Idle;
				OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
			}
		}

		protected override void SetGeometryCompliance()
		{
			GeometryArHelper.SetLinearCompliance(NewValue, Geometry, InstrumentLocal);
		}

		protected override void CancelCalibration()
		{
			// Cancels the zero gap handler only while the zero gap step is running; the base
			// cancel runs in every case.
			if (IsCalibrating && SubState == ComplianceCalSubState.ZeroGap && base.ZeroGapHandler != null)
			{
				base.ZeroGapHandler.Cancel();
			}
			base.CancelCalibration();
		}
	}
}
