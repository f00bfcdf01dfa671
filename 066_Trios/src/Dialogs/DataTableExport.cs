/*
 * Runs a modal dialog that collects data table export options: the start and end of a range, a
 * spacing, which data to include, which zones to use and whether to build one table per step. The
 * constructor builds the controls, then loads the last-used values from application settings into
 * fields and controls. As a user leaves each text box, its Validating handler parses the text into
 * its backing field and rewrites the text. Clicking OK validates again, orders the range, reads
 * the check boxes and selected zones, and saves the settings. Callers then read the results
 * through the properties or Parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using CalroVex.CommonComponents.ApplicationSupport.Results;

namespace Trios.Dialogs
{
    /// <summary>
    /// Fields hold either the values loaded from settings or the last value a text box's Validating
    /// handler accepted; buttonOk_Click settles them and sets the remaining flags.
    /// </summary>
    public class DataTableExport : Form
    {
        private readonly string _units;
        private double _startPoint;
        private double _endPoint;
        private double _incrementBy;
        private int _pointsPerDecade;
        private readonly bool _isThermal;
        /// <summary>
        /// Maps zone id to display name; lstZones rows follow this dictionary's enumeration order,
        /// and buttonOk_Click relies on that order to map selected rows back through ElementAt.
        /// </summary>
        private Dictionary<Guid, string> _listOfZones;

        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private Button buttonCancel;
        private Button buttonOk;
        private FlowLayoutPanel ButtonPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableContent;
        private TextBox txtIncrement;
        private TextBox txtEnd;
        private Label lblStart;
        private Label lblStop;
        private Label lblStartUnit;
        private Label lblStopUnit;
        private Label lblIncrementUnit;
        private TextBox txtStart;
        private CheckBox chkAllData;
        private CheckBox chkTimeAndTemp;
        private CheckBox chkValidDataPoints;
        private Label lblDivider;
        private ErrorProvider errorProvider1;
        private FlowLayoutPanel panelZones;
        private ListBox lstZones;
        private Label label1;
        private RadioButton radMultiDataTable;
        private RadioButton radSingleDataTable;
        private Label lblDelta;

        private IContainer components = null;

        public double StartPoint => _startPoint;
        public double EndPoint => _endPoint;
        public double IncrementBy => _incrementBy;
        public int PointsPerDecade => _pointsPerDecade;
        public Dictionary<Guid, string> ListOfZones => _listOfZones;

        public bool ValidDataPoints { get; private set; }
        public bool IncludeTimeAndTemp { get; private set; }

        public bool AllData { get; private set; }
        public bool IsXAxisLog { get; private set; }
        public bool UseIncrementBy { get; private set; }
        public bool OneDataTablePerStep { get; private set; }

        /// <summary>
        /// Builds a new snapshot on every read; SourceZones is a fresh list of the current zone
        /// keys, so after OK it holds only the selected zones.
        /// </summary>
        public DataTableParameters Parameters
        {
            get
            {
                DataTableParameters tableParameters = new DataTableParameters
                {
                    StartPoint = StartPoint,
                    EndPoint = EndPoint,
                    UseIncrementBy = UseIncrementBy,
                    IncrementBy = IncrementBy,
                    PointsPerDecade = PointsPerDecade,
                    SourceZones = new List<Guid>(ListOfZones.Keys),
                    ValidDataPoints = ValidDataPoints,
                    IncludeTimeAndTemp = IncludeTimeAndTemp,
                    AllData = AllData,
                    OneDataTablePerStep = OneDataTablePerStep
                };
                return tableParameters;
            }
        }

        /// <summary>
        /// Leaves _listOfZones null and _isThermal false, so InitializeItems hides the zone panel.
        /// </summary>
        public DataTableExport(string units, bool isXAxisLog)
        {
            InitializeComponent();
            _units = units;
            IsXAxisLog = isXAxisLog;
            InitializeItems();
        }

        public DataTableExport(string units, Dictionary<Guid, string> listOfZones, bool isXAxisLog, bool isThermal)
        {
            InitializeComponent();
            _units = units;
            _listOfZones = listOfZones;
            IsXAxisLog = isXAxisLog;
            _isThermal = isThermal;
            InitializeItems();
        }

        /// <summary>
        /// Selects the start value so typing replaces it at once.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            txtStart.SelectAll();
            base.OnShown(e);
        }

        /// <summary>
        /// Only these seven values persist; UseIncrementBy, OneDataTablePerStep and the zone choice
        /// start each time from the axis type and the control defaults.
        /// </summary>
        private void LoadUserSettings()
        {
            _startPoint = Properties.Settings.Default.DataTable_StartPoint;
            _endPoint = Properties.Settings.Default.DataTable_EndPoint;
            _incrementBy = Properties.Settings.Default.DataTable_IncrementBy;
            _pointsPerDecade = Properties.Settings.Default.DataTable_PointsPerDecade;
            ValidDataPoints = Properties.Settings.Default.DataTable_ValidDataOnly;
            IncludeTimeAndTemp = Properties.Settings.Default.DataTable_TimeAndTemp;
            AllData = Properties.Settings.Default.DataTable_AllData;
        }

        /// <summary>
        /// Must run after InitializeComponent because it writes into controls. The increment box
        /// shows points per decade on a log axis and a unit-bearing increment otherwise; e.g. saved
        /// values 10 and 0.5 show "10" on a log axis and "0.5" on a linear one.
        /// </summary>
        private void InitializeItems()
        {
            LoadUserSettings();

            lblStartUnit.Text = _units;
            lblStopUnit.Text = _units;
            lblIncrementUnit.Text = _units;

            txtStart.Text = _startPoint.ToString(CultureInfo.CurrentCulture);
            txtEnd.Text = _endPoint.ToString(CultureInfo.CurrentCulture);

            if (IsXAxisLog)
            {
                txtIncrement.Text = _pointsPerDecade.ToString(CultureInfo.CurrentCulture);
                lblDelta.Text = Properties.Resources.PointsPerDecade;
                lblIncrementUnit.Visible = false;
            }
            else
            {
                txtIncrement.Text = _incrementBy.ToString(CultureInfo.CurrentCulture);
                lblDelta.Text = Properties.Resources.IncrementBy;
                lblIncrementUnit.Visible = true;
            }

            chkValidDataPoints.Checked = ValidDataPoints;
            chkTimeAndTemp.Checked = IncludeTimeAndTemp;
            chkAllData.Checked = AllData;

            // The zone selection appears only with two or more zones, all preselected. For thermal
            // data the list is still filled and selected but hidden, so every zone stays selected
            // at OK.
            if (_listOfZones != null && _listOfZones.Count > 1)
            {
                panelZones.Visible = true;

                for (int index = 0; index < _listOfZones.Count; index++)
                {
                    lstZones.Items.Add(_listOfZones.ElementAt(index).Value);
                    lstZones.SetSelected(index, true);
                }

                if (_isThermal)
                {
                    panelZones.Visible = false;
                }
            }
            else
            {
                panelZones.Visible = false;
            }
        }

        /// <summary>
        /// Runs the Validating handler of every tab-stop control so the fields match the boxes; the
        /// options below are settled only when all of them pass.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (ValidateChildren(ValidationConstraints.TabStop))
            {
                // Swapping before SaveUserSettings means the stored range is always ascending.
                CheckLimits();
                ValidDataPoints = chkValidDataPoints.Checked;
                IncludeTimeAndTemp = chkTimeAndTemp.Checked;
                // All data is forced on when the spacing the axis uses is zero, since it then
                // defines no spacing; e.g. a blank increment box validates as 0 and so exports
                // every point.
                AllData = ((IsXAxisLog ? _pointsPerDecade.Equals(0) : _incrementBy.Equals(0)) || chkAllData.Checked);

                // SelectedIndices are rows of lstZones, which line up with positions in
                // _listOfZones; e.g. selecting rows 0 and 2 of three zones keeps the first and
                // third entries.
                Dictionary<Guid, string> selectedZones = lstZones.SelectedIndices.Cast<int>().ToDictionary(index => _listOfZones.ElementAt(index).Key, index => _listOfZones.ElementAt(index).Value);
                _listOfZones = selectedZones;
                // Follows the axis type rather than a control: a linear axis uses the fixed
                // increment and a log axis uses points per decade.
                UseIncrementBy = !IsXAxisLog;
                OneDataTablePerStep = radMultiDataTable.Checked;

                SaveUserSettings();
            }
        }

        /// <summary>
        /// Save writes the user settings, so the next dialog opens with these values.
        /// </summary>
        private void SaveUserSettings()
        {
            Properties.Settings.Default.DataTable_StartPoint = _startPoint;
            Properties.Settings.Default.DataTable_EndPoint = _endPoint;
            Properties.Settings.Default.DataTable_IncrementBy = _incrementBy;
            Properties.Settings.Default.DataTable_PointsPerDecade = _pointsPerDecade;
            Properties.Settings.Default.DataTable_AllData = AllData;
            Properties.Settings.Default.DataTable_TimeAndTemp = IncludeTimeAndTemp;
            Properties.Settings.Default.DataTable_ValidDataOnly = ValidDataPoints;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Puts the range in ascending order; e.g. start 100 and end 10 become start 10 and end
        /// 100.
        /// </summary>
        private void CheckLimits()
        {
            if (_startPoint > _endPoint)
            {
                double temp = _endPoint;
                _endPoint = _startPoint;
                _startPoint = temp;
            }
        }

        /// <summary>
        /// The increment does not apply while all data is checked; validating again refreshes the
        /// error markers.
        /// </summary>
        private void chkAllData_CheckedChanged(object sender, EventArgs e)
        {
            txtIncrement.Enabled = !chkAllData.Checked;
            ValidateChildren(ValidationConstraints.TabStop);
        }

        /// <summary>
        /// Stores an accepted value in _startPoint at once and rewrites the text in the current
        /// culture's form, e.g. "2.50" becomes "2.5"; on failure e.Cancel keeps focus in the box
        /// while errorProvider1 shows the message.
        /// </summary>
        private void txtStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string errorMessage;
            double value;
            if (ValidateDoubleData(txtStart.Text, IsXAxisLog, out value, out errorMessage))
            {
                _startPoint = value;
                txtStart.Text = value.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                e.Cancel = true;
                errorProvider1.SetError(txtStart, errorMessage);
            }
        }

        /// <summary>
        /// Blank or whitespace text counts as 0, and parsing uses the current culture. With
        /// mustBePositive, used for start and end on a log axis, the value must exceed 0, so a
        /// blank box fails with EnterAPositiveNumber; otherwise any finite number passes. NaN and
        /// infinities that TryParse accepts fail both range tests, because comparisons with NaN are
        /// false and infinity lies beyond MaxValue.
        /// </summary>
        private bool ValidateDoubleData(string text, bool mustBePositive, out double validValue, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                text = $"{0}";
            }
            if (double.TryParse(text, out validValue))
            {
                bool rangeOk = mustBePositive ? (validValue > 0) && (validValue <= double.MaxValue) :
                    (validValue >= double.MinValue) && (validValue <= double.MaxValue);
                if (!rangeOk)
                {
                    errorMessage = mustBePositive ? Properties.Resources.EnterAPositiveNumber : Properties.Resources.EnterAValidNumber;
                }
                return rangeOk;
            }
            errorMessage = Properties.Resources.EnterAValidNumber;
            return false;
        }

        /// <summary>
        /// Blank text counts as 0. The range test holds for every int, so the result is just
        /// whether TryParse succeeded; e.g. "2.5" or "3000000000" fail. The caller checks the sign.
        /// </summary>
        private bool ValidateIntData(string text, out int validValue)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                text = $"{0}";
            }
            if (int.TryParse(text, out validValue))
            {
                bool rangeOk = (validValue >= int.MinValue) && (validValue <= int.MaxValue);
                return rangeOk;
            }
            return false;
        }

        /// <summary>
        /// Shared Validated handler of all three text boxes; it clears the error on whichever box
        /// raised it.
        /// </summary>
        private void txtStart_Validated(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                errorProvider1.SetError(textBox, "");
            }
        }

        /// <summary>
        /// Mirrors txtStart_Validating for the end point, so on a log axis both ends must be
        /// positive.
        /// </summary>
        private void txtEnd_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string errorMessage;
            double value;
            if (ValidateDoubleData(txtEnd.Text, IsXAxisLog, out value, out errorMessage))
            {
                _endPoint = value;
                txtEnd.Text = value.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                e.Cancel = true;
                errorProvider1.SetError(txtEnd, errorMessage);
            }
        }

        /// <summary>
        /// On a linear axis any finite number of at least 0 passes; on a log axis only a whole
        /// number of at least 0 passes. Either way zero is stored and later forces AllData at OK.
        /// </summary>
        private void txtIncrement_Validating(object sender, CancelEventArgs e)
        {
            if (!IsXAxisLog)
            {
                double value;
                string errorMessage;
                if (ValidateDoubleData(txtIncrement.Text, false, out value, out errorMessage))
                {
                    // Zero is allowed as an increment and, on a linear axis, turns on all data at
                    // OK.
                    if (value < 0)
                    {
                        e.Cancel = true;
                        errorProvider1.SetError(txtIncrement,
                            Properties.Resources.EnterAValidIncrement);
                    }
                    else
                    {
                        _incrementBy = value;
                        txtIncrement.Text = value.ToString(CultureInfo.CurrentCulture);
                    }
                }
                else
                {
                    e.Cancel = true;
                    errorProvider1.SetError(txtIncrement, Properties.Resources.EnterAValidIncrement);
                }
            }
            else
            {
                int value;
                if (ValidateIntData(txtIncrement.Text, out value))
                {
                    // A negative whole number such as "-3" parses but is refused with the same
                    // EnterInteger message as unparseable text.
                    if (value < 0)
                    {
                        e.Cancel = true;
                        errorProvider1.SetError(txtIncrement,
                            Properties.Resources.EnterInteger);
                    }
                    else
                    {
                        _pointsPerDecade = value;
                        txtIncrement.Text = value.ToString(CultureInfo.CurrentCulture);
                    }
                }
                else
                {
                    e.Cancel = true;
                    errorProvider1.SetError(txtIncrement,
                        Properties.Resources.EnterInteger);
                }
            }
        }

        /// <summary>
        /// Keeps the flag in step while the user toggles; buttonOk_Click reads the button again
        /// anyway.
        /// </summary>
        private void radMultiDataTable_CheckedChanged(object sender, EventArgs e)
        {
            OneDataTablePerStep = radMultiDataTable.Checked;
        }

        /// <summary>
        /// Stretches the divider label to the content table's right edge once the layout is known
        /// at load.
        /// </summary>
        private void DataTableExport_Load(object sender, EventArgs e)
        {
            lblDivider.Width = tableContent.Right;
        }

        /// <summary>
        /// components owns errorProvider1, so disposing it releases that provider; base.Dispose
        /// handles the form's controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout as a four-row outer table holding the header, the range and options
        /// table, the zone panel and the buttons, with most text and sizes taken from resources.
        /// Each text box wires its own Validating handler and the shared txtStart_Validated. OK and
        /// Cancel are the form's accept and cancel buttons, so Enter and Escape press them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataTableExport));
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            this.ButtonPanel = new FlowLayoutPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tableContent = new TableLayoutPanel();
            this.txtIncrement = new TextBox();
            this.txtEnd = new TextBox();
            this.lblStart = new Label();
            this.lblStop = new Label();
            this.lblStartUnit = new Label();
            this.lblStopUnit = new Label();
            this.lblIncrementUnit = new Label();
            this.txtStart = new TextBox();
            this.chkAllData = new CheckBox();
            this.chkTimeAndTemp = new CheckBox();
            this.chkValidDataPoints = new CheckBox();
            this.lblDivider = new Label();
            this.lblDelta = new Label();
            this.panelZones = new FlowLayoutPanel();
            this.label1 = new Label();
            this.lstZones = new ListBox();
            this.radMultiDataTable = new RadioButton();
            this.radSingleDataTable = new RadioButton();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.panelHeader.SuspendLayout();
            ((ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.ButtonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableContent.SuspendLayout();
            this.panelZones.SuspendLayout();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImage = Properties.Resources.Header;
            this.tableLayoutPanel1.SetColumnSpan(this.panelHeader, 2);
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = Properties.Resources.Template32;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // ButtonPanel
            // 
            resources.ApplyResources(this.ButtonPanel, "ButtonPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.ButtonPanel, 2);
            this.ButtonPanel.Controls.Add(this.buttonCancel);
            this.ButtonPanel.Controls.Add(this.buttonOk);
            this.ButtonPanel.Name = "ButtonPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelZones, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ButtonPanel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.tableContent);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableContent
            // 
            resources.ApplyResources(this.tableContent, "tableContent");
            this.tableContent.Controls.Add(this.txtIncrement, 1, 2);
            this.tableContent.Controls.Add(this.txtEnd, 1, 1);
            this.tableContent.Controls.Add(this.lblStart, 0, 0);
            this.tableContent.Controls.Add(this.lblStop, 0, 1);
            this.tableContent.Controls.Add(this.lblStartUnit, 2, 0);
            this.tableContent.Controls.Add(this.lblStopUnit, 2, 1);
            this.tableContent.Controls.Add(this.lblIncrementUnit, 2, 2);
            this.tableContent.Controls.Add(this.txtStart, 1, 0);
            this.tableContent.Controls.Add(this.chkAllData, 0, 4);
            this.tableContent.Controls.Add(this.chkTimeAndTemp, 0, 5);
            this.tableContent.Controls.Add(this.chkValidDataPoints, 0, 6);
            this.tableContent.Controls.Add(this.lblDivider, 0, 3);
            this.tableContent.Controls.Add(this.lblDelta, 0, 2);
            this.tableContent.Name = "tableContent";
            // 
            // txtIncrement
            // 
            this.txtIncrement.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtIncrement, "txtIncrement");
            this.txtIncrement.Name = "txtIncrement";
            this.txtIncrement.Validating += new CancelEventHandler(this.txtIncrement_Validating);
            this.txtIncrement.Validated += new EventHandler(this.txtStart_Validated);
            // 
            // txtEnd
            // 
            this.txtEnd.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtEnd, "txtEnd");
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Validating += new CancelEventHandler(this.txtEnd_Validating);
            this.txtEnd.Validated += new EventHandler(this.txtStart_Validated);
            // 
            // lblStart
            // 
            resources.ApplyResources(this.lblStart, "lblStart");
            this.lblStart.Name = "lblStart";
            // 
            // lblStop
            // 
            resources.ApplyResources(this.lblStop, "lblStop");
            this.lblStop.Name = "lblStop";
            // 
            // lblStartUnit
            // 
            resources.ApplyResources(this.lblStartUnit, "lblStartUnit");
            this.lblStartUnit.Name = "lblStartUnit";
            // 
            // lblStopUnit
            // 
            resources.ApplyResources(this.lblStopUnit, "lblStopUnit");
            this.lblStopUnit.Name = "lblStopUnit";
            // 
            // lblIncrementUnit
            // 
            resources.ApplyResources(this.lblIncrementUnit, "lblIncrementUnit");
            this.lblIncrementUnit.Name = "lblIncrementUnit";
            // 
            // txtStart
            // 
            this.txtStart.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtStart, "txtStart");
            this.txtStart.Name = "txtStart";
            this.txtStart.Validating += new CancelEventHandler(this.txtStart_Validating);
            this.txtStart.Validated += new EventHandler(this.txtStart_Validated);
            // 
            // chkAllData
            // 
            resources.ApplyResources(this.chkAllData, "chkAllData");
            this.tableContent.SetColumnSpan(this.chkAllData, 3);
            this.chkAllData.Name = "chkAllData";
            this.chkAllData.UseVisualStyleBackColor = true;
            this.chkAllData.CheckedChanged += new EventHandler(this.chkAllData_CheckedChanged);
            // 
            // chkTimeAndTemp
            // 
            resources.ApplyResources(this.chkTimeAndTemp, "chkTimeAndTemp");
            this.tableContent.SetColumnSpan(this.chkTimeAndTemp, 3);
            this.chkTimeAndTemp.Name = "chkTimeAndTemp";
            this.chkTimeAndTemp.UseVisualStyleBackColor = true;
            // 
            // chkValidDataPoints
            // 
            resources.ApplyResources(this.chkValidDataPoints, "chkValidDataPoints");
            this.tableContent.SetColumnSpan(this.chkValidDataPoints, 3);
            this.chkValidDataPoints.Name = "chkValidDataPoints";
            this.chkValidDataPoints.UseVisualStyleBackColor = true;
            // 
            // lblDivider
            // 
            resources.ApplyResources(this.lblDivider, "lblDivider");
            this.lblDivider.BorderStyle = BorderStyle.Fixed3D;
            this.tableContent.SetColumnSpan(this.lblDivider, 3);
            this.lblDivider.Name = "lblDivider";
            // 
            // lblDelta
            // 
            resources.ApplyResources(this.lblDelta, "lblDelta");
            this.lblDelta.Name = "lblDelta";
            // 
            // panelZones
            // 
            resources.ApplyResources(this.panelZones, "panelZones");
            this.panelZones.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.panelZones, 2);
            this.panelZones.Controls.Add(this.label1);
            this.panelZones.Controls.Add(this.lstZones);
            this.panelZones.Controls.Add(this.radMultiDataTable);
            this.panelZones.Controls.Add(this.radSingleDataTable);
            this.panelZones.Name = "panelZones";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lstZones
            // 
            this.lstZones.FormattingEnabled = true;
            resources.ApplyResources(this.lstZones, "lstZones");
            this.lstZones.Name = "lstZones";
            this.lstZones.SelectionMode = SelectionMode.MultiExtended;
            // 
            // radMultiDataTable
            // 
            resources.ApplyResources(this.radMultiDataTable, "radMultiDataTable");
            this.radMultiDataTable.Checked = true;
            this.radMultiDataTable.Name = "radMultiDataTable";
            this.radMultiDataTable.TabStop = true;
            this.radMultiDataTable.UseVisualStyleBackColor = true;
            this.radMultiDataTable.CheckedChanged += new EventHandler(this.radMultiDataTable_CheckedChanged);
            // 
            // radSingleDataTable
            // 
            resources.ApplyResources(this.radSingleDataTable, "radSingleDataTable");
            this.radSingleDataTable.Name = "radSingleDataTable";
            this.radSingleDataTable.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // DataTableExport
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataTableExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DataTableExport_Load);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ButtonPanel.ResumeLayout(false);
            this.ButtonPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableContent.ResumeLayout(false);
            this.tableContent.PerformLayout();
            this.panelZones.ResumeLayout(false);
            this.panelZones.PerformLayout();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
