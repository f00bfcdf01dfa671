/*
 * Keeps the in-memory list of microscope image and video records and the files behind them:
 * temporary files made for recordings or unpacked from open results documents, and user-imported
 * files whose paths are kept in a per-user list file when the manager is online. Records come in
 * through AddImageFile/AddVideoFile, LoadImageFiles, LoadList and the document-added handler, and
 * each path ends in AddFile or LoadFile, which subscribe to the record's ContentsUpdated and
 * append it to _files. A media file may have .log and .txt sidecar files whose names come from
 * MakeMetadataFileName, and saving, extracting and deleting act on all of them together. Removals,
 * saves and closing documents keep the stored list current through SaveList and notify listeners
 * through FileListChanged, which carries the index of a removed record or -1. List changes and the
 * snapshot copy take a lock on _key.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using System.Collections.Generic;
using CalroVex.Utils;
using System.Collections.ObjectModel;
using System.IO;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler;
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// One list of ImageFileInformation records serves both the manager and handler interfaces, and
    /// each record still in the list when the manager is disposed is disposed with it.
    /// </summary>
    internal class ImageFileManager : IImageFileManager, IImageFileHandler, IDisposable
    {
        #region local storage

        /// <summary>
        /// Ordered store of every record, temporary or persistent, told apart by IsTemporaryFile
        /// and FileAssociation; positions here are what the indexer returns and what removal events
        /// report.
        /// </summary>
        private readonly List<ImageFileInformation> _files = new List<ImageFileInformation>();
        /// <summary>
        /// Lock object taken around every add, remove and snapshot of _files; the lookups
        /// (Contains, Find, FindAssociated, IndexOf, Count) read the list without it.
        /// </summary>
        private readonly object _key = new object();

        /// <summary>
        /// Fixed by the constructor; when false, the stored list is not read at startup and
        /// SaveList writes nothing, so imported files are only kept for the manager's lifetime.
        /// </summary>
        private bool IsOnline { get; set; }

        #endregion

#region construction

        /// <summary>
        /// Construct ImageFileManager with online behavior.
        /// </summary>
        public ImageFileManager(bool isOnline)
        {
            // Must be set before LoadList, and it also decides later whether SaveList writes
            // anything.
            IsOnline = isOnline;

            if(isOnline)
            {
                // Records read here go straight into _files through LoadFile and raise no
                // FileListChanged, and no handler can be attached yet during construction anyway.
                LoadList();
            }

            // Done whether online or not, so results documents opened later add their microscope
            // attachments; Dispose removes these handlers.
            ConnectDocumentEvents();
        }

#endregion

#region static methods

        /// <summary>
        /// Create the metadata file name using the supplied image file name.
        /// </summary>
        /// <param name="fileName">File name of image file. Cannot be null.</param>
        /// <param name="requiredExtension">Extension of metadata file. Cannot be null or empty.</param>
        /// <param name="additionalFileNameText">Additional text appended to the file name. Optional.</param>
        /// <returns>Name of the metadata file.</returns>
        public static string MakeMetadataFileName(string fileName, string requiredExtension, string additionalFileNameText = null)
        {
            // Only an extension of exactly ".tmp" changes the result; any other extension of the
            // input is simply replaced.
            string extension = Path.GetExtension(fileName);
            // A missing leading dot is added, so "txt" and ".txt" both give ".txt".
            string newExtension = requiredExtension.StartsWith(".") ? requiredExtension : "." + requiredExtension;
            // A temporary input keeps .tmp as the final part, so "x.tmp" with "log" gives
            // "x.log.tmp" and the sidecar of a temporary file is itself marked temporary.
            if(extension == ".tmp")
            {
                newExtension = "." + requiredExtension + ".tmp";
            }

            string directoryName = Path.GetDirectoryName(fileName);
            string nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            // Extra text joins the base name with a single space: "C:\r\run.res" with ".avi" and
            // extra text "A" gives "C:\r\run A.avi".
            if(!String.IsNullOrEmpty(additionalFileNameText))
            {
                nameWithoutExtension = nameWithoutExtension + " " + additionalFileNameText;
            }
            nameWithoutExtension += newExtension;

            // Path.GetDirectoryName gives an empty result for a bare name, so "clip.avi" with
            // "txt" returns just "clip.txt" with no directory prefix.
            return String.IsNullOrEmpty(directoryName) ? nameWithoutExtension : Path.Combine(directoryName, nameWithoutExtension);
        }

#endregion

#region public methods

        /// <summary>
        /// Add an image file to the list.
        /// </summary>
        /// <param name="bitmapImageFormat">Format of the bitmap image file. Cannot be null.</param>
        /// <param name="fileAssociation">The association of the file.</param>
        /// <param name="imageIndex">Index of the image or less than zero for no index. Optional, the default value is -1.</param>
        /// <returns>The created information for the file otherwise null.</returns>
        public ImageFileInformation AddImageFile(ImageFormat bitmapImageFormat, ImageFileInformation.ImageFileAssociation fileAssociation, int imageIndex = -1)
        {
            string fileFormatText;
            // Formats are compared with ImageFormat.Equals, and any format not matched below, TIFF
            // or otherwise, takes the TIFF name resources.
            if(bitmapImageFormat.Equals(ImageFormat.Bmp))
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.BitmapName : Properties.Resources.BitmapNameWithNumber;
            }
            else if(bitmapImageFormat.Equals(ImageFormat.Png))
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.PngName : Properties.Resources.PngNameWithNumber;
            }
            else if(bitmapImageFormat.Equals(ImageFormat.Gif))
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.GifName : Properties.Resources.GifNameWithNumber;
            }
            else if(bitmapImageFormat.Equals(ImageFormat.Jpeg))
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.JpegName : Properties.Resources.JpegNameWithNumber;
            }
            else if(bitmapImageFormat.Equals(ImageFormat.Wmf))
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.WmfName : Properties.Resources.WmfNameWithNumber;
            }
            else
            {
                fileFormatText = imageIndex < 0 ? Properties.Resources.TiffName : Properties.Resources.TiffNameWithNumber;
            }

            // The shown number is one-based: imageIndex 0 fills the "WithNumber" format with 1 and
            // imageIndex 4 with 5; a negative index uses the plain name with no formatting.
            if(imageIndex >= 0)
            {
                fileFormatText = String.Format(fileFormatText, imageIndex + 1);
            }

            // Avi is passed only to fill the video parameter; with isBitmap true, GetExtension
            // looks only at the bitmap format, so the temporary file's extension follows
            // bitmapImageFormat.
            return AddTemporaryFile(true, fileFormatText, bitmapImageFormat, MicroscopeVideoFormat.Avi, fileAssociation);
        }

        /// <summary>
        /// Add a video file to the list.
        /// Note there can be more than one video recorded - we will use the display name plus the filename to differentiate them.
        /// </summary>
        /// <param name="partialDisplayName">A predetermined suitable display name  for the file without additional text or number/letter sequence. Cannot be null or empty.</param>
        /// <param name="additionalName">The additional text added to the display name. Can be null or empty.</param>
        /// <param name="videoFormat">Format of the AVI file. Cannot be null.</param>
        /// <param name="recordingType">The type of recording.</param>
        /// <param name="fileAssociation">The association of the file.</param>
        /// <returns>The created information for the file otherwise null.</returns>
        public ImageFileInformation AddVideoFile(string partialDisplayName, string additionalName, MicroscopeVideoFormat videoFormat, MicroscopeVideoRecordingType recordingType, ImageFileInformation.ImageFileAssociation fileAssociation)
        {
            // When additionalName is empty the partial name is used unchanged, otherwise both are
            // merged by the CombinedImageFileDisplayName format; with isBitmap false the Bmp
            // argument is not used for the extension, which is .tif for MultiPageTiff and .avi
            // otherwise.
            ImageFileInformation fileDefinition = AddTemporaryFile(false, String.IsNullOrEmpty(additionalName) ? partialDisplayName : String.Format(Properties.Resources.CombinedImageFileDisplayName, partialDisplayName, additionalName), ImageFormat.Bmp, videoFormat, fileAssociation);
            // Set after AddTemporaryFile has already added the record and raised FileListChanged,
            // so listeners called during that event see the record before its recording type is
            // set.
            fileDefinition.VideoRecordingType = recordingType;
            return fileDefinition;
        }

        /// <summary>
        /// Call when recording has completed.
        /// </summary>
        /// <param name="fileDefinition">The file definition. Cannot be null.</param>
        public void RecordingCompleted(ImageFileInformation fileDefinition)
        {
            // Clearing IsRecording is what lets RemoveFileDefinition remove the record; while it
            // is true removal returns false and leaves the record in place.
            fileDefinition.IsRecording = false;
        }

        /// <summary>
        /// Ensure the file associated with the information has been loaded.
        /// </summary>
        /// <param name="information">The image file information. Can be null.</param>
        public void EnsureLoaded(ImageFileInformation information)
        {
            // Null records and records with no wrapper are ignored; a wrapper is only attached by
            // LoadVideoAttachment when the attachment's data was not yet loaded.
            if(information != null && information.Wrapper != null)
            {
                if(information.Wrapper.DataNeedsLoading)
                {
                    // Loading must come first because the bytes written next are read from
                    // Wrapper.Data; afterwards the temporary file named by the record holds the
                    // attachment.
                    information.EnsureLoaded();
                    StoreToTemporaryFile(information.Wrapper.Data, information);
                }
            }
        }

        /// <summary>
        /// Reads the list size without taking _key.
        /// </summary>
        public int Count => _files.Count;

        public ImageFileInformation this[int index]
        {
            get
            {
                // Returns null instead of throwing for an index outside 0..Count-1, so callers
                // holding an old index after a removal get null.
                return index < 0 || index >= _files.Count ? null : _files[index];
            }
        }

        /// <summary>
        /// Activated when the manager list has changed.
        /// </summary>
        public event EventHandler<ImageFileListChangedEventArgs> FileListChanged;

        /// <summary>
        /// Add a temporary file.
        /// </summary>
        /// <param name="isBitmap">True if it is a bitmap otherwise false.</param>
        /// <param name="displayName">The display name of the file and assuming it cannot already be found. If already found it will be changed. Cannot be null or empty.</param>
        /// <param name="bitmapImageFormat">The format of the bitmap data or null if not a bitmap.</param>
        /// <param name="videoFormat">The format of the video file or null if not video.</param>
        /// <param name="fileAssociation">The association of the file to process.</param>
        /// <returns>The file addition information.</returns>
        public ImageFileInformation AddTemporaryFile(bool isBitmap, string displayName, ImageFormat bitmapImageFormat, MicroscopeVideoFormat videoFormat, ImageFileInformation.ImageFileAssociation fileAssociation)
        {
            // The record gets a new GUID-named file in the temporary folder and a display name
            // made unique against the current list, but no file is written here.
            ImageFileInformation fileDefinition = MakeTemporaryFileRecord(isBitmap, displayName, bitmapImageFormat, videoFormat, fileAssociation);
            // AddFile subscribes to the record and raises FileListChanged with -1 before the
            // record is returned to the caller.
            AddFile(fileDefinition);
            
            return fileDefinition;
        }

        /// <summary>
        /// Save (and make accessible) a manual temporary file.
        /// </summary>
        /// <param name="fileDefinition">The file definition.</param>
        /// <param name="parent">The parent dialog (owner) or null.</param>
        public string SaveTemporaryFile(ImageFileInformation fileDefinition, IWin32Window parent)
        {
            // An empty result means nothing was saved: a null record, a record that is not a
            // manual temporary file, a cancelled dialog, or a failure reported to the user.
            string newFileName = String.Empty;
            if(fileDefinition != null)
            {
                if(fileDefinition.IsManualTemporaryFile)
                {
                    // The dialog offers only the one filter that matches the record's format, so
                    // the chosen name carries that format's extension.
                    SaveFileDialog saveFileDialog = new SaveFileDialog
                    {
                        Filter = GetFileSaveFilter(fileDefinition)
                    };
                    if(saveFileDialog.ShowDialog(parent) == DialogResult.OK)
                    {
                        try
                        {
                            // The same title resource, chosen by IsBitmap, is used inside copy
                            // error messages and as the message box caption below.
                            string errorMessage = SaveTemporaryFile(fileDefinition, saveFileDialog.FileName, fileDefinition.IsBitmap ? Properties.Resources.SaveImageFileTitle : Properties.Resources.SaveVideoFileTitle);
                            if(!String.IsNullOrEmpty(errorMessage))
                            {
                                // Errors are both written to the application notification log and
                                // shown to the user in a message box owned by parent.
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35459, errorMessage);
                                TAMessageBox.ShowWithRequest(parent, fileDefinition.IsBitmap ? Properties.Resources.SaveImageFileTitle : Properties.Resources.SaveVideoFileTitle, errorMessage, MessageBoxIcon.Error);
                            }
                            else
                            {
                                // Only a save with no error message returns the chosen path, which
                                // the record now points to after OnStoreTemporary.
                                newFileName = saveFileDialog.FileName;
                            }
                        }
                        catch(OutOfMemoryException)
                        {
                            // Out-of-memory is rethrown so the general handler below does not turn
                            // it into a user message.
                            throw;
                        }
                        catch(Exception exception)
                        {
                            // Any other failure from the copy, delete or list save is formatted
                            // with the target path and the full exception text, then logged and
                            // shown like a returned error.
                            string errorMessage = String.Format(Properties.Resources.FailedSaveImageFile, saveFileDialog.FileName, exception);
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35459, errorMessage, exception);
                            TAMessageBox.ShowWithRequest(parent, fileDefinition.IsBitmap ? Properties.Resources.SaveImageFileTitle : Properties.Resources.SaveVideoFileTitle, errorMessage, MessageBoxIcon.Error);
                        }
                    }
                }
            }

            return newFileName;
        }

        /// <summary>
        /// Save (and make accessible) a manual temporary file.
        /// </summary>
        /// <param name="fileDefinition">The file definition.</param>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="title">The title for errors.</param>
        public string SaveTemporaryFile(ImageFileInformation fileDefinition, string fileName, string title)
        {
            // The media file is copied first; if that fails no sidecar is copied, nothing is
            // deleted and the record keeps pointing at its temporary file.
            string errorMessage = CopyFile(fileDefinition.FileName, fileName, title);
            if(String.IsNullOrEmpty(errorMessage))
            {
                // Log file
                string logFileName = MakeMetadataFileName(fileDefinition.FileName, "log");
                // Sidecar names come from the temporary file's name, so a temporary "abc.avi" has
                // its log at "abc.log" and it is copied to the new name with the same change, such
                // as "Run1.avi" to "Run1.log".
                if(File.Exists(logFileName))
                {
                    errorMessage = CopyFile(logFileName, MakeMetadataFileName(fileName, "log"), title);
                }

                if(String.IsNullOrEmpty(errorMessage))
                {
                    // Text metadata file
                    logFileName = MakeMetadataFileName(fileDefinition.FileName, "txt");
                    if(File.Exists(logFileName))
                    {
                        errorMessage = CopyFile(logFileName, MakeMetadataFileName(fileName, "txt"), title);
                    }
                }


                // The temporary files are deleted only after all copies succeeded; a delete
                // failure becomes the returned message, but the record is still moved to the new
                // path.
                if(String.IsNullOrEmpty(errorMessage))
                {
                    // Delete temporary files.
                    errorMessage = DeleteFiles(fileDefinition);

                    // The record's move to the new path and the change event happen together under
                    // the lock.
                    lock(_key)
                    {
                        // Called after the copies and deletes, so the record never points at a
                        // file that has not been copied yet.
                        fileDefinition.OnStoreTemporary(fileName);
                        OnFileListChanged(-1);
                    }

                    // Save the list of file names
                    string saveListErrorMessage = SaveList();
                    errorMessage = AppendErrorMessage(errorMessage, saveListErrorMessage);
                }
            }

            // Null or empty means every step worked, and several errors are joined with line
            // breaks by AppendErrorMessage.
            return errorMessage;
        }

        /// <summary>
        /// Remove the file definition.
        /// </summary>
        /// <param name="fileDefinition">The file definition.</param>
        public void RemoveFileDefinition(ImageFileInformation fileDefinition)
        {
            // Files on disk are deleted only for temporary records, and the index is taken before
            // removal so the event reports where the record was; a null record makes IndexOf
            // return -1 and removes nothing.
            RemoveFileDefinition(fileDefinition, fileDefinition.IsTemporaryFile, true, IndexOf(fileDefinition));
        }

        /// <summary>
        /// Remove the file definitions.
        /// OnFilesListChanged will be only called once if at least one of the list is removed.
        /// </summary>
        /// <param name="fileDefinitions">The file definition.</param>
        public void RemoveFileDefinitions(List<ImageFileInformation> fileDefinitions)
        {
            if(fileDefinitions != null)
            {
                // Holds the position of the first record in the request, or -1 if the request is
                // empty or that record is not in the list.
                int newSelectionIndex = -1;
                bool raiseEvent = false;
                for(int index = 0; index < fileDefinitions.Count; index++)
                {
                    ImageFileInformation fileDefinition = fileDefinitions[index];
                    if(index == 0)
                    {
                        // Get old index now just in case there is a failure.
                        newSelectionIndex = IndexOf(fileDefinition);
                }

                    // Each record is removed without its own event and without an index; temporary
                    // records also have their files deleted, and a record that is still recording
                    // stays and does not count.
                    if(RemoveFileDefinition(fileDefinition, fileDefinition.IsTemporaryFile, false, -1))
                    {
                        // Finally raise event if we have succeeded at least once.
                        raiseEvent = true;
                    }
                }
                // One event is raised for the whole batch, carrying only the first record's old
                // index even when later records came from other positions.
                if(raiseEvent)
                {
                    OnFileListChanged(newSelectionIndex);
                }
            }
            }

        /// <summary>
        /// Delete all temporary files.
        /// </summary>
        public void DeleteAllTemporaryFiles()
        {
            // The whole loop runs under the lock, so no other locked add or remove can happen
            // until every temporary record is gone.
            lock(_key)
            {
                // Walking backwards keeps RemoveAt from shifting the records not yet checked:
                // removing index 5 of 8 leaves 0 to 4 in place for the next steps.
                for(int index = _files.Count - 1; index >= 0; index--)
                {
                    ImageFileInformation fileDefinition = _files[index];
                    if(fileDefinition.IsTemporaryFile)
                    {
                        // The record is unsubscribed before removal so a later file-name change on
                        // it no longer changes this list.
                        fileDefinition.ContentsUpdated -= fileDefinition_ContentsUpdated;
                        _files.RemoveAt(index);
                        try
                        {
                            // An error message returned by DeleteFiles is dropped here, while a
                            // thrown exception leaves the loop and skips the event below.
                            DeleteFiles(fileDefinition);
                        }
                        catch(Exception)
                        {
                            throw;
                        }
                    }
                }
                // Raised once with -1 even if no temporary record was found.
                OnFileListChanged(-1);
            }
        }

        /// <summary>
        /// Load the image files.
        /// </summary>
        /// <param name="parent">The parent dialog (owner) or null.</param>
        /// <returns>The list of image files successfully loaded otherwise empty list.</returns>
        public List<ImageFileInformation> LoadImageFiles(IWin32Window parent)
        {
            // Stays empty when the dialog is not accepted; otherwise it holds one entry for each
            // accepted file, whether new or already listed.
            List<ImageFileInformation> imageInformation = new List<ImageFileInformation>();
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                AddExtension = true, CheckFileExists = true, Filter = GetFileLoadFilter()
            };
            // The wrapper disposes the open dialog when the block ends, including on exceptions.
            using(DialogWrapper<OpenFileDialog> sentinelArg1 = DialogWrapper.CreateFromCommonDialog(openFileDialog))
            {
            // When the dialog is shown the names come from its FileNames; the second delegate gets
            // the names from the registered default result provider instead.
            var (dialogResult, fileNames) = sentinelArg1.ShowDialog(parent, (res, dlg) => dlg.FileNames, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Accessories_Microscope_GetFileNames());
            if(dialogResult == DialogResult.OK)
            {
                bool importedSomeFiles = false;
                // Each selected file is handled on its own, so one rejected file shows its own
                // message and does not stop the rest.
                foreach(string fileName in fileNames)
                {
                        string errorMessage = String.Empty;
                        ImageFormat bitmapImageFormat;
                        MicroscopeVideoFormat videoFormat;
                        bool isSupportedType;
                        // The type is chosen by an exact extension match (for .tif and .tiff also
                        // by page count), so names like ".JPG" or ".jpeg" are rejected as
                        // unsupported.
                        GetImageFormat(fileName, out bitmapImageFormat, out videoFormat, out isSupportedType);
                        if(isSupportedType)
                        {
                            // Matching is by FileName, ignoring case in the current culture, so a
                            // path already listed is never added twice.
                            if(!Contains(fileName))
                            {
                                // For new image which is not part of our library
                                string metadataFileName = MakeMetadataFileName(fileName, "txt");
                                // A new file is accepted only when a .txt sidecar with the same
                                // base name sits beside it, such as "clip.txt" for "clip.avi".
                                if(File.Exists(metadataFileName))
                                {
                                    MicroscopeMetadataFile metadataFile = new MicroscopeMetadataFile(metadataFileName);
                                    // The sidecar must also have a non-empty
                                    // ObjectiveCalibrationValue item; a text file without it is
                                    // rejected with its own message.
                                    if(!String.IsNullOrEmpty(metadataFile.FindItem("ObjectiveCalibrationValue")))
                                    {
                                        // This ensures we are a proper microscope metadata file.
                            imageInformation.Add(LoadFile(fileName));
                                        // LoadFile has already appended the record and subscribed
                                        // to it; this flag only leads to the single change event
                                        // after the loop.
                                        importedSomeFiles = true;
                                    }
                                    else
                                    {
                                        // Message formats here get the file name as their only
                                        // argument when shown below.
                                        errorMessage = Properties.Resources.NotMicroscopeMetadata;
                                    }
                                }
                                else
                                {
                                    // A missing sidecar rejects the file even when the image
                                    // itself is readable.
                                    errorMessage = Properties.Resources.MicroscopeMetadataFileNotFound;
                        }
                            }
                            else
                            {
                                // Image file that is part of collection which can be selected again.
                                imageInformation.Add(Find(fileName));
                    }
                        }
                        else
                        {
                            // Reached for any extension GetImageFormat does not list.
                            errorMessage = Properties.Resources.MicroscopeNotSupportedImageFile;
                    }

                        // An already-listed file leaves the message empty and shows nothing.
                        if(!String.IsNullOrEmpty(errorMessage))
                        {
                            // The message is formatted with the current file name and shown before
                            // the next file is handled.
                            TAMessageBox.ShowWithRequest(parent, Properties.Resources.LoadImageFilesTitle, String.Format(errorMessage, fileName), MessageBoxIcon.Exclamation);
                }
                    }

                    // Raise event if files were added.
                    if(importedSomeFiles)
                    {
                        // Raised once for all new imports; files that were already listed do not
                        // cause an event.
                        OnFileListChanged(-1);
            }
                }
                // The returned list can hold records added just now and records that were already
                // listed, in selection order.
                return imageInformation;
            }
        }

        /// <summary>
        /// Get a read only collection of the image file definitions.
        /// </summary>
        /// <returns>The read only collection otherwise null.</returns>
        public ReadOnlyCollection<ImageFileInformation> GetFileDefinitions()
        {
            // The copy is made under the lock, so the caller gets a fixed snapshot that later adds
            // and removals do not change.
            lock(_key)
            {
                List<ImageFileInformation> results = new List<ImageFileInformation>(_files.Count);
                results.AddRange(_files);
                return new ReadOnlyCollection<ImageFileInformation>(results);
            }
        }

        /// <summary>
        /// Open the file's text metadata.
        /// </summary>
        /// <param name="fileDefinition">File information. Cannot be null.</param>
        /// <returns>The metadata file interface.</returns>
        public IMicroscopeTextMetadataFile OpenTextMetadata(ImageFileInformation fileDefinition)
        {
            // The sidecar path comes from the record's current FileName, so a record moved by
            // SaveTemporaryFile reads the sidecar copied next to its new path.
            string metadataFileName = MakeMetadataFileName(fileDefinition.FileName, "txt");
            return new MicroscopeMetadataFile(metadataFileName);
        }

        /// <summary>
        /// Add a file.
        /// </summary>
        /// <param name="fileDefinition">File information to add. Cannot be null.</param>
        public void AddFile(ImageFileInformation fileDefinition)
        {
            // Subscribing and appending under one lock means the record is never in the list
            // without its duplicate-name handler.
            lock(_key)
            {
                fileDefinition.ContentsUpdated += fileDefinition_ContentsUpdated;
                _files.Add(fileDefinition);
            }
            // Raised outside the lock with -1, so handlers that read the list back do not run
            // while _key is held.
            OnFileListChanged(-1);
        }

        /// <summary>
        /// Save the list of image files and metadata.
        /// </summary>
        /// <returns>The error message, if successful there will be no message.</returns>
        public string SaveList()
        {
            string errorMessage = String.Empty;
            // Offline managers return an empty message without writing anything.
            if(IsOnline)
            {
                string fileName = ImageFilesListFileName;
                try
                {
                    // The file is fully rewritten in UTF-16 with one path per line, taken from
                    // ManualStoredFileNames, so temporary and test-attachment records are never
                    // kept.
                    File.WriteAllLines(fileName, ManualStoredFileNames, Encoding.Unicode);
                }
                catch(PathTooLongException)
                {
                    // The three expected file-system exceptions become a returned message; any
                    // other exception passes to the caller.
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.SaveImageListPathTooLong);
                }
                catch(IOException exception)
                {
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.SaveImageListIOException, exception.Message);
                }
                catch(UnauthorizedAccessException exception)
                {
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.SaveImageListUnauthorizedAccess, exception.Message);
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Get the metadata using the associated file.
        /// </summary>
        /// <param name="fileDefinition">Information about the file. Cannot be null.</param>
        /// <returns>The metadata if it could be extracted otherwise empty string.</returns>
        public string GetMetadata(ImageFileInformation fileDefinition)
        {
            string message = string.Empty;
            string metadata = string.Empty;
            // Test attachments take their metadata from the open results document; every other
            // association reads the .txt sidecar beside the media file.
            if(fileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.TestAttachment)
            {
                // Null when the associated results document is not open, which leads to the
                // not-found message below.
                IResultsDoc resultsDoc = GetResultsDoc(fileDefinition);
                if(resultsDoc != null)
                {
                    // The first zone holding the recording-type scalar is used; a document without
                    // one gets the not-a-microscope message.
                    IResultsZone resultsZone = GetMicroscopeZone(resultsDoc);
                    if(resultsZone != null)
                    {
                        MicroscopeZoneWrapper microscopeZoneWrapper = new MicroscopeZoneWrapper(resultsZone.File, resultsZone.ScalarPool);
                        var writer = new MetadataTextWriter {SettingsProvider = microscopeZoneWrapper};
                        // The record's Index selects which stack or image the writer describes,
                        // and the writer may set a message even when it returns text.
                        metadata = writer.GetMetadata(fileDefinition.Index, out message);
                    }
                    else
                    {
                        message = String.Format(Properties.Resources.ResultsFileNotMicroscope, fileDefinition.AssociatedFileName);
                    }
                }
                else
                {
                    message = String.Format(Properties.Resources.ResultsFileNotFound, fileDefinition.AssociatedFileName);
                }
            }
            else
            {
                // File is associated with a manually loaded image file.
                string metadataFileName = MakeMetadataFileName(fileDefinition.FileName, "txt");
                if(File.Exists(metadataFileName))
                {
                    MicroscopeMetadataFile metadataFile = new MicroscopeMetadataFile(metadataFileName);
                    // A sidecar that exists is turned into text without checking that it is a
                    // microscope file.
                    metadata = metadataFile.MakeText();
                }
                else
                {
                    message = String.Format(Properties.Resources.MetadataFileNotFound, metadataFileName);
                }
            }

            // Any failure message goes to a notification dialog, and the result is then the empty
            // string or whatever partial text was produced.
            if (string.IsNullOrEmpty(message) == false)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Medium, 35457, 
                    string.Format(Properties.Resources.MicroscopeFailExtractMetadata, message));
            }

            return metadata;
        }

        /// <summary>
        /// Extract the video and metadata to the results file location.
        /// </summary>
        /// <param name="fileDefinitions">The file definition. Cannot be null.</param>
        /// <param name="parent">The parent dialog (owner) or null.</param>
        public void ExtractVideoAndMetadata(List<ImageFileInformation> fileDefinitions, IWin32Window parent)
        {
            string messageFileNames = String.Empty;
            string errorMessage = String.Empty;
            int fileCopiedCount = 0;

            // Asked once before the loop, and a Yes answer applies to every results document
            // handled below.
            bool promptSaveResults = TAMessageBox.ShowWithRequest(parent, Properties.Resources.ExtractImageFileTitle, Properties.Resources.MicroscopePromptSaveResultsNoImage, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Accessories_Microscope_ImageFileManager_MicroscopePromptSaveResultsNoImage()) 
                == DialogResult.Yes;

            foreach(ImageFileInformation fileDefinition in fileDefinitions)
            {
                // Only test attachments whose results document is still open are processed; other
                // records are skipped without any message.
                if(fileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.TestAttachment)
                {
                    IResultsDoc resultsDoc = GetResultsDoc(fileDefinition);
                    if(resultsDoc != null)
                    {
                        string errorMessageInternal;
                        // A non-empty name means the media file existed and a copy was tried; the
                        // copy may still have failed, which shows up as an error message.
                        string newFileName = ExtractVideo(fileDefinition, fileDefinition.AssociatedFileName, out errorMessageInternal);
                        if(!String.IsNullOrEmpty(newFileName))
                        {
                            // Success
                            fileCopiedCount++;

                            // When the copy failed, the metadata step and the list of shown names
                            // are skipped for this record, though the count above has already gone
                            // up.
                            if(!String.IsNullOrEmpty(errorMessageInternal))
                            {
                                errorMessage = AppendErrorMessage(errorMessage, errorMessageInternal);
                }
                            else
                            {
                                if(String.IsNullOrEmpty(messageFileNames))
                                {
                                    messageFileNames = newFileName;
                                }
                                else
                                {
                                    // Names are joined with the current culture's list separator,
                                    // for example "a.avi, b.avi" when the separator is a comma.
                                    messageFileNames = messageFileNames + CultureInfo.CurrentCulture.TextInfo.ListSeparator + newFileName;
                                }

                    // Copy the metadata from the results file to the exported image.
                                errorMessageInternal = ExtractMetadata(resultsDoc, fileDefinition, newFileName);
                                if(!String.IsNullOrEmpty(errorMessageInternal))
                                {
                                    errorMessage = AppendErrorMessage(errorMessage, errorMessageInternal);
                }
                }

                            // A copy of the results document without images is saved once for each
                            // extracted record from it, whether or not its metadata was written.
                            if(promptSaveResults)
                            {
                                SaveResultsWithoutImages(resultsDoc);
                }
            }
                    }
                }
            }

            // Any error takes over the final message, so no success summary is shown even when
            // other records were copied.
            if(!String.IsNullOrEmpty(errorMessage))
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Medium, 35458,
                    string.Format(Properties.Resources.MicroscopeFailExtractVideo, errorMessage));
            }
            else
            {
                if(fileCopiedCount > 0)
                {
                    // The count chooses the single or multiple message, and the joined names fill
                    // its only placeholder.
                    TAMessageBox.ShowWithRequest(parent, Properties.Resources.ExtractImageFileTitle, String.Format(fileCopiedCount == 1 ? Properties.Resources.MicroscopeExtractVideoSingle : Properties.Resources.MicroscopeExtractVideoMultiple, messageFileNames));
                }
            }
        }

        /// <summary>
        /// Extract the video to the other tests resulst file.
        /// </summary>
        /// <param name="fileDefinition">Video metadata. Cannot be null.</param>
        /// <param name="resultsFileName">Results to extract</param>
        /// <param name="errorMessage">If successful then will be null otherwise a message.</param>
        /// <returns>The new file name if successful otherwise empty string.</returns>
        public static string ExtractVideo(ImageFileInformation fileDefinition, string resultsFileName, out string errorMessage)
        {
            // If the temporary media file no longer exists, both outputs stay empty and the caller
            // skips the record with no error.
            string newFileName = string.Empty;
            errorMessage = string.Empty;
                if(File.Exists(fileDefinition.FileName))
                {
                // Success
                newFileName = GetExternalVideoFileName(fileDefinition, resultsFileName);
                // An existing file at the target name is deleted before the copy, so the export
                // overwrites earlier exports of the same record.
                errorMessage = CopyFile(fileDefinition.FileName, newFileName, Properties.Resources.ExtractImageFileTitle);
                }
            return newFileName;
        }

        /// <summary>
        /// Get the file name for storing the video called from where it was recorded.
        /// </summary>
        /// <param name="fileDefinition">The file definition. Cannot be null.</param>
        /// <param name="resultsFileName">Results to extract</param>
        /// <returns>The file name.</returns>
        public static string GetExternalVideoFileName(ImageFileInformation fileDefinition, string resultsFileName)
        {
            // The extension matches the record's media format, so a bitmap keeps its image
            // extension and a video becomes .avi or .tif.
            string extension = GetExtension(fileDefinition.IsBitmap, fileDefinition.BitmapImageFormat, fileDefinition.VideoFormat);
            string fileNameText = String.Empty;
            // 3D-stack recordings always get text made from Index, so each stack in one results
            // file gets its own export name.
            if(fileDefinition.VideoRecordingType == MicroscopeVideoRecordingType.ThreeDStack)
            {
                fileNameText = ImageFileManagerHelper.GetThreeDStackAdditionalText(fileDefinition.Index);
            }
            else
            {
                if(fileDefinition.IsBitmap)
                {
                    // Note MultiPageTiff the index will be a frame number so not valid.
                    fileNameText = ImageFileManagerHelper.GetMultiImageAdditionalText(fileDefinition.Index);
                }
            }
            // The extension already starts with a dot, so it is used as given: "D:\r\run.res" with
            // ".avi" and no text gives "D:\r\run.avi" in the results file's folder.
            string newFileName = MakeMetadataFileName(resultsFileName, extension, fileNameText);
            return newFileName;
        }

        /// <summary>
        /// Does the file definition already contain the file name.
        /// </summary>
        /// <param name="fileName">File to find. Cannot be null or empty.</param>
        /// <returns>True if the definition contains the file name otherwise false.</returns>
        public bool Contains(string fileName)
        {
            // Compares FileName, not the associated results file name, ignoring case in the
            // current culture, and stops at the first match.
            bool contains = false;
            foreach(ImageFileInformation fileDefinition in _files)
            {
                if(String.Compare(fileDefinition.FileName, fileName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Does the file definition already contain the definition i.e. same pointer.
        /// </summary>
        /// <param name="fileDefinition">File information to find. Cannot be null or empty.</param>
        /// <returns>True if the definition contains the file name otherwise false.</returns>
        public bool Contains(ImageFileInformation fileDefinition)
        {
            // Reference identity only: a different record with the same path does not count.
            bool contains = false;
            foreach(ImageFileInformation fileItem in _files)
            {
                if(ReferenceEquals(fileDefinition, fileItem))
                {
                    contains = true;
                    break;
                }
            }
            return contains;
        }

        /// <summary>
        /// Find the associated file.
        /// </summary>
        /// <param name="fileName">Results file to find. Cannot be null or empty.</param>
        /// <returns>The information about the image file otherwise null.</returns>
            public ImageFileInformation Find(string fileName)
            {
            // Returns the first match in list order when, after a rename, two records briefly
            // share one path.
            ImageFileInformation foundInformation = null;
            foreach(ImageFileInformation fileDefinition in _files)
            {
                if(String.Compare(fileDefinition.FileName, fileName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    foundInformation = fileDefinition;
                    break;
                }
            }
            return foundInformation;
        }

        /// <summary>
        /// Find the associated file.
        /// </summary>
        /// <param name="fileName">Results file to find. Cannot be null or empty.</param>
        /// <returns>The information about the image file otherwise null.</returns>
        public ImageFileInformation FindAssociated(string fileName)
        {
            // The index is thrown away; the private overload that sets it is the one the
            // document-removal handler uses.
            int unused;
            return FindAssociated(fileName, out unused);
            }

        /// <summary>
        /// Find the associated file.
        /// </summary>
        /// <param name="displayName">Common display name to find. Cannot be null or empty.</param>
        /// <returns>The information about the image file otherwise null.</returns>
        public ImageFileInformation FindDisplayName(string displayName)
        {
            // Records with an empty display name are skipped, so searching for an empty name never
            // finds a match.
            ImageFileInformation foundInformation = null;
            foreach(ImageFileInformation fileDefinition in _files)
        {
                if(!string.IsNullOrEmpty(fileDefinition.DisplayName))
        {
                    if(String.Compare(fileDefinition.DisplayName, displayName, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        foundInformation = fileDefinition;
                        break;
                    }
            }
            }
            return foundInformation;
        }

        /// <summary>
        /// Check the document to see if can combine results with microscopy video.
        /// </summary>
        /// <param name="document">The document to check.</param>
        /// <returns>True if correct step and video attachment otherwise false.</returns>
        public bool IsMicroscopeVideoDocument(IAppDoc document)
        {
            bool isRunning;
            bool isValid = false;
            // The running flag is read but not used here, so a document still being recorded can
            // also pass.
            ResultsFileAr resultsFile = GetArResultsFile(document, out isRunning);
            if (resultsFile != null)
            {
                // Both a matching enabled microscope step and at least one video or image
                // attachment are needed, the same test used when documents are opened.
                isValid = HasMicroscopeStep(resultsFile.Procedure) && HasVideoOrImageAttachment(resultsFile);
            }
            return isValid;
        }

        /// <summary>
        /// Disconnect from the document events and dispose of the file definitions.
        /// </summary>
        public void Dispose()
        {
            // Handlers are removed first so no document event can add or remove records while they
            // are being disposed.
            DisconnectDocumentEvents();
            lock(_key)
            {
                foreach(ImageFileInformation fileDefinition in _files)
                {
                    // Records are disposed but stay in _files.
                    fileDefinition.Dispose();
                }
            }
        }

#endregion

#region implementation

        private ImageFileInformation MakeTemporaryFileRecord(bool isBitmap, string displayName, ImageFormat bitmapImageFormat, MicroscopeVideoFormat videoFormat, ImageFileInformation.ImageFileAssociation fileAssociation)
        {
            // Only the extension depends on the format; the GUID-based base name keeps each
            // temporary file unique in the shared folder.
            string fileName = GetTempFileName(GetExtension(isBitmap, bitmapImageFormat, videoFormat));
            // Uniqueness is checked against the list as it is now, and the record is not in the
            // list yet.
            string uniqueDisplayName = MakeUniqueDisplayText(displayName);
            var fileDefinition = new ImageFileInformation
            {
                FileName = fileName, 
                DisplayName = uniqueDisplayName, 
                IsBitmap = isBitmap, 
                BitmapImageFormat = bitmapImageFormat, 
                VideoFormat = videoFormat, 
                FileDateTime = DateTime.Now, 
                IsTemporaryFile = true, 
                FileAssociation = fileAssociation
            };
            return fileDefinition;
        }

        /// <summary>
        /// Returns null without creating anything when Contains finds a listed FileName equal to
        /// the results file path; otherwise builds a temporary record that the caller must add
        /// itself.
        /// </summary>
        private ImageFileInformation LoadVideoAttachment(IResultsFile resultsFile, VideoWrapper wrapper, int attachmentIndex)
        {
            ImageFileInformation information = null;
            if(!Contains(resultsFile.FullFileName))
            {
                // An empty display name is passed because it is replaced below by a name made from
                // the results file path.
                information = MakeTemporaryFileRecord(false, String.Empty, ImageFormat.Bmp, ImageFileInformation.ConvertVideoFormat(wrapper.Format), ImageFileInformation.ImageFileAssociation.TestAttachment);
                information.FileDateTime = wrapper.Recorded;
                information.FileLength = wrapper.DataLength;
                information.Index = attachmentIndex;
                information.AssociatedFile = resultsFile;
                information.AssociatedFileName = resultsFile.FullFileName;
                // Set before the display name is built, since the numbered display name below uses
                // this format.
                information.FileNameWithNumberFormat = Properties.Resources.ThreeDStackFileAndStackName;

                // The frame count, frame rate and recording type come from the wrapper's value
                // list when it has one; without it those fields keep their defaults.
                if(wrapper.ValueList != null)
                {
                    int frameCount = GetVideoWrapperValue(ARScalarIds.ArMicroscopeFrameCount, wrapper, 0);
                    double frameRate = GetVideoWrapperValue(ARScalarIds.ArMicroscopeFrameRate, wrapper, 0.0);
                    information.FileInformationText = MakeFileInformation(frameCount, frameRate);
                    // The recording type is read as a whole number and cast to the enum,
                    // defaulting to 0 when the value is missing.
                    information.VideoRecordingType = (MicroscopeVideoRecordingType)GetVideoWrapperValue(ARScalarIds.ArMicroscopeRecordingType, wrapper, 0);
                }

                // Stack recordings get a numbered display name using attachmentIndex, while other
                // videos are named after the results file alone.
                if(information.VideoRecordingType == MicroscopeVideoRecordingType.ThreeDStack)
                {
                    information.SetDisplayNameToFileNameWithNumber(resultsFile.FullFileName, attachmentIndex);
                }
                else
                {
                    information.SetDisplayNameToFileName(resultsFile.FullFileName);
                }

                // When the data is not loaded yet, only the wrapper is kept and no file is
                // written, so the temporary file does not exist until EnsureLoaded writes it.
                if(wrapper.DataNeedsLoading)
                {
                    information.Wrapper = wrapper;
                }
                else
                {
                    StoreToTemporaryFile(wrapper.Data, information);
                }
            }
            return information;
        }

        /// <summary>
        /// The int overload is picked by the int default; the stored double is cut toward zero, so
        /// 29.97 becomes 29.
        /// </summary>
        private static int GetVideoWrapperValue(Guid scalarId, VideoWrapper wrapper, int defaultValue)
        {
            int value = defaultValue;
            // A value of any other type, or none, leaves the default.
            var theValue = wrapper.ValueList.Find(scalarId) as VideoWrapperValueDouble;
            if(theValue != null)
            {
                value = (int)theValue.Value;
            }
            return value;
        }

        /// <summary>
        /// Picked by a double default such as 0.0; it returns the stored value without rounding.
        /// </summary>
        private static double GetVideoWrapperValue(Guid scalarId, VideoWrapper wrapper, double defaultValue)
        {
            double value = defaultValue;
            var theValue = wrapper.ValueList.Find(scalarId) as VideoWrapperValueDouble;
            if(theValue != null)
            {
                value = theValue.Value;
            }
            return value;
        }

        /// <summary>
        /// Images are always written to disk at once, unlike videos, and each is named with its
        /// attachment index through the time-lapse format.
        /// </summary>
        private ImageFileInformation LoadImageAttachment(IResultsFile resultsFile, ImageWrapper wrapper, int attachmentIndex)
        {
            ImageFileInformation information = null;
            if(!Contains(resultsFile.FullFileName))
            {
                information = MakeTemporaryFileRecord(true, String.Empty, wrapper.Format, MicroscopeVideoFormat.Avi, ImageFileInformation.ImageFileAssociation.TestAttachment);
                information.FileNameWithNumberFormat = Properties.Resources.TimeLapseFileAndImageName;
                information.SetDisplayNameToFileNameWithNumber(resultsFile.FullFileName, attachmentIndex);
                information.FileDateTime = wrapper.Recorded;
                // The length is the byte length of the data held in memory, which is what is
                // written to the temporary file next.
                information.FileLength = wrapper.Data.Length;
                information.Index = attachmentIndex;
                information.AssociatedFile = resultsFile;
                information.AssociatedFileName = resultsFile.FullFileName;
                StoreToTemporaryFile(wrapper.Data, information);
            }
            return information;
        }

        /// <summary>
        /// A new GUID is tried until no file with that name exists; one try is normally enough.
        /// </summary>
        private static string GetTempFileName(string extension)
        {
            string tempFolderName = GetTemporaryPath();
            string tempFileName;
            do
            {
                tempFileName = Path.Combine(tempFolderName, Guid.NewGuid() + extension);
            }
            while(File.Exists(tempFileName));

            return tempFileName;
        }

        private static string GetTemporaryPath()
        {
            // The folder sits under the application data path and is created on first use, so
            // callers can write into it straight away.
            string tempFolderName = Path.Combine(MainApp.App.Prefs.DataPath, "MicroscopeTemp");
            if(!Directory.Exists(tempFolderName)) Directory.CreateDirectory(tempFolderName);
            return tempFolderName;
        }
        
        /// <summary>
        /// Returns null on success and a formatted message for path-too-long, I/O or access errors;
        /// the delete of an existing target is outside the try, so its exceptions go to the caller.
        /// </summary>
        public static string CopyFile(string fromFileName, string toFileName, string action)
        {
            string errorMessage = null;
            if(File.Exists(toFileName))
            {
                File.Delete(toFileName);
            }
            try
            {
                File.Copy(fromFileName, toFileName);
            }
            catch(PathTooLongException)
            {
                errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action, Properties.Resources.CopyFilePathTooLong);
            }
            catch(IOException exception)
            {
                errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action, Properties.Resources.CopyFileIOException, exception.Message);
            }
            catch(UnauthorizedAccessException exception)
            {
                errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action, Properties.Resources.CopyFileUnauthorizedAccess, exception.Message);
            }
            return errorMessage;
        }

        /// <summary>
        /// Make the copy error message.
        /// </summary>
        /// <param name="fromFileName">From file name.</param>
        /// <param name="toFileName">To file name.</param>
        /// <param name="errorActionFormat">The format of the action taking the file names.</param>
        /// <param name="errorMessageFormat">The message format.</param>
        /// <returns>The formatted message.</returns>
        private static string MakeErrorMessageCopy(string fromFileName, string toFileName, string errorActionFormat, string errorMessageFormat)
        {
            // The action text takes the two paths as {0} and {1}, and the result fills {0} of the
            // message format.
            string fromToFormat = String.Format(errorActionFormat, fromFileName, toFileName);
            return String.Format(errorMessageFormat, fromToFormat);
        }

        /// <summary>
        /// Make the copy error message with additional error text.
        /// </summary>
        /// <param name="fromFileName">From file name.</param>
        /// <param name="toFileName">To file name.</param>
        /// <param name="errorFileNameFormat">The format taking the file names.</param>
        /// <param name="errorMessageFormat">The message format.</param>
        /// <param name="additionalErrorText">The additional error text.</param>
        /// <returns>The formatted message.</returns>
        private static string MakeErrorMessageCopy(string fromFileName, string toFileName, string errorFileNameFormat, string errorMessageFormat, string additionalErrorText)
        {
            // Same as the shorter overload, with the exception text as {1} of the message format.
            string fromToFormat = String.Format(errorFileNameFormat, fromFileName, toFileName);
            return String.Format(errorMessageFormat, fromToFormat, additionalErrorText);
        }

        private static string MakeErrorMessageFile(string toFileName, string errorMessageFormat)
        {
            // The path fills {0} of the given format.
            return String.Format(errorMessageFormat, toFileName);
        }

        private static string MakeErrorMessageFile(string toFileName, string errorMessageFormat, string additionalErrorText)
        {
            // The path fills {0} and the error text fills {1}.
            return String.Format(errorMessageFormat, toFileName, additionalErrorText);
        }

        private void OnFileListChanged(int fileDeletedIndex)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null call.
            EventHandler<ImageFileListChangedEventArgs> fileListChanged = FileListChanged;
            if(fileListChanged != null)
            {
                // FileDeletedIndex is the removed record's former position, or -1 for adds, batch
                // changes without a known index, and renames.
                fileListChanged(this, new ImageFileListChangedEventArgs {FileDeletedIndex = fileDeletedIndex});
            }
        }

        /// <summary>
        /// Deletes the media file and then its .log and .txt sidecars, returning an empty string
        /// when all deletes succeed or nothing existed.
        /// </summary>
        private static string DeleteFiles(ImageFileInformation fileDefinition)
        {
            string errorMessage = String.Empty;
            string fileBeingDeleted = String.Empty;
            try
            {
                if(File.Exists(fileDefinition.FileName))
                {
                    // The path is recorded before each delete so a failure can name the exact
                    // file, and later files are left when an earlier delete fails.
                    fileBeingDeleted = fileDefinition.FileName;
                    File.Delete(fileDefinition.FileName);
                }

                // Sidecar names come from the media name, so they are found even if the media file
                // itself was already gone.
                string metadataFileName = MakeMetadataFileName(fileDefinition.FileName, "log");
                if(File.Exists(metadataFileName))
                {
                    fileBeingDeleted = metadataFileName;
                    File.Delete(metadataFileName);
                }

                metadataFileName = MakeMetadataFileName(fileDefinition.FileName, "txt");
                if(File.Exists(metadataFileName))
                {
                    fileBeingDeleted = metadataFileName;
                    File.Delete(metadataFileName);
                }
            }
            catch(OutOfMemoryException)
            {
                throw;
            }
            catch(Exception exception)
            {
                // A failure after a file was chosen becomes a message naming that file with the
                // exception text; a failure before any file was chosen is rethrown.
                if(!String.IsNullOrEmpty(fileBeingDeleted))
                {
                    errorMessage = String.Format(Properties.Resources.FailedDeleteTemporaryImageFile, fileBeingDeleted, exception);
                }
                else
                {
                    throw;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Parallels GetExtension, so the save dialog's single filter matches the temporary file's
        /// format.
        /// </summary>
        private static string GetFileSaveFilter(ImageFileInformation fileDefinition)
        {
            string extensionFilter;
            if(fileDefinition.IsBitmap)
            {
                if(fileDefinition.BitmapImageFormat.Equals(ImageFormat.Bmp))
                {
                    extensionFilter = Properties.Resources.BitmapFileFilter;
                }
                else if(fileDefinition.BitmapImageFormat.Equals(ImageFormat.Png))
                {
                    extensionFilter = Properties.Resources.PngFileFilter;
                }
                else if(fileDefinition.BitmapImageFormat.Equals(ImageFormat.Gif))
                {
                    extensionFilter = Properties.Resources.GifFileFilter;
                }
                else if(fileDefinition.BitmapImageFormat.Equals(ImageFormat.Jpeg))
                {
                    extensionFilter = Properties.Resources.JpegFileFilter;
                }
                else if(fileDefinition.BitmapImageFormat.Equals(ImageFormat.Wmf))
                {
                    extensionFilter = Properties.Resources.WmfFileFilter;
                }
                else
                {
                    extensionFilter = Properties.Resources.TiffFileFilter;
                }
            }
            else
            {
                // Videos are offered only TIFF or AVI, following the video format.
                extensionFilter = fileDefinition.VideoFormat == MicroscopeVideoFormat.MultiPageTiff ? Properties.Resources.TiffFileFilter : Properties.Resources.AviFileFilter;
            }
            return extensionFilter;
        }

        private static string GetFileLoadFilter()
        {
            // The entries are joined with the pipe character, the separator the dialog Filter
            // property uses, and all formats accepted by GetImageFormat are offered.
            var builder = new StringBuilder();
            builder.Append(Properties.Resources.BitmapFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.PngFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.GifFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.JpegFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.WmfFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.TiffFileFilter);
            builder.Append("|");
            builder.Append(Properties.Resources.AviFileFilter);
            return builder.ToString();
        }

        /// <summary>
        /// Maps a format to its file extension, with TIFF for any image format not listed and AVI
        /// for any video format other than MultiPageTiff.
        /// </summary>
        public static string GetExtension(bool isBitmap, ImageFormat bitmapImageFormat, MicroscopeVideoFormat videoFormat)
        {
            string extension;
            if(isBitmap)
            {
                if(bitmapImageFormat.Equals(ImageFormat.Bmp))
                {
                    extension = ".bmp";
                }
                else if(bitmapImageFormat.Equals(ImageFormat.Png))
                {
                    extension = ".png";
                }
                else if(bitmapImageFormat.Equals(ImageFormat.Gif))
                {
                    extension = ".gif";
                }
                else if(bitmapImageFormat.Equals(ImageFormat.Jpeg))
                {
                    extension = ".jpg";
                }
                else if(bitmapImageFormat.Equals(ImageFormat.Wmf))
                {
                    extension = ".wmf";
                }
                else
                {
                    extension = ".tif";
                }
            }
            else
            {
                // A multi-page TIFF video is stored as .tif, so GetImageFormat later recognises it
                // again by page count rather than extension.
                extension = videoFormat == MicroscopeVideoFormat.MultiPageTiff ? ".tif" : ".avi";
            }
            return extension;
        }

        private static string ImageFilesListFileName
        {
            get
            {
                // The folder is taken from the global-user application data scope and created on
                // each read if missing.
                string folderName = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.GlobalUser, @"DHRMicroscope");
                if(!Directory.Exists(folderName))
                {
                    Directory.CreateDirectory(folderName);
                }
                // The list always lives under this fixed name, one file per user scope.
                string fileName = Path.Combine(folderName, "Image files.trflu");
                return fileName;
            }
        }

        private void LoadList()
        {
            string errorMessage = String.Empty;
            Exception exceptionDebug = null;
            string fileName = ImageFilesListFileName;
            // A missing list file is not an error, so the first run starts with an empty list.
            if(File.Exists(fileName))
            {
                var files = new List<string>();
                try
                {
                    // Read as UTF-16 to match SaveList; the three expected file-system exceptions
                    // keep the list empty and are reported below.
                    files = new List<string>(File.ReadAllLines(fileName, Encoding.Unicode));
                }
                catch(PathTooLongException exception)
                {
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.LoadImageListPathTooLong);
                    exceptionDebug = exception;
                }
                catch(IOException exception)
                {
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.LoadImageListIOException, exception.Message);
                    exceptionDebug = exception;
                }
                catch(UnauthorizedAccessException exception)
                {
                    errorMessage = MakeErrorMessageFile(fileName, Properties.Resources.LoadImageListUnauthorizedAccess, exception.Message);
                    exceptionDebug = exception;
                }

                if(String.IsNullOrEmpty(errorMessage))
                {
                    if(files.Count > 0)
                    {
                        foreach(string file in files)
                        {
                            // Blank lines are skipped, and paths whose files no longer exist are
                            // dropped silently; they vanish from the stored list the next time it
                            // is saved.
                            if(!string.IsNullOrEmpty(file.Trim()))
                            {
                                if(File.Exists(file))
                                {
                                    // Each file is added to _files here without a change event;
                                    // the returned record is not needed.
                                    LoadFile(file);
                                }
                            }
                        }
                    }
                }

                if(!string.IsNullOrEmpty(errorMessage))
                {
                    // Read errors are logged without a dialog, together with the exception caught.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35463, errorMessage, exceptionDebug);
                }
            }
        }

        private ImageFileInformation LoadFile(string fileName)
        {
            // Records loaded from disk are never temporary or recording, so removing them does not
            // delete the user's files.
            var fileInformation = new ImageFileInformation
                {
                    FileName = fileName, 
                    DisplayName = String.Empty, 
                    FileDateTime = File.GetLastWriteTime(fileName), 
                    IsTemporaryFile = false, 
                    IsRecording = false, 
                    FileAssociation = ImageFileInformation.ImageFileAssociation.Manual
                };
            FileInfo fileInfo = new FileInfo(fileName);
            // FileInfo.Length throws when the file is missing, so callers check existence before
            // calling this.
            fileInformation.FileLength = fileInfo.Length;

            // Check if metadata file available.
            string newFileName = Path.ChangeExtension(fileName, "tri");
            if(File.Exists(newFileName))
            {
                fileInformation.FileAssociation = ImageFileInformation.ImageFileAssociation.TestExternal;
            }
            
            // Format, recording type and information text are filled in before the record becomes
            // visible in the list.
            UpdateImageFileInformation(fileName, fileInformation);
            // The record is appended and subscribed but no event is raised; LoadImageFiles raises
            // one for its whole batch, and LoadList runs before any handler can be attached.
            lock(_key)
            {
                fileInformation.ContentsUpdated += fileDefinition_ContentsUpdated;
                _files.Add(fileInformation);
            }
            return fileInformation;
        }

        /// <summary>
        /// Only non-temporary Manual and TestExternal records are listed, in list order; test
        /// attachments are rebuilt from their results documents instead of being stored.
        /// </summary>
        public List<string> ManualStoredFileNames => (from fileInformation in _files where !fileInformation.IsTemporaryFile && ((fileInformation.FileAssociation == ImageFileInformation.ImageFileAssociation.Manual) || (fileInformation.FileAssociation == ImageFileInformation.ImageFileAssociation.TestExternal)) select fileInformation.FileName).ToList();

        private static void UpdateImageFileInformation(string fileName, ImageFileInformation fileInformation)
        {
            ImageFormat bitmapImageFormat;
            MicroscopeVideoFormat videoFormat;
            bool isSupportedType;
            // A failed TIFF page count gives 0, so such a file is treated as a single-page bitmap.
            bool isBitmap = GetImageFormat(fileName, out bitmapImageFormat, out videoFormat, out isSupportedType);

            fileInformation.IsBitmap = isBitmap;
            fileInformation.BitmapImageFormat = bitmapImageFormat;
            fileInformation.VideoFormat = videoFormat;

            // For videos the .txt sidecar supplies the recording type and is passed on so it is
            // parsed only once.
            if(!isBitmap)
            {
                string metadataFileName = MakeMetadataFileName(fileName, "txt");
                MicroscopeMetadataFile microscopeMetadataFile = null;
                if(File.Exists(metadataFileName))
                {
                    microscopeMetadataFile = new MicroscopeMetadataFile(metadataFileName);
                    fileInformation.VideoRecordingType = microscopeMetadataFile.RecordingType;
                }
                fileInformation.FileInformationText = LoadVideoInformation(fileInformation, microscopeMetadataFile);
            }
            else
            {
                // Bitmaps get a fixed information text instead of frame details.
                fileInformation.FileInformationText = Properties.Resources.BitmapName;
            }
        }

        private static bool GetImageFormat(string fileName, out ImageFormat bitmapImageFormat, out MicroscopeVideoFormat videoFormat, out bool isSupportedType)
        {
            // Path.GetExtension keeps the dot and the original letter case, and the checks below
            // are exact, so ".AVI" is unsupported.
            string extension = Path.GetExtension(fileName);
            bool isBitmap = true;
            // Defaults describe a supported single TIFF bitmap, and only the final else clears
            // isSupportedType; for unsupported files the returned true is meaningless.
            bitmapImageFormat = ImageFormat.Tiff;
            videoFormat = MicroscopeVideoFormat.Avi;
            isSupportedType = true;
            if(extension == ".bmp")
            {
                bitmapImageFormat = ImageFormat.Bmp;
            }
            else if(extension == ".png")
            {
                bitmapImageFormat = ImageFormat.Png;
            }
            else if(extension == ".gif")
            {
                bitmapImageFormat = ImageFormat.Gif;
            }
            else if(extension == ".jpg")
            {
                bitmapImageFormat = ImageFormat.Jpeg;
            }
            else if(extension == ".wmf")
            {
                bitmapImageFormat = ImageFormat.Wmf;
            }
            else if(extension == ".avi")
            {
                isBitmap = false;
                videoFormat = MicroscopeVideoFormat.Avi;
            }
            else if(extension == ".tiff" || extension == ".tif")
            {
                // The file is opened to count pages: more than one page makes it a multi-page TIFF
                // video, and one page or a failed read makes it a TIFF image.
                int frameCount = GetTiffFrameCount(fileName);
                if(frameCount > 1)
                {
                    isBitmap = false;
                    videoFormat = MicroscopeVideoFormat.MultiPageTiff;
                }
                else
                {
                    bitmapImageFormat = ImageFormat.Tiff;
                }
            }
            else
            {
                isSupportedType = false;
            }
            return isBitmap;
        }

        public static string LoadVideoInformation(ImageFileInformation fileInformation, MicroscopeMetadataFile metadataFile = null)
        {
            // When no sidecar is passed in, it is looked for beside the media file and may still
            // be missing.
            if(metadataFile == null)
            {
                string metadataFileName = MakeMetadataFileName(fileInformation.FileName, "txt");
                if(File.Exists(metadataFileName))
                {
                    metadataFile = new MicroscopeMetadataFile(metadataFileName);
                }
            }

            if(metadataFile != null)
            {
                // Calibration and frame rate are copied from the sidecar when one exists;
                // otherwise the record keeps its earlier values.
                fileInformation.ObjectiveCalibrationValue = metadataFile.ObjectiveCalibrationValue;
                fileInformation.FrameRate = metadataFile.FrameRate;
            }

            if(fileInformation.VideoFormat == MicroscopeVideoFormat.Avi)
            {
                return LoadAviInformation(fileInformation);
            }
            else if(fileInformation.VideoFormat == MicroscopeVideoFormat.MultiPageTiff)
            {
                return LoadMultiPageTiffInformation(fileInformation, metadataFile);
            }
            // Other video formats give empty information text.
            return string.Empty;
        }

        /// <summary>
        /// Returns frame details for a non-empty AVI, and separate texts for an empty file, a
        /// missing file, and a file that fails to open.
        /// </summary>
        private static string LoadAviInformation(ImageFileInformation imageFileInformation)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(imageFileInformation.FileName);
                if(fileInfo.Exists)
                {
                    if(fileInfo.Length > 0)
                    {
                        // The manager is disposed right after reading the stream's frame count and
                        // rate, so the AVI is not held open.
                        using(AviManager manager = new AviManager(imageFileInformation.FileName, true))
                        {
                            VideoStream videoStream = manager.GetVideoStream();
                            return MakeFileInformation(videoStream.CountFrames, videoStream.FrameRate);
                        }
                    }
                    return Properties.Resources.FileEmpty;
                }
                return Properties.Resources.FileNotFound;
            }
            catch(Exception exception)
            {
                // Open failures are only traced; the user sees the generic open-failed text.
                Trace.WriteLine("Failed to open the AVI file " + imageFileInformation.FileName + " - " + exception);
            }
            return Properties.Resources.FileOpenFailed;
        }

        /// <summary>
        /// Make the text for the file information.
        /// </summary>
        /// <param name="countFrames">The count of frames.</param>
        /// <param name="frameRate">The frames / second.</param>
        /// <returns>The formatted text.</returns>
        private static string MakeFileInformation(int countFrames, double frameRate)
        {
            // Two lines joined by CRLF: the frame count format first, then the frame rate format,
            // each formatted for the current culture.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(Properties.Resources.FramesToolTipText, countFrames);
            stringBuilder.Append("\r\n");
            stringBuilder.AppendFormat(Properties.Resources.FrameRateToolTipText, frameRate);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The page count comes from the TIFF itself, while the frame rate comes from the sidecar
        /// when given, otherwise from the record.
        /// </summary>
        private static string LoadMultiPageTiffInformation(ImageFileInformation imageFileInformation, IMicroscopeTextMetadataFile metadataFile)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(imageFileInformation.FileName);
                if(fileInfo.Exists)
                {
                    if(fileInfo.Length > 0)
                    {
                        var stream = File.Open(imageFileInformation.FileName, FileMode.Open, FileAccess.Read);
                        try
                        {
                            // Image.FromStream needs the stream open for the bitmap's lifetime, so
                            // the bitmap is disposed inside the try and the stream closed after.
                            using(Bitmap bitmap = (Bitmap)Image.FromStream(stream))
                            {
                                int countFrames = bitmap.GetFrameCount(FrameDimension.Page);
                                double frameRate = imageFileInformation.FrameRate;
                                if(metadataFile != null)
                                {
                                    frameRate = metadataFile.FrameRate;
                                }
                                return MakeFileInformation(countFrames, frameRate);
                            }
                        }
                        finally
                        {
                            // The stream is closed even when decoding throws, so the file is not
                            // left locked.
                            stream.Close();
                        }
                    }
                    return Properties.Resources.FileEmpty;
                }
                return Properties.Resources.FileNotFound;
            }
            catch(Exception exception)
            {
                Trace.WriteLine("Failed to open the MultiPage Tiff file " + imageFileInformation.FileName + " - " + exception);
            }
            return Properties.Resources.FileOpenFailed;
        }

        /// <summary>
        /// Returns 0 on any failure to open or decode, which GetImageFormat treats as a single-page
        /// TIFF image.
        /// </summary>
        private static int GetTiffFrameCount(string fileName)
        {
            int countFrames = 0;
            try
            {
                var stream = File.Open(fileName, FileMode.Open, FileAccess.Read);
                try
                {
                    using(Bitmap bitmap = (Bitmap)Image.FromStream(stream))
                    {
                        countFrames = bitmap.GetFrameCount(FrameDimension.Page);
                    }
                }
                finally
                {
                    stream.Close();
                }
            }
            catch(Exception exception)
            {
                Trace.WriteLine("Failed to open the Tiff file " + fileName + " - " + exception);
            }
            return countFrames;
        }

        /// <summary>
        /// Runs for each listed record's ContentsUpdated; events that do not report a name change
        /// are ignored.
        /// </summary>
        void fileDefinition_ContentsUpdated(object sender, ImageFileContentsEventArgs e)
        {
            if(e.FileNameChanged)
            {
                // The file name might have changed in which case we need to look for duplicate image file names and remove the duplicate file name.
                var fileToLookFor = sender as ImageFileInformation;
                if(fileToLookFor != null)
                {
                    bool fileRemoved = false;
                    lock(_key)
                    {
                        // Every other record with the same path is removed, so after a rename the
                        // renamed record is the only one with that name; walking backwards keeps
                        // RemoveAt from skipping entries.
                        for(int index = _files.Count - 1; index >= 0; index--)
                        {
                            ImageFileInformation fileDefinition = _files[index];
                            if(!ReferenceEquals(fileToLookFor, fileDefinition))
                            {
                                if(String.Compare(fileToLookFor.FileName, fileDefinition.FileName, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    // Removed duplicates are taken out of the list only; their
                                    // files stay on disk.
                                    _files.RemoveAt(index);
                                    fileRemoved = true;
                                }
                            }
                        }
                    }

                    if(fileRemoved)
                    {
                        // Raised outside the lock with -1, since the removed positions are not
                        // tracked.
                        OnFileListChanged(-1);
                    }
                }

                // The list is saved after every name change, even when no duplicate was found, so
                // stored paths follow renamed records.
                string errorMessage = SaveList();
                if(!String.IsNullOrEmpty(errorMessage))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35464, errorMessage);
                }
            }
        }

        /// <summary>
        /// Returns the first zone in order holding the recording-type scalar, or null when the
        /// document has no results or no such zone.
        /// </summary>
        private static IResultsZone GetMicroscopeZone(IResults resultsDoc)
        {
            IResultsFile resultsFile = resultsDoc.Results;
            if(resultsFile != null)
            {
                for(int index = 0; index < resultsFile.Count; index++)
                {
                    IResultsZone resultsZone = resultsFile[index];
                    if(resultsZone.ScalarPool.ContainsScalar(ARScalarIds.ArMicroscopeRecordingType))
                    {
                        return resultsZone;
                    }
                }
            }
            return null;
        }

        private static IResultsDoc GetResultsDoc(ImageFileInformation fileDefinition)
        {
            // Only Test attachment and Test external records can have a results document; Manual
            // records always get null.
            if(fileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.TestAttachment || fileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.TestExternal)
            {
                // Only documents open in the document manager are found by their associated file
                // name, so a closed results file gives null.
                var resultsDoc = ApplicationHelper.DocViewApp.DocumentManager.Find(fileDefinition.AssociatedFileName) as IResultsDoc;
                if(resultsDoc != null)
                {
                    return resultsDoc;
                }
            }
            return null;
        }

        /// <summary>
        /// True once a step is found that is an enabled custom procedure with the ramp type tested
        /// here and its recording scalar set; a null procedure or one with no steps gives false.
        /// </summary>
        private static bool HasMicroscopeStep(IProcedure procedure)
        {
            bool present = false;
            if(procedure != null)
            {
                if(procedure.StepCount > 0)
                {
                    for(int index = 0; index < procedure.StepCount; index++)
                {
                        IProcedure step = procedure.GetStep(index);
                        // The step type and ramp type must both match before the recording flag is
                        // read from the step's scalar pool.
                        if(step.ProcedureType == ProcedureType.CustomProcedure && step.RampType == 15)
                    {
                            if(step.Disabled == false && step.ScalarPool[ARScalarIds.ArProcedureMicroscopeRecordingEnabled].GetBool())
                        {
                            present = true;
                            break;
                        }
                    }
                }
            }
            }
            return present;
        }

        private static bool HasVideoOrImageAttachment(IAttachableTo resultsFile)
        {
            // Image attachments are only checked when there are no video attachments, the same
            // choice OnResultsFileLoaded makes when building records.
            AttachmentList videoAttachments = resultsFile.GetAttachments(AttachmentType.Video);
            if(videoAttachments.Count == 0)
            {
                videoAttachments = resultsFile.GetAttachments(AttachmentType.Image);
            }
            return videoAttachments.Count > 0;
        }

        private bool RemoveFileDefinition(ImageFileInformation fileDefinition, bool doDeleteFiles, bool doRaiseEvent, int fileIndex)
        {
            bool success = false;
            if(fileDefinition != null)
            {
                // A record that is still recording is left in place and the call returns false
                // without any message.
                if(!fileDefinition.IsRecording)
                {
                    try
                    {
                        if(doDeleteFiles)
                        {
                            // Files are deleted before the record leaves the list; a failure here is
                            // only reported, and the record still leaves the list.
                            string deleteErrorMessage = DeleteFiles(fileDefinition);
                            if(!String.IsNullOrEmpty(deleteErrorMessage))
                            {
                                MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35465, deleteErrorMessage);
                            }
                        }

                        // Unsubscribing, removing and disposing happen together under the lock, so
                        // no rename handler runs against a half-removed record.
                        lock(_key)
                        {
                            fileDefinition.ContentsUpdated -= fileDefinition_ContentsUpdated;
                            _files.Remove(fileDefinition);
                            fileDefinition.Dispose();

                            // Only stored records change the list file; temporary ones never
                            // appear in it.
                            if(!fileDefinition.IsTemporaryFile)
                            {
                                // Save the list of file names
                                string errorMessage = SaveList();
                                if(!String.IsNullOrEmpty(errorMessage))
                                {
                                    MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35464, errorMessage);
                                }
                            }
                            
                            // Success is set before the event is raised, so a failing handler is
                            // logged but the removal still counts.
                            success = true;
                            if(doRaiseEvent)
                            {
                                OnFileListChanged(fileIndex);
                            }
                        }
                    }
                    catch(OutOfMemoryException)
                    {
                        throw;
                    }
                    catch(Exception exception)
                    {
                        // Failures other than out-of-memory are logged without a dialog and give
                        // false.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35465, Properties.Resources.FailedRemoveFileDefinition, exception);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Check the display name to see if it already exists - if it does then create a totally unique display name by adding digits to the original display name.
        /// </summary>
        /// <param name="displayName">Display name to check. Cannot be null or empty.</param>
        /// <returns>A unique display name.</returns>
        private string MakeUniqueDisplayText(string displayName)
        {
            // The search always restarts from the original name with the next number: if "Video"
            // and the first numbered name both exist, the second numbered name is tried next.
            string uniqueDisplayName = displayName;
            int digit = 1;
            ImageFileInformation fileDefinition;
            do
            {
                // An empty name is returned unchanged, because FindDisplayName never matches
                // records with empty display names.
                fileDefinition = FindDisplayName(uniqueDisplayName);
                if(fileDefinition != null)
                {
                    uniqueDisplayName = String.Format(Properties.Resources.DisplayNameWithNumber, displayName, digit);
                    digit++;
                }
            } while(fileDefinition != null);
            return uniqueDisplayName;
        }

        private void ConnectDocumentEvents()
        {
            // When the application is not a document-view host, no handlers are attached and
            // attachments from results documents are never loaded.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;
            if(docViewApp != null)
        {
                docViewApp.DocumentAdded += OnDocumentAdded;
                docViewApp.DocumentAboutToBeRemoved += OnDocumentAboutToBeRemoved;
            }
        }

        private void DisconnectDocumentEvents()
        {
            // Mirrors ConnectDocumentEvents, so the same handlers are removed from the same host.
            IDocViewApp docViewApp = MainApp.App as IDocViewApp;
            if(docViewApp != null)
            {
                docViewApp.DocumentAdded -= OnDocumentAdded;
                docViewApp.DocumentAboutToBeRemoved -= OnDocumentAboutToBeRemoved;
            }
        }

        private void OnDocumentAdded(object sender, DocumentEventArgs e)
        {
            bool isRunning;
            // Documents that are not AR results documents give null and are ignored.
            ResultsFileAr resultsFile = GetArResultsFile(e.Document, out isRunning);
            if (resultsFile != null)
            {
                // Documents still being recorded are skipped, so their attachments are not loaded
                // when they are added.
                if (isRunning == false)
                {
                    OnResultsFileLoaded(resultsFile);
                }
            }
        }

        private void OnDocumentAboutToBeRemoved(object sender, DocumentEventArgs e)
        {
            bool isRunning;
            ResultsFileAr resultsFile = GetArResultsFile(e.Document, out isRunning);
            if (resultsFile != null)
            {
                // Records are matched by the document's file name against each record's associated
                // file name.
                OnResultsFileAboutToBeRemoved(e.Document.FileName);
            }
        }

        /// <summary>
        /// isRunning is only meaningful when a results document is found; otherwise it stays false
        /// and null is returned.
        /// </summary>
        private static ResultsFileAr GetArResultsFile(IAppDoc document, out bool isRunning)
        {
            isRunning = false;
            var resultsDoc = document as IResultsDoc;
            if (resultsDoc != null)
            {
                isRunning = resultsDoc.IsRunning;
                return resultsDoc.Results as ResultsFileAr;
            }

            return null;
        }

        private void OnResultsFileLoaded(ResultsFileAr resultsFile)
        {
            // Uses the same step and attachment test as IsMicroscopeVideoDocument, so only
            // documents that pass get records.
            if(HasMicroscopeStep(resultsFile.Procedure) && HasVideoOrImageAttachment(resultsFile))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                // This has an associated image - so add it to our file list if not already there.
                // It can contain video and bitmaps - we will name the bitmap as time lapse and the video as 3D stack.

                int attachmentIndex = 0;

                // Video attachments are used when present; otherwise the image attachments are
                // used, never both.
                AttachmentList videoAttachments = resultsFile.GetAttachments(AttachmentType.Video);
                if(videoAttachments.Count == 0)
                {
                    videoAttachments = resultsFile.GetAttachments(AttachmentType.Image);
                }
                
                double frameRate;
                // Calibration and frame rate are read once per document and then applied to every
                // record made from it.
                double objectiveCalibrationValue = GetMicroscopeValuesFromFile(resultsFile, out frameRate);

                foreach(Attachment attachment in videoAttachments)
                {
                    ImageFileInformation imageFileInformation = null;
                    var videoWrapper = attachment.TheAttachment as VideoWrapper;
                    if(videoWrapper != null)
                    {
                        // The loaders return null when the results path is already listed, so
                        // reopening a document does not add records twice.
                        imageFileInformation = LoadVideoAttachment(resultsFile, videoWrapper, attachmentIndex);
                    }
                    else
                    {
                        var imageWrapper = attachment.TheAttachment as ImageWrapper;
                        if(imageWrapper != null)
                        {
                            imageFileInformation = LoadImageAttachment(resultsFile, imageWrapper, attachmentIndex);
                        }
                    }

                    if(imageFileInformation != null)
                    {
                        // These values from the results file replace what the loader set from
                        // wrapper values.
                        imageFileInformation.ObjectiveCalibrationValue = objectiveCalibrationValue;
                        imageFileInformation.FrameRate = frameRate;
                        // Each new record raises its own change event through AddFile.
                        AddFile(imageFileInformation);
                    }
                    // The index counts every attachment, including ones neither wrapper type
                    // matches, so it stays equal to the attachment's position.
                    attachmentIndex++;
                }
            }
        }

        private static double GetMicroscopeValuesFromFile(ResultsFileAr resultsFile, out double frameRate)
        {
            // Use the values from the results file not the procedure because the values can be changed locally
            // and the user can choose to leave the procedure unsaved!
            bool hasCalibration;
            bool hasFrameRate;

            ScalarPool scalarPool = resultsFile.ScalarPool;
            // The defaults are 0.0 for calibration and 1.0 for frame rate when no pool has the
            // value.
            double objectiveCalibrationValue = GetScalarValue(scalarPool, ARScalarIds.ArMicroscopeObjectiveCalibration, 0.0, out hasCalibration);
            frameRate = GetScalarValue(scalarPool, ARScalarIds.ArMicroscopeFrameRate, 1.0, out hasFrameRate);

            // Only missing values are looked up again in the first zone: with calibration on the
            // file but no frame rate, only the frame rate is read from zone 0.
            if((!hasCalibration || !hasFrameRate) && (resultsFile.Count > 0))
            {
                scalarPool = resultsFile[0].ScalarPool;
                if(!hasCalibration)
                {
                    objectiveCalibrationValue = GetScalarValue(scalarPool, ARScalarIds.ArMicroscopeObjectiveCalibration, 0.0, out hasCalibration);
                }
                if(!hasFrameRate)
                {
                    frameRate = GetScalarValue(scalarPool, ARScalarIds.ArMicroscopeFrameRate, 1.0, out hasFrameRate);
                }
            }
            return objectiveCalibrationValue;
        }

        /// <summary>
        /// hasValue tells a stored value apart from the default, since a stored value can equal the
        /// default.
        /// </summary>
        private static double GetScalarValue(ScalarPool scalarPool, Guid scalarId, double defaultValue, out bool hasValue)
        {
            double scalarValue = defaultValue;
            if(scalarPool.ContainsScalar(scalarId))
            {
                hasValue = true;
                scalarValue = scalarPool[scalarId].GetDouble();
            }
            else
            {
                hasValue = false;
            }
            return scalarValue;
        }

        private void OnResultsFileAboutToBeRemoved(string fileName)
        {
            ImageFileInformation imageFileInformation;
            do
            {
                int fileIndex;
                // Finds the first record linked to the closing document; each pass removes one
                // until none are left.
                imageFileInformation = FindAssociated(fileName, out fileIndex);

                if(imageFileInformation != null)
                {
                    // Goes through the public overload, so temporary files are deleted and each
                    // removal raises its own event with the record's old index.
                    RemoveFileDefinition(imageFileInformation);
                }
            }
            while(imageFileInformation != null);
        }

        /// <summary>
        /// Errors are logged without a dialog instead of thrown, so callers go on with a record
        /// whose file may be missing or partly written.
        /// </summary>
        private static void StoreToTemporaryFile(byte[] data, ImageFileInformation fileDefinition)
        {
            try
            {
                // FileMode.Create overwrites an existing file, so writing an attachment again
                // replaces the earlier bytes.
                using(FileStream outputStream = new FileStream(fileDefinition.FileName, FileMode.Create))
                {
                    using(var memoryStream = new MemoryStream(data))
                    {
                        memoryStream.CopyTo(outputStream);
                    }
                }
            }
            catch(PathTooLongException)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35464, MakeErrorMessageFile(fileDefinition.FileName, Properties.Resources.SaveImageListPathTooLong));
            }
            catch(IOException exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35464, MakeErrorMessageFile(fileDefinition.FileName, Properties.Resources.SaveImageListIOException, exception.Message));
            }
            catch(UnauthorizedAccessException exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Medium, 35464, MakeErrorMessageFile(fileDefinition.FileName, Properties.Resources.SaveImageListUnauthorizedAccess, exception.Message));
            }
        }

        private ImageFileInformation FindAssociated(string fileName, out int fileIndex)
        {
            // Index -1 and null mean no match; records without an associated file name are
            // skipped.
            fileIndex = -1;
            ImageFileInformation foundInformation = null;
            for(int index = 0; index < _files.Count; index++)
            {
                ImageFileInformation fileDefinition = _files[index];
                if(!String.IsNullOrEmpty(fileDefinition.AssociatedFileName))
                {
                    if(String.Compare(fileDefinition.AssociatedFileName, fileName, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        foundInformation = fileDefinition;
                        fileIndex = index;
                        break;
                    }
                }
            }
            return foundInformation;
        }

        /// <summary>
        /// Reference identity, not path; returns -1 for a null or unlisted record.
        /// </summary>
        private int IndexOf(ImageFileInformation informationToFind)
        {
            int index = -1;
            for(int indexInternal = 0; indexInternal < _files.Count; indexInternal++)
            {
                ImageFileInformation information = _files[indexInternal];
                if(ReferenceEquals(information, informationToFind))
                {
                    index = indexInternal;
                    break;
                }
            }
            return index;
        }

        private static string ExtractMetadata(IResultsDoc resultsDoc, ImageFileInformation fileDefinition, string targetFileName)
        {
            string metadataResult = string.Empty;
            IResultsZone resultsZone = GetMicroscopeZone(resultsDoc);
            if(resultsZone != null)
            {
                MicroscopeZoneWrapper microscopeZoneWrapper = new MicroscopeZoneWrapper(resultsZone.File, resultsZone.ScalarPool);
                var writer = new MetadataTextWriter {SettingsProvider = microscopeZoneWrapper};

                // 3D-stack recordings write per-stack piezo positions and frame counts for the
                // record's Index; other recordings write the plain metadata.
                if(microscopeZoneWrapper.RecordingType == MicroscopeVideoRecordingType.ThreeDStack)
                {
                    List<double> positions = new List<double>();
                    List<int> frameCounts = new List<int>();
                    int index = fileDefinition.Index;
                    // An Index past the zone's stack count leaves both lists empty instead of
                    // failing.
                    if(index < microscopeZoneWrapper.ThreeDStackCount)
                    {
                        positions = microscopeZoneWrapper.Get3DStackPiezoPositions(index);
                        frameCounts = microscopeZoneWrapper.Get3DStackFrameCounts(index);
                }
                    metadataResult = writer.StoreMetadata(targetFileName, string.Empty, index, positions, frameCounts);
            }
            else
            {
                    // Bitmaps pass their own Index; non-stack videos always use 0.
                    if(fileDefinition.IsBitmap)
                    {
                        metadataResult = writer.StoreMetadata(targetFileName, string.Empty, fileDefinition.Index);
                    }
                    else
                    {
                        metadataResult = writer.StoreMetadata(targetFileName, string.Empty, 0);
                    }
                }
            }
            else
            {
                // Silently ignore as this is not a supported microscope configuration.
            }

            // Empty when there is no microscope zone, otherwise whatever the writer returns.
            return metadataResult;
        }

        /// <summary>
        /// Save the results without the images to a new file.
        /// </summary>
        private bool SaveResultsWithoutImages(IResultsDoc resultsDoc)
        {
            string directoryName = Path.GetDirectoryName(resultsDoc.FileName);
            string extension = Path.GetExtension(resultsDoc.FileName);
            // The new name comes from the ResultsFileNameNoImages format filled with the original
            // base name, and the original extension and folder are kept.
            string newFileNameWithoutExtension = String.Format(Properties.Resources.ResultsFileNameNoImages, Path.GetFileNameWithoutExtension(resultsDoc.FileName));
            string newFileName = newFileNameWithoutExtension + extension;
            if(!String.IsNullOrEmpty(directoryName))
            {
                newFileName = Path.Combine(directoryName, newFileName);
            }

            var success = false;
            // A clone is saved so the open document keeps its images and its own file name.
            var newDocument = resultsDoc.Clone() as IResultsDoc;
            if(newDocument != null)
            {
                // ExcludeImages leaves the image attachments out of the copy, and the clone is
                // disposed right after saving when it supports disposal.
                success = newDocument.SaveAs(newFileName, new ResultsDocSaveSettings {ExcludeImages = true});
                var disposable = newDocument as IDisposable;
                if(disposable != null)
                {
                    disposable.Dispose();
                }
            }
            return success;
        }

        /// <summary>
        /// Empty parts are skipped; "A" then "B" gives "A\r\nB", and "" then "B" gives "B".
        /// </summary>
        private static string AppendErrorMessage(string fullErrorMessage, string errorMessage)
        {
            if(!String.IsNullOrEmpty(errorMessage))
            {
                if(String.IsNullOrEmpty(fullErrorMessage))
                {
                    fullErrorMessage = errorMessage;
                }
                else
                {
                    fullErrorMessage = fullErrorMessage + "\r\n" + errorMessage;
                }
            }
            return fullErrorMessage;
        }

#endregion
    }
}
