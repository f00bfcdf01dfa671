namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.CLEar {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Command-only node, so only CommandTimeout exists and it uses index 0.
    /// </summary>
    public class CLEarClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal CLEarClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MEMory:CLEar"));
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
        ///With MEM[ory]:CLE[ar] command. This command clears all the 
        ///trace data,which have been stored to INTERNAL memory. *If 
        ///memory name is not set with MEMory:DIMension command, MEMory:CLEar 
        ///command results in -221,Setting conflict error.
        ///</summary>
        public virtual void Command(string clear) {
            // MEMory:DIMension must name the memory first, or the instrument reports -221 Setting
            // conflict.
            object[] argValues;
            object[] argValues0 = new object[1];
            argValues0[0] = clear;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
    }
}
