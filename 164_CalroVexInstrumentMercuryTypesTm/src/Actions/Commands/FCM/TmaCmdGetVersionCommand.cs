/*
 * Decodes a version reply of six consecutive signed 16-bit values, in the order status code,
 * major, minor, patch, build and debug, widening each into an int property. That is 12 bytes in
 * all. CopyFrom and Clone duplicate these six values after the base class copies its own state.
 * CalibrationType always reports None.
 */
using System.IO;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FCM
{
    public class TmaCmdGetVersionCommand: MercuryDeviceSupport.MercuryResponse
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
            // Field order is the wire layout. Each ReadInt16 is sign-extended, so a raw 0x8000
            // becomes -32768.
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

            // This runs after base.CopyFrom, so the base class sees o before the null check.
            CommonComponents.General.CheckParameter.ForNull( o, null );

            var r = o as TmaCmdGetVersionCommand;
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
            var ret = new TmaCmdGetVersionCommand();
            ret.CopyFrom( this );

            return ret;
        }

        #endregion
        /// <summary>
        /// A constant, independent of the decoded values.
        /// </summary>
        public CalibrationTypes CalibrationType => CalibrationTypes.None;

    }
}
