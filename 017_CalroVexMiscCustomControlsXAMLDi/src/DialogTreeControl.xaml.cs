namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Media;
    using Helpers;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
    using CalroVex.Utils;
    using XmlReader = System.Xml.XmlReader;
    using XmlTextReader = System.Xml.XmlTextReader;

    /// <summary>
    /// Interaction logic for DialogTreeControl.xaml
    /// </summary>
    public partial class CDialogTreeControl : UserControl, IDialogTreeControl {
        #region Children Node Member Variables

        /// <summary>
        /// The read only top level parent node
        /// </summary>
        private readonly CDialogNode _topLevelParentNode;

        /// <summary>
        /// Gets or sets the consumer.
        /// </summary>
        /// <value>The consumer.</value>
        public IDialogTreeConsumer Consumer { get; set; }

        /// <summary>
        /// Gets or sets the procedure.
        /// </summary>
        /// <value>The procedure.</value>
        public IProcedure Procedure { get; set; }

        /// <summary>
        /// Enables the procedure name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void EnableProcedureName(object parent, bool enabled) {
            // Does nothing unless the parent is a CDialogNode, so passing the control itself or a
            // dialog element is silently ignored.
            if (parent != null && parent is CDialogNode) {
                (parent as CDialogNode).procedureName.ProcedureNameText.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// Sets the name of the procedure.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="callback">The callback.</param>
        public void SetProcedureName(object parent, string procedureName, CDialogNode.ProcedureNameChangeHandler callback) {
            var sentNode = parent as CDialogNode;
            if (sentNode != null) {
                sentNode.ProcedureName = procedureName;
                if (callback != null) {
                    // Each call adds another subscription and does not remove earlier ones.
                    // Calling this twice with the same callback makes it fire twice, so pair every
                    // call with DisconnectProcedureName.
                    sentNode.OnProcedureNameChanged += callback;
                }
            }
        }

        /// <summary>
        /// Disconnects the procedure name.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="callback">The callback.</param>
        public void DisconnectProcedureName(object parent, CDialogNode.ProcedureNameChangeHandler callback) {
            var castNode = parent as CDialogNode;
            if (castNode != null) {
                if (callback != null) {
                    // Removing a delegate that was never added is harmless. Only one subscription
                    // goes per call, so a callback added twice must be removed twice.
                    castNode.OnProcedureNameChanged -= callback;
                }
            }
        }

        #endregion


        #region Public functions

        /// <summary>
        /// Initializes a new instance of the <see cref="CDialogTreeControl" /> class.
        /// </summary>
        /// <param name="dialogTreeConsumer">The dialog tree consumer.</param>
        public CDialogTreeControl(IDialogTreeConsumer dialogTreeConsumer) {
            // The consumer is stored before InitializeComponent. Code that runs during
            // construction can then already reach it.
            Consumer = dialogTreeConsumer;
            // let the object invoke it's constructor
            InitializeComponent();

            // The root node is built with naked = false and then has its header hidden. It acts
            // only as a container, a level above the step nodes, and is placed in the star-sized
            // second column.
            _topLevelParentNode = new CDialogNode(false);
            LayoutRoot.Children.Add(_topLevelParentNode);
            Grid.SetColumn(_topLevelParentNode, 1);
            Grid.SetRow(_topLevelParentNode, 0);
            _topLevelParentNode.HideNodeHeader(); // this node is meant to be a level above normal
        }

        /// <summary>
        /// Gets the top level parent node.
        /// </summary>
        public object TopLevelParentNode {
            get { return _topLevelParentNode; }
        }

        /// <summary>
        /// Adds the node with number no header.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="procedure">The procedure.</param>
        /// <param name="instrument">The instrument.</param>
        /// <returns></returns>
        public object AddNodeNoHeader(object parent, IProcedure procedure, IInstrument instrument) {
            // Built with the default constructor and added with naked = true, so the node sits in
            // the parent without a header bar.
            var returnObject = new CDialogNode();
            if (parent != null && parent is CDialogNode) {
                (parent as CDialogNode).AddProcedureDialog(returnObject, true);
            }

            // Null arguments leave the node's existing Procedure and Instrument untouched rather
            // than clearing them.
            if (procedure != null) returnObject.Procedure = procedure;
            if (instrument != null) returnObject.Instrument = instrument;
            return returnObject;
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <returns></returns>
        public object AddNode(object parent, bool naked) {
            var returnObject = new CDialogNode(naked);
            if (parent != null && parent is CDialogNode) {
                (parent as CDialogNode).AddProcedureDialog(returnObject, naked);
            }

            return returnObject;
        }

        /// <summary>
        /// Adds the node.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="naked">if set to <c>true</c> [naked].</param>
        /// <param name="procedure">The procedure.</param>
        /// <param name="instrument">The instrument.</param>
        /// <returns>Returns a node without header added to the parent</returns>
        public object AddNode(object parent, bool naked, IProcedure procedure, IInstrument instrument) {
            // The cast below assumes AddNode always returns a CDialogNode, which it does. A null
            // parent still yields a node that is simply not attached.
            object obj = AddNode(parent, naked);
            if (procedure != null) ((CDialogNode)obj).Procedure = procedure;
            if (instrument != null) ((CDialogNode)obj).Instrument = instrument;
            return obj;
        }


        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void UpdateChildrenUI(object parent) {
            if (parent != null && parent is CDialogNode) {
                var xx = parent as CDialogNode;
                xx.UpdateChildernUI();
            }
        }

        /// <summary>
        /// Removes the node callbacks.
        /// </summary>
        /// <param name="nodeToRelease">The node to release.</param>
        public void RemoveNodeCallbacks(object nodeToRelease) {
            if (nodeToRelease != null && nodeToRelease is CDialogNode) {
                CDialogNode item = nodeToRelease as CDialogNode;

                // disconnect events
                item.ConfirmDeleteNode -= Consumer.ConfirmDeleteNode;
                item.ConfirmDisableNode -= Consumer.ConfirmChangeNodeStage;
                item.ConfirmMoveNode -= Consumer.ConfirmMoveNode;
                item.ConfirmCopyNode -= Consumer.ConfirmCopyNode;
                item.GetSummaryFormatString -= Consumer.GetSummaryFormatString;
                item.CanEnableButton -= Consumer.CanEnableButton;
            }
        }

        #endregion

        #region BackEnd Setup information

        /// <summary>
        /// Holds all nodes open.
        /// </summary>
        /// <param name="holdOpen">if set to <c>true</c> [hold open].</param>
        public void HoldAllNodesOpen(bool holdOpen) {
            CDialogNode.HoldAllNodesOpen = holdOpen;
        }

        #endregion

        #region Member Setting and Querying

        /// <summary>
        /// Deletes all sub nodes.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public void DeleteAllSubNodes(object parent) {
            CDialogNode castNode = parent as CDialogNode;
            if (castNode != null) {
                Grid subNodes = castNode.MasterGrid;
                // The parent's own first-combo drop-down handler is removed as well as each
                // child's. Handlers left attached would keep the removed nodes reachable.
                castNode.DialogNodeBar.NodeTitleControl.RemoveFirstComboDropDownOpenEventHandler();
                if (subNodes != null) {
                    // Children are disposed before the grid is cleared. Once they are cleared they
                    // are no longer reachable through MasterGrid.
                    foreach (CDialogNode node in subNodes.Children.OfType<CDialogNode>()) {
                        node.DialogNodeBar.NodeTitleControl.RemoveFirstComboDropDownOpenEventHandler();
                        // Check if node element is IDisposable,then call Dispose method
                        var disposableNodeElement = node.DialogNodeElement as IDisposable;
                        if (disposableNodeElement != null) {
                            disposableNodeElement.Dispose();
                        }
                    }

                    // Row definitions are cleared along with the children, so the next child added
                    // starts again at row 0 and row numbers stay contiguous.
                    subNodes.Children.Clear();
                    subNodes.RowDefinitions.Clear();
                }

                // Resizing runs whether or not the node had a master grid, so an emptied parent
                // shrinks to its header.
                castNode.ResizeNode();
            }

            // Called even when the parent is not a CDialogNode. UpdateChildrenUI ignores null, so
            // this is then a no-op.
            UpdateChildrenUI(castNode);
        }

        /// <summary>
        /// Sets the dialog.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="dialogNode">The dialog node.</param>
        public void SetNodeDialog(object nodeToChange, object dialogNode) {
            // Both arguments are type-checked. A dialog that is not a UIElement leaves the node's
            // current dialog in place.
            if (nodeToChange != null && nodeToChange is CDialogNode && dialogNode != null && dialogNode is UIElement) {
                (nodeToChange as CDialogNode).DialogNodeElement = dialogNode as UIElement;
            }
        }

        /// <summary>
        /// Gets the node dialog.
        /// </summary>
        /// <param name="nodeToGetDialog">The node to get dialog.</param>
        /// <returns></returns>
        public object GetNodeDialog(object nodeToGetDialog) {
            // Returns null for anything that is not a CDialogNode, so callers must handle a null
            // dialog.
            object outElement = null;
            if (nodeToGetDialog != null && nodeToGetDialog is CDialogNode) {
                outElement = (nodeToGetDialog as CDialogNode).DialogNodeElement;
            }

            return outElement;
        }

        /// <summary>
        /// Sets the color of the node bar brush.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="barColorBrushIn">The bar color brush in.</param>
        public void SetNodeBarColorBrush(object nodeToChange, Brush barColorBrushIn) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).BarColorBrush = barColorBrushIn;
                // Recurses through the whole subtree, so one call recolours a node and all of its
                // descendants.
                int childCount = CountOfChildNodes(nodeToChange);
                if (childCount > 0) {
                    // Children are looked up by grid row 0..count-1. If rows are not contiguous, a
                    // missing row yields null and that branch is skipped without error.
                    for (int i = 0; i < childCount; i++) SetNodeBarColorBrush(NodeFromParentByNumber(nodeToChange, i), barColorBrushIn);
                }
            }
        }

        /// <summary>
        /// Sets the label font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="barFontColorBrushIn">The bar font color brush in.</param>
        public void SetFont(FontFamily font, double fontSize, Brush barFontColorBrushIn) {
            // Always true after construction, because the root node is created in the constructor
            // and never replaced. The font then spreads to every node through the recursion.
            if (TopLevelParentNode != null && TopLevelParentNode is CDialogNode) {
                SetNodeBarFont(TopLevelParentNode, font, fontSize, barFontColorBrushIn, FontStyles.Normal);
            }
        }

        /// <summary>
        /// Sets the label font.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="font">The font.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="barFontColorBrushIn">The bar font color brush in.</param>
        public void SetNodeBarFont(object nodeToChange, FontFamily font, double fontSize, Brush barFontColorBrushIn,
            FontStyle fontStyle, double optionalWidth = 0) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FontStyle = fontStyle;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.Foreground = barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelDisabledText.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelDisabledText.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelDisabledText.Foreground =
                    barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelText.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelText.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelText.Foreground = barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelThumbnailText.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelThumbnailText.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelThumbnailText.Foreground =
                    barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FirstCombo.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FirstCombo.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.FirstCombo.Foreground = barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.FontFamily = font;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.FontSize = fontSize;
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.Foreground =
                    barFontColorBrushIn;

                (nodeToChange as CDialogNode).DialogNodeBar.Height = (nodeToChange as CDialogNode).DialogNodeBar is CDialogNodeBarNaked ?
                        Math.Max(fontSize, 24) : Math.Max(fontSize, 25);
                // Zero means "derive the width". Font size times 40 is used, but never less than
                // 550. For example, 12 gives 480, so 550 is used, while 16 gives 640.
                if (optionalWidth == 0) (nodeToChange as CDialogNode).DialogNodeBar.Width = Math.Max(fontSize * 40, 550);
                else (nodeToChange as CDialogNode).DialogNodeBar.Width = optionalWidth;


                int childCount = CountOfChildNodes(nodeToChange);
                if (childCount > 0) {
                    // Children always get FontStyles.Normal and the derived width. A style or
                    // optionalWidth passed here applies only to this node, not to its descendants.
                    for (int i = 0; i < childCount; i++) SetNodeBarFont(NodeFromParentByNumber(nodeToChange, i), font,
                            fontSize, barFontColorBrushIn, FontStyles.Normal);
                }
            }
        }

        /// <summary>
        /// Sets the node text label.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="nodeText">The node text.</param>
        public void SetNodeTextLabel(object nodeToChange, string nodeText) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.Text = nodeText;
            }
        }

        /// <summary>
        /// Sets the node document run.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="run">if set to <c>true</c> [run].</param>
        public void SetNodeDocumentRun(object nodeToChange, bool run) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DocumentRun = run;
            }
        }


        /// <summary>
        /// Sets the node single combo text.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="nodeText">The node text.</param>
        public void SetNodeSingleComboText(object nodeToChange, string nodeText) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SingleComboText = nodeText;
            }
        }


        /// <summary>
        /// Sets the node dual combo text label.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="nodeText">The node text.</param>
        public void SetNodeDualComboTextLabel(object nodeToChange, string nodeText) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).SetNodeDualComboTextLabel(nodeText);
            }
        }



        /// <summary>
        /// Gets the node first combo text.
        /// </summary>
        /// <param name="nodeToQuery">The node to get text.</param>
        /// <returns></returns>
        public string GetNodeFirstComboText(object nodeToQuery) {
            // An empty string, not null, is returned when the node is not a CDialogNode, so
            // callers can compare without a null check.
            string returnString = "";
            if (nodeToQuery != null && nodeToQuery is CDialogNode) {
                returnString = (nodeToQuery as CDialogNode).DialogNodeBar.NodeTitleControl.FirstCombo.Text;
            }

            return returnString;
        }

        /// <summary>
        /// Gets the node second combo text.
        /// </summary>
        /// <param name="nodeToQuery">The node to get text.</param>
        /// <returns></returns>
        public string GetNodeSecondComboText(object nodeToQuery) {
            string returnString = "";
            if (nodeToQuery != null && nodeToQuery is CDialogNode) {
                returnString = (nodeToQuery as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.Text;
            }

            return returnString;
        }

        /// <summary>
        /// Sets the node invalid color.
        /// </summary>
        /// <param name="nodeToValidate">The node to validate.</param>
        /// <param name="valid">if set to <c>true</c> [valid].</param>
        public static void SetInvalidNodeState(object nodeToValidate, bool valid) {
            // Static, so it can be called without a control instance. It acts only on nodes with a
            // header whose Enable button visibility disagrees with the requested validity.
            if (nodeToValidate != null && nodeToValidate is CDialogNode) {
                CDialogNode node = nodeToValidate as CDialogNode;
                // The index comes from ChildNodeActionButtons. This relies on the action buttons
                // having been added in that enum's order.
                Button enableButton = node.DialogNodeBar.ActionButtonPanel.Children[(int)ChildNodeActionButtons.Enable] as Button;
                // Acts only when a change is needed. An invalid node is handled only while its
                // Enable button is still visible, and a valid node only while that button is
                // hidden or collapsed.
                if (!node.HasNoHeader && enableButton != null && (!valid && enableButton.Visibility == Visibility.Visible || valid && enableButton.Visibility != Visibility.Visible)) {
                    // if node was disabled, enabling it will toggle visiblity; but if it wasn't and you 
                    // just show it will toggle visibility, so check
                    if (valid && !node.Enabled || !valid && node.Enabled) {
                        // If the node is valid and disabled or is invalid and enabled 
                        // then toggle the selection so that it will change state
                        ButtonAutomationPeer peer = new ButtonAutomationPeer(enableButton);
                        IInvokeProvider invProv = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                        try {
                            // Failures from the simulated click are swallowed. The visibility
                            // changes below still run even if the toggle did not happen.
                            if (invProv != null) invProv.Invoke();
                        }
                        catch { }
                    }

                    bool collapseButtons = !valid && enableButton.Visibility == Visibility.Visible;
                    foreach (Button buttonControl in node.DialogNodeBar.ActionButtonPanel.Children) {
                        if (collapseButtons) buttonControl.Visibility = Visibility.Collapsed;
                        else buttonControl.Visibility = Visibility.Visible;
                    }

                    // Whatever the loop decided, Delete ends up visible and Save collapsed, so an
                    // invalid node can still be removed but not saved.
                    Button deleteButton = (node.DialogNodeBar.ActionButtonPanel.Children[(int)ChildNodeActionButtons.Delete] as Button);
                    if (deleteButton != null) deleteButton.Visibility = Visibility.Visible;
                    Button saveButton = (node.DialogNodeBar.ActionButtonPanel.Children[(int)ChildNodeActionButtons.Save] as Button);
                    if (saveButton != null) saveButton.Visibility = Visibility.Collapsed;

                    // Agree we are changing state, so only change for valid stuff
                    if (valid) node.DialogNodeBar.NodeTitleControl.AssureSecondComboIsCorrect();
                }
            }
        }

        /// <summary>
        /// Sets the node single combo label.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="objectList">The object list.</param>
        public void SetNodeSingleComboLabel(object nodeToChange, string nodeText, object[] objectList) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SingleComboInitalization(nodeText, objectList,
                    SingleComboChanged);
            }
        }

        /// <summary>
        /// Sets the single combo selection.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="objectToSelected">The object to selected.</param>
        /// <param name="itemNumberToSelect">The item number to select.</param>
        public void SetSingleComboSelection(object nodeToChange, object objectToSelected, int itemNumberToSelect) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                if ((nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.LabelState ==
                    CNodeTitle.StateType.SingleCombo) {
                    // The item number is used only when no object is given. It is checked only
                    // against the upper bound, and the call is skipped unless the title is in
                    // single-combo state.
                    if (objectToSelected == null && (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.Items.Count > itemNumberToSelect) (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.SelectedIndex = itemNumberToSelect;
                    else if (objectToSelected != null && (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.Items.Contains(objectToSelected)) (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.SecondCombo.SelectedItem = objectToSelected;
                }
            }
        }

        /// <summary>
        /// Sets the list for second combo
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="names">List of Names (IF EMPTY, THEN DISABLED IT)</param>
        public void SetSecondComboList(object nodeToChange, List<string> names) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                // Per the parameter note, an empty name list leaves the second combo disabled.
                currentNode.DialogNodeBar.NodeTitleControl.AssureSecondComboIsCorrect(names);
            }
        }

        /// <summary>
        /// Enables the node.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeFull(object nodeToChange, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                // Compares against the button panel's IsEnabled, which changes here together with
                // the combos and the dialog element. The node's IsEnabled is never changed here.
                if (enable != currentNode.DialogNodeBar.ActionButtonPanel.IsEnabled) {
                    currentNode.DialogNodeBar.NodeTitleControl.FirstCombo.IsEnabled = enable;
                    currentNode.DialogNodeBar.NodeTitleControl.SecondCombo.IsEnabled = enable;
                    currentNode.DialogNodeBar.ActionButtonPanel.IsEnabled = enable;
                    currentNode.IsDialogNodeElementEnabled = enable;
                }
            }
        }

        /// <summary>
        /// Read-only node mode when program is executed in READ-ONLY mode
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable/true means readonly/it's a switch].</param>
        public void ReadOnlyNode(object nodeToChange, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                // enable = true means read-only. Nothing changes when the dialog element's enabled
                // state already matches, so repeated calls are cheap and do not re-show buttons.
                if (!enable != currentNode.IsDialogNodeElementEnabled) {
                    // Save is deliberately left out of this set, so read-only mode leaves its
                    // visibility as it was.
                    ShowNodeActionButton(currentNode, (int)ChildNodeActionButtons.Delete, !enable); //Delete
                    ShowNodeActionButton(currentNode, (int)ChildNodeActionButtons.Copy, !enable); //Copy
                    ShowNodeActionButton(currentNode, (int)ChildNodeActionButtons.Enable, !enable); //Enable
                    ShowNodeActionButton(currentNode, (int)ChildNodeActionButtons.Up, !enable); //Up
                    ShowNodeActionButton(currentNode, (int)ChildNodeActionButtons.Down, !enable); //Down

                    currentNode.IsDialogNodeElementEnabled = !enable;
                }

            }
        }

        /// <summary>
        /// Enables the node title control.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeTitleControl(object nodeToChange, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.IsEnabled = enable;
            }
        }


        /// <summary>
        /// Enables the node dialog.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeDialog(object nodeToChange, bool enable) {
            // invisibles get set that their containing control must be set enabled
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                // ToggleEnabled is only called when the state differs, because a toggle in the
                // wrong state would invert it.
                if (enable != currentNode.Enabled) currentNode.ToggleEnabled();

            }
        }


        /// <summary>
        /// Enables the node action button.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="buttonNumber">The button number.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeActionButton(object nodeToChange, int buttonNumber, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                var currentNode = nodeToChange as CDialogNode;
                // Out-of-range indices and non-button children are ignored rather than throwing. A
                // negative index is not checked here.
                if (buttonNumber < currentNode.DialogNodeBar.ActionButtonPanel.Children.Count &&
                    currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] is Button) {
                    Button actionButton =
                        currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] as Button;
                    if (actionButton != null) actionButton.IsEnabled = enable;
                }
            }
        }

        /// <summary>
        /// Changes the visibility node action button.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="buttonNumber">The button number.</param>
        /// <param name="visibility">if set to <c>true</c> [enable].</param>
        public void ChangeVisibilityNodeActionButton(object nodeToChange, int buttonNumber, Visibility visibility) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                var currentNode = nodeToChange as CDialogNode;
                if (buttonNumber < currentNode.DialogNodeBar.ActionButtonPanel.Children.Count &&
                    currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] is Button) {
                    Button actionButton =
                        currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] as Button;
                    if (actionButton != null) actionButton.Visibility = visibility;
                }
            }
        }

        /// <summary>
        /// Sets the tooltip to a node button.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="buttonNumber">The button number.</param>
        /// <param name="tooltipText">The tooltip text.</param>
        public void AddTooltipToNodeActionButton(object nodeToChange, int buttonNumber, string tooltipText) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                var currentNode = nodeToChange as CDialogNode;
                if (buttonNumber < currentNode.DialogNodeBar.ActionButtonPanel.Children.Count &&
                    currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] is Button) {
                    Button actionButton =
                        currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] as Button;
                    if (actionButton != null) actionButton.ToolTip = tooltipText;
                }
            }
        }

        /// <summary>
        /// Hides the node dialog.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        public void HideNodeDialog(object nodeToChange) {
            // invisibles get set that their containing control must be set enabled
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                // The expand state is written only when it would change, so change notifications
                // are not raised for a node that is already contracted.
                if ((nodeToChange as CDialogNode).DialogNodeBar.ExpandState != ExpandStates.Contracted) {
                    (nodeToChange as CDialogNode).DialogNodeBar.ExpandState = ExpandStates.Contracted;
                }
            }
        }

        /// <summary>
        /// Shows the node action button.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="buttonNumber">The button number.</param>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public void ShowNodeActionButton(object nodeToChange, int buttonNumber, bool show) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                var currentNode = nodeToChange as CDialogNode;
                if (buttonNumber < currentNode.DialogNodeBar.ActionButtonPanel.Children.Count &&
                    currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] is Button)
                    currentNode.DialogNodeBar.ActionButtonPanel.Children[buttonNumber].Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Changes the state of dialog item.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="enableState">if set to <c>true</c> [enable state].</param>
        public void ChangeStateOfDialogItem(object nodeToChange, string controlName, bool enableState) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                currentNode.SetEnableNodeElementState(controlName, enableState);
            }
        }

        #endregion

        #region Master locating information

        /// <summary>
        /// Finds the position number of a child node.
        /// </summary>
        /// <param name="node">The node to locate.</param>
        /// <returns></returns>
        public int PositionNumberFromNode(object node) {
            // The position is the node's grid row, not its index in Children. Null gives -1, and a
            // non-UIElement argument throws on the cast.
            return node != null ? Grid.GetRow((UIElement)node) : -1;
        }

        /// <summary>
        /// Count of current children in a master grid.
        /// </summary>
        /// <param name="parent">The node to locate position for.</param>
        /// <returns></returns>
        public int CountOfChildNodes(object parent) {
            int count = 0;
            // Only master nodes have children. Any other node, or a non-node, reports 0.
            if (parent != null && parent is CDialogNode && (parent as CDialogNode).IsMaster)
                count = (parent as CDialogNode).MasterGrid.Children.Count;
            return count;
        }

        /// <summary>
        /// Gets a child node for a master grid.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="childNumber">The child number.</param>
        /// <returns></returns>
        public object NodeFromParentByNumber(object parent, int childNumber) {
            object returnElement = null;

            if (parent != null && parent is CDialogNode && (parent as CDialogNode).IsMaster) {
                foreach (UIElement node in (parent as CDialogNode).MasterGrid.Children) {
                    // Matches on grid row rather than collection order, because moving nodes
                    // changes rows without reordering Children.
                    if (node is CDialogNode && Grid.GetRow(node) == childNumber) {
                        returnElement = node;
                        break;
                    }
                }
            }

            return returnElement;
        }

        #endregion

        #region Summary Setting and Querying

        /// <summary>
        /// Sets the summary event from a node.
        /// </summary>
        /// <param name="nodeToGetSummary">The node to get summary.</param>
        /// <param name="summarySetComplete">The summary set complete.</param>
        public void SetSummaryEventFromNode(object nodeToGetSummary, EventHandler summarySetComplete) {
            if (nodeToGetSummary != null && nodeToGetSummary is CDialogNode) {
                (nodeToGetSummary as CDialogNode).SetSummaryEvent(summarySetComplete);
            }
        }

        /// <summary>
        /// Summaries to node.
        /// </summary>
        /// <param name="nodeToSetSummary">The node to set summary.</param>
        /// <param name="summaryString">The summary string.</param>
        public void SummaryToNode(object nodeToSetSummary, string summaryString) {
            if (nodeToSetSummary != null && nodeToSetSummary is CDialogNode) {
                (nodeToSetSummary as CDialogNode).SavedSummary = summaryString;
            }
        }

        /// <summary>
        /// Changes the visibility of this node.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="open">if set to <c>true</c> [open].</param>
        public void ChangeVisibilityOfThisNode(object nodeToChange, bool open) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).ChangeVisiblity(open);
            }
        }

        /// <summary>
        /// Enables the node all action buttons.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeAllActionButtons(object nodeToChange, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode)
                (nodeToChange as CDialogNode).DialogNodeBar.ActionButtonPanel.Visibility =
                    enable ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Sets whether the node dialog can be modified.
        /// </summary>
        /// <param name="nodeToChange">The node can can be modified or not.</param>
        /// <param name="canModify">Value can be modified or not.</param>
        public void SetNodeCanModify(object nodeToChange, bool canModify) {
            object element = GetNodeDialog(nodeToChange);
            SetElementCanModify(element, canModify);
        }

        /// <summary>
        /// Recursive function on setting can modify property for each and every element
        /// from the nodes. 
        /// </summary>
        /// <param name="element">The element can can be modified or not.</param>
        /// <param name="canModify">Value can be modified or not.</param>
        private void SetElementCanModify(object element, bool canModify) {
            // An ICanModify element takes the flag itself and its children are not visited. The
            // element owns how the flag spreads inward.
            var canModifyElement = element as ICanModify;
            if (canModifyElement != null) {
                canModifyElement.CanModify = canModify;
            } else {
                var panelElement = element as Panel;
                if (panelElement != null) {
                    foreach (var currentElement in panelElement.Children) {
                        SetElementCanModify(currentElement, canModify);
                    }
                } else {
                    // Headered controls such as group boxes are walked through their single
                    // Content.
                    var panelElement2 = element as HeaderedContentControl;
                    if (panelElement2 != null) {
                        SetElementCanModify(panelElement2.Content, canModify);
                    } else {
                        // For a Windows Forms host, recursion continues into its WinForms child.
                        // That child only takes the flag if it implements ICanModify.
                        var panelElement3 = element as System.Windows.Forms.Integration.WindowsFormsHost;
                        if (panelElement3 != null) {
                            SetElementCanModify(panelElement3.Child, canModify);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Enables the node title display.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableNodeTitleDisplay(object nodeToChange, bool enable) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.IsEnabled = enable;
            }
        }

        /// <summary>
        /// Locks the display.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        public void DualNodeDisplayLock(object nodeToChange) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode currentNode = nodeToChange as CDialogNode;
                // get the data from the dual combo and set it to a label
                string finalLabelText = currentNode.DialogNodeBar.NodeTitleControl.LabelText.Text + ":" +
                                        currentNode.DialogNodeBar.NodeTitleControl.FirstCombo.SelectedItem + "-" +
                                        currentNode.DialogNodeBar.NodeTitleControl.SecondCombo.SelectedItem;
                SetNodeTextLabel(nodeToChange, finalLabelText);

                // After the label is fixed, the buttons are hidden and the dialog disabled, which
                // locks the node's display.
                EnableNodeAllActionButtons(nodeToChange, false);
                EnableNodeDialog(nodeToChange, false);
            }
        }

        /// <summary>
        /// Sets the dual combo label.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="firstComboBoxItems">The first combo box items.</param>
        public void SetNodeDualComboLabel(object nodeToChange, string[] firstComboBoxItems) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                (nodeToChange as CDialogNode).DialogNodeBar.NodeTitleControl.DualComboInitalization(
                    firstComboBoxItems, StringFromPrimarySelection, DualComboSelectionChanged);
            }
        }

        /// <summary>
        /// Sets the parent node misc.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="primaryCategoriesIn">The primary categories in.</param>
        /// <param name="buttonEventArray">The button event array.</param>
        /// <param name="buttonImagePathArray">The button image path array.</param>
        /// <param name="buttonTipArray">The button tip array.</param>
        public void SetParentNodeMisc(CDialogNode nodeToChange, IEnumerable<string> primaryCategoriesIn,
            Uri[] buttonImagePathArray, RoutedEventHandler[] buttonEventArray, string[] buttonTipArray) {
            if (nodeToChange != null) {
                nodeToChange.PrimaryCategories = primaryCategoriesIn;
                // The button array is initialised before buttons are added. The three arrays are
                // expected to line up by index.
                nodeToChange.InitializeButtonArray();
                nodeToChange.AddActionButtons(buttonImagePathArray, buttonEventArray, buttonTipArray);
                // Without a consumer, no confirmation events are wired, and the node's delete,
                // move, copy and disable requests reach no handler here.
                if (Consumer != null) {
                    // connect up events
                    nodeToChange.ConfirmDeleteNode += Consumer.ConfirmDeleteNode;
                    nodeToChange.ConfirmDisableNode += Consumer.ConfirmChangeNodeStage;
                    nodeToChange.ConfirmMoveNode += Consumer.ConfirmMoveNode;
                    nodeToChange.ConfirmCopyNode += Consumer.ConfirmCopyNode;
                    nodeToChange.GetSummaryFormatString += Consumer.GetSummaryFormatString;
                    nodeToChange.CanEnableButton += Consumer.CanEnableButton;
                }
            }
        }

        public void DisposeParentNodeMisc(CDialogNode nodeToChange, RoutedEventHandler[] buttonEventArray) {
            if (nodeToChange != null) {
                // The same handler array given to SetParentNodeMisc should be passed, so the
                // button click handlers can be detached.
                nodeToChange.DisposeActionButtons(buttonEventArray);
                if (Consumer != null) {
                    // disconnect events
                    nodeToChange.ConfirmDeleteNode -= Consumer.ConfirmDeleteNode;
                    nodeToChange.ConfirmDisableNode -= Consumer.ConfirmChangeNodeStage;
                    nodeToChange.ConfirmMoveNode -= Consumer.ConfirmMoveNode;
                    nodeToChange.ConfirmCopyNode -= Consumer.ConfirmCopyNode;
                    nodeToChange.GetSummaryFormatString -= Consumer.GetSummaryFormatString;
                    nodeToChange.CanEnableButton -= Consumer.CanEnableButton;
                }

                // The procedure and instrument are cleared last, after the events are gone, so no
                // handler sees a half-released node.
                nodeToChange.Procedure = null;
                nodeToChange.Instrument = null;
            }
        }

        /// <summary>
        /// Pulses the node.
        /// </summary>
        /// <param name="nodeToPulse">The node to pulse.</param>
        public void PulseNode(object nodeToPulse) {
            if (nodeToPulse != null && nodeToPulse is CDialogNode) {
                CDialogNode realNode = nodeToPulse as CDialogNode;
                realNode.DialogNodeBar.DoPulse();
            }
        }

        /// <summary>
        /// Moves the nodes up from bottom.
        /// </summary>
        /// <param name="masterNode">The master node.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        public void MoveChildNodeUpToPosition(object masterNode, int start, int end) {
            var castNode = masterNode as CDialogNode;
            // Moves one row at a time with adjacent swaps. For example, start 5 and end 2 do 5→4,
            // 4→3, 3→2. Nothing happens unless start is greater than end.
            if (start > end && castNode != null) {
                for (int i = start; i > end; i--) castNode.MoveNode(i, i - 1);
            }
        }

        /// <summary>
        /// Sets the progress bar.
        /// </summary>
        /// <param name="nodeToChange">The node to change.</param>
        /// <param name="percentComplete">The percent complete.</param>
        public void SetNodesProgressBar(object nodeToChange, float percentComplete) {
            if (nodeToChange != null && nodeToChange is CDialogNode) {
                CDialogNode castNode = nodeToChange as CDialogNode;
                castNode.DialogNodeBar.SetProgressBar(percentComplete);
            }
        }

        /// <summary>
        /// Loads XAML Form From Name from the XAMLData directory built with the program
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <param name="errorMessage">Error Message, is thrown if something fails</param>
        public object LoadXAMLFormFromName(string fileName, out string errorMessage) {
            object returnObject = null;
            errorMessage = string.Empty;
            if (Consumer != null) {
                // Lookup order is the consumer's language folder, then the English folder, then
                // the same name with "-express.taf" replaced by ".taf", then default.xaml at the
                // data root.
                string loadFilePath = Consumer.GetXAMLDataFilePath() + Consumer.GetLanguage() + "\\" + fileName;
                if (!File.Exists(loadFilePath)) loadFilePath = Consumer.GetXAMLDataFilePath() + "English\\" + fileName;
                // The replace works on whatever path the previous step left, which is the English
                // path at that point. Only the English folder is tried for the non-express form.
                if (!File.Exists(loadFilePath)) loadFilePath = loadFilePath.Replace("-express.taf", ".taf");
                if (!File.Exists(loadFilePath)) loadFilePath = Consumer.GetXAMLDataFilePath() + "default.xaml";
                if (File.Exists(loadFilePath)) {
                    var reader = new XmlTextReader(loadFilePath);
                    // DTDs are rejected and no external resources are resolved while reading the
                    // form file.
                    reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    try {
                        // Parse errors are returned in errorMessage rather than thrown, and the
                        // result is then null.
                        returnObject = XamlReader.Load(reader);
                        if (returnObject != null) {
                            var panel = returnObject as Panel;
                            if (panel != null) {
                                // Text box behaviours are added only when the root of the form is
                                // a Panel. Other root types are returned as loaded.
                                WpfPanelHelper.AddTextBoxBehaviours(panel);
                            }
                        }
                    }
                    catch (Exception ex) {
                        errorMessage = ex.Message;
                    }
                    finally {
                        reader.Close();
                    }
                }
                else {
                    // Reached only when even default.xaml is missing. If there is no consumer, the
                    // method returns null with an empty error message.
                    errorMessage = Properties.Resources.FileNotFound;
                }
            }

            return returnObject;
        }

        /// <summary>
        /// Static variant for callers without a control. It has no "-express" fallback, and it
        /// reports no errors, so a failed load just yields null.
        /// </summary>
        public static object LoadXAMLFormFromName(string fileName, string path, string language) {
            object returnObject = null;
            string loadFilePath = path + language + "\\" + fileName;
            if (!File.Exists(loadFilePath)) loadFilePath = path + "English\\" + fileName;
            if (!File.Exists(loadFilePath)) loadFilePath = path + "default.xaml";
            if (File.Exists(loadFilePath)) {
                var reader = new XmlTextReader(loadFilePath);
                reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                try {
                    returnObject = XamlReader.Load(reader);
                }
                catch (Exception) {
                    // To ignore some exxception which could happen in designer which are irrelevant
                }
                finally {
                    reader.Close();
                }
            }

            return returnObject;
        }

        /// <summary>
        /// Takes child object and iterate up to grab a parent object based on type; this is meant to 
        /// be a way to get the control that a particular UI object is hosted within
        /// </summary>
        /// <param name="node"></param>
        /// <param name="typeRequested"></param>
        /// <returns></returns>
        public static object ControlFromObject(object node, Type typeRequested) {
            object returnObject = null;
            if (node != null && node is FrameworkElement) {
                // Walks the logical Parent chain, not the visual tree. Elements that only have a
                // visual parent end the search.
                for (FrameworkElement prevFe = node as FrameworkElement; prevFe != null; prevFe = prevFe.Parent as FrameworkElement) {
                    // Needs an exact type match, so a subclass of typeRequested is passed over. If
                    // no ancestor matches, the result is null.
                    if (prevFe.Parent != null && prevFe.Parent.GetType() == typeRequested) {
                        returnObject = prevFe.Parent;
                        break;
                    }
                }
            }

            return returnObject;
        }

        public void InitalizeStepNode(object node, object parent, string firstComboText, string secondComboText, object dialogNode) {
            // All three arguments must be non-null. The parent is then assumed to be a CDialogNode
            // and provides the first combo's categories.
            if (node != null && parent != null && dialogNode != null) {
                CDialogNode nodeInternal = node as CDialogNode;
                if (nodeInternal != null) {
                    // The combos are initialised with their item source and callbacks before
                    // values are set, so the second combo's items exist when its value is chosen.
                    nodeInternal.DialogNodeBar.NodeTitleControl.DualComboInitalization((parent as CDialogNode).PrimaryCategories,
                        StringFromPrimarySelection, DualComboSelectionChanged);
                    nodeInternal.DialogNodeBar.NodeTitleControl.DualComboSetValues(firstComboText, secondComboText,
                        dialogNode as UIElement);
                }
            }
        }

        /// <summary>
        /// Refresh dual combo's items as well as the selected animation method
        /// </summary>
        /// <param name="node"></param>
        /// <param name="firstComboBoxItems"></param>
        /// <param name="secondComboBoxItems"></param>
        public void RefreshDualCombo(object node, List<string> firstComboBoxItems, List<string> secondComboBoxItems) {
            if (node != null) {
                CDialogNode nodeInternal = node as CDialogNode;
                if (nodeInternal != null) {
                    nodeInternal.DialogNodeBar.NodeTitleControl.RefreshDualCombo(firstComboBoxItems, secondComboBoxItems);
                }
            }
        }

        /// <summary>
        /// Singles the combo changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void SingleComboChanged(object sender, SelectionChangedEventArgs e) {
            // we have to pass this to the consumer
            if (Consumer != null) {
                ComboBox theCombo = sender as ComboBox;
                if (theCombo != null) {
                    // The node is found by walking up from the combo. It may be null if the combo
                    // is not inside a CDialogNode, and the consumer gets it as is.
                    var sentNode = ControlFromObject(sender, typeof(CDialogNode)) as CDialogNode;
                    Consumer.OnSingleComboSelectionChanged(sentNode, theCombo.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Delegate that is called when a selection is made on a second combo box - we need to consult the consumer
        /// if it has strings to assign for the secondary option
        /// </summary>
        /// <param name="selectedString">The selected string.</param>
        /// <returns></returns>
        public string[] StringFromPrimarySelection(string selectedString) {
            string[] returnString = null;
            if (Consumer != null) {
                // Returns null when there is no consumer. The title control has to cope with a
                // second combo that has no items.
                returnString = Consumer.GetSecondComboStringsFromFirstComboSelection(selectedString);
            }

            return returnString;
        }
        

        /// <summary>
        /// handles dual combo selection events
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="firstComboIndex">First index of the combo.</param>
        /// <param name="secondComboIndex">Second index of the combo.</param>
        public void DualComboSelectionChanged(object node, int firstComboIndex, int secondComboIndex) {
            // Selection changes are dropped without notice when no consumer is set.
            if (Consumer != null) Consumer.OnDualComboSelectionChanged(node, firstComboIndex, secondComboIndex);
        }

        #endregion

        #region Node Settings and Querying


        /// <summary>
        /// Enum to designate node action button names
        /// </summary>
        public enum ChildNodeActionButtons {
            /// <summary>
            /// The order of these values equals each button's index in ActionButtonPanel.Children.
            /// Reordering them changes which button every index-based call affects.
            /// </summary>
            Save,
            Delete,
            Up,
            Down,
            Copy,
            Enable,
            ProcedureAndRampSelection,
        };

        #endregion
    }
}
