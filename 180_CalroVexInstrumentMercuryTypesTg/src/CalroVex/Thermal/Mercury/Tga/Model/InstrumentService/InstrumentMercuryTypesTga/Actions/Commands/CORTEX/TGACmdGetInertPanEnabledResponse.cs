namespace CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
	using System.IO;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;

	/// <summary>
	/// Return if the Inert Pan and a few data that are relevant to the Inert Pan
	/// </summary>
	public class TGACmdGetInertPanEnabledResponse : MercuryResponse
	{
		/// <summary>
		/// constructor
		/// </summary>
		public TGACmdGetInertPanEnabledResponse()
			: base()
		{
		}

		/// <summary>
		/// 0 indicated Inert Pan is not enabled, anything else is true
		/// </summary>
		public int IsInertPanEnabled { get; set; }

		/// <summary>
		/// Purge flow rate to be used during runs that UtilizeInertPan, keep the oxygen rate at default for the Inert pan
		/// </summary>
		public float PurgeFlowRate { get; set; }

		/// <summary>
		/// Amount of time in Minutes to run at end of each run ( loading and unloading sample) 
		/// </summary>
		public float PurgeTimeInMinutes { get; set; }

		/// <summary>
		/// Field order must match the instrument's reply: the base header, then a 4-byte int flag,
		/// then two 4-byte floats, 12 bytes after the header in all.
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// Kept as an int: 0 means not enabled and any other value means enabled.
			this.IsInertPanEnabled = reader.ReadInt32();
			this.PurgeFlowRate = reader.ReadSingle();
			this.PurgeTimeInMinutes = reader.ReadSingle();
		}

		/// <summary>
		/// Clones the Response. create a new one of the same type to copy from o
		/// </summary>
		public override object Clone()
		{
			var cloned = new TGACmdGetInertPanEnabledResponse();
			CheckParameter.ForMismatchedType(cloned, this);
			cloned.CopyFrom(this);
			return cloned;
		}

		/// <summary>
		/// Copy from the specified object
		/// </summary>
		public override void CopyFrom(object o)
		{
			// The base copy runs before the null and type checks, so a null or wrong-typed
			// argument reaches the base first.
			base.CopyFrom(o);

			CheckParameter.ForNull(o);
			var response = o as TGACmdGetInertPanEnabledResponse;

			// Rejects an object that is not this response type, since the "as" cast gives null for
			// it.
			CheckParameter.ForAsFailure(response);
			IsInertPanEnabled = response.IsInertPanEnabled;
			PurgeFlowRate = response.PurgeFlowRate;
			PurgeTimeInMinutes = response.PurgeTimeInMinutes;
		}
	}
}
