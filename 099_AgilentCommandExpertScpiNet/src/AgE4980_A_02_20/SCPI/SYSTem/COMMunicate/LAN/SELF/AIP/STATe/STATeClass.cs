/*
 * Wraps the SCPI node SYSTem:COMMunicate:LAN:SELF:AIP:STATe so callers can set and read the Auto
 * IP state. The constructor looks up the node's behavior once. Each Command overload packs its one
 * argument into a one-element array and invokes syntax 0. Query invokes syntax 1 with no arguments
 * and unboxes the first result as a bool. The two timeout properties read and write the Timeout of
 * those same two syntaxes, so index 0 goes with the set form and index 1 with the query form.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.AIP.STATe {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Disables/enables the Auto IP.
    /// </summary>
    public class STATeClass {
        private IBehavior _behavior;
        
        internal STATeClass(ISource rh) {
            // If the lookup throws NullReferenceException, for example when GetNode returns null,
            // the exception is swallowed and _behavior stays null. Any later member call then
            // throws NullReferenceException instead of the constructor.
            try {
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:AIP:STATe")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        public virtual void Command(bool state) {
            object[] pTmp;
            object[] pArguments = new object[1];
            // The three overloads differ only in the boxed type passed to Invoke; how a bool, int
            // or string is turned into the instrument's parameter is left to the behavior.
            pArguments[0] = state;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        public virtual void Command(int state) {
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = state;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        public virtual void Command(string state) {
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = state;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        /// <param name="state">&lt;boolean&gt; &lt;istate&gt; = {ON|OFF|1|0} (Default=ON)</param>
        public virtual void Query(out bool state) {
            object[] pNoArguments = new object[0];
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The cast throws InvalidCastException if the first result is not a boxed bool, and an
            // empty result array throws IndexOutOfRangeException.
            state = ((bool)(pResult[0]));
        }
    }
}
