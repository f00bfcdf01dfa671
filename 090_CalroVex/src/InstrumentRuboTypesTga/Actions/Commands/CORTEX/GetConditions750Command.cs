namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using CommonComponents.General;
    using MercuryDeviceSupport;

    /// <summary>
    /// This command will get current standby and room onsetpoint conditions,
    /// to pass to RuboSetStandbyConditions750 and RuboSetRoomConditions750 commands
    /// </summary>
    public class GetConditions750Command : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetConditions750Command"/> class.
        /// </summary>
        public GetConditions750Command()  : base(0x0200001F, InstrumentCommandType.GetProperty, "GetSetting750")
        {
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "GetConditions750Command";
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // Clone makes a fresh command with the same id and type and then copies the base state
            // into it.
            var copy = new GetConditions750Command();
            // Throws if the new copy and this instance are not of the same type, before any state
            // is copied.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
