namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
	using System;
	using System.IO;
	using CalroVex;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;

	/// <summary>
	/// DSCCmdGetEinsteinConstantsResponse.
	/// Gets the current thermal calibration (constants for heat flow)
	/// from the DSC interface.
	/// Response returns a structure of the heat flow calibration.
	/// </summary>
	public class DSCCmdGetEinsteinConstantsResponse : MercuryResponse
	{
		/// <summary>
		/// Initializes a new instance of the DSCCmdGetEinsteinConstantsResponse class.
		/// </summary>
		public DSCCmdGetEinsteinConstantsResponse()
		{
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the N2Temp1.
		/// </summary>
		/// <value>The N2Temp1.</value>
		public float N2Temp1 { get; set; }

		/// <summary>
		/// Gets or sets the N2EC1.
		/// </summary>
		/// <value>The N2EC1.</value>
		public float N2EC1 { get; set; }

		/// <summary>
		/// Gets or sets the N2Temp2.
		/// </summary>
		/// <value>The N2Temp2.</value>
		public float N2Temp2 { get; set; }

		/// <summary>
		/// Gets or sets the N2EC2.
		/// </summary>
		/// <value>The N2EC2.</value>
		public float N2EC2 { get; set; }

		/// <summary>
		/// Gets or sets the HeTemp1.
		/// </summary>
		/// <value>The HeTemp1.</value>
		public float HeTemp1 { get; set; }

		/// <summary>
		/// Gets or sets the HeEC1.
		/// </summary>
		/// <value>The HeEC1.</value>
		public float HeEC1 { get; set; }

		/// <summary>
		/// Gets or sets the HeTemp2.
		/// </summary>
		/// <value>The HeTemp2.</value>
		public float HeTemp2 { get; set; }

		/// <summary>
		/// Gets or sets the HeEC2.
		/// </summary>
		/// <value>The HeEC2.</value>
		public float HeEC2 { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Reads from binary.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="instrumentVersion">The instrument version.</param>
		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			// The read order must match the set command's write order, which is nitrogen
			// temperature and constant pairs first and then helium pairs.
			base.ReadFromBinary(reader, instrumentVersion);
			// Each ReadSingle takes 4 bytes, so a payload shorter than 32 bytes after the header
			// throws EndOfStreamException partway through and leaves the earlier fields already
			// set.
			N2Temp1 = reader.ReadSingle();
			N2EC1 = reader.ReadSingle();
			N2Temp2 = reader.ReadSingle();
			N2EC2 = reader.ReadSingle();
			HeTemp1 = reader.ReadSingle();
			HeEC1 = reader.ReadSingle();
			HeTemp2 = reader.ReadSingle();
			HeEC2 = reader.ReadSingle();
		}

		/// <summary>
		/// Returns string representation of the DSCCmdGetEinsteinConstantsResponse.
		/// </summary>
		/// <returns>String indicating DSCCmdGetEinsteinConstantsResponse.</returns>
		public override string ToString()
		{
			return "DSCCmdGetEinsteinConstantsResponse";
		}

		/// <summary>
		/// Copies from.
		/// </summary>
		/// <param name="o">The o.</param>
		public override void CopyFrom(object o)
		{
			// The base fields are copied before the type check, as in the other messages.
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			DSCCmdGetEinsteinConstantsResponse response = o as DSCCmdGetEinsteinConstantsResponse;
			CheckParameter.ForAsFailure(response);
			N2Temp1 = response.N2Temp1;
			N2EC1 = response.N2EC1;
			N2Temp2 = response.N2Temp2;
			N2EC2 = response.N2EC2;
			HeTemp1 = response.HeTemp1;
			HeEC1 = response.HeEC1;
			HeTemp2 = response.HeTemp2;
			HeEC2 = response.HeEC2;
		}

		/// <summary>
		/// Clones the specified parameter.
		/// </summary>
		/// <returns>An object representing a duplicate of this thing.</returns>
		public override object Clone()
		{
			DSCCmdGetEinsteinConstantsResponse response = new DSCCmdGetEinsteinConstantsResponse();
			response.CopyFrom(this);
			return response;
		}

		#endregion Public Methods
	}
}
