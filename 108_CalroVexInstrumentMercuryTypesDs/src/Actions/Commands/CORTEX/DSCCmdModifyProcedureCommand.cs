namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdModifyProcedureCommand
    /// Sets the current Procedure on the DSC interface.
    /// If no Modulated settings are configured in the procedure, the
    /// interface will interpret the command as a modify Procedure command.
    /// If modulated settings are configured, the interface will interpret
    /// the command as a modify MDSC Procedure command.
    /// </summary>
    public class DSCCmdModifyProcedureCommand : DSCCmdSetProcedureAction
    {
        bool _isMultiSample;
        #region Construction

        /// <summary>
        /// Initializes a new instance of the DSCCmdModifyProcedureCommand class.
        /// </summary>
        public DSCCmdModifyProcedureCommand(bool isMultiSample)
            : base(isMultiSample)
        {
            _isMultiSample = isMultiSample;
            // The id depends on the sample mode, so Clone must pass the same flag back to the
            // constructor to keep it.
            Id = isMultiSample ? (uint)DSCCommsSubCommandId.DSCCmdModifyMultiSampleProcedureCommand : (uint)DSCCommsSubCommandId.DSCCmdModifyProcedureCommand;
            Name = "DSCCmdModifyProcedureCommand";
        }

        /// <summary>
        /// Initializes a new instance of the DSCCmdModifyProcedureCommand class.
        /// </summary>
        /// <param name="instrument">The current instrument.</param>
        /// <param name="isMultiSample">Whether the procedure is for multiple samples.</param>
        public DSCCmdModifyProcedureCommand(IMercuryInstrument instrument, bool isMultiSample)
            : base(instrument, isMultiSample)
        {
            _isMultiSample = isMultiSample;
            // Here the id is set after the base constructor runs, so it replaces whatever id the
            // base assigned.
            Id = isMultiSample ? (uint)DSCCommsSubCommandId.DSCCmdModifyMultiSampleProcedureCommand : (uint)DSCCommsSubCommandId.DSCCmdModifyProcedureCommand;
            Name = "DSCCmdModifyProcedureCommand";
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Interface IDuplicatable
        /// </summary>
        /// <returns>object</returns>
        public override object Clone()
        {
            // The stored flag recreates the same single-sample or multi-sample id before CopyFrom
            // copies the rest.
            DSCCmdModifyProcedureCommand command = new DSCCmdModifyProcedureCommand(_isMultiSample);
            command.CopyFrom(this);
            return command;
        }

        #endregion Public Methods
    }
}
