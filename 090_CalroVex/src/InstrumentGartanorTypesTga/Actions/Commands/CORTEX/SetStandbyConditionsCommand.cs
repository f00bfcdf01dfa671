/*
 * Action command that sends a full standby and room condition set in the same 35-byte layout
 * GetStandbyConditionsResponse reads. Pressures are held here in the scaled unit that the response
 * produces and divided by 100000 on write. A value read from the response can therefore be sent
 * back as it is.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class SetStandbyConditionsCommand : MercuryCommand
    {
        public int GasLine { get; set; }

        public float Temperature { get; set; }

        public float Pressure { get; set; }

        public float Flow { get; set; }

        public bool HeaterOff { get; set; }

        public bool PControlOff { get; set; }

        public bool FlowOff { get; set; }

        public int RoomGasLine { get; set; }

        public float RoomTemperature { get; set; }

        public float RoomPressure { get; set; }

        public float RoomFlow { get; set; }

        public SetStandbyConditionsCommand()
            : base(0x301A021, InstrumentCommandType.Action, "SetStandbyConditions")
        {

        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GasLine);
            writer.Write(Temperature);
            // Multiplying by 0.00001f turns 150000 back into 1.5; float rounding can make the sent
            // value differ in its last digits from the one originally read.
            writer.Write(Pressure * 0.00001f);
            writer.Write(Flow);
            // Each bool is written as one byte, and HeaterOff, FlowOff, PControlOff is the order
            // the reading side expects.
            writer.Write(HeaterOff);
            writer.Write(FlowOff);
            writer.Write(PControlOff);
            writer.Write(RoomGasLine);
            writer.Write(RoomTemperature);
            writer.Write(RoomPressure * 0.00001f);
            writer.Write(RoomFlow);
        }

        public override string ToString()
        {
            return "SetStandbyConditions";
        }
        public override object Clone()
        {
            // base.CopyFrom copies the shared fields; the condition values are copied here.
            var CloneCommand = new SetStandbyConditionsCommand();
            CloneCommand.CopyFrom(this);
            CloneCommand.GasLine = GasLine;
            CloneCommand.Temperature = Temperature;
            CloneCommand.Pressure = Pressure;
            CloneCommand.Flow = Flow;
            CloneCommand.HeaterOff = HeaterOff;
            CloneCommand.PControlOff = PControlOff;
            CloneCommand.FlowOff = FlowOff;
            CloneCommand.RoomGasLine = RoomGasLine;
            CloneCommand.RoomTemperature = RoomTemperature;
            CloneCommand.RoomPressure = RoomPressure;
            CloneCommand.RoomFlow = RoomFlow;
            return CloneCommand;
        }


    }
}
