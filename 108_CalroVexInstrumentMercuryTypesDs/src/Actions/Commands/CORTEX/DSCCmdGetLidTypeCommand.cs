namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    using System;
    using CalroVex;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// DSCCmdGetLidTypeCommand
    /// Gets the current lid type from the DSC interface.
    /// </summary>
    public class DSCCmdGetLidTypeCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the DSCCmdGetLidTypeCommand class.
        /// </summary>
        public DSCCmdGetLidTypeCommand()
            : base(16777227u,
                InstrumentCommandType.GetProperty,
                "DSCCmdGetLidTypeCommand")
        {
        }

        /// <summary>
        /// Returns string representation of the <see cref="Type">DSCCmdGetLidTypeCommand</see> parameter.
        /// </summary>
        /// <returns>String indicating <see cref="Type">DSCCmdGetLidTypeCommand</see></returns>
        public override string ToString()
        {
            return "DSCCmdGetLidTypeCommand";
        }

        #region Private Methods

        /// <summary>
        /// Interface IDuplicatable
        /// </summary>
        /// <returns>object</returns>
        public override object Clone()
        {
            DSCCmdGetLidTypeCommand command = new DSCCmdGetLidTypeCommand();
            // This type check rejects a subclass being cloned through this method.
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }

        #endregion Private Methods
    }
}
