namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.MDATa {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Query-only node, so it has a single syntax and QueryTimeout uses index 0, not 1.
    /// </summary>
    public class MDATaClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal MDATaClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("LIST:STIMulus:MDATa"));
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
        public virtual int QueryTimeout {
            get {
                // With no command syntax here, index 0 is the query; copying index 1 from sibling
                // classes would go out of range.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///Use LIST:STIMulus:MDATa? query to return the sweep mechanical 
        ///stimulus parameters of the list sweep. For the format of the 
        ///return value, one return value is separated by commma, and 
        ///extra/missing parameter/value are indicated by 9.9E+37/NAN (not 
        ///a Number). The value is physical quantities. The following 
        ///are the mechanical quantities for sweeping force, displacement, 
        ///and stress. Force level: 0.001 (N unit) Displacement: 0.000001 
        ///(m unit) Stress: 1000000 (N/m2 unit)
        ///</summary>
        public virtual void Query(out double[] mdata) {
            object[] argValues = new object[0];
            // Invoke index 0 is the query for the same reason; values are in physical units, e.g.
            // a force of 0.001 is 0.001 N.
            object[] retValues = _behavior.Invoke(0, argValues);
            mdata = ((double[])(retValues[0]));
        }
    }
}
