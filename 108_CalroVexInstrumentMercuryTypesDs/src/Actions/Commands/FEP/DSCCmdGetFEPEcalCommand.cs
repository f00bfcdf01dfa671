using System.Diagnostics.CodeAnalysis;


using CalroVex.CommonComponents.General;

using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPEcalCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdGetFEPEcalCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPEcalCommand" /> class.
        /// </summary>
        public DSCCmdGetFEPEcalCommand()
          : base(0x01006003, InstrumentCommandType.GetProperty, nameof(DSCCmdGetFEPEcalCommand)) { }


        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPEcalCommand);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPEcalCommand clone = new DSCCmdGetFEPEcalCommand();
            // The type check rejects a subclass before the copy; there are no fields of its own to
            // carry over.
            CheckParameter.ForMismatchedType(clone, this, null);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
