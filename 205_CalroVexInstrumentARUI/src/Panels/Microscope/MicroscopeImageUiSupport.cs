/*
 * Keeps one list of registered MicroscopePlaybackControl instances and pushes shared image
 * settings (palette, line colour, line width, zoom) to them from the panel's combo boxes and
 * button. Settings are read from and written back to the application Settings on each change, so
 * the choices carry over between runs. AddControl must be called before InitializeImageSettings;
 * otherwise the stored line settings reach no control and the line combos are not seeded.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;
using Settings = CalroVex.Rheology.AR.InstrumentARUI.Properties.Settings;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    internal class MicroscopeImageUiSupport
    {
        public MicroscopeImageUiSupport()
        {
            // Gray is only a starting value; LoadImageSettings replaces it with the stored
            // palette.
            ColorPalette = new FalseColorPalette {CurrentPalette = FalseColorPalette.PaletteType.Gray};
        }


        public FalseColorPalette ColorPalette { get; private set; }


        public void AddControl(MicroscopePlaybackControl control)
        {
            _controls.Add(control);
        }


        public void InvalidateControls()
        {
            foreach (MicroscopePlaybackControl control in _controls)
            {
                // Invalidate marks the control for repaint and Refresh forces the repaint at once
                // rather than waiting for the message loop.
                control.Invalidate();
                control.Refresh();
            }
        }


        public void InitializeImageSettings(ComboBox drawOverlayComboBox, ComboBox falseColorComboBox,
            ColorPickerComboBox lineColorComboBox, ComboBox lineWidthComboBox)
        {
            // Runs before the combos are filled, so CurrentPalette already holds the stored
            // palette; selecting it below raises the false-colour handler, which saves the same
            // value again.
            LoadImageSettings();

            falseColorComboBox.Items.AddRange(ColorPalette.PaletteNames);
            falseColorComboBox.SelectedIndex = (int) ColorPalette.CurrentPalette;

            // The first registered control seeds the colour and width combos; with none registered
            // they keep their designer defaults. Width 3 maps to index 2.
            MicroscopePlaybackControl firstControl = _controls.Count > 0 ? _controls[0] : null;
            if (firstControl != null)
            {
                lineColorComboBox.Color = firstControl.ImageControl.LineColor;
                lineWidthComboBox.SelectedIndex = firstControl.ImageControl.LineWidth - 1;
            }
            lineColorComboBox.SelectedIndex = 0;
            drawOverlayComboBox.SelectedIndex = 0;

            drawOverlayComboBox.FixWidthGrowOnly(25);
            lineWidthComboBox.FixWidthGrowOnly(25);
            falseColorComboBox.FixWidthGrowOnly(25);
        }


        public void FalseColorComboBoxSelectedIndexChanged(int selectedIndex)
        {
            // The index is used as the PaletteType value, so PaletteNames must list the palettes
            // in enum order.
            ColorPalette.CurrentPalette = (FalseColorPalette.PaletteType) selectedIndex;
            Settings.Default.ImageFalseColor = selectedIndex;
            Settings.Default.Save();
        }


        public void LineWidthComboBoxSelectedIndexChanged(int selectedIndex)
        {
            // Index 0 gives width 1; the setting stores the index, not the width.
            var lineWidth = selectedIndex + 1;

            Settings.Default.ImageLineWidth = selectedIndex;
            Settings.Default.Save();

            foreach (MicroscopePlaybackControl control in _controls)
            {
                control.ImageControl.LineWidth = lineWidth;
            }
        }


        public void LineColorComboBoxSelectedColorChanged(ColorPickerComboBox lineColorComboBox)
        {
            Color color = lineColorComboBox.Color;

            Settings.Default.ImageLineColor = color;
            Settings.Default.Save();

            foreach (MicroscopePlaybackControl control in _controls)
            {
                control.ImageControl.LineColor = color;
            }
        }


        public void ZoomButtonClick(IMicroscopeImageControl imageControl, Button zoomButton)
        {
            // Toggles: any active or finished zoom is ended, otherwise a new zoom starts, and the
            // button text shows the next action.
            if (imageControl.IsZooming || imageControl.IsZoomed)
            {
                imageControl.EndZoom();
                zoomButton.Text = Resources.ZoomButtonText;
            }
            else
            {
                imageControl.StartZoom();
                zoomButton.Text = Resources.EndZoomButtonText;
            }
        }


        /// <summary>
        /// Changes no button text; callers can use UpdateZoomButton afterwards to derive the text
        /// from IsZooming and IsZoomed.
        /// </summary>
        public void EndZoom()
        {
            foreach (MicroscopePlaybackControl control in _controls)
            {
                control.ImageControl.EndZoom();
            }
        }


        public void UpdateZoomButton(IMicroscopeImageControl imageControl, Button zoomButton)
        {
            zoomButton.Text = imageControl.IsZooming || imageControl.IsZoomed
                ? Resources.EndZoomButtonText
                : Resources.ZoomButtonText;
        }


        private void LoadImageSettings()
        {
            var imageFalseColor = Settings.Default.ImageFalseColor;
            ColorPalette.CurrentPalette = (FalseColorPalette.PaletteType) imageFalseColor;

            Color imageLineColor = Settings.Default.ImageLineColor;
            // The setting holds the combo index, so a stored 2 becomes width 3.
            var imageLineWidth = Settings.Default.ImageLineWidth + 1;
            foreach (MicroscopePlaybackControl control in _controls)
            {
                control.ImageControl.LineColor = imageLineColor;
                control.ImageControl.LineWidth = imageLineWidth;
            }
        }


        /// <summary>
        /// Registration order matters: index 0 supplies the initial line colour and width shown in
        /// the combos.
        /// </summary>
        private readonly System.Collections.Generic.List<MicroscopePlaybackControl> _controls =
            new System.Collections.Generic.List<MicroscopePlaybackControl>();
    }
}
