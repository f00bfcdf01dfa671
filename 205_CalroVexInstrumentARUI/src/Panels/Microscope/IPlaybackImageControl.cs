using System.Drawing;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    /// <summary>
    /// A control a video player shows its frames in.
    /// </summary>
    public interface IPlaybackImageControl
    {
        /// <summary>
        /// Size of the displayed image; the player sets it to the frame size of the file.
        /// </summary>
        Size ImageSize { get; set; }

        void ShowImage(Image image, bool inError = false);

        void ShowError(string text);
    }
}
