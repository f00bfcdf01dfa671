/*
 * Sends pan punch calibration values, an impedance and a weight, as an Action command. It can be
 * built empty or from a TGAPCUGetPanPunchCalResponse, so values that were read can be sent back.
 * WriteToBinary writes the two floats, and CopyFrom and Clone copy base state and then both
 * values.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUSetPanPunchCalCommand : MercuryCommand
    {
        public float SensorImpedance { get; set; }
        public float CalibrationWeight { get; set; }

        public TGAPCUSetPanPunchCalCommand()
            : base(0x03013016u, InstrumentCommandType.Action, "TGAPCUSetPanPunchCalCommand")
        {
        }

        public TGAPCUSetPanPunchCalCommand(MercuryResponse response)
            : base(0x03013016u, InstrumentCommandType.Action, "TGAPCUSetPanPunchCalCommand")
        {
            // If response is null or is not a TGAPCUGetPanPunchCalResponse, r is null and the next
            // line throws NullReferenceException.
            var r = response as TGAPCUGetPanPunchCalResponse;
            SensorImpedance   = r.SensorImpedance;
            CalibrationWeight = r.CalibrationWeight;
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The floats are written in the order the response reads them, impedance first and
            // then weight, for eight bytes in all.
            writer.Write(SensorImpedance);
            writer.Write(CalibrationWeight);
        }

        public override string ToString()
        {
            return $"Set Punch Force Calibration: SensorImpedance = {SensorImpedance}, CalibrationWeight = {CalibrationWeight}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUSetPanPunchCalCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            SensorImpedance = objectPassed.SensorImpedance;
            CalibrationWeight = objectPassed.CalibrationWeight;
        }

        public override object Clone()
        {
            var clone = new TGAPCUSetPanPunchCalCommand();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
