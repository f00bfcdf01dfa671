/*
 * Set-only transducer command that starts a weight calibration in the chosen
 * WeightCalibrationModes mode. Its code comes from TransducerWeightCal.UnitMap with a null name,
 * and WriteToBinary appends the mode after the base fields. CopyFrom and Clone carry CalMode to
 * copies.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal
{
    #region Commands Added in 1.8.0.560

    public class MercuryTransducerStartWeightCalCommand : MercuryCommand
    {
        #region Methods

        public MercuryTransducerStartWeightCalCommand() : base(TransducerWeightCal.UnitMap.TransducerStartWeightCal, InstrumentCommandType.SetOnly, null)
        {
        }

        public WeightCalibrationModes CalMode { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The mode is cast to UInt32 and sent as four bytes holding the enum's number, with no
            // range check.
            writer.Write((System.UInt32)CalMode);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryTransducerStartWeightCalCommand;
            CheckParameter.ForAsFailure(r);

            CalMode = r.CalMode;
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryTransducerStartWeightCalCommand();
            clonedCommand.CopyFrom(this);
            return clonedCommand;
        }
        #endregion /* Methods */
    }

    #endregion /* Commands Added in 1.8.0.560 */
}
