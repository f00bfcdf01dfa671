/*
 * Builds the action command that sets a single-point temperature calibration from a time, a GUID
 * and an observed temperature. An instance is either built empty, which gives it a new random
 * GUID, or built from a TmaCmdGetSinglePointTempCalResponse, whose time, GUID and observed
 * temperature it copies; that response's furnace, heater and sample corrections are not carried
 * over. WriteToBinary appends the three values after the base command's bytes, and CopyFrom and
 * Clone duplicate all three.
 */
namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Command to set single point temperature calibration.
    /// 100737043 - 0x06012013
    /// </summary>
    public class TmaCmdSinglePointTempCal : MercuryCommand, IMercuryCalibrationCommand
            
    {
        #region Properties

        #region GUID

        ///<inheritdoc/>
        public Guid GUID { get; set; }

        #endregion GUID

        #region TimeApplied

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        #endregion TimeApplied

        #region ObservedTemp

        /// <summary>
        /// Get or set observed temp
        /// </summary>
        public float ObservedTemp { get; set; }

        #endregion ObservedTemp

        #endregion Properties

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Initializes the command using a calibration
        /// </summary>
        /// <param name="response">the calibration to initialize command with</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // A null argument also fails this type test and throws, so the cast below never yields
            // null.
            if (!(response is TmaCmdGetSinglePointTempCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaCmdSinglePointTempCal!");
            }

            var calibration = response as TmaCmdGetSinglePointTempCalResponse;
            // TimeApplied and GUID are read through the interface; only ObservedTemp needs the
            // concrete response type.
            this.TimeApplied = response.TimeApplied;
            this.GUID = response.GUID;
            this.ObservedTemp = calibration.ObservedTemp;
        }

        #endregion IMercuryBinaryWriteable

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCmdSinglePointTempCal"/> class.
        /// </summary>
        public TmaCmdSinglePointTempCal(IMercuryCalibration response = null) : base(
               100737043u,InstrumentCommandType.Action, nameof(TmaCmdSinglePointTempCal))
        {
            // With a calibration the GUID comes from it; without one a fresh GUID is made and
            // TimeApplied stays at the default DateTime.
            if(response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                this.GUID = System.Guid.NewGuid();
            }
        }

        #endregion Constructor

        #region MercuryCommand

        ///<inheritdoc/>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base command's bytes go first, so the payload always follows the command header.
            base.WriteToBinary(writer, instrumentVersion);
            // The payload is an 8-byte time, a 16-byte GUID and a 4-byte float, 28 bytes in all,
            // in that order.
            writer.Write(this.TimeApplied.ToBinary());
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.ObservedTemp);
        }

        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The time is shown to the millisecond for console debugging.
            return string.Format("Room Temperature Set: TimeApplied: {0} GUID: {1} ObservedTemp: {2}", this.TimeApplied.ToString("yyyy-MM-dd HH:mm:ss.fff"), this.GUID, this.ObservedTemp);
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            o.ForNull();

            var data = o as TmaCmdSinglePointTempCal;

            data.ForAsFailure();
            // The GUID is copied too, so a clone carries the same GUID as its source.
            this.ObservedTemp = data.ObservedTemp;
            this.GUID = data.GUID;
            this.TimeApplied = data.TimeApplied;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            // The constructor makes a new GUID here, which CopyFrom then overwrites with the
            // source's.
            var ret = new TmaCmdSinglePointTempCal(null);
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
