/*
 * Wraps the TRIGger:SOURce node, which sets a mode as a string and reads it back as a string. The
 * node is resolved once in the constructor. Command uses syntax 0 and Query uses syntax 1, and
 * each timeout property reads or writes the timeout on the matching syntax.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.SOURce
{
    public class SOURceClass
    {
        private IBehavior _behavior;
        
        internal SOURceClass(ISource rh)
        {
            try
            {
                // A swallowed NullReferenceException leaves _behavior null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("TRIGger:SOURce")).Resource;
            }
            catch (System.NullReferenceException)
            {
            }
        }
        
        public virtual int CommandTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription) _behavior.Syntaxes[0]).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription) _behavior.Syntaxes[0]).Timeout = value;
            }
        }
        
        public virtual int QueryTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription) _behavior.Syntaxes[1]).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription) _behavior.Syntaxes[1]).Timeout = value;
            }
        }
        
        public virtual void Command(string mode)
        {
            object[] Parameters;
            // The mode text is the only argument and is not validated here.
            object[] _mParametersList_0 = {mode};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out string mode)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Element 0 of the reply is cast to string and returned unchanged.
            mode = ((string) (Result[0]));
        }
    }
}
