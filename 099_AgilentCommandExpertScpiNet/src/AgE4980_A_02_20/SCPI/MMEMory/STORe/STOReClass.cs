/*
 * Adds the STORe step of the MMEMory path, mirroring LOAD. The source goes straight to a STATe
 * child, reached as mmem.STORe.STATe.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe {
    /// <summary>
    /// Pass-through level leading to STATe then REGister.
    /// </summary>
    public class STOReClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STATe.STATeClass _STATeField;
        
        internal STOReClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// Returns the STATe instance made in the constructor. This STATe is a different type from
        /// the one under LOAD.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
