/*
 * Roots the OUTPut branch of the SCPI wrapper. The caller's source is passed into the DC and
 * HPOWer children, and from DC on down to the isolation level and state nodes.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut {
    /// <summary>
    /// Groups the OUTPut children, DC and HPOWer, created once from the shared source.
    /// </summary>
    public class OUTPutClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.DCClass _DCField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.HPOWer.HPOWerClass _HPOWerField;
        
        internal OUTPutClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // DC is built first, and it in turn builds its ISOLation child along with that child's
            // LEVel and STATe, so this one call creates the whole DC subtree.
            this._DCField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.DCClass(rh);
            this._HPOWerField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.HPOWer.HPOWerClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.DC.DCClass DC {
            get {
                return this._DCField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OUTPut.HPOWer.HPOWerClass HPOWer {
            get {
                return this._HPOWerField;
            }
        }
    }
}
