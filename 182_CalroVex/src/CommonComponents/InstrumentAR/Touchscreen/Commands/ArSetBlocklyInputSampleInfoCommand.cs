using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using System.Text;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetMercuryCommand for Blockly "Input" block for setting the sample name and notes.
    /// </summary>
    public class ArSetBlocklyInputSampleInfoCommand : ArSetMercuryCommand
    {

        #region Public Properties
        /// <summary>
        /// State of the state machine for this block and dropping into the file.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string SampleName { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Operator { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Notes { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Create ArSetBlocklyInputSampleInfoCommand object.
        /// </summary>
        public ArSetBlocklyInputSampleInfoCommand()
            : base(CMD_ACT | CMD_BLOCKLY_INPUT_SAMPLE_INFO, InstrumentCommandType.Set,
                  "ArSetBlocklyInputSampleInfoCommand")
        {
            // The strings start empty, not null, because WriteToBinary encodes each one without a
            // null check.
            SampleName = string.Empty;
            Operator = string.Empty;
            Project = string.Empty;
            Notes = string.Empty;
           
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer,
            int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // State is the first payload field, ahead of all the strings.
            writer.Write((Int32)State);

            // Each string is an Int32 UTF-8 byte count followed by its bytes. An empty string is
            // just a zero count.
            byte[] sampleNameB = Encoding.UTF8.GetBytes(SampleName);
            writer.Write(sampleNameB.Length);
            writer.Write(sampleNameB);

            // The wire order is sample name, project, operator, notes. Project comes before
            // operator here.
            byte[] projectB = Encoding.UTF8.GetBytes(Project);
            writer.Write(projectB.Length);
            writer.Write(projectB);

            byte[] operatorB = Encoding.UTF8.GetBytes(Operator);
            writer.Write(operatorB.Length);
            writer.Write(operatorB);

            byte[] notesB = Encoding.UTF8.GetBytes(Notes);
            writer.Write(notesB.Length);
            writer.Write(notesB);

        }

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            return "ArSetBlocklyInputSampleInfoCommand " + State.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArSetBlocklyInputSampleInfoCommand rhs = o as ArSetBlocklyInputSampleInfoCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
            // Strings are immutable, so sharing the references is enough.
            State = rhs.State;
            SampleName = rhs.SampleName;
            Operator = rhs.Operator;
            Project = rhs.Project;
            Notes = rhs.Notes;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetBlocklyInputSampleInfoCommand clone = new ArSetBlocklyInputSampleInfoCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
