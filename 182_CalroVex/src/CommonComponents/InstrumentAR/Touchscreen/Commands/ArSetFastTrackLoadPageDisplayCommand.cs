/*
 * Serializes a page description after the base part: Title and Text as length-prefixed UTF-8, then
 * one byte per entry of ButtonsVisible, then one byte per entry of ButtonsEnabled, then a one-byte
 * flag and an 8-byte double. No array length is written, so the sizes of both arrays must already
 * be known at the other end. CopyFrom shares the array instances rather than copying them.
 */
using System.Text;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetFastTrackLoadPageDisplayCommand : ArSetMercuryCommand
    {
        #region Public Properties
        public string Title { get; set; }
        public string Text { get; set; }
        public bool[] ButtonsVisible { get; set; }
        public bool[] ButtonsEnabled { get; set; }
        public bool ShowTemperaturePrompt { get; set; }
        public double Temperature { get; set; }

        #endregion
        #region Constructor
        public ArSetFastTrackLoadPageDisplayCommand()
            : base(0x08010141, InstrumentCommandType.None, "ArSetFastTrackLoadPageDisplayCommand")
        {
        }
        #endregion
        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Title and Text must be non-null, because Encoding.UTF8.GetBytes throws on null.
            byte[] titleBytes = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleBytes.Length);
            writer.Write(titleBytes);
            
            byte[] textBytes = Encoding.UTF8.GetBytes(Text);
            writer.Write(textBytes.Length);
            writer.Write(textBytes);

            // Each bool takes one byte, 1 or 0. With three visible and three enabled flags this
            // writes six bytes and no count. A null array makes the foreach throw.
            foreach (var v in ButtonsVisible)
            {
                writer.Write(v);
            }

            foreach (var v in ButtonsEnabled)
            {
                writer.Write(v);
            }

            writer.Write(this.ShowTemperaturePrompt);
            // Temperature goes out as an 8-byte IEEE 754 double whether or not the prompt is
            // shown.
            writer.Write(this.Temperature);

        }

        public override string ToString()
        {
            // The name is followed by two spaces and then the Title.
            return "ArSetFastTrackLoadPageDisplayCommand  " + Title;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetFastTrackLoadPageDisplayCommand command = o as ArSetFastTrackLoadPageDisplayCommand;
            CheckParameter.ForAsFailure(command);
            this.Title = command.Title;
            this.Text = command.Text;
            // Arrays are reference types, so the clone and its source share the same
            // ButtonsEnabled and ButtonsVisible arrays. Changing an element in one shows in the
            // other.
            this.ButtonsEnabled = command.ButtonsEnabled;
            this.ButtonsVisible = command.ButtonsVisible;
            this.Temperature = command.Temperature;
            this.ShowTemperaturePrompt = command.ShowTemperaturePrompt;
        }

        public override object Clone()
        {
            ArSetFastTrackLoadPageDisplayCommand clone = new ArSetFastTrackLoadPageDisplayCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
