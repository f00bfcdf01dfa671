using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Interaction logic for CDialogNodeBarNaked.xaml
    /// </summary>
    public partial class CDialogNodeBarNaked : UserControl, INodeBarBase
    {
        private bool enabled = true;


        private ExpandStates expandState = ExpandStates.Expanded;
        /// <summary>
        /// While this is set, NodeStateButtonClick does not toggle the state again, so setting
        /// IsExpanded from code does not echo back into ExpandState.
        /// </summary>
        private bool lockActionChange;

        public CDialogNodeBarNaked()
        {
            InitializeComponent();

            //Events
            NodeStateButton.Expanded += NodeStateButtonClick;
            NodeStateButton.Collapsed += NodeStateButtonClick;
            // add this for the parent mouse up function
            MouseUp += CDialogNodeBarMouseUp;
        }

        private bool DocumentRun
        {
            get
            {
                var run = false;
                // This is evaluated afresh on every read, walking up to the owning CDialogNode;
                // with no owner it reads false.
                var dialog = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
                if (dialog != null)
                {
                    run = dialog.DocumentRun;
                }

                return run;
            }
        }

        #region INodeBarBase Members
        public event RoutedEventHandler ExpandClick;

        public CNodeTitle NodeTitleControl
        {
            get { return NodeTitleControlImpl; }
        }

        public StackPanel ActionButtonPanel
        {
            get { return ActionButtonPanelImpl; }
        }


        /// <summary>
        /// Property used by CDialogNode class to expand or contract the node.
        /// </summary>
        public ExpandStates ExpandState
        {
            get { return expandState; }
            // The setter ignores the value it is given and always toggles between Expanded and
            // Contracted.
            set
            {
                //We need to make the text box lose focus before changing the expanded state in the menu button,
                //otherwise it fires off an event to change combo boxes that we don't need to fire off
                if (expandState == ExpandStates.Expanded)
                {
                    NodeTitleControl.FirstCombo.Focus(); //removes focus on sleep button
                    expandState = ExpandStates.Contracted;
                }
                else
                {
                    expandState = ExpandStates.Expanded;
                }

                //this simply changes the menu button bit
                if (NodeStateButton.IsExpanded && expandState == ExpandStates.Contracted || !NodeStateButton.IsExpanded && expandState != ExpandStates.Contracted)
                {
                    lockActionChange = true;
                    NodeStateButton.IsExpanded = expandState == ExpandStates.Expanded;
                    lockActionChange = false;
                }

                if (ExpandClick != null) ExpandClick(NodeStateButton, null);
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                NodeTitleControl.IsEnabled = value;
            }
        }

        public void DoPulse()
        {
        }


        /// <summary>
        /// Technically the node bar has a sub control that acts as a progress bar,
        /// however, we didn't actually want to have one as it took too much space 
        /// and made for an awkward UI, plus I soon after discovered that we don't even know when
        /// the procedures will actually fail with TELL syntax, so it wouldn't even be possible to do either
        /// </summary>
        /// <param name="percentComplete"></param>        
        public void SetProgressBar(float percentComplete)
        {
        }

        #endregion

        /// <summary>
        /// Determines if  it's okay even to pick up this node to drag and drop it
        /// </summary>
        /// <param name="pointOnNode"></param>
        /// <returns></returns>
        public bool SafeToDragFromPoint(Point pointOnNode)
        {
            // PointInElement converts from screen coordinates, so pointOnNode must be given in
            // screen coordinates.
            bool safe = PointInElement(this, pointOnNode) //point is on the node bar
                        && !DocumentRun //document is not running
                        //but not on the expander button
                        && !PointInElement(NodeStateButton, pointOnNode)
                            //or not on the Title Control 1st combo
                        && !PointInElement(NodeTitleControl.FirstCombo, pointOnNode)
                            //or not on the Title Control 2nd combo
                        && !PointInElement(NodeTitleControl.SecondCombo, pointOnNode)
                            //or not on the action button panel
                        && !PointInElement(ActionButtonPanel, pointOnNode)
                        //or first combo box is not open
                        && !NodeTitleControl.FirstCombo.IsDropDownOpen
                        //or second combo box is not open
                        && !NodeTitleControl.SecondCombo.IsDropDownOpen;

            return safe;
        }

        //Register a click on the full ordered pair section to close or open
        //the node
        private void CDialogNodeBarMouseUp(object sender, MouseButtonEventArgs e)
        {
            // This raises Expanded or Collapsed, which goes to NodeStateButtonClick and so toggles
            // ExpandState.
            NodeStateButton.IsExpanded = !NodeStateButton.IsExpanded;
        }

        private void NodeStateButtonKeyDown(object sender, KeyEventArgs e)
        {
            ExpandStates temporaryState = ExpandState;
            // The value given is ignored because the setter always toggles.
            ExpandState = (ExpandStates) ((int) temporaryState + 1);
        }


        /// <summary>
        /// this is the progam initiated on the application when the menu button (contract/expand) bit gets clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NodeStateButtonClick(object sender, RoutedEventArgs e)
        {
            if (!lockActionChange)
            {
                ExpandStates tempState = ExpandState;
                ExpandState = (ExpandStates) ((int) tempState + 1);
            }

            if (ExpandState == ExpandStates.Expanded)
            {
                var dialog = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
                if (dialog != null) dialog.BringIntoView();
            }

            //this makes it so the end user has to mouse over the texbox to start seeing red highlighting
            NodeTitleControl.IsEnabled = false;
        }


        #region OnMove / ControlGotFocus / PointInElement ControlLostFocus / OnLoaded
        private void OnMove(object sender, MouseEventArgs e)
        {
            NodeTitleControl.IsEnabled = Enabled && !DocumentRun;
            // While the document runs the panel is Hidden rather than Collapsed, so the bar's
            // layout keeps its width.
            if (ActionButtonPanel.Children.Count > 0) ActionButtonPanel.Visibility = !DocumentRun ? Visibility.Visible : Visibility.Hidden;
        }

        private void MouseLeaveBar(object sender, MouseEventArgs e)
        {
            NodeTitleControl.IsEnabled = false;
            ActionButtonPanel.Visibility = Visibility.Hidden;
        }

        private bool PointInElement(FrameworkElement element, Point pointToCheck)
        {
            bool retVal = false;

            if (element != null)
            {
                Point pt = element.PointFromScreen(pointToCheck);
                // Edges count as inside; an element that is not in the visual tree makes
                // PointFromScreen throw.
                if (pt.X < 0 || pt.Y < 0 || pt.X > element.ActualWidth || pt.Y > element.ActualHeight)
                {
                }
                else
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            NodeTitleControl.IsEnabled = false;
        }

        private void ControlGotFocus(object sender, RoutedEventArgs e)
        {
            NodeTitleControl.IsEnabled = Enabled && !DocumentRun;
            if (ActionButtonPanel.Children.Count > 0) ActionButtonPanel.Visibility = !DocumentRun ? Visibility.Visible : Visibility.Hidden;
        }

        private void ControlLostFocus(object sender, RoutedEventArgs e)
        {
            NodeTitleControl.IsEnabled = false;
            ActionButtonPanel.Visibility = Visibility.Hidden;
        }
        #endregion

    }
}
