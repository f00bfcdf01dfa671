using System.IO;

using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetTouchscreenAckResponse : MercuryResponse
    {
        /// <summary>
        /// The numeric values come over the wire and must stay fixed; 0 also stands for any
        /// out-of-range code.
        /// </summary>
        public enum AckStatusCode
        {
            Unknown = 0,
            StartOk = 1,
            StartFail = 2,
            FinishOk = 3,
            FinishFail = 4,
            LoaderReady = 5,
        }

        /// <summary>
        /// Kind of upgrade a start-upgrade request announces (values of our own choosing).
        /// </summary>
        public enum UpgradeType
        {
            MercuryUpgrade = 0,
        }

        #region Public Properties
        public int FileId { get; private set; }
        public AckStatusCode StatusCode { get; private set; }
        #endregion

        #region Overrides
        /* Write response does not have a custom Write(int instrumentVersion).  Superclass' write will be used to
         * write a header with just the command.
         * Overrides ReadFromBinary since response has additional data */

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Reads two 4-byte ints after the header: the file id first, then the status code.
            FileId = reader.ReadInt32();
            int code = reader.ReadInt32();
            // Codes outside 1 to 5 become Unknown, so a status of 7 or -1 reads as Unknown instead
            // of an undefined enum value.
            StatusCode = (code <= 5 && code > 0) ? (AckStatusCode)code : 0;
        }

        public override string ToString()
        {
            return "";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArGetTouchscreenAckResponse command = o as ArGetTouchscreenAckResponse;
            CheckParameter.ForAsFailure(command);
            this.FileId = command.FileId;
            this.StatusCode = command.StatusCode;
        }

        public override object Clone()
        {
            ArGetTouchscreenAckResponse clone = new ArGetTouchscreenAckResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
