using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using System.Text;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetMercuryCommand for Blockly "Input" block for showing a prompt with a pair of buttons.
    /// </summary>
    public class ArSetBlocklyInputButtonPairCommand : ArSetMercuryCommand
    {

        #region Public Properties
        /// <summary>
        /// State of the state machine for this block and dropping into the file.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Button1Text { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Button2Text { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Text to be displayed for the block.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// For testing.
        /// </summary>
        public int ReturnSelection { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Create ArSetBlocklyInputButtonPairCommand object.
        /// </summary>
        public ArSetBlocklyInputButtonPairCommand()
            : base(CMD_ACT | CMD_BLOCKLY_INPUT_BUTTON_PAIR, InstrumentCommandType.Set,
                  "ArSetBlocklyInputButtonPairCommand")
        {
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
            // State and ReturnSelection come first as two Int32 values, which matches the
            // response's read order.
            writer.Write((Int32)State);
            writer.Write((Int32)ReturnSelection);

            // The strings are written in the order title, prompt, button 1, button 2, each as an
            // Int32 byte count followed by UTF-8 bytes.
            byte[] titleB = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleB.Length);
            writer.Write(titleB);

            byte[] promptB = Encoding.UTF8.GetBytes(Prompt);
            writer.Write(promptB.Length);
            writer.Write(promptB);

            byte[] button1B = Encoding.UTF8.GetBytes(Button1Text);
            writer.Write(button1B.Length);
            writer.Write(button1B);

            byte[] button2B = Encoding.UTF8.GetBytes(Button2Text);
            writer.Write(button2B.Length);
            writer.Write(button2B);

        }

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            return "ArSetBlocklyInputButtonPairCommand " + State.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArSetBlocklyInputButtonPairCommand rhs = o as ArSetBlocklyInputButtonPairCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
            State = rhs.State;
            Button1Text = rhs.Button1Text;
            Button2Text = rhs.Button2Text;
            // All six fields are copied; strings are shared by reference.
            ReturnSelection = rhs.ReturnSelection;
            Title = rhs.Title;
            Prompt = rhs.Prompt;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetBlocklyInputButtonPairCommand clone = new ArSetBlocklyInputButtonPairCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
