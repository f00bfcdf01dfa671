namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.IAC {
    using System;
    
    
    /// <summary>
    ///<para>Returns the monitored measurement result of the true RMS AC current as a numeric
    ///data. If “IAC” monitor is set to OFF with the DIODe:SMONitor:TYPE command, this query returns -1.
    ///</para>
    ///</summary>
    public class IACClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal IACClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A swallowed null reference leaves _behavior null until first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FETCh:SMONitor:IAC")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the query.
        ///</summary>
        /// <value type="int">
        ///The timeout for the query, in ms.
        ///</value>
        public virtual int QueryTimeout {
            get {
                // Query-only class, so index 0 is the query syntax.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="data" type="double">
        ///Specifies the monitored measurement result of the true RMS AC current.
        ///</param>
        public virtual void Query(out double data) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(0, parameters);
            // A reading of -1 means the IAC monitor is off, not a measured current, and must be
            // checked before use.
            data = ((double)(results[0]));
        }
    }
}
