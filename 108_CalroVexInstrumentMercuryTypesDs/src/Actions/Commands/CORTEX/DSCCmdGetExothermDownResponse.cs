namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using System.IO;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;

	/// <summary>
	/// DSCCmdGetExothermDownResponse
	/// gets the current EXO direction from the interface.
	/// Response returns enumeration of the direction.
	/// </summary>
	public class DSCCmdGetExothermDownResponse : MercuryResponse
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the DSCCmdGetExothermDownResponse class.
		/// </summary>
		public DSCCmdGetExothermDownResponse()
			: base()
		{
		}

		#endregion Construction

		#region Public Properties

		/// <summary>
		/// Gets or sets the ExothermDirection.
		/// </summary>
		public MercuryExothermDirectionEnum ExothermDirection { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// The payload after the base header is one 32-bit unsigned value, cast straight to the
		/// enum without a range check.
		/// </summary>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// Values the enum does not define are kept as they are, so callers must cope with an
			// unnamed direction.
			ExothermDirection = ((MercuryExothermDirectionEnum)reader.ReadUInt32());
		}

		/// <summary>
		/// Returns string representation of the DSCCmdGetExothermDownResponse.
		/// </summary>
		/// <returns>String indicating DSCCmdGetExothermDownResponse.</returns>
		public override string ToString()
		{
			return "DSCCmdGetExothermDownResponse";
		}

		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Copies from.
		/// </summary>
		/// <param name="o">The o.</param>
		public override void CopyFrom(object o)
		{
			// The base fields are copied before the null and type checks run, so a wrong argument
			// type can leave the base part already overwritten.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			DSCCmdGetExothermDownResponse response = o as DSCCmdGetExothermDownResponse;
			CheckParameter.ForAsFailure(response);
			// This is a value copy of a single enum field, so the clone shares no state with the
			// source.
			ExothermDirection = response.ExothermDirection;
		}

		/// <summary>
		/// Clones the specified parameter.
		/// </summary>
		/// <returns>An object representing a duplicate of this thing.</returns>
		public override object Clone()
		{
			DSCCmdGetExothermDownResponse response = new DSCCmdGetExothermDownResponse();
			response.CopyFrom(this);
			return response;
		}

		#endregion Private Methods
	}
}
