using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.CommandBatching
{
    /// <summary>
    /// The CommandBatching property.
    /// </summary>
    public class CommandBatchingClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        internal CommandBatchingClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"CommandBatching"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the CommandBatching, whether commands are held back and sent together ("None", "Batch" or "BatchAndReduce").
        /// </summary>
        /// <returns>A value of type System.String.</returns>
        public virtual string Get()
        {
            return ((string)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the CommandBatching, whether commands are held back and sent together ("None", "Batch" or "BatchAndReduce").
        /// </summary>
        /// <param name="value">A value of type System.String.</param>
        public virtual void Set(string value)
        {
            this._entity.Set(value);
        }
    }
}
