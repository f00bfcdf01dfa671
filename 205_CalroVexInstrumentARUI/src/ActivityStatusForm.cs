/*
 * Builds a fixed-size 360 by 90 dialog whose one label fills the client area and centres its text;
 * assigning ActivityStatus copies the status's Title into the caption and its Text into the label.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Modeless window showing the Title (as its caption) and the Text of a running activity.
    /// The instrument closes it through CloseStatusForm when the activity is over.
    /// </summary>
    internal class ActivityStatusForm : Form
    {
        private readonly Label textLabel;

        private IActivityStatus activityStatus;

        public ActivityStatusForm()
        {
            this.textLabel = new Label();
            // Layout is suspended while the label and size are set, so it runs once at
            // ResumeLayout.
            this.SuspendLayout();
            this.textLabel.Dock = DockStyle.Fill;
            this.textLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.textLabel);
            this.ClientSize = new Size(360, 90);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ActivityStatusForm";
            this.ResumeLayout(false);
        }

        public IActivityStatus ActivityStatus
        {
            get
            {
                return this.activityStatus;
            }
            set
            {
                // The strings are copied at assignment, so later changes to the status object show
                // only after it is assigned again; null clears both to empty.
                this.activityStatus = value;
                this.Text = value != null ? value.Title : string.Empty;
                this.textLabel.Text = value != null ? value.Text : string.Empty;
            }
        }
    }
}
