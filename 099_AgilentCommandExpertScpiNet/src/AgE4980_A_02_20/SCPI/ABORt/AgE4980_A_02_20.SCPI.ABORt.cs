/*
 * Wraps one instrument operation that takes no arguments. The constructor looks up a behavior at
 * the path ABORt in the source. Command invokes that behavior with an empty argument array, and
 * CommandTimeout reads or writes the timeout on its first syntax.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.ABORt {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// ABORt Command.
    /// </summary>
    public class ABORtClass {
        
        private IBehavior _behavior;
        
        /// <summary>
        /// If no node is found, reading Resource throws NullReferenceException, which is caught and
        /// ignored. The object is still built, but _behavior stays null, so every later call to
        /// Command or CommandTimeout throws that exception.
        /// </summary>
        internal ABORtClass(ISource rh) {
            try {
                this._behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath("ABORt")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Gets or sets IO timeout.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Command() {
            object[] inputArguments = {
            };
            this._behavior.Invoke(0, inputArguments);
        }
    }
}
