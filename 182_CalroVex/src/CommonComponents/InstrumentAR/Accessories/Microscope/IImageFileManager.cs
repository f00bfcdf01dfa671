/*
 * Extends IImageFileHandler into a manager of a list of ImageFileInformation entries for images
 * and video. Callers add, find, remove, save and load entries, read them through Count and the
 * indexer, and subscribe to FileListChanged to hear of changes. Temporary entries come from
 * AddTemporaryFile and are then handled by SaveTemporaryFile or DeleteAllTemporaryFiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Manages the list of image and video files.
	/// </summary>
	public interface IImageFileManager : IImageFileHandler
	{
		/// <summary>
		/// Gets the number of files.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Gets the file at the specified index.
		/// </summary>
		ImageFileInformation this[int index] { get; }

		/// <summary>
		/// Occurs when the file list has changed.
		/// </summary>
		event EventHandler<ImageFileListChangedEventArgs> FileListChanged;

		/// <summary>
		/// Takes both an image format and a video format, with isBitmap telling which kind of file
		/// the entry is.
		/// </summary>
		ImageFileInformation AddTemporaryFile(bool isBitmap, string displayName, ImageFormat bitmapImageFormat, MicroscopeVideoFormat videoFormat, ImageFileInformation.ImageFileAssociation fileAssociation);

		/// <summary>
		/// One overload takes an owner window and the other takes an explicit file name and title;
		/// both return a string.
		/// </summary>
		string SaveTemporaryFile(ImageFileInformation fileDefinition, IWin32Window parent);

		string SaveTemporaryFile(ImageFileInformation fileDefinition, string fileName, string title);

		void RemoveFileDefinition(ImageFileInformation fileDefinition);

		/// <summary>
		/// List form of RemoveFileDefinition, for removing several entries in one call.
		/// </summary>
		void RemoveFileDefinitions(List<ImageFileInformation> fileDefinitions);

		void DeleteAllTemporaryFiles();

		List<ImageFileInformation> LoadImageFiles(IWin32Window parent);

		/// <summary>
		/// The result is a ReadOnlyCollection, so callers cannot add or remove entries through it.
		/// </summary>
		ReadOnlyCollection<ImageFileInformation> GetFileDefinitions();

		IMicroscopeTextMetadataFile OpenTextMetadata(ImageFileInformation fileDefinition);

		void AddFile(ImageFileInformation fileDefinition);

		string SaveList();

		string GetMetadata(ImageFileInformation fileDefinition);

		void ExtractVideoAndMetadata(List<ImageFileInformation> fileDefinitions, IWin32Window parent);

		/// <summary>
		/// Contains can test either by file name or by entry, through these two overloads.
		/// </summary>
		bool Contains(string fileName);

		bool Contains(ImageFileInformation fileDefinition);

		ImageFileInformation FindAssociated(string fileName);

		bool IsMicroscopeVideoDocument(IAppDoc document);

		void EnsureLoaded(ImageFileInformation information);
	}
}
