/*
 * Defines the conditioning step for a microscope accessory. It adds its scalar ids to a procedure
 * and exposes them as typed properties, including a set of public recording and 3D stack values.
 * When run, and unless the step is set to use the existing settings, it sends illumination, piezo
 * position and counter-rotation ratio to the selected microscope. It then waits one second and
 * sends frame rate and exposure time, and finally records a trail item. The static
 * GetStepRequiresCamera lets callers ask whether any procedure has recording enabled without
 * creating a step.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	internal class ConditioningMicroscopeStep : ProcedureNoDataStep
	{
		#region Step Scalar Ids

		/// <summary>
		/// InitializeParameters adds these ids to a procedure;
		/// ConditioningMicroscopeStepScalarHandler watches eight of them to keep the estimated
		/// frame count current.
		/// </summary>
		private static readonly List<Guid> StepScalars =
			new List<Guid>
			{
				ARScalarIds.ArProcedureMicroscopeUseExisting,
				ARScalarIds.ArProcedureMicroscopeObjectiveName,
				ARScalarIds.ArProcedureMicroscopeFrameRate,
				ARScalarIds.ArProcedureMicroscopeExposureTime,
				ARScalarIds.ArMicroscopeIlluminationEntered,
				ARScalarIds.ArMicroscopeIlluminationOn,
				ARScalarIds.ArProcedureMicroscopePiezoPosition,
				ARScalarIds.ArProcedureMicroscopeCounterRotationRatio,
				ARScalarIds.ArMicroscopeRecordingType, 
				ARScalarIds.ArMicroscopeRecordingLength,
				ARScalarIds.ArMicroscopeRecordingDelayTime,
				ARScalarIds.ArMicroscopePreMotorRecordTime,
				ARScalarIds.ArProcedureMicroscopeRecordingEnabled,
				ARScalarIds.ArMicroscopeRecordingTimeLapse,
				ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo,
				ARScalarIds.ArMicroscopeImageFormat,
				ARScalarIds.ArMicroscopeVideoFormat,
				ARScalarIds.ArMicroscope3dStackInitialLocation,
				ARScalarIds.ArMicroscope3dStackFinalLocation,
				ARScalarIds.ArMicroscope3dStackStepSize,
				ARScalarIds.ArMicroscope3dStackStepRecordingLength
			};

		#endregion

		#region Public properties

		public bool UseExisting
		{
			get 
			{ 
				return GetBoolParameter(ARScalarIds.ArProcedureMicroscopeUseExisting); 
			}
		}

		public string ObjectiveName
		{
			get 
			{
                // Unlike the other properties, this reads the pool directly: Step must be non-null
                // and castable to IHasScalars, and the read happens inside a transaction on the
                // step.
                CheckParameter.ForNull(Step);

                using (Transaction.On(Step))
                {
                    return ((IHasScalars)Step).ScalarPool[ARScalarIds.ArProcedureMicroscopeObjectiveName].GetString();
                }
			}
		}

		#endregion

		#region Parameters

		private double FrameRate 
		{ 
			get 
			{ 
				return GetParameter(ARScalarIds.ArProcedureMicroscopeFrameRate); 
			} 
		}

		private double ExposureTime 
		{ 
			get 
			{ 
				return GetParameter(ARScalarIds.ArProcedureMicroscopeExposureTime); 
			} 
		}

		// Note that although illumination is chosen by the user in the editor to be either on or off and a 
        //  value for each has been saved in the procedure, when we go to run the step, we do not send the 
        //  "Illumination On" or "Illumination Off" value unless the ProcedureMicroscopeIlluminationOn flag
        //  is set to true.  Otherwise we send a 0.
		private double Illumination
		{
			get
			{
				// For example, an entered illumination of 40 with IlluminationOn false sends 0.0,
				// and with it true sends 40.
				return IlluminationOn ? IlluminationEntered : 0.0;
			}
		}

		private double IlluminationEntered
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscopeIlluminationEntered);
			}
		}

		private bool IlluminationOn
		{
			get
			{
				return GetBoolParameter(ARScalarIds.ArMicroscopeIlluminationOn);
			}
		}

		private double PiezoPosition
		{ 
			get 
			{ 
				return GetParameter(ARScalarIds.ArProcedureMicroscopePiezoPosition); 
			} 
		}

		private double CounterRotationRatio
		{ 
			get 
			{ 
				return GetParameter(ARScalarIds.ArProcedureMicroscopeCounterRotationRatio); 
			} 
		}

		#endregion

		#region Constructors

		public ConditioningMicroscopeStep(IProcedure stepToRun, ArInstrument instrumentToUse)
			: base(stepToRun, instrumentToUse)
		{
			CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Conditioning);
		}
	
		public ConditioningMicroscopeStep()
		{
		}

		public ConditioningMicroscopeStep(IProcedure stepToRun)
			: base(stepToRun)
		{
		}
		#endregion
		#region IProcedureStep Implementation

		public override ProcedureType ProcedureType 
		{ 
			get 
			{ 
				return ProcedureType.Conditioning; 
			} 
		}

		public override int RampType
		{
			get 
			{ 
				return (int)ArRamp.MicroscopeConditioning; 
			}
		}

		public override bool IsConditioningStep
		{
			get { return true; }
		}

		#endregion

		#region Video Recording

		/// <summary>
		/// The recording and 3D stack values below are public reads of the stored scalars;
		/// PerformStep does not send any of them to the instrument.
		/// </summary>
		public bool RecordingEnabled
		{
			get
			{
				return GetBoolParameter(ARScalarIds.ArProcedureMicroscopeRecordingEnabled);
			}
		}

		public MicroscopeVideoRecordingType RecordingType
		{
			get
			{
				return (MicroscopeVideoRecordingType)GetIntParameter(ARScalarIds.ArMicroscopeRecordingType);
			}
		}

		public MicroscopeVideoFormat VideoFormat
		{
			get
			{
				return (MicroscopeVideoFormat)GetIntParameter(ARScalarIds.ArMicroscopeVideoFormat);
			}
		}

		public ImageFormat ImageFormat
		{
			get
			{
				// The stored integer is an index that IndexToImageFormat maps to a
				// System.Drawing.Imaging format.
				return IndexToImageFormat(GetIntParameter(ARScalarIds.ArMicroscopeImageFormat));
			}
		}

		public double RecordingLength
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscopeRecordingLength);
			}
		}

		public double RecordingDelayTime
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscopeRecordingDelayTime);
			}
		}

		public double PreRecordingTime
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscopePreMotorRecordTime);
			}
		}

		public double InitialLocation3DStack
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscope3dStackInitialLocation);
			}
		}

		public double FinalLocation3DStack
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscope3dStackFinalLocation);
			}
		}

		public double StepSize3DStack
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscope3dStackStepSize);
			}
		}

		public double StepRecordingLength3DStack
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscope3dStackStepRecordingLength);
			}
		}

		public double TimeLapse
		{
			get
			{
				return GetParameter(ARScalarIds.ArMicroscopeRecordingTimeLapse);
			}
		}

		/// <summary>
		/// Works on any procedure, not only a microscope step: a procedure whose pool lacks the
		/// recording-enabled scalar is reported as not needing a camera.
		/// </summary>
		public static bool GetStepRequiresCamera(IProcedure step)
		{
			if (step.ScalarPool.ContainsScalar(ARScalarIds.ArProcedureMicroscopeRecordingEnabled))
			{
				return(step.ScalarPool[ARScalarIds.ArProcedureMicroscopeRecordingEnabled].GetBool());
			}
			else
			{
				return(false);
			}
		}

		#endregion
		#region Public Methods

		public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
		{
			foreach (Guid id in StepScalars)
			{
				AddScalar(procedure, id);
			}
		}

		#endregion

		#region Protected Methods

		protected override ActualCommsError PerformStep()
		{
			ActualCommsError commsError = ActualCommsError.NoError;

			// The first CheckContinue sees no comms error yet, so it gates the whole step before
			// anything is sent.
			bool continueWithStep = CheckContinue(commsError);

			if (continueWithStep)
			{
				// When UseExisting is true, nothing is sent and the instrument keeps its current
				// microscope settings, but the trail item is still added.
				if (UseExisting == false)
				{
					// If the selected accessory of this type is not a MicroscopeAccessory, the
					// pattern match fails and no settings are sent.
					if (Accessories.GetSelectedAccessory(ArAccessoryType.Microscope) is MicroscopeAccessory microscope)
					{
						// Send Instrument Settings
						commsError = SendInstrumentSettings(microscope);

						continueWithStep = CheckContinue(commsError);

						// Send Camera Settings
						if (continueWithStep)
						{
							// Camera settings are sent only when the instrument settings were
							// accepted, so at most one of the two errors reaches the caller.
							commsError = SendCameraSettings(microscope);
						}
					}
				}

				// The trail item depends only on the first check, so it is added even when sending
				// settings returned an error; that error is still returned in commsError.
				if (RunTrail != null)
				{
					RunTrail.AddTrailItem(new ConditioningMicroscopeTrailItem(this) { Enabled = true });
				}
			}

			return commsError;
		}

		#endregion Protected Methods

		#region Private Methods

		private ActualCommsError SendInstrumentSettings(MicroscopeAccessory microscope)
		{
			const double WaitTimeAfterMotorSettingsAreSent = 1.0;

			// Illumination is already zeroed here when IlluminationOn is false.
			ActualCommsError error = microscope.SendInstrumentSettings(Illumination, PiezoPosition, CounterRotationRatio);

			// The settle wait runs only after a successful send; a failed send returns its error
			// without waiting.
			if (error.IsNoError)
			{
				using (var wait = new WaitTimeHandler(
					WaitTimeAfterMotorSettingsAreSent,
					Properties.Resources.WaitingForMicroscope, 
					AllowUserOverride.No,
					Instrument))
				{
					wait.ShowTimeToGo = false;
					wait.StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge;

					// The 1.0 second constant becomes 1000 ms; every termination type except
					// equilibrium can end the wait early.
					WaitForTime(
						wait,
						WaitTimeAfterMotorSettingsAreSent * 1000.0, 
						DateTime.UtcNow,
						StepTerminationTypes.AllExceptEquilibrium);
				}
			}

			return error;
		}

		private ActualCommsError SendCameraSettings(MicroscopeAccessory microscope)
		{
			return microscope.SendCameraSettings(FrameRate, ExposureTime);
		}

		/// <summary>
		/// Convert the index of the ImageFormatGroup into the corresponding ImageFormat object.
		/// </summary>
		private ImageFormat IndexToImageFormat(int index)
		{
			// The initial Tiff is always overwritten by the switch below.
			ImageFormat format = ImageFormat.Tiff;

			switch (index)
			{
				case 0: format = ImageFormat.Jpeg; break;
				case 1: format = ImageFormat.Png; break;
				case 2: format = ImageFormat.Gif; break;
				case 3: format = ImageFormat.Bmp; break;
				case 4: format = ImageFormat.Tiff; break;
				case 5: format = ImageFormat.Wmf; break;
				// Indexes outside 0 to 5, including negative ones, fall back to Tiff, the same as
				// index 4.
				default: format = ImageFormat.Tiff; break;
			}

			return format;
		}

		#endregion Private Methods
	}
}
