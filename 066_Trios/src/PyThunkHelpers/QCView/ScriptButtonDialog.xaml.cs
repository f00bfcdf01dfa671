/*
 * Runs the dialog for defining a script button: the user picks a script file, label, description,
 * icon and, for non-toolbar buttons, a color, while SampleButton previews the result. OnLoaded
 * sizes the preview and moves both selectors to the entries matching the preview's current image
 * and color, appending those to the shared lists when absent. After that, selector changes and
 * text edits update the preview directly. Add closes with a true DialogResult only when the script
 * path names an existing file, and ToolbarButtonImage turns the preview image into a 48 by 48
 * PNG-backed bitmap for the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Trios.Properties;
using CalroVex.Utils;
using Microsoft.Win32;

namespace Trios.PyThunkHelpers.QCView
{
    /// <summary>
    /// Interaction logic for ScriptButtonDialog.xaml
    /// </summary>
    public partial class ScriptButtonDialog : Window
    {
        /// <summary>
        /// Stays true until OnLoaded ends, so the selector handlers ignore the index changes
        /// OnLoaded makes itself and leave the preview image and color it sets untouched.
        /// </summary>
        bool inLoaded = true;
        public BitmapImage ButtonImage { get; set; }
        /// <summary>
        /// Returns null when the preview has no image; otherwise the image is shrunk to 48 by 48,
        /// encoded as PNG and reloaded as a System.Drawing bitmap.
        /// </summary>
        public System.Drawing.Image ToolbarButtonImage
        {
            get
            {
                System.Drawing.Image image = null;
                if (SampleButton.ButtonImage != null)
                {
                    using (var memStream = new MemoryStream())
                    {
                        PngBitmapEncoder bitmapEncoder = new PngBitmapEncoder();
                        bitmapEncoder.Frames.Add(BitmapFrame.Create(QCScriptButton.CreateResizedImage(SampleButton.ButtonImage, 48, 48, 0)));
                        bitmapEncoder.Save(memStream);
                        // The bitmap gets a stream of its own that stays open for its life, and
                        // keeps its PNG format for a later save.
                        image = new System.Drawing.Bitmap(new MemoryStream(memStream.ToArray()));
                    }
                }
                return image;
            }
        }

        /// <summary>
        /// When true, OnLoaded sets up the toolbar layout: no color selector, a 100 by 130 preview
        /// without background, and 48-pixel icons instead of 256-pixel ones.
        /// </summary>
        public bool ToolbarButton { get; internal set; }

        public ScriptButtonDialog()
        {
            InitializeComponent();
            SampleButton.IsEnabled = false;
        }

        private void OnIconPathClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "*.jpg;*.png;*.gif;*.bmp";
            openFileDialog.Filter = "Image Files|*.jpg;*.png;*.gif;*.bmp|All files (*.*)|*.*";
            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                if (System.IO.File.Exists(openFileDialog.FileName))
                {
                    try
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.UriSource = new Uri(openFileDialog.FileName);
                        bitmap.EndInit();

                        // The chosen picture is scaled to 256 by 256, and the selector then moves
                        // to its index, which GetIndexOfIcon appends to the icon list when the
                        // image is not already there.
                        SampleButton.ButtonImage = QCScriptButton.CreateResizedImage(bitmap, 256, 256, 0);
                        ImageSelector.SelectedIndex = IconBrushesToList.GetIndexOfIcon(SampleButton.ButtonImage);
                    }
                    catch { }
                }
            }
        }

        private void OnScriptPath(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "*.tpy";
            openFileDialog.Filter = "AutoPilot Script files (*.tpy)|*.tpy|Python Script files (*.py)|*.py";
            if (openFileDialog.ShowDialog().GetValueOrDefault())
            {
                if (System.IO.File.Exists(openFileDialog.FileName))
                {
                    ScriptPathTextBox.Text = openFileDialog.FileName;
                }
            }
        }
        private void OnAddClick(object sender, RoutedEventArgs e)
        {
            // Only an existing file closes the dialog; otherwise a message box is shown and the
            // dialog stays open so the path can be corrected.
            if (System.IO.File.Exists(ScriptPathTextBox.Text))
            {
                DialogResult = true;
                Close();
            }
            else
            {
                TAMessageBox.Show(Trios.Properties.Resources.QCViewButtonClickFileError, "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Asterisk, "");
            }
        }
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The null check covers text changes raised before SampleButton has been assigned.
            if (SampleButton != null)
                SampleButton.ButtonText = (sender as TextBox).Text;
        }

        private void ButtonDescriptionTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SampleButton != null)
                SampleButton.ButtonDescriptionText = (sender as TextBox).Text;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (ToolbarButton)
            {
                ColorSelector.Visibility = Visibility.Collapsed;
                ColorSelectorLabel.Visibility = Visibility.Collapsed;

                SampleButton.Width = 100;
                SampleButton.Height = 130;
                SampleButton.NoBackground = true;

                // An existing preview image is looked up, and appended if new, so the selector
                // shows it; with no image, the first icon is used. The preview is then rebuilt
                // from the selected list entry at the layout's icon size.
                ImageSelector.SelectedIndex = SampleButton.ButtonImage != null ? IconBrushesToList.GetIndexOfIcon(SampleButton.ButtonImage) : 0;
                SampleButton.ButtonImage = QCScriptButton.CreateResizedImage(IconBrushesToList.Brushes.ElementAt(ImageSelector.SelectedIndex).ImageSource, 48, 48, 0);
            }
            else
            {
                ImageSelector.SelectedIndex = SampleButton.ButtonImage != null ? IconBrushesToList.GetIndexOfIcon(SampleButton.ButtonImage) : 0;
                SampleButton.ButtonImage = QCScriptButton.CreateResizedImage(IconBrushesToList.Brushes.ElementAt(ImageSelector.SelectedIndex).ImageSource, 256, 256, 0);
                // Color works the same way: the preview's current color is found or appended, and
                // the preview then takes its color from that list entry.
                ColorSelector.SelectedIndex = ColorBrushesToList.GetIndexOfColor(SampleButton.ButtonColor);
                SampleButton.ButtonColor = ColorBrushesToList.Brushes.ElementAt(ColorSelector.SelectedIndex).Color;
            }
            // Cleared last, so only later selections reach the handlers below.
            inLoaded = false;
        }

        private void ImageSelector_SelectedIndexChanged(object sender, SelectedImageEventArgs e)
        {
            // Indexes past the end of the icon list are ignored; icons are scaled to 48 for
            // toolbar buttons and 256 otherwise.
            if (e.Index < IconBrushesToList.Brushes.Count() && !inLoaded)
                SampleButton.ButtonImage = QCScriptButton.CreateResizedImage(
                    IconBrushesToList.Brushes.ElementAt(e.Index).ImageSource,
                    ToolbarButton ? 48 : 256,
                    ToolbarButton ? 48 : 256,
                    0);
        }

        private void ColorSelector_SelectedIndexChanged(object sender, SelectedImageEventArgs e)
        {
            if (e.Index < ColorBrushesToList.Brushes.Count() && !inLoaded)
                SampleButton.ButtonColor = ColorBrushesToList.Brushes.ElementAt(e.Index).Color;
        }
    }
}
