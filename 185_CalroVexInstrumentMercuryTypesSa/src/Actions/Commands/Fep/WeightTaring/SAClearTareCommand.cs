/*
 * Defines a payload-free action command with a fixed id and name. CopyFrom checks that the source
 * is the same command type, and Clone creates a new instance and copies base state into it.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.WeightTaring
{
    public class SAClearTareCommand : MercuryCommand
    {
        #region Constructors

        public SAClearTareCommand()
            : base(0x3011006, InstrumentCommandType.Action, "SAClearTareCommand")
        {
        }

        #endregion // Constructors


        #region ICloneable and IDeepCopyableFrom Members

        /// <summary>
        /// Only base state is copied. The as-cast check still rejects a null source or a source of
        /// any other type, although this class has no fields of its own.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAClearTareCommand cmd = o as SAClearTareCommand;
            CheckParameter.ForAsFailure(cmd);
        }

        public override object Clone()
        {
            SAClearTareCommand clone = new SAClearTareCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion // ICloneable Members
    }
}
