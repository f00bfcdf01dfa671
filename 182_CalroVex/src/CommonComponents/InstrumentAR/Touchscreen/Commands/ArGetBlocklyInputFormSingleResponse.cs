/*
 * Holds the reply to the single-input form query. After the base class reads its part, the reply
 * carries a 32-bit State and then a UTF-8 string prefixed by its byte count, which becomes
 * ReturnString. CopyFrom copies both values, and Clone builds a fresh instance through CopyFrom.
 */
using System.Text;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetBlocklyInputFormSingleResponse : ArGetMercuryResponse
    {
        #region Public Properties

        public int State
        {
            get;
            set;
        }

        public string ReturnString
        {
            get;
            set;
        }
        #endregion
        #region Overrides

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base part must be consumed first, because State and the string follow it in the
            // stream.
            base.ReadFromBinary(reader, instrumentVersion);

            State = reader.ReadInt32();

            // The length counts bytes, not characters. A length of 0 gives an empty string, a
            // negative length makes ReadBytes throw ArgumentOutOfRangeException, and a stream that
            // ends early gives fewer bytes and so a shorter string.
            int stringLength = reader.ReadInt32();
            byte[] returnBytes = reader.ReadBytes(stringLength);
            ReturnString = Encoding.UTF8.GetString(returnBytes);
        }

        public override string ToString()
        {
            // Only State appears in the text; ReturnString is left out.
            return State.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArGetBlocklyInputFormSingleResponse command = o as ArGetBlocklyInputFormSingleResponse;
            CheckParameter.ForAsFailure(command);
            State = command.State;
            ReturnString = command.ReturnString;
        }

        public override object Clone()
        {
            ArGetBlocklyInputFormSingleResponse clone = new ArGetBlocklyInputFormSingleResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
