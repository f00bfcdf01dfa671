using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Rheology.ARES.InstrumentAresG3
{
    /// <summary>
    /// Asks whether to go on with a test whose point count or point step is large, with a box
    /// that stops the question being asked again.
    /// </summary>
    internal class AresPointCountDialog
    {
        /// <summary>
        /// True when the user ticked the box in the last Show.
        /// </summary>
        public bool IsDoNotWarnAgainSet { get; private set; }

        /// <summary>
        /// Shows the message modally; OK goes on, Cancel stops the test.
        /// </summary>
        public DialogResult Show(string title, string message)
        {
            using (Form form = new Form())
            using (Label label = new Label())
            using (CheckBox doNotWarn = new CheckBox())
            using (Button ok = new Button())
            using (Button cancel = new Button())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);

                label.Text = message;
                label.AutoSize = true;
                label.MaximumSize = new Size(420, 0);
                label.Location = new Point(12, 12);

                doNotWarn.Text = Properties.Resources.CheckPoints_WarnAgain;
                doNotWarn.AutoSize = true;

                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;

                form.Controls.Add(label);
                form.PerformLayout();
                doNotWarn.Location = new Point(12, label.Bottom + 12);
                ok.Location = new Point(12, doNotWarn.Bottom + 12);
                cancel.Location = new Point(ok.Right + 8, ok.Top);
                form.Controls.Add(doNotWarn);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                DialogResult result = form.ShowDialog();
                IsDoNotWarnAgainSet = doNotWarn.Checked;
                return result;
            }
        }
    }
}
