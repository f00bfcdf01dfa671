/*
 * Wraps the TRIGger:DELay node for setting a numeric value and reading it back as a double. Three
 * Command overloads each send exactly one argument through syntax 0: a plain double, a double
 * paired with a units string in a ResourceValue, or a raw string. Query reads through syntax 1,
 * and the timeout properties adjust the timeouts of syntaxes 0 and 1.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.DELay
{
    public class DELayClass
    {
        private IBehavior _behavior;
        
        internal DELayClass(ISource rh)
        {
            try
            {
                // If the lookup throws NullReferenceException, the exception is swallowed and
                // _behavior remains null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("TRIGger:DELay")).Resource;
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
        
        /// <summary>
        /// The double is sent boxed with no unit attached.
        /// </summary>
        public virtual void Command(double numeric)
        {
            object[] Parameters;
            object[] _mParametersList_0 = {numeric};
            Parameters = _mParametersList_0;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Command(double numeric, string numericUnits)
        {
            object[] Parameters;
            // The value and its units are wrapped together so they travel as one argument; for
            // example, Command(0.5, units) sends a one-element array, not two elements.
            object[] _mParametersList_1 = {new ResourceValue(numeric, numericUnits)};
            Parameters = _mParametersList_1;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        /// <summary>
        /// The string is forwarded untouched, so any parsing is left to the behavior.
        /// </summary>
        public virtual void Command(string numeric)
        {
            object[] Parameters;
            object[] _mParametersList_2 = {numeric};
            Parameters = _mParametersList_2;
            object[] Result = _behavior.Invoke(0, Parameters);
        }
        
        public virtual void Query(out double numeric)
        {
            object[] Parameters = new object[0];
            object[] Result = _behavior.Invoke(1, Parameters);
            // Unboxes element 0 as double; a boxed int or float throws InvalidCastException
            // instead of converting.
            numeric = ((double) (Result[0]));
        }
    }
}
