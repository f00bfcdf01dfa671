namespace CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX
{
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Modify procedure command.
    /// </summary>
    public class TGACmdModifyProcedureCommand : TGACmdSetProcedureAction
    {
        #region IUObject Interface Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="TGACmdModifyProcedureCommand"/> class.
        /// Instantiates a new instance of this class 
        /// </summary>
        public TGACmdModifyProcedureCommand()
        {
            // The id and name are set after the base constructor runs, replacing whatever values
            // TGACmdSetProcedureAction gave them.
            Id = 0x02010002;
            Name = "TGACmdModifyProcedureCommand";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TGACmdModifyProcedureCommand"/> class.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        public TGACmdModifyProcedureCommand(IMercuryInstrument instrument) : base(instrument)
        {
            // The same overrides as in the default constructor; both constructors must set the
            // same id and name.
            Id = 0x02010002;
            Name = "TGACmdModifyProcedureCommand";
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // Clone uses the parameterless constructor, so the copy depends on CopyFrom for
            // anything the instrument constructor set.
            var command = new TGACmdModifyProcedureCommand();

            command.CopyFrom(this);

            return command;
        }

        #endregion
    }
}
