using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.COUNt.CLEar {
    /// <summary>
    /// Clears the number of total count judged by the comparator function. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Type: Command
    /// Syntax: :COMParator:BIN:COUNt:CLEar
    /// </para></remarks>
    public class CLEarClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal CLEarClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // If the lookup hits a null along the way, the exception is swallowed and
                // _behavior stays null. The failure then only shows up later, as a
                // NullReferenceException from CommandTimeout or Command.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:BIN:COUNt:CLEar")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // This command has a single syntax, so index 0 is the only timeout slot it has.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Command invocation
        /// </summary>
        public virtual void Command() {
            // The clear command takes no arguments, so an empty array is passed rather than null.
            object[] _parameters = new object[0];
            // Index 0 selects the first syntax, which here is the bare clear command.
            this._behavior.Invoke(0, _parameters);
        }
    }
}
