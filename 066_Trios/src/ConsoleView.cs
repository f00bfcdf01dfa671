/*
 * Routes Console and Debug output into a RichTextBox on a form. The constructor builds a
 * TextBoxStreamWriter around the box, installs it as Console.Out, and adds a trace listener that
 * writes to that same Console.Out, so both kinds of output reach the box. The writer buffers
 * characters until a newline, then sends the whole line to the box, hopping to the UI thread when
 * needed and trimming old text to keep the box bounded. Disposing the form detaches the writer
 * from the box and removes and disposes the listener.
 */
using System;
using System.Windows.Forms;

namespace Trios
{
    /// <summary>
    /// Only Write(char) is overridden; the base TextWriter's string and array overloads end up
    /// calling Write(char), so all text passes through the line buffer below.
    /// </summary>
    public class TextBoxStreamWriter : System.IO.TextWriter
    {
        private RichTextBox _output = null;
        /// <summary>
        /// Holds the characters of the current, unfinished line; nothing reaches the box until a
        /// '\n' arrives.
        /// </summary>
        private string textLine = "";

        public TextBoxStreamWriter(RichTextBox output)
        {
            _output = output;
        }

        public override void Write(char value)
        {
            base.Write(value);
            // The newline itself is kept in the line, so each append ends a line in the box; a
            // preceding '\r' is already in the buffer as well.
            if (value == '\n')
            {
                textLine += value.ToString();

                if (_output != null)
                {
                    // Writes from another thread are marshalled to the control's UI thread with
                    // BeginInvoke, which is given its own copy of the line.
                    if (_output.InvokeRequired)
                    {
                        var line = textLine;
                        _output.BeginInvoke(new MethodInvoker(() =>
                        {
                            WriteTextSafely(line);
                        }));
                    }
                    else
                        WriteTextSafely(textLine);
                }

                // The buffer is cleared whether or not a box is attached, so lines written while
                // _output is null are dropped, not saved.
                textLine = "";
            }
            else
            {
                textLine += value.ToString();
            }
        }

        private void WriteTextSafely(string textLine)
        {
            // Caps the box at 100000 characters. On overflow, the oldest 10000 characters are
            // dropped before appending, or as many as the pending line holds if that is longer,
            // but never more than the box holds.
            // Example: 95000 in the box plus a 6000-character line exceeds the cap, so 10000 go
            // and 91000 remain.
            var pendingLength = textLine.Length;
            var textLength = _output.Text.Length + pendingLength;
            var maxLength = 100000;

            if (textLength > maxLength)
            {
                var removeLength = 10000;
                if (pendingLength > removeLength)
                {
                    // deal when console writing text length greater than removeLength
                    removeLength = pendingLength;
                }

                // Math.Min keeps Remove within the current text: with 3000 characters in the box
                // and a 120000-character line, removeLength becomes 120000 but only 3000 are
                // removed, leaving just the new line.
                var text = _output.Text.Remove(0, Math.Min(removeLength, _output.Text.Length)) + textLine;

                _output.Text = text;
            }
            else
                _output.AppendText(textLine);

            // The view only scrolls to the end when nothing is selected, so a user's selection is
            // left in place while output keeps arriving.
            if (_output.SelectedText == string.Empty)
            {
                _output.SelectionStart = _output.Text.Length;
                _output.ScrollToCaret();
            }
        }

        /// <summary>
        /// Once _output is null, later newlines skip every UI call; the form calls this from
        /// Dispose.
        /// </summary>
        public void CleanUpForDispose()
        {
            _output = null;
        }

        /// <summary>
        /// TextWriter requires this override; the text itself goes to the control as .NET strings.
        /// </summary>
        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }
    }

    public class ConsoleView : Form
    {
        private System.Diagnostics.TextWriterTraceListener _listener;
		private RichTextBox richTextBox1;
        System.IO.TextWriter _writer = null;

        public ConsoleView()
        {
            InitializeComponent();
            
            _writer = new TextBoxStreamWriter(richTextBox1);
            // From here on, Console output from any thread goes to this writer.
            Console.SetOut(_writer);

            // The listener is built on Console.Out after SetOut, so Debug messages take the same
            // path into the box.
            _listener = new System.Diagnostics.TextWriterTraceListener(Console.Out);
            System.Diagnostics.Debug.Listeners.Add(_listener);
        }

        /// <summary>
        /// The writer is detached from the box before the listener is removed from Debug.Listeners
        /// and disposed, so Debug output stops reaching the disposed listener.
        /// </summary>
        private void CleanUpForDispose()
        {
            ((TextBoxStreamWriter)_writer).CleanUpForDispose();
            _writer = null;

            System.Diagnostics.Debug.Listeners.Remove(_listener);
            _listener.Dispose();
            _listener = null;
        }

        #region OSC code
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // Runs on both dispose paths, whatever the disposing flag.
            CleanUpForDispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// richTextBox1
			// 
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(0, 0);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(800, 450);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			// 
			// ConsoleView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.richTextBox1);
			this.Name = "ConsoleView";
			this.Text = "ConsoleView";
			this.ResumeLayout(false);

        }
        #endregion
    }
}
