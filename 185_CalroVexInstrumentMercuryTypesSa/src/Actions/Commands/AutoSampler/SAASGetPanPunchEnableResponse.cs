/*
 * Holds one unsigned value from the instrument's reply to the pan punch enable query.
 * ReadFromBinary parses it after the base response fields. ToString formats it for display.
 * CopyFrom and Clone duplicate it together with the base state, so a clone has the same reply
 * value.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Persists a Response SAASGetPanPunchEnableResponse from the Instrument
	/// </summary>
    public class SAASGetPanPunchEnableResponse : MercuryResponse
    {
		/// <summary>
		/// Stores Pan Punch Disable state response after command is sent
		/// </summary>
		public uint PanPunchDisable { get; set; }
		
		#region Overrides
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
			// Takes the next four bytes as an unsigned value. The base fields must be consumed
			// first so that the reader lines up with this payload word.
			PanPunchDisable = reader.ReadUInt32();

        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // A stored value of 1 prints as "Get PanPunchDisable: 1" followed by a line break.
            builder.AppendFormat("Get PanPunchDisable: {0}", PanPunchDisable);
            builder.AppendLine();
            return builder.ToString();
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASGetPanPunchEnableResponse toCopy = o as SAASGetPanPunchEnableResponse;
            // A null from the as cast means the source is of a different type, so the check throws
            // instead of copying.
            CheckParameter.ForAsFailure(toCopy);

			PanPunchDisable = toCopy.PanPunchDisable;
		}

        public override object Clone()
        {
            SAASGetPanPunchEnableResponse clone = new SAASGetPanPunchEnableResponse();
            // The new instance gets its base fields and PanPunchDisable through CopyFrom.
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

	}

}
