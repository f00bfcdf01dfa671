/*
 * Keeps the estimated microscope frame count scalar in step with the recording settings while a
 * conditioning microscope procedure is edited. The count is computed when the procedure is
 * created, and again whenever one of the listed input scalars changes. The calculation chooses one
 * of three MicroscopeAccessory frame-count formulas by recording type, and it is public and static
 * so other code can reuse it.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	internal class ConditioningMicroscopeStepScalarHandler : StepScalarHandler
	{
		#region Constructors

		public ConditioningMicroscopeStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
		{
		}

		protected ConditioningMicroscopeStepScalarHandler()
		{
		}
		#endregion

		#region Ids

		/// <summary>
		/// A change to any of these ids triggers a recalculation, since the recording type, frame
		/// rate and the length, time-lapse and 3D stack values feed the count.
		/// </summary>
		private static readonly List<Guid> FrameCountScalars =
			new List<Guid>
			{
				ARScalarIds.ArMicroscopeRecordingType,
				ARScalarIds.ArProcedureMicroscopeFrameRate,
				ARScalarIds.ArMicroscopeRecordingLength,
				ARScalarIds.ArMicroscopeRecordingTimeLapse,
				ARScalarIds.ArMicroscope3dStackStepRecordingLength,
				ARScalarIds.ArMicroscope3dStackInitialLocation,
				ARScalarIds.ArMicroscope3dStackFinalLocation,
				ARScalarIds.ArMicroscope3dStackStepSize
			};

		#endregion

		#region 3D Stack

		/// <summary>
		/// Reads the frame rate from the bucket and writes the result into the estimated frame
		/// count scalar, so the bucket must hold both of those scalars.
		/// </summary>
		public static void CalculateEstimatedFrameCount(ScalarBucket scalarBucket)
		{
			var count = CalculateEstimatedFrameCount(scalarBucket, scalarBucket[ARScalarIds.ArProcedureMicroscopeFrameRate].GetDouble());
			scalarBucket[ARScalarIds.ArMicroscopeEstimatedFrameCount].SetValue(count);
		}

		/// <summary>
		/// Takes the frame rate as an argument so a caller can estimate with a rate other than the
		/// stored one. The time-lapse formula does not use the frame rate.
		/// </summary>
		public static int CalculateEstimatedFrameCount(ScalarBucket scalarBucket, double frameRate)
		{
			int frameCount = 0;

			var recordingType = (MicroscopeVideoRecordingType)scalarBucket[ARScalarIds.ArMicroscopeRecordingType].GetInt();

			switch (recordingType)
			{
				case MicroscopeVideoRecordingType.SingleVideo:
					frameCount = MicroscopeAccessory.GetSingleVideoFrameCount(
						scalarBucket[ARScalarIds.ArMicroscopeRecordingLength].GetDouble(),
						frameRate);
					break;

				case MicroscopeVideoRecordingType.TimeLapseVideo:
					frameCount = MicroscopeAccessory.GetTimeLapseVideoFrameCount(
						scalarBucket[ARScalarIds.ArMicroscopeRecordingLength].GetDouble(),
						scalarBucket[ARScalarIds.ArMicroscopeRecordingTimeLapse].GetDouble());
					break;

				case MicroscopeVideoRecordingType.ThreeDStack:
					frameCount = MicroscopeAccessory.GetThreeDStackFrameCount(
						scalarBucket[ARScalarIds.ArMicroscope3dStackInitialLocation].GetDouble(),
						scalarBucket[ARScalarIds.ArMicroscope3dStackFinalLocation].GetDouble(),
						scalarBucket[ARScalarIds.ArMicroscope3dStackStepSize].GetDouble(),
						scalarBucket[ARScalarIds.ArMicroscope3dStackStepRecordingLength].GetDouble(),
						frameRate);
					break;
			}

			// A recording type that matches none of the three cases leaves the count at 0.
			return frameCount;
		}

		#endregion

		#region ScalarHandler Overrides

		public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
		{
		}

		/// <summary>
		/// Perform calculations when a new procedure is created
		/// </summary>
		/// <param name="scalarBucket"></param>
		public override void ProcedureCreated(ScalarBucket scalarBucket)
		{
			CalculateEstimatedFrameCount(scalarBucket);

			// Base method needs to be called last, because only after the calculated scalars have been added can any
			// hint of a change be sent on to the UI.
			base.ProcedureCreated(scalarBucket);
		}

		/// <summary>
		/// Forwards the change to the base method, then recalculates the estimated frame count when needed.
		/// </summary>
		/// <param name="scalarBucket"></param>
		/// <param name="scalarId"></param>
		/// <param name="scalarIndex"></param>
		public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
		{
			// The base handler sees the change first, and the frame count is recalculated
			// afterwards.
			base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
			MicroscopeScalarChanged(scalarId, scalarBucket);
		}

		public void MicroscopeScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
		{
			// For example, changing the 3D stack step size recalculates the count, while changing
			// exposure time does not, because it is not in FrameCountScalars.
			if (FrameCountScalars.Contains(scalarId))
			{
				CalculateEstimatedFrameCount(scalarBucket);
			}
		}
		#endregion
	}
}
