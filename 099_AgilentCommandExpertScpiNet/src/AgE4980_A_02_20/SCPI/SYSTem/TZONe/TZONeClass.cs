/*
 * Wraps the SYSTem:TZONe node for setting and reading a value made of an hour and a minute. Both
 * Command overloads send through syntax 0 with the hour first; the object overload maps
 * DBNull.Value to null before sending the minute. Query reads through syntax 1, and the timeout
 * properties act on syntaxes 0 and 1.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.TZONe
{
    public class TZONeClass
    {
        private IBehavior _behavior;
        
        internal TZONeClass(ISource rh)
        {
            try
            {
                // A NullReferenceException during the lookup is swallowed and leaves _behavior
                // null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("SYSTem:TZONe")).Resource;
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
        
        public virtual void Command(int hour, int minute)
        {
            object[] Parameters;
            // Sends two boxed ints, with the hour at position 0 and the minute at position 1.
            object[] _mParametersList_0 = {hour, minute};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// Accepts the minute as an object; any value other than DBNull.Value is forwarded
        /// unchanged.
        /// </summary>
        public virtual void Command(int hour, object minute)
        {
            object v_minute = minute;
            // Reference comparison works here because DBNull.Value is a single shared instance;
            // for example, Command(5, DBNull.Value) sends {5, null}.
            if ((minute == System.DBNull.Value))
            {
                v_minute = null;
            }
            object[] Parameters;
            object[] _mParametersList_1 = {hour, v_minute};
            Parameters = _mParametersList_1;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out int hour, out int minute)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Both reply elements must be boxed ints; a null element makes the unboxing throw
            // NullReferenceException.
            hour = ((int) (Result[0]));
            minute = ((int) (Result[1]));
        }
    }
}
