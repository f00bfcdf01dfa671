/*
 * Defines a get-property request for the balance flow rate with no payload fields of its own. The
 * constructor hands the base a fixed command code, the GetProperty type and a name string, and
 * Clone passes the new instance through CheckParameter.ForMismatchedType before CopyFrom copies
 * base state.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAGDMGetBalanceFlowRateCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAGDMGetBalanceFlowRateCommand()
            : base(
                0x0101800Cu,
                InstrumentCommandType.GetProperty,
                "TGAGDMGetBalanceFlowRateCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAGDMGetBalanceFlowRateCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAGDMGetBalanceFlowRateCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
