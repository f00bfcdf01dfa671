using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdSetFEPGoToStandbyCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdSetFEPGoToStandbyCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetFEPGoToStandbyCommand" /> class.
        /// </summary>
        public DSCCmdSetFEPGoToStandbyCommand()
          : base(0x01016000, InstrumentCommandType.Action, nameof(DSCCmdSetFEPGoToStandbyCommand)) { }

      

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdSetFEPGoToStandbyCommand);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdSetFEPGoToStandbyCommand clone = new DSCCmdSetFEPGoToStandbyCommand();
            // The command carries no payload of its own, so cloning copies base state only after
            // confirming the exact type.
            CheckParameter.ForMismatchedType(clone, this, null);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
