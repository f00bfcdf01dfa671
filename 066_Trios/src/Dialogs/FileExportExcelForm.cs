/*
 * Collects Excel export options in a dialog and exposes them as read-only properties after it
 * closes. Each constructor builds the controls, hands the documents and step indices to the
 * embedded file control, then runs Initialize, which must come after InitializeComponent because
 * it writes to those controls. File list, step indices and directory come from that file control.
 * Details type and worksheet splitting are kept in fields mirrored into static defaults. The Show
 * Excel flag is saved in user preferences instead.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using static CalroVex.Utils.MainApp;
using Trios.Properties;

namespace Trios.Dialogs
{
    public partial class FileExportExcelForm : Form
    {
        // defaults
        static FileExportDetails _defaultDetailsType = FileExportDetails.SelectedSettings;
        static bool _defaultSeparateStepsIntoWorksheets = true;


        // fields initilaized in the constructor
        bool _ignoreEvents;
        FileExportDetails _detailsType;
        bool _separateStepsIntoWorksheets;       
        bool _showExcel;
     

        // public members
        public List<ResultsDoc> ResultsDocs
        {
            // Read from the file control on each access rather than stored in this form, so the
            // result depends on the control's state when the property is read.
            get { return fileExportFilesControl1.ResultsDocs; }
        }
        public FileExportDetails DetailsType { get { return _detailsType; } }
        public List<bool> IncludeViewsOnly
        {
            get
            {                
                return fileExportFilesControl1.IncludeViewsOnly;
            }
        }
        public List<List<int>> StepIndices
        {
            get
            {
                return fileExportFilesControl1.StepIndices;
            }
        }
        public bool UseOriginalDirectory
        {
            get
            {
                return fileExportFilesControl1.UseOriginalDirectory;
            }
        }
        public string Directory
        {
            get
            {
                return fileExportFilesControl1.Directory;
            }
        }
        public bool SeparateStepsIntoWorksheets
        {
            get
            {
                return _separateStepsIntoWorksheets;
            }
        }
        public bool IncludeHiddenPoints
        {
            get { return includeHiddenPointsCheckBox.Checked; }
            set { includeHiddenPointsCheckBox.Checked = value; }
        }
    
        public bool IncludeParameters { get { return checkBoxIncludeParameters.Checked; } set { checkBoxIncludeParameters.Checked = value; } }
        public bool IncludeAnalyses { get { return checkBoxIncludeAnalyses.Checked; } set { checkBoxIncludeAnalyses.Checked = value; } }
        public bool ShowExcel { get { return _showExcel; } }

        //------------------------------------------------------------------
        // Constructor

        /// <summary>
        /// Initializes a new form with the parameters provided.
        /// the form has defaults set for the remaining options
        /// </summary>
        public FileExportExcelForm( List<ResultsDoc> resultsDocs )
        {
            InitializeComponent();
            fileExportFilesControl1.Set( resultsDocs );
            Initialize();
        }
        public FileExportExcelForm(ResultsDoc resultsDoc, List<int> thisStepIndices )
        {
            InitializeComponent();
            fileExportFilesControl1.Set( resultsDoc, thisStepIndices );
            Initialize();
        }

        public FileExportExcelForm( ResultsDoc resultsDoc, List<int> thisStepIndices, bool viewsOnly )
        {
            InitializeComponent();

            fileExportFilesControl1.Set( resultsDoc, thisStepIndices, viewsOnly );
            Initialize();
        }

        //------------------------------------------------------------------
        // Load, initialize controls, register for events
        private void Initialize()
        {
            // Set so DetailscomboBoxSelectedIndexChanged ignores the programmatic index change
            // below; the two CheckedChanged handlers do not check this flag.
            _ignoreEvents = true;

            _detailsType = _defaultDetailsType;
            // The enum value doubles as the combo index, so enum order must match the three
            // resource-loaded items; for example, a value of 1 selects the second item.
            detailscomboBox.SelectedIndex = (int)_detailsType;

            separateStepsIntoWorksheetsCheckBox.Checked = _defaultSeparateStepsIntoWorksheets;
            _separateStepsIntoWorksheets = _defaultSeparateStepsIntoWorksheets;

            // Falls back to true when no setting is stored; the cast expects the stored value to
            // be a bool.
            _showExcel = (bool)App.Prefs.GetUserSetting( "FileExportForm", "ShowExcel", true );
            checkBoxShowExcel.Checked =_showExcel;
         

            _ignoreEvents = false;
        }



        private void DetailscomboBoxSelectedIndexChanged( object sender, System.EventArgs e )
        {
            if( !_ignoreEvents )
            {
                _detailsType = (FileExportDetails)detailscomboBox.SelectedIndex;
                // Updating the static default makes the next form open with this choice.
                _defaultDetailsType = _detailsType;
            }
        }



        private void SeparateStepsIntoWorksheetsCheckBoxCheckedChanged( object sender, System.EventArgs e )
        {
            _separateStepsIntoWorksheets = separateStepsIntoWorksheetsCheckBox.Checked;
            // Runs whether or not Initialize is in progress, keeping field and default in step
            // with the checkbox.
            _defaultSeparateStepsIntoWorksheets = _separateStepsIntoWorksheets;
        }
   
        private void ShowExcelCheckedChanged( object sender, System.EventArgs e )
        {
            _showExcel = this.checkBoxShowExcel.Checked;
            // Saved on each toggle rather than on OK, so the change is kept even if the dialog is
            // cancelled.
            App.Prefs.SetUserSetting( "FileExportForm", "ShowExcel", _showExcel );
        }

    }
}
