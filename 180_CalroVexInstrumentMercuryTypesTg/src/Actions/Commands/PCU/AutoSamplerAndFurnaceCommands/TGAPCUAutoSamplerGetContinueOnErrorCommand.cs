/*
 * Builds a get-property request for the autosampler continue-on-error setting and holds no fields
 * of its own. The constructor fixes the command code, the GetProperty type and the name, and Clone
 * hands the fresh instance and this one to CheckParameter.ForMismatchedType before CopyFrom copies
 * base state.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    #region Using Directives

    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUAutoSamplerGetContinueOnErrorCommand : MercuryCommand
    {
        #region Constructors and Destructors

        public TGAPCUAutoSamplerGetContinueOnErrorCommand()
            : base(
                0x02000015u,
                InstrumentCommandType.GetProperty,
                "TGAPCUAutoSamplerGetContinueOnErrorCommand")
        {
        }

        #endregion

        public override string ToString()
        {
            return "TGAPCUAutoSamplerGetContinueOnErrorCommand";
        }

        public override object Clone()
        {
            var clonedObject = new TGAPCUAutoSamplerGetContinueOnErrorCommand();
            CheckParameter.ForMismatchedType(clonedObject, this, null);
            clonedObject.CopyFrom(this);

            return clonedObject;
        }
    }
}
