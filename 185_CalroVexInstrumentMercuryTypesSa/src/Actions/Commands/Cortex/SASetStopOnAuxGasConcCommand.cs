/*
 * Carries one 32-bit StopOnError value to the instrument as an action command with a fixed id.
 * WriteToBinary emits only that value. CopyFrom and Clone duplicate it.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SASetStopOnAuxGasConcCommand : MercuryCommand
    {
        #region Constructors

        public UInt32 StopOnError { get; set; }

        public SASetStopOnAuxGasConcCommand()
            : base(0x4010005, InstrumentCommandType.Action, "SASetStopOnAuxGasConcCommand")
        {
            // no variables to initialize
        }

        #endregion // Constructors


        #region IMercuryWritable

        /// <summary>
        /// The payload is exactly four little-endian bytes; base.WriteToBinary is not called. For
        /// example, a value of 0 becomes 00 00 00 00.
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
        /// This method uses a direct cast rather than an as-cast. A source of another type throws
        /// InvalidCastException, and it does so only after base.CopyFrom has already run.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SASetStopOnAuxGasConcCommand cmd = (SASetStopOnAuxGasConcCommand)o;

            this.StopOnError = cmd.StopOnError;

            return;
        }

        public override object Clone()
        {
            SASetStopOnAuxGasConcCommand clone = new SASetStopOnAuxGasConcCommand();

            clone.CopyFrom(this);
            return clone;
        }
        #endregion // ICloneable Members
    }
}
