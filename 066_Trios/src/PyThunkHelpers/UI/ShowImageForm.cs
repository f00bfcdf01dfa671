/*
 * Displays one image file for a script in a resizable window with an OK button, scaling the
 * picture to the window while keeping its proportions. ShowImage hands LoadImage to the
 * modal-dialog wrapper to fill the form, and the form disposes the loaded bitmap when it is
 * disposed.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using static CalroVex.Utils.MainApp;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>Shows an image file for a script, scaled to fit, until the user closes it.</summary>
    public class ShowImageForm : Form
    {
        private readonly PictureBox _picture;

        public ShowImageForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            Width = 800;
            Height = 600;

            _picture = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            var close = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(close);

            // The picture is added before the button strip so the strip takes the bottom edge
            // first and the picture fills what is left.
            Controls.Add(_picture);
            Controls.Add(buttons);
            // The one button serves as both accept and cancel, so Enter and Escape both close the
            // form with OK.
            AcceptButton = close;
            CancelButton = close;
        }

        /// <summary>Shows the image file modally over the main form.</summary>
        public static void ShowImage(string imageFileName)
        {
            using (var wrapper = DialogWrapper.CreateFromForm(new ShowImageForm()))
            {
                wrapper.ShowDialog(
                    App.MainForm,
                    f => f.LoadImage(imageFileName),
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_ShowImageForm_PromptShowImage(imageFileName));
            }
        }

        private void LoadImage(string imageFileName)
        {
            // Only the file name, without its folder, becomes the title.
            Text = Path.GetFileName(imageFileName);
            // Loaded through a copy so the file is not kept locked while the form is open.
            using (var image = Image.FromFile(imageFileName))
            {
                _picture.Image = new Bitmap(image);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A PictureBox does not dispose an image assigned to it, so the bitmap made in
            // LoadImage is released here.
            if (disposing)
                _picture.Image?.Dispose();
            base.Dispose(disposing);
        }
    }
}
