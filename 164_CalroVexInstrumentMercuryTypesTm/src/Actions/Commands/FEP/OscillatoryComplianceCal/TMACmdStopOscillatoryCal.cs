/*
 * Builds the payload-free action command that stops an oscillatory calibration run. Clone makes a
 * fresh instance, passes it with this to CheckParameter.ForMismatchedType, then copies the base
 * state.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{
    public class TMACmdStopOscillatoryCal : MercuryCommand
    {
        public TMACmdStopOscillatoryCal()
            : base(0x0601202Au, InstrumentCommandType.Action, "TMACmdStopOscillatoryCal")
        {
        } 
        public override string ToString()
        {
            return "TMACmdStopOscillatoryCal";
        }

        public override object Clone()
        {
            var other  = new TMACmdStopOscillatoryCal();
            CheckParameter.ForMismatchedType(other, this);
            other.CopyFrom(this);
            return other; 
        }
    }
}
