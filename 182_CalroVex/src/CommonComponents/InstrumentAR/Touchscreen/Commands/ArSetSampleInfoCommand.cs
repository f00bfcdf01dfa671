/*
 * Sends the sample name and the operator after the base part, name first. Each is a 4-byte UTF-8
 * byte count followed by the bytes. The class is internal; CopyFrom copies both strings and Clone
 * builds a new instance through it.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetSampleInfoCommand : ArSetMercuryCommand
    {
        public string SampleName { get; set; }
        public string Operator { get; set; }

        #region Constructor

        public ArSetSampleInfoCommand()
            : base(0x08010138,
                  InstrumentCommandType.None,
                  "ArSetSampleInfoCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            
            // Both strings must be set before writing, since Encoding.UTF8.GetBytes throws on
            // null. An empty string writes a zero length and no bytes.
            byte[] sampleNameBytes = Encoding.UTF8.GetBytes(SampleName);
            writer.Write(sampleNameBytes.Length);
            writer.Write(sampleNameBytes);

            // Operator always follows SampleName, and the two length prefixes are what mark where
            // one string ends and the next begins.
            byte[] operatorNameBytes = Encoding.UTF8.GetBytes(Operator);
            writer.Write(operatorNameBytes.Length);
            writer.Write(operatorNameBytes);
        }


        public override string ToString()
        {
            return "ArSetSampleInfoCommand " + SampleName;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetSampleInfoCommand command = o as ArSetSampleInfoCommand;
            CheckParameter.ForAsFailure(command);
            SampleName = command.SampleName;
            Operator = command.Operator;
        }

        public override object Clone()
        {
            ArSetSampleInfoCommand clone = new ArSetSampleInfoCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
