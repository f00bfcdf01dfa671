using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// Interface between Mercury and Oven Camera.
	/// </summary>
	internal class ArCameraControl
	{
		/// <summary>
		/// Light levels are scaled against 256, so 256 or more is full brightness.
		/// </summary>
		private const int MaxLighting = 256;
		private ArInstrument Instrument { get; set; }
		private ArTemperatureControl TemperatureControl { get; set; }

		public ArCameraControl(ArInstrument instrument, ArTemperatureControl temperatureControl)
		{
			Instrument = instrument;
			TemperatureControl = temperatureControl;
			// Restores the saved lighting levels into the scalar store at construction; nothing is
			// sent to the hardware here.
			CameraLight = Instrument.Settings.CameraLightingLevel;
			PeripheralLight = Instrument.Settings.PeripheralLightingLevel;
		}

		/// <summary>
		/// Corresponds to ScalarIds.TempCntrlCameraLightG
		/// </summary>
		public int CameraLight
		{
			get
			{
				return GetInt(ScalarIds.TempCntrlCameraLightG);
			}
			set
			{
				SetValue(ScalarIds.TempCntrlCameraLightG, value);
			}
		}

		/// <summary>
		/// Corresponds to ScalarIds.TempCntrlCameraLightCmdG
		/// </summary>
		public int CameraLightCmd
		{
			get
			{
				return GetInt(ScalarIds.TempCntrlCameraLightCmdG);
			}
			set
			{
				SetValue(ScalarIds.TempCntrlCameraLightCmdG, value);
			}
		}

		/// <summary>
		/// Corresponds to ARScalarIds.ARPeripheralLight
		/// </summary>
		public int PeripheralLight
		{
			get
			{
				return GetInt(ARScalarIds.ARPeripheralLight);
			}
			set
			{
				SetValue(ARScalarIds.ARPeripheralLight, value);
			}
		}

		/// <summary>
		/// Corresponds to ARScalarIds.ARPeripheralLightCmd
		/// </summary>
		public int PeripheralLightCmd
		{
			get
			{
				return GetInt(ARScalarIds.ARPeripheralLightCmd);
			}
			set
			{
				SetValue(ARScalarIds.ARPeripheralLightCmd, value);
			}
		}

		public bool OvenCameraConnected
		{
			get
			{
				CheckParameter.ForNull(Instrument);
				return Instrument.RequiredControlInternal.OvenCameraConnected;
			}
		}

		/// <summary>
		/// Handle command sent from the UI to the temp camera.
		/// </summary>
		/// <param name="cmd">Command to process.</param>
		/// <returns>True if cmd is a camera command, false otherwise.</returns>
		public bool DoCmd(TempCameraCmd cmd)
		{
			bool cmdResult = true;
			switch (cmd)
			{
				case TempCameraCmd.FocusStop:
					StopFocus();
					break;

				case TempCameraCmd.FocusIn:
					StartFocus(1);
					break;

				case TempCameraCmd.FocusOut:
					StartFocus(-1);
					break;

				case TempCameraCmd.LEDBrightness:
					SendCameraLighting();
					break;

				case TempCameraCmd.PeripheralBrightness:
					SendPeripheralLighting();
					break;

				default:
					cmdResult = false;
					break;
			}

			return cmdResult;
		}

		/// <summary>
		/// Sets the camera lighting level.
		/// </summary>
		void SendCameraLighting()
		{
			CheckParameter.ForNull(Instrument);
			// The command value is sent first, then saved to settings and mirrored into the
			// reported level.
			SendLighting("LEDMAIN", CameraLightCmd);
			Instrument.Settings.CameraLightingLevel = CameraLightCmd;
			CameraLight = CameraLightCmd;
		}

		/// <summary>
		/// Sets the peripheral lighting level.
		/// </summary>
		void SendPeripheralLighting()
		{
			CheckParameter.ForNull(Instrument);
			SendLighting("LEDAUX", PeripheralLightCmd);
			Instrument.Settings.PeripheralLightingLevel = PeripheralLightCmd;
			PeripheralLight = PeripheralLightCmd;
		}

		/// <summary>
		/// Sends command to specified light, level is clamped between 0 and 256.
		/// </summary>
		void SendLighting([System.ComponentModel.Localizable(false)] string command, int level)
		{
			CheckParameter.ForNull(Instrument);
			double light;
			if (level > MaxLighting)
			{
				light = 1.0;
			}
			else if (level < 0)
			{
				light = 0.0;
			}
			else
			{
				// Example: level 128 becomes 0.5; negative values become 0.
				light = level / (double)MaxLighting;
			}

			CommsRequest request = new CommsRequest(command + " " + CommsRequest.FormatValueForComms(light), CommsRequestFlags.None, Instrument);
			// The level is formatted with the comms formatter, so the text sent follows its number
			// format.
			Instrument.AddBackgroundCommand(request, true);
		}

		/// <summary>
		/// Request for the camera to start focusing.
		/// </summary>
		/// <param name="direction">1=focus in, -1=focus out</param>
		private void StartFocus(int direction)
		{
			CheckParameter.ForNull(Instrument);
			// The previous focus request is removed first, so only one focus direction is queued
			// at a time.
			StopFocusRequest();
			CommsRequest request = new CommsRequest("FOCUS " + CommsRequest.FormatValueForComms(direction), CommsRequestFlags.None, Instrument);
			// The request is kept so StopFocusRequest can later remove it from the background
			// queue.
			Instrument.AddBackgroundCommand(request, false);
			_focusRequest = request;
		}

		/// <summary>
		/// Stops focus operation.
		/// </summary>
		private void StopFocus()
		{
			StopFocusRequest();
			// After the queued request is removed, an explicit zero focus is sent without waiting
			// for completion.
			TemperatureControl.SendCommand("FOCUS 0", ExceptionResources.ArTemperatureControl_StopFocus_Stop_focus, ArControlBase.WaitForCompletion.No);
		}

		/// <summary>
		/// Stops current focus request.
		/// </summary>
		private void StopFocusRequest()
		{
			CheckParameter.ForNull(Instrument);
			if (_focusRequest != null)
			{
				Instrument.RemoveBackgroundCommand(_focusRequest);
				_focusRequest = null;
			}
		}

		/// <summary>
		/// Fetches scalar value of type int for specified scalar id.
		/// </summary>
		protected int GetInt(System.Guid scalarId)
		{
			// Reads and writes go through a transaction on the temperature control's bucket.
			using (Transaction.On(TemperatureControl.Bucket))
			{
				return TemperatureControl.Bucket[scalarId].GetInt();
			}
		}

		/// <summary>
		/// Sets scalar value of type int for specified scalar id.
		/// </summary>
		protected void SetValue(System.Guid scalarId, int newValue)
		{
			using (Transaction.On(TemperatureControl.Bucket))
			{
				TemperatureControl.Bucket[scalarId].SetValue(newValue);
			}
		}

		private CommsRequest _focusRequest;
	}
}
