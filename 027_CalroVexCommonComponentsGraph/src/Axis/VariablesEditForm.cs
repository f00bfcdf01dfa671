/*
 * Lets the user choose, for every axis of a MainGraph, which variables it displays and whether its
 * scale is logarithmic, using an axes list, a checkbox list of variables and a small preview
 * graph. On Load the form clones the graph's axis defaults, fills the axes list, picks a starting
 * axis and builds the preview. Picking an axis, either in the list or by clicking it in the
 * preview, stores it in _lastSelectedAxis, refills the variable list and highlights the matching
 * preview axis. Checkbox edits are written back into the axes list, which holds the pending
 * choices that callers read through GetDisplayedVariables and GetIsLogScale after the Apply event.
 * The _fillingVariablesList flag mutes the event handlers while the variable list is being
 * repopulated.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Curves;
    using General;
    using General.RichText;
    using Interfaces;
    using ResultsHandler;
    using Utils;
    using Variables;
    using Variables.Graph;
    using Properties;

    #endregion

    /// <summary>
    /// Provides a form for selecting the axis parameters to view in the graph.
    /// </summary>
    public class VariablesEditForm : Form
    {
        #region Constants

        /// <summary>
        /// Looked up once per type and used by GetNameFormatWithSymbol to read each axis's style
        /// preference.
        /// </summary>
        private static readonly int StyleKey = VariablePreferences.GetKey("style");

        #endregion

        #region Fields

        /// <summary>
        /// Must be set before the form is shown; the Load handler checks it before using it.
        /// </summary>
        private MainGraph _mainGraph;
        /// <summary>
        /// True only while FillVariablesList runs, so that the selection and checkbox events raised
        /// by repopulating the controls neither write a half-built selection back to an axis nor
        /// start another refill.
        /// </summary>
        private bool _fillingVariablesList;
        /// <summary>
        /// Bit flags: the Extended and UserVariables bits are switched by the two properties below,
        /// and the whole value is passed to variablesList.Fill and to EnsureSelectedAreDisplayed.
        /// </summary>
        private VariablesListContent _whatToShowInList = VariablesListContent.Standard;
        /// <summary>
        /// The axis whose variables the list currently edits; it stays null until a selection
        /// handler sets it. SetDisplayedVariables writes to it, and SetAxisColors compares preview
        /// axes with it.
        /// </summary>
        private IAxis _lastSelectedAxis;

        /// <summary>
        /// Working copy of the axis defaults, indexed by overall axis index; reset operations
        /// rewrite its entries, and saving starts from a clone of it.
        /// </summary>
        private GraphAxisDefaultsCollection _defaults;

        #endregion

        #region Designer Fields

        private System.ComponentModel.IContainer components = null;
        private CheckBox showExtendedCheckBox;
        private TableLayoutPanel tableLayoutPanel1;
        private VariablesListViewWithSelect variablesList;
        private Panel panel1;
        private Button cancelButton;
        private Button okButton;
        private Button resetToFactoryDefaultsButton;
        private Button resetToUserDefaultsButton;
        private Button saveAsUserDefaultsButton;
        private Button clearAxisButton;
        private CheckBox showUserVariablesCheckBox;
        private Panel axisPanel;
        private PreviewGraphControl previewGraphControl1;
        private ToolTip toolTip1;
        private Button applyButton;
        private AxesListView axesListView1;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private FlowLayoutPanel flowLayoutPanel1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariablesEditForm"/> class.
        /// </summary>
        public VariablesEditForm()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the graph control to edit variable settings for.
        /// </summary>
        public MainGraph MainGraph
        {
            get { return this._mainGraph; }
            set { this._mainGraph = value; }
        }

        /// <summary>
        /// Gets or sets whether the extended variable list should be
        /// shown.
        /// </summary>
        protected bool ShowExtendedList
        {
            // Example: with Standard | Extended the AND leaves the Extended bit set, so this
            // returns true; the setter changes only that bit.
            get { return (this._whatToShowInList & VariablesListContent.Extended) != 0; }
            set
            {
                if (value)
                    this._whatToShowInList |= VariablesListContent.Extended;
                else
                    this._whatToShowInList &= ~VariablesListContent.Extended;
            }
        }

        /// <summary>
        /// Gets or sets whether user variables should be shown.
        /// </summary>
        protected bool ShowUserVariables
        {
            // Same bit test as ShowExtendedList, applied to the UserVariables bit.
            get { return (this._whatToShowInList & VariablesListContent.UserVariables) != 0; }
            set
            {
                if (value)
                    this._whatToShowInList |= VariablesListContent.UserVariables;
                else
                    this._whatToShowInList &= ~VariablesListContent.UserVariables;
            }
        }
        #endregion

        /// <summary>
        /// Reads the pending per-axis list held by the axes list view, not the axis's own
        /// DisplayedVariables, and wraps it in a new collection.
        /// </summary>
        public VariableDisplayCollection GetDisplayedVariables(IAxis axis)
        {
            return new VariableDisplayCollection(this.axesListView1.GetDisplayedVariables(axis));
        }

        /// <summary>
        /// Performs some work that needs to be done after a successful apply.
        /// </summary>
        public void AfterApply()
        {
            // Need to update All axes (not just those that we did changes to) 
            // So that if they switch back and forth between axes they are showing the
            // correct variables
            for (int i = 0; i < axesListView1.Items.Count; i++)
            {
                // Overall axis i is mapped back to its row through FindAxisIndex, so the row order
                // does not have to match the overall axis order; axes without a row are skipped.
                IAxis overallAxis = this._mainGraph.GetOverallAxis(i);
                int idx = axesListView1.FindAxisIndex(overallAxis);
                if (idx >= 0)
                {
                    // Reloads each row from a clone of what the graph now displays, which replaces
                    // any pending edits with the applied state.
                    axesListView1.SetDisplayedVariables(overallAxis, overallAxis.DisplayedVariables.Clone().List);
                    axesListView1.UpdateText(idx);
                }
            }

            // Refills the checkboxes so they match the reloaded row of the selected axis.
            FillVariablesList(this.axesListView1.SelectedAxis);
        }

        #region Events

        /// <summary>
        /// Event that occurs when the changes to be made should take effect.
        /// </summary>
        public event EventHandler Apply;
        /// <summary>
        /// Raises Apply only when there is a subscriber.
        /// </summary>
        private void OnApply()
        {
            if (Apply != null)
                Apply(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// The order matters here: defaults are cloned before any reset can change them, rows exist
        /// before SelectAxis looks them up, and the preview is built after an axis has been chosen.
        /// </summary>
        private void VariablesEditFormLoad(object sender, EventArgs e)
        {
            CheckParameter.ForNull(this._mainGraph, "Define the main graph before showing the form");
            this.CenterToParent();

            this._defaults = this._mainGraph.GetAxisVariables().Clone();

            this.FillAxesList();

            IGraphSelectionCollection selection = this._mainGraph.Selection;

            // An axis already selected in the main graph is used only when it is the single
            // selected object; in every other case the first Y axis is used.
            if (selection.Count == 1 && selection[0] is AxisDefinition)
            {
                this.SelectAxis(selection[0] as AxisDefinition);
            }
            else
            {
                this.SelectAxis(this._mainGraph.YAxes[0]);          
            }

            this.InitializePreviewGraph();
            // _lastSelectedAxis is set only by the selection handlers, so it is non-null here only
            // if setting SelectedAxis raised the list's SelectedIndexChanged; SetAxisColors needs
            // it to be non-null.
            if (this._lastSelectedAxis != null)
                this.ShowSelectedAxisOnGraph();
        }

        /// <summary>
        /// Do the initial filling of the axes lists.
        /// </summary>
        private void FillAxesList()
        {
            // Builds one row per X and Y axis using the parent control's preferences, then
            // refreshes the text of every row.
            this.axesListView1.Fill(this._mainGraph.XAxes, this._mainGraph.YAxes,this._mainGraph.ParentControl.Preferences);
            for (int i = 0; i < axesListView1.Items.Count; i++)
            {
                axesListView1.UpdateText(i);
            }
        }

        private void SelectAxis(IAxis axis)
        {
            // Selection goes through the list view; any follow-up work happens in its
            // SelectedIndexChanged handler.
            CheckParameter.ForNull(axis, null);
            this.axesListView1.SelectedAxis = axis;
        }

        private void AxesListView1SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored during a refill. Otherwise the chosen axis becomes the edited axis, its
            // variables are loaded and it is highlighted in the preview.
            if (!this._fillingVariablesList)
            {
                if (this.axesListView1.SelectedAxis != null)
                {
                    this._lastSelectedAxis = this.axesListView1.SelectedAxis;
                    if (this._lastSelectedAxis != null)
                    {
                        this.FillVariablesList(this._lastSelectedAxis);
                        this.ShowSelectedAxisOnGraph();
                    }
                }
            }
        }

        private void ShowSelectedAxisOnGraph()
        {
            // Recolours all five preview axes, so that only the axis matching _lastSelectedAxis is
            // highlighted and the others go back to normal.
            this.SetAxisColors(this.previewGraphControl1.AxisX1);
            this.SetAxisColors(this.previewGraphControl1.AxisY1);
            this.SetAxisColors(this.previewGraphControl1.AxisY2);
            this.SetAxisColors(this.previewGraphControl1.AxisY3);
            this.SetAxisColors(this.previewGraphControl1.AxisY4);
        }

        private void SetAxisColors(IAxis axis)
        {
            // Axes are matched by orientation and Index rather than by reference, because the
            // preview axes are separate objects from the main graph's axes.
            axis.BackgroundColor = this._lastSelectedAxis.Horizontal == axis.Horizontal &&
                                   this._lastSelectedAxis.Index == axis.Index
                                       ? SystemColors.Highlight
                                       : Color.Transparent;
            Color labelColor = this._lastSelectedAxis.Horizontal == axis.Horizontal &&
                               this._lastSelectedAxis.Index == axis.Index
                                   ? SystemColors.HighlightText
                                   : Color.Black;
            // A horizontal axis takes its label colour directly; a vertical axis is recoloured
            // through the preview's manual curve colour at the axis's Index.
            if (axis.Horizontal)
            {
                axis.LabelColor = labelColor;
            }
            else
            {
                ICurvesManualSettings ds = this.previewGraphControl1.CurvesDisplaySettings as ICurvesManualSettings;
                if (ds != null)
                    ds.SetManualColor(axis.Index, labelColor);
            }

        }
       
        private void FillVariablesList(IAxis axis)
        {
            if (axis != null)
            {
                // The flag is cleared in finally, so a failed Fill cannot leave every handler
                // permanently muted.
                this._fillingVariablesList = true;
                try
                {
                    // Horizontal axes allow only one variable; vertical axes allow several.
                    this.variablesList.SelectSingleVariable = axis.Horizontal;

                    // Get information about what variables are available
                    VariablesListViewLists lists = GetAvailableVariables(axis);
                    CheckParameter.ForNull(lists, null);

                    string nameWithSymbolFormat = GetNameFormatWithSymbol(axis);
                    string nameWithoutSymbolFormat = GetNameFormatWithoutSymbol();

                    // Passes the axis's pending variables as the checked items, along with the
                    // current content flags and the two name formats.
                    this.variablesList.Fill(lists, this._whatToShowInList, VariablesListSort.No, this.GetDisplayedVariables(axis), 
                        axis.Preferences, null, nameWithSymbolFormat, nameWithoutSymbolFormat, axis.Horizontal);
                    // Called inside the guarded block so that OK and reset-button states match the
                    // freshly loaded selection.
                    this.EnableButtons();
                }
                finally
                {
                    this._fillingVariablesList = false;
                }
            }
        }

        /// <summary>
        /// Gets the name format containing the symbol.
        /// </summary>
        /// <returns>The name format</returns>
        public static string GetNameFormatWithSymbol(IAxis axis)
        {
            string format;
            // Only "symbol" and "textandsymbol" select a format with the {1} placeholder; any
            // other value, or no value, gives the plain {0} format.
            string style = axis.Preferences.Find(StyleKey);
            if (style == "symbol")
                format = @"\f0 {1}";
            else if (style == "textandsymbol") 
                format = @"\f0 {0} : {1}";
            else 
                format = @"{0}";
            return format;
        }

        /// <summary>
        /// Gets the name format without symbol. Even in text and symbol will the text not contain the symbol because we add it ourselves
        /// </summary>
        /// <returns>The name format</returns>
        public static string GetNameFormatWithoutSymbol()
        {
            // Fixed {0} format used for names where the symbol is added separately.
            return @"{0}";
        }

        
        private void SetDisplayedVariables()
        {
            // Does nothing when no axis has been picked yet or when the picked axis has no row;
            // otherwise it copies the checked variables into that row and refreshes the row's
            // text.
            if (this._lastSelectedAxis != null)
            {
                int idx = this.axesListView1.FindAxisIndex(this._lastSelectedAxis);
                if (idx >= 0)
                {
                    this.axesListView1.SetDisplayedVariables(this._lastSelectedAxis, this.variablesList.GetSelectedVariables().List);
                    this.axesListView1.UpdateText(idx);
                }
            }
        }

        /// <summary>
        /// Gets the lists of variables available for the given axis.
        /// </summary>
        /// <returns>The variable lists</returns>
        public VariablesListViewLists GetAvailableVariables(IAxis axis)
        {
            CheckParameter.ForNull(axis, null);
            CheckParameter.ForNull(this._mainGraph, null);

            // Three pools are built: main variables, extended variables, and user-defined
            // variables pulled out of both.
            VariableDisplayCollection selected = this.GetDisplayedVariables(axis);
            VariableDisplayCollection main = new VariableDisplayCollection(_mainGraph.GetAvailableVariables(axis, false));
            VariableDisplayCollection extra = new VariableDisplayCollection(_mainGraph.GetAvailableVariables(axis, true));
            VariableDisplayCollection user = new VariableDisplayCollection();

            // Main is processed before extra. A user-defined variable present in both pools is
            // removed from both but added to the user pool only once.
            MoveUserVariables(main, user);
            MoveUserVariables(extra, user);

            VariablesListViewLists lists = new VariablesListViewLists(main, extra, user);
            // Makes sure variables already chosen for the axis appear in the list under the
            // current content flags.
            if (selected != null)
                lists.EnsureSelectedAreDisplayed(selected.List, this._whatToShowInList);
            return lists;
        }

        /// <summary>
        /// Moves user variables from variables to user variables.
        /// </summary>
        public static void MoveUserVariables(VariableDisplayCollection variables, VariableDisplayCollection userVariables)
        {
            CheckParameter.ForNull(variables, null);
            CheckParameter.ForNull(userVariables, null);

            // Iterates backwards so that RemoveAt(i) shifts only items already visited; with three
            // items, removing index 2 still leaves index 1 where the loop expects it.
            for (int i = variables.Count - 1; i >= 0; i--)
            {
                // Entries that are not IVariable are left where they are.
                IVariable variable = variables[i] as IVariable;

                if (variable != null)
                {
                    if (variable.Type == VariableType.UserDefined)
                    {
                        variables.RemoveAt(i);

                        bool alreadyExists = false;
                        // Linear duplicate check by Id, so the user pool holds each Id once.
                        foreach (IVariableDisplay existing in userVariables)
                        {
                            if (existing.Id == variable.Id)
                            {
                                alreadyExists = true;
                                break;
                            }
                        }

                        if (!alreadyExists)
                            userVariables.Add(variable as IVariableDisplay);
                    }
                }
            }
        }

        /// <summary>
        /// Called whenever the selection changes in the variable lists, so they can be checked for sanity.
        /// </summary>
        private void VariablesListSelectionChanged(object sender, EventArgs e)
        {
            // Ignored during a refill. Otherwise the check runs, the button states update and the
            // selection is written back.
            if (!this._fillingVariablesList)
            {
                IAxis axis = this.axesListView1.SelectedAxis;
                if (axis != null)
                {
                    if (axis.Vertical)
                    {
                        // Only vertical axes are checked. The selection is not reverted; the user
                        // gets a warning and EnableButtons disables OK.
                        if (this.variablesList.GetSelectedVariables().Count > RichTextHandler.MaxColorCount)
                        {
                            TAMessageBox.Show(this,
                                            this.Text,
                                            Resources.AxisTooManyVariables,
                                            MessageBoxIcon.None);
                        }
                    }
                    
                    EnableButtons();
                    SetDisplayedVariables();
                }
            }
        }

        /// <summary>
        /// Enables or disables buttons according to current selections.
        /// </summary>
        private void EnableButtons()
        {
            int count = this.variablesList.GetSelectedVariables().Count;
            // Example: if MaxColorCount were 8, nine checked variables would disable OK until one
            // is unchecked.
            this.okButton.Enabled = count <= RichTextHandler.MaxColorCount;
            if (this._mainGraph.ParentControl != null)
            {
                IGraphAxisDefaults defaults = this._mainGraph.ParentControl.AxisDefaultsProvider;
                // When ParentControl is null, this button keeps whatever enabled state it had
                // before.
                this.resetToUserDefaultsButton.Enabled = defaults != null && defaults.UserDefaultsFileExists;
            }
            ResizeButtons();
        }

        /// <summary>
        /// Anchors the visible button of the panel with the longest text to the top left.
        /// </summary>
        private void ResizeButtons()
        {
            // Cast requires every control in panel1 to be a Button; any other control type added
            // there would make Cast throw. Text length is counted in characters, and on a tie the
            // first button in Controls order is chosen.
            Button widest = this.panel1.Controls
                .Cast<Button>()
                .Where(btn => btn.Visible)
                .OrderByDescending(btn => btn.Text.Count())
                .FirstOrDefault();
            if (widest != null)
                widest.Anchor = AnchorStyles.Left | AnchorStyles.Top;
        }

        private void ShowExtendedCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Sets the Extended bit to match the checkbox and rebuilds the list for the selected
            // axis.
            if (!this._fillingVariablesList)
            {
                this.ShowExtendedList = this.showExtendedCheckBox.Checked;
                this.FillVariablesList(this.axesListView1.SelectedAxis);
            }
        }

        private void ShowUserVariablesCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Sets the UserVariables bit to match the checkbox and rebuilds the list for the
            // selected axis.
            if (!this._fillingVariablesList)
            {
                this.ShowUserVariables = this.showUserVariablesCheckBox.Checked;
                this.FillVariablesList(this.axesListView1.SelectedAxis);
            }
        }

        private void ResetToUserDefaultsButtonClick(object sender, EventArgs e)
        {
            if (this._mainGraph.ParentControl != null)
            {
                IGraphAxisDefaults defaults = this._mainGraph.ParentControl.AxisDefaultsProvider;
                if (defaults != null)
                {
                    // Nothing happens when the provider is missing or returns no settings.
                    GraphAxisDefaultsCollection axisSettings = defaults.LoadAxisSettings();
                    if (axisSettings != null)
                    {
                        this.ResetToDefaults(axisSettings);
                    }
                }
            }
        }

        private void ResetToFactoryDefaultsButtonClick(object sender, EventArgs e)
        {
            // Factory defaults come from the main graph; a null result is ignored by
            // ResetToDefaults.
            GraphAxisDefaultsCollection axisSettings = this._mainGraph.GetDefaultGraphVariables();
            this.ResetToDefaults(axisSettings);
        }

        private void ResetToDefaults(GraphAxisDefaultsCollection axisSettings)
        {
            // Requires the VariablesHandler, because stored defaults are GUIDs that must be
            // resolved to variables.
            if (axisSettings != null && this._mainGraph.ParentControl != null && this._mainGraph.ParentControl.VariablesHandler != null)
            {
                for (int i = 0; i < axisSettings.Count; i++)
                {
                    // Entry i of axisSettings is taken to describe overall axis i; axes without a
                    // row in the list are skipped, and their entries in _defaults are left
                    // unchanged.
                    IAxis overallAxis = this._mainGraph.GetOverallAxis(i);
                    int idx = this.axesListView1.FindAxisIndex(overallAxis);

                    if (idx >= 0)
                    {
                        GraphAxisDefaults defaults = axisSettings[i];
                        VariableDisplayCollection variables = new VariableDisplayCollection();

                        // Clear the defaults set up for the variables defined to this axis
                        this._defaults.ClearVariables(i);

                        // GUIDs that the handler cannot resolve are dropped both from the row and
                        // from _defaults.
                        foreach (Guid guid in defaults.Variables)
                        {
                            // Set new defaults
                            IVariableDisplay variable = this._mainGraph.ParentControl.VariablesHandler.GetVariable(guid);

                            if (variable != null)
                            {
                                variables.Add(variable);
                                this._defaults.AddVariable(i, guid);
                            }
                        }

                        this.axesListView1.SetDisplayedVariables(overallAxis, variables.List);
                        // Only the Logarithmic bit of the stored scale type is used.
                        this.axesListView1.SetIsLogScale(overallAxis, ((defaults.ScaleType & AxisScaleTypes.Logarithmic) != 0));
                        this.axesListView1.UpdateText(idx);
                    }
                }
                // Refills the list so the selected axis shows its reset variables.
                this.FillVariablesList(this.axesListView1.SelectedAxis);
            }
        }

        private void SaveAsUserDefaultsButtonClick(object sender, EventArgs e)
        {
            CheckParameter.ForNull(this._mainGraph, null);

            if (this._mainGraph.ParentControl != null)
            {
                IGraphAxisDefaults defaults = this._mainGraph.ParentControl.AxisDefaultsProvider;
                if (defaults != null)
                {
                    // Starts from a clone of _defaults, so any entries not covered by the loop
                    // below keep their current values.
                    GraphAxisDefaultsCollection axisSettings = this._defaults.Clone();

                    for (int i = 0; i < this.axesListView1.Items.Count; i++)
                    {
                        IAxis axis = this.axesListView1.GetAxis(i);
                        // Each row is converted to its overall axis index, and that index's
                        // variables and scale type are replaced with the pending values.
                        int idx = this._mainGraph.GetOverallAxisIndex(axis);

                        VariableDisplayCollection variables = this.GetDisplayedVariables(axis);

                        axisSettings.ClearVariables(idx);
                        foreach (IVariableDisplay display in variables)
                        {
                            axisSettings.AddVariable(idx, display.Id);
                        }

                        axisSettings.SetScaleType(idx, this.axesListView1.GetScaleType(axis));
                    }

                    defaults.SaveAxisSettings(axisSettings);
                    // Refreshes the button states after saving, so the reset-to-user-defaults
                    // button can become enabled if the provider now reports a defaults file.
                    this.EnableButtons();
                }
            }
        }

        internal bool GetIsLogScale(IAxis axis)
        {
            // Reads the pending scale type from the axes list, not from the axis itself.
            return ((this.axesListView1.GetScaleType(axis) & AxisScaleTypes.Logarithmic) != 0);
        }

        private void ClearAxisButtonClick(object sender, EventArgs e)
        {
            IAxis axis = this.axesListView1.SelectedAxis;
            if (axis != null)
            {
                // Unchecks every variable and writes the empty selection to _lastSelectedAxis.
                this.variablesList.ClearSelectedVariables();
                this.SetDisplayedVariables();
            }
        }

        private void InitializePreviewGraph()
        {
            // Skipped in the designer, where there is no MainGraph to copy a layout from.
            if (!this.DesignMode)
            {
                this.previewGraphControl1.AxesCommonSettings.LabelFont = FontSettings.GetDefaultFontSettings(8);
                // Each preview axis gets one dummy variable labelled with the axis name.
                Variable variableX = InitializeAxis(this.previewGraphControl1.AxisX1, @"X1");
                Variable variableY1 = InitializeAxis(this.previewGraphControl1.AxisY1, @"Y1");
                Variable variableY2 = InitializeAxis(this.previewGraphControl1.AxisY2, @"Y2");
                Variable variableY3 = InitializeAxis(this.previewGraphControl1.AxisY3, @"Y3");
                Variable variableY4 = InitializeAxis(this.previewGraphControl1.AxisY4, @"Y4");

                // The preview copies the main graph's Y axes layout.
                this.previewGraphControl1.YAxesLayout = this._mainGraph.GraphLayout.YAxesLayout;
                this.previewGraphControl1.BackgroundArea = BackgroundArea.EntireControl;
                this.previewGraphControl1.BackgroundColor1 = SystemColors.Window;
                this.previewGraphControl1.GraphLayout.ShadowStyle = ShadowStyle.None;

                IResultsZone zone = new ResultsZone();
                zone.Matrix.AddVariable(variableX.Id);
                zone.Matrix.AddVariable(variableY1.Id);
                zone.Matrix.AddVariable(variableY2.Id);
                zone.Matrix.AddVariable(variableY3.Id);
                zone.Matrix.AddVariable(variableY4.Id);
                zone.Matrix.PointCount = 2;

                // Fills two points: at point 0 every variable gets d = 0, then d becomes 1, so at
                // point 1 every variable gets 1 and each curve runs from 0 to 1.
                double d = 0;
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < zone.Matrix.VariableCount; j++)
                    {
                        zone.Matrix.SetValue(j, i, d);
                    }
                    d = 1;
                }

                this.previewGraphControl1.Curves.Add(zone.Matrix, GraphCurveSelectionType.Points, GraphCurveMoveType.None, null);

                // Curve colours are set manually and start black; SetAxisColors later recolours
                // the selected vertical axis.
                this.previewGraphControl1.CurvesDisplaySettings.AutoGenerateStyle = false;
                ICurvesManualSettings ds = this.previewGraphControl1.CurvesDisplaySettings as ICurvesManualSettings;
                if (ds != null)
                {
                    ds.ManualUsingStyles = CurveStyleSettings.Color;
                    for (int i = 0; i < ds.ManualSettingsCount; i++)
                    {
                        ds.SetManualColor(i, Color.Black);
                    }
                }

                // Only axes, labels, background and contents are drawn.
                this.previewGraphControl1.WhatToDraw.DisableAll();
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.Axes, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.AxisLabels, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.Background, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.ObjectContents, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.AllowRepositioning, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.FullColor, true);
                this.previewGraphControl1.WhatToDraw.Set(DrawingPart.NotGreyedOut, true);

                // Only axes can be selected, so every click on the preview reaches
                // PreviewGraphSelectionChanged as an axis selection.
                this.previewGraphControl1.WhatCanBeSelected.DisableAll();
                this.previewGraphControl1.WhatCanBeSelected.Set(DrawingPart.Axes, true);

                // This handler is removed again in DisposeMain.
                this.previewGraphControl1.Selection.SelectionChanged += this.PreviewGraphSelectionChanged;
                this.previewGraphControl1.Enabled = true;
            }
        }

        private void PreviewGraphSelectionChanged(object sender, GraphSelectionEventArgs e)
        {
            if (this.previewGraphControl1 != null)
            {
                if (this.previewGraphControl1.Selection.AnySelected)
                {
                    // Only the first selected item is considered, and only when it is an axis.
                    IAxis axis = previewGraphControl1.Selection[0] as IAxis;
                    if (axis != null)
                    {
                        IAxis closestAxis = null;
                        // Takes the first row axis with the same orientation and Index as the
                        // clicked preview axis.
                        for (int i = 0; i < this.axesListView1.Items.Count; i++)
                        {
                            IAxis a = this.axesListView1.GetAxis(i);
                            if (a.Horizontal == axis.Horizontal && a.Index == axis.Index)
                            {
                                closestAxis = a;
                                break;
                            }
                        }

                        if (closestAxis != null)
                        {
                            // Loads the variables for the matching axis, selects its row in the
                            // list and highlights it in the preview.
                            this._lastSelectedAxis = closestAxis;
                            this.FillVariablesList(this._lastSelectedAxis);
                            this.SelectAxis(this._lastSelectedAxis);
                            this.ShowSelectedAxisOnGraph();
                        }
                    }
                }
            }
        }

        private Variable InitializeAxis(IAxis axis, string text)
        {
            // Create variable
            Variable variable = new Variable();
            variable.AddVariableText(text);
            axis.DisplayedVariables.Add(new VariableWithOverride(variable), ChangeSource.External);

            axis.TickMarkPresentation.MajorTickFont = FontSettings.GetDefaultFontSettings(6);
            return variable;
        }

        private void ApplyButtonClick(object sender, EventArgs e)
        {
            // Raises Apply first, then disables Cancel. Nothing in this class enables Cancel
            // again.
            this.OnApply();
            this.cancelButton.Enabled = false;
        }

        private void DisposeMain()
        {
            if (this.previewGraphControl1 != null)
            {
                // Unsubscribes the handler that InitializePreviewGraph added.
                this.previewGraphControl1.Selection.SelectionChanged -= PreviewGraphSelectionChanged;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // DisposeMain runs only when disposing and components is non-null.
            if (disposing && components != null)
            {
                this.DisposeMain();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Sizes and texts come from the form's resources. panel1 holds only the five action
        /// buttons ranked by ResizeButtons, while OK and Cancel sit in flowLayoutPanel1 and are
        /// also the form's Accept and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesEditForm));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.axisPanel = new Panel();
            this.axesListView1 = new AxesListView();
            this.showUserVariablesCheckBox = new CheckBox();
            this.showExtendedCheckBox = new CheckBox();
            this.previewGraphControl1 = new PreviewGraphControl();
            this.variablesList = new VariablesListViewWithSelect();
            this.panel1 = new Panel();
            this.applyButton = new Button();
            this.clearAxisButton = new Button();
            this.saveAsUserDefaultsButton = new Button();
            this.resetToFactoryDefaultsButton = new Button();
            this.resetToUserDefaultsButton = new Button();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.axisPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewGraphControl1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = Color.White;
            this.tableLayoutPanel1.Controls.Add(this.axisPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.variablesList, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // axisPanel
            // 
            resources.ApplyResources(this.axisPanel, "axisPanel");
            this.axisPanel.Controls.Add(this.axesListView1);
            this.axisPanel.Controls.Add(this.showUserVariablesCheckBox);
            this.axisPanel.Controls.Add(this.showExtendedCheckBox);
            this.axisPanel.Controls.Add(this.previewGraphControl1);
            this.axisPanel.Name = "axisPanel";
            // 
            // axesListView1
            // 
            resources.ApplyResources(this.axesListView1, "axesListView1");
            this.axesListView1.FullRowSelect = true;
            this.axesListView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.axesListView1.HideSelection = false;
            this.axesListView1.MultiSelect = false;
            this.axesListView1.Name = "axesListView1";
            this.axesListView1.OwnerDraw = true;
            this.axesListView1.SelectedAxis = null;
            this.axesListView1.ShowLogCheckBoxes = true;
            this.axesListView1.UseCompatibleStateImageBehavior = false;
            this.axesListView1.View = View.Details;
            this.axesListView1.SelectedIndexChanged += new EventHandler(this.AxesListView1SelectedIndexChanged);
            // 
            // showUserVariablesCheckBox
            // 
            resources.ApplyResources(this.showUserVariablesCheckBox, "showUserVariablesCheckBox");
            this.showUserVariablesCheckBox.Name = "showUserVariablesCheckBox";
            this.showUserVariablesCheckBox.UseVisualStyleBackColor = true;
            this.showUserVariablesCheckBox.CheckedChanged += new EventHandler(this.ShowUserVariablesCheckBoxCheckedChanged);
            // 
            // showExtendedCheckBox
            // 
            resources.ApplyResources(this.showExtendedCheckBox, "showExtendedCheckBox");
            this.showExtendedCheckBox.Name = "showExtendedCheckBox";
            this.showExtendedCheckBox.UseVisualStyleBackColor = true;
            this.showExtendedCheckBox.CheckedChanged += new EventHandler(this.ShowExtendedCheckBoxCheckedChanged);
            // 
            // previewGraphControl1
            // 
            resources.ApplyResources(this.previewGraphControl1, "previewGraphControl1");
            this.previewGraphControl1.AutoSizeAxes = true;
            this.previewGraphControl1.AxisToLabelSpacing = 200;
            this.previewGraphControl1.BackgroundArea = BackgroundArea.PlotAreaSeparate;
            this.previewGraphControl1.BackgroundColor1 = SystemColors.Window;
            this.previewGraphControl1.BackgroundColor2 = SystemColors.Window;
            this.previewGraphControl1.DelayedUpdateEnabled = false;
            this.previewGraphControl1.GraphNotDefinedString = "The graph has not been defined yet";
            this.previewGraphControl1.IgnoreDataChangeIfWithinScaleRange = false;
            this.previewGraphControl1.InformationOnPrinterDefault = GraphInformationDisplay.Default;
            this.previewGraphControl1.InformationOnScreenDefault = GraphInformationDisplay.Default;
            this.previewGraphControl1.IsPrinting = false;
            this.previewGraphControl1.MouseClickPoint = new Point(0, 0);
            this.previewGraphControl1.Name = "previewGraphControl1";
            this.previewGraphControl1.UseLocalBuffering = true;
            this.previewGraphControl1.YAxesLayout = YAxesLayout.AllOutside;
            // 
            // variablesList
            // 
            resources.ApplyResources(this.variablesList, "variablesList");
            this.variablesList.CheckBoxes = true;
            this.variablesList.IncludeUnits = true;
            this.variablesList.Name = "variablesList";
            this.variablesList.SelectSingleVariable = false;
            this.variablesList.SelectionChanged += new EventHandler(this.VariablesListSelectionChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = SystemColors.AppWorkspace;
            this.panel1.Controls.Add(this.applyButton);
            this.panel1.Controls.Add(this.clearAxisButton);
            this.panel1.Controls.Add(this.saveAsUserDefaultsButton);
            this.panel1.Controls.Add(this.resetToFactoryDefaultsButton);
            this.panel1.Controls.Add(this.resetToUserDefaultsButton);
            this.panel1.Name = "panel1";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.BackColor = SystemColors.Control;
            this.applyButton.Name = "applyButton";
            this.toolTip1.SetToolTip(this.applyButton, resources.GetString("applyButton.ToolTip"));
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new EventHandler(this.ApplyButtonClick);
            // 
            // clearAxisButton
            // 
            resources.ApplyResources(this.clearAxisButton, "clearAxisButton");
            this.clearAxisButton.BackColor = SystemColors.Control;
            this.clearAxisButton.Name = "clearAxisButton";
            this.toolTip1.SetToolTip(this.clearAxisButton, resources.GetString("clearAxisButton.ToolTip"));
            this.clearAxisButton.UseVisualStyleBackColor = true;
            this.clearAxisButton.Click += new EventHandler(this.ClearAxisButtonClick);
            // 
            // saveAsUserDefaultsButton
            // 
            resources.ApplyResources(this.saveAsUserDefaultsButton, "saveAsUserDefaultsButton");
            this.saveAsUserDefaultsButton.BackColor = SystemColors.Control;
            this.saveAsUserDefaultsButton.Name = "saveAsUserDefaultsButton";
            this.toolTip1.SetToolTip(this.saveAsUserDefaultsButton, resources.GetString("saveAsUserDefaultsButton.ToolTip"));
            this.saveAsUserDefaultsButton.UseVisualStyleBackColor = true;
            this.saveAsUserDefaultsButton.Click += new EventHandler(this.SaveAsUserDefaultsButtonClick);
            // 
            // resetToFactoryDefaultsButton
            // 
            resources.ApplyResources(this.resetToFactoryDefaultsButton, "resetToFactoryDefaultsButton");
            this.resetToFactoryDefaultsButton.BackColor = SystemColors.Control;
            this.resetToFactoryDefaultsButton.Name = "resetToFactoryDefaultsButton";
            this.toolTip1.SetToolTip(this.resetToFactoryDefaultsButton, resources.GetString("resetToFactoryDefaultsButton.ToolTip"));
            this.resetToFactoryDefaultsButton.UseVisualStyleBackColor = true;
            this.resetToFactoryDefaultsButton.Click += new EventHandler(this.ResetToFactoryDefaultsButtonClick);
            // 
            // resetToUserDefaultsButton
            // 
            resources.ApplyResources(this.resetToUserDefaultsButton, "resetToUserDefaultsButton");
            this.resetToUserDefaultsButton.BackColor = SystemColors.Control;
            this.resetToUserDefaultsButton.Name = "resetToUserDefaultsButton";
            this.toolTip1.SetToolTip(this.resetToUserDefaultsButton, resources.GetString("resetToUserDefaultsButton.ToolTip"));
            this.resetToUserDefaultsButton.UseVisualStyleBackColor = true;
            this.resetToUserDefaultsButton.Click += new EventHandler(this.ResetToUserDefaultsButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackColor = SystemColors.Control;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.BackColor = SystemColors.Control;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = Color.Transparent;
            this.labelHeader.ForeColor = SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // VariablesEditForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariablesEditForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.VariablesEditFormLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.axisPanel.ResumeLayout(false);
            this.axisPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewGraphControl1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
