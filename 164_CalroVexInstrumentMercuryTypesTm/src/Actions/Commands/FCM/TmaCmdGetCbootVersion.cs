/*
 * Decodes a version reply made of six consecutive signed 16-bit values: status code first, then
 * major, minor, patch, build and debug. Each value is widened into an int property, so the reply
 * spans 12 bytes. CopyFrom and Clone duplicate the six values after the base class copies its own
 * state. CalibrationType reports None for every instance.
 */
using System.IO;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FCM
{
    public class TmaCmdGetCbootVersion: MercuryDeviceSupport.MercuryResponse
    {
        #region Properties

        public int StatusCode
        {
            get;
            set;
        }

        public int Major
        {
            get;
            set;
        }

        public int Minor
        {
            get;
            set;
        }

        public int Patch
        {
            get;
            set;
        }

        public int Build
        {
            get;
            set;
        }

        public int Debug
        {
            get;
            set;
        }

        #endregion
        #region Public Methods

        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            // ReadInt16 is sign-extended when stored in the int property. A raw 0xFFFF becomes -1,
            // not 65535.
            StatusCode = reader.ReadInt16();
            Major = reader.ReadInt16();
            Minor = reader.ReadInt16();
            Patch = reader.ReadInt16();
            Build = reader.ReadInt16();
            Debug = reader.ReadInt16();
        }

        // IMercuryInstrumentResponse
        public override string ToString()
        {
            return $"Room Temperature Response: StatusCode {StatusCode} Major: {Major}, Minor {Minor} Patch {Patch} Build {Build} Debug {Debug}";
        }

        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );

            // This check and the type check below run only after base.CopyFrom has already
            // processed o.
            CommonComponents.General.CheckParameter.ForNull( o, null );

            var r = o as TmaCmdGetCbootVersion;
            CommonComponents.General.CheckParameter.ForAsFailure( r, null );

            StatusCode = r.StatusCode;
            Major = r.Major;
            Minor = r.Minor;
            Patch = r.Patch;
            Build = r.Build;
            Debug = r.Debug;
        }

        public override object Clone()
        {
            // Clone copies through CopyFrom, so the new instance holds the same six values.
            var ret = new TmaCmdGetCbootVersion();
            ret.CopyFrom( this );

            return ret;
        }

        #endregion
        /// <summary>
        /// Gets the type of the calibration.
        /// </summary>
        /// <value>
        /// The type of the calibration.
        /// </value>
        public CalibrationTypes CalibrationType => CalibrationTypes.None;

    }
}
