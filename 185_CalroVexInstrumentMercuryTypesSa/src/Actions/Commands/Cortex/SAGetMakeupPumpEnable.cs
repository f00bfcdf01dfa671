/*
 * Defines a get-property command with a fixed id and name and no fields of its own, so it adds
 * nothing to what the base writes. Clone creates a fresh instance and copies base state through
 * the inherited CopyFrom, with no type check of its own.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetMakeupPumpEnable : MercuryCommand
    {
        #region Constructors

        public SAGetMakeupPumpEnable()
            : base(0x4000004, InstrumentCommandType.GetProperty, "SAGetMakeupPumpEnable")
        {
            
        }

        #endregion // Constructors


        #region ToString Method

        public override String ToString()
        {
            return "SAGetMakeupPumpEnable";
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        public override object Clone()
        {
            SAGetMakeupPumpEnable clone = new SAGetMakeupPumpEnable();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
