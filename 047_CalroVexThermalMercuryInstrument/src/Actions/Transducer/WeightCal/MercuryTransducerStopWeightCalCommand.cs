/*
 * Set-only transducer command that stops a weight calibration. It carries no payload beyond the
 * base, so Clone needs only a new instance, a type check against this one, and CopyFrom for base
 * state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal
{
    #region Commands Added in 1.8.0.560

    public class MercuryTransducerStopWeightCalCommand : MercuryCommand
    {
        #region Methods

        public MercuryTransducerStopWeightCalCommand() : base(TransducerWeightCal.UnitMap.TransducerStopWeightCal, InstrumentCommandType.SetOnly, null)
        {
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryTransducerStopWeightCalCommand();
            CheckParameter.ForMismatchedType(clonedCommand, this);
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
        #endregion /* Methods */
    }

    #endregion /* Commands Added in 1.8.0.560 */
}
