/*
 * Gives access to the register-based state load through the REGister property, which hands back
 * one child created in the constructor from the caller's source.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe {
    /// <summary>
    /// Pass-through level; exists only to mirror the SCPI path.
    /// </summary>
    public class STATeClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.REGister.REGisterClass _REGisterField;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built eagerly; a failed node lookup leaves the child with a null behavior that
            // throws only when used, not here.
            this._REGisterField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.REGister.REGisterClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.REGister.REGisterClass REGister {
            get {
                return this._REGisterField;
            }
        }
    }
}
