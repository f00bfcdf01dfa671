using System.Drawing;
using System.Windows.Forms;

namespace QCFramework
{
    /// <summary>
    /// The window a QC application runs in by itself: a status bar with the instrument type, name
    /// and status, back and home buttons, and the panel the pages are shown in.
    /// </summary>
    public class QCBasicMainForm : Form
    {
        public Label _instrumentTypeLabel;
        public Label _instrumentNameLabel;
        public Label _statusLabel;
        public Button _backButton;
        public Button _homeButton;
        public Panel _contentPanel;

        public QCBasicMainForm()
        {
            _instrumentTypeLabel = new Label { AutoSize = true, Dock = DockStyle.Left };
            _instrumentNameLabel = new Label { AutoSize = true, Dock = DockStyle.Left };
            _statusLabel = new Label { AutoSize = true, Dock = DockStyle.Right };
            var statusPanel = new Panel { Dock = DockStyle.Top, Height = 40, BackColor = Color.Gainsboro };
            statusPanel.Controls.Add(_statusLabel);
            statusPanel.Controls.Add(_instrumentNameLabel);
            statusPanel.Controls.Add(_instrumentTypeLabel);

            _backButton = new Button { Text = "Back", AutoSize = true, Dock = DockStyle.Left };
            _homeButton = new Button { Text = "Home", AutoSize = true, Dock = DockStyle.Left };
            var buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonPanel.Controls.Add(_homeButton);
            buttonPanel.Controls.Add(_backButton);

            _contentPanel = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };

            Controls.Add(_contentPanel);
            Controls.Add(buttonPanel);
            Controls.Add(statusPanel);
            ClientSize = new Size(1280, 800);
        }
    }
}
