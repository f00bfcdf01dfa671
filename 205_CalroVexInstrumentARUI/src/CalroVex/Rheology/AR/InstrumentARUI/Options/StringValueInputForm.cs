/*
 * Builds a fixed-size dialog with a label, a text box and OK and Cancel buttons at fixed pixel
 * positions; the buttons' DialogResult values close it when shown with ShowDialog, after which the
 * caller checks the result and reads the text through GetValue.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Rheology.AR.InstrumentARUI.Options
{
  /// <summary>
  /// Dialog asking for one line of text: the title is the caption, the message labels the box, and
  /// the box starts with the initial value. OK returns DialogResult.OK; GetValue gives the text.
  /// </summary>
  public class StringValueInputForm : Form
  {
    private readonly Label _messageLabel;
    private readonly TextBox _valueTextBox;
    private readonly Button _okButton;
    private readonly Button _cancelButton;

    public StringValueInputForm ( string title , string message , string initialValue )
    {
      this._messageLabel = new Label ();
      this._valueTextBox = new TextBox ();
      this._okButton = new Button ();
      this._cancelButton = new Button ();
      this.SuspendLayout ();

      this._messageLabel.AutoSize = true;
      this._messageLabel.Location = new Point ( 12 , 12 );
      this._messageLabel.Text = message;

      // The box runs from x 12 to 12 + 296 = 308, the same right edge as the Cancel button at 233
      // + 75, inside the 320-wide client area.
      this._valueTextBox.Location = new Point ( 12 , 32 );
      this._valueTextBox.Size = new Size ( 296 , 20 );
      this._valueTextBox.Text = initialValue;

      this._okButton.Location = new Point ( 152 , 64 );
      this._okButton.Size = new Size ( 75 , 23 );
      this._okButton.Text = "OK";
      // Setting DialogResult on a button makes its click close a ShowDialog window with that
      // result, with no click handler.
      this._okButton.DialogResult = DialogResult.OK;

      this._cancelButton.Location = new Point ( 233 , 64 );
      this._cancelButton.Size = new Size ( 75 , 23 );
      this._cancelButton.Text = "Cancel";
      this._cancelButton.DialogResult = DialogResult.Cancel;

      // Enter presses OK and Escape presses Cancel.
      this.AcceptButton = this._okButton;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new Size ( 320 , 99 );
      this.Controls.Add ( this._messageLabel );
      this.Controls.Add ( this._valueTextBox );
      this.Controls.Add ( this._okButton );
      this.Controls.Add ( this._cancelButton );
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = title;
      this.ResumeLayout ( false );
      this.PerformLayout ();
    }

    /// <summary>
    /// The text in the box.
    /// </summary>
    public string GetValue ()
    {
      // Returns the box text whichever button closed the form, so the caller checks for
      // DialogResult.OK before using it.
      return this._valueTextBox.Text;
    }
  }
}
