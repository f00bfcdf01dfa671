/*
 * Holds the pan number an instrument returns for a get-load-sample-pan request. ReadFromBinary
 * fills it from the reply after the base fields. CopyFrom and Clone duplicate both the base state
 * and the pan number.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
	/// <summary>
	/// Persists a Response SAASGetLoadSamplePanResponse from the Instrument
	/// </summary>
    public class SAASGetLoadSamplePanResponse : MercuryResponse
    {
		/// <summary>
		/// Stores Pan Number state response after command is sent
		/// </summary>
		public uint PanNumber { get; set; }
		
		#region Overrides
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
			// Reads four bytes as an unsigned pan number. The base read must come first so that
			// the reader sits at the start of the payload.
			PanNumber = reader.ReadUInt32();

        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // With PanNumber 3 this gives "Get PanNumber: 3" followed by a newline.
            builder.AppendFormat("Get PanNumber: {0}", PanNumber);
            builder.AppendLine();
            return builder.ToString();
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASGetLoadSamplePanResponse toCopy = o as SAASGetLoadSamplePanResponse;
            // If the source is another type, the as cast gives null, and this check rejects it
            // before PanNumber is copied.
            CheckParameter.ForAsFailure(toCopy);

			PanNumber = toCopy.PanNumber;
		}

        public override object Clone()
        {
            SAASGetLoadSamplePanResponse clone = new SAASGetLoadSamplePanResponse();
            // Clone relies entirely on CopyFrom to carry over both the base fields and the pan
            // number.
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

	}

}
