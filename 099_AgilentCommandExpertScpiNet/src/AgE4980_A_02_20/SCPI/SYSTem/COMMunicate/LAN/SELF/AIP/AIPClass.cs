/*
 * Puts the Auto IP state node under the LAN SELF node. It builds one STATe wrapper from the given
 * source and exposes it through a read-only property.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.AIP {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.AIP.STATe;
    
    
    /// <summary>
    /// Disables/enables the Auto IP.
    /// </summary>
    public class AIPClass {
        private STATeClass _STATeField;
        
        /// <summary>
        /// The wrapper is created once, in the constructor, so every read of STATe returns the same
        /// object.
        /// </summary>
        internal AIPClass(ISource rh) {
            this._STATeField = new STATeClass(rh);
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        public virtual STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
