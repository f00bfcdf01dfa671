/*
 * Wraps the SCPI node INITiate:CONTinuous, which is set from a bool, int or string and queried as
 * a bool. The command form is index 0 of Syntaxes and Invoke and the query form is index 1. So
 * CommandTimeout tunes Command and QueryTimeout tunes Query.
 */
using System;
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.CONTinuous
{
    public class CONTinuousClass
    {
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the node a single time. A NullReferenceException from the lookup is caught, and
        /// _behavior is left null.
        /// </summary>
        internal CONTinuousClass(ISource rh)
        {
            try
            {
                INode node = rh.GetNode("SCPI", new HierarchyPath("INITiate:CONTinuous"));                 
                _behavior = (IBehavior)node.Resource;
            }
            catch (System.NullReferenceException e)
            { }
        }

        /// <summary>
        /// Reads and writes Timeout directly on the command syntax object, so a new value applies
        /// to the object that later Command calls on this instance use.
        /// </summary>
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

        public virtual int QueryTimeout
        {
            get
            {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set
            {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }

        public virtual void Command(bool boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        /// <summary>
        /// The int is boxed as it is and converted by the behavior, not here.
        /// </summary>
        public virtual void Command(int boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Command(string boolean)
        {
            object[] __values = new object[] { boolean };                
            this._behavior.Invoke(0, __values);
        }

        public virtual void Query(out bool boolean)
        {
            object[] __invokeresult = this._behavior.Invoke(1, new object[]{});
            // Unboxes the first query result, which must be a bool.
            boolean = (bool)(__invokeresult[0]);
        }
    }
}
