using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.OmitDefaultKeywords
{
    /// <summary>
    /// The OmitDefaultKeywords property.
    /// </summary>
    public class OmitDefaultKeywordsClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private Agilent.CommandExpert.InstrumentAbstraction.IEntity _entity;

        internal OmitDefaultKeywordsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                this._entity = ((Agilent.CommandExpert.InstrumentAbstraction.IEntity)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"OmitDefaultKeywords"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Gets the OmitDefaultKeywords, whether optional (default) keywords are left out of the commands sent.
        /// </summary>
        /// <returns>A value of type System.Boolean.</returns>
        public virtual bool Get()
        {
            return ((bool)(this._entity.Get()));
        }

        /// <summary>
        /// Sets the OmitDefaultKeywords, whether optional (default) keywords are left out of the commands sent.
        /// </summary>
        /// <param name="value">A value of type System.Boolean.</param>
        public virtual void Set(bool value)
        {
            this._entity.Set(value);
        }
    }
}
