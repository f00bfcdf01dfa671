using System.Windows.Forms;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// The video capture control as the camera panel hosts it: opened on a named camera and video
    /// format, and laid out in place of the panel's placeholder.
    /// </summary>
    public class VideoCaptureControlEx : VideoCaptureControl
    {
        public VideoCaptureControlEx()
        {
        }

        /// <summary>
        /// The camera is opened when the control loads; a format index of -1 keeps the default
        /// format.
        /// </summary>
        public VideoCaptureControlEx(string cameraName, int videoFormatIndex)
        {
            _cameraName = cameraName;
            _currentVideoFormatIndex = videoFormatIndex;
        }

        /// <summary>
        /// Takes the placeholder's place: its dock, location, size, tab index and anchor.
        /// </summary>
        public void SetupLivePanel(Control placeholder)
        {
            BorderStyle = BorderStyle.None;
            Dock = placeholder.Dock;
            Location = placeholder.Location;
            Name = "videoControl";
            Size = placeholder.Size;
            TabIndex = placeholder.TabIndex;
            Anchor = placeholder.Anchor;
        }
    }
}
