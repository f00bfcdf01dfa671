/*
 * Wraps the SYSTem:TIME node for setting and reading a time of day as three integers. Command
 * sends hour, minute and second through syntax 0, and Query reads them back through syntax 1. The
 * two timeout properties act on the timeouts of those syntax entries.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TIME
{
    public class TIMEClass
    {
        private IBehavior _behavior;
        
        internal TIMEClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, the exception is swallowed and
                // _behavior stays null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:TIME")).Resource;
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
        
        public virtual void Command(int hour, int minute, int second)
        {
            object[] Parameters;
            // The values are boxed in the order hour, minute, second and passed without range
            // checks as the three arguments of syntax 0.
            object[] _mParametersList_0 = {hour, minute, second};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out int hour, out int minute, out int second)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Reads the reply by position in the same order that Command uses; each element must
            // be a boxed int, or the cast throws InvalidCastException.
            hour = ((int) (Result[0]));
            minute = ((int) (Result[1]));
            second = ((int) (Result[2]));
        }
    }
}
