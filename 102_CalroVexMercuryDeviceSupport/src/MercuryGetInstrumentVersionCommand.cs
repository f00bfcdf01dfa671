/*
 * A GetProperty command with id 0 that asks the instrument for its version; its name and text both
 * come from the MercuryCommonAction constant.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public class MercuryGetInstrumentVersionCommand : MercuryCommand
    {
        /// <summary>
        /// The id 0 equals MercuryCommsCommonCommandId.MercuryGetInstrumentVersionCommand.
        /// </summary>
        public MercuryGetInstrumentVersionCommand() : base(0, InstrumentCommandType.GetProperty,
                MercuryCommonAction.MercuryGetInstrumentVersionCommand)
        { }

        public override object Clone()
        {
            MercuryGetInstrumentVersionCommand newObj = new MercuryGetInstrumentVersionCommand();

            newObj.CopyFrom(this);

            return newObj;
        }

        public override string ToString()
        {
            return MercuryCommonAction.MercuryGetInstrumentVersionCommand;
        }
    }
}
