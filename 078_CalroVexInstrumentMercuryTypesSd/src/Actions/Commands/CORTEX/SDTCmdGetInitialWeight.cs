// The SDT cortex get command and reply named in the file name, written from their callers
// (SDTCortexNode, the SDT results file); the get id is the substatus the results file reads.
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the sample's initial weight. The id is the substatus the SDT results file reads it from (CMD_GET_SAMPLE_INIT_WEIGHT).
    /// </summary>
    public class SDTCmdGetInitialWeightCommand : MercuryCommand
    {
        public SDTCmdGetInitialWeightCommand() : base(0x0200000Au, InstrumentCommandType.GetProperty, nameof(SDTCmdGetInitialWeightCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetInitialWeightCommand);
        }

        public override object Clone()
        {
            SDTCmdGetInitialWeightCommand command = new SDTCmdGetInitialWeightCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The instrument's reply with the sample's initial weight: one Single (milligrams) after the response header.
    /// </summary>
    public class SDTCmdGetInitialWeightResponse : MercuryResponse
    {
        public float Weight_mg { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            Weight_mg = reader.ReadSingle();
        }

        public override string ToString()
        {
            return nameof(SDTCmdGetInitialWeightResponse) + ": " + Weight_mg;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdGetInitialWeightResponse response = o as SDTCmdGetInitialWeightResponse;
            CheckParameter.ForAsFailure(response);
            Weight_mg = response.Weight_mg;
        }

        public override object Clone()
        {
            SDTCmdGetInitialWeightResponse response = new SDTCmdGetInitialWeightResponse();
            response.CopyFrom(this);
            return response;
        }
    }
}
