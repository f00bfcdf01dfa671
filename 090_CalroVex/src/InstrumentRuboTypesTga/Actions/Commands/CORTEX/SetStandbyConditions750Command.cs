namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System;
    using System.IO;
    using MercuryDeviceSupport;

    /// <summary>
    /// This command will overwrite current Standby conditions
    /// </summary>
    public class SetStandbyConditions750Command : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetStandbyConditions750Command"/> class.
        /// </summary>
        public SetStandbyConditions750Command()  : base(0x0301A023, InstrumentCommandType.Action, "SetStandbyConditions750")
        {
            // The wire format always writes exactly four gas lines, so the array is created at
            // that size with no null entries for WriteToBinary to trip over.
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
        /// Gets or sets a value indicating whether [heater off].
        /// </summary>
        /// <value>
        /// <c>true</c> if [heater off]; otherwise, <c>false</c>.
        /// </value>
        public bool HeaterOff { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [p control off].
        /// </summary>
        /// <value>
        /// <c>true</c> if [p control off]; otherwise, <c>false</c>.
        /// </value>
        public bool PControlOff { get; set; }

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
            // The count is fixed at 4 rather than taken from GasLines.Length; a shorter array
            // throws here and extra entries are never sent.
            for (int index = 0; index < 4; ++index)
            {
                // Each line goes out as a one-byte bool followed by a four-byte float flow, in
                // that order; Slop is never sent.
                writer.Write(this.GasLines[index].Enabled);
                writer.Write(this.GasLines[index].Flow);
            }

            writer.Write(this.Temperature);
            // Pressure is scaled by 0.00001 before sending, for example 101325 goes out as about
            // 1.01325. GetConditions750Response multiplies by 100000 on the way back.
            writer.Write(this.Pressure * 0.00001f);
            // The two flags go after temperature and pressure, one byte each, so the order must
            // match what the instrument reads.
            writer.Write(this.HeaterOff);
            writer.Write(this.PControlOff);
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "SetStandbyConditions750";
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var target = new SetStandbyConditions750Command();
            target.CopyFrom(this);
            return target;
        }
    }
}
