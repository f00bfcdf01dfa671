namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Command carry single point temp calibration data of TMA
    /// </summary> 
    public class TmaCmdGetSinglePointTempCalResponse :
        MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region Properties

        #region TimeApplied

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        #endregion TimeApplied

        #region GUID

        ///<inheritdoc/>
        public Guid GUID { get; set; }

        #endregion GUID

        #region ObservedTemp

        /// <summary>
        /// Get or set observed room temperature
        /// </summary>
        public float ObservedTemp { get; set; }

        #endregion ObservedTemp

        #region FurnaceTempCorr

        /// <summary>
        /// Get or set furnace temperature correction
        /// </summary>
        public float FurnaceTempCorr { get; set; }

        #endregion FurnaceTempCorr

        #region HeaterTempCorr

        /// <summary>
        /// Get or set heater temperature correction
        /// </summary>
        public float HeaterTempCorr { get; set; }

        #endregion HeaterTempCorr

        #region SampleTempCorr
        /// <summary>
        /// Get or set sample temperature correction
        /// </summary>
        public float SampleTempCorr { get; set; }

        #endregion SampleTempCorr

        #region CalibrationType

        ///<inheritdoc/>
        public CalibrationTypes CalibrationType { get; } = CalibrationTypes.Temperature;

        #endregion CalibrationType

        #region IsValid

        ///<inheritdoc/>
        public bool IsValid { get; } = true;

        #endregion IsValid

        #endregion Properties

        #region Methods

        #region IMercuryBinaryReadable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>  
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // From version 1 the stored time comes first on the wire, before the GUID, so reading must consume
            // eight bytes here before the sixteen GUID bytes.
            if (instrumentVersion >= 1)
            {
                var time = DateTime.FromBinary(reader.ReadInt64());
                this.TimeApplied = time;
            }
            var guid = new Guid(reader.ReadBytes(16));
            this.GUID = guid;
            // An empty GUID marks a record with no stored calibration; the four temperature floats
            // are then absent and stay at their defaults.
            if (guid.Equals(Guid.Empty))
            {
                return;
            }
            // Four 4-byte floats follow the GUID, so a full version-1 record is 8 + 16 + 16 = 40 bytes.
            this.ObservedTemp = reader.ReadSingle();
            this.FurnaceTempCorr = reader.ReadSingle();
            this.HeaterTempCorr = reader.ReadSingle();
            this.SampleTempCorr = reader.ReadSingle();
        }

        #endregion IMercuryBinaryReadable

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Writes the response to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Version 0 omits the time, so a version-0 writer produces 36 bytes and the matching
            // reader must not expect the leading Int64.
            if (instrumentVersion >= 1)
            {
                writer.Write(this.TimeApplied.ToBinary());
            }
            // The GUID and all four floats are written even when the GUID is empty, unlike the
            // reader, which stops after an empty GUID.
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.ObservedTemp);
            writer.Write(this.FurnaceTempCorr);
            writer.Write(this.HeaterTempCorr);
            writer.Write(this.SampleTempCorr);
        }

        #endregion IMercuryBinaryWriteable
        
        #region Used by console for debugging.
        
        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("Room Temperature Response: TimeApplied: {0}, GUID: {1}, ObservedTemp: {2}, FurnaceTempCorr: {3}, HeaterTempCorr: {4}, SampleTempCorr: {5}", this.TimeApplied.ToString("yyyy-MM-dd HH:mm:ss.fff"), this.GUID, this.ObservedTemp, this.FurnaceTempCorr, this.HeaterTempCorr, this.SampleTempCorr);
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

            // The base copy runs before the null check, so a null argument reaches the base class
            // first.
            o.ForNull();

            var data = o as TmaCmdGetSinglePointTempCalResponse;

            // A non-null argument of another type makes the cast yield null; this check fires
            // before any field is touched.
            data.ForAsFailure();
            this.TimeApplied = data.TimeApplied;
            this.GUID = data.GUID;
            this.ObservedTemp = data.ObservedTemp;
            this.FurnaceTempCorr = data.FurnaceTempCorr;
            this.HeaterTempCorr = data.HeaterTempCorr;
            this.SampleTempCorr = data.SampleTempCorr;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdGetSinglePointTempCalResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

        #endregion Methods

    }
}
