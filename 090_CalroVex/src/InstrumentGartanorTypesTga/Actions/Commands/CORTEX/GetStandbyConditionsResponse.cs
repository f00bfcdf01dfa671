/*
 * Decodes a 35-byte block after the base header into standby and room values: a line, temperature,
 * pressure and flow for each, plus three standby flags. Pressures are multiplied by 100000 on
 * read. SetStandbyConditionsCommand applies the inverse factor of 0.00001 when writing, so both
 * classes hold pressure in the same scaled unit. Every setter is private, and StandbyConditions
 * copies the values into a settable form.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Response class of class GetStandbyConditionsResponse
    /// </summary>
    public class GetStandbyConditionsResponse : MercuryResponse
    {
        public int GasLine { get; private set; }

        public float Temperature { get; private set; }

        public float Pressure { get; private set; }

        public float Flow { get; private set; }

        public bool HeaterOff { get; private set; }

        public bool PControlOff { get; private set; }

        public bool FlowOff { get; private set; }

        public int RoomGasLine { get; private set; }

        public float RoomTemperature { get; private set; }

        public float RoomPressure { get; private set; }

        public float RoomFlow { get; private set; }

        /// <summary>
        /// Layout: int GasLine, three floats, three one-byte bools in the order HeaterOff, FlowOff,
        /// PControlOff, then int RoomGasLine and three floats, 4+12+3+4+12 = 35 bytes. The bool
        /// order differs from the order the properties are declared in, so keep these reads in this
        /// order.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            GasLine = reader.ReadInt32();
            Temperature = reader.ReadSingle();
            // A wire value of 1.5 becomes 150000 here.
            Pressure = reader.ReadSingle() * 100000;
            Flow = reader.ReadSingle();
            HeaterOff = reader.ReadBoolean();
            FlowOff = reader.ReadBoolean();
            PControlOff = reader.ReadBoolean();
            RoomGasLine = reader.ReadInt32();
            RoomTemperature = reader.ReadSingle();
            RoomPressure = reader.ReadSingle() * 100000;
            RoomFlow = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"GetStandbyConditionsResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var response = o as GetStandbyConditionsResponse;
            CheckParameter.ForAsFailure(response);
            GasLine = response.GasLine;
            Temperature = response.Temperature;
            Pressure = response.Pressure;
            Flow = response.Flow;
            HeaterOff = response.HeaterOff;
            FlowOff = response.FlowOff;
            PControlOff = response.PControlOff;
            RoomGasLine = response.RoomGasLine;
            RoomTemperature = response.RoomTemperature;
            RoomPressure = response.RoomPressure;
            RoomFlow = response.RoomFlow;
        }

        public override object Clone()
        {
            var Clone = new GetStandbyConditionsResponse();
            Clone.CopyFrom(this);
            return Clone;
        }


    }	//	End of class GetStandbyConditionsResponse

}		//	End of namespace
