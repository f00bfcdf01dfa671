/*
 * Parameterless GetProperty request with code 0x101800C; it declares no fields, so Clone relies on
 * the base CopyFrom alone.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetBalanceFlowRateCommand : MercuryCommand
    {
        public TGAGDMGetBalanceFlowRateCommand()
            : base(0x101800C, InstrumentCommandType.GetProperty, "TGAGDMGetBalanceFlowRateCommand")
        { }

        #region Base overrides

        public override string ToString()
        {
            return "TGAGDMGetBalanceFlowRateCommand";
        }

        public override object Clone()
        {
            var clone = new TGAGDMGetBalanceFlowRateCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }
}
