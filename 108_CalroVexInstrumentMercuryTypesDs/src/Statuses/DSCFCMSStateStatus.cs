using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using System.Text;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for furnace power board status
    /// </summary>
    public class DSCFCMSStateStatus : MercuryStatus
    {
        #region Public Properties
        /// <summary>
        /// get or set the max monitor task time
        /// </summary>
        public float MaxMonitorTaskTime { get; set; }
        /// <summary>
        /// Determine if the cell PWM is enabled
        /// </summary>
        public int CellPwmEnabled { get; set; }

        /// <summary>
        /// Determine if interlock is enabled
        /// </summary>
        public int InterlockEnabled { get; set; }
        /// <summary>
        /// Determine if we accept power request
        /// </summary>
        public int AcceptPowerRequests { get; set; }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFCMSStateStatus()
            : base(16924675u)           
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

            // Record is 16 bytes: one Single then three Int32 values; the enable fields are kept
            // as raw integers, not booleans.
            MaxMonitorTaskTime = reader.ReadSingle();
            CellPwmEnabled = reader.ReadInt32();
            InterlockEnabled = reader.ReadInt32();
            AcceptPowerRequests = reader.ReadInt32();

        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();

            // One name:value pair per line, each line ending with a newline including the last.
            sb.AppendFormat("MaxMonitorTaskTime:{0}", this.MaxMonitorTaskTime);
            sb.AppendLine();
            sb.AppendFormat("CellPwmEnabled:{0}", this.CellPwmEnabled);
            sb.AppendLine();
            sb.AppendFormat("InterlockEnabled:{0}", this.InterlockEnabled);
            sb.AppendLine();
            sb.AppendFormat("AcceptPowerRequests:{0}", this.AcceptPowerRequests);
            sb.AppendLine();
            return sb.ToString();
        }
        #endregion
        #region IDeepCopyable Methods
        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFCMSStateStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // The type check throws if o is another status type, so statuses of different kinds
            // cannot be copied into each other.
            CheckParameter.ForNull( o );

            DSCFCMSStateStatus thisStatus = o as DSCFCMSStateStatus;
            CheckParameter.ForAsFailure( thisStatus );

            // Copies the same four fields ReadFromBinary fills.
            this.MaxMonitorTaskTime = thisStatus.MaxMonitorTaskTime;
            this.CellPwmEnabled = thisStatus.CellPwmEnabled;
            this.InterlockEnabled = thisStatus.InterlockEnabled;
            this.AcceptPowerRequests = thisStatus.AcceptPowerRequests;
        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // The copy keeps the id passed to the base constructor, so the clone is the same
            // status kind.
            DSCFCMSStateStatus instrumentStatus = new DSCFCMSStateStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}
