namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.DATA {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    public class DATAClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal DATAClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // The node path must match the SCPI tree exactly; if lookup yields null, the
                // exception is swallowed and _behavior stays null.
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("LIST:STIMulus:DATA"));
                // A null _behavior makes every later member throw NullReferenceException rather
                // than failing here at construction.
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
                // Syntax index 0 is the command form; index 1 is the query form, matching the
                // Invoke indices below.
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
                // Index 1 must stay in step with Invoke(1, ...) in Query, or the timeout would
                // govern the wrong syntax.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Use LIST:STIMulus:DATA command to specify numeric stimulus 
        ///parameters of the list sweep.For Frequency sweep, specify the 
        ///sweep frequencies [Hz]. For Signal Level sweep, specify the 
        ///sweep level [V]. For DC Bias sweep, specify the sweep bias 
        ///[V] . For Resistance sweep, specify the sweep resistance 
        ///[ohm without any unit] . For Capacitance sweep or Inductance 
        ///sweep, specify the sweep value. If capacitance2 or inductance2 
        ///is measured simultaneously to capacitance or inductance 
        ///sweep, specify the sweep value. After specifying the stimulus
        ///, check the sweep mode by LIST:MODE command, and specify 
        ///fixed stimulus values by LIST:DEVice or LIST:OTHer commands 
        ///or front panel.
        ///</summary>
        public virtual void Command(double[] sweepParameter) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // The whole array goes in as a single argument slot; the behavior expands it into the
            // list.
            argValues0[0] = sweepParameter;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
        
        /// <summary>
        ///Use LIST:STIMulus:DATA? query to return the sweep numeric stimulus 
        ///parameters of the list sweep. For the format of the return 
        ///value, one return value is separated by commma, and extra/missing 
        ///parameter/value are indicated by 9.9E+37 and NAN (Not a Number).
        ///</summary>
        public virtual void Query(out double[] sweepParameter) {
            object[] argValues = new object[0];
            object[] retValues = _behavior.Invoke(1, argValues);
            // The cast assumes the query syntax yields a double array in slot 0; missing points
            // arrive as 9.9E+37 or NaN, so check before using values.
            sweepParameter = ((double[])(retValues[0]));
        }
    }
}
