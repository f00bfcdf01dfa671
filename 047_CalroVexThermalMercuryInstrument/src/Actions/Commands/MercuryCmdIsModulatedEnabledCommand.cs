/*
 * Get-only instrument command with no payload of its own. Constructing it is enough to request the
 * modulation state, which comes back as a separate response object.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCmdIsModulatedEnabledCommand : MercuryCommand
    {
        #region Ctors

        /// <summary>
        /// GetOnly marks a request with no body. The command code and the nameof string identify it
        /// to the base class.
        /// </summary>
        public MercuryCmdIsModulatedEnabledCommand() : base(GenericCommands.MercuryCmdIsModulatedEnabledCommand, InstrumentCommandType.GetOnly, nameof(MercuryCmdIsModulatedEnabledCommand))
        {
        }
        #endregion Ctors

        #region Methods

        public override object Clone()
        {
            var clonedCommand = new MercuryCmdIsModulatedEnabledCommand();
            CheckParameter.ForMismatchedType(clonedCommand, this);
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }

        public override string ToString()
        {
            return $"{nameof(MercuryCmdIsModulatedEnabledCommand)}";
        }

        #endregion /* Methods */
    }
}
