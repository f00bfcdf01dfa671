/*
 * Starts the humidity chamber temperature calibration. WriteToBinary appends the test method and
 * the verification criteria after the base bytes, in that order, and CopyFrom and Clone carry both
 * values to a copy.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber
{
    /// <summary>
    /// Starts the humidity chamber temperature calibration with the given test method and
    /// verification criteria; progress arrives as SAHCBTempCalStatus.
    /// </summary>
    public class SAHCBStartTempCalCommand : MercuryCommand
    {
        public TestMethodEnum TestMethod { get; set; }

        /// <summary>
        /// This is a 4-byte float with no range check here.
        /// </summary>
        public float VerificationCriteria { get; set; }

        public SAHCBStartTempCalCommand()
            : base(SACommsSubCommandId.SAHCBStartTempCalCommand, InstrumentCommandType.Action, "SAHCBStartTempCalCommand")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The enum is cast to uint so it always goes out as four bytes, followed by the 4-byte
            // float criteria, eight bytes in all; the receiver depends on this order.
            writer.Write((uint)TestMethod);
            writer.Write(VerificationCriteria);
        }

        public override string ToString()
        {
            return "SAHCBStartTempCalCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as SAHCBStartTempCalCommand;
            CheckParameter.ForAsFailure(cmd);
            // Both payload fields are copied, so a cloned command writes the same bytes.
            TestMethod = cmd.TestMethod;
            VerificationCriteria = cmd.VerificationCriteria;
        }

        public override object Clone()
        {
            var copy = new SAHCBStartTempCalCommand();
            // Unlike the other commands here, this Clone runs no ForMismatchedType check before
            // copying.
            copy.CopyFrom(this);
            return copy;
        }
    }
}
