/*
 * Holds the tray type an instrument reports in reply to a get-tray-type request. ReadFromBinary
 * reads the base fields first, then one unsigned word into TrayType. CopyFrom and Clone pass that
 * value and the base state to another instance.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Persists a Response SAASGetTrayTypeResponse from the Instrument
	/// </summary>
    public class SAASGetTrayTypeResponse : MercuryResponse
    {
		/// <summary>
		/// Stores TrayType state response after command is sent
		/// </summary>
		public uint TrayType { get; set; }
		
		#region Overrides
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
			// The tray type is a four-byte unsigned value that directly follows the base response
			// fields in the stream.
			TrayType = reader.ReadUInt32();

        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // A TrayType of 2 produces "Get TrayType: 2" with a trailing newline.
            builder.AppendFormat("Get TrayType: {0}", TrayType);
            builder.AppendLine();
            return builder.ToString();
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASGetTrayTypeResponse toCopy = o as SAASGetTrayTypeResponse;
            // A source of another type makes toCopy null, so this check fails before TrayType is
            // assigned.
            CheckParameter.ForAsFailure(toCopy);

			TrayType = toCopy.TrayType;
		}

        public override object Clone()
        {
            SAASGetTrayTypeResponse clone = new SAASGetTrayTypeResponse();
            // Clone depends on CopyFrom to copy the base fields and TrayType.
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

	}

}
