using System.Diagnostics.CodeAnalysis;


using CalroVex.CommonComponents.General;

using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPressureCalCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdGetFEPressureCalCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPressureCalCommand" /> class.
        /// </summary>
        public DSCCmdGetFEPressureCalCommand()
          : base(0x01006000, InstrumentCommandType.GetProperty, nameof(DSCCmdGetFEPressureCalCommand)) { }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPressureCalCommand);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPressureCalCommand clone = new DSCCmdGetFEPressureCalCommand();
            // The type check compares the new instance with this one, so a subclass calling this
            // Clone fails instead of returning a base-type copy.
            CheckParameter.ForMismatchedType(clone, this, null);
            // This command has no fields of its own, so only base state is copied.
            clone.CopyFrom(this);
            return clone;
        }
    }
}
