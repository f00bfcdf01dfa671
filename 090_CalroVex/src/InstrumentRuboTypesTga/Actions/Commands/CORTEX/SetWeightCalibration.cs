namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    /// <summary>
    /// This command passes weight calibration parameters to the TGA EXE
    /// </summary>
    public class SetWeightCalibration : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetWeightCalibration"/> class.
        /// </summary>
        public SetWeightCalibration() : base(0x0301A003, InstrumentCommandType.Action, "SetWeightCalibration")
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier of the calibration
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// Gets or sets the weight application value (in milligrams)
        /// that is used to calibrate the TGA weight input
        /// </summary>
        public double CalWeight { get; set; }

        /// <summary>
        /// Gets or sets the validation criteria.
        /// </summary>
        public float ValidationCriteria { get; set; }

        /// <summary>
        /// Gets or sets the time the calibration has been applied.
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(
                                        BinaryWriter writer,
                                        int instrumentVersion)
        {
            base.WriteToBinary(
                            writer,
                            instrumentVersion);

            // Layout: 16 GUID bytes, an 8-byte double weight, a 4-byte float criteria and an
            // 8-byte time from DateTime.ToBinary, which keeps the Kind.
            writer.Write(GUID.ToByteArray());
            writer.Write(CalWeight);
            writer.Write(ValidationCriteria);
            writer.Write(TimeApplied.ToBinary());
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "SetWeightCalibration";
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // Base state is copied first, then o is checked for null and cast; a wrong type fails
            // in ForAsFailure.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            var response = o as SetWeightCalibration;
            CheckParameter.ForAsFailure(response);

            this.GUID = response.GUID;
            this.CalWeight = response.CalWeight;
            this.ValidationCriteria = response.ValidationCriteria;
            this.TimeApplied = response.TimeApplied;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var target = new SetWeightCalibration();
            target.CopyFrom(this);
            return target;
        }
    }
}
