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
    public class DSCFCMCurrentAndVoltageReadingsStatus : MercuryStatus
    {
        #region Public Properties
        /// <summary>
        /// get or set the Power Supply positive Rms current
        /// </summary>
        public float PowerSupplyPosCurrentRms { get; set; }

        /// <summary>
        /// get or set the Power Supply Negativer Rms current
        /// </summary>
        public float PowerSupplyNegCurrentRms { get; set; }

        /// <summary>
        /// get or set the Furnace A Rms current
        /// </summary>
        public float FurnaceACurrentRms { get; set; }

        /// <summary>
        /// get or set the Furnace B Rms current
        /// </summary>
        public float FurnaceBCurrentRms { get; set; }

        /// <summary>
        /// get or set the power supply positive Rms voltage
        /// </summary>
        public float PowerSupplyPosVoltageRms { get; set; }

        /// <summary>
        /// get or set the power supply negative Rms voltage
        /// </summary>
        public float PowerSupplyNegVoltageRms { get; set; }

        /// <summary>
        /// get or set the Furnace A Rms voltage
        /// </summary>
        public float FurnaceAVoltageRms { get; set; }

        /// <summary>
        /// get or set the Furnace B Rms voltage
        /// </summary>
        public float FurnaceBVoltageRms { get; set; }

        /// <summary>
        /// get or set furnace AB Rms voltage
        /// </summary>
        public float FurnaceABVoltageRms { get; set; }
        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFCMCurrentAndVoltageReadingsStatus()
            : base(16924674u)           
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
            // Nine consecutive Singles, 36 bytes: four RMS currents, then five RMS voltages; order
            // must match the instrument's layout.
            PowerSupplyPosCurrentRms = reader.ReadSingle();
            PowerSupplyNegCurrentRms = reader.ReadSingle();
            FurnaceACurrentRms = reader.ReadSingle();
            FurnaceBCurrentRms = reader.ReadSingle();
            PowerSupplyPosVoltageRms = reader.ReadSingle();
            PowerSupplyNegVoltageRms = reader.ReadSingle();
            FurnaceAVoltageRms = reader.ReadSingle();
            FurnaceBVoltageRms = reader.ReadSingle();
            FurnaceABVoltageRms = reader.ReadSingle();
        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            // Lines are separated by newlines but, unlike the other FCM statuses, no newline
            // follows the last value.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("PowerSupplyPosCurrentRms:{0}", this.PowerSupplyPosCurrentRms);
            sb.AppendLine();
            sb.AppendFormat("PowerSupplyNegCurrentRms:{0}", this.PowerSupplyNegCurrentRms);
            sb.AppendLine();
            sb.AppendFormat( "FurnaceACurrentRms:{0}", this.FurnaceACurrentRms );
            sb.AppendLine();
            sb.AppendFormat("FurnaceBCurrentRms:{0}", this.FurnaceBCurrentRms);
            sb.AppendLine();
            sb.AppendFormat("PowerSupplyPosVoltageRms:{0}", this.PowerSupplyPosVoltageRms);
            sb.AppendLine();
            sb.AppendFormat("PowerSupplyNegVoltageRms:{0}", this.PowerSupplyNegVoltageRms);
            sb.AppendLine();
            sb.AppendFormat("FurnaceAVoltageRms:{0}", this.FurnaceAVoltageRms);
            sb.AppendLine();
            sb.AppendFormat("FurnaceBVoltageRms:{0}", this.FurnaceBVoltageRms);
            sb.AppendLine();
            sb.AppendFormat("FurnaceABVoltageRms:{0}", this.FurnaceABVoltageRms);
            return sb.ToString();
        }
        #endregion
        #region IDeepCopyable Methods
        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFCMCurrentAndVoltageReadingsStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // Null is checked after base.CopyFrom has already received the argument.
            CheckParameter.ForNull( o );

            DSCFCMCurrentAndVoltageReadingsStatus thisStatus = o as DSCFCMCurrentAndVoltageReadingsStatus;
            CheckParameter.ForAsFailure( thisStatus );

            // All nine readings are copied; add any new reading both here and in ReadFromBinary.
            this.PowerSupplyPosCurrentRms = thisStatus.PowerSupplyPosCurrentRms;
            this.PowerSupplyNegCurrentRms = thisStatus.PowerSupplyNegCurrentRms;
            this.FurnaceACurrentRms = thisStatus.FurnaceACurrentRms;
            this.FurnaceBCurrentRms = thisStatus.FurnaceBCurrentRms;
            this.PowerSupplyPosVoltageRms = thisStatus.PowerSupplyPosVoltageRms;
            this.PowerSupplyNegVoltageRms = thisStatus.PowerSupplyNegVoltageRms;
            this.FurnaceAVoltageRms = thisStatus.FurnaceAVoltageRms;
            this.FurnaceBVoltageRms = thisStatus.FurnaceBVoltageRms;
            this.FurnaceABVoltageRms = thisStatus.FurnaceABVoltageRms;
        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // The clone is created with the same id and filled by CopyFrom.
            DSCFCMCurrentAndVoltageReadingsStatus instrumentStatus = new DSCFCMCurrentAndVoltageReadingsStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}
