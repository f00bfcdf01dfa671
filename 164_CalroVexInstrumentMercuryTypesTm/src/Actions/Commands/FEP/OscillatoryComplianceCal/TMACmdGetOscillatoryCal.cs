/*
 * Builds the payload-free GetProperty request for the oscillatory calibration, identified only by
 * its fixed code and name. Clone makes a fresh instance, passes it with this to
 * CheckParameter.ForMismatchedType, then copies the base state.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;
namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{
    public class TMACmdGetOscillatoryCal : MercuryCommand
    {
        public TMACmdGetOscillatoryCal()
            : base(0x0600201Au, InstrumentCommandType.GetProperty, "TMACmdGetOscillatoryCal")
        {
        }
        
        public override string ToString()
        {
            return "TMACmdGetOscillatoryCal";
        }
        public override object Clone()
        {
            var oTMACmdGetOscillatoryCal = new TMACmdGetOscillatoryCal();
            CheckParameter.ForMismatchedType(oTMACmdGetOscillatoryCal, this);
            oTMACmdGetOscillatoryCal.CopyFrom(this);
            return oTMACmdGetOscillatoryCal; 
        }
    }
}
