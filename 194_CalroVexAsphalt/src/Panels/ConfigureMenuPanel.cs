using System;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// The Configure tab of the main panel: one button per configuration page. A button selects
    /// its page ("Configure.&lt;page number&gt;"), numbered as the configure panel numbers its
    /// pages.
    /// </summary>
    public class ConfigureMenuPanel : UserControl
    {
        /// <summary>
        /// Page number, button image name and title, in display order.
        /// </summary>
        private static readonly string[,] Pages =
        {
            { "1", "ApplicationSettings", "Application Settings" },
            { "2", "ReportSettings", "Report Settings" },
            { "3", "ConfigureTemp", "Temperature Calibration" },
            { "4", "ConfigureTests", "Test Settings" },
            { "7", "CommonSettings", "Common Settings" },
            { "8", "SelectTemplates", "Tests to Display" },
            { "9", "ConfigureCalendar", "Calibration Intervals" },
            { "10", "GeometrySettings", "Geometry Settings" },
        };

        public ConfigureMenuPanel(AsphaltMain handler)
        {
            Handler = handler;
            Name = typeof(ConfigureMenuPanel).Name;
            MenuPanelButtons.PlaceBelowTabButtons(this);
            var buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(buttonsPanel);

            for (int i = 0; i < Pages.GetLength(0); i++)
            {
                var button = MenuPanelButtons.Create(Pages[i, 0], Pages[i, 1], Pages[i, 2]);
                button.Click += OnButtonClick;
                buttonsPanel.Controls.Add(button);
            }
        }

        private AsphaltMain Handler { get; set; }

        private void OnButtonClick(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null && Handler != null)
            {
                Handler.SetSelection(AsphaltAdd.AsphaltActivityType.Configure + "." + (string)button.Tag);
            }
        }
    }
}
