using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// The window shown while the program starts: the program's name and a line telling what
    /// startup is doing. The description may be set from the startup thread.
    /// </summary>
    public class Splash : Form
    {
        private readonly Label _titleLabel;
        private readonly Label _descriptionLabel;

        public Splash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(480, 200);

            _titleLabel = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Font.FontFamily, 20F, FontStyle.Bold),
                Text = Application.ProductName
            };
            _descriptionLabel = new Label
            {
                Dock = DockStyle.Bottom,
                Height = 40,
                TextAlign = ContentAlignment.MiddleCenter
            };
            Controls.Add(_titleLabel);
            Controls.Add(_descriptionLabel);
        }

        /// <summary>
        /// Shows what startup is doing; from another thread the text is set on the window's
        /// thread.
        /// </summary>
        public void SetDescriptionText(string text)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetDescriptionText(text)));
                return;
            }
            _descriptionLabel.Text = text;
            _descriptionLabel.Refresh();
        }
    }
}
