/*
 * Wraps a two-argument instrument setting resolved at path APERture. The Command overloads send a
 * string and a number through syntax 0, and Query reads both back through syntax 1. CommandTimeout
 * and QueryTimeout address those same two syntax indexes.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.APERture {
    using Agilent.CommandExpert.InstrumentAbstraction;
    
    
    /// <summary>
    /// APERture Command.
    /// </summary>
    public class APERtureClass {
        
        private IBehavior _behavior;
        
        /// <summary>
        /// When no node is found, the NullReferenceException is swallowed and _behavior stays null,
        /// so later calls throw.
        /// </summary>
        internal APERtureClass(ISource rh) {
            try {
                this._behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath("APERture")).Resource));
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
        public virtual void Command(string measurementTime, int numeric) {
            // The int overload boxes numeric directly and skips the DBNull check done by the
            // object overload.
            object[] inputArguments = new object[] {
                        measurementTime,
                        numeric};
            this._behavior.Invoke(0, inputArguments);
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Command(string measurementTime, object numeric) {
            // This overload takes the second argument as any object and replaces only DBNull.Value
            // with null. For example, Command("x", DBNull.Value) invokes with {"x", null}, while a
            // boxed 5 passes through unchanged.
            object numericPrime = numeric;
            if ((numeric == System.DBNull.Value)) {
                numericPrime = null;
            }
            object[] inputArguments = new object[] {
                        measurementTime,
                        numericPrime};
            this._behavior.Invoke(0, inputArguments);
        }
        
        /// <summary>
        /// Method type definition.
        /// </summary>
        public virtual void Query(out string measurementTime, out int numeric) {
            object[] inputArguments = new object[] {
            };
            // Results are read by position. Element 0 is cast to string and element 1 is unboxed
            // to int, so a result array shorter than two, or a second value that is not an int,
            // throws.
            object[] outputArguments = this._behavior.Invoke(1, inputArguments);
            measurementTime = ((string)(outputArguments[0]));
            numeric = ((int)(outputArguments[1]));
        }
    }
}
