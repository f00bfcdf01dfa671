/*
 * Builds the request that asks the instrument for its MTMACTE calibration constant. It carries no
 * payload of its own, so it is told apart only by the fixed code, the GetProperty command type and
 * the name given to the base constructor. Clone checks the fresh copy's type before copying base
 * state.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal
{
    public class TmaCmdGetMTMACTECalConstant : MercuryCommand
    {

        public TmaCmdGetMTMACTECalConstant()
            : base(0x0600201Eu, InstrumentCommandType.GetProperty, "TmaCmdGetMTMACTECalConstant")
        {
        }

        public override string ToString()
        {
            return "TmaCmdGetMTMACTECalConstant";
        }

        public override object Clone()
        {
            var oTmaCmdGetMTMACTECalConstant = new TmaCmdGetMTMACTECalConstant();
            CheckParameter.ForMismatchedType(oTmaCmdGetMTMACTECalConstant, this);
            oTmaCmdGetMTMACTECalConstant.CopyFrom(this);
            return oTmaCmdGetMTMACTECalConstant;

        }
    }
}
