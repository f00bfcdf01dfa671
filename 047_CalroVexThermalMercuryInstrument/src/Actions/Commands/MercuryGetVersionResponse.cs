/*
 * Decodes a four-part version reply. After the base fields, four signed 32-bit integers are read
 * in the order Major, Minor, Release, Build. The parts are exposed separately and combined on
 * demand into a MercuryNodeVersion, and ToString joins them with dots.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryGetVersionResponse : MercuryResponse
    {
        #region Properties

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Release { get; set; }

        public int Build { get; set; }

        public MercuryNodeVersion MercuryNodeVersion
        {
            get
            {
                // A new MercuryNodeVersion is built on every read, so any change to the four parts
                // shows up on the next access.
                return new MercuryNodeVersion(Major, Minor, Release, Build);
            }
        }

        #endregion /* Properties */

        #region Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The order matters: the 16 bytes are taken as Major, Minor, Release, Build, and
            // swapping two reads would put the wrong numbers in those parts.
            Major = reader.ReadInt32();
            Minor = reader.ReadInt32();
            Release = reader.ReadInt32();
            Build = reader.ReadInt32();
        }

        public override string ToString()
        {
            return Major.ToString( ) + "." + Minor.ToString( ) + "." + Release.ToString( ) + "." + Build.ToString( );
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryGetVersionResponse;
            CheckParameter.ForAsFailure(r);

            Major = r.Major;
            Minor = r.Minor;
            Release = r.Release;
            Build = r.Build;
        }

        public override object Clone()
        {
            var clonedResponse = new MercuryGetVersionResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }

        #endregion /* Methods */
    }
}
