/*
 * Wraps the SYSTem:DATE node for setting and reading a calendar date as three integers. Command
 * sends year, month and day through syntax 0, and Query reads them back through syntax 1. The two
 * timeout properties act on the timeouts of those same syntax entries.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.DATE
{
    public class DATEClass
    {
        private IBehavior _behavior;
        
        internal DATEClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, the exception is swallowed and
                // _behavior remains null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:DATE")).Resource;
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
        
        public virtual void Command(int year, int month, int day)
        {
            object[] Parameters;
            // The values are boxed in the order year, month, day and passed without range checks
            // as the three arguments of syntax 0.
            object[] _mParametersList_0 = {year, month, day};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out int year, out int month, out int day)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Reads the reply by position in the same order that Command uses; each element must
            // be a boxed int, or the cast throws InvalidCastException.
            year = ((int) (Result[0]));
            month = ((int) (Result[1]));
            day = ((int) (Result[2]));
        }
    }
}
