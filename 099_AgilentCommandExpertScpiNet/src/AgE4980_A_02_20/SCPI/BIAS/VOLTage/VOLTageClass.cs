/*
 * Exposes the BIAS voltage-level command and query through one LEVel child, created once from the
 * caller's source; the LEVel property returns that same instance on each read.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.VOLTage {
    
    
    public class VOLTageClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.VOLTage.LEVel.LEVelClass _LEVelField;
        
        internal VOLTageClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._LEVelField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.VOLTage.LEVel.LEVelClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.VOLTage.LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
    }
}
