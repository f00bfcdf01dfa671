/*
 * Holds the state of one browse panel: a title, a path, a file-or-folder mode and the list of
 * .tprc files found. In file mode the open-file dialog fills the list directly and sets the path
 * to the folder of the chosen files. In folder mode the folder dialog sets the path and
 * UpdateFoundItems rescans it. BrowsePathUpdated and BrowseTypeChanged let an owner react to path
 * and mode changes.
 */
using Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace AresG2ToG3ConverterApp.ViewModels
{
    public class BrowseSectionViewModel : ViewModelBase
    {
        const string TPRC_FILE_EXTENSION = ".tprc";
        bool _isFileBrowse;
        /// <summary>
        /// The setter does not use SetProperty, so no PropertyChanged is raised for IsFileBrowse.
        /// BrowseTypeChanged fires on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsFileBrowse
        {
            get { return _isFileBrowse; }
            set
            {
                _isFileBrowse = value;
                if(value == true)
                {
                    LocationText = "File path";
                }
                else
                {
                    LocationText = "Folder path";
                }
                BrowseTypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        string _locationText;
        public string LocationText
        {
            get { return _locationText; }
            set { SetProperty(ref _locationText, value); }
        }

        string _sectionTitle;
        public string SectionTitle
        {
            get { return _sectionTitle; }
            set
            {
                SetProperty(ref _sectionTitle, value);
            }
        }
        string _browsePath;
        public string BrowsePath
        {
            get { return _browsePath; }
            set
            {
                SetProperty(ref _browsePath, value);
            }
        }
        bool _hasBrowseOptions;
        public bool HasBrowseOptions
        {
            get { return _hasBrowseOptions; }
            set
            {
                SetProperty(ref _hasBrowseOptions, value);
            }
        }


        public ICommand BrowseCommand { get; set; }
        public ICommand ClearCommand { get; set; }

        public ObservableCollection<string> FoundItems { get; set; } = new ObservableCollection<string>();

        public event EventHandler BrowsePathUpdated;
        public event EventHandler BrowseTypeChanged;

        public BrowseSectionViewModel(string sectionTitle)
        {
            SectionTitle = sectionTitle;
            BrowsePath = string.Empty;
            FoundItems.Clear();
            SetupCommands();
        }

        public void ClearFoundItems()
        {
            FoundItems.Clear();
        }

        /// <summary>
        /// Lists only the top level of BrowsePath and compares extensions case-sensitively, so
        /// "a.TPRC" is skipped. Any exception, for example from an empty or missing path, is
        /// swallowed and leaves the list empty, because it was cleared first.
        /// </summary>
        public void UpdateFoundItems()
        {
            FoundItems.Clear();
            try
            {
                List<string> foundItems = System.IO.Directory.GetFiles(BrowsePath).Where(x => System.IO.Path.GetExtension(x) == TPRC_FILE_EXTENSION).ToList();
                foreach (string filePath in foundItems)
                {
                    FoundItems.Add(filePath);
                }
            }
            catch (Exception)
            {

            }
        }

        private void SetupCommands()
        {
            BrowseCommand = new DelegateCommand(OnBrowse);
            ClearCommand = new DelegateCommand(OnClear);
        }

        void OnClear(object obj)
        {
            FoundItems.Clear();
        }

        /// <summary>
        /// In file mode the list is cleared before the dialog opens, so cancelling leaves it empty.
        /// Only folder mode raises BrowsePathUpdated.
        /// </summary>
        void OnBrowse(object obj)
        {
            if(IsFileBrowse == true)
            {
                FoundItems.Clear();
                var dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.Filter = "Procedure files | *.tprc";
                dialog.Multiselect = true;
                dialog.InitialDirectory = BrowsePath;
                var result = dialog.ShowDialog();
                if (result == true)
                {
                    foreach (var file in dialog.FileNames)
                    {
                        FoundItems.Add(file);
                        // Cuts the file name off at the last backslash: "C:\Procs\a.tprc" gives
                        // "C:\Procs". All files come from one dialog folder, so every pass sets
                        // the same path.
                        var index = file.LastIndexOf("\\");
                        BrowsePath = file.Substring(0,index);
                        
                    }
                }
            }
            else
            {
                var dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.ShowNewFolderButton = false;
                // Opens at the current working directory when no path has been chosen yet.
                dialog.SelectedPath = String.IsNullOrEmpty(BrowsePath) ? System.Environment.CurrentDirectory : BrowsePath;
                var result = dialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    BrowsePath = dialog.SelectedPath;
                    UpdateFoundItems();
                }
                // Raised even when the dialog is cancelled, in which case BrowsePath is unchanged.
                BrowsePathUpdated?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
