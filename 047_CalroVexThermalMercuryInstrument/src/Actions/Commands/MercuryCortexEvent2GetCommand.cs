/*
 * Pairs a get-only request for the Event2 setting with the response that decodes it. The command
 * sends nothing beyond what the base writes. The response reads a signed 32-bit integer after the
 * base fields and treats only 1 as on. Clone on each type creates a fresh object and fills it
 * through CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCortexEvent2GetCommand : MercuryCommand
    {
        #region Methods
        public MercuryCortexEvent2GetCommand()
            : base(GenericCommands.MercuryCortexEvent2GetCommand, InstrumentCommandType.GetOnly, nameof(MercuryCortexEvent2GetCommand))
        {
        }

        public override string ToString()
        {
            return $"{nameof(MercuryCortexEvent2GetCommand)}";
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryCortexEvent2GetCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
        #endregion /* Methods */
    }

    public class MercuryCortexEvent2GetResponse : MercuryResponse
    {
        public bool Event2On { get; set; }

        public override void ReadFromBinary(BinaryReader reader, Int32 instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The comparison is against 1 exactly, so a raw 0 or -1 both give false.
            Event2On = (reader.ReadInt32() == 1);
        }

        public override string ToString()
        {
            return $"Event2 Repsonse = {Event2On}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // The cast must succeed, so copying from a command or another response type is
            // rejected after the base copy has run.
            CheckParameter.ForNull(o);
            var r = o as MercuryCortexEvent2GetResponse;
            CheckParameter.ForAsFailure(r);

            Event2On = r.Event2On;
        }
        public override object Clone()
        {
            var clonedResponse = new MercuryCortexEvent2GetResponse();
            clonedResponse.CopyFrom(this);
            return clonedResponse;
        }
    }
}
