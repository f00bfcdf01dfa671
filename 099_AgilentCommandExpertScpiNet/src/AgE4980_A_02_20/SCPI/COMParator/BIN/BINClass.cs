/*
 * Groups the comparator BIN children, CLEar and COUNt; both are built once in the constructor from
 * the same source and handed back unchanged by their properties, so repeated reads share one
 * object each.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN {
    
    
    public class BINClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.CLEar.CLEarClass _CLEarField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.COUNtClass _COUNtField;
        
        internal BINClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._CLEarField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.CLEar.CLEarClass(rh);
            this._COUNtField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.COUNtClass(rh);
        }
        
        /// <summary>
        /// CLEar.Command() takes no arguments and invokes the node's first syntax, so callers need
        /// nothing beyond this reference.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.CLEar.CLEarClass CLEar {
            get {
                return this._CLEarField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.COUNtClass COUNt {
            get {
                return this._COUNtField;
            }
        }
    }
}
