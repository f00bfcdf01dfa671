namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.DIM {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Has both a command and a query syntax, at indices 0 and 1.
    /// </summary>
    public class DIMClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal DIMClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MEMory:DIM"));
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(resroot.Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        ///Sets the command timeout property for all SCPI commands that 
        ///exist in this class, and for all command classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int CommandTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Sets the query timeout property for all SCPI queries that 
        ///exist in this class, and for all query classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int QueryTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        ///With MEM[ory]:DIM command. This command allows you to specify 
        ///how much memory the file or register you are saving will use.
        ///</summary>
        public virtual void Command(string str, 
                    int numeric) {
            // The command takes name then size, in that order; the query form takes only the name.
            object[] argValues;
            object[] argValues0 = new object[2];
            argValues0[0] = str;
            // The int is boxed into the argument array; the behavior formats it for sending.
            argValues0[1] = numeric;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
        
        /// <summary>
        ///With MEM[ory]:DIM? query. This query returns the amount of memory 
        ///the specified file or register will use.
        ///</summary>
        public virtual void Query(string str, 
                    out int numeric) {
            object[] argValues;
            object[] retValues;
            // Only the name is sent; the size comes back in the reply.
            object[] argValues0 = new object[1];
            argValues0[0] = str;
            argValues = argValues0;
            retValues = _behavior.Invoke(1, argValues);
            // Unboxing requires the syntax to return exactly an int; another numeric type throws
            // InvalidCastException.
            numeric = ((int)(retValues[0]));
        }
    }
}
