/*
 * Implements the dialog tree interface on top of one root CDialogNode whose header is hidden and
 * which sits in column 1, row 0 of LayoutRoot. Its methods add child nodes, attach dialogs and
 * summaries, and set fonts, colours and action buttons on nodes. Requests for summary formats and
 * changes in the two title combos are passed on to an optional consumer. The node passed to
 * InitProcTypeCombo is kept in _procNode, and ProcIndex, RampIndex and both combo handlers read
 * it, so InitProcTypeCombo has to run before any of them. Summary subscriptions added by
 * SetParentNodeMisc or SetNodeButtons are removed again by DisposeParentNodeMisc.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Interaction logic for SimpleStepControl.xaml
    /// </summary>
    public partial class SimpleStepControl : UserControl, IDialogTreeControl
    {
        /// <summary>
        /// May be null; every place that forwards to it checks for null first.
        /// </summary>
        private readonly ISimpleStepConsumer consumer;

        private readonly CDialogNode topLevelParentNode;

        public SimpleStepControl(ISimpleStepConsumer consumer)
        {
            this.consumer = consumer;
            InitializeComponent();
            // The root node shows only its children because its own header is hidden.
            topLevelParentNode = new CDialogNode(false);
            topLevelParentNode.HideNodeHeader();
            LayoutRoot.Children.Add(topLevelParentNode);
            Grid.SetColumn(topLevelParentNode, 1);
            Grid.SetRow(topLevelParentNode, 0);
        }

        public ISimpleStepConsumer Consumer
        {
            get { return consumer; }
        }

        public CDialogNode TopLevelParentNode
        {
            get { return topLevelParentNode; }
        }

        public CDialogNode AddNode(CDialogNode parent, bool naked)
        {
            var node = new CDialogNode(naked);
            // The new node is attached with the same naked flag it was built with. The parent must
            // not be null, since its method is called directly.
            parent.AddProcedureDialog(node, naked);
            return node;
        }

        public CDialogNode AddNode(CDialogNode parent, bool naked, IProcedure procedure, IInstrument instrument)
        {
            // Builds and attaches the node first, then sets its procedure and instrument.
            var node = AddNode(parent, naked);
            node.Procedure = procedure;
            node.Instrument = instrument;
            return node;
        }

        public void SetNodeDialog(CDialogNode nodeToChange, object dialogNode)
        {
            if (nodeToChange == null)
                return;

            // A dialog that is not a UIElement turns into null here, which clears the node's
            // dialog element.
            nodeToChange.DialogNodeElement = dialogNode as UIElement;
        }

        public object GetNodeDialog(CDialogNode nodeToGetDialog)
        {
            return nodeToGetDialog.DialogNodeElement;
        }

        /// <summary>
        /// clears every node within a node by tossing the old UI and making a new one
        /// </summary>
        /// <param name="parentNode"></param>
        public void DeleteAllSubNodes(CDialogNode parentNode)
        {
            if (parentNode != null)
            {
                Grid g = parentNode.MasterGrid;
                if (g != null)
                {
                    // Removing both the children and the row definitions empties the grid
                    // completely; ResizeNode then recomputes the node's size, with or without a
                    // grid.
                    g.Children.Clear();
                    g.RowDefinitions.Clear();
                }

                parentNode.ResizeNode();
            }
        }

        public void SetParentNodeMisc(CDialogNode parentNodeToChange, IEnumerable<string> primaryCategoriesIn,
            Uri[] buttonImagePathArray, RoutedEventHandler[] buttonEventArray, string[] buttonTipArray)
        {
            if (parentNodeToChange != null)
            {
                // Categories are set before the button array is built and filled.
                parentNodeToChange.PrimaryCategories = primaryCategoriesIn;
                parentNodeToChange.InitializeButtonArray();
                parentNodeToChange.AddActionButtons(buttonImagePathArray, buttonEventArray, buttonTipArray);

                // Each call adds one more subscription to the node's summary event; each
                // DisposeParentNodeMisc call removes one.
                if (Consumer != null)
                {
                    //hook up event to pass it to users
                    parentNodeToChange.GetSummaryFormatString += Consumer.GetSummaryFormatString;
                }
            }
        }

        public void SetSummaryEventFromNode(CDialogNode nodeToGetSummary, EventHandler summarySetComplete)
        {
            if (nodeToGetSummary != null)
                nodeToGetSummary.SetSummaryEvent(summarySetComplete);
        }

        public void SummaryToNode(CDialogNode nodeToSetSummary, string summaryString)
        {
            if (nodeToSetSummary != null)
                nodeToSetSummary.SavedSummary = summaryString;
        }

        public void SetFont(FontFamily font, double fontSize, Brush barFontColorBrushIn)
        {
            // Applies the font with Normal style to the root node, and the helper carries it down
            // to every descendant.
            SetNodeBarFont(TopLevelParentNode, font, fontSize, barFontColorBrushIn, FontStyles.Normal);
        }

        /// <summary>
        /// Set the node's bar font and size
        /// </summary>
        /// <param name="nodeToChange"></param>
        /// <param name="font"></param>
        /// <param name="fontSize"></param>
        /// <param name="barFontColorBrushIn"></param>
        /// <param name="fontStyle"></param>
        public void SetNodeBarFont(CDialogNode nodeToChange, FontFamily font, double fontSize, Brush barFontColorBrushIn, FontStyle fontStyle)
        {
            SimpleStepHelper.SetNodeBarFont(nodeToChange, font, fontSize, barFontColorBrushIn, fontStyle);
        }

        public void SetNodeTextLabel(CDialogNode nodeToChange, string nodeText)
        {
            // No null check: a null node throws.
            nodeToChange.DialogNodeBar.NodeTitleControl.Text = nodeText;
        }

        /// <summary>
        /// Enables or disables a sub node from being moved via drag and drop
        /// </summary>
        /// <param name="nodeToChange"></param>
        /// <param name="run"></param>
        public void SetNodeDocumentRun(CDialogNode nodeToChange, bool run)
        {
            if (nodeToChange != null && nodeToChange != null)
                nodeToChange.DocumentRun = run;
        }

        /// <summary>
        /// Sets the color of all bars in this node and any children
        /// </summary>
        /// <param name="nodeToChange"></param>
        /// <param name="barColorBrushIn"></param>
        public void SetNodeBarColorBrush(CDialogNode nodeToChange, Brush barColorBrushIn)
        {
            nodeToChange.BarColorBrush = barColorBrushIn;

            // Recolours the tree depth first, since each call for a child goes on to recolour that
            // child's own children.
            int numOfChildren = Helpers.NodeHelper.CountOfChildNodes(nodeToChange);
            for (int i = 0; i < numOfChildren; i++)
            {
                SetNodeBarColorBrush(Helpers.NodeHelper.NodeFromParentByNumber(nodeToChange, i), barColorBrushIn);
            }
        }

        /// <summary>
        /// Allows setting the image paths, event handlers, and tooltips
        /// Creates the buttons
        /// </summary>
        /// <param name="nodeToChange"></param>
        /// <param name="buttonImagePathArray"></param>
        /// <param name="buttonEventArray"></param>
        /// <param name="buttonTipArray"></param>
        public void SetNodeButtons(CDialogNode nodeToChange, Uri[] buttonImagePathArray, RoutedEventHandler[] buttonEventArray, string[] buttonTipArray)
        {
            //put buttons on node, set event handler for if buttons are in expanded state
            //set custom function call to get the summary from the node itself
            nodeToChange.InitializeButtonArray();
            nodeToChange.AddActionButtons(buttonImagePathArray, buttonEventArray, buttonTipArray);

            // Same subscription rule as SetParentNodeMisc: calling this twice on one node
            // subscribes twice.
            if (Consumer != null)
            {
                //hook up event to pass it to users
                nodeToChange.GetSummaryFormatString += Consumer.GetSummaryFormatString;
            }
        }

        public void EnableNodeAllActionButtons(CDialogNode nodeToChange, bool enable)
        {
            // Only the first two positions in the action panel are affected.
            ShowNodeActionButton(nodeToChange, 0, enable);
            ShowNodeActionButton(nodeToChange, 1, enable);
        }

        public void ShowNodeActionButton(object nodeToChange, int buttonNumber, bool show)
        {
            if (nodeToChange != null && nodeToChange is CDialogNode)
            {
                CDialogNode converted = nodeToChange as CDialogNode;
                // A position past the end, or a child that is not a Button, is skipped silently.
                // For example, with one button in the panel, buttonNumber 1 changes nothing.
                // Hidden buttons are collapsed, so they take no space.
                if (buttonNumber < converted.DialogNodeBar.ActionButtonPanel.Children.Count &&
                    converted.DialogNodeBar.ActionButtonPanel.Children[buttonNumber] is Button)
                    converted.DialogNodeBar.ActionButtonPanel.Children[buttonNumber].Visibility = show
                        ? Visibility.Visible
                        : Visibility.Collapsed;
            }
        }

        public void EnableNodeTitleDisplay(CDialogNode nodeToChange, bool enable)
        {
            nodeToChange.DialogNodeBar.NodeTitleControl.IsEnabled = enable;
        }

        /// <summary>
        /// clear out any data and event handlers added in setting of misc properties
        /// </summary>
        /// <param name="nodeToChange"></param>
        /// <param name="buttonEventArray"></param>
        public void DisposeParentNodeMisc(CDialogNode nodeToChange, RoutedEventHandler[] buttonEventArray)
        {
            if (nodeToChange != null)
            {
                // The caller must pass the same handler array that was used to add the buttons.
                nodeToChange.DisposeActionButtons(buttonEventArray);
                if (Consumer != null)
                {
                    //unhook up event keep stale node from hanging around
                    nodeToChange.GetSummaryFormatString -= Consumer.GetSummaryFormatString;
                }

                // Clearing the procedure and instrument means the node no longer holds those
                // objects after disposal.
                nodeToChange.Procedure = null;
                nodeToChange.Instrument = null;
            }
        }

        #region combo stuff

        /// <summary>
        /// Null until InitProcTypeCombo runs; it is replaced each time InitProcTypeCombo gets a
        /// different node.
        /// </summary>
        private CDialogNode _procNode;

        public void InitProcTypeCombo(CDialogNode procNode, List<String> textList)
        {
            _procNode = procNode;
            _procNode.DialogNodeBar.NodeTitleControl.LabelState = CNodeTitle.StateType.DualCombo;
            var procCombo = _procNode.DialogNodeBar.NodeTitleControl.FirstCombo;
            var rampCombo = _procNode.DialogNodeBar.NodeTitleControl.SecondCombo;
            
            // The handlers are removed before being added, so re-initialising the same node
            // raises each change event only once.
            procCombo.SelectionChanged -= procCombo_SelectionChanged;
            rampCombo.SelectionChanged -= rampCombo_SelectionChanged;
            procCombo.SelectionChanged += procCombo_SelectionChanged;
            rampCombo.SelectionChanged += rampCombo_SelectionChanged;

            // The procedure combo's items are replaced by textList, in the same order, so an index
            // refers to a position in that list.
            procCombo.Items.Clear();
            foreach (var s in textList)
                procCombo.Items.Add(s);
        }

        public int ProcIndex
        {
            // Returns -1 when nothing is selected, as a ComboBox does.
            get { return _procNode.DialogNodeBar.NodeTitleControl.FirstCombo.SelectedIndex; }
            set
            {
                var procCombo = _procNode.DialogNodeBar.NodeTitleControl.FirstCombo;
                // When the index really changes, the combo raises SelectionChanged and the
                // consumer is notified through procCombo_SelectionChanged.
                procCombo.SelectedIndex = value;
            }
        }

        public int RampIndex
        {
            get { return _procNode.DialogNodeBar.NodeTitleControl.SecondCombo.SelectedIndex; }
            set
            {
                var rampCombo = _procNode.DialogNodeBar.NodeTitleControl.SecondCombo;
                rampCombo.SelectedIndex = value;
            }
        }

        private void procCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes the index read from _procNode's combo rather than from the sender.
            if (Consumer != null && sender is ComboBox) Consumer.OnProcedureTypeComboChng(_procNode, ProcIndex);
        }

        private void rampCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes RampIndex from _procNode's second combo, together with the node.
            if (Consumer != null && sender is ComboBox) Consumer.OnRampTypeCombosChng(_procNode, RampIndex);
        }

        public void InitRampTypeCombo(CDialogNode parentNode, List<String> textList)
        {
            // Works on any node and hooks no handlers, so ramp changes on a node other than
            // _procNode are not forwarded.
            parentNode.DialogNodeBar.NodeTitleControl.LabelState = CNodeTitle.StateType.DualCombo;

            var rampCombo = parentNode.DialogNodeBar.NodeTitleControl.SecondCombo;

            rampCombo.Items.Clear();
            foreach (var s in textList)
                rampCombo.Items.Add(s);

            // A layout pass runs first, so the combo already holds the new items when its width is
            // set from them.
            rampCombo.UpdateLayout();
            rampCombo.SetWidthFromItems();
        }

        public void SetProcRampCombos(CDialogNode parentNode, int procIndex, int rampIndex)
        {
            var procCombo = parentNode.DialogNodeBar.NodeTitleControl.FirstCombo;
            var rampCombo = parentNode.DialogNodeBar.NodeTitleControl.SecondCombo;
            // The procedure index is set before the ramp index; on the _procNode, each change that
            // alters the selection notifies the consumer in that same order.
            procCombo.SelectedIndex = procIndex;
            rampCombo.SelectedIndex = rampIndex;
        }
        #endregion
    }
}
