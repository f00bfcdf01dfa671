using System.Diagnostics.CodeAnalysis;

using CalroVex.CommonComponents.General;

using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPCoolerTypeCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdGetFEPCoolerTypeCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPCoolerTypeCommand" /> class.
        /// </summary>
        public DSCCmdGetFEPCoolerTypeCommand()
          : base(0x01006000 + 0x0002, InstrumentCommandType.GetProperty, nameof(DSCCmdGetFEPCoolerTypeCommand)) { }


        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPCoolerTypeCommand);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPCoolerTypeCommand clone = new DSCCmdGetFEPCoolerTypeCommand();
            // The type check precedes the copy so a subclass instance cannot be cloned into this
            // base type.
            CheckParameter.ForMismatchedType(clone, this, null);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
