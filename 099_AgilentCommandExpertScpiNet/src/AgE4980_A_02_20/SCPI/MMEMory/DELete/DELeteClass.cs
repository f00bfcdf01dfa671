/*
 * Adds the DELete step of the MMEMory path, so a caller reaches the register node as
 * mmem.DELete.REGister. The constructor passes the source straight down.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete {
    /// <summary>
    /// Pass-through level to the REGister node; holds no behavior of its own.
    /// </summary>
    public class DELeteClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.REGister.REGisterClass _REGisterField;
        
        internal DELeteClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._REGisterField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.REGister.REGisterClass(rh);
        }
        
        /// <summary>
        /// Returns the child created in the constructor; nothing reassigns the field.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.REGister.REGisterClass REGister {
            get {
                return this._REGisterField;
            }
        }
    }
}
