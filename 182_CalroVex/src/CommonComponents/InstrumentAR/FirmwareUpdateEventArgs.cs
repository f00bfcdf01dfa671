using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Event argument class holding information about a firmware program event.
    /// </summary>
    public class FirmwareUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Byte counts are zero for state changes that are not data transfer.
        /// </summary>
        public FirmwareUpdateEventArgs(FirmwareUpdateState status, string textToDisplay, long bytesSent, long totalBytes)
        {
            Status = status;
            TextToDisplay = textToDisplay;
            BytesSent = bytesSent;
            TotalBytes = totalBytes;
        }

        /// <summary>
        /// Current status of the firmware update process.
        /// </summary>
        public FirmwareUpdateState Status { get; private set; }

        /// <summary>
        /// Text to display to the user.
        /// </summary>
        public string TextToDisplay { get; private set; }

        /// <summary>
        /// Number of bytes sent to the instrument when the status is SendingData.
        /// </summary>
        public long BytesSent { get; private set; }

        /// <summary>
        /// Total number of bytes to send to the instrument.
        /// </summary>
        public long TotalBytes { get; private set; }
    }
}
