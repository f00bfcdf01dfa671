using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// Weight operations of the TGA control panel: instrument and furnace state, and the pan load,
	/// unload and tare commands a weight calibration sends.
	/// </summary>
	public static class CommWeightOpForm
	{
		const string startCommand = "Instrument.ControlPanel.StartCommand";
		const string idleState = "Common.State.Instrument.Idle";

		/// <summary>
		/// The instrument state id, e.g. "Common.State.Instrument.Idle".
		/// </summary>
		public static string InstrumentState
		{
			get { return iiAccessor.GetStatusValue("InstrumentState"); }
		}

		public static bool IfFurnaceOpened
		{
			get { return iiAccessor.GetStatusValue("FurnaceOpen") == "true"; }
		}

		/// <summary>
		/// A calibration may start only while the instrument is idle; otherwise msg says why.
		/// </summary>
		public static bool IfAllowToStart(ThermalCalibrationDocumentType type, out string msg)
		{
			if (InstrumentState == idleState)
			{
				msg = string.Empty;
				return true;
			}
			msg = Resources.InstrumentNotReadyMessage;
			return false;
		}

		/// <summary>
		/// The extender is home once it is no longer moving a pan.
		/// </summary>
		public static bool IsExtenderBackHome(iiAccessor accessor, int panPosition)
		{
			var shortStatus = iiAccessor.GetObjectField("ShortStatus", iiAccessor.StatusBlockParameters) as TAStringSet;
			if (shortStatus == null)
				return false;
			return shortStatus.value != "Common.ShortStatus.Loading" && shortStatus.value != "Common.ShortStatus.Unloading";
		}

		public static bool ControlCommandLoad(iiAccessor accessor, int panPosition)
		{
			return StartCommand(accessor, "TGA.ControlPanel.Command.Type.Load", panPosition);
		}

		public static bool ControlCommandUnload(iiAccessor accessor)
		{
			return StartCommand(accessor, "TGA.ControlPanel.Command.Type.Unload");
		}

		public static bool ControlCommandTare(iiAccessor accessor, int panPosition)
		{
			return StartCommand(accessor, "TGA.ControlPanel.Command.Type.Tare", panPosition);
		}

		/// <summary>
		/// Returns false when the instrument refuses the command or cannot be reached.
		/// </summary>
		private static bool StartCommand(iiAccessor accessor, string commandType, params object[] args)
		{
			var param = new object[args.Length + 1];
			param[0] = commandType;
			args.CopyTo(param, 1);
			var result = TAXmlRpcProxyBase.CallRemoteMethod(startCommand, typeof(bool), accessor.Startup, param);
			return result is bool && (bool)result;
		}
	}
}
