namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    /// <summary>
    /// This command will get the room and standby conditions for the last exe procedure
    /// </summary>
    public class GetConditions750Response : MercuryResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetConditions750Response"/> class.
        /// </summary>
        public GetConditions750Response()
        {
        }

        /// <summary>
        /// Gets the standby temperature.
        /// </summary>
        /// <value>
        /// The standby temperature.
        /// </value>
        public float StandbyTemperature { get; private set; }

        /// <summary>
        /// Gets the standby pressure.
        /// </summary>
        /// <value>
        /// The standby pressure.
        /// </value>
        public float StandbyPressure { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [heater off].
        /// </summary>
        /// <value>
        /// <c>true</c> if [heater off]; otherwise, <c>false</c>.
        /// </value>
        public bool HeaterOff { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [p control off].
        /// </summary>
        /// <value>
        /// <c>true</c> if [p control off]; otherwise, <c>false</c>.
        /// </value>
        public bool PControlOff { get; private set; }

        /// <summary>
        /// Gets the standby gas lines.
        /// </summary>
        /// <value>
        /// The standby gas lines.
        /// </value>
        public GasLine[] StandbyGasLines { get; private set; }

        /// <summary>
        /// Gets the room temperature.
        /// </summary>
        /// <value>
        /// The room temperature.
        /// </value>
        public float RoomTemperature { get; private set; }

        /// <summary>
        /// Gets the room pressure.
        /// </summary>
        /// <value>
        /// The room pressure.
        /// </value>
        public float RoomPressure { get; private set; }

        /// <summary>
        /// Gets the room gas lines.
        /// </summary>
        /// <value>
        /// The room gas lines.
        /// </value>
        public GasLine[] RoomGasLines { get; private set; }

        /// <summary>
        /// Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void ReadFromBinary(
            BinaryReader reader,
            int instrumentVersion)
        {
            // Both arrays are replaced on every read, so earlier results are never reused or mixed
            // with new ones.
            this.StandbyGasLines = new GasLine[4];
            this.RoomGasLines = new GasLine[4];

            base.ReadFromBinary(
                reader,
                instrumentVersion);

            // The first 488 bytes after the base header are skipped, and the standby block starts
            // right after them; the count must match the instrument layout or every field below is
            // shifted.
            reader.ReadBytes(488);

            for (int index = 0; index < 4; ++index)
            {
                var enabled = reader.ReadBoolean();
                var flow = reader.ReadSingle();
                // Slop is not on the wire and is always set to 0.
                this.StandbyGasLines[index] = new GasLine(enabled, flow, 0);
            }

            this.StandbyTemperature = reader.ReadSingle();
            // The wire value is scaled by 100000, the inverse of the set commands, so 1.01325
            // reads back as about 101325.
            this.StandbyPressure = reader.ReadSingle() * 100000f;
            this.HeaterOff = reader.ReadBoolean();
            this.PControlOff = reader.ReadBoolean();

            // Room data follows the standby block with no separator, in the same bool-then-float
            // layout for four lines but with no flags afterwards.
            for (int index = 0; index < 4; ++index)
            {
                bool enabled = reader.ReadBoolean();
                float flow = reader.ReadSingle();
                this.RoomGasLines[index] = new GasLine(enabled, flow, 0);
            }

            this.RoomTemperature = reader.ReadSingle();
            this.RoomPressure = reader.ReadSingle() * 100000f;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("GetConditions750Response");
        }

        /// <summary>
        /// Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            var response = o as GetConditions750Response;
            CheckParameter.ForAsFailure(response);

            this.StandbyTemperature = response.StandbyTemperature;
            this.StandbyPressure = response.StandbyPressure;
            this.HeaterOff = response.HeaterOff;
            this.PControlOff = response.PControlOff;
            // The gas line arrays are shared with the source, not copied, so changing a line in
            // one instance changes it in the other.
            this.StandbyGasLines = response.StandbyGasLines;
            this.RoomTemperature = response.RoomTemperature;
            this.RoomPressure = response.RoomPressure;
            this.RoomGasLines = response.RoomGasLines;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            var copy = new GetConditions750Response();
            copy.CopyFrom(this);
            return copy;
        }
    }

    /// <summary>
    /// Gas line configuration (on/off, flow and slop)
    /// </summary>
    public class GasLine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GasLine" /> class.
        /// </summary>
        /// <param name="e">if set to <c>true</c> [e].</param>
        /// <param name="f">The f.</param>
        /// <param name="s">The s.</param>
        public GasLine(bool e, float f, float s)
        {
            // Parameters map in order: e to Enabled, f to Flow, s to Slop.
            this.Enabled = e;
            this.Flow = f;
            this.Slop = s;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GasLine"/> class.
        /// </summary>
        public GasLine() : this(false, 0, 0)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GasLine"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the flow.
        /// </summary>
        /// <value>
        /// The flow.
        /// </value>
        public float Flow { get; set; }

        /// <summary>
        /// Gets or sets the slop.
        /// </summary>
        /// <value>
        /// The slop.
        /// </value>
        public float Slop { get; set; }
    }
}
