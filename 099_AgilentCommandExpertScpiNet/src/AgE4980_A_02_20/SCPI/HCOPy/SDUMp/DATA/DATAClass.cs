/*
 * Wraps the query-only SCPI node HCOPy:SDUMp:DATA, which returns its result as a byte array.
 * Because there is no command form, the query sits at index 0 of both Syntaxes and Invoke, not at
 * index 1 as in the paired classes.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.DATA
{
    public class DATAClass
    {
        private IBehavior _behavior;

        internal DATAClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("HCOPy:SDUMp:DATA"));                 
                _behavior = (IBehavior)node.Resource;
            }
            catch (System.NullReferenceException e)
            { }
        }

        public virtual int QueryTimeout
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

        public virtual void Query(out byte[] data)
        {
            object[] __invokeresult = this._behavior.Invoke(0, new object[]{});
            // The first result must be a byte[] or null; the cast does not copy the array.
            data = (byte[])(__invokeresult[0]);
        }
    }
}
