using System;
using System.Collections;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for DSC PCA status
    /// </summary>
    public class DSCPCAStatus : MercuryStatus
    {

        #region Public Properties
        /// <summary>
        /// alarm
        /// </summary>
        public bool IsAlarmOn { get; private set; }

        /// <summary>
        /// is the lamp on?
        /// </summary>
        public bool IsLampOn { get; private set; }

        /// <summary>
        /// is the shutter open?
        /// </summary>
        public bool IsShutterOpen { get; private set; }

        /// <summary>
        /// is the shutter home?
        /// </summary>
        public bool IsShutterHome { get; private set; }

        /// <summary>
        /// is the lamp fully on and ready for operation?
        /// </summary>
        public bool IsLampReady { get; private set; }

        /// <summary>
        /// front panel locked?
        /// </summary>
        public bool IsFrontPanelLocked { get; private set; }

        /// <summary>
        /// is the PCA in the middle of an internal calibration?
        /// </summary>
        public bool IsInCalibration { get; private set; }

        /// <summary>
        /// is there a fault in the exposure task?
        /// </summary>
        public bool IsExposureInFault { get; private set; }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCPCAStatus()
            : base(16957440u, "DSCPCAStatus")
        {
        }
        #endregion Constructors

        #region LnfnMercuryStatus
        /// <summary>
        /// read from binary protocol stream
        /// data comes from Scope 
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">Ignored.  Version-specific API, e.g., checks of instrumentVersion > some limit, are not wanted.</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Four bytes are consumed but only the low eight bits are used; BitArray numbers bits
            // from the least significant bit of the first byte, so bit 0 is the lowest bit of byte
            // 0.
            BitArray bits = new BitArray(reader.ReadBytes(4));
            IsAlarmOn = bits[ 0 ];
            IsLampOn = bits[ 1 ];
            IsShutterOpen = bits[ 2 ];
            IsShutterHome = bits[ 3 ];
            IsLampReady = bits[ 4 ];
            IsFrontPanelLocked = bits[ 5 ];
            IsInCalibration = bits[ 6 ];
            IsExposureInFault = bits[ 7 ];
        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            // The text reads "LNP Status" although this is the PCA status, so log output does not
            // tell the two apart.
            sb.AppendFormat( "LNP Status" );
            return sb.ToString();
        }
        #endregion

        #region IDeepCopyable Methods
        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCPCAStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // The base copy runs before the null check, so a null argument reaches base.CopyFrom
            // first.
            CheckParameter.ForNull( o );
            DSCPCAStatus pca = o as DSCPCAStatus;
            CheckParameter.ForAsFailure( pca );

            // Each flag is copied individually; a new flag added to ReadFromBinary must also be
            // added here or clones will lose it.
            IsAlarmOn = pca.IsAlarmOn;
            IsLampOn = pca.IsLampOn;
            IsShutterOpen = pca.IsShutterOpen;
            IsShutterHome = pca.IsShutterHome;
            IsLampReady = pca.IsLampReady;
            IsFrontPanelLocked = pca.IsFrontPanelLocked;
            IsInCalibration = pca.IsInCalibration;
            IsExposureInFault = pca.IsExposureInFault;

        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            DSCPCAStatus instrumentStatus = new DSCPCAStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}
