namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal
{
    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Response carrying the heater thermocouple single point calibration
    /// </summary>
    public class TmaRHGetTopPlateTempCalResponse :
        MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region ITimeApplied 
        /// <inheritdoc/>
        public DateTime TimeApplied { get; set; }
        #endregion ITimeApplied

        #region IMercuryCalibration
        /// <summary>
        /// Gets or sets the GUID
        /// </summary>
        public Guid GUID { get; set; }
        /// <inheritdoc/>
        public CalibrationTypes CalibrationType { get; } = CalibrationTypes.TopPlateTemperature;

        /// <inheritdoc/>
        public bool IsValid { get; } = true;
        #endregion IMercuryCalibration

        #region ResponseProperties
        /// <summary>
        /// Gets or sets the observed temp as reported by the mercury board
        /// </summary>
        public float MeasureTemp { get; set; }
        /// <summary>
        /// Gets or sets the reference temp as by optional 3rd party thermocouple like a NIST thermocouple
        /// </summary>
        public float ReferenceTemp { get; set; }
        #endregion ResponseProperties



        #region IMercuryBinaryWriteable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // In this reply the GUID comes first, before the time, the reverse of the single-point
            // temperature response.
            this.GUID = new Guid(reader.ReadBytes(16));
            // An empty GUID means no stored calibration; the time and both temperatures are then
            // absent and keep their defaults.
            if(GUID.Equals(System.Guid.Empty))
            {
                return ;
            }
            var time = DateTime.FromBinary(reader.ReadInt64());
            this.TimeApplied = time;
            // A full record is 16 + 8 + 4 + 4 = 32 bytes.
            this.MeasureTemp = reader.ReadSingle();
            this.ReferenceTemp = reader.ReadSingle();
        }

        /// <summary>
        /// Writes the response to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Delegates to the inherited static writer that takes the object.
            WriteToBinary(this, writer);
        }
        #endregion IMercuryBinaryWriteable

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"TmaRHGetTopPlateTempCalResponse ";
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

            var data = o as TmaRHGetTopPlateTempCalResponse;

            data.ForAsFailure();
            this.TimeApplied = data.TimeApplied;
            // All four payload fields are copied, so a clone round-trips the full calibration.
            this.GUID = data.GUID;
            this.MeasureTemp = data.MeasureTemp;
            this.ReferenceTemp = data.ReferenceTemp;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHGetTopPlateTempCalResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
