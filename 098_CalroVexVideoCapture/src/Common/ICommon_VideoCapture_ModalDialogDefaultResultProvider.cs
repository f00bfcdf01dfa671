using System;
using System.Windows.Forms;
using CalroVex.VideoCapture;

namespace CalroVex.Common.VideoCapture
{
    /// <summary>
    /// Supplies the result a modal dialog of the video capture gives when it is not shown to a user.
    /// </summary>
    public interface ICommon_VideoCapture_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// The answer to the save dialog of the stored image: the filter index and the file name.
        /// </summary>
        ValueTuple<DialogResult, (int index, string text)> VideoCapture_StoredImageControls_GetFilterIndexAndFileName(int defaultFileIndex, string defaultFileName);

        /// <summary>
        /// The answer to the capture device selection.
        /// </summary>
        ValueTuple<DialogResult, DsDevice> VideoCapture_VideoCaptureControls_GetDevice();
    }
}
