/*
 * Sends the autosampler continue-on-error flag as an Action command. WriteToBinary encodes State
 * as a 32-bit integer, and CopyFrom and Clone carry State over after base state.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUAutoSamplerSetContinueOnErrorCommand : MercuryCommand
    {
        #region Public Properties

        public bool State { get; set; }

        #endregion

        #region Constructors and Destructors

        public TGAPCUAutoSamplerSetContinueOnErrorCommand()
            : base(0x02010010u, InstrumentCommandType.Action, "TGAPCUAutoSamplerSetContinueOnErrorCommand")
        {
        }

        #endregion

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The conditional yields an int, so Write(int) emits four bytes, 1 for true and 0 for
            // false. That is the four-byte width that TGAPCUAutoSamplerGetContinueOnErrorResponse
            // reads.
            writer.Write(State ? 1 : 0);
        }

        public override string ToString()
        {
            return "AutoSampler continue on error = " + State;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // The as-cast gives null when o is another type, and the State copy below reads
            // objectPassed, so the ForAsFailure call must stay between the cast and that copy.
            var objectPassed = o as TGAPCUAutoSamplerSetContinueOnErrorCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            State = objectPassed.State;
        }

        public override object Clone()
        {
            var clone = new TGAPCUAutoSamplerSetContinueOnErrorCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
