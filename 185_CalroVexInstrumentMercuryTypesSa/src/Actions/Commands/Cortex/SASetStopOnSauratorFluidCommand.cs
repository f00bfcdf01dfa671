/*
 * Carries one 32-bit StopOnError value to the instrument as an action command with a fixed id.
 * WriteToBinary emits only that value. CopyFrom and Clone duplicate it along with base state.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SASetStopOnSauratorFluidCommand : MercuryCommand
    {
        #region Constructors

        public UInt32 StopOnError { get; set; }

        public SASetStopOnSauratorFluidCommand()
            : base(0x4010004, InstrumentCommandType.Action, "SASetStopOnSauratorFluidCommand")
        {
            // no variables to initialize
        }

        #endregion // Constructors


        #region IMercuryWritable

        /// <summary>
        /// Writes only StopOnError, as four little-endian bytes, without calling
        /// base.WriteToBinary.
        /// </summary>
        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            writer.Write(StopOnError);
        }

        #endregion // IMercuryWritable

        #region ToString Method

        public override String ToString()
        {
            return "Stop on Error = " + StopOnError.ToString();
        }

        #endregion

        #region ICloneable and DeepCopyable Members

        /// <summary>
        /// After the base copy, the as-cast check rejects a source of any other type before
        /// StopOnError is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SASetStopOnSauratorFluidCommand cmd = o as SASetStopOnSauratorFluidCommand;
            CheckParameter.ForAsFailure(cmd);

            this.StopOnError = cmd.StopOnError;
        }

        public override object Clone()
        {
            SASetStopOnSauratorFluidCommand clone = new SASetStopOnSauratorFluidCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
