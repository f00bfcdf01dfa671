/*
 * Hosts one step of a dialog tree: a header bar, an embedded dialog element, and a read-only
 * summary box shown when the step is contracted. A node becomes a master when AddProcedureDialog
 * gives it a MasterGrid; each child node then sits in its own Auto row, and row order is the step
 * order. ResizeNode runs on every expand or contract click: it rebuilds the thumbnail text, shows
 * or hides the dialog, collapses or expands sibling nodes, and passes the refresh up to the
 * enclosing master. Master and forced-summary nodes build their summary text by briefly expanding
 * each step and reading its controls through ToString. Delete, move, copy and disable requests go
 * through the Confirm* events, and UpdateChildernUI then renumbers titles and re-enables buttons.
 * Static flags are shared by every node and pause focus moves, sibling collapsing and master
 * resizing while a summary is being built.
 */
namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    //------------------------------------------------------------------------------------------------------
    // public class CDialogNode
    //
    // This class holds the methods for a node used in the XAML dialog tree
    //------------------------------------------------------------------------------------------------------

    #region Using directives
    using System;

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows;

    using System.Windows.Media.Animation;
    using System.ComponentModel;

    using System.Windows.Input;

    #region Resource namespace
    using ResReslScpeManualDialog = global::CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.Resources;
    using InstrumentGeneral = global::CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    #endregion
    #endregion
    public partial class CDialogNode : UserControl
    {
        #region Events and Delagates


        /// <summary>
        /// Lets the owner supply the outer summary format, which must hold a {0} slot for the step
        /// text; if no handler is attached, the SummaryTitleString resource is used, with literal
        /// \n sequences turned into line breaks.
        /// </summary>
        public delegate String GetSummaryFormatStringHandler();
        public event GetSummaryFormatStringHandler GetSummaryFormatString;

        /// <summary>
        /// Delete and disable requests go ahead only when a handler is attached and returns true;
        /// position is the grid row of the node concerned.
        /// </summary>
        public delegate bool ComfirmNodeChangeHandler(object sender, Int32 position);
        public event ComfirmNodeChangeHandler ConfirmDeleteNode;
        public event ComfirmNodeChangeHandler ConfirmDisableNode;

        /// <summary>
        /// Raised once for each single-row swap, with the two rows being exchanged; a drag across
        /// several rows therefore raises it once per row crossed.
        /// </summary>
        public delegate bool ComfirmNodeMoveHandler(object sender, Int32 position, Int32 positionTo);
        public event ComfirmNodeMoveHandler ConfirmMoveNode;

        /// <summary>
        /// The return value is ignored: CopyNode_Click only announces the request, and the handler
        /// has to do the copying.
        /// </summary>
        public delegate bool ComfirmNodeCopyHandler(object sender, Int32 position);
        public event ComfirmNodeCopyHandler ConfirmCopyNode;

        /// <summary>
        /// buttonType uses the action-button slots from GetButtonDetails (1 delete, 2 up, 3 down, 4
        /// copy, 5 disable); 6 asks whether the node's two title combos may be edited.
        /// </summary>
        public delegate Boolean CanEnableButtonHandler(object sender, Int32 buttonType, Int32 position);
        public event CanEnableButtonHandler CanEnableButton;

        /// <summary>
        /// Raised after the master title has been refreshed, carrying the new procedure name text.
        /// </summary>
        public delegate void ProcedureNameChangeHandler(String newName);
        public event ProcedureNameChangeHandler OnProcedureNameChanged;
        #endregion

        private const string MasterGridName = "MasterGrid";
        /// <summary>
        /// Marker that StringFromPanel puts in front of linked harmonic or wave values; when a
        /// nested panel's text contains it, the marker becomes " \t " and the preceding line break
        /// is removed, so the value joins the previous line.
        /// </summary>
        private const string RemoveFlag = "<REMOVERETURN>";
        /// <summary>
        /// Ramp type code that this class treats as a preload step: such a step is left out of the
        /// step numbering and gets the preload summary template and title.
        /// </summary>
        private const int PreloadRampType = 26;

        /// <summary>
        /// Last non-empty thumbnail text; ToggleEnabled puts it back into the bar label when a node
        /// is re-enabled.
        /// </summary>
        private String LastSummary { get; set; }
        /// <summary>
        /// Guards against re-entry, because building a summary changes expand states and that can
        /// call back into ResizeNode and GenerateSummaryString.
        /// </summary>
        private Boolean InGenerateSummary { get; set; }
        private String _savedSummary = "";
        /// <summary>
        /// Cached summary text; SetSummaryEvent hands it back directly for a contracted node, and
        /// DeleteNode clears it so the next request rebuilds it.
        /// </summary>
        public String GeneratedSummary = "";
        /// <summary>
        /// Starts as the creation count and is then kept in step with the row by DeleteNode and
        /// MoveNode.
        /// </summary>
        public Int32 ThisObjectIndex { get; set; }
        /// <summary>
        /// Shared counter across all nodes: each constructor takes the current value as
        /// ThisObjectIndex and then increments it, and DeleteNode decrements it.
        /// </summary>
        public static int ObjectCount;  //Just to ensure that appropriate dispose clean up happens
        public InstrumentGeneral.IProcedure Procedure;
        public InstrumentGeneral.IInstrument Instrument;
        public INodeBarBase DialogNodeBar;
        /// <summary>
        /// True only for the parameterless constructor's zero-height bar; while it is set,
        /// ToggleEnabled does not change Enabled.
        /// </summary>
        private bool _hasNoHeader;
        /// <summary>
        /// Remembers the procedure name's visibility while the node is contracted, so that
        /// ResizeNode can restore it on expand.
        /// </summary>
        private Visibility _procedureNameVisibliltyLast = Visibility.Collapsed;
        public bool DocumentRun = false;
        /// <summary>
        /// Grid row where a mouse drag on the master grid started, or -1 when the press was not on
        /// a row; MasterGrid_Drop reads it.
        /// </summary>
        private int _moveStartIndex = -1;
        /// <summary>
        /// Shared across nodes: while true, ResizeNode skips the sibling collapse and expand step,
        /// so re-opening several nodes does not close the ones opened before.
        /// </summary>
        public static bool HoldAllNodesOpen = false;
        /// <summary>
        /// Shared across nodes: when false, an expanding node does not move keyboard focus into its
        /// dialog; the multi-step summary turns it off while it expands every step.
        /// </summary>
        public static bool AllowFocusChanges = true;
        /// <summary>
        /// Shared across nodes: while true, a resizing child does not call ResizeNode on its
        /// master; GenerateSummaryString sets it for the length of a summary build.
        /// </summary>
        public static bool HoldMasterResize = false;

        #region Code Analysis Supression
        /// <summary>
        /// Always swaps in a zero-height naked bar and hides the summary box, so the node has no
        /// visible header. Unlike the other constructor, it neither hooks ExpandClick nor calls
        /// ResizeNode.
        /// </summary>
        [SuppressMessage("Reliability", "CA2000")]
        #endregion
        public CDialogNode()
        {
            // Takes the shared count before incrementing it, so the first node built gets index 0
            // and the next gets 1.
            ThisObjectIndex = ObjectCount++;
            InitializeComponent();

            // chnage the name of the bar next ot be a CDialogNodeBarNaked passing in false to the base method casues it not to be shown      
            DialogNodeBar = DialogNodeBarDefault;

            // Alignment and zero margin pin the replacement bar to the top-left of the NodeBar
            // area that the default bar occupied.
            CDialogNodeBarNaked barNaked = new CDialogNodeBarNaked();
            barNaked.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            barNaked.Margin = new Thickness(0, 0, 0, 0);
            barNaked.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            DialogNodeBar = barNaked;
            barNaked.Height = 0;

            // The default bar is removed from the visual tree, but DialogNodeBar already points at
            // the new naked bar, so later calls reach the naked bar.
            NodeBar.Children.Remove(DialogNodeBarDefault);
            NodeBar.Children.Add(barNaked);
            // Zero height and no drop target keep the summary box out of sight and out of drag and
            // drop.
            NodeThumbnailBox.AllowDrop = false;
            NodeThumbnailBox.Height = 0;
            _hasNoHeader = true;
        }


        #region Code Analysis Supression
        [SuppressMessage("Reliability", "CA2000")]
        #endregion
        public CDialogNode(bool naked)
        {
            // Index assignment matches the other constructor: the current count, then the count
            // goes up by one.
            ThisObjectIndex = ObjectCount++;
            InitializeComponent();

            // chnage the name of the bar next ot be a CDialogNodeBarNaked passing in false to the base method casues it not to be shown      
            DialogNodeBar = DialogNodeBarDefault;

            // With naked set, a 20-pixel naked bar replaces the default bar; without it, the
            // default bar from the markup stays as DialogNodeBar.
            if (naked)
            {
                CDialogNodeBarNaked barNaked = new CDialogNodeBarNaked();
                barNaked.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                barNaked.Margin = new Thickness(0, 0, 0, 0);
                barNaked.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                DialogNodeBar = barNaked;
                barNaked.Height = 20;

                NodeBar.Children.Remove(DialogNodeBarDefault);
                NodeBar.Children.Add(barNaked);
                // Only naked nodes scroll themselves into view when their dialog area changes size
                // while expanded.
                NodeDialog.SizeChanged += new SizeChangedEventHandler(NodeDialog_SizeChanged);
            }

            // Every expand or contract click on the bar goes to ResizeNode; calling ResizeNode
            // right away makes the initial layout match the bar's starting state.
            DialogNodeBar.ExpandClick += new RoutedEventHandler(DialogNodeBar_ExpandClick);
            ResizeNode();
            // The summary box filters keys in the preview stage, so only navigation and the Ctrl
            // shortcuts reach it.
            NodeThumbnailBox.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(NodeThumbnailBox_PreviewKeyDown);
            NodeThumbnailBox.PreviewKeyUp += new System.Windows.Input.KeyEventHandler(NodeThumbnailBox_PreviewKeyUp);
            NodeThumbnailBox.AllowDrop = false;
        }

        /// <summary>
        /// Keeps an open naked node visible after its content grows or shrinks; contracted nodes
        /// are left where they are.
        /// </summary>
        void NodeDialog_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DialogNodeBar.ExpandState == ExpandStates.Expanded)
                this.BringIntoView();
        }

        /// <summary>
        /// Arrow keys, and C or P with either Ctrl key held, are left unhandled so they pass
        /// through; every other key is marked handled, which stops typing from reaching the box. It
        /// mirrors the key-down filter.
        /// </summary>
        void NodeThumbnailBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (
                !(
                    (e.Key != Key.Up) &&
                    (e.Key != Key.Down) &&
                    (e.Key != Key.Left) &&
                    (e.Key != Key.Right)
                ) ||
                (
                    (
                        (e.Key == Key.C) ||
                        (e.Key == Key.P)
                    ) &&
                    (
                        Keyboard.IsKeyDown(Key.LeftCtrl) ||
                        Keyboard.IsKeyDown(Key.RightCtrl)
                    )
                ))
                e.Handled = false;
            else
                e.Handled = true;
        }

        /// <summary>
        /// Same filter as the key-up handler: the negated chain of not-equal tests is true for any
        /// of the four arrow keys.
        /// </summary>
        void NodeThumbnailBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (
                !(
                    (e.Key != Key.Up) && 
                    (e.Key != Key.Down) && 
                    (e.Key != Key.Left) && 
                    (e.Key != Key.Right)
                ) ||
                (
                    (
                        (e.Key == Key.C) ||
                        (e.Key == Key.P)
                    ) &&
                    (
                        Keyboard.IsKeyDown(Key.LeftCtrl) ||
                        Keyboard.IsKeyDown(Key.RightCtrl)
                    )
                ))
                e.Handled = false;
            else
                e.Handled = true;
        }

        /// <summary>
        /// For master or forced-summary nodes, delivers the summary text to the callback, which
        /// receives it as its sender argument. Other nodes ignore the call and the callback is
        /// never invoked.
        /// </summary>
        public void SetSummaryEvent(EventHandler summarySetComplete)
        {

            if (IsMaster || ForceSummary)
            {
                // A rebuild is needed when the node is not contracted or no summary has been
                // cached yet; otherwise the cached text is returned immediately.
                if (DialogNodeBar.ExpandState != ExpandStates.Contracted  ||
                    String.IsNullOrEmpty(GeneratedSummary))
                {
                    SummarySetComplete = summarySetComplete;
                    // The callback is parked in SummarySetComplete, which GenerateSummaryString
                    // invokes once and then clears. The state changes below always pass through
                    // Contracted and end where they began: Contracted goes to Expanded then
                    // Contracted, and Expanded goes to Contracted then Expanded.
                    ExpandStates saveExpandState = DialogNodeBar.ExpandState;
                    if (saveExpandState == ExpandStates.Contracted)
                        DialogNodeBar.ExpandState = ExpandStates.Expanded;
                    DialogNodeBar.ExpandState = ExpandStates.Contracted;
                    if (saveExpandState == ExpandStates.Expanded)
                        DialogNodeBar.ExpandState = ExpandStates.Expanded;
                }
                else
                {
                    // Cached path: the node is contracted and GeneratedSummary is already filled,
                    // so no expand-state change happens.
                    summarySetComplete.Invoke(GeneratedSummary, EventArgs.Empty);
                }
            }
        }


        /// <summary>
        /// Opening expands only this node. Closing a master contracts each child node instead of
        /// the master itself; closing any other node contracts just that node.
        /// </summary>
        public void ChangeVisiblity(Boolean open)
        {
            if (open && DialogNodeBar.ExpandState != ExpandStates.Expanded)
            {
                DialogNodeBar.ExpandState = ExpandStates.Expanded;
            }
            else if (!open && DialogNodeBar.ExpandState != ExpandStates.Contracted)
            {
                // The master's own bar is left unchanged here; only its child nodes in MasterGrid
                // are contracted.
                if (IsMaster)
                {
                    foreach (Object obj in MasterGrid.Children)
                    {
                        if ((obj is CDialogNode) && ((obj as CDialogNode).DialogNodeBar.ExpandState != ExpandStates.Contracted))
                        {
                            (obj as CDialogNode).DialogNodeBar.ExpandState = ExpandStates.Contracted;
                        }
                    }
                }
                else
                {
                    DialogNodeBar.ExpandState = ExpandStates.Contracted;
                }
            }
        }

        #region Code Analysis Supression
        /// <summary>
        /// Flattens a panel's enabled, visible controls into readable text, recursing into nested
        /// panels, expanders, group boxes and user controls that expose a MasterPanel. Grid panels
        /// start a new line whenever the row changes and finish with a line break.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Replace(System.String,System.String)"),
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)"),
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1310:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String,System.StringComparison)"),
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower()"),
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        #endregion
        #region Localizability Supression
        Localizable(false)]
        #endregion
        private String StringFromPanel(Panel panelParent)
        {
            String result = "";
            // -1 turns off row tracking for non-Grid panels; for a Grid it starts at row 0, so a
            // first child in row 2 already begins a new line.
            int nowOnRow = -1;
            if (panelParent is Grid)
                nowOnRow = 0;
            if (panelParent != null)
            {
                for (int i = 0; i < panelParent.Children.Count; i++)
                {
                    UIElement element = panelParent.Children[i];
                    // Visibility == Visible also admits controls that are set visible but are not
                    // on screen yet, such as content inside a collapsed parent.
                    if (element.IsEnabled && (element.IsVisible || (element.Visibility == Visibility.Visible)))
                    {
                        if (nowOnRow != -1 && nowOnRow != Grid.GetRow(element))
                        {
                            nowOnRow = Grid.GetRow(element);
                            if (!result.EndsWith("\n"))
                                result += "\n";
                        }
                        if (element is TextBlock)
                        {
                            result += (element as TextBlock).Text + " ";
                        }
                        else if (element is TextBox)
                        {
                            // Linked harmonic-offset and wave values are prefixed with RemoveFlag
                            // so that the parent panel can pull them onto the previous line.
                            if ((element as TextBox).Name.ToLower().StartsWith("link_procedureharmonicoffset") ||
                                (element as TextBox).Name.ToLower().StartsWith("link_procedurewave"))
                                result += RemoveFlag;
                            result += (element as TextBox).Text + " ";
                        }
                        else if (element is EquationEdit)
                        {
                            if ((element as EquationEdit).Name.ToLower().StartsWith("link_procedurewave"))
                                result += RemoveFlag;
                            result += (element as EquationEdit).Text + " ";
                        }
                        // Custom grid and combo controls supply their own text through ToString;
                        // the combo's text is followed by a line break.
                        if (element is CGridEdit)
                        {
                            result += element.ToString();
                        }
                        else if (element is CSuperCombo || element is CGridEdit)
                        {
                            result += element + "\n";
                        }
                        else if (element is CheckBox)
                        {
                            // Checkboxes whose names are not harmonic or wave links print their
                            // content plus the on or off resource text. Harmonic or wave
                            // checkboxes print only when IsChecked is not false (checked or
                            // indeterminate), and then just their content.
                            if ((!(element as CheckBox).Name.ToLower().Contains("link_procedureharmonic") &&
                                !(element as CheckBox).Name.ToLower().StartsWith("link_procedurewave")) ||
                                !((element as CheckBox).IsChecked == false))
                            {
                                if (!(element as CheckBox).Name.ToLower().Contains("link_procedureharmonic") &&
                                    !(element as CheckBox).Name.ToLower().StartsWith("link_procedurewave"))
                                    result += (element as CheckBox).Content?.ToString() +
                                        ((element as CheckBox).IsChecked.GetValueOrDefault() ? Properties.Resources.SummaryCheckBoxOn :
                                        Properties.Resources.SummaryCheckBoxOff);
                                else
                                    result += (element as CheckBox).Content?.ToString() + " ";
                            }
                        }
                        else if (element is RadioButton)
                        {
                            RadioButton radioButton = element as RadioButton;
                            if (radioButton.IsChecked == true)
                                result += (radioButton.Content?.ToString() + Properties.Resources.SummaryRadioSelectedText);
                        }
                        else if (element is ComboBox)
                        {
                            // A Label picked as the selected value contributes its Content; any
                            // other selected value uses ToString. A null selection adds only the
                            // line break.
                            Object selectedValue = (element as ComboBox).SelectedValue;
                            if (selectedValue is Label)
                                result += (selectedValue as Label).Content?.ToString() + "\n";
                            else
                                result += (element as ComboBox).SelectedValue?.ToString() + "\n";
                        }
                        else if (element is Label)
                        {
                            result += (element as Label).Content?.ToString() + " ";
                        }
                        else if (element is Panel)
                        {
                            // Nested panel text is appended only when it is not empty. Example:
                            // result "Amplitude\n" and nested "<REMOVERETURN>5 " give "Amplitude
                            // \t 5 ".
                            String newPanelString = StringFromPanel(element as Panel);
                            if (!string.IsNullOrEmpty(newPanelString))
                            {
                                if(newPanelString.Contains(RemoveFlag))
                                {
                                    newPanelString = newPanelString.Replace(RemoveFlag, " \t ");
                                    result = result.Trim().TrimEnd(new char[] { '\n' }).Trim();
                                }
                                result += newPanelString;
                                // A horizontal StackPanel counts as one line, so a break is added
                                // after its text unless one is already there.
                                if (!result.EndsWith("\n") && element is StackPanel && (element as StackPanel).Orientation == Orientation.Horizontal)
                                    result += "\n";
                            }
                        }
                        else if (element is Expander)
                        {
                            // The expander is opened while its content is read and then set back
                            // to its original state, so it stays as the user left it.
                            Expander expandable = (element as Expander);
                            bool initialExpandState = expandable.IsExpanded;
                            expandable.IsExpanded = true;
                            result += StringFromPanel((element as Expander).Content as Panel);
                            expandable.IsExpanded = initialExpandState;
                        }
                        else if (element is GroupBox)
                        {
                            result += StringFromPanel((element as GroupBox).Content as Panel);
                        }
                        else if (element is UserControl && (element as UserControl).FindName("MasterPanel") != null)
                        {
                            result += StringFromPanel((element as UserControl).FindName("MasterPanel") as Panel);
                        }
                          
                    }
                }
                // Grid output ends with one line break unless it already ends with two; a result
                // shorter than two characters, including an empty one, always gets the break.
                if (panelParent is Grid)
                {
                    bool addNewLine = true;
                    if (result.Length >= 2)
                    {
                        addNewLine = !result.EndsWith("\n\n");
                    }
                    if (addNewLine)
                    {
                        result += "\n";
                    }
                    
                }
           }
            return result;
        }

        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        #region Localizability Supression
        [Localizable(false)]
        #endregion
        private String StringFromPanel(UserControl panelParent)
        {
            // User-control dialogs describe themselves: their ToString result is the summary text.
            String result = panelParent.ToString();
            
            return result.ToString();
        }

        /// <summary>
        /// Used by the summary templates, which pass the node itself as a format argument: panel
        /// dialogs are flattened by StringFromPanel, user controls return their own ToString, and
        /// anything else, including no element, gives an empty string.
        /// </summary>
        public override string ToString()
        {
            if (DialogNodeElement as Panel != null)
                return StringFromPanel(DialogNodeElement as Panel).Trim();
            else if (DialogNodeElement as UserControl != null)
            {
                UserControl control = DialogNodeElement as UserControl;
                return StringFromPanel(control).Trim();
            }
            else
                return "";
        }

        #region Code Analysis Supression
        /// <summary>
        /// Looks a control up by name: the panel's own FindName first, then a depth-first walk of
        /// the children. The first match wins and null means not found.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        #region Localizability Supression
        [Localizable(false)]
        #endregion
        private Object FindControlOnComplexPanel(Panel panelToCheck, String controlName)
        {
            // The name is trimmed because names come from a comma-separated template that can
            // contain spaces; a match that is not a UIElement counts as not found.
            Object obj = panelToCheck.FindName(controlName.Trim()) as UIElement;
            if (obj == null)
            {
                foreach (UIElement uiElement in panelToCheck.Children)
                {
                    // User controls are searched only through their MasterPanel's name scope;
                    // plain panels are searched recursively.
                    if (uiElement is UserControl && (uiElement as UserControl).FindName("MasterPanel") != null)
                    {
                        Panel masterPanel = (uiElement as UserControl).FindName("MasterPanel") as Panel;
                        if (masterPanel != null)
                        {
                            obj = (masterPanel).FindName(controlName.Trim());
                        }
                    }
                    else if (uiElement is Panel)
                    {
                        obj = FindControlOnComplexPanel(uiElement as Panel, controlName);
                    }


                    if (obj != null)
                    {
                        break;
                    }

                }
            }
            return obj;
        }

        /// <summary>
        /// Set to true by the parameterless constructor and read by ToggleEnabled.
        /// </summary>
        public bool HasNoHeader
        {
            get
            {
                return _hasNoHeader;
            }
            set
            {
                _hasNoHeader = value;
            }
        }


        /// <summary>
        /// Builds the text to be displayed in the thumbnail status label of the node
        /// from the Panel set in the 'DialogNodeElement' property.
        /// </summary>
        /// <returns>The new status string</returns>
        public string BuildThumbnailTextFromDialog()
        {
            // Uses whatever DialogNodeElement holds; a non-panel element gives an empty string
            // through the null check in the overload.
            return BuildThumbnailTextFromDialog(DialogNodeElement as Panel);
        }

        /// <summary>
        /// Thumbnail text for user-control dialogs: empty while the node is expanded, the form's
        /// own text when it implements ISummary, or else the text of a TextBlock named
        /// ThumbnailString, with empty text when there is none.
        /// </summary>
        public string BuildThumbnailTextFromNewUi(UserControl newForm)
        {
            if (DialogNodeBar.ExpandState == ExpandStates.Expanded)
                return String.Empty;
            else if (newForm is ISummary)
            {
                return ((newForm as ISummary).GetThumbnailText());
            }
            else
            {
                TextBlock thumbnail = (newForm.FindName("ThumbnailString") as TextBlock);
                if (thumbnail != null)
                    return thumbnail.Text;
                else
                    return String.Empty;
            }
        }

        #region Code Analysis Supression
        /// <summary>
        /// Builds the one-line thumbnail from a hidden TextBlock named ThumbnailTemplateString that
        /// lists control names separated by commas. Each listed control that is found, visible and
        /// enabled adds its value in list order, joined by the culture's list separator. Without a
        /// template, or with an empty one, the result is empty.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToLower()")]
        #endregion
        #region Localizability Supression
        [Localizable(false)]
        #endregion
        public string BuildThumbnailTextFromDialog(Panel panelParent)
        {
            string result = "";
            // The separator is the culture's list separator followed by a space, for example ", "
            // when the list separator is ','.
            string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
            if (panelParent != null)
            {
                TextBlock thumbnailControl = panelParent.FindName("ThumbnailTemplateString") as TextBlock;
                if (thumbnailControl != null && !string.IsNullOrEmpty(thumbnailControl.Text))
                {
                    string[] controls = thumbnailControl.Text.Split(',');
                    foreach (string controlName in controls)
                    {
                        UIElement uiElement = FindControlOnComplexPanel(panelParent, controlName.Trim()) as UIElement;

                        if (uiElement != null && uiElement.IsVisible && uiElement.IsEnabled)
                        {
                            if (uiElement is TextBlock)
                            {
                                string thumbnailString = (uiElement as TextBlock).Text;
                                // A text value starting with a digit gets a leading space, so it
                                // does not run into the text before it.
                                if (!string.IsNullOrEmpty(thumbnailString) && char.IsDigit(thumbnailString[0]))
                                    result += " ";
                                result += thumbnailString + listSeparator;
                            }
                            else if (uiElement is TextBox)
                            {
                                // Text box values get their zeros trimmed by
                                // CSuperCombo.TrimZerosFromString and have no separator appended,
                                // unlike most other control types.
                                result += CSuperCombo.TrimZerosFromString((uiElement as TextBox).Text);
                            }
                            else if (uiElement is CSuperCombo)
                            {
                                result += (uiElement as CSuperCombo).ThumbnailString + listSeparator;
                            }
                            else if (uiElement is CheckBox)
                            {
                                result += ((uiElement as CheckBox).IsChecked.GetValueOrDefault() ? Properties.Resources.On : Properties.Resources.Off) + listSeparator; ;
                            }
                            else if (uiElement is ComboBox)
                            {
                                result += (uiElement as ComboBox).Text + listSeparator; ;
                            }
                            else if (uiElement is Label)
                            {
                                // Label values also get the leading space for digits but no
                                // trailing separator.
                                string answer = (uiElement as Label).Content?.ToString();
                                if (!string.IsNullOrEmpty(answer) && Char.IsDigit(answer[0]))
                                    result += " ";
                                result += answer;
                            }
                            else if (uiElement is CalroVex.Utils.IThumbnail)
                            {
                                result += (uiElement as CalroVex.Utils.IThumbnail).ThumbnailString + listSeparator;
                            }
                        }
                    }
                    
                    // An empty char array makes TrimEnd remove trailing whitespace; then one
                    // trailing list separator is removed. Example: two combos reading "Fast" and
                    // "Auto" with separator ',' give "Fast, Auto, ", then "Fast, Auto," and
                    // finally "Fast, Auto".
                    result = result.TrimEnd(new char[0]);
                    if (!string.IsNullOrEmpty(result) && result.Substring(result.Length - 1) == System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator)
                        result = result.Substring(0, result.Length - 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Set this to persist a summary string across save / opens
        /// </summary>
        public string SavedSummary
        {
            // Returns the stored string, not the text currently in the summary box.
            get
            {
                return _savedSummary;
            }
            set
            {
                // Setting it also writes the text into the summary box right away; a non-empty
                // value then takes the place of generated summaries in GenerateSummaryString.
                _savedSummary = value;
                TextRange tr = new TextRange(NodeThumbnailBox.Document.ContentStart, NodeThumbnailBox.Document.ContentEnd);
                tr.Text = _savedSummary;
            }
        }


        /// <summary>
        /// Builds the text to be displayed in the thumbnail status label of the node and sets the value.
        /// </summary>
        #region Code Analysis Supression
        [
        SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void GenerateSummaryString()
        {
            // A second call during a build returns without doing anything; both shared flags are
            // reset in finally, even if building throws.
            if (!InGenerateSummary)
            {
                InGenerateSummary = true;
                HoldMasterResize = true;
                try
                {
                    // A persisted summary is used in place of reading the dialogs.
                    if (!String.IsNullOrEmpty(SavedSummary))
                    {
                        GeneratedSummary = SavedSummary;

                    }
                    else
                    {
                        if (IsMaster)
                        {
                            GenerateSummaryMultiStep();
                        }
                        else
                        {
                            GenerateSummarySingleStep();
                        }
                    }
                    // The box is given a fresh document if it has none, or is emptied, before the
                    // new text is written in as one range.
                    if (NodeThumbnailBox.Document == null)
                        NodeThumbnailBox.Document = new System.Windows.Documents.FlowDocument();
                    else
                        NodeThumbnailBox.Document.Blocks.Clear();

                    TextRange tr = new TextRange(NodeThumbnailBox.Document.ContentStart, NodeThumbnailBox.Document.ContentEnd);
                    tr.Text = GeneratedSummary;

                    // The completion callback is one-shot: it gets the summary as sender and is
                    // cleared, so a later regeneration does not call it again.
                    if (SummarySetComplete != null)
                    {
                        SummarySetComplete(GeneratedSummary, EventArgs.Empty);
                        SummarySetComplete = null;
                    }

                }
                finally
                {
                    HoldMasterResize = false;
                    InGenerateSummary = false;
                }
            }
        }

        /// <summary>
        /// Builds the master summary by walking child rows in row order, briefly expanding
        /// contracted steps to read their text, then restoring the earlier expand states. Focus
        /// moves are turned off for the duration and restored by ReinstateNodeExpandStates.
        /// </summary>
        private void GenerateSummaryMultiStep()
        {
            bool focusChanges = AllowFocusChanges;
            AllowFocusChanges = false;
            // The expanded rows are recorded before any step is temporarily expanded, so the
            // original layout can be put back afterwards.
            List<int> nodesExpanded = RememberNodeExpandStates();

            string backSlashN = Properties.Resources.SummaryTitleString.Replace("\\n", "\n");
            String resultInner = "";
            Boolean preload = false;
            Int32 stepCounter;

            // Checks first whether any child is a preload ramp, because that decides where the
            // step numbering starts.
            foreach (UIElement uiElement in MasterGrid.Children)
            {
                CDialogNode dialogNode = uiElement as CDialogNode;
                if (dialogNode.Procedure != null)
                {
                    if (dialogNode.Procedure.ProcedureType == InstrumentGeneral.ProcedureType.Ramp &&
                        dialogNode.Procedure.RampType == PreloadRampType)
                    {
                        preload = true;
                    }
                }
            }

            // A handler-supplied format is used as given, without the \n conversion that the
            // resource default gets.
            if (GetSummaryFormatString != null)
                backSlashN = GetSummaryFormatString();

            // With a preload step, counting starts at 0 and the preload step raises it without
            // printing a number, so the next real step is still step 1. Example: rows preload, A
            // and B give A = 1 and B = 2.
            stepCounter = preload ? 0 : 1;

            for (int i = 0; i < MasterGrid.RowDefinitions.Count; i++)
            {
                CDialogNode dialogNode = GetDialogNodeFromRow(i);
                if (dialogNode != null)
                {
                    bool contracted = false;

                    // Contracted steps are expanded only while their text is read and are
                    // contracted again below.
                    if (dialogNode.DialogNodeBar.ExpandState == ExpandStates.Contracted)
                    {
                        dialogNode.DialogNodeBar.ExpandState = ExpandStates.Expanded;
                        contracted = true;
                    }

                    if (dialogNode.Procedure != null &&
                        dialogNode.Procedure.ProcedureType == InstrumentGeneral.ProcedureType.Ramp &&
                        dialogNode.Procedure.RampType == PreloadRampType)
                    {
                        stepCounter++;
                        // The node is passed as the format argument, so its ToString override
                        // supplies the step's dialog text.
                        resultInner += string.Format(Properties.Resources.SummaryTemplateStringPreload.Replace("\\n", "\n").Replace("\\t", "\t"), dialogNode);
                    }
                    else
                    {
                        // Disabled steps use a separate template with only the two combo texts and
                        // do not take a step number.
                        if(dialogNode.Enabled)
                            resultInner += string.Format(Properties.Resources.SummaryTemplateString.Replace("\\n", "\n").Replace("\\t", "\t"),
                                stepCounter++,                                                     // step number
                                dialogNode.DialogNodeBar.NodeTitleControl.FirstCombo.Text,         // first combo text
                                dialogNode.DialogNodeBar.NodeTitleControl.SecondCombo.Text,        // second combo text
                                dialogNode);                                                       // derive class text
                        else
                            resultInner += string.Format(Properties.Resources.SummaryDisabledTemplatedString.Replace("\\n", "\n").Replace("\\t", "\t"),
                                dialogNode.DialogNodeBar.NodeTitleControl.FirstCombo.Text,         // first combo text
                                dialogNode.DialogNodeBar.NodeTitleControl.SecondCombo.Text);       // second combo text
                    }
                    if (contracted)
                        dialogNode.DialogNodeBar.ExpandState = ExpandStates.Contracted;
                }
            }
            // The collected step text fills the {0} slot of the outer format.
            GeneratedSummary = string.Format(backSlashN, resultInner);
            ReinstateNodeExpandStates(nodesExpanded, focusChanges);
        }

        /// <summary>
        /// Returns the row indexes, not the nodes, of children that are expanded right now.
        /// </summary>
        private List<int> RememberNodeExpandStates()
        {
            List<int> nodesExpanded = new List<int>();

            for (int i = 0; i < MasterGrid.RowDefinitions.Count; i++)
            {
                CDialogNode dialogNode = GetDialogNodeFromRow(i);
                if (dialogNode != null)
                   if (dialogNode.DialogNodeBar.ExpandState == ExpandStates.Expanded)
                        nodesExpanded.Add(i);
            }
            return nodesExpanded;
        }

        /// <summary>
        /// Re-expands the recorded rows with HoldAllNodesOpen set, so each expanding node does not
        /// collapse its siblings. Afterwards both shared flags go back to their earlier values.
        /// </summary>
        private void ReinstateNodeExpandStates(List<int> nodesExpanded, bool focusChanges)
        {
            bool holdAllNodesOpen = HoldAllNodesOpen;
            HoldAllNodesOpen = true;
            foreach (int i in nodesExpanded)
            {
                CDialogNode dialogNode = GetDialogNodeFromRow(i);
                if (dialogNode != null)
                    if (dialogNode.DialogNodeBar.ExpandState != ExpandStates.Expanded)
                        dialogNode.DialogNodeBar.ExpandState = ExpandStates.Expanded;
            }
            HoldAllNodesOpen = holdAllNodesOpen;
            AllowFocusChanges = focusChanges;
        }

        /// <summary>
        /// Single-node version of the summary: the node is expanded briefly if contracted, and a
        /// disabled node adds no step text, so only the outer format remains.
        /// </summary>
        private void GenerateSummarySingleStep()
        {
            string backSlashN = Properties.Resources.SummaryTitleString.Replace("\\n", "\n");
            String resultInner = "";
            if (GetSummaryFormatString != null)
                backSlashN = GetSummaryFormatString();

            {
                CDialogNode dialogNode = this;
                bool contracted = false;
                if (DialogNodeBar.ExpandState == ExpandStates.Contracted)
                {
                    DialogNodeBar.ExpandState = ExpandStates.Expanded;
                    contracted = true;
                }
                if(Enabled)
                    resultInner += string.Format(Properties.Resources.SummaryTemplateStringSingleStep.Replace("\\n", "\n").Replace("\\t", "\t"),
                    dialogNode.DialogNodeBar.NodeTitleControl.FirstCombo.Text,         // first combo text
                    dialogNode.DialogNodeBar.NodeTitleControl.SecondCombo.Text,        // second combo text
                    ToString());                                              // derive class text
                if (contracted)
                    DialogNodeBar.ExpandState = ExpandStates.Contracted;
            }

            GeneratedSummary = string.Format(backSlashN, resultInner);
        }

        /// <summary>
        /// True when another CDialogNode in the same parent Grid is expanded; false when the parent
        /// is not a Grid.
        /// </summary>
        public bool AnyPeerExpanded()
        {
            bool result = false;
            if (Parent is Grid)
            {
                foreach (var child in (Parent as Grid).Children)
                {
                    if (child != this && child is CDialogNode && (child as CDialogNode).DialogNodeBar.ExpandState ==ExpandStates.Expanded)
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)")]
        #endregion
        public void ResizeNode()
        {
            // Opening a node closes its siblings unless Shift is held; holding Ctrl makes siblings
            // follow this node's new state. If both apply, collapsing wins.
            bool collapseSiblings = (DialogNodeBar.ExpandState == ExpandStates.Expanded) && !(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift));
            bool expandSiblings = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);


            // Summary nodes cannot stay contracted while a peer is open: they re-expand themselves
            // and stop here. Otherwise their summary is rebuilt.
            bool showIndependentSummaryText = IsMaster || ForceSummary;
            if (showIndependentSummaryText && DialogNodeBar.ExpandState == ExpandStates.Contracted)
            {
                if (AnyPeerExpanded())
                {
                    DialogNodeBar.ExpandState = ExpandStates.Expanded;
                    return;
                }
                GenerateSummaryString();
            }

            String thumbnailString = "";
            // Dialogs that implement INotifyPropertyChanged are treated as user-control forms;
            // others go through the panel template path.
            if (DialogNodeElement is INotifyPropertyChanged)
            {
                thumbnailString = BuildThumbnailTextFromNewUi(DialogNodeElement as UserControl);
            }
            else
                thumbnailString = this.BuildThumbnailTextFromDialog(DialogNodeElement as Panel);
            DialogNodeBar.NodeTitleControl.LabelThumbnailText.Text = thumbnailString;
            ToolTip = string.IsNullOrEmpty(thumbnailString) ? null : thumbnailString;

            // An empty thumbnail does not overwrite LastSummary, so a disabled or expanded node
            // keeps the last real text to restore later.
            if (!string.IsNullOrEmpty(thumbnailString))
            {
                LastSummary = thumbnailString;
            }

            // Expanded shows the dialog, restores the procedure name, moves focus to the first
            // control when allowed, and hides the summary box. Contracted remembers the name's
            // visibility, hides it and the dialog, and shows the summary box only for summary
            // nodes.
            if (DialogNodeBar.ExpandState == ExpandStates.Expanded)
            {
                this.NodeDialog.Visibility = Visibility.Visible;  //Reveals entire dialog

                this.procedureName.Visibility = _procedureNameVisibliltyLast;

                if (AllowFocusChanges)
                    this.NodeDialog.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                this.NodeThumbnail.Visibility = Visibility.Collapsed;

            }
            else
            {
                _procedureNameVisibliltyLast = procedureName.Visibility;
                this.procedureName.Visibility =
                    this.NodeDialog.Visibility = Visibility.Collapsed;//Hides the dialog when the node is closed

                if (showIndependentSummaryText)
                    this.NodeThumbnail.Visibility = Visibility.Visible;
            }

            // Sibling syncing is skipped while HoldAllNodesOpen is set. Master and forced-summary
            // siblings are never changed here.
            if (!HoldAllNodesOpen && (expandSiblings || collapseSiblings))
            {
                Grid parentGrid = this.Parent as Grid;
                if (parentGrid != null)
                {

                    foreach (Object obj in parentGrid.Children)
                    {


                        if (obj != this)
                        {
                            CDialogNode dialogNode = obj as CDialogNode;

                            if (dialogNode != null)
                            {
                                // The target state is Contracted when collapsing; otherwise it is
                                // this node's own state, so Ctrl-contracting closes all ordinary
                                // siblings and Ctrl-expanding opens them.
                                if (dialogNode.DialogNodeBar.ExpandState != (collapseSiblings ? ExpandStates.Contracted : DialogNodeBar.ExpandState))
                                {
                                    if (dialogNode.IsMaster == false && dialogNode.ForceSummary == false)
                                        dialogNode.DialogNodeBar.ExpandState = collapseSiblings ? ExpandStates.Contracted : DialogNodeBar.ExpandState;

                                }
                            }
                        }
                    }
                    // After the siblings change, the master that
                    // CDialogTreeControl.ControlFromObject finds above the parent grid is resized
                    // so its thumbnail and summary catch up, unless a summary build is holding
                    // master resizes.
                    CDialogNode masterNode = CDialogTreeControl.ControlFromObject(this.Parent, typeof(CDialogNode)) as CDialogNode;
                    if (!HoldMasterResize && masterNode != null && masterNode.IsMaster)
                        masterNode.ResizeNode();
                }
            }
        }

        /// <summary>
        /// One-shot callback set by SetSummaryEvent; it receives the summary string as sender.
        /// </summary>
        public event EventHandler SummarySetComplete;

        void DialogNodeBar_ExpandClick(object sender, RoutedEventArgs e)
        {
            ResizeNode();
        }

        #region Private methods


        /// <summary>
        /// Creates a 'Button' image where the background image is defined in the parameter 'backgroundImage'
        /// </summary>
        /// <param name="backgroundImage">The image to be used</param>
        /// <param name="onClickHandler">The method to handle the 'Click' event of the Button.</param>
        /// <returns>The button that has been produced</returns>
        ///     
        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Reliability", "CA2000: Dispose objects before losing scope")]
        #endregion
        private Button NewActionButton(Image backgroundImage, RoutedEventHandler onClickHandler)
        {
            // NaN width and height let the button size to its image; null brushes leave only the
            // image visible.
            Button newBtn = new Button();
            newBtn.Height = newBtn.Width= Double.NaN;
            newBtn.Click += onClickHandler;
            newBtn.Content = backgroundImage;
            newBtn.Foreground = null;
            newBtn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            newBtn.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            newBtn.BorderBrush = null;
            newBtn.Background = null;
            newBtn.VerticalAlignment = VerticalAlignment.Stretch;
            newBtn.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            newBtn.SnapsToDevicePixels = true;
            return newBtn;
        }

        /// <summary>
        /// Appends one button per image to the bar's action panel, taking the handler and tooltip
        /// at the same index, so the handler and tip arrays must be at least as long as the image
        /// array.
        /// </summary>
        public void AddActionButtons(Uri[] buttonImagePathArray, RoutedEventHandler[] buttonEventArray, String [] buttonTips)
        {
            for (int index = 0; index < buttonImagePathArray.Length; index++)
            {
                Button aButton = NewActionButton(GetImageFromUri(buttonImagePathArray[index]), buttonEventArray[index]);
                aButton.ToolTip = buttonTips[index];
                aButton.Height = Double.NaN;
                aButton.Width = Double.NaN;
                DialogNodeBar.ActionButtonPanel.Children.Add(aButton);
            }
        }

        /// <summary>
        /// Detaches handlers by position, assuming child i of the action panel was built from
        /// buttonEventArray[i]; missing or non-button children are skipped.
        /// </summary>
        public void DisposeActionButtons(RoutedEventHandler[] buttonEventArray)
        {
            for (int index = 0; index < buttonEventArray.Length; index++)
            {
                if (DialogNodeBar != null && DialogNodeBar.ActionButtonPanel != null && DialogNodeBar.ActionButtonPanel.Children != null &&
                    DialogNodeBar.ActionButtonPanel.Children.Count > index && (DialogNodeBar.ActionButtonPanel.Children[index] is Button))
                    (DialogNodeBar.ActionButtonPanel.Children[index] as Button).Click -= buttonEventArray[index];
            }
        }

        /// <summary>
        /// Any exception while loading the bitmap is swallowed, and the Image is returned without a
        /// Source.
        /// </summary>
        public static Image GetImageFromUri(Uri uriImage)
        {
            Image image = new Image();
            try
            {
                BitmapImage bImage = new BitmapImage();
                {
                    bImage.BeginInit();
                    bImage.UriSource = uriImage;
                    bImage.EndInit();
                }
                image.Source = bImage;
                image.Width = Double.NaN;
                image.Height = Double.NaN;
            }
            catch
            { }
            return image;
        }

        /// <summary>
        /// Geneate an array of buttons for the step that are displayed in the dialog tree
        /// </summary>
        private void GetButtonDetails(out Uri[] buttonImageArray, out RoutedEventHandler[] buttonEventArray, out string [] buttonTipArray)
        {
            // The slot order is fixed: 0 save, 1 delete, 2 up, 3 down, 4 copy, 5 enable/disable.
            // UpdateChildernUI, ToggleEnabled and the CanEnableButton codes all address buttons by
            // these indexes.
            buttonImageArray = new Uri[6];
            buttonEventArray = new RoutedEventHandler[6];
            buttonTipArray = new string[6];

            string assemblyName = Constants.ThisAssemblyName;

            buttonImageArray[0] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/save.png");
            buttonEventArray[0] = new RoutedEventHandler(SaveNode_Click);
            buttonTipArray[0] = Properties.Resources.CDialogNode_GetButtonDetails_Save_Step;

            buttonImageArray[1] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/delete.png");
            buttonEventArray[1] = new RoutedEventHandler(DeleteNode_Click);
            buttonTipArray[1] = Properties.Resources.CDialogNode_GetButtonDetails_Delete_Step;

            buttonImageArray[2] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/up.png");
            buttonEventArray[2] = new RoutedEventHandler(MoveUpNode_Click);
            buttonTipArray[2] = Properties.Resources.CDialogNode_GetButtonDetails_Move_Step_Up;

            buttonImageArray[3] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/down.png");
            buttonEventArray[3] = new RoutedEventHandler(MoveDownNode_Click);
            buttonTipArray[3] = Properties.Resources.CDialogNode_GetButtonDetails_Move_Step_Down;

            buttonImageArray[4] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/step_new.png");
            buttonEventArray[4] = new RoutedEventHandler(CopyNode_Click);
            buttonTipArray[4] = Properties.Resources.CDialogNode_GetButtonDetails_Insert_Duplicate_Step;

            buttonImageArray[5] = new Uri("pack://application:,,,/" + assemblyName + ";component/Resources/check.png");
            buttonEventArray[5] = new RoutedEventHandler(DisableNode_Click);
            buttonTipArray[5] = Properties.Resources.CDialogNode_GetButtonDetails_Enable_Disable_Step;
        }

        /// <summary>
        /// Returns the first child placed in the given row, or null when there is no MasterGrid, no
        /// child in that row (including negative rows), or the child is not a CDialogNode.
        /// </summary>
        private CDialogNode GetDialogNodeFromRow(int row)
        {
            CDialogNode result = null;
            if (MasterGrid != null)
            {
                foreach (UIElement uiElement in MasterGrid.Children)
                {
                    if (Grid.GetRow(uiElement) == row)
                    {
                        result = uiElement as CDialogNode;
                        break;
                    }
                }
            }
            return result;
        }

        #region Event Handlers

        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CalroVex.Utils.TAMessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxIcon,System.String)"),
        SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CalroVex.Utils.TAMessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxIcon,System.String)")]
        #endregion
        private void SaveNode_Click(object sender, RoutedEventArgs e)
        {
            // Shows an informational message box built from resource strings.
            CalroVex.Utils.TAMessageBox.Show(ResReslScpeManualDialog.CDialogNode_SaveNode_Click_Not_Implemented,
            ResReslScpeManualDialog.CDialogNode_SaveNode_Click_Save_Node,
            System.Windows.Forms.MessageBoxIcon.Asterisk, "");
        }

        #region Code Analysis Supression
        [
         SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void DeleteNode(CDialogNode node, Boolean confirm, Boolean disposeDialogNodeElement)
        {
            // Removes a step from its parent grid and closes the gap: rows below move up by one,
            // their indexes drop by one, and the last row definition goes. Example: rows 0 to 3,
            // deleting row 1 moves rows 2 and 3 to 1 and 2 and leaves three row definitions.
            if (node != null)
            {
                int nodePosition = Grid.GetRow(node);

                if (confirm)
                {
                    // When confirmation is asked for, a missing handler counts as a refusal, so
                    // nothing is deleted.
                    if (ConfirmDeleteNode == null || ConfirmDeleteNode(this, nodePosition) == false)
                        return;
                }

                // The title combo's drop-down handler is detached before the node leaves the tree.
                node.DialogNodeBar.NodeTitleControl.RemoveFirstComboDropDownOpenEventHandler();

                Grid tempGrid = node.Parent as Grid;
                tempGrid.Children.Remove(node);
                ObjectCount--;

                foreach (CDialogNode child in tempGrid.Children)
                    if (Grid.GetRow(child) > nodePosition)
                    {
                        Grid.SetRow(child, Grid.GetRow(child) - 1);
                        child.ThisObjectIndex--;
                    }

                tempGrid.RowDefinitions.Remove(tempGrid.RowDefinitions[tempGrid.RowDefinitions.Count - 1]);
                // The cached summary is cleared so the next summary request rebuilds it without
                // the deleted step.
                GeneratedSummary = "";
                UpdateChildernUI();

                // The step's dialog is disposed only when the caller asks for it and the dialog
                // supports IDisposable.
                if (disposeDialogNodeElement && node.DialogNodeElement is IDisposable)
                {
                    IDisposable disposableUserControl = node.DialogNodeElement as IDisposable;

                    disposableUserControl.Dispose();
                }
            }
        }

        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        void DeleteNode_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's enclosing node is the one deleted, with confirmation and
            // disposal.
            CDialogNode node = CDialogTreeControl.ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
            DeleteNode(node, true, true);
        }



        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void MoveNode(int start, int end)
        {
            // Swaps two rows; it does nothing unless both rows hold nodes and a ConfirmMoveNode
            // handler approves. Moving up from row 0 asks for row -1, which finds no node, so
            // nothing happens.
            CDialogNode dialogStart = GetDialogNodeFromRow(start);
            CDialogNode dialogEnd = GetDialogNodeFromRow(end);

            if (dialogStart != null && dialogEnd != null && ConfirmMoveNode!=null && ConfirmMoveNode(dialogStart, start, end))
            {
                int nodeStartIndex = dialogStart.ThisObjectIndex;
                int nodeEndIndex = dialogEnd.ThisObjectIndex;

                // Row, z-order and ThisObjectIndex are all exchanged so the three stay in step for
                // each node.
                Grid.SetRow(dialogStart, end);
                Grid.SetRow(dialogEnd, start);
                int zIndex = Panel.GetZIndex(dialogStart);
                Panel.SetZIndex(dialogStart, Panel.GetZIndex(dialogEnd));
                Panel.SetZIndex(dialogEnd, zIndex); 
                dialogStart.ThisObjectIndex = nodeEndIndex;
                dialogEnd.ThisObjectIndex = nodeStartIndex;
                // Hiding and re-showing both nodes, then UpdateLayout, redraws them in their new
                // rows before the titles and buttons are refreshed.
                dialogEnd.Visibility=Visibility.Hidden;
                dialogEnd.Visibility=Visibility.Visible;
                dialogStart.Visibility=Visibility.Hidden;
                dialogStart.Visibility=Visibility.Visible;
                this.UpdateLayout(); 
                UpdateChildernUI();
            }
        }
        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void MoveUpNode_Click(object sender, RoutedEventArgs e)
        {
            // Up and down buttons move the node by one row through MoveNode, which needs
            // ConfirmMoveNode approval.
            CDialogNode node = CDialogTreeControl.ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
            if (node != null)
            {
                int nodePosition = Grid.GetRow(node);
                MoveNode(nodePosition, nodePosition - 1);
            }
        }
        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void MoveDownNode_Click(object sender, RoutedEventArgs e)
        {
            CDialogNode node = CDialogTreeControl.ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
            if (node != null)
            {
                int nodePosition = Grid.GetRow(node);
                MoveNode(nodePosition, nodePosition + 1);
            }
        }

        private void CopyNode_Click(object sender, RoutedEventArgs e)
        {
            // Raises ConfirmCopyNode with the node's row; the return value is not used.
            CDialogNode node = CDialogTreeControl.ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
            if (node != null && ConfirmCopyNode != null)
                ConfirmCopyNode(node, Grid.GetRow(node));
        }

        #region Code Analysis Supression
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        private void DisableNode_Click(object sender, RoutedEventArgs e)
        {
            // Clicks from a sender that is not visible are ignored.
            FrameworkElement btn = sender as FrameworkElement;
            if (btn is FrameworkElement)
            {
                if (!btn.IsVisible)
                {
                    return;
                }
            }
            CDialogNode node = CDialogTreeControl.ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
            if (node != null)
            {
                // Toggling needs a ConfirmDisableNode handler that approves; afterwards the titles
                // and buttons are renumbered.
                if (ConfirmDisableNode != null && ConfirmDisableNode(node, Grid.GetRow(node)))
                {
                    node.ToggleEnabled();
                    UpdateChildernUI();
                }
            }
        }

        #region Code Analysis Supression
        [
        SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)"),
        SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void ToggleEnabled()
        {
            // Needs at least six action buttons, because slot 5 is the enable/disable button.
            if (DialogNodeBar != null && DialogNodeBar.ActionButtonPanel != null && DialogNodeBar.ActionButtonPanel.Children.Count > 5)
            {
                Button disableButton = DialogNodeBar.ActionButtonPanel.Children[5] as Button;
                if (disableButton != null)
                {
                    // Nodes with a header flip Enabled, but only while the disable button is
                    // visible; a hidden button forces Enabled to false.
                    if (!_hasNoHeader)
                        Enabled = (disableButton.Visibility == Visibility.Visible) && !Enabled;

                    // An enabled node gets back its last thumbnail text; a disabled one shows an
                    // empty label and no tooltip.
                    String thumbString = Enabled ? LastSummary : String.Empty;
                    DialogNodeBar.NodeTitleControl.LabelThumbnailText.Text = thumbString;
                    ToolTip = string.IsNullOrEmpty(thumbString) ? null : thumbString;

                    // The button's Tag keeps the other image; the unchecked image is loaded the
                    // first time, and swapping Content with Tag switches between the two images on
                    // each call.
                    if (disableButton.Tag == null)
                        disableButton.Tag = GetImageFromUri(new Uri("pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/unchecked.png"));

                    Object tempImage = disableButton.Tag;
                    disableButton.Tag = disableButton.Content;
                    disableButton.Content = tempImage;
                }
            }
        }

        public String TextNodeTemplateString { get; set; }

        public void SetNodeDualComboTextLabel(string nodeText)
        {
            DialogNodeBar.NodeTitleControl.DualComboText = nodeText;
        }

        public void SetTitleTextResolved(String resolvedString)
        {
            DialogNodeBar.NodeTitleControl.UpdateLabelText(resolvedString);
        }

        #region Code Analysis Supression
        /// <summary>
        /// Refreshes each child's action buttons and title. Disabled steps get the disabled title;
        /// enabled steps are sorted by row and numbered out of the enabled count. The master title
        /// is rebuilt from the procedure name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        public void UpdateChildernUI()
        {
            if (MasterGrid != null)
            {
                List<CDialogNode> dialogNodeAry = new List<CDialogNode>();
                List<CDialogNode> disableNodeAry = new List<CDialogNode>();
                foreach (UIElement element in MasterGrid.Children)
                {
                    CDialogNode child = element as CDialogNode;

                    if (!child.Enabled)
                        disableNodeAry.Add(child);
                    else
                        dialogNodeAry.Add(child);

                    int index = Grid.GetRow(element);
                    // Button slots follow GetButtonDetails. Without a CanEnableButton handler, up
                    // is enabled except on row 0, down except on the last row, and delete, copy
                    // and disable stay enabled.
                    StackPanel panel = child.DialogNodeBar.ActionButtonPanel;
                    if (panel != null)
                    {
                        Boolean enableUp = true;
                        Boolean enableDown = true;
                        Boolean enableDisabled = true;
                        Boolean enableDelete = true;
                        Boolean enableCopy = true;
                        if (CanEnableButton != null)
                        {
                            enableUp = CanEnableButton(element, 2, index);
                            enableDown = CanEnableButton(element, 3, index);
                            enableDisabled = CanEnableButton(element, 5, index);
                            enableDelete = CanEnableButton(element, 1, index);
                            enableCopy = CanEnableButton(element, 4, index);
                        }
                        else
                        {
                            enableUp = index > 0;
                            enableDown = index < MasterGrid.Children.Count - 1;
                        }
                        panel.Children[2].IsEnabled = enableUp;
                        panel.Children[3].IsEnabled = enableDown;
                        panel.Children[5].IsEnabled = enableDisabled;
                        panel.Children[1].IsEnabled = enableDelete;
                        panel.Children[4].IsEnabled = enableCopy;
                    }
                    // Code 6 decides whether the two title combos can be edited; without a handler
                    // the combos are left as they are.
                    if (CanEnableButton != null)
                    {
                        Boolean enable = CanEnableButton(element, 6, index);
                        child.DialogNodeBar.NodeTitleControl.FirstCombo.IsEnabled = enable;
                        child.DialogNodeBar.NodeTitleControl.SecondCombo.IsEnabled = enable;
                    }
                }
                for (int counter = 0; counter < disableNodeAry.Count; counter++)
                    disableNodeAry[counter].SetTitleTextResolved(Properties.Resources.ExperimentStepDisabledText);
                // Enabled steps are numbered in row order, not in the grid's child order.
                if (dialogNodeAry.Count > 1)
                    dialogNodeAry.Sort(new CustomCompare());


                for (int counter = 0; counter < dialogNodeAry.Count; counter++)
                {
                    if (dialogNodeAry[counter].Procedure != null)
                    {
                        // With a preload step present, the preload is titled with the preload text
                        // and the others take their zero-based position. Example: enabled rows
                        // preload, A, B give preload, 1 and 2, each out of 3.
                        if (dialogNodeAry.Any(x => x.Procedure != null && x.Procedure.ProcedureType == InstrumentGeneral.ProcedureType.Ramp && x.Procedure.RampType == PreloadRampType))
                        {
                            if (dialogNodeAry[counter].Procedure.ProcedureType == InstrumentGeneral.ProcedureType.Ramp &&
                                dialogNodeAry[counter].Procedure.RampType == PreloadRampType)
                            {
                                dialogNodeAry[counter].SetTitleTextResolved(string.Format(Properties.Resources.ExperimentStepText, Properties.Resources.Preload, dialogNodeAry.Count));
                            }
                            else
                            {
                                dialogNodeAry[counter].SetTitleTextResolved(string.Format(Properties.Resources.ExperimentStepText, counter, (dialogNodeAry.Count)));
                            }
                        }
                        else
                            dialogNodeAry[counter].SetTitleTextResolved(string.Format(Properties.Resources.ExperimentStepText, counter + 1, dialogNodeAry.Count));
                    }
                    else
                        dialogNodeAry[counter].SetTitleTextResolved(string.Format(Properties.Resources.ExperimentStepText, counter + 1, dialogNodeAry.Count));
                    dialogNodeAry[counter].DialogNodeBar.NodeTitleControl.IsEnabled = true;
                }
                DialogNodeBar.NodeTitleControl.Text = string.Format(Properties.Resources.MasterProcedureStepPrefix, procedureName.ProcedureNameText.Text);
            }
        }
        /// <summary>
        /// Orders nodes by grid row, ascending; nodes in the same row compare equal.
        /// </summary>
        internal class CustomCompare : IComparer<CDialogNode>
        {
            public int Compare(CDialogNode x, CDialogNode y)
            {
                int result = 0;
                if (Grid.GetRow(x) > Grid.GetRow(y))
                    result = 1;
                else if (Grid.GetRow(x) < Grid.GetRow(y))
                    result = -1;
                return result;
            }
        }

        #endregion Event Handlers

        #endregion Private methods
        #region Private variables


        private Uri[] _buttonImagePathArray = null;
        private RoutedEventHandler[] _buttonEventArray = null;
        private String[] _buttonTipArray = null;
        

        #endregion Private variables
        #region Public properties

        /// <summary>
        /// Setting Enabled passes the value to the dialog element's enable state and to the bar.
        /// </summary>
        private bool _enabled = true;
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
                IsDialogNodeElementEnabled = value;
                DialogNodeBar.Enabled = value;
            }
        }

        public Uri[] ButtonImagePathArray
        {
            get
            {
                return _buttonImagePathArray;
            }
            set
            {
                _buttonImagePathArray = value;
            }
        }

        public RoutedEventHandler[] ButtonEventArray
        {
            get
            {
                return _buttonEventArray;
            }
            set
            {
                _buttonEventArray = value;
            }
        }

        public String[] ButtonTipArray
        {
            get
            {
                return _buttonTipArray;
            }
            set
            {
                _buttonTipArray = value;
            }
        }

        /// <summary>
        /// Builds the standard six buttons only once; AddProcedureDialog adds buttons to children
        /// only after this has run.
        /// </summary>
        public void InitializeButtonArray()
        {
            if (_buttonImagePathArray == null)
                GetButtonDetails(out _buttonImagePathArray, out _buttonEventArray, out _buttonTipArray);
        }

        #endregion
        #region Procedure name functions


        /// <summary>
        /// Makes sure the TextChanged handler is attached only once, however often the name is set.
        /// </summary>
        private Boolean _firstCallToHandler = true;

        /// <summary>
        /// Gets or Sets the procedure name shown on the Master bar.
        /// </summary>
        public String ProcedureName
        {
            get
            {
                return procedureName.ProcedureNameText.Text;
            }
            set
            {
                // Setting a name makes it visible and records that visibility, so ResizeNode shows
                // it again on expand. On the first call the text is set before the handler is
                // attached, so that first assignment does not raise OnProcedureNameChanged.
                procedureName.Visibility = _procedureNameVisibliltyLast = Visibility.Visible;
                procedureName.ProcedureNameText.Text = value;
                if (_firstCallToHandler)
                {
                    _firstCallToHandler = false;
                    procedureName.ProcedureNameText.TextChanged += new TextChangedEventHandler(ProcedureNameText_TextChanged);
                }
            }
        }

        /// <summary>
        /// Editing the name refreshes the titles, including the master title built from the name,
        /// and then notifies listeners.
        /// </summary>
        void ProcedureNameText_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            UpdateChildernUI();
            if (OnProcedureNameChanged != null)
                OnProcedureNameChanged(procedureName.ProcedureNameText.Text);
        }

        /// <summary>
        /// Turns this node into a master on first use by creating MasterGrid: a 20-pixel first
        /// column and an Auto column that holds the steps. The child goes into a new Auto row at
        /// the bottom, with a z-index equal to its row, and both master and child end up expanded.
        /// </summary>
        public void AddProcedureDialog(CDialogNode dialog, bool naked)
        {
            dialog.Margin = new Thickness(0, 5, 0, 5);
            if (MasterGrid == null)
            {
                MasterGrid = new Grid();
                MasterGrid.Name = MasterGridName;
                ColumnDefinition columnDef = new ColumnDefinition();
                columnDef.Width = new GridLength(20);
                MasterGrid.ColumnDefinitions.Add(columnDef);
                columnDef = new ColumnDefinition() { Width = GridLength.Auto };
                MasterGrid.ColumnDefinitions.Add(columnDef);

                // Naked masters get drag-and-drop reordering, and their grid is wrapped in a
                // StackPanel; others place the grid straight into the dialog area.
                if (naked)
                {
                    MasterGrid.AllowDrop = true;
                    MasterGrid.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(MasterGrid_PreviewMouseLeftButtonDown);
                    MasterGrid.PreviewDragEnter += new DragEventHandler(MasterGrid_PreviewDragEnter);
                    MasterGrid.PreviewDragOver += new DragEventHandler(MasterGrid_PreviewDragOver);
                    MasterGrid.PreviewDragLeave += new DragEventHandler(MasterGrid_PreviewDragLeave);
                    MasterGrid.Drop += new DragEventHandler(MasterGrid_Drop);

                    StackPanel holderPanel = new StackPanel();
                    holderPanel.Children.Add(MasterGrid);
                    holderPanel.Visibility = Visibility.Visible;
                    NodeDialog.Children.Add(holderPanel);
                }
                else
                {
                    NodeDialog.Children.Add(MasterGrid);
                }
            }
            if (MasterGrid != null)
            {
                // The margin set at the top of the method is replaced here: 0 for naked layouts
                // and 3 otherwise.
                dialog.Padding = new Thickness(0);
                dialog.Margin = new Thickness(naked ? 0 : 3);
                MasterGrid.Children.Add(dialog);
                dialog.BarColorBrush = BarColorBrush;
                RowDefinition rowDef = new RowDefinition();
                rowDef.Height = GridLength.Auto;
                MasterGrid.RowDefinitions.Add(rowDef);
                // The new row index is the row count minus one, so children appended in sequence
                // take rows 0, 1, 2 and so on.
                Grid.SetRow(dialog, MasterGrid.RowDefinitions.Count - 1);
                Panel.SetZIndex(dialog, MasterGrid.RowDefinitions.Count - 1);
                Grid.SetColumn(dialog, 1);
                // Buttons are added only when InitializeButtonArray has run; the renumbering then
                // includes the new step.
                if (_buttonImagePathArray != null)
                {
                    dialog.AddActionButtons(_buttonImagePathArray, _buttonEventArray, _buttonTipArray);
                    UpdateChildernUI();
                }
                if (DialogNodeBar.ExpandState != ExpandStates.Expanded)
                    DialogNodeBar.ExpandState = ExpandStates.Expanded;
                dialog.DialogNodeBar.ExpandState = ExpandStates.Expanded;
            }
        }

        /// <summary>
        /// Caps the viewer's height so it ends 15 pixels above the bottom of the enclosing
        /// ScrollViewer, with a minimum of 50. Example: viewer top at screen Y 200 and scroll
        /// bottom at 800 give a MaxHeight of 585. It runs only while MasterGrid sits directly in
        /// the visible viewer.
        /// </summary>
        private void Viewer_LayoutUpdated(object sender, EventArgs e)
        {
            if (Viewer != null)
            {
                ScrollViewer documentViewer = CDialogTreeControl.ControlFromObject(this, typeof(ScrollViewer)) as ScrollViewer;

                if (documentViewer != null)
                {
                    if (MasterGrid != null && MasterGrid.Parent == Viewer && MasterGrid.IsVisible)
                    {
                        System.Windows.Point topLeft = Viewer.PointToScreen(new System.Windows.Point(0, 0));
                        System.Windows.Point bottomLeft = documentViewer.PointToScreen(new System.Windows.Point(0, documentViewer.ActualHeight));
                        double size = Math.Max(50, bottomLeft.Y - topLeft.Y - 15);
                        if (Viewer.MaxHeight != size)
                            Viewer.MaxHeight = size;
                    }
                }
            }
        }

        /// <summary>
        /// Holds references to the dialog elements of this procedure tree node where there is a child list of steps.
        /// </summary>
        public Grid MasterGrid { get; set; }
        /// <summary>
        /// A reference to the parent document viewer that holds this document structure.
        /// </summary>
        public ScrollViewer Viewer { get; set; }
        /// <summary>
        /// Only one drag adorner exists at a time; it is created on drag enter and destroyed on
        /// drag leave.
        /// </summary>
        private DialogNodeAdorner _adornerMasterGrid = null;
        private void InitializeDragAdorner(UIElement masterGrid, CDialogNodeBarNaked bar, System.Windows.Point startPosition)
        {
            if (_adornerMasterGrid == null)
            {
                if (masterGrid != null)
                {
                    AdornerLayer layerMasterGrid = AdornerLayer.GetAdornerLayer(masterGrid);
                    _adornerMasterGrid = new DialogNodeAdorner(bar, masterGrid, layerMasterGrid);
                    // The adorner sits 35 pixels left of the grid and 10 pixels above the pointer.
                    _adornerMasterGrid.UpdatePosition(-35, startPosition.Y - 10);
                }
            }
        }
        private void MasterGrid_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Only drags that carry a naked node bar, which is what
            // MasterGrid_PreviewMouseLeftButtonDown sends, create the adorner.
            CDialogNodeBarNaked navBundle = e.Data.GetData(typeof(CDialogNodeBarNaked)) as CDialogNodeBarNaked;

            if (navBundle != null)
            {
                InitializeDragAdorner(sender as UIElement, navBundle, e.GetPosition(sender as UIElement));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the adorner following the pointer; the event is marked handled whether or not an
        /// adorner exists.
        /// </summary>
        private void MasterGrid_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (_adornerMasterGrid != null)
                _adornerMasterGrid.UpdatePosition(-35, e.GetPosition(sender as UIElement).Y - 10);
            e.Handled = true;
        }

        private void MasterGrid_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (_adornerMasterGrid != null)
            {
                _adornerMasterGrid.Destroy();
                _adornerMasterGrid = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Rebuilds the master's dialog area: it clears it, re-adds the existing grid (or the
        /// StackPanel wrapping it in naked mode), then appends each given child as a non-naked
        /// step.
        /// </summary>
        public void MasterNodesChildern(CDialogNode[] children)
        {
            if (NodeDialog.Children.Count > 0)
                NodeDialog.Children.Clear();
            if (MasterGrid != null)
                NodeDialog.Children.Add((MasterGrid.Parent as UIElement) ?? MasterGrid);

            foreach (CDialogNode child in children)
                AddProcedureDialog(child, false);
            if (_buttonImagePathArray != null)
                UpdateChildernUI();
        }

        /// <summary>
        /// Works only for panel dialogs; a name that does not resolve to a UIElement is ignored.
        /// </summary>
        public void SetEnableNodeElementState(String elementName, Boolean enableState)
        {
            UIElement dialogElement = DialogNodeElement;
            if (dialogElement != null)
            {
                Panel panel = dialogElement as Panel;

                if (panel != null)
                {
                    Object obj = panel.FindName(elementName);
                    if (obj is UIElement)
                        (obj as UIElement).IsEnabled = enableState;
                }
            }
        }

        private bool _dialogNodeElementEnabled = true;
        /// <summary>
        /// Three-state cache: -1 not yet checked, 0 no Expander found, 1 an Expander is present.
        /// </summary>
        private Int32 _dialogNodeElementContainsAExpando = -1;
        public Boolean IsDialogNodeElementEnabled
        {
            get
            {
                return _dialogNodeElementEnabled;
            }
            set
            {
                // Applies an enabled state to the dialog's controls without disabling their
                // containers, since a disabled parent would disable every descendant whatever
                // their own setting. Expanders stay usable and only their content takes the value.
                // The header label is refreshed at the end.
                UIElement dialogElement = DialogNodeElement;
                Panel panel = null;
                UserControl userControl = null;

                if (dialogElement != null)
                {
                    panel = dialogElement as Panel;

                    // The Expander scan runs only on the first set; only a panel dialog's direct
                    // children are looked at.
                    if (_dialogNodeElementContainsAExpando == -1)
                    {
                        if (panel != null && panel.Children != null && panel.Children.Count > 0)
                        {
                            foreach (UIElement aControl in panel.Children)
                            {
                                if (aControl is Expander)
                                {
                                    _dialogNodeElementContainsAExpando = 1;
                                    break;
                                }
                            }
                        }
                        if (_dialogNodeElementContainsAExpando == -1)
                            _dialogNodeElementContainsAExpando = 0;

                        if (_dialogNodeElementContainsAExpando == 0)
                        {
                            userControl = dialogElement as UserControl;

                            if (userControl != null)
                            {
                                // Containers are forced enabled so that the value given to each
                                // child decides that child's state.
                                userControl.IsEnabled = true;
                                StackPanel mainPanel = userControl.Content as StackPanel;
                                if (mainPanel != null)
                                {
                                    mainPanel.IsEnabled = true;
                                    foreach (UIElement controlInGrid in mainPanel.Children)
                                    {
                                        if (!(controlInGrid is Expander) && !(controlInGrid is StackPanel))
                                            controlInGrid.IsEnabled = value;
                                        else if (controlInGrid is StackPanel)
                                            EnableDisableStackPanelItems(value, controlInGrid as StackPanel);
                                        else if (controlInGrid is Grid)
                                            EnableDisableGridItems(value, controlInGrid as Grid);
                                        else if ((controlInGrid as Expander).Content != null)
                                        {
                                            _dialogNodeElementContainsAExpando = 1;
                                            UIElement expContent = (controlInGrid as Expander).Content as UIElement;
                                            if (expContent != null)
                                                expContent.IsEnabled = value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Runs on every set: direct children of a panel dialog take the value, and for
                    // Expanders only their content does.
                    _dialogNodeElementEnabled = value;
                    if (panel != null && panel.Children != null && panel.Children.Count > 0)
                    {
                        foreach (UIElement controlInGrid in panel.Children)
                        {
                            if (!(controlInGrid is Expander))
                                controlInGrid.IsEnabled = _dialogNodeElementEnabled;
                            else if ((controlInGrid as Expander).Content != null)
                            {
                                UIElement expContent = (controlInGrid as Expander).Content as UIElement;
                                if (expContent != null)
                                    expContent.IsEnabled = _dialogNodeElementEnabled;
                            }
                        }
                    }
                    // User-control dialogs whose content is a StackPanel get the same treatment on
                    // every set, recursing into nested stack panels.
                    userControl = dialogElement as UserControl;

                    if (userControl != null)
                    {
                        userControl.IsEnabled = true;
                        StackPanel mainPanel = userControl.Content as StackPanel;
                        if (mainPanel != null)
                        {
                            mainPanel.IsEnabled = true;
                            foreach (UIElement controlInGrid in mainPanel.Children)
                            {
                                if (!(controlInGrid is Expander) && !(controlInGrid is StackPanel))
                                    controlInGrid.IsEnabled = value;
                                else if (controlInGrid is StackPanel)
                                    EnableDisableStackPanelItems(value, controlInGrid as StackPanel);
                                else if (controlInGrid is Grid)
                                    EnableDisableGridItems(value, controlInGrid as Grid);
                                else if ((controlInGrid as Expander).Content != null)
                                {
                                    _dialogNodeElementContainsAExpando = 1;
                                    UIElement expContent = (controlInGrid as Expander).Content as UIElement;
                                    if (expContent != null)
                                        expContent.IsEnabled = value;
                                }

                            }
                        }

                    }
                }
                DialogNodeBar.NodeTitleControl.UpdateDisabledLabelText();

            }
        }

        /// <summary>
        /// Recursively applies an enabled state to the leaf controls of a StackPanel while keeping
        /// the panel itself and any Expanders enabled. A panel named ClickButtonPanelControl is
        /// left enabled and its children are not touched.
        /// </summary>
        private void EnableDisableStackPanelItems(Boolean enable, StackPanel panel)
        {
            panel.IsEnabled = true;
            if(panel.Name == "ClickButtonPanelControl")
            {
                return;
            }
            foreach (UIElement element in panel.Children)
            {
                if (!(element is UserControl))
                {
                    if (element is StackPanel)
                    {
                        EnableDisableStackPanelItems(enable, element as StackPanel);
                    }
                    else if (element is Grid)
                    {
                        EnableDisableGridItems(enable, element as Grid);

                    }
                    else if (element is Expander)
                    {

                        element.IsEnabled = true;
                        if ((element as Expander).Content is StackPanel)
                        {
                            EnableDisableStackPanelItems(enable, (element as Expander).Content as StackPanel);
                        }

                    }
                    else if (element is GroupBox)
                    {
                        if ((element as GroupBox).Content is StackPanel)
                        {
                            EnableDisableStackPanelItems(enable, (element as GroupBox).Content as StackPanel);
                        }
                        else if ((element as GroupBox).Content is Grid)
                        {
                            EnableDisableGridItems(enable, (element as GroupBox).Content as Grid);
                        }
                        else
                        {
                            element.IsEnabled = enable;
                        }
                    }
                    else
                        element.IsEnabled = enable;

                }
                else if (element is UserControl)
                {
                    // A user control wrapping an Expander keeps the Expander enabled, sets only
                    // its content, and records that the dialog has an Expander.
                    if ((element as UserControl).Content is Expander)
                    {
                        _dialogNodeElementContainsAExpando = 1;
                        ((element as UserControl).Content as Expander).IsEnabled = true;
                        UIElement expContent = ((element as UserControl).Content as Expander).Content as UIElement;
                        if (expContent != null)
                            expContent.IsEnabled = enable;

                    }
                    else if ((element as UserControl).Content is StackPanel)
                    {
                        EnableDisableStackPanelItems(enable, (element as UserControl).Content as StackPanel);
                    }
                    else if ((element as UserControl).Content is Grid)
                    {
                        EnableDisableGridItems(enable, (element as UserControl).Content as Grid);
                    }
                    else
                        element.IsEnabled = enable;
                }
            }
        }
        /// <summary>
        /// Grid counterpart of EnableDisableStackPanelItems with the same recursion rules, but
        /// without the named-panel exception.
        /// </summary>
        private void EnableDisableGridItems(Boolean enable, Grid grid)
        {
            grid.IsEnabled = true;
            foreach (UIElement element in grid.Children)
            {
                if (!(element is UserControl))
                {
                    if (element is StackPanel)
                    {
                        EnableDisableStackPanelItems(enable, element as StackPanel);
                    }
                    else if (element is Grid)
                    {
                        EnableDisableGridItems(enable, element as Grid);
                    }
                    else if (element is Expander)
                    {
                        element.IsEnabled = true;
                        if ((element as Expander).Content is StackPanel)
                        {
                            EnableDisableStackPanelItems(enable, (element as Expander).Content as StackPanel);
                        }
                    }
                    else if (element is GroupBox)
                    {
                        if ((element as GroupBox).Content is StackPanel)
                        {
                            EnableDisableStackPanelItems(enable, (element as GroupBox).Content as StackPanel);
                        }
                        else if ((element as GroupBox).Content is Grid)
                        {
                            EnableDisableGridItems(enable, (element as GroupBox).Content as Grid);
                        }
                        else
                        {
                            element.IsEnabled = enable;
                        }
                    }
                    else
                        element.IsEnabled = enable;

                }
                else if (element is UserControl)
                {
                    if ((element as UserControl).Content is Expander)
                    {
                        _dialogNodeElementContainsAExpando = 1;
                        ((element as UserControl).Content as Expander).IsEnabled = true;
                        UIElement expContent = ((element as UserControl).Content as Expander).Content as UIElement;
                        if (expContent != null)
                            expContent.IsEnabled = enable;
                    }
                    else if ((element as UserControl).Content is StackPanel)
                    {
                        EnableDisableStackPanelItems(enable, (element as UserControl).Content as StackPanel);
                    }
                    else if ((element as UserControl).Content is Grid)
                    {
                        EnableDisableGridItems(enable, (element as UserControl).Content as Grid);
                    }
                    else
                        element.IsEnabled = enable;
                }
            }
        }

        #region Code Analysis Supression
        /// <summary>
        /// Getter: a master returns its MasterGrid; otherwise the only child of the dialog area, or
        /// null when that area has no child or more than one. Setter: replaces whatever the dialog
        /// area holds, with a 40-pixel indent; null just empties it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        #endregion
        /// <summary>
        /// The element that is the main UI for this step item e.g. a 'GradientDialog' or a 'StepDialog'
        /// </summary>
        public UIElement DialogNodeElement
        {
            get
            {
                UIElement result = null;
                if (MasterGrid != null)
                {
                    result = MasterGrid;
                }
                else
                {
                    if (NodeDialog.Children.Count == 1)
                    {
                        result = NodeDialog.Children[0];
                    }
                }
                return result;
            }
            set
            {
                if (NodeDialog.Children.Count > 0)
                    NodeDialog.Children.Clear();

                NodeDialog.Margin = new Thickness(40, 10, 0, 0);
                if (value != null)
                    NodeDialog.Children.Add(value);
            }
        }

        /// <summary>
        /// Hides the whole header area while leaving the bar object in place.
        /// </summary>
        public void HideNodeHeader()
        {
            NodeBar.Visibility = Visibility.Collapsed;
        }
        private Brush _barColorBrush = null;
        public Brush BarColorBrush
        {
            get
            {
                return _barColorBrush;
            }
            // The brush is stored and handed to each child in AddProcedureDialog; an enabled bar
            // has Enabled assigned true again.
            set
            {
                _barColorBrush = value;
                if (DialogNodeBar.Enabled)
                    DialogNodeBar.Enabled = true;
            }
        }
        private IEnumerable<String> _primaryCategories = null;
        public IEnumerable<String> PrimaryCategories
        {
            get
            {
                return _primaryCategories;
            }
            set
            {
                _primaryCategories = value;
            }
        }
        private CNodeTitle.StringFromPrimarySelection _primarySelectionDelagate = null;
        public CNodeTitle.StringFromPrimarySelection PrimarySelectionDelagate
        {
            get
            {
                return _primarySelectionDelagate;
            }
            set
            {
                _primarySelectionDelagate = value;
            }
        }
        private CNodeTitle.DualComboSelectionChanged _dialogChangeDelagate = null;
        public CNodeTitle.DualComboSelectionChanged DialogChangeDelagate
        {
            get
            {
                return _dialogChangeDelagate;
            }
            set
            {
                _dialogChangeDelagate = value;
            }
        }

        /// <summary>
        /// A node counts as a master exactly when it has a MasterGrid.
        /// </summary>
        public bool IsMaster { get { return (MasterGrid != null); } }
        /// <summary>
        /// Makes a non-master node build a summary and show the summary box like a master, and
        /// shields it from being collapsed by its siblings.
        /// </summary>
        public Boolean ForceSummary { get; set; }

        #endregion
        #region Node Movement

        /// <summary>
        /// Hides the drag layer, then moves the dragged node to the drop row one adjacent swap at a
        /// time, each needing ConfirmMoveNode approval. Example: start row 1 and drop row 4 run
        /// MoveNode(1,2), (2,3) and (3,4). Dropping on the starting row just expands that node and
        /// scrolls to it.
        /// </summary>
        private void MasterGrid_Drop(object sender, DragEventArgs e)
        {
            AdornerLayer layerMasterGrid = AdornerLayer.GetAdornerLayer(sender as UIElement);
            if (layerMasterGrid != null)
                layerMasterGrid.Visibility = Visibility.Hidden;

            if (this._moveStartIndex >= 0)
            {
                FrameworkElement rowElement;
                int endRow = RowFromPoint(sender as Grid, e.GetPosition(sender as IInputElement), out rowElement);

                if (this._moveStartIndex != endRow)
                {
                    if (this._moveStartIndex < endRow)
                    {
                        for (int rowIndex = this._moveStartIndex; rowIndex < endRow; rowIndex++)
                            MoveNode(rowIndex, rowIndex + 1);
                    }
                    else
                    {
                        for (int rowIndex = this._moveStartIndex; rowIndex > endRow; rowIndex--)
                            MoveNode(rowIndex, rowIndex - 1);
                    }
                }
                else
                {
                    CDialogNode node = GetDialogNodeFromRow(endRow);
                    if (node != null)
                    {
                        node.DialogNodeBar.ExpandState = ExpandStates.Expanded;
                        node.BringIntoView();
                    }
                }
            }
        }

        /// <summary>
        /// Maps a point in the grid to a child by converting it through screen coordinates into
        /// each child's space and testing it against the child's actual size. The first child that
        /// contains the point gives its row; -1 means none does.
        /// </summary>
        private int RowFromPoint(Grid masterGrid, Point position, out FrameworkElement rowElement)
        {
            int rowIndex = -1;
            rowElement = null;
            if (masterGrid != null)
            {
                for (int index = 0; index < masterGrid.Children.Count; index++)
                {
                    FrameworkElement rowTest = masterGrid.Children[index] as FrameworkElement;
                    if (rowTest != null)
                    {
                        Point positionInControl = rowTest.PointFromScreen(masterGrid.PointToScreen(position));
                        if (positionInControl.X >= 0 && positionInControl.Y >= 0 && positionInControl.X < rowTest.ActualWidth && positionInControl.Y < rowTest.ActualHeight)
                        {
                            rowElement = rowTest;
                            rowIndex = Grid.GetRow(rowTest);
                            break;
                        }
                    }
                }
            }
            return rowIndex;
        }

        /// <summary>
        /// The bar decides whether a press at this screen point may start a drag; with no bar the
        /// answer is true.
        /// </summary>
        public Boolean SafeToDragFromPoint(Point pointOnNode)
        {
            Boolean result = true;
            if (DialogNodeBar != null)
                result = DialogNodeBar.SafeToDragFromPoint(this.PointToScreen(pointOnNode));
            return result;
        }

        /// <summary>
        /// Expands the node if it is not already expanded; with no bar it does nothing.
        /// </summary>
        public void Show()
        {
            if (this.DialogNodeBar != null)
            {
                if (this.DialogNodeBar.ExpandState != ExpandStates.Expanded)
                {
                    this.DialogNodeBar.ExpandState = ExpandStates.Expanded;
                }
            }
        }

        /// <summary>
        /// This event method permits mouse selection of a step group at any point down the dialog tree.
        /// To just have movement at the level shown on the dialog - you should use the 'Move Up' and 'Move Down' buttons.
        /// </summary>
        /// <param name="sender">The	Master grid of the group you have selected</param>
        /// <param name="e">Standard Mouse Down event parameters</param>
        private void MasterGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid masterGrid = sender as Grid;
            e.Handled = false;
            // Reordering needs at least two rows, a press on a row whose bar allows dragging
            // there, and the element under the mouse lying inside that node.
            if (masterGrid != null && masterGrid.Children.Count > 1)
            {
                FrameworkElement rowElement;
                _moveStartIndex = RowFromPoint(masterGrid, e.GetPosition(sender as IInputElement), out rowElement);
                if (this._moveStartIndex >= 0)
                {
                    CDialogNode dialogNode = rowElement as CDialogNode;
                    if (dialogNode != null && dialogNode.SafeToDragFromPoint(e.GetPosition(dialogNode)))
                    {
                        IInputElement elementUnder = Mouse.DirectlyOver;
                        if (elementUnder is Visual && dialogNode.IsAncestorOf(elementUnder as DependencyObject))
                        {
                            AdornerLayer layerMasterGrid = AdornerLayer.GetAdornerLayer(sender as UIElement);
                            if (layerMasterGrid != null)
                                layerMasterGrid.Visibility = Visibility.Visible;
                            DragDropEffects dragEffect = DragDropEffects.Move;
                            // DoDragDrop blocks until the drop or cancel, carrying the node's bar
                            // as data for the drag-enter handler; the press is marked handled only
                            // after a drag has run.
                            DragDrop.DoDragDrop(sender as Grid, (rowElement as CDialogNode).DialogNodeBar, dragEffect);
                            e.Handled = true;
                        }
                    }
                }
            }

        }
        #endregion
    }
}
