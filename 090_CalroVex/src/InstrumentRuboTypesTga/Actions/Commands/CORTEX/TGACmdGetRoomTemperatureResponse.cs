namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CommonComponents.General;
    using Common.MercuryDeviceSupport;
    using Thermal.Mercury.InstrumentSupport;
    using MercuryDeviceSupport;

    /// <summary>
    /// Response for the room temperature calibration
    /// </summary>
    public class TGACmdGetRoomTemperatureResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region Public Properties        

        /// <summary>
        /// Gets or sets the unique identifier of the calibration
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets the UI value of the measurement of the room temperature LFA
        /// </summary>
        public float Measured { get; set; }

        /// <summary>
        /// Gets or sets the UI value of the true room temperature
        /// </summary>
        public float Correct { get; set; }

        /// <summary>
        /// Gets the calibration type.
        /// </summary>
        /// <value>
        /// The calibration type.
        /// </value>
        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.RoomTemperature; }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(
            BinaryReader reader,
            int instrumentVersion)
        {
            // The GUID comes first and decides whether any more data follows.
            GUID = new Guid(reader.ReadBytes(16));
            // An empty GUID means no calibration is stored; the method returns with Correct,
            // Measured and TimeApplied unchanged from before.
            if (GUID.Equals(Guid.Empty) == true)
            {
                return;
            }
            // Correct is read before Measured, the reverse of the property order here, and
            // WriteToBinary keeps the same order.
            this.Correct = reader.ReadSingle();
            this.Measured = reader.ReadSingle();
            var timeApplied = DateTime.FromBinary(reader.ReadInt64());
            this.TimeApplied = timeApplied;
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public void WriteToBinary(
                                    BinaryWriter writer,
                                    int instrumentVersion)
        {
            // This mirrors ReadFromBinary: nothing follows an empty GUID, and no base header is
            // written because none is read.
            writer.Write(GUID.ToByteArray());
            if (GUID.Equals(Guid.Empty) == true)
            {
                return;
            }
            writer.Write(this.Correct);
            writer.Write(this.Measured);
            writer.Write(this.TimeApplied.ToBinary());
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Room Temperature Response: GUID {0} LFA: {1}, Correct {2} ",
                                        GUID, Measured, Correct);
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            var response = o as TGACmdGetRoomTemperatureResponse;
            CheckParameter.ForAsFailure(response);
            this.GUID = response.GUID;
            this.Measured = response.Measured;
            this.Correct = response.Correct;
            this.TimeApplied = response.TimeApplied;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            var copy = new TGACmdGetRoomTemperatureResponse();
            copy.CopyFrom(this);
            return copy;
        }
        #endregion Public Methods

        /// <summary>
        /// Gets or sets the time applied.
        /// </summary>
        /// <value>
        /// The time applied.
        /// </value>
        public DateTime TimeApplied
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                return true;
            }
        }
    }
}
