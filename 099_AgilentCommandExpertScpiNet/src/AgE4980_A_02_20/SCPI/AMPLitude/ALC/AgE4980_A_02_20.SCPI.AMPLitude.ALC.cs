/*
 * Exposes one instrument setting with a write side and a read side, both driven by the behavior
 * resolved once at path AMPLitude:ALC. The three Command overloads each put one value in an
 * argument array and invoke syntax 0. Query invokes syntax 1 and unboxes its first result as a
 * bool. The two timeout properties act on those same two syntax indexes.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.AMPLitude.ALC {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// ALC Command.
    /// </summary>
    public class ALCClass {
        
        private IBehavior _behavior;
        
        /// <summary>
        /// A missing node makes Resource throw NullReferenceException, which is caught.
        /// Construction still succeeds, but _behavior stays null, so any later member call throws.
        /// </summary>
        internal ALCClass(ISource rh) {
            try {
                this._behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath("AMPLitude:ALC")).Resource));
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
        /// Gets or sets IO timeout.
        /// </summary>
        public virtual int QueryTimeout {
            // Index 1 is the index Query passes to Invoke, while CommandTimeout uses index 0 like
            // the Command overloads.
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Command(bool boolean) {
            // The bool, int and string overloads all box their value into the same one-element
            // array. Which forms are accepted is left to the behavior.
            object[] inputArguments = new object[] {
                        boolean};
            this._behavior.Invoke(0, inputArguments);
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Command(int boolean) {
            object[] inputArguments = new object[] {
                        boolean};
            this._behavior.Invoke(0, inputArguments);
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Command(string boolean) {
            object[] inputArguments = new object[] {
                        boolean};
            this._behavior.Invoke(0, inputArguments);
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Query(out bool boolean) {
            object[] inputArguments = new object[] {
            };
            object[] outputArguments = this._behavior.Invoke(1, inputArguments);
            // Unboxing needs the first output element to be exactly a bool. A null or any other
            // type throws, and an empty result array throws IndexOutOfRangeException.
            boolean = ((bool)(outputArguments[0]));
        }
    }
}
