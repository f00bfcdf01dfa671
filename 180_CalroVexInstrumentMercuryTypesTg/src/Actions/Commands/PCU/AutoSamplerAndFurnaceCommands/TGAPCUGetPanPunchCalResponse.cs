/*
 * Decodes the pan punch calibration reply, two floats read in a fixed order, into SensorImpedance
 * and CalibrationWeight. CopyFrom and Clone copy base state and then both values.
 * TGAPCUSetPanPunchCalCommand can be built from an instance of this type to send the same values
 * back.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU.AutoSamplerAndFurnaceCommands
{
    public class TGAPCUGetPanPunchCalResponse : MercuryResponse
    {
        public float SensorImpedance { get; set; }
        public float CalibrationWeight { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Order matters here: the first four bytes are the impedance and the next four are the
            // weight, each a little-endian IEEE single. Swapping these two reads would swap the
            // values.
            SensorImpedance = reader.ReadSingle();
            CalibrationWeight = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"Get Punch Force Calibration: SensorImpedance = {SensorImpedance}, CalibrationWeight = {CalibrationWeight}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var objectPassed = o as TGAPCUGetPanPunchCalResponse;
            CheckParameter.ForAsFailure(objectPassed, null);

            SensorImpedance = objectPassed.SensorImpedance;
            CalibrationWeight = objectPassed.CalibrationWeight;
        }

        public override object Clone()
        {
            var clone = new TGAPCUGetPanPunchCalResponse();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
