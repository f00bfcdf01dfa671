/*
 * Carries one float flow rate to the instrument as an Action command. WriteToBinary writes
 * FlowRate as the whole payload, and CopyFrom and Clone copy base state first and then FlowRate.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAGDMSetBalanceFlowRateCommand : MercuryCommand
    {
        #region Public Properties

        public float FlowRate { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAGDMSetBalanceFlowRateCommand()
            : base(
                0x01018008u,
                InstrumentCommandType.Action,
                "TGAGDMSetBalanceFlowRateCommand")
        {
        }

        #endregion

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // BinaryWriter writes the float as four IEEE single-precision bytes in little-endian
            // order, and nothing else is written here.
            writer.Write(FlowRate);
        }

        public override string ToString()
        {
            // The float is formatted with the current culture, so 1.5 may appear as 1.5 or as 1,5.
            return "Balance Flow Rate = " + FlowRate;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAGDMSetBalanceFlowRateCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            FlowRate = objectPassed.FlowRate;
        }

        public override object Clone()
        {
            var clone = new TGAGDMSetBalanceFlowRateCommand();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
