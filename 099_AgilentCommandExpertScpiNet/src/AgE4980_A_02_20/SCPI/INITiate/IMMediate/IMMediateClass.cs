/*
 * Wraps the SCPI node INITiate:IMMediate, which has only a command form and takes no arguments.
 * Command calls Invoke with index 0 and an empty argument array. CommandTimeout reads or writes
 * the timeout of Syntaxes[0], the same syntax.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.IMMediate
{
    public class IMMediateClass
    {
        private IBehavior _behavior;

        /// <summary>
        /// A NullReferenceException during the lookup is caught, leaving _behavior null.
        /// </summary>
        internal IMMediateClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("INITiate:IMMediate"));                 
                _behavior = (IBehavior)node.Resource;
            }
            catch (System.NullReferenceException e)
            { }
        }

        public virtual int CommandTimeout
        {
            get
            {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set
            {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }

        public virtual void Command()
        {
            this._behavior.Invoke(0, new object[]{});
        }
    }
}
