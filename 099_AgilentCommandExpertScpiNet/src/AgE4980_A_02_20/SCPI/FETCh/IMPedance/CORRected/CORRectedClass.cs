namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance.CORRected {
    using System;
    
    
    /// <summary>
    ///<para>Queries the measured Cp-G/Rp(real), Cp(imag.) corrected result.</para>
    ///</summary>
    public class CORRectedClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal CORRectedClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A swallowed null reference leaves _behavior null, so QueryTimeout and Query fail
                // later with a NullReferenceException.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("FETCh:IMPedance:CORRected")).Resource));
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
                // This class has only a query syntax, so index 0 is the query timeout.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        /// <summary>
        ///Query for executing the SCPI subsystem.
        ///</summary>
        /// <param name="measurementRealPart" type="double">
        ///Queries the measured Cp-G/Rp(real) corrected result.
        ///</param>
        /// <param name="measurementImagPart" type="double">
        ///Queries the measured Cp(imag.) corrected result.
        ///</param>
        public virtual void Query(out double measurementRealPart, out double measurementImagPart) {
            object[] parameters;
            parameters = new object[] {};
            object[] results;
            // Expects at least two results: real part at index 0 and imaginary part at index 1;
            // fewer results throw IndexOutOfRangeException.
            results = _behavior.Invoke(0, parameters);
            measurementRealPart = ((double)(results[0]));
            measurementImagPart = ((double)(results[1]));
        }
    }
}
