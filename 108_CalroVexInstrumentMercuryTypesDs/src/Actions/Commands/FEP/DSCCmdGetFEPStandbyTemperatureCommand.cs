using System.Diagnostics.CodeAnalysis;

using CalroVex.CommonComponents.General;

using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdGetFEPStandbyTemperatureCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    public class DSCCmdGetFEPStandbyTemperatureCommand : MercuryCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdGetFEPStandbyTemperatureCommand" /> class.
        /// </summary>
        public DSCCmdGetFEPStandbyTemperatureCommand()
          : base(0x01006001, InstrumentCommandType.GetProperty, nameof(DSCCmdGetFEPStandbyTemperatureCommand)) { }


        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdGetFEPStandbyTemperatureCommand);
        }


        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdGetFEPStandbyTemperatureCommand clone = new DSCCmdGetFEPStandbyTemperatureCommand();
            // Cloning a subclass through this method fails the type check rather than silently
            // producing the base type.
            CheckParameter.ForMismatchedType(clone, this, null);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
