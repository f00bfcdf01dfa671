/*
 * Carries one 32-bit PunchEnable value to the instrument as an action command with a fixed id.
 * WriteToBinary emits only that value. CopyFrom and Clone duplicate it along with base state.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler
{
    public class SAASEnablePanPunchCommand : MercuryCommand
    {
        #region Constructors

        public UInt32 PunchEnable { get; set; }

        public SAASEnablePanPunchCommand()
            : base(0x4012010, InstrumentCommandType.Action, "SAASEnablePanPunchCommand")
        {
            // no variables to initialize
        }

        #endregion // Constructors


        #region IMercuryWritable

        /// <summary>
        /// Writes only PunchEnable, as four bytes in little-endian order as BinaryWriter produces,
        /// and does not call base.WriteToBinary. For example, a value of 1 becomes 01 00 00 00.
        /// </summary>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(PunchEnable);
        }

        #endregion // IMercuryWritable

        #region ToString Method

        public override String ToString()
        {
            return "PunchEnable = " + PunchEnable.ToString();
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// After the base copy and the as-cast check, PunchEnable is copied by value. It is the
        /// only state this class adds.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SAASEnablePanPunchCommand seg = o as SAASEnablePanPunchCommand;
            CheckParameter.ForAsFailure(seg);

            this.PunchEnable = seg.PunchEnable;
        }

        public override object Clone()
        {
            SAASEnablePanPunchCommand clone = new SAASEnablePanPunchCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
