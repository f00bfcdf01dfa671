/*
 * Ties a source and a destination browse panel to a conversion run whose log appears in
 * ConversionOutput. At construction, settings read through RegUtils give the master G3 path, the
 * verbose flag, the verify flag, the last source and destination paths and the browse mode. After
 * that, path and mode changes are written back through RegUtils. OnConvert picks a converter from
 * the source state, runs it into the destination path and then closes ConverterLog.
 */
using Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalroVex.Utils.AresG2ProcToG3;

namespace AresG2ToG3ConverterApp.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Default G2 and G3 folder paths, used when no G2Path or G3Path value is stored.
        /// </summary>
        string DefaultG2FolderPath = "C:\\ProgramData\\CalroVex\\TRIOS\\AresG2\\Procedures";
        string DefaultG3FolderPath = "C:\\ProgramData\\CalroVex\\TRIOS\\Ares-G3\\Procedures";

        /// <summary>
        /// Default conversion root. It serves as the master G3 path and as the folder for the
        /// conversion log file.
        /// </summary>
        string ConversionRootPath = "C:\\ProgramData\\CalroVex\\TRIOS\\Ares-G3\\AresConversionResults";

        const string LogFilename = "G2toG3Conversion.txt";

        string _masterG3Path;
        bool _verifyConvertedFiles;
        LogWriter _logWriter;

        string _G2FolderPath;
        string _G3FolderPath;

        public ICommand ConvertCommand { get; set; }

        public BrowseSectionViewModel SourceSectionViewModel { get; set; }
        public BrowseSectionViewModel DestinationSectionViewModel { get; set; }

        public ObservableCollection<string> ConversionOutput { get; set; } = new ObservableCollection<string>();

        public MainWindowViewModel()
        {
            SourceSectionViewModel = new BrowseSectionViewModel("Source");
            SourceSectionViewModel.HasBrowseOptions = true;
            SourceSectionViewModel.IsFileBrowse = true;
            DestinationSectionViewModel = new BrowseSectionViewModel("Destination");
            DestinationSectionViewModel.IsFileBrowse = false;

            // Read once here; OnConvert reads the same value again for the log folder on each run.
            _masterG3Path = RegUtils.GetRegString("ConversionRootPath", ConversionRootPath);

            SetupCommands();
            // Any text ConverterLog sends to this writer becomes a line in ConversionOutput.
            _logWriter = new LogWriter(ConversionOutput);
            ConverterLog.SetLog(_logWriter);
            ConverterLog.Verbose = RegUtils.GetRegBool("Verbose", false);

            CheckVerifyConvertedFiles();
            LoadRegSettings();
            // Subscribing last keeps the settings load quiet. Setting IsFileBrowse in
            // LoadRegSettings raises BrowseTypeChanged with no handler attached, so the found
            // items it just scanned are not cleared and nothing is written back.
            Subscribe();
        }

        void Subscribe()
        {
            SourceSectionViewModel.BrowsePathUpdated += OnSourceBrowsePathUpdated;
            DestinationSectionViewModel.BrowsePathUpdated += OnDestBrowsePathUpdated;
            SourceSectionViewModel.BrowseTypeChanged += OnBrowseTypeChanged;
        }

        /// <summary>
        /// A mode switch empties the source list, because files picked in one mode do not carry
        /// over to the other.
        /// </summary>
        private void OnBrowseTypeChanged(object sender, EventArgs e)
        {
            SourceSectionViewModel.ClearFoundItems();
            RegUtils.SetRegBool("IsFileBrowse", SourceSectionViewModel.IsFileBrowse);
        }

        void Unsubscribe()
        {
            SourceSectionViewModel.BrowsePathUpdated -= OnSourceBrowsePathUpdated;
            DestinationSectionViewModel.BrowsePathUpdated -= OnDestBrowsePathUpdated;
        }

        private void OnDestBrowsePathUpdated(object sender, EventArgs e)
        {
            RegUtils.SetRegString("G3Path", DestinationSectionViewModel.BrowsePath);
        }

        private void OnSourceBrowsePathUpdated(object sender, EventArgs e)
        {
            RegUtils.SetRegString("G2Path", SourceSectionViewModel.BrowsePath);
        }


        /// <summary>
        /// The destination panel is scanned as well, so it lists the .tprc files already in the G3
        /// folder.
        /// </summary>
        void LoadRegSettings()
        {
            _G3FolderPath = RegUtils.GetRegString("G3Path", DefaultG3FolderPath);
            _G2FolderPath = RegUtils.GetRegString("G2Path", DefaultG2FolderPath);

            SourceSectionViewModel.BrowsePath = _G2FolderPath;
            SourceSectionViewModel.UpdateFoundItems();
            DestinationSectionViewModel.BrowsePath = _G3FolderPath;
            DestinationSectionViewModel.UpdateFoundItems();

            bool isFileBrowse = RegUtils.GetRegBool("isFileBrowse", false);
            SourceSectionViewModel.IsFileBrowse = isFileBrowse;
        }

        void CheckVerifyConvertedFiles()
        {
            // Converted files are verified only in engineering mode.
            _verifyConvertedFiles = RegUtils.IsEngineeringMode;
        }

        void SetupCommands()
        {
            ConvertCommand = new DelegateCommand(OnConvert, CanConvert);
        }

        bool CanConvert(object obj)
        {
            return true;
        }

        /// <summary>
        /// Chooses one of three paths. With an empty source path, the default converter runs with
        /// null paths. In file mode, each found file is converted into the destination folder.
        /// Otherwise the whole source folder is converted.
        /// </summary>
        void OnConvert(object obj)
        {
           
            ConversionOutput.Clear();
            BaseAresG2ProcToG3Converter converter = null;

            ConversionOutput.Clear();

            string conversionOutputPath = RegUtils.GetRegString("ConversionRootPath", ConversionRootPath);
            // CreateDirectory does nothing if the folder exists. With the default root, the log
            // file becomes "...\Ares-G3\AresConversionResults\G2toG3Conversion.txt".
            System.IO.Directory.CreateDirectory(conversionOutputPath);
            ConverterLog.FileLogPath = System.IO.Path.Combine(conversionOutputPath, LogFilename);

            if (string.IsNullOrEmpty(SourceSectionViewModel.BrowsePath))
            {
                converter = new DefaultAresG2ProcToG3Converter();
                converter.MasterG3Path = _masterG3Path;
                converter.Convert(null, null, _verifyConvertedFiles);               
            }
            else if(SourceSectionViewModel.IsFileBrowse)
            {
                converter = new FileBasedAresG2ProcToG3Converter();
                converter.MasterG3Path = _masterG3Path;
                // The loop runs over a copied list, so changes to FoundItems during conversion do
                // not affect it.
                var files = new System.Collections.Generic.List<string>(SourceSectionViewModel.FoundItems);
                for (int i = 0; i < files.Count; i++)
                {
                    converter.Convert(files[i], DestinationSectionViewModel.BrowsePath, _verifyConvertedFiles);
                }

            }
            else
            {
                converter = new FolderBasedAresG2ProcToG3Converter();
                converter.MasterG3Path = _masterG3Path;
                converter.Convert(SourceSectionViewModel.BrowsePath, DestinationSectionViewModel.BrowsePath, _verifyConvertedFiles);
                
            }
            // Runs after whichever branch was taken.
            ConverterLog.Close();
        }
    }
}
