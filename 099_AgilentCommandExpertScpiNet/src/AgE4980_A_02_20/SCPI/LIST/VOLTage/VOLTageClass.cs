namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.VOLTage {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Wraps LIST:VOLTage, the per-point signal levels for a list sweep.
    /// </summary>
    public class VOLTageClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal VOLTageClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // On a failed lookup _behavior stays null and every member throws when used.
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("LIST:VOLTage"));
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
                // Index 0 is the command syntax and index 1 the query, matching Invoke.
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
        ///Use LIST:VOLTage command to specify the signal level of sweep 
        ///points. The sweep pointby point is voltagelist sweep allow 
        ///us to append additional points between the given points. 
        ///For example, when we need more data near the resonant frequency, 
        ///the additional point and small step size is effective. In 
        ///this case, each point is arbitrarily choice. The voltage ranges 
        ///from 5 mV to 1V.
        ///</summary>
        public virtual void Command(double[] voltage) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // The array is passed whole; points outside 5 mV to 1 V are left for the instrument to
            // reject.
            argValues0[0] = voltage;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
        
        /// <summary>
        ///Use LIST:VOLTage? query to return the currently specified sweep 
        ///signal levels for each sweep point. For the format of the 
        ///return value, one value is separated by commma, and missing 
        ///parameter/value are indicated by 9.9E+37 and NAN (Not a Number).
        ///</summary>
        public virtual void Query(out double[] voltage) {
            object[] argValues = new object[0];
            object[] retValues = _behavior.Invoke(1, argValues);
            // Missing points come back as 9.9E+37 or NaN, so the array length can exceed the set
            // points.
            voltage = ((double[])(retValues[0]));
        }
    }
}
