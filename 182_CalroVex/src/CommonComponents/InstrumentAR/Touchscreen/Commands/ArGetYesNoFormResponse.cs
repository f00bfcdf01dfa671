/*
 * Reads the yes/no form reply after the base class's part: a 32-bit State followed by a one-byte
 * DoNotDisplayAgain flag. These are the same order and sizes that ArSetYesNoFormCommand writes
 * them in. CopyFrom and Clone carry both values.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetYesNoFormResponse : ArGetMercuryResponse
    {
        #region Public Properties

        public int State
        {
            get;
            set;
        }
        public bool DoNotDisplayAgain
        {
            get;
            set;
        }
        #endregion
        #region Overrides

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            State = reader.ReadInt32();
            // ReadBoolean takes a single byte and treats any non-zero value as true.
            DoNotDisplayAgain = reader.ReadBoolean();
        }

        public override string ToString()
        {
            // Only State is shown; the flag is left out.
            return State.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArGetYesNoFormResponse command = o as ArGetYesNoFormResponse;
            CheckParameter.ForAsFailure(command);
            State = command.State;
            DoNotDisplayAgain = command.DoNotDisplayAgain;
        }

        public override object Clone()
        {
            ArGetYesNoFormResponse clone = new ArGetYesNoFormResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
