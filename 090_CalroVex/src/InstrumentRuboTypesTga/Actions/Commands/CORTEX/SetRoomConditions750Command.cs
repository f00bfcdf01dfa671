namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using MercuryDeviceSupport;

    /// <summary>
    /// This command will overwrite current Room conditions
    /// </summary>
    public class SetRoomConditions750Command : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetRoomConditions750Command"/> class.
        /// </summary>
        public SetRoomConditions750Command() : base(0x0301A024, InstrumentCommandType.Action, "SetRoomConditions750")
        {
            // The wire format always writes exactly four gas lines, so the array is created at
            // that size and filled with default lines.
            GasLines = new GasLine[4];
            for (int index = 0; index < GasLines.Length; ++index)
            {
                GasLines[index] = new GasLine();
            }
        }

        /// <summary>
        /// Gets or sets the gas lines.
        /// </summary>
        /// <value>
        /// The gas lines.
        /// </value>
        public GasLine[] GasLines { get; set; }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        /// <value>
        /// The temperature.
        /// </value>
        public float Temperature { get; set; }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>
        /// The pressure.
        /// </value>
        public float Pressure { get; set; }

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
            // Four lines are always written, whatever the array length; a shorter array throws
            // here.
            for (int index = 0; index < 4; ++index)
            {
                writer.Write(this.GasLines[index].Enabled);
                writer.Write(this.GasLines[index].Flow);
            }

            writer.Write(this.Temperature);
            // Same scaling as the standby command: 200000 goes out as about 2.0, and the response
            // multiplies by 100000.
            writer.Write(this.Pressure * 0.00001f);
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "SetRoomConditions750";
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var target = new SetRoomConditions750Command();
            target.CopyFrom(this);
            return target;
        }
    }
}
