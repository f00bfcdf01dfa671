namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Command to set single point offset of the mercury board reported temperature of the heater thermocouple
    /// </summary>
    public class TmaRHSetTopPlateTempCal : MercuryCommand, IMercuryCalibrationCommand
    {
        #region IMercuryCalibrationCommand
        /// <summary>
        /// Gets or sets the GUID
        /// </summary>
        public Guid GUID { get; set; }

        #endregion IMercuryCalibrationCommand

        #region ITimeApplied 
        /// <inheritdoc/>
        public DateTime TimeApplied { get; set; }
        #endregion ITimeApplied

        /// <summary>
        /// Gets the observed temp as reported by the mercury board
        /// </summary>
        public float MeasureTemp { get; private set; } = 0.0f;
        /// <summary>
        /// Gets or sets the reference temp as by optional 3rd party thermocouple like a NIST thermocouple
        /// </summary>                                   
        public float ReferenceTemp { get; set; } = 0.0f;

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Initializes the command using a calibration
        /// </summary>
        /// <param name="response">the calibration to initialize command with</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is TmaRHGetTopPlateTempCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaRHSetTopPlateTempCal!");
            }

            // MeasureTemp and ReferenceTemp are both taken from the response.
            var calibration = response as TmaRHGetTopPlateTempCalResponse;
            this.TimeApplied = response.TimeApplied;
            // The calibration's GUID is reused, unlike probe calibration, which always makes a new
            // one.
            this.GUID = response.GUID;
            this.MeasureTemp = calibration.MeasureTemp;
            this.ReferenceTemp = calibration.ReferenceTemp;
        }

        #endregion IMercuryBinaryWriteable

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHSetTopPlateTempCal"/> class.
        /// </summary>
        public TmaRHSetTopPlateTempCal(IMercuryCalibration response = null) : base(
               100737077u,
               InstrumentCommandType.Action,
               nameof(TmaRHSetTopPlateTempCal))
        {
            if (response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                // A new command without a calibration still gets a unique GUID.
                this.GUID = System.Guid.NewGuid();
            }
        }

        #endregion Constructor

        #region MercuryCommand

        /// <summary>
        /// Writes the command to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Write order is GUID, time, MeasureTemp, ReferenceTemp, matching the order the
            // response reader expects.
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.TimeApplied.ToBinary());
            // Taken from the calibration, or zero when none was given.
            writer.Write(this.MeasureTemp);
            writer.Write(this.ReferenceTemp);
        }

        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"TmaRHSetTopPlateTempCal";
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

            var data = o as TmaRHSetTopPlateTempCal;

            data.ForAsFailure();
            this.MeasureTemp = data.MeasureTemp;
            this.ReferenceTemp = data.ReferenceTemp;
            this.GUID = data.GUID;
            this.TimeApplied = data.TimeApplied;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            // Constructed without a calibration, so a fresh GUID is created and then overwritten
            // by CopyFrom.
            var ret = new TmaRHSetTopPlateTempCal();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
