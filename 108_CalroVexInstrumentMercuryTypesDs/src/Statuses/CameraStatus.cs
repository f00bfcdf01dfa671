/*
 * Holds the camera and video state decoded from one binary status record and supports copying and
 * cloning it as a MercuryStatus. ReadFromBinary fills every property from four 32-bit values in a
 * fixed order, CopyFrom transfers them from another CameraStatus, and Clone builds a fresh
 * instance and runs CopyFrom on it.
 */
using System.Collections;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    public class CameraStatus : MercuryStatus
    {
        #region Properties
        public bool CameraImageState { get; private set; }
        public uint CameraImageInterval { get; private set; }
        public int CameraImageId { get; private set; }
        public bool CameraVideoState { get; private set; }
        public bool VideoCaptureOn { get; private set; }
        public bool VideoFileOpen { get; private set; }
        public bool DynVideoOn { get; private set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Passes a fixed numeric identifier and this type's name to the MercuryStatus base.
        /// </summary>
        public CameraStatus() : base( 0x0102D000u, "CameraStatus" ) { }

        /// <summary>
        /// Consumes exactly 16 bytes from the reader; instrumentVersion does not change the layout.
        /// </summary>
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            int ivalue;

            ivalue = reader.ReadInt32();
            // Only the exact value 1 counts as on; 0, 2 or any other value gives false.
            this.CameraImageState = ivalue == 1;

            this.CameraImageInterval = reader.ReadUInt32();

            this.CameraImageId = reader.ReadInt32();

            ivalue = reader.ReadInt32();
            // BitArray index 0 is the least significant bit of ivalue, so a value of 6 (binary
            // 110) sets VideoFileOpen and DynVideoOn and clears bit 0.
            System.Collections.BitArray boolFlags = new System.Collections.BitArray( new int[] { ivalue } );
            this.CameraVideoState = boolFlags[0];
            this.VideoCaptureOn = boolFlags[0];
            this.VideoFileOpen = boolFlags[1];
            this.DynVideoOn = boolFlags[2];
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine();

            sb.AppendFormat( "CameraStatus" );
            // Reports only the three video flags; the image fields and CameraVideoState are left
            // out of the text.
            sb.AppendFormat( " DynVideoOn:{0} VideoCaptureOn:{1}  VideoFileOpen:{2}", DynVideoOn, VideoCaptureOn, VideoFileOpen );

            return sb.ToString();
        }

        /// <summary>
        /// Checks that the source is a CameraStatus, then copies its camera and video properties.
        /// </summary>
        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );
            CheckParameter.ForNull( o );
            CheckParameter.ForAsFailure( o as CameraStatus );
            CameraStatus other = (CameraStatus)o;
            this.CameraImageState = other.CameraImageState;
            this.CameraImageInterval = other.CameraImageInterval;
            this.CameraImageId = other.CameraImageId;
            this.CameraVideoState = other.CameraVideoState;
            this.VideoCaptureOn = other.VideoCaptureOn;
            this.VideoFileOpen = other.VideoFileOpen;
            this.DynVideoOn = other.DynVideoOn;
        }

        public override object Clone()
        {
            CameraStatus cameraStatus = new CameraStatus();
            // CopyFrom also runs base.CopyFrom, so the base-class state is carried into the clone
            // along with the camera fields.
            cameraStatus.CopyFrom( this );
            return cameraStatus;
        }
        #endregion
    }
}
