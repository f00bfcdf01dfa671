/*
 * Builds the payload-free action command that stops a phase calibration run. Clone makes a fresh
 * instance, passes it with this to CheckParameter.ForMismatchedType, then copies the base state.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    public class TMACmdStopPhaseCal : MercuryCommand
    {
        public TMACmdStopPhaseCal()
            : base(0x0601202Du, InstrumentCommandType.Action, "TMACmdStopPhaseCal")
        {
        } 
       public override string ToString()
        {
            return "TMACmdStopPhaseCal";
        }
        public override object Clone()
        {
            var other  = new TMACmdStopPhaseCal();
            CheckParameter.ForMismatchedType(other, this);
            other.CopyFrom(this);
            return other; 
        }
    }
}
