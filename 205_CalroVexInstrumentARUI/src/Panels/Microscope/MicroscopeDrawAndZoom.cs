/*
 * Ties a panel of overlay, false-colour, line-colour, line-width and zoom controls to the shared
 * MicroscopeImageUiSupport and to the image control of MicroscopePlaybackControl. Each handler
 * forwards the control's new value to ImageSettingsSupport or straight to ImageControl. Both
 * properties must be assigned before InitializeSettings, because the selections made there raise
 * the same handlers.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    internal partial class MicroscopeDrawAndZoom : UserControl
    {
        public MicroscopeDrawAndZoom()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before InitializeSettings: selecting the first overlay there raises
        /// comboBoxDrawOverlay_SelectedIndexChanged, which reads ImageControl through this
        /// property.
        /// </summary>
        internal MicroscopePlaybackControl MicroscopePlaybackControl { get; set; }
        internal MicroscopeImageUiSupport ImageSettingsSupport { get; set; }

        public event EventHandler FalseColorChanged;


        public void InitializeSettings()
        {
            ImageSettingsSupport.InitializeImageSettings(comboBoxDrawOverlay, falseColorComboBox, lineColorComboBox, lineWidthComboBox);
        }


        public void ShowMicroscope()
        {
        }

        public void ClearOverlay()
        {
            // Changing the index raises SelectedIndexChanged, so the image control's overlay is
            // reset through the handler rather than directly.
            comboBoxDrawOverlay.SelectedIndex = (int)MicroscopeDrawOverlay.None;
        }


        public void UpdateZoomButton()
        {
            ImageSettingsSupport.UpdateZoomButton(MicroscopePlaybackControl.ImageControl, zoomButton);
        }


        private void comboBoxDrawOverlay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is cast straight to the enum, so combo item i must be
            // MicroscopeDrawOverlay value i.
            var overlay = (MicroscopeDrawOverlay) comboBoxDrawOverlay.SelectedIndex;
            MicroscopePlaybackControl.ImageControl.Overlay = overlay;
        }


        private void zoomButton_Click(object sender, EventArgs e)
        {
            ImageSettingsSupport.ZoomButtonClick(MicroscopePlaybackControl.ImageControl, zoomButton);
        }

        private void falseColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageSettingsSupport.FalseColorComboBoxSelectedIndexChanged(falseColorComboBox.SelectedIndex);
            // Raised only after the palette has been switched and saved, so listeners see the new
            // palette.
            FalseColorChanged?.Invoke(this, EventArgs.Empty);
        }

        private void lineWidthComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageSettingsSupport.LineWidthComboBoxSelectedIndexChanged(lineWidthComboBox.SelectedIndex);
        }


        private void lineColorComboBox_SelectedColorChanged(object sender, EventArgs e)
        {
            ImageSettingsSupport.LineColorComboBoxSelectedColorChanged(lineColorComboBox);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
