namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance.FORMatted {
    using System;
    
    
    /// <summary>
    ///<para>Available to be used only in TQC_SCPI_SIMPLE mode. Queries the measured result of impedance
    ///Cs-D/Rs.</para>
    ///</summary>
    public class FORMattedClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal FORMattedClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A null reference during lookup is swallowed, leaving _behavior null until first
                // use.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FETCh:IMPedance:FORMatted")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        /// <summary>
        ///Gets or sets the timeout for the ascii_real query.
        ///</summary>
        /// <value type="int">
        ///The timeout for the ascii_real query, in ms.
        ///</value>
        public virtual int QueryAsciiRealTimeout {
            get {
                // Only the ASCII real syntax exists, at index 0.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="measurementResult" type="double[]">
        ///Queries the measured result of impedance Cs-D/Rs in ASCII format.
        ///</param>
        public virtual void QueryAsciiReal(out double[] measurementResult) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            results = _behavior.Invoke(0, parameters);
            // The first result must be a double array; the array length is whatever the reply
            // contains and is not checked here.
            measurementResult = ((double[])(results[0]));
        }
    }
}
