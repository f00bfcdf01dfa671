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
    public class DSCFCMBoardStatus : MercuryStatus
    {
        #region Public Properties
        /// <summary>
        /// get or set the voltage reading of the negative reference for 5V
        /// </summary>
        public float VoltageReading5VNegRef { get; set; }

        /// <summary>
        /// get or set the voltage reading of the USB 5V output
        /// </summary>
        public float VoltageReading5VUSB { get; set; }

        /// <summary>
        /// get or set the voltage reading of the negative reference for 12V
        /// </summary>
        public float VoltageReading12VNegRef { get; set; }

        /// <summary>
        /// get or set the voltage reading of the negative reference for -15V
        /// </summary>
        public float VoltageReading15VNegRef { get; set; }

        /// <summary>
        /// get or set the board temperature reading
        /// </summary>
        public float BoardTemperature { get; set; }
        /// <summary>
        /// get or set the voltage reading of the positive 24V
        /// </summary>
        public float VoltageReading24V { get; set; }

        /// <summary>
        /// get or set the voltage reading for Vcc
        /// </summary>
        public float VoltageReadingVcc { get; set; }
        /// <summary>
        /// get or set the voltage reading for 3.3V
        /// </summary>
        public float VoltageReading3_3V { get; set; }

        #endregion Public Properties

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public DSCFCMBoardStatus()
            : base(16924673u)           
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
            // Eight consecutive Singles, 32 bytes, in the board's order; BoardTemperature sits
            // fifth among the voltages.
            VoltageReading5VNegRef = reader.ReadSingle();
            VoltageReading5VUSB = reader.ReadSingle();
            VoltageReading12VNegRef = reader.ReadSingle();
            VoltageReading15VNegRef = reader.ReadSingle();
            BoardTemperature = reader.ReadSingle();
            VoltageReading24V = reader.ReadSingle();
            VoltageReadingVcc = reader.ReadSingle();
            VoltageReading3_3V = reader.ReadSingle();
        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            // Prints only the column captions, not the readings; the captions follow the read
            // order.
            sb.AppendFormat( "{0}, {1}, {2},{3},{4},{5},{6},{7}", "-VDC + 5VDC", "5V USB", "-VDC +12VDC", "-VDC +15VDC", "Board Temperature", "24V", "VCC", "3.3V");
            return sb.ToString();
        }
        #endregion

        #region IDeepCopyable Methods
        /// <summary>
        /// Copies from.
        /// </summary>
        ///<param name="o">object to copy from</param>
        ///  ///<exception cref="CheckParameterForNullException">object to copy from</exception>
        ///<exception cref="CheckParameterForAsFailureException">o as DSCFCMBoardStatus</exception>
        public override void CopyFrom( object o )
        {

            // CA1062:  Check Arguments On Externally Visible Methods
            base.CopyFrom( o );
            // Null is checked after base.CopyFrom has received the argument.
            CheckParameter.ForNull( o );

            DSCFCMBoardStatus thisStatus = o as DSCFCMBoardStatus;
            CheckParameter.ForAsFailure( thisStatus );

            // Copies all eight readings in read order.
            VoltageReading5VNegRef = thisStatus.VoltageReading5VNegRef;
            VoltageReading5VUSB = thisStatus.VoltageReading5VUSB;
            VoltageReading12VNegRef = thisStatus.VoltageReading12VNegRef;
            VoltageReading15VNegRef = thisStatus.VoltageReading15VNegRef;
            BoardTemperature = thisStatus.BoardTemperature;
            VoltageReading24V = thisStatus.VoltageReading24V;
            VoltageReadingVcc = thisStatus.VoltageReadingVcc;
            VoltageReading3_3V = thisStatus.VoltageReading3_3V;

        }

        #endregion IDeepCopyable Methods

        #region ICloneable Methods
        /// <summary>
        /// equivalent to C++ copy constructor (variable = object syntax)
        /// </summary>
        /// <returns>new instrument status object</returns>
        public override object Clone()
        {
            // New instance with the same id, filled through CopyFrom.
            DSCFCMBoardStatus instrumentStatus = new DSCFCMBoardStatus();
            instrumentStatus.CopyFrom( this );
            return instrumentStatus;
        }
        #endregion ICloneable Methods
    }
}
