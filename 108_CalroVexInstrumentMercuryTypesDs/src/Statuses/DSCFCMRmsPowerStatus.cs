using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Statuses
{
    /// <summary>
    /// Instrument class for furnace power board Rms Power status
    /// </summary>
    public class DSCFCMRmsPowerStatus : MercuryStatus
    {
        #region Public Properties
        /// <summary>
        /// get or set the power supply Rms power
        /// </summary>
        public float PowerSupplyPowerRms { get; set; }

        /// <summary>
        /// get or set the calculated cell Rms power
        /// </summary>
        public float CalculatedCellPowerRms { get; set; }

        /// <summary>
        /// get or set the power line frequency
        /// </summary>
        public float PowerLineFrequency { get; set; }

        /// <summary>
        /// get or set the opto low time
        /// </summary>
        public float OptoLowTime { get; set; }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFCMRmsPowerStatus()
            : base(16924672u)           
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
            // Four consecutive Singles, 16 bytes: supply power, cell power, line frequency and
            // opto low time.
            PowerSupplyPowerRms =  reader.ReadSingle();
            CalculatedCellPowerRms =  reader.ReadSingle();
            PowerLineFrequency =  reader.ReadSingle();
            OptoLowTime =  reader.ReadSingle();
        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat( "PowerSupplyPowerRms:{0}", this.PowerSupplyPowerRms);
            sb.AppendLine();
            sb.AppendFormat( "CalculatedCellPowerRms:{0}", this.CalculatedCellPowerRms);
            sb.AppendLine();
            sb.AppendFormat("PowerLineFrequency:{0}", this.PowerLineFrequency);
            sb.AppendLine();
            sb.AppendFormat("OptoLowTime:{0}", this.OptoLowTime);
            sb.AppendLine();
            return sb.ToString();
        }
        /// <summary>
        /// Froms the string.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public bool FromString(string parameters)
        {
            // Always returns false whatever the input, and changes nothing.
            return false;
        }
        #endregion

        #region IDeepCopyable Methods

        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFCMRmsPowerStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // Null is checked after base.CopyFrom has received the argument.
            CheckParameter.ForNull( o );

            DSCFCMRmsPowerStatus thisStatus = o as DSCFCMRmsPowerStatus;
            CheckParameter.ForAsFailure( thisStatus );

            this.PowerSupplyPowerRms = thisStatus.PowerSupplyPowerRms;
            this.CalculatedCellPowerRms = thisStatus.CalculatedCellPowerRms;
            this.PowerLineFrequency = thisStatus.PowerLineFrequency;
            this.OptoLowTime = thisStatus.OptoLowTime;
        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // The clone gets the same id and copies all four readings through CopyFrom.
            DSCFCMRmsPowerStatus instrumentStatus = new DSCFCMRmsPowerStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}
