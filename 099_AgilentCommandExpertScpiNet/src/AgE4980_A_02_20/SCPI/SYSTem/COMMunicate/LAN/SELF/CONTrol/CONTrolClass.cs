/*
 * Wraps the query-only node SYSTem:COMMunicate:LAN:SELF:CONTrol, which reads the socket port
 * number. With no set form, the node's single syntax sits at index 0. So both QueryTimeout and
 * Query use index 0, not 1 as in the wrappers that can also set a value.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CONTrol {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Queries the socket port number.
    /// </summary>
    public class CONTrolClass {
        private IBehavior _behavior;
        
        internal CONTrolClass(ISource rh) {
            // A NullReferenceException during lookup is swallowed, leaving _behavior null, so
            // QueryTimeout and Query throw later.
            try {
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:CONTrol")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Queries the socket port number.
        /// </summary>
        /// <param name="portNumber">Range=5000 (fixed)</param>
        public virtual void Query(out int portNumber) {
            object[] pNoArguments = new object[0];
            object[] pResult = _behavior.Invoke(0, pNoArguments);
            // The first result must be a boxed int; any other type makes the cast throw
            // InvalidCastException.
            portNumber = ((int)(pResult[0]));
        }
    }
}
