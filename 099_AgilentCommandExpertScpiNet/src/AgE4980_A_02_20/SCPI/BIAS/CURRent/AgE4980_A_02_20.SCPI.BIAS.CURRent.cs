/*
 * Adds one nesting level. The constructor creates a single LEVelClass from the shared source, and
 * the LEVel property returns that same instance every time.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.CURRent {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// CURRent Command.
    /// </summary>
    public class CURRentClass {
        
        private LEVel.LEVelClass _LEVelField;
        
        internal CURRentClass(ISource rh) {
            this._LEVelField = new LEVel.LEVelClass(rh);
        }
        
        /// <summary>
        /// LEVel Command.
        /// </summary>
        public virtual LEVel.LEVelClass LEVel {
            get {
                return this._LEVelField;
            }
        }
    }
}
