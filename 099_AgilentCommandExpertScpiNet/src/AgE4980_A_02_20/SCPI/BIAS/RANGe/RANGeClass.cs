/*
 * Wraps the BIAS range node, which has only the AUTO child; that child is built once in the
 * constructor from the caller's source, and the AUTO property returns that instance on every read.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.RANGe {
    
    
    public class RANGeClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.RANGe.AUTO.AUTOClass _AUTOField;
        
        internal RANGeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._AUTOField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.RANGe.AUTO.AUTOClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.RANGe.AUTO.AUTOClass AUTO {
            get {
                return this._AUTOField;
            }
        }
    }
}
