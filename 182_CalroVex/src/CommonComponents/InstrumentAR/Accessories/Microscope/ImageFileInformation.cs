/*
 * Describes one microscope image or video file for display, holding its path, display name,
 * format, recording type, size, date and its link to a results document. The setters that track
 * changes compare the old and new values and raise ContentsUpdated only on a real change, and
 * IgnoreContentsUpdated silences every such event. Setting AssociatedFile subscribes to that
 * document's change events, so a rename updates AssociatedFileName and DisplayName; Dispose
 * removes the subscription. RecordingStopped refreshes the length, date and video information from
 * disk once recording ends. ToolTipText and ToString build user-facing text from these values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Holds no file handle. Dispose only detaches from the associated document's events, so an
    /// instance whose AssociatedFile was set should be disposed, or have AssociatedFile set to
    /// null, when it is dropped.
    /// </summary>
    public class ImageFileInformation : IDisposable
    {
        bool _isTemporaryFile;
        bool _isRecording;
        ImageFileAssociation _fileAssociation;
        string _fileName;
        string _displayName;
        MicroscopeVideoRecordingType _videoRecordingType;
        DateTime _fileDateTime;
        IResultsFile _associatedFile;

        /// <summary>
        /// Manual, TestExternal and TestAttachment take 0, 1 and 2 implicitly, so the set runs 0 to
        /// 6. Only Manual counts as manual in IsManualTemporaryFile and
        /// GetFileTypeTextWithAssociation; every other value gets the test text.
        /// </summary>
        public enum ImageFileAssociation
        {
            Manual,
            TestExternal,
            TestAttachment,
            OriginalFile = 3,
            TemperaryMpgFile = 4,
            Attachment = 5,
            External = 6,
        }

        /// <summary>
        /// Set together with Number by SetDisplayNameToFileNameWithNumber, so a later rename of the
        /// associated document rebuilds the numbered name with the same zero-based number.
        /// </summary>
        private bool NameIncludesNumber
        {
            get; set;
        }

        private int Number
        {
            get; set;
        }

        /// <summary>
        /// Only this setter reports FileNameChanged as true. Assigning an ordinally equal string,
        /// or null over null, raises nothing.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }

            set
            {
                if (string.CompareOrdinal(_fileName, value) != 0)
                {
                    _fileName = value;
                    OnContentsUpdated(true);
                }
            }
        }

        /// <summary>
        /// Rewritten by DocumentChanged when the associated document is renamed, and passed to
        /// ForceIntoMemory by EnsureLoaded.
        /// </summary>
        public string AssociatedFileName
        {
            get; set;
        }
        public IResultsFile AssociatedFile
        {
            get
            {
                return _associatedFile;
            }
            
            // The reference check stops the same document from being subscribed twice. The old
            // document is unsubscribed before the field changes, because DisconnectAssociatedFile
            // reads the field. Assigning null just detaches.
            set
            {
                if (!ReferenceEquals(_associatedFile, value))
                {
                    DisconnectAssociatedFile();
                    _associatedFile = value;
                    ConnectAssociatedFile();
                }
            }
        }
        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                if (string.CompareOrdinal(_displayName, value) != 0)
                {
                    _displayName = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public bool IsBitmap
        {
            get; set;
        }

        public ImageFormat BitmapImageFormat
        {
            get; set;
        }

        public MicroscopeVideoFormat VideoFormat
        {
            get; set;
        }

        /// <summary>
        /// IsBitmap takes precedence over VideoFormat. Any VideoFormat other than the three listed
        /// falls back to Avi.
        /// </summary>
        public AttachmentVideoFormat AttachmentVideoFormat
        {
            get
            {
                if (IsBitmap)
                {
                    return AttachmentVideoFormat.Bitmap;
                }
                switch (VideoFormat)
                {
                    case MicroscopeVideoFormat.Avi:
                        return AttachmentVideoFormat.Avi;
                    case MicroscopeVideoFormat.MultiPageTiff:
                        return AttachmentVideoFormat.MultiPageTiff;
                    case MicroscopeVideoFormat.Mpg4:
                        return AttachmentVideoFormat.Mpg4;
                }
                return AttachmentVideoFormat.Avi;
            }
        }

        public IDataBlobAttachmentWrapper Wrapper
        {
            get; set;
        }

        public MicroscopeVideoRecordingType VideoRecordingType
        {
            get
            {
                return _videoRecordingType;
            }

            set
            {
                if (_videoRecordingType != value)
                {
                    _videoRecordingType = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public DateTime FileDateTime
        {
            get
            {
                return _fileDateTime;
            }

            set
            {
                if (_fileDateTime != value)
                {
                    _fileDateTime = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public long FileLength
        {
            get; set;
        }

        public string FileInformationText
        {
            get; set;
        }

        public ImageFileAssociation FileAssociation
        {
            get
            {
                return _fileAssociation;
            }

            set
            {
                if (_fileAssociation != value)
                {
                    _fileAssociation = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public bool IsTemporaryFile
        {
            get
            {
                return _isTemporaryFile;
            }

            set
            {
                if (_isTemporaryFile != value)
                {
                    _isTemporaryFile = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public bool IsManualTemporaryFile
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
            get
            {
                return IsTemporaryFile && ((FileAssociation == ImageFileAssociation.Manual));
            }
        }

        public bool IsRecording
        {
            get
            {
                return _isRecording;
            }

            set
            {
                if (_isRecording != value)
                {
                    _isRecording = value;
                    OnContentsUpdated(false);
                }
            }
        }

        public int Index
        {
            get; set;
        }

        public string ToolTipText
        {
            get
            {
                // Builds CR LF separated lines in this order: the type text with its association,
                // the optional information text, the size, and the date in its default string
                // form.
                var builder = new StringBuilder(GetFileTypeTextWithAssociation());
                builder.Append("\r\n");
                if (!string.IsNullOrEmpty(FileInformationText))
                {
                    builder.Append(FileInformationText);
                    builder.Append("\r\n");
                }

                // Only sizes above 1024 bytes are shown in KB, rounded to the nearest KB. For
                // example, 3000 bytes gives 2.93, shown as "3 KB", while exactly 1024 shows "1024
                // bytes". Thousands use the current culture's separator, so 2,048,000 bytes shows
                // "2,000 KB".
                if (FileLength > 1024)
                {
                    var fileLength = (long) Math.Round(FileLength/1024F);
                    builder.Append(string.Format(@"{0} KB", fileLength.ToString("#,###,###", CultureInfo.CurrentCulture)));
                }
                else
                {
                    builder.Append(string.Format(@"{0} bytes", FileLength));
                }
                builder.Append("\r\n");
                builder.Append(FileDateTime);
                return builder.ToString();
            }
        }

        public double ObjectiveCalibrationValue
        {
            get; set;
        }

        public double FrameRate
        {
            get; set;
        }

        public string FileNameWithNumberFormat
        {
            get; set;
        }

        /// <summary>
        /// When true, values still change but no member raises ContentsUpdated.
        /// </summary>
        public bool IgnoreContentsUpdated
        {
            get; set; 
        }
        public event EventHandler<ImageFileContentsEventArgs> ContentsUpdated;

        /// <summary>
        /// Writes _fileName and _isTemporaryFile directly, so those two changes raise no event of
        /// their own. DisplayName and FileDateTime go through their setters and can each raise an
        /// event with FileNameChanged false before the final event, which reports whether the path
        /// really changed. The date stays as it was if the file does not exist.
        /// </summary>
        public void OnStoreTemporary(string fileName)
        {
            var fileNameChanged = _fileName != fileName;
            _fileName = fileName;
            DisplayName = string.Empty;
            _isTemporaryFile = false;
            if (File.Exists(fileName))
            {
                FileDateTime = File.GetLastWriteTime(fileName);
            }
            OnContentsUpdated(fileNameChanged);
        }

        /// <summary>
        /// A recording type other than the three listed yields an empty string.
        /// </summary>
        public string GetFileTypeText()
        {
            var text = string.Empty;
            if (IsBitmap)
            {
                text = Resources.BitmapRecordingType;
            }
            else
            {
                switch (VideoRecordingType)
                {
                        case MicroscopeVideoRecordingType.SingleVideo:
                            text = Resources.SingleVideoRecordingType;
                            break;
                        case MicroscopeVideoRecordingType.TimeLapseVideo:
                            text = Resources.TimeLapseRecordingType;
                            break;
                        case MicroscopeVideoRecordingType.ThreeDStack:
                            text = Resources.ThreeDStackRecordingType;
                            break;
                }
            }
            return text;
        }
        /// <summary>
        /// Video types pick the Manual text only for the Manual association; every other
        /// association, including attachments and external files, picks the Test text. Bitmaps
        /// ignore the association.
        /// </summary>
        public string GetFileTypeTextWithAssociation()
        {
            var text = string.Empty;
            if (IsBitmap)
            {
                text = Resources.BitmapRecordingType;
            }
            else
            {
                switch (VideoRecordingType)
                {
                    case MicroscopeVideoRecordingType.SingleVideo:
                        text = FileAssociation == ImageFileAssociation.Manual ? Resources.SingleVideoRecordingTypeManual : Resources.SingleVideoRecordingTypeTest;
                        break;
                    case MicroscopeVideoRecordingType.TimeLapseVideo:
                        text = FileAssociation == ImageFileAssociation.Manual ? Resources.TimeLapseRecordingTypeManual : Resources.TimeLapseRecordingTypeTest;
                        break;
                    case MicroscopeVideoRecordingType.ThreeDStack:
                        text = FileAssociation == ImageFileAssociation.Manual ? Resources.ThreeDStackRecordingTypeManual : Resources.ThreeDStackRecordingTypeTest;
                        break;
                }
            }
            return text;
        }

        /// <summary>
        /// A null result from Path.GetFileName becomes an empty string, so DisplayName never
        /// becomes null here.
        /// </summary>
        public void SetDisplayNameToFileName(string fullFileName)
        {
            var fileName = Path.GetFileName(fullFileName);
            DisplayName = string.IsNullOrEmpty(fileName) ? string.Empty : fileName;
        }

        /// <summary>
        /// imageNumber is zero-based but displayed one-based. With the format "{0} ({1})", the name
        /// "a.avi" and imageNumber 0, DisplayName becomes "a.avi (1)". FileNameWithNumberFormat
        /// must be set first, because string.Format throws on a null format.
        /// </summary>
        public void SetDisplayNameToFileNameWithNumber(string fullFileName, int imageNumber)
        {
            var fileName = Path.GetFileName(fullFileName);
            DisplayName = string.Format(FileNameWithNumberFormat, string.IsNullOrEmpty(fileName) ? string.Empty : fileName, (imageNumber + 1));
            NameIncludesNumber = true;
            Number = imageNumber;
        }
        /// <summary>
        /// Prefers the display name, then the bare file name taken from FileName, then an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(DisplayName))
            {
                return DisplayName;
            }
            var fileName = Path.GetFileName(FileName);
            return string.IsNullOrEmpty(fileName) ? string.Empty : fileName;
        }

        /// <summary>
        /// Does nothing if the name is empty or the file is missing. A TestAttachment keeps its
        /// existing date, and bitmaps get no video information text.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        internal void RecordingStopped()
        {
            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                var fileInfo = new FileInfo(FileName);
                FileLength = fileInfo.Length;
                if (FileAssociation != ImageFileAssociation.TestAttachment)
                {
                    FileDateTime = File.GetLastWriteTime(FileName);
                }

                if (!IsBitmap)
                {
                    FileInformationText = ImageFileManager.LoadVideoInformation(this, null);
                }
            }
        }

        /// <summary>
        /// The inverse of the AttachmentVideoFormat property for video formats; Bitmap and any
        /// other value map to Avi.
        /// </summary>
        public static MicroscopeVideoFormat ConvertVideoFormat(AttachmentVideoFormat videoFormat)
        {
            switch (videoFormat)
            {
                case AttachmentVideoFormat.Avi:
                    return MicroscopeVideoFormat.Avi;
                case AttachmentVideoFormat.MultiPageTiff:
                    return MicroscopeVideoFormat.MultiPageTiff;
                case AttachmentVideoFormat.Mpg4:
                    return MicroscopeVideoFormat.Mpg4;
                default:
                    return MicroscopeVideoFormat.Avi;
            }
        }

        /// <summary>
        /// Loads data only when Wrapper also implements IPartiallyLoadedAttachmentWrapper and
        /// reports DataNeedsLoading, using AssociatedFileName; otherwise does nothing.
        /// </summary>
        public void EnsureLoaded()
        {
            // ReSharper disable once SuspiciousTypeConversion.Global
            var wrapper = Wrapper as IPartiallyLoadedAttachmentWrapper;
            if (wrapper != null)
            {
                if (wrapper.DataNeedsLoading)
                {
                    wrapper.ForceIntoMemory(AssociatedFileName);
                }
            }
        }

        public void Dispose()
        {
            DisconnectAssociatedFile();
        }
        void OnContentsUpdated(bool fileNameChanged)
        {
            if (!IgnoreContentsUpdated)
            {
                // Copying the handler to a local keeps the null check and the call on the same
                // delegate, even if another thread unsubscribes in between.
                var updateHandler = ContentsUpdated;
                if (updateHandler != null)
                {
                    updateHandler(this, new ImageFileContentsEventArgs { FileNameChanged = fileNameChanged});
                }
            }
        }

        void ConnectAssociatedFile()
        {
            if (_associatedFile != null && _associatedFile.Doc != null)
            {
                _associatedFile.Doc.Events.OnChanged += DocumentChanged;
            }
        }

        void DisconnectAssociatedFile()
        {
            if (_associatedFile != null && _associatedFile.Doc != null)
            {
                _associatedFile.Doc.Events.OnChanged -= DocumentChanged;
            }
        }

        /// <summary>
        /// Each name-change item in the batch updates AssociatedFileName and rebuilds DisplayName
        /// in its last form, numbered or plain, then raises ContentsUpdated with FileNameChanged
        /// true. The DisplayName setter may raise its own event first, and other item types are
        /// ignored.
        /// </summary>
        void DocumentChanged(object sender, CalroVex.CommonComponents.General.MultipleEventArgs e)
        {
            foreach (var item in e)
            {
                var nameChanged = item as ResultsDocNameChangedEventArgs;
                if (nameChanged != null)
                {
                    AssociatedFileName = nameChanged.LongName;
                    if (NameIncludesNumber)
                    {
                        SetDisplayNameToFileNameWithNumber(nameChanged.LongName, Number);
                    }
                    else
                    {
                        SetDisplayNameToFileName(nameChanged.LongName);
                    }
                    OnContentsUpdated(true);
                }
            }
        }
    }
}
