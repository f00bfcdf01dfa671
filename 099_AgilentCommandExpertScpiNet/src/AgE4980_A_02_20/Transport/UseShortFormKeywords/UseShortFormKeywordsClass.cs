using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.UseShortFormKeywords
{
    /// <summary>
    /// The UseShortFormKeywords property.
    /// </summary>
    public class UseShortFormKeywordsClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        internal UseShortFormKeywordsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"UseShortFormKeywords"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the UseShortFormKeywords, whether commands are sent with the short form of their keywords.
        /// </summary>
        /// <returns>A value of type System.Boolean.</returns>
        public virtual bool Get()
        {
            return ((bool)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the UseShortFormKeywords, whether commands are sent with the short form of their keywords.
        /// </summary>
        /// <param name="value">A value of type System.Boolean.</param>
        public virtual void Set(bool value)
        {
            this._entity.Set(value);
        }
    }
}
