/*
 * Sends the open-furnace Action command, which holds no payload fields and passes null as its name
 * to the base. Clone creates a new instance and copies base state via CopyFrom.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUOpenFurnaceCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUOpenFurnaceCommand()
            : base(0x03013000u, InstrumentCommandType.Action, null)
        {
        }

        #endregion

        #region Public Methods

        public override object Clone()
        {
            var clone = new TGAPCUOpenFurnaceCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
