/*
 * Represents the instrument's reply to the start-phase-calibration command. It has no fields of
 * its own, reports PhaseCal as its calibration type and reads only the base part of the reply.
 */
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    public class TMACmdStartPhaseCalResponse : MercuryResponse
    {
        public TMACmdStartPhaseCalResponse()
        {
        } 
        public CalibrationTypes CalibrationType {get{return CalibrationTypes.PhaseCal;}}
        
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        } 
        public override string ToString()
        {
            return "TMACmdStartPhaseCalResponse " ;
        }
        public override void CopyFrom( object o)
        {
            base.CopyFrom( o);
            CheckParameter.ForNull(o);

            // Only the type is checked here. With no own fields, the copy is just the base state
            // handled above.
            var other=o as TMACmdStartPhaseCalResponse;
            CheckParameter.ForAsFailure(other);

         
        }
        public override object Clone()
        {
            var myNew = new TMACmdStartPhaseCalResponse();
            myNew.CopyFrom(this);
            return myNew;
        }
    }
}
