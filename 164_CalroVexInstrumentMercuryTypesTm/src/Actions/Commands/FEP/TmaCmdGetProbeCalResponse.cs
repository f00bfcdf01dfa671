namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Probe calibration of the TMA, as read by TmaCmdGetProbeCal. The payload has the layout
    /// TmaCmdSetProbeCal writes: GUID, TimeApplied, AutoCellConstant, ProbeCompliance, ProbeType
    /// and the three regression coefficients.
    /// </summary>
    public class TmaCmdGetProbeCalResponse :
        MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region Properties

        ///<inheritdoc/>
        public Guid GUID { get; set; }

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        public double AutoCellConstant { get; set; }

        public double ProbeCompliance { get; set; }

        public int ProbeType { get; set; }

        public double Coeff1 { get; set; }

        public double Coeff2 { get; set; }

        public double Coeff3 { get; set; }

        ///<inheritdoc/>
        public CalibrationTypes CalibrationType { get; } = CalibrationTypes.ProbeCal;

        ///<inheritdoc/>
        public bool IsValid { get; } = true;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            this.GUID = new Guid(reader.ReadBytes(16));
            this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.AutoCellConstant = reader.ReadDouble();
            this.ProbeCompliance = reader.ReadDouble();
            this.ProbeType = reader.ReadInt32();
            this.Coeff1 = reader.ReadDouble();
            this.Coeff2 = reader.ReadDouble();
            this.Coeff3 = reader.ReadDouble();
        }

        /// <summary>
        /// Writes the response to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(this.GUID.ToByteArray());
            writer.Write(this.TimeApplied.ToBinary());
            writer.Write(this.AutoCellConstant);
            writer.Write(this.ProbeCompliance);
            writer.Write(this.ProbeType);
            writer.Write(this.Coeff1);
            writer.Write(this.Coeff2);
            writer.Write(this.Coeff3);
        }

        public override string ToString()
        {
            return typeof(TmaCmdGetProbeCalResponse).Name;
        }

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var data = o as TmaCmdGetProbeCalResponse;
            CheckParameter.ForAsFailure(data);
            this.GUID = data.GUID;
            this.TimeApplied = data.TimeApplied;
            this.AutoCellConstant = data.AutoCellConstant;
            this.ProbeCompliance = data.ProbeCompliance;
            this.ProbeType = data.ProbeType;
            this.Coeff1 = data.Coeff1;
            this.Coeff2 = data.Coeff2;
            this.Coeff3 = data.Coeff3;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override object Clone()
        {
            var ret = new TmaCmdGetProbeCalResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion Methods
    }
}
