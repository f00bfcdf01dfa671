using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// Shows the files of an image file manager in a list view (one ImageFileListViewItem a file),
	/// keeps the list in step with the manager and runs the file operations on the selected files.
	/// </summary>
	internal class ImageFilesDisplay
	{
		private readonly ImageFilesListView _listView;
		private readonly IWin32Window _parent;

		public ImageFilesDisplay(IImageFileManager fileManager, ImageFilesListView listView, IWin32Window parent)
		{
			CheckParameter.ForNull(fileManager, "fileManager");
			CheckParameter.ForNull(listView, "listView");
			FileManager = fileManager;
			_listView = listView;
			_parent = parent;

			// The items carry a name, a type and a date column.
			if (_listView.Columns.Count == 0)
			{
				_listView.Columns.Add("Name", 200);
				_listView.Columns.Add("Type", 100);
				_listView.Columns.Add("Date", 140);
			}
			_listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
			FileManager.FileListChanged += FileManager_FileListChanged;
			RefreshList();
		}

		public IImageFileManager FileManager { get; private set; }

		/// <summary>
		/// Raised when the selection of the list changes.
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		public List<ImageFileInformation> GetSelectedFiles()
		{
			return _listView.SelectedItems.OfType<ImageFileListViewItem>().Select(item => item.FileDefinition).ToList();
		}

		/// <summary>
		/// Selects the item of the given file only.
		/// </summary>
		public void Select(ImageFileInformation fileDefinition)
		{
			foreach (ImageFileListViewItem item in _listView.Items.OfType<ImageFileListViewItem>())
			{
				item.Selected = item.FileDefinition == fileDefinition;
				if (item.Selected)
				{
					item.EnsureVisible();
				}
			}
		}

		/// <summary>
		/// Lets the user pick files to add to the list and selects the ones added.
		/// </summary>
		public void LoadImageFiles()
		{
			List<ImageFileInformation> loaded = FileManager.LoadImageFiles(_parent);
			if (loaded != null && loaded.Count > 0)
			{
				RefreshList();
				foreach (ImageFileListViewItem item in _listView.Items.OfType<ImageFileListViewItem>())
				{
					item.Selected = loaded.Contains(item.FileDefinition);
				}
			}
		}

		/// <summary>
		/// Saves the first selected temporary file under a name the user chooses. The player is
		/// closed first so the file is not held open. Returns true when the file was saved.
		/// </summary>
		public bool SaveSelectedTemporaryFile(MicroscopePlaybackControl playbackControl)
		{
			ImageFileInformation fileDefinition = GetSelectedFiles().FirstOrDefault(file => file.IsTemporaryFile && !file.IsRecording);
			if (fileDefinition == null)
			{
				return false;
			}
			if (playbackControl != null)
			{
				playbackControl.ClosePlayer();
			}
			return !string.IsNullOrEmpty(FileManager.SaveTemporaryFile(fileDefinition, _parent));
		}

		/// <summary>
		/// Removes the selected files from the list (temporary files are deleted by the manager).
		/// Returns true when files were removed.
		/// </summary>
		public bool RemoveSelectedFiles(MicroscopePlaybackControl playbackControl)
		{
			List<ImageFileInformation> selected = GetSelectedFiles().Where(file => !file.IsRecording).ToList();
			if (selected.Count == 0)
			{
				return false;
			}
			if (playbackControl != null)
			{
				playbackControl.ClosePlayer();
			}
			FileManager.RemoveFileDefinitions(selected);
			RefreshList();
			return true;
		}

		/// <summary>
		/// Shows the metadata of the first selected file.
		/// </summary>
		public void ShowMetadata()
		{
			ImageFileInformation fileDefinition = GetSelectedFiles().FirstOrDefault();
			if (fileDefinition != null)
			{
				MessageBox.Show(_parent, FileManager.GetMetadata(fileDefinition), fileDefinition.DisplayName);
			}
		}

		public void ExtractVideoAndMetadata()
		{
			List<ImageFileInformation> selected = GetSelectedFiles().Where(file => !file.IsBitmap && !file.IsRecording).ToList();
			if (selected.Count > 0)
			{
				FileManager.ExtractVideoAndMetadata(selected, _parent);
			}
		}

		/// <summary>
		/// A selected temporary file that is not recording can be saved.
		/// </summary>
		public bool CanSaveFile(List<ImageFileInformation> selectedItems)
		{
			return selectedItems != null && selectedItems.Any(file => file.IsTemporaryFile && !file.IsRecording);
		}

		/// <summary>
		/// Temporary files are deleted; all selected files must be temporary and not recording.
		/// </summary>
		public bool CanDeleteFile(List<ImageFileInformation> selectedItems)
		{
			return selectedItems != null && selectedItems.Count > 0 && selectedItems.All(file => file.IsTemporaryFile && !file.IsRecording);
		}

		/// <summary>
		/// Saved files are closed (taken off the list); all selected files must be saved ones.
		/// </summary>
		public bool CanCloseFile(List<ImageFileInformation> selectedItems)
		{
			return selectedItems != null && selectedItems.Count > 0 && selectedItems.All(file => !file.IsTemporaryFile && !file.IsRecording);
		}

		public bool CanShowMetadata(List<ImageFileInformation> selectedItems)
		{
			return selectedItems != null && selectedItems.Count == 1 && !selectedItems[0].IsRecording;
		}

		public bool CanExtractVideoAndMetadata(IEnumerable<ImageFileInformation> selectedItems)
		{
			return selectedItems != null && selectedItems.Any(file => !file.IsBitmap && !file.IsRecording);
		}

		private void ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectedIndexChanged?.Invoke(this, e);
		}

		/// <summary>
		/// The manager may change its list from a recording thread; the list view is refreshed on
		/// its own thread.
		/// </summary>
		private void FileManager_FileListChanged(object sender, ImageFileListChangedEventArgs e)
		{
			if (_listView.IsDisposed)
			{
				return;
			}
			if (_listView.InvokeRequired)
			{
				_listView.BeginInvoke((MethodInvoker)RefreshList);
			}
			else
			{
				RefreshList();
			}
		}

		/// <summary>
		/// Rebuilds the items from the manager's files, keeping the selection of files still listed.
		/// </summary>
		private void RefreshList()
		{
			List<ImageFileInformation> selected = GetSelectedFiles();
			_listView.BeginUpdate();
			try
			{
				foreach (ImageFileListViewItem item in _listView.Items.OfType<ImageFileListViewItem>().ToList())
				{
					item.Dispose();
				}
				_listView.Items.Clear();
				foreach (ImageFileInformation fileDefinition in FileManager.GetFileDefinitions())
				{
					var item = new ImageFileListViewItem(fileDefinition);
					_listView.Items.Add(item);
					item.Selected = selected.Contains(fileDefinition);
				}
			}
			finally
			{
				_listView.EndUpdate();
			}
		}
	}
}
