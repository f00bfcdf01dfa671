/*
 * Carries one 32-bit PumpEnable value to the instrument as an action command with a fixed id.
 * WriteToBinary emits only that value. CopyFrom and Clone duplicate it along with base state.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SASetMakeupPumpEnableCommand : MercuryCommand
    {
        #region Constructors

        public UInt32 PumpEnable { get; set; }

        public SASetMakeupPumpEnableCommand()
            : base(0x4010003, InstrumentCommandType.Action, "SASetMakeupPumpEnableCommand")
        {
            // no variables to initialize
        }

        #endregion // Constructors


        #region IMercuryWritable

        /// <summary>
        /// Writes only PumpEnable, as four little-endian bytes, without calling base.WriteToBinary.
        /// For example, a value of 1 becomes 01 00 00 00.
        /// </summary>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(PumpEnable);
        }

        #endregion // IMercuryWritable

        #region ToString Method

        public override String ToString()
        {
            return "Pump Enable = " + PumpEnable.ToString();
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// After the base copy and the as-cast check, PumpEnable, the only state this class adds,
        /// is copied by value.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SASetMakeupPumpEnableCommand cmd = o as SASetMakeupPumpEnableCommand;
            CheckParameter.ForAsFailure(cmd);

            this.PumpEnable = cmd.PumpEnable;
        }

        public override object Clone()
        {
            SASetMakeupPumpEnableCommand clone = new SASetMakeupPumpEnableCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
