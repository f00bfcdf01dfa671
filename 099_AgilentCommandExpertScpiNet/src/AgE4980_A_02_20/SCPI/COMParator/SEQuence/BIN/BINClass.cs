using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence.BIN {
    public class BINClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal BINClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If this lookup throws NullReferenceException, _behavior is left null.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:SEQuence:BIN")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntax 0 is the set form and syntax 1 is the query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Query timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: any combinations of 1,2,3, and 4
        /// Command Syntax: <Numeric#1>[,<Numeric#2>][,<Numeric#3>][,<Numeric#4>][,<Numeric#5>][,<Numeric#6>][,<Numeric#7>][,<Numeric#8>][,<Numeric#9>][,<Numeric#10>][,<Numeric#11>]
        /// :COMParator:SEQuence:BIN 1[,2][,3][,4][,5][,6][,7][,8][,9][,10][,11]
        /// </remarks>
        public virtual void Command(double[] bin) {
            // The whole array is boxed as a single parameter, and the behaviour layer expands it
            // into the comma-separated list. The syntax allows one to eleven entries.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            // The array is passed by reference, not copied here, so changing it before Invoke
            // returns changes what is sent.
            _tempParameters[0] = bin;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:SEQuence:BIN?
        /// </remarks>
        public virtual void Query(out double[] bin) {
            object[] _parameters = new object[0];
            // The reply is cast to double[] as one object, so its element count follows the
            // instrument's reply, not any earlier Command call.
            object[] _response = this._behavior.Invoke(1, _parameters);
            bin = ((double[])(_response[0]));
        }
    }
}
