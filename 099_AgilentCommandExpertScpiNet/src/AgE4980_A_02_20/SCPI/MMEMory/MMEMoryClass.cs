/*
 * Exposes the MMEMory branch of the SCPI tree through three child objects, each built once from
 * the caller's source. Each of these children is a path level that only forwards the source to a
 * deeper node.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory {
    /// <summary>
    /// Groups the MMEMory children; each is created once from the shared source.
    /// </summary>
    public class MMEMoryClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.DELeteClass _DELeteField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.LOADClass _LOADField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STOReClass _STOReField;
        
        /// <summary>
        /// All three resolve their nodes through the same source.
        /// </summary>
        internal MMEMoryClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Construction runs in the order DELete, LOAD, STORe. Each of these only creates its
            // own child, so an exception from a deeper node's constructor surfaces here.
            this._DELeteField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.DELeteClass(rh);
            this._LOADField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.LOADClass(rh);
            this._STOReField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STOReClass(rh);
        }
        
        /// <summary>
        /// These are plain getters over fields set once, so repeated access yields the same
        /// objects.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.DELeteClass DELete {
            get {
                return this._DELeteField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.LOADClass LOAD {
            get {
                return this._LOADField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STOReClass STORe {
            get {
                return this._STOReField;
            }
        }
    }
}
