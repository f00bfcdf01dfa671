/*
 * Pairs a get-only request for the unload-pans-at-end-of-sequence setting with the response that
 * decodes it. The command carries no payload of its own. The response reads one signed 32-bit
 * integer after the base fields. Both types clone by constructing a new instance and calling
 * CopyFrom, which copies base state first and then the flag.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCortexUnloadPanEndSequenceGetCommand : MercuryCommand
    {
        #region Methods
        public MercuryCortexUnloadPanEndSequenceGetCommand()
            : base(GenericCommands.MercuryCortexUnloadPanEndSequenceGetCommand, InstrumentCommandType.GetOnly, nameof(MercuryCortexUnloadPanEndSequenceGetCommand))
        {
        }

        public override string ToString()
        {
            return $"{nameof(MercuryCortexUnloadPanEndSequenceGetCommand)}";
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryCortexUnloadPanEndSequenceGetCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
        #endregion /* Methods */
    }

    public class MercuryCortexUnloadPanEndSequenceGetResponse : MercuryResponse
    {
        public bool UnloadPans { get; set; }

        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only 1 means the pans are unloaded. Any other integer, such as 0 or 255, reads as
            // false.
            UnloadPans = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            return $"Unload Pans End of Sequence Repsonse = {UnloadPans}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // CopyFrom needs a non-null source of this response type. Otherwise CheckParameter
            // stops it before UnloadPans is touched.
            CheckParameter.ForNull(o);
            var r = o as MercuryCortexUnloadPanEndSequenceGetResponse;
            CheckParameter.ForAsFailure(r);

            UnloadPans = r.UnloadPans;
        }
        public override object Clone()
        {
            var clonedResponse = new MercuryCortexUnloadPanEndSequenceGetResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }
    }
}
