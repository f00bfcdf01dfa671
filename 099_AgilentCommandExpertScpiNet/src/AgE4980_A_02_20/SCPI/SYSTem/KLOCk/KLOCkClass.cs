/*
 * Wraps the SYSTem:KLOCk node for setting an on/off value and reading it back as a bool. Command
 * has bool, int and string overloads, and each sends one boxed argument through syntax 0 without
 * conversion, so the behavior interprets it. Query reads through syntax 1. CommandTimeout maps to
 * syntax 0 and QueryTimeout maps to syntax 1.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.KLOCk
{
    public class KLOCkClass
    {
        private IBehavior _behavior;
        
        internal KLOCkClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, _behavior stays null and the
                // constructor still returns.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:KLOCk")).Resource;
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
        
        public virtual void Command(bool boolean)
        {
            object[] Parameters;
            object[] _mParametersList_0 = {boolean};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// The int is sent boxed, so 0 and 1 arrive as ints rather than bools.
        /// </summary>
        public virtual void Command(int boolean)
        {
            object[] Parameters;
            object[] _mParametersList_1 = {boolean};
            Parameters = _mParametersList_1;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// The text is passed through as is; nothing parses it into a bool here.
        /// </summary>
        public virtual void Command(string boolean)
        {
            object[] Parameters;
            object[] _mParametersList_2 = {boolean};
            Parameters = _mParametersList_2;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out bool boolean)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Only a boxed bool unboxes here; any other element type throws InvalidCastException.
            boolean = ((bool) (Result[0]));
        }
    }
}
