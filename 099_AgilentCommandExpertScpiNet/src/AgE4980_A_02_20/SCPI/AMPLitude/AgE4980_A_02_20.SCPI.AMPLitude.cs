/*
 * Groups the ALC command under one node. The constructor builds a single ALCClass from the shared
 * source, and the ALC property returns that same instance on every read.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.AMPLitude {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// AMPLitude Subsystem.
    /// </summary>
    public class AMPLitudeClass {
        
        private ALC.ALCClass _ALCField;
        
        internal AMPLitudeClass(ISource rh) {
            this._ALCField = new ALC.ALCClass(rh);
        }
        
        /// <summary>
        /// ALC Command.
        /// </summary>
        public virtual ALC.ALCClass ALC {
            get {
                return this._ALCField;
            }
        }
    }
}
