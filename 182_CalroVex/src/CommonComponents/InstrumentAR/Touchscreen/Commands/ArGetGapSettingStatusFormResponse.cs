/*
 * Reads the answer to the gap-setting status form request: after the optional header handled by
 * ArGetMercuryResponse, one 32-bit Action value. CopyFrom and Clone carry the header fields and
 * Action across to a new instance.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetGapSettingStatusFormResponse : ArGetMercuryResponse
    {
        public int Action { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads from wherever the base left the stream: four bytes past the start when the
            // header was present, or at the start itself when the base read nothing.
            Action = reader.ReadInt32();
        }

        public override string ToString()
        {
            return Action.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var response = o as ArGetGapSettingStatusFormResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            Action = response.Action;
        }

        public override object Clone()
        {
            var clone = new ArGetGapSettingStatusFormResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
