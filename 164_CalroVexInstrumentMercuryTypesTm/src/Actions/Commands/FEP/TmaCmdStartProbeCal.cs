namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Start Probe Length Cal
    /// 100737049 - 0x06012019
    /// </summary>
    public class TmaCmdStartProbeCal : MercuryCommand, IMercuryCalibrationCommand
    {
        #region Class properties and indexes
        private Guid _guid;
        private uint _doAutoOffsetCalculation;

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Initializes the command using a calibration
        /// </summary>
        /// <param name="response">the calibration to initialize command with</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is TmaCmdStartProbeCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaCmdStartProbeCal!");
            }

            // The incoming calibration's GUID is deliberately not reused; a new one is generated.
            this.GUID = Guid.NewGuid();
            this.TimeApplied = response.TimeApplied;
        }

        #endregion IMercuryBinaryWriteable

        /// <summary>
        /// Gauge block length defaults to 5 when the caller does not set it.
        /// </summary>
        private double _ffGaugeBlockLength = 5;

        #endregion Header

        #region Constructor


        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCmdStartProbeCal"/> class.
        /// </summary>
        public TmaCmdStartProbeCal(IMercuryCalibration response = null) : base(
               100737049u, InstrumentCommandType.Action, nameof(TmaCmdStartProbeCal))
        {
            if (response != null)
            {
                this.InitWithCalibration(response);
            }
            else
            {
                this.GUID = Guid.NewGuid();
            }
        }

        #endregion Constructor

        #region Command properties

        ///<inheritdoc/>
        public Guid GUID { get => _guid; set { _guid = Guid.NewGuid(); } }

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Gets or sets probe type, 0-Single Contact, 1-Compression, 2-Expansion
        /// </summary>
        public int ProbeType { get; set; }

        /// <summary>
        /// Gets or sets the FF gauge block height
        /// </summary>
        public double FFGaugeBlockLength
        {
            get => _ffGaugeBlockLength;
            set => _ffGaugeBlockLength = value;
        }

        /// <summary>
        /// Gets or sets if auto calculate expansion probe offset or not
        /// </summary>
        public uint DoAutoOffsetCalculation
        {
            get => _doAutoOffsetCalculation;
            set => _doAutoOffsetCalculation = value;
        }
        #endregion Command properties

        #region MercuryCommand

        ///<inheritdoc/>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Each write regenerates the GUID and stamps the current local time, so writing the
            // same command twice produces different payloads.
            this.GUID = Guid.NewGuid();
            writer.Write(this.GUID.ToByteArray());
            this.TimeApplied = DateTime.Now;
            writer.Write(this.TimeApplied.ToBinary());
            // Payload after the header: 16-byte GUID, 8-byte time, 4-byte int, 8-byte double,
            // 4-byte uint, 40 bytes in all.
            writer.Write(this.ProbeType);
            writer.Write(this.FFGaugeBlockLength);
            writer.Write(this.DoAutoOffsetCalculation);
        }
        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdStartProbeCal";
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

            var data = o as TmaCmdStartProbeCal;

            // ProbeType, gauge length and the offset flag are carried into a clone.
            data.ForAsFailure();

            this.ProbeType = data.ProbeType;
            this.FFGaugeBlockLength = data.FFGaugeBlockLength;
            this.DoAutoOffsetCalculation = data.DoAutoOffsetCalculation;

        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdStartProbeCal();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
