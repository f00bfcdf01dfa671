using System;
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting TouchscreenAppVersion information from the instrument.
    /// </summary>
    public class ArGetTouchscreenAppVersionResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// TouchscreenAppVersion that the instrument returns.
        /// </summary>
        public Version TouchscreenAppVersion { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Four Int32 values are read, in the wire order major, minor, revision, build.
            var major = reader.ReadInt32();
            var minor = reader.ReadInt32();
            var revision = reader.ReadInt32();
            var build = reader.ReadInt32();

            TouchscreenAppVersion = new Version(major, minor, build, revision);
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // This throws if called before ReadFromBinary has set the version.
            return TouchscreenAppVersion.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetTouchscreenAppVersionResponse rhs = o as ArGetTouchscreenAppVersionResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            // The Version reference is shared; Version is immutable.
            TouchscreenAppVersion = rhs.TouchscreenAppVersion;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetTouchscreenAppVersionResponse clone = new ArGetTouchscreenAppVersionResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
