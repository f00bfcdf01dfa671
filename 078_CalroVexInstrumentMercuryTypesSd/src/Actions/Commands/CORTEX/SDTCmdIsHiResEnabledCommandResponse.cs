/*
 * Reads a single on/off flag from a device reply that follows the base response data. CopyFrom and
 * Clone carry that flag along with the base state, and ToString shows it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdIsHiResEnabledCommandResponse : MercuryResponse
    {
        public SDTCmdIsHiResEnabledCommandResponse() : base() { }

        public bool IsEnabled { get; set; }

        #region IBinaryReadWrite Methods

        #region IBinaryReadWrite methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The flag is read as an unsigned 32-bit word, and only exactly 1 counts as enabled. A
            // value of 0, 2 or any other number reads as false.
            IsEnabled = (reader.ReadUInt32() == 1);
        }

        #endregion Binary Constructor and IBinaryReadWrite methods

        #endregion IBinaryReadWrite Methods

        #region Native C# methods

        public override string ToString()
        {
            // Produces text such as "HiRes IsEnabled = True", using bool's own string form.
            return "HiRes IsEnabled = " + IsEnabled;
        }

        #endregion Native C# methods

        #region IMercuryCalibration Methods

        /// <summary>
        /// The base state is copied first; the source must then be this response type, or the cast
        /// check fails.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            SDTCmdIsHiResEnabledCommandResponse cmd = o as SDTCmdIsHiResEnabledCommandResponse;
            CheckParameter.ForAsFailure(cmd);

            IsEnabled = cmd.IsEnabled;
        }

        public override object Clone()
        {
            SDTCmdIsHiResEnabledCommandResponse clone = new SDTCmdIsHiResEnabledCommandResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion IMercuryCalibration Methods
    }
}
