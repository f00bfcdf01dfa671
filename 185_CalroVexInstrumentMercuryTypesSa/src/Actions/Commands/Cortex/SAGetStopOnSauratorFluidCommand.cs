/*
 * Defines a get-property command with a fixed id and name and no fields of its own. Its payload is
 * therefore whatever the base writes. Clone creates a new instance and copies base state into it
 * through the inherited CopyFrom.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetStopOnSauratorFluidCommand : MercuryCommand
    {
        #region Constructors


        public SAGetStopOnSauratorFluidCommand()
            : base(0x4000005, InstrumentCommandType.GetProperty, "SAGetStopOnSauratorFluidCommand")
        {
            
        }

        #endregion // Constructors


        #region ToString Method

        public override String ToString()
        {
            return "SAGetStopOnSauratorFluidCommand";
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        public override object Clone()
        {
            SAGetStopOnSauratorFluidCommand clone = new SAGetStopOnSauratorFluidCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
