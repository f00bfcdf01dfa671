/*
 * Lets the user choose export settings for one or more results documents: which steps to export,
 * whether to export views only, and where to write the output. Per-file settings live in parallel
 * lists indexed by the position of each document in filesListBox. A Set overload must be called
 * first; it fills the lists through Initialize and then selects the first file, which loads that
 * file's steps into the steps list. The event handlers write user edits back into the lists and
 * the directory fields. The static defaults carry the views-only, directory and original-directory
 * choices over to later instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using CalroVex.UIComponents;
using CalroVex.Utils;
using static CalroVex.Utils.PreferencesText;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.Dialogs
{
	public partial class FileExportFilesControl : UserControl
	{
		private const FileExportDetails DefaultDetailsType = FileExportDetails.ViewOnly;
		private static bool _defaultIncludeViewsOnly;
		private static bool _defaultUseOriginalDirectory = true;
		private static string _defaultDirectory;

		private readonly List<ResultsDoc> _resultsDocs = new List<ResultsDoc>();
		private readonly List<FileExportDetails> _detailsType = new List<FileExportDetails>();
		private readonly List<bool> _includeViewsOnly = new List<bool>();
		/// <summary>
		/// One list of selected step indices per file; the inner list is edited in place by
		/// StepsListBoxClick.
		/// </summary>
		private readonly List<List<int>> _stepIndices = new List<List<int>>();

		/// <summary>
		/// Set while the control code changes controls itself, so that handlers guarded by it do
		/// not write those changes back into the per-file state.
		/// </summary>
		private bool _ignoreEvents;

		private int _fileIndex;
		private bool _rememberIncludeViewsOnly = true;

		private bool _useOriginalDirectory;

		private string _directory;

		public FileExportFilesControl()
		{
			InitializeComponent();
		}

		public void Set(List<ResultsDoc> resultsDocsToSet)
		{
			Initialize(resultsDocsToSet, _defaultIncludeViewsOnly);
			filesListBox.SelectedIndex = 0;
		}

		public void Set(ResultsDoc resultsDoc, List<int> thisStepIndices)
		{
			var singleResultsDoc = new List<ResultsDoc> { resultsDoc };
			Initialize(singleResultsDoc, _defaultIncludeViewsOnly);
			_stepIndices[0] = thisStepIndices;
			filesListBox.SelectedIndex = 0;
		}

		public void Set(ResultsDoc resultsDoc, List<int> thisStepIndices, bool viewsOnly)
		{
			var singleResultsDoc = new List<ResultsDoc> { resultsDoc };
			// Turning this off before Initialize keeps later checkbox changes in this instance
			// from overwriting the static views-only default.
			_rememberIncludeViewsOnly = false; // an explicit views-only setting does not change the remembered default
			Initialize(singleResultsDoc, viewsOnly);
			_stepIndices[0] = thisStepIndices;
			filesListBox.SelectedIndex = 0;
		}

		public void EnableSpreadsheetViews(bool enable)
		{
			includeViewsOnlyCheckBox.Enabled = enable;
			includeViewsOnlyCheckBox.Visible = enable;
			copyIncludeViewsButton.Enabled = enable;
			copyIncludeViewsButton.Visible = enable;
		}

		/// <summary>
		/// Appends to the per-file lists without clearing them. Each document starts with only its
		/// non-empty steps selected. For example, results with point counts 5, 0 and 3 give indices
		/// [0, 2].
		/// </summary>
		private void Initialize(IEnumerable<ResultsDoc> resultsDocsToUse, bool viewsOnly)
		{
			_ignoreEvents = true;

			bool needToUseAlternativeDirectory = false;

			foreach (var resultsDoc in resultsDocsToUse)
			{
				_detailsType.Add(DefaultDetailsType);
				_includeViewsOnly.Add(viewsOnly);

				// If any file name has no directory part, the original directory cannot be used,
				// so the checkbox is unchecked and disabled further down.
				if (String.IsNullOrEmpty(Path.GetDirectoryName(resultsDoc.FileName)))
				{
					needToUseAlternativeDirectory = true;
				}

				_resultsDocs.Add(resultsDoc);

				var stepIndices = new List<int>();
				_stepIndices.Add(stepIndices);

				for (var index = 0; index < resultsDoc.Results.Count; index++)
				{

					if (resultsDoc.Results[index].Matrix.PointCount > 0)
					{
						stepIndices.Add(index);
					}
				}

				filesListBox.Items.Add(resultsDoc.DisplayFileName());
			}

			if (String.IsNullOrEmpty(_defaultDirectory))
			{
				_defaultDirectory = (string)MainApp.App.Prefs.GetUserSetting(ResultsDocuments, PreferencesText.Directory, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			}

			// Events are re-enabled before the directory controls are set, so their handlers can
			// store the values in _directory and _useOriginalDirectory.
			_ignoreEvents = false;

			directoryTextBox.Text = _defaultDirectory;

			if (needToUseAlternativeDirectory)
			{
				useOriginalDirectoryCheckBox.Checked = false;
				useOriginalDirectoryCheckBox.Enabled = false;
			}
			else
			{
				useOriginalDirectoryCheckBox.Checked = _defaultUseOriginalDirectory;
			}
		}

		public List<ResultsDoc> ResultsDocs => _resultsDocs;

		public List<FileExportDetails> DetailsType => _detailsType;

		public List<bool> IncludeViewsOnly => _includeViewsOnly;

		public List<List<int>> StepIndices => _stepIndices;

		public bool UseOriginalDirectory => _useOriginalDirectory;

		public string Directory => _directory;

		public int FileIndex => _fileIndex;

		void FilesListBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// Rebuilding the steps list changes its selection, so events are suppressed to keep
			// the stored indices from being rewritten during the rebuild.
			_ignoreEvents = true;
			stepsListBox.Items.Clear();
			_fileIndex = filesListBox.SelectedIndex;

			var resultsDoc = _resultsDocs[_fileIndex];
			var indices = _stepIndices[_fileIndex];
			var count = resultsDoc.Results.Count;

			for (var index = 0; index < count; index++)
			{
				stepsListBox.Items.Add(resultsDoc.Results[index].Name);
				stepsListBox.SetSelected(index, indices.Contains(index));
			}

			_ignoreEvents = false;

			// Set after events are re-enabled, so the checkbox handler can show or hide the step
			// controls for this file.
			includeViewsOnlyCheckBox.Checked = _includeViewsOnly[_fileIndex];

			OnFileSelectionChanged();
		}

		void CopyIncludeViewsButtonClick(object sender, EventArgs e)
		{
			for (var index = 0; index < _resultsDocs.Count; index++)
			{
				if (index != _fileIndex)
				{
					// Copies the current file's views-only flag to all other files. The checkbox
					// is not touched because it shows only the current file.
					_includeViewsOnly[index] = _includeViewsOnly[_fileIndex];
				}
			}
		}

		void IncludeViewsOnlyCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if (!_ignoreEvents)
			{
				_includeViewsOnly[_fileIndex] = includeViewsOnlyCheckBox.Checked;

				// With views only, the step selection does not apply, so the step controls are
				// hidden.
				stepsListBox.Visible = !_includeViewsOnly[_fileIndex];
				stepsLabel.Visible = !_includeViewsOnly[_fileIndex];
				allStepsButton.Visible = !_includeViewsOnly[_fileIndex];
				noStepsButton.Visible = !_includeViewsOnly[_fileIndex];

				if (_rememberIncludeViewsOnly)
				{
                     _defaultIncludeViewsOnly = _includeViewsOnly[_fileIndex];
				}
			}
		}

		void AllStepsButtonClick(object sender, EventArgs e)
		{
			var count = _resultsDocs[_fileIndex].Results.Count;

			for (var index = 0; index < count; index++)
			{
				stepsListBox.SetSelected(index, true);
			}

			// SetSelected does not raise Click, so the click handler is called directly to copy
			// the new selection into the stored indices.
			StepsListBoxClick(null, null);
		}

		void NoStepsButtonClick(object sender, EventArgs e)
		{
			var count = _resultsDocs[_fileIndex].Results.Count;

			for (var index = 0; index < count; index++)
			{
				stepsListBox.SetSelected(index, false);
			}

			StepsListBoxClick(null, null);
		}

		void StepsListBoxClick(object sender, EventArgs e)
		{
			if (!_ignoreEvents)
			{
				var indices = _stepIndices[_fileIndex];

				// Rebuilds the current file's index list from the list box selection.
				indices.Clear();

				for (var index = 0; index < stepsListBox.Items.Count; index++)
				{
					if (stepsListBox.GetSelected(index))
					{
						indices.Add(index);
					}
				}
			}
		}

		void UseOriginalDirectoryCheckBoxCheckedChanged(object sender, EventArgs e)
		{
			if (!_ignoreEvents)
			{
				_useOriginalDirectory = useOriginalDirectoryCheckBox.Checked;

				directoryLabel.Visible = !_useOriginalDirectory;
				directoryTextBox.Visible = !_useOriginalDirectory;
				browseButton.Visible = !_useOriginalDirectory;
				useSelectedDirectoryButton.Visible = !_useOriginalDirectory;

				// This setting is always remembered as the default, unlike the views-only flag,
				// which is remembered only when _rememberIncludeViewsOnly is set.
				_defaultUseOriginalDirectory = _useOriginalDirectory;
			}
		}

		void DirectoryTextBoxTextChanged(object sender, EventArgs e)
		{
			if (!_ignoreEvents)
			{
				_directory = directoryTextBox.Text;
				_defaultDirectory = _directory;
			}
		}

		void BrowseButtonClick(object sender, EventArgs e)
		{
			// Dialog
			var folderBrowserDialog = new TAFolderBrowser(directoryTextBox.Text);

			// The lambda gets a default result for the dialog from the registered provider,
			// passing the initial directory. The text box is updated only on OK, and its
			// TextChanged handler then updates _directory.
			var result = folderBrowserDialog.ShowDialogTAFolderBrowser(() =>
				ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
					.Get<ITriosModalDialogDefaultResultProvider>()
					.Trios_Dialogs_FileExportFilesControl_GetDefaultDirectory(
						folderBrowserDialog.InitialDirectory));

			if (result != DialogResult.OK)
				return;

			// Retrieve selected directory
			directoryTextBox.Text = folderBrowserDialog.SelectedDirectory;
		}

		void UseSelectedDirectoryButtonClick(object sender, EventArgs e)
		{
			var directory = Path.GetDirectoryName(_resultsDocs[_fileIndex].FileName);
			directoryTextBox.Text = directory;
		}

		public event EventHandler FileSelectionChanged;

		void OnFileSelectionChanged()
		{
			// The handler is copied to a local before the null check, so a subscriber removed
			// between the check and the call cannot cause a null reference.
			EventHandler handler = FileSelectionChanged;

			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
