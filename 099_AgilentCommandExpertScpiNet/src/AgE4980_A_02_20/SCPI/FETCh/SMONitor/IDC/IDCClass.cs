namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.IDC {
    using System;
    
    
    /// <summary>
    ///<para>Returns the monitored measurement result of the DC current as a numeric data.
    ///The contact check must be enabled with the PROGram:CONTCHeck command.</para>
    ///</summary>
    public class IDCClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal IDCClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A swallowed null reference leaves _behavior null until first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FETCh:SMONitor:IDC")).Resource));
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
        /// <param name="measuredData" type="double">
        ///Specifies the monitored measurement result of the DC current.
        ///</param>
        public virtual void Query(out double measuredData) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(0, parameters);
            // The value is only meaningful with the contact check enabled, as the class summary
            // states.
            measuredData = ((double)(results[0]));
        }
    }
}
