/*
 * Shows one sequence's procedures as rows of a grid bound to a DataTable, with a toolbar whose
 * buttons follow the selection, the instrument's run state and the current user's permissions.
 * Each constructor stores the view type, accessor and sequence id, builds the form and, when a
 * parent is given, embeds it there. It also saves copies of the default grid appearances and
 * subscribes to procedure-content changes. Each row's Tag holds a procedure guid; these are read
 * in grid order and passed to the accessor as the sequence order. Scroll messages and clicks on
 * the scroll bars move and hide the selection frame. Layout is saved to and loaded from a path the
 * caller sets, and column edit rights are applied after every load attempt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Thermal;
using CalroVex.Common.PublicInterfaces.Guardian;
using System.Reflection;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Grid view listing the procedures of a sequence.
    /// </summary>
    public partial class TATableViewForm : System.Windows.Forms.Form, ITATableView
    {
        private ReferencePanForm _refPaneForm;
        private Point _mousedownPt;

        // the width reserved for the row selector area
        private const int RowSelectorWidth = 32;

        // height of the horizontal scroll bar
        private int _hScrollBarHeight;
        // width of the vertical scroll bar
        private int _vScrollBarWidth;

        // parent container of the form
        private readonly Control _parent;
        private TATransparentFrame _selectionFrame;

        // checks if the CellsSelectionChanged event should be ignored
        private bool _stepFill;

        // Overlaying panel to make main form non-responsive to user inputs
        private HiddenPanel _hiddenPanel;


        // the type of the table view form
        private readonly SyteRobleDoc.TableViewType _tableType;
        private UltraGridCell _rightClickedCell;
        private UltraGridColumn _rightClidkedColumn;
        private PictureBox _pbDropGuidLine;
        private bool _isDraging;
        private Point _begingDragPoint;
        private bool _filldownSelKeyDown;
        private bool _blockValidating = false;

        /// <summary>
        /// Empty means the sequence id is not known yet; the SequenceGuid getter then fills it from
        /// the accessor's selected sequence.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        private string _sequenceGuid = "";


        /// <summary>
        /// Public event, signals that the table view content was modified.
        /// </summary>
        public event TableViewContentModified TableViewDataChanged;

        // Actual table associated with this view
        private DataTable _table;

        /// <summary>
        /// The setter only assigns this field, so the ProcContentChanged subscription made in the
        /// constructor stays on the accessor passed in there.
        /// </summary>
        private iiAccessor _accessor;

        /// <summary>
        /// Gets the table grid table
        /// </summary>
        public DataTable GridTable => _table;

        /// <summary>
        /// Gets/Sets whether selection updates are blocked
        /// </summary>
        public bool BlockUpdateSelections { get; set; }

        /// <summary>
        /// Gets/Sets whether row selection is blocked
        /// </summary>
        public bool BlockRowSelect { get; set; }

        /// <summary>
        /// Gets/Sets the Method Editor
        /// </summary>
        public static TAMethodEditForm MethodEditorForm { get; set; }

        /// <summary>
        /// Access to the table view type
        /// </summary>
        public SyteRobleDoc.TableViewType TableType
        {
            get { return _tableType; }
        }

        /// <summary>
        /// Exposes the designer-created grid to callers outside the form.
        /// </summary>
        public UltraGrid UltraGrid1
        {
            get { return ultraGrid1; }
        }

        /// <summary>
        /// Accessor of the table
        /// </summary>
        public iiAccessor Accessor
        {
            get { return _accessor; }
            set { _accessor = value; }
        }

        public bool BlockValidating
        {
            get
            {
                return _blockValidating;
            }
            set
            {
                _blockValidating = value;
            }
        }

        /// <summary>
        /// Gets the Grid Table
        /// </summary>
        public DataTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets/Sets the height of the horizontal scroll bar
        /// </summary>
        public int HScrollBarHeight
        {
            // HScrollBarPresent also writes this value each time it is read, so it reflects the
            // last probe rather than only what a caller set.
            set { _hScrollBarHeight = value; }
            get { return _hScrollBarHeight; }
        }


        /// <summary>
        /// Gets/Sets if the filldown/fillup keyboards are pressed to call the table fillup/filldown
        /// </summary>
        public bool FilldownSelKeyDown
        {
            set { _filldownSelKeyDown = value; }
            get { return _filldownSelKeyDown; }
        }

        /// <summary>
        /// Gets the sorted cell of the table
        /// </summary>
        /// <remarks>
        /// <para>This is used for filldown and fillup function</para>
        /// </remarks>
        public List<int> SortedCellsSelection => _sortedCellsSelection;
        private int _drIndex = -1;
        private List<int> _sortedCellsSelection = new List<int>();
        private int _dropIndex = -1;

        /// <summary>
        /// Indicates if horizontal scroll bar is present
        /// </summary>
        public bool HScrollBarPresent
        {
            get
            {
                // Probes 5 px in from the left and bottom edges of the grid's client area, where a
                // horizontal scroll bar would be drawn. For example, a client height of 300 probes
                // (5, 295), which is then converted to screen coordinates for HitTest, as in
                // WndProc.
                var screen = new Point(5, ultraGrid1.ClientSize.Height - 5);
                screen = ultraGrid1.PointToScreen(screen);
                var accessibleObj = ultraGrid1.DisplayLayout.UIElement.HitTest(screen.X, screen.Y);
                if (accessibleObj != null
                    && accessibleObj.Name == @"Horizontal scrollbar")
                {
                    // Reading this property caches the bar height, or 0 when no bar is found, so
                    // callers get the height by reading it.
                    _hScrollBarHeight = accessibleObj.Bounds.Height;
                    return true;
                }

                _hScrollBarHeight = 0;
                return false;
            }
        }

        /// <summary>
        /// Indicates if vertical scroll bar is present
        /// </summary>
        public bool VScrollBarPresent
        {
            get
            {
                // Probes 5 px in from the right edge and 30 px down; a client width of 400 probes
                // (395, 30) before the conversion to screen coordinates.
                var screen = new Point(ultraGrid1.ClientSize.Width - 5, 30);

                screen = ultraGrid1.PointToScreen(screen);
                var accessibleObj = ultraGrid1.DisplayLayout.UIElement.HitTest(screen.X, screen.Y);
                if (accessibleObj != null && accessibleObj.Name == @"Vertical scrollbar")
                {
                    _vScrollBarWidth = accessibleObj.Bounds.Width;
                    return true;
                }
                _vScrollBarWidth = 0;
                return false;
            }
        }

        /// <summary>
        /// Indicates the sequence section being filled with the procedure dragged over the spreadsheet
        /// </summary>
        public string FillingProcGuid { get; set; }

        public string SequenceGuid
        {
            get
            {
                // The accessor's selection is read only while the field is empty and is then kept.
                // A later change of selection in the accessor is not picked up unless the setter
                // clears the value first.
                if (string.IsNullOrEmpty(_sequenceGuid))
                    _sequenceGuid = _accessor.SelectedSequenceGuid;
                return _sequenceGuid;
            }
            set => _sequenceGuid = value;
        }
        private bool _coping;
        private bool _mainFormClosing;

        // all labels set by user
        public DictionarySr<string, string> ColumnLabels { get; set; }

        public string ColumnLabelPath { get; set; }

        /// <summary>
        /// Used by SaveLayout and LoadLayout. SaveLayout opens a FileStream on it with no check, so
        /// it must be set before that call.
        /// </summary>
        public string LayoutFilePath { get; set; }

        // the column list in the view
        private TAList<FieldInfo> _fieldList = new TAList<FieldInfo>();

        private readonly DictionarySr<string, string> _nameSpaceDictionary = new DictionarySr<string, string>();

        // at which calibration templates does the methodID exits
        [System.ComponentModel.Localizable(false)]
        private List<string> _calibrationTemplates = new List<string> {"DSC.CalibrationTypes.KCell",
                                                                       "DSC.CalibrationTypes.StdHeatCapacity",
                                                                       "DSC.CalibrationTypes.Temperature",
                                                                       "DSC.StandardTypes.VerifyTemp",
                                                                       "DSC.CalibrationTypes.TZero",
                                                                       "DSC.ModulatedTypes.RevHeatCapacity",
                                                                       "TGA.CalibrationTypes.CuriePoint",
                                                                       "TGA.StandardTypes.CuriePoint"};

        /// <summary>
        /// Eight slots, filled by InitialFormStyle in a fixed order: row alternate, empty area,
        /// layout, card area, header, row, row selector and selected row appearance.
        /// </summary>
        private readonly Infragistics.Win.Appearance[] _defaultAppearences = new Infragistics.Win.Appearance[8];


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Container</param>
        public TATableViewForm(Control parent, SyteRobleDoc.TableViewType tableType, iiAccessor accessor, string seqId)
        {
            // Sets the sequence id before InitializeComponent, so anything in setup that reads it
            // sees the given value.
            _sequenceGuid = seqId;
            _tableType = tableType;
            _accessor = accessor;
            _parent = parent;
            InitializeComponent();

            // Init the grid
            ultraGrid1.DisplayLayout.Override.Reset();
            // Runs after the Override reset just above, so the Override appearances copied inside
            // InitialFormStyle reflect the reset state.
            InitialFormStyle(parent);
            InitialTableView();

            // Unlike the other constructor, this one attaches no context menu and does not listen
            // for instrument run-state changes.
            accessor.ProcContentChanged += OnProcContentChanged;
        }
       

        public TATableViewForm(Control parent, SyteRobleDoc.TableViewType tableType, iiAccessor accessor)
        {
            // The field starts as "", so the empty check always passes here. A running-queue view
            // gets the fixed id "ExperimentQueue"; other views keep it empty and fall back lazily
            // to the accessor's selected sequence.
            _tableType = tableType;
            // for running queue, assign sequence guid if not set
            if (string.IsNullOrEmpty(_sequenceGuid))
                if (tableType == SyteRobleDoc.TableViewType.RunningQueue)
                    _sequenceGuid = "ExperimentQueue";
            _accessor = accessor;
            _parent = parent;

            InitializeComponent();

            InitialFormStyle(parent);
            InitialTableView();

            // The context menu is attached only in this constructor.
            ultraGrid1.ContextMenuStrip = contextMenuStrip1;
            accessor.ProcContentChanged += OnProcContentChanged;
            // Run-state changes are watched only when the application object implements
            // IHasInstrument.
            if (MainApp.App is IHasInstrument appControlWithInst)
            {
                appControlWithInst.Instrument.RunStateChanged += Instrument_RunStateChanged;
            }
        }

        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            // Nothing to update when the grid is empty or the first row carries no procedure guid.
            if (ultraGrid1.Rows.Count == 0 || ultraGrid1.Rows[0].Tag == null)
                return;

            // update the edit of the running procedure
            bool isExecutingProc = !_accessor.Startup.InstOffline &&
                                   ultraGrid1.Rows[0].Tag as string == _accessor.ScheduledProcGuid &&
                                   _accessor.Startup.InstrumentState != ProcedureState.Completed;
            // Only row 0 is considered. It is locked when the view is "IncompleteView", or when
            // the instrument is online, row 0 is the scheduled procedure and the state is not
            // Completed. For example, the scheduled row stays NoEdit while RunningProcedure and
            // becomes editable once the state reaches Completed. The check reads the field, not
            // the lazy SequenceGuid property.
            ultraGrid1.Rows[0].Activation = (_sequenceGuid == "IncompleteView") || isExecutingProc ? Activation.NoEdit : Activation.AllowEdit;
        }

        // called when result content viewer is hidden
        private void OnDockPageLeave(object sender, EventArgs e)
        {
            // Hides the selection frame when the viewer page is left.
            HideSelectionsFrame(true);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Base handling runs first; the frame work below only adds to normal message
            // processing.
            base.WndProc(ref m);
            // 528 -- WM_PARENTNOTIFY   513 -- WM_LBUTTONDOWN
            int WM_PARENTNOTIFY = 528, WM_LBUTTONDOWN = 513;
            // A left click in a child control reaches the form as a parent notification. The
            // cursor is read from Cursor.Position because the message itself is not decoded for
            // coordinates.
            if (m.Msg == WM_PARENTNOTIFY && (int)m.WParam.ToInt64() == WM_LBUTTONDOWN)
            {
                Point pt = Cursor.Position;
                Point pg = ultraGrid1.PointToClient(pt);

                // Client coordinates test containment, while HitTest gets the raw screen point,
                // the same convention as the scroll-bar properties.
                if (ultraGrid1.ClientRectangle.Contains(pg)) // mouse is in the grid
                {
                    AccessibleObject accessibleObj = ultraGrid1.DisplayLayout.UIElement.HitTest(pt.X, pt.Y);
                    if (accessibleObj != null && (
                        accessibleObj.Name == @"Vertical scrollbar"
                        || accessibleObj.Name == @"Horizontal scrollbar"))
                    {
                        // A click on either scroll bar moves the frame to the new position and
                        // then hides it.
                        RelocateSelectionsFrame();
                        HideSelectionsFrame(true);
                    }
                }
            }
            // 276-WM_HSCROLL, 277-WM_VSCROLL, 522-WM_MOUSEWHEEL ; WParam: 0-SB_HORZ, 1-SB_VERT
            if (m.Msg == 276 || m.Msg == 277 || m.Msg == 522)
            {
                // Scroll and wheel messages reaching the form get the same relocate-then-hide
                // treatment as a click on a scroll bar.
                RelocateSelectionsFrame();
                HideSelectionsFrame(true);
            }
        }

        // initial the _drGuidLine, allocating space in PictureBox
        public virtual void InitialDropGuideLine()
        {
            // Runs at most once: a second call finds the picture box already created and returns.
            if (_pbDropGuidLine != null)
                return;
            _pbDropGuidLine = new PictureBox();

            ((System.ComponentModel.ISupportInitialize)(_pbDropGuidLine)).BeginInit();
            _pbDropGuidLine.Location = new System.Drawing.Point(15, 352);
            // Hidden until a drag needs it. It is added to the grid's own Controls, so its
            // location is in grid coordinates.
            _pbDropGuidLine.Visible = false;
            _pbDropGuidLine.Name = "pbDropGuidLine";
            _pbDropGuidLine.Size = new System.Drawing.Size(200, 8);
            _pbDropGuidLine.TabStop = false;
            _pbDropGuidLine.BackColor = System.Drawing.Color.Transparent;
            _pbDropGuidLine.BackgroundImage = CalroVex.ThermalResources.Properties.Resources.InsertionGuidline;
            // The image is stretched, so the guide line fills whatever size it is later given.
            _pbDropGuidLine.BackgroundImageLayout = ImageLayout.Stretch;
            ultraGrid1.Controls.Add(_pbDropGuidLine);
            ((System.ComponentModel.ISupportInitialize)(_pbDropGuidLine)).EndInit();
        }

        /// <summary>
        /// Collects each row's procedure guid and passes the list to the accessor
        /// </summary>
        private string[] SetProcedureGuidList()
        {
            // Builds the array in current row order from each row's Tag; rows tagged A, B, C give
            // {A, B, C}. A null Tag stays null, and a Tag that is not a string makes the cast
            // throw.
            var guidList = new string[ultraGrid1.Rows.Count];
            for (var i = 0; i < guidList.Length; i++)
            {
                guidList[i] = (string)ultraGrid1.Rows[i].Tag;
            }
            // Uses the SequenceGuid property, so the lazy fallback to the accessor's selected
            // sequence applies here.
            return _accessor.SetProcedureGuidList(guidList, SequenceGuid);
        }

        /// <summary>
        /// According to which cells are selected to enable/disable Menustrip commands
        /// </summary>
        public void UpdateButtonStates()
        {
            // Reads the field, not the property, so the toolbar stays disabled until something has
            // resolved or set the sequence id.
            toolStrip1.Enabled = !string.IsNullOrEmpty(_sequenceGuid);
            var selectedRows = new UltraGridRow[ultraGrid1.Selected.Rows.Count];
            ultraGrid1.Selected.Rows.CopyTo(selectedRows, 0);
            // With no selected rows, the row of the active cell counts as the selection, so one
            // focused cell is enough to enable row commands.
            if (selectedRows.Length == 0)
                if (ultraGrid1.ActiveCell != null)
                    selectedRows = new UltraGridRow[] { ultraGrid1.ActiveCell.Row };
            // The same helper decides both arrows for the accessor's selected procedure; only the
            // last argument differs between up and down.
            btnMoveUp.Enabled = iiAccessor.UpdateUpDownArrow(this, _accessor.SelectedProcedureGuid, _accessor, true);
            btnMoveDown.Enabled = iiAccessor.UpdateUpDownArrow(this, _accessor.SelectedProcedureGuid, _accessor, false);
            // Clearing the sequence or opening one from file is blocked while this is an online
            // instrument accessor whose state is not Completed.
            if (!_accessor.Startup.InstOffline && _accessor.IsInstAccessor() && _accessor.Startup.InstrumentState != ProcedureState.Completed)
            {
                btnClearAll.Enabled = false;
                btnOpenSequenceFromFile.Enabled = false;
            }
            else
            {
                btnClearAll.Enabled = true;
                btnOpenSequenceFromFile.Enabled = true;
            }

            // enable/disable command start according to if there are procedures
            var instAccessor = iiAccessor.GetInstAccessor(null);
            btnStart.Enabled = instAccessor != null && instAccessor.procedureGUIDs.Length != 0 &&
                MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting) &&
                (Equals(iiAccessor.GetActualStatusValue("StartButton"), ProcedureState.Completed) ||
                                   instAccessor.Startup.InstrumentState == ProcedureState.Completed);

            // Delete and insert are off while the selected procedure is the one now running, when
            // nothing is selected, or when the last row has no guid. The last-row index is reached
            // only when a row is selected, so the grid is not empty there.
            if ((!_accessor.Startup.InstOffline && _accessor.Startup.InstrumentState == ProcedureState.RunningProcedure
                && _accessor.ScheduledProcGuid == _accessor.SelectedProcedureGuid)
                || selectedRows.Length == 0
                || ultraGrid1.Rows[ultraGrid1.Rows.Count - 1].Tag == null)
            {
                btnDelete.Enabled = false;
                btnInsert.Enabled = false;
            }
            else
            {
                // Delete additionally needs at least one procedure guid in the accessor.
                btnDelete.Enabled = _accessor.procedureGUIDs.Length != 0;
                btnInsert.Enabled = true;
            }
            btnAppend.Enabled = true;
            // Saving needs at least one procedure and the modify/save permission.
            btnSaveSequenceToFile.Enabled = _accessor.procedureGUIDs.Length != 0 &&
                MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting);
        }

        /// <summary>
        /// Save table layout
        /// </summary>
        public void SaveLayout()
        {
            // FileMode.Create replaces any existing file. All property categories are written so
            // that LoadLayout can restore the same set.
            using (FileStream fs = new FileStream(LayoutFilePath, FileMode.Create))
            {
                fs.Seek(0, SeekOrigin.Begin);
                ultraGrid1.DisplayLayout.SaveAsXml(fs, PropertyCategories.All);
                fs.Close();
            }
        }

        /// <summary>
        /// Load table layout
        /// </summary>
        public bool LoadLayout()
        {
            var isLoaded = false;
            // With no layout file, nothing is loaded and false is returned, but column edit rights
            // are still applied below.
            if (System.IO.File.Exists(LayoutFilePath))
            {
                using (FileStream fs = new FileStream(LayoutFilePath, FileMode.Open))
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    ultraGrid1.DisplayLayout.LoadFromXml(fs, PropertyCategories.All);
                    fs.Close();
                }
                isLoaded = true;
                // Value lists that came with the loaded XML are dropped after loading.
                ultraGrid1.DisplayLayout.ValueLists.Clear();
            }
            // set the reference columns read-only.
            SetColumnsReadOnly();
            return isLoaded;
        }

        private void SetColumnsReadOnly()
        {
            // The three reference columns and ReferencePanNumber are changed only when
            // ReferenceSize is present in band 0.
            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("Procedure.SampleInfo.ReferenceSize") >= 0)
            {
                // the reference columns are read only
                ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.ReferenceSize"].CellActivation = Activation.NoEdit;
                ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.ReferencePanMass"].CellActivation = Activation.NoEdit;
                ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.PanType"].CellActivation = Activation.NoEdit;

                // ReferencePanNumber is editable only when IsASEnabled is set.
                ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.ReferencePanNumber"].CellActivation = _accessor.IsASEnabled ? Activation.AllowEdit : Activation.NoEdit;
            }
            // These three columns are looked up without the presence check used above.
            // SamplePanNumber is editable when IsASEnabled is set or the accessor is a design
            // accessor.
            ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.SamplePanNumber"].CellActivation = _accessor.IsASEnabled || _accessor.IsDesignAccessor() ? Activation.AllowEdit : Activation.NoEdit;
            // FilePath and test type editing follow the current user's permission settings.
            ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.SampleInfo.FilePath"].CellActivation = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.SetFilePathInExperimentFormSettingGuid) ? Activation.AllowEdit : Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[0].Columns["Procedure.TestInfo._testType"].CellActivation = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting) ? Activation.AllowEdit : Activation.NoEdit;
        }

        /// <summary>
        /// Convert a camelCased variable to upper cased first letter of each word
        /// </summary>
        public static string GetWords(string orgWord)
        {
            // Inserts a space before each uppercase letter after the first and uppercases the
            // first character. For example, "sampleSize" becomes "Sample Size". After a space, the
            // next uppercase letter gets no extra space: "Pan Type" stays "Pan Type". The flag is
            // cleared only by an uppercase letter, so "a bC" gives "A bC". An empty input returns
            // "", and a null input throws when enumerated.
            string newWord = "";
            var capital = false;
            foreach (var ch in orgWord)
            {
                if (char.IsUpper(ch) && newWord.Length > 0)
                {
                    if (capital)
                    {
                        capital = false;
                        newWord += ch;
                    }
                    else
                        newWord += " " + ch;
                }
                else
                {
                    newWord += ch;
                    if (newWord.Length == 1)
                        newWord = newWord.ToUpper();
                }
                if (ch == ' ')
                    capital = true;
            }
            return newWord;
        }


        /// <returns>Returns the proper column name for the given field name.</returns>
        public string GetColumnText([System.ComponentModel.Localizable(false)] string key)
        {
            // The dictionary is created on first use when no labels were assigned.
            if (ColumnLabels == null)
                ColumnLabels = new DictionarySr<string, string>();
            // A label the user set wins; an empty string counts as unset and gets the built-in
            // text.
            if (ColumnLabels.ContainsKey(key) && ColumnLabels[key] != "")
            {
                return ColumnLabels[key];
            }

            // Known keys store their resource text in ColumnLabels, so the next call returns it
            // from the first check.
            if (key == "Procedure.Test.Name")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.TATableViewForm_GetColumnText_Procedure_Name;
            else if (key == "Procedure.SampleInfo.Name")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SName;
            else if (key == "Procedure.SampleInfo.SampleSize")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SSampleSize;
            else if (key == "Procedure.SampleInfo.ReferenceSize")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SReferenceSize;
            else if (key == "Procedure.SampleInfo.SamplePanMass")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SSamplePanMass;
            else if (key == "Procedure.SampleInfo.SamplePanNumber")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SSamplePanNumber;
            else if (key == "Procedure.SampleInfo.ReferencePanMass")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SReferencePanMass;
            else if (key == "Procedure.SampleInfo.ReferencePanNumber")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SReferencePanNumber;
            else if (key == "Procedure.SampleInfo.PanType")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SPanType;
            else if (key == "Procedure.SampleInfo.FilePath")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SFilePath;
            else if (key == "Procedure.SampleInfo.Project")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.TATableViewForm_GetColumnText_Project;
            else if (key == "Procedure.SampleInfo.Operator")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.SOperator;
            else if (key == "Procedure.SampleInfo.Comments")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.TATableViewForm_GetColumnText_Commnents;
            else if (key == "Procedure.TestInfo._testType")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.TTestType;
            else if (key == "Procedure.SampleInfo.PreWeigh")
                ColumnLabels[key] = CalroVex.ThermalResources.Properties.Resources.TATableViewForm_GetColumnText_Pre_Weight;


            // A key not listed above, or one whose resource text is empty, throws
            // NotImplementedException with the key in the message.
            if (ColumnLabels.ContainsKey(key) && ColumnLabels[key] != "")
                return ColumnLabels[key];
            throw new NotImplementedException(string.Format(CalroVex.ThermalResources.Properties.Resources.TATableViewForm_GetColumnText_The_key___0___is_not_found_in_column_lookup_dictionary_, key));
        }

        /// <summary>
        /// Set the form style and keep the default grid appearances
        /// </summary>
        private void InitialFormStyle(Control parentIn)
        {
            // Double buffering, painting in WM_PAINT and redraw on resize reduce flicker in the
            // owner-drawn form.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // TopLevel must be false before a Form can be added to another control's Controls. The
            // form then fills the parent with no border.
            if (parentIn != null)
            {
                TopLevel = false;
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                Dock = DockStyle.Fill;
                parentIn.Controls.Add(this);
            }
            // The copies are stored in a fixed slot order, so code reading the array must use the
            // same order.
            var i = 0;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Override.RowAlternateAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Appearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Override.CardAreaAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Override.HeaderAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Override.RowAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i++] =
                ultraGrid1.DisplayLayout.Override.RowSelectorAppearance.Clone() as Infragistics.Win.Appearance;
            _defaultAppearences[i] =
                ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.Clone() as Infragistics.Win.Appearance;
            // The drop guide line is created only when the grid accepts drops.
            if (ultraGrid1.AllowDrop)
                InitialDropGuideLine();
        }

        private void InitialDataSource()
        {
            // Runs before binding, so the table's columns are in place when the grid binds to it.
            CreateDataColumns();
            SuspendLayout();
            // An empty data member binds the grid to the table itself. UpdateGridColumns runs
            // afterwards, once the bound grid columns exist.
            ultraGrid1.SetDataBinding(_table, "");
            UpdateGridColumns();
            // False resumes layout without forcing an immediate layout pass.
            ResumeLayout(false);
        }
    }
}
