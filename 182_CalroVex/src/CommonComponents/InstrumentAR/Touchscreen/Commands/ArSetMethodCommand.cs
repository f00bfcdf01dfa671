/*
 * Sends method steps to the touchscreen, each a GUID with its UTF-8 text, keeping the stream
 * position within 1000 bytes. WriteToBinary writes a count placeholder, adds as many whole steps
 * as fit, then seeks back to record how many were sent and whether that was all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetMethodCommand : ArSetMercuryCommand
    {
        public ArSetMethodCommand() :
            base(134283569, InstrumentCommandType.Set, nameof(ArSetMethodCommand))
        {
            RunningStepId = Guid.Empty;
            Method = new List<string>();
            StepIds = new List<Guid>();
            StartIndex = 0;
        }

        public int StartIndex { get; set; }
        public List<string> Method { get; set; }
        public List<Guid> StepIds { get; set; }
        public Guid RunningStepId { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Steps pair with ids by index, so null lists or unequal counts send only the version
            // and sender header.
            if (StepIds == null || Method == null || StepIds.Count != Method.Count)
                return;

            // Saved so the count and completeness flag can be overwritten after the loop; the
            // stream must support seeking.
            int position = (int) writer.BaseStream.Position;
            int sendCount = 0;

            //we dont know how many get sent, we write them at the end
            writer.Write(0);
            //Adding true for legacy communication
            writer.Write(true);

            writer.Write(StartIndex);
            writer.Write(RunningStepId.ToByteArray());
            for (var i = 0; i < StepIds.Count; i++)
            {
                byte[] methodArray = Encoding.UTF8.GetBytes(Method[i]);
                // Each step costs 16 bytes of GUID, 4 of length and its text bytes. Example:
                // starting at position 0, the fixed part ends at 33, so a 100-byte step needs 33 +
                // 120 = 153, which fits.
                int messageLength = methodArray.Length + 20; //a 1000 byte buffer is used to send responses, we need to check if we will go over that

                //if this next command goes over that buffer
                if (writer.BaseStream.Position + messageLength > 1000) break;

                writer.Write(StepIds[i].ToByteArray());
                writer.Write(methodArray.Length);
                writer.Write(methodArray);
                sendCount++;
            }

            // Overwrites the zero count and the placeholder flag; the true written earlier becomes
            // false when any step was left out.
            writer.Seek(position, SeekOrigin.Begin);
            writer.Write(sendCount);
            //if we were able to send all the commands
            writer.Write(sendCount == StepIds.Count);

            writer.Seek(0, SeekOrigin.End);
        }

        public override string ToString()
        {
            return nameof(ArSetMethodCommand) + " " + GetMethodString();
        }

        private string GetMethodString()
        {
            var sb = new StringBuilder();
            foreach (string command in Method)
            {
                sb.Append(command);
                sb.Append('\n');
            }

            return sb.ToString().Trim(new char[] {'\n'});
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var command = o as ArSetMethodCommand;
            CheckParameter.ForAsFailure(command, nameof(command));

            // Lists are assigned by reference, so the clone and the original share the same Method
            // and StepIds objects.
            Method = command.Method;
            StepIds = command.StepIds;
            StartIndex = command.StartIndex;
            RunningStepId = command.RunningStepId;
        }

        public override object Clone()
        {
            var clone = new ArSetMethodCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
