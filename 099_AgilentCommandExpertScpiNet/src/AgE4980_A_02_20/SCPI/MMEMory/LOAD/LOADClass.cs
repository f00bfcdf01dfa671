/*
 * Adds the LOAD step of the MMEMory path, so a caller reaches the state node as mmem.LOAD.STATe.
 * The constructor hands the source straight to the STATe child.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD {
    /// <summary>
    /// Pass-through level leading to STATe then REGister.
    /// </summary>
    public class LOADClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.STATeClass _STATeField;
        
        internal LOADClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.STATeClass(rh);
        }
        
        /// <summary>
        /// Returns the instance built at construction; nothing reassigns the field.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
