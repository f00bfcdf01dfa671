/*
 * Sends the close-furnace Action command, which carries no payload fields and passes null as its
 * name to the base. Clone builds a new instance and copies base state with CopyFrom.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUCloseFurnaceCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUCloseFurnaceCommand()
            : base(0x03013001u, InstrumentCommandType.Action, null)
        {
        }

        #endregion

        #region Public Methods

        public override object Clone()
        {
            var clone = new TGAPCUCloseFurnaceCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
