/*
 * Wraps the query-only SYSTem:ERRor:NEXT node, which returns an error entry as a number and a
 * message. Because the node has no command syntax, both the query and QueryTimeout use syntax
 * index 0.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.NEXT
{
    public class NEXTClass
    {
        private IBehavior _behavior;
        
        internal NEXTClass(ISource rh)
        {
            try
            {
                // A NullReferenceException raised by the lookup is swallowed.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:ERRor:NEXT")).Resource;
            }
            catch (System.NullReferenceException)
            {
            }
        }
        
        public virtual int QueryTimeout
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
        
        public virtual void Query(out int errorNumber, out string errorString)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(0, Parameters);
            // Result[0] is unboxed as int and Result[1] is cast to string; a reply with fewer than
            // two elements throws IndexOutOfRangeException.
            errorNumber = ((int) (Result[0]));
            errorString = ((string) (Result[1]));
        }
    }
}
