/*
 * Instrument item that adds nothing to its base except a Clone that creates a new SetupSectionData
 * and fills it through the inherited CopyFrom.
 */
using System;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public class SetupSectionData : InstrumentItemBase
    {
        #region ICloneable Members

        public override object Clone()
        {
            var clone = new SetupSectionData();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
