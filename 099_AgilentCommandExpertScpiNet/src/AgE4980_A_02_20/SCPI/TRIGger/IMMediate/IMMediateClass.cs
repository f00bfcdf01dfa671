/*
 * Wraps the TRIGger:IMMediate node, which has only a parameterless command. Command invokes syntax
 * 0 with an empty argument array, and CommandTimeout adjusts the timeout of that syntax.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.IMMediate
{
    public class IMMediateClass
    {
        private IBehavior _behavior;
        
        internal IMMediateClass(ISource rh)
        {
            try
            {
                // A NullReferenceException from the lookup is swallowed and leaves _behavior null.
                _behavior = (IBehavior) rh.GetNode("SCPI", new HierarchyPath("TRIGger:IMMediate")).Resource;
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
        
        public virtual void Command()
        {
            object[] Parameters = new object[0];
            // Sends no arguments and ignores the reply.
            object[] Result = _behavior.Invoke(0, Parameters);
        }
    }
}
