using System;
using System.Collections;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdSetMultiSensorsActiveCommand (16842783/0x0101001F)
    /// </summary>
    public class DSCCmdSetMultiSensorsActiveCommand : MercuryCommand
    {

        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdSetMultiSensorsActiveCommand()
            : base(16842783u, InstrumentCommandType.Action, "DSCCmdSetMultiSensorsActiveCommand")
        {
        }


        /// <summary>
        /// State of Sample Sensor A
        /// </summary>
        public bool UseSampleA { get; set; }

        /// <summary>
        /// State of Sample Sensor B
        /// </summary>
        public bool UseSampleB { get; set; }

        /// <summary>
        /// State of Sample Sensor C
        /// </summary>
        public bool UseSampleC { get; set; }

        /// <summary>
        /// Encode contents of command to binary for transmission to instrument
        /// </summary>
        /// <param name="writer">stream to write contents to</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write the standard header.
            base.WriteToBinary(writer, instrumentVersion);

            // We want to represent a 32 bit value. This is the best way to do it in C#.
            var firstWordInBits = new BitArray(32);
            // Bits 0, 1 and 2 hold the A, B and C flags; the other 29 bits stay false.
            firstWordInBits[0] = UseSampleA;
            firstWordInBits[1] = UseSampleB;
            firstWordInBits[2] = UseSampleC;

            // We need to send only the first byte out. The flags in the remaining 
            // bits don't mean anything right now, but we can send those in the 
            // future when we need to.
            byte numByte = 0;
            // runningCount always equals i, so bit i of the BitArray becomes bit i of the byte.
            // With A and C set, the byte is 0b101 = 5.
            byte runningCount = 0;
            for (int i = 0; i < 8; i++)
            {
                if (firstWordInBits[i])
                {
                    numByte |= (byte)(1 << runningCount);
                }
                runningCount++;
            }

            // Write the first byte.
            writer.Write(numByte);

            // Write the 3 remaining bytes of the word.
            writer.Write(new byte[3]);
        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            return "DSCCmdSetMultiSensorsActiveCommand";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);

            CheckParameter.ForNull(o, "o");
            DSCCmdSetMultiSensorsActiveCommand response = o as DSCCmdSetMultiSensorsActiveCommand;
            CheckParameter.ForAsFailure(response, "DSCCmdSetMultiSensorsActiveCommand");
            // The three sensor flags are the only fields this command adds to the base contents.
            UseSampleA = response.UseSampleA;
            UseSampleB = response.UseSampleB;
            UseSampleC = response.UseSampleC;

        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdSetMultiSensorsActiveCommand newInstance = new DSCCmdSetMultiSensorsActiveCommand();
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
