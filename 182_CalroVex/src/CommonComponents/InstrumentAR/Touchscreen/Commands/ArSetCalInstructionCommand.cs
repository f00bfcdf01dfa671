/*
 * Sends four 32-bit integers after the base part: CalInstructionType, GeometryTypeCode, CalTime
 * and TareGap, in that order, for 16 bytes of payload. The class is internal; CopyFrom copies all
 * four values and Clone relies on it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetCalInstructionCommand : ArSetMercuryCommand
    {
        public int CalInstructionType { get; set; }
        public int GeometryTypeCode { get; set; }
        public int CalTime { get; set; }
        /// <summary>
        /// TareGap is a plain int here. ArGetCalActionResponse reads its own TareGap as an int and
        /// turns any non-zero value into true.
        /// </summary>
        public int TareGap { get; set; }  

        #region Constructor

        public ArSetCalInstructionCommand()
            : base(0x0801013A,
                  InstrumentCommandType.None,
                  "ArSetCalInstructionCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The sequence of these writes fixes the field order on the wire, with the instruction
            // type first and TareGap last.
            writer.Write(CalInstructionType);
            writer.Write(GeometryTypeCode);
            writer.Write(CalTime);
            writer.Write(TareGap);
        }


        public override string ToString()
        {
            // Only the instruction type is appended, as in "ArSetCalInstructionCommand 1".
            return "ArSetCalInstructionCommand " + CalInstructionType.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetCalInstructionCommand command = o as ArSetCalInstructionCommand;
            CheckParameter.ForAsFailure(command);

            CalInstructionType = command.CalInstructionType;
            GeometryTypeCode = command.GeometryTypeCode;
            CalTime = command.CalTime;
            TareGap = command.TareGap;
        }

        public override object Clone()
        {
            ArSetCalInstructionCommand clone = new ArSetCalInstructionCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
