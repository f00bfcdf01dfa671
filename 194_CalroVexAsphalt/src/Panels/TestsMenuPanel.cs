using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// The Tests tab of the main panel: one button per test. A button selects its test to run
    /// ("Run.&lt;test&gt;"); only the tests chosen under "Tests to Display" are shown.
    /// </summary>
    public class TestsMenuPanel : UserControl
    {
        /// <summary>
        /// Test name (the run tag) and the name of its button image, in display order.
        /// </summary>
        private static readonly string[,] Tests =
        {
            { "OriginalBinder", "OriginalBinder" },
            { "RTFOResidue", "RTFOResidue" },
            { "PAVResidue", "PAVResidue" },
            { "CannonStandard", "CannonStandard" },
            { "MSCR", "HighStress" },
            { "HighStressRepeatedCreep", "HighStressRepeated" },
            { "LASTest", "LASTest" },
        };

        private readonly FlowLayoutPanel _buttonsPanel;
        private AsphaltActivities _activities;

        public TestsMenuPanel(AsphaltMain handler)
        {
            Handler = handler;
            Name = typeof(TestsMenuPanel).Name;
            MenuPanelButtons.PlaceBelowTabButtons(this);
            _buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(_buttonsPanel);

            for (int i = 0; i < Tests.GetLength(0); i++)
            {
                var button = MenuPanelButtons.Create(Tests[i, 0], Tests[i, 1], Tests[i, 0]);
                button.Click += OnButtonClick;
                _buttonsPanel.Controls.Add(button);
            }

            _activities = handler != null ? handler.Activities : null;
            if (_activities != null)
            {
                _activities.TestsToShowChanged += OnTestsToShowChanged;
            }
            ShowTestButtons();
        }

        private AsphaltMain Handler { get; set; }

        private void OnButtonClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null && Handler != null)
            {
                Handler.SetSelection(AsphaltAdd.AsphaltActivityType.Run + "." + (string)button.Tag);
            }
        }

        private void OnTestsToShowChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowTestButtons));
                return;
            }
            ShowTestButtons();
        }

        private void ShowTestButtons()
        {
            foreach (Control button in _buttonsPanel.Controls)
            {
                button.Visible = AsphaltActivities.GetShouldShowTest((string)button.Tag);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _activities != null)
            {
                _activities.TestsToShowChanged -= OnTestsToShowChanged;
                _activities = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Builds the image buttons of the menu panels.
    /// </summary>
    internal static class MenuPanelButtons
    {
        /// <summary>
        /// The height of the row of tab buttons at the top of the main panel.
        /// </summary>
        private const int TabButtonsHeight = 28;

        /// <summary>
        /// Places the panel in the main panel's area below its tab buttons, following resizes.
        /// </summary>
        public static void PlaceBelowTabButtons(Control panel)
        {
            panel.Location = new Point(0, TabButtonsHeight);
            panel.Size = new Size(900, 687 - TabButtonsHeight);
            panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        public static Button Create(string tag, string imageName, string text)
        {
            var button = new Button
            {
                Tag = tag,
                Text = text,
                Size = new Size(160, 160),
                Margin = new Padding(12),
                FlatStyle = FlatStyle.Flat,
                BackColor = Color.Transparent,
                ForeColor = MainAsphaltForm.PrimaryButtonColor,
                TextAlign = ContentAlignment.BottomCenter,
                ImageAlign = ContentAlignment.MiddleCenter,
                Image = AsphaltButton.GetAsphaltButton(imageName, MainAsphaltForm.PrimaryButtonColor)
            };
            button.FlatAppearance.BorderSize = 0;
            return button;
        }
    }
}
