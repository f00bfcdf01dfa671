namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MEMory.READ {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// One query exposed two ways: binary block at syntax 0, ASCII real at syntax 1, each with its
    /// own timeout.
    /// </summary>
    public class READClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal READClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MEMory:READ"));
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(resroot.Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        ///Sets the query timeout property for all SCPI queries that 
        ///exist in this class, and for all query classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int QueryBlockReal64Timeout {
            get {
                // Governs only the block form; the ASCII form has a separate timeout at index 1.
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
        public virtual int QueryAsciiRealTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        ///With MEM[ory]:READ? query. This query allows you to transfer 
        ///a copy of internal memory (trace data described below) to 
        ///the PC. The query MEMory:READ? DATA allows you to transfer 
        ///corrected data to the PC (see FORMat:DATA for the format of 
        ///the data). Block data is returned using IEEE 488.2 # format 
        ///(see the BACK USP). Allowable data traces are: -5 dB gain define 
        ///array (-5 dBdefinearray)-1 dB gain define array (-1 dBdefinearray)+1 
        ///dB gainde fine array (+1 dBdefinearray)+5 dB gain define array 
        ///(+5 dBdefinearray)(Meas Trace *) * Meas Traceis "Raw A/B/R" 
        ///or "(A/B) x Rdefined".
        ///</summary>
        public virtual void QueryBlockReal64(string str, out double[] data) {
            object[] argValues;
            object[] retValues;
            object[] argValues0 = new object[1];
            // The name selects which memory trace comes back.
            argValues0[0] = str;
            argValues = argValues0;
            // Index 0 reads IEEE 488.2 definite-length block data, so it needs a matching binary
            // FORMat:DATA setting.
            retValues = _behavior.Invoke(0, argValues);
            data = ((double[])(retValues[0]));
        }
        
        /// <summary>
        ///With MEM[ory]:READ? query. This query allows you to transfer 
        ///a copy of internal memory (trace data described below) to 
        ///the PC. The query MEMory:READ? DATA allows you to transfer 
        ///corrected data to the PC (see FORMat:DATA for the format of 
        ///the data). Ascii data is returned using: Real data format 
        ///using ASCii form without FORMat:SREAl ASCii with SREAl. Allowable 
        ///memory names are: -5 dB gain define array (NAME:REGISTER 50)-1 
        ///dB gain define array (NAME:REGISTER 51)+1 dB gainde fine array 
        ///(NAME:REGISTER 52)+5 dB gain define array (NAME:REGISTER 53)(Meas 
        ///Trace *) * Meas Traceis "Raw A/B/R" or "(A/B) x Rdefined".
        ///</summary>
        public virtual void QueryAsciiReal(string str, out double[] data) {
            object[] argValues;
            object[] retValues;
            object[] argValues0 = new object[1];
            argValues0[0] = str;
            argValues = argValues0;
            // Index 1 parses comma-separated ASCII reals; both forms return a double array in slot
            // 0.
            retValues = _behavior.Invoke(1, argValues);
            data = ((double[])(retValues[0]));
        }
    }
}
