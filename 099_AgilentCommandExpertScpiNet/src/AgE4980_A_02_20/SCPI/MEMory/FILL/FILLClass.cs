namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.FILL {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Command-only node; its single syntax is at index 0.
    /// </summary>
    public class FILLClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal FILLClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MEMory:FILL"));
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
        ///With MEM[ory]:FILL command. Use this command to transfer the 
        ///following data from a controller (PC) to the E4980A. Allowable 
        ///data types are: -5 dB gain define array (-5 dBdefinearray)-1 
        ///dB gain define array (-1 dBdefinearray)+1 dB gainde fine array 
        ///(+1 dBdefinearray)+5 dB gain define array (+5dB define array)(Meas 
        ///Trace *) * Meas Traceis "Raw A/B/R" or "(A/B) x Rdefined". 
        ///If you send data using MEMory:FILL, the data will be converted 
        ///to internal format and stored.
        ///</summary>
        public virtual void Command(string measurementData) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // The whole payload goes as one string; the instrument converts it to its internal
            // format.
            argValues0[0] = measurementData;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
    }
}
