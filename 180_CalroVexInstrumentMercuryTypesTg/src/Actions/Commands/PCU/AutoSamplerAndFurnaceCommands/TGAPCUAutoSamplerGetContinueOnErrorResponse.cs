/*
 * Decodes a single 32-bit integer reply into the State flag. ReadFromBinary fills State and
 * ToString reports it, while CopyFrom and Clone copy base state first and then State.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    #region Using Directives

    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUAutoSamplerGetContinueOnErrorResponse : MercuryResponse
    {
        #region Public Properties

        public bool State { get; set; }

        #endregion

        #region Public Methods

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Any nonzero value reads as true, so 1 and 2 both give true and only 0 gives false.
            // ReadInt32 throws EndOfStreamException if fewer than four bytes remain.
            State = (reader.ReadInt32() != 0);
        }

        public override string ToString()
        {
            return "AutoSampler continue on error = " + State;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUAutoSamplerGetContinueOnErrorResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            State = objectPassed.State;
        }

        public override object Clone()
        {
            var clone = new TGAPCUAutoSamplerGetContinueOnErrorResponse();
            clone.CopyFrom(this);

            return clone;
        }

        #endregion
    }
}
