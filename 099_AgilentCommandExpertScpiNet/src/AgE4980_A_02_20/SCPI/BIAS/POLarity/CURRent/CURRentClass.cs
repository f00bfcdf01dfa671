/*
 * Exposes the BIAS polarity current-level query as one child object, built once from the caller's
 * source and returned unchanged by LEVel.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent {
    
    
    public class CURRentClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.LEVel.LEVelClass _LEVelField;
        
        internal CURRentClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The child resolves its own node path and catches a NullReferenceException from that
            // lookup.
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.LEVel.LEVelClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
    }
}
