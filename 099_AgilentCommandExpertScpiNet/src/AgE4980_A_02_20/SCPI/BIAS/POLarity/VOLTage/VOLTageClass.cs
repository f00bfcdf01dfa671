/*
 * Exposes the BIAS polarity voltage-level query as one child object, created once from the
 * caller's source and returned unchanged by LEVel.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage {
    
    
    public class VOLTageClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.LEVel.LEVelClass _LEVelField;
        
        internal VOLTageClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The child looks up BIAS:POLarity:VOLTage:LEVel itself; this class passes rh through
            // untouched.
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.LEVel.LEVelClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
    }
}
