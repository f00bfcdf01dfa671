namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor.VDC {
    using System;
    
    
    /// <summary>
    ///<para>Returns the monitored measurement result of the DC bias voltage as a numeric data.</para>
    ///</summary>
    public class VDCClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal VDCClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A swallowed null reference leaves _behavior null until first use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FETCh:SMONitor:VDC")).Resource));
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
        /// <param name="MeasuredData" type="double">
        ///Specifies the monitored measurement result of the DC bias voltage.
        ///</param>
        public virtual void Query(out double MeasuredData) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(0, parameters);
            // One double result is expected; the cast throws if the reply element is of another
            // type.
            MeasuredData = ((double)(results[0]));
        }
    }
}
