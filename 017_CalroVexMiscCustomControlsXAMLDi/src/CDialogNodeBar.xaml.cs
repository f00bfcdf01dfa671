/*
 * Draws the header bar of a dialog tree node, with an expand/contract button, a title control, an
 * action button panel, a coloured background, a progress strip and a pulse animation. Button
 * clicks and mouse presses on the bar both go through the ExpandState setter. That setter flips
 * the stored state, swaps the button image and raises ExpandClick. Enabled recolours the
 * background from the owning CDialogNode, and SetProgressBar moves the gradient stops of the
 * progress strip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Resources;
using CalroVex.Common.VelroLio;
using System.Media;


namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class CDialogNodeBar : UserControl, INodeBarBase
    {
        /// <summary>
        /// Raised after every ExpandState assignment, with NodeStateButton as the sender and null
        /// event args.
        /// </summary>
        public event RoutedEventHandler ExpandClick;
        public CDialogNodeBar()
        {
            InitializeComponent();

            NodeStateButton.Click += NodeStateButton_Click;
            MouseDown += (CDialogNodeBar_MouseDown);
        }

        private void CDialogNodeBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The setter ignores the assigned value and toggles, so both branches here flip the
            // state; a mouse press anywhere on the bar acts like a button click.
            if (ExpandState != ExpandStates.Contracted) ExpandState = ExpandStates.Expanded; else ExpandState = ExpandStates.Contracted;
        }


        /// <summary>
        /// Each image is loaded from its pack URI on first use and then reused for later toggles.
        /// </summary>
        private Image ExandedImage = null;
        private Image ContractedImage = null;

        #region Public properties


        public CNodeTitle NodeTitleControl
        {
            get { return NodeTitleControlImpl; }
        }

        public StackPanel ActionButtonPanel
        {
            get { return ActionButtonPanelImpl; }
        }




        /// <summary>
        /// Starts expanded; only the ExpandState setter changes it.
        /// </summary>
        ExpandStates expandState = ExpandStates.Expanded;


        /// <summary>
        /// Sets the state of the expanding button. the property will switch the
        /// contracted and expanded image.
        /// </summary>
        public ExpandStates ExpandState
        {
            set
            {
                // The incoming value is never read: the new state is always the opposite of the
                // current one.
                if (expandState == ExpandStates.Expanded)
                {
                    bool setFocus = NodeTitleControl.FirstCombo.Focus();
                    if (ContractedImage == null)
                        ContractedImage = CDialogNode.GetImageFromUri(new Uri("pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/contract.png"));                    
                    NodeStateButton.Imagestate.Source = ContractedImage.Source;
                    expandState = ExpandStates.Contracted;
                }
                else
                {
                    if (ExandedImage == null)
                        ExandedImage = CDialogNode.GetImageFromUri(new Uri("pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/expand.png"));                    
                    NodeStateButton.Imagestate.Source = ExandedImage.Source;

                    expandState = ExpandStates.Expanded;

                }

                if (ExpandClick != null) ExpandClick(NodeStateButton, null); // if we have any event registered, notify the listener.

            }

            get { return expandState; }
        }


        bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                // If no owning node is found, the background keeps its current fill, but the title
                // control still follows the new value.
                CDialogNode n = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
                if(n != null)
                    background.Fill = value ? n.BarColorBrush : SystemColors.GrayTextBrush;

                NodeTitleControl.IsEnabled = value;
            }
        }


        #endregion

        #region Events

        void NodeStateButton_KeyDown(object sender, KeyEventArgs e)
        {

            ExpandState++;

        }

        void NodeStateButton_Click(object sender, RoutedEventArgs e)
        {
            // The ++ reads the state and assigns a value the setter disregards, so this just
            // toggles it.
            ExpandState++;
        }

        #endregion

        #region methods

        /// <summary>
        /// this will take the pulse element (an animation) of the node and do a pulse
        /// </summary>
        public void DoPulse()
        {
            Storyboard animatePulse;
            // FindResource searches this control's resources and those of its ancestors, and
            // Begin(this) runs the storyboard against this bar's elements.
            animatePulse = (Storyboard)FindResource("AnimatePulse");

            if (animatePulse != null)
                animatePulse.Begin(this);
        }

        public bool SafeToDragFromPoint(Point pointOnNode)
        {
            // Any point on the bar is accepted as a drag start.
            bool retVal = true;
            return retVal;
        }

        /// <summary>
        /// Sets the progress bar.
        /// </summary>
        /// <remarks>
        /// This function will make the progress bar to fill in according  to the percentComplete
        /// </remarks>
        public void SetProgressBar(float percentComplete)
        {
            // Only values strictly between 0 and 1 show the strip; 0, 1 and anything outside that
            // range hide it.
            if ((1 > percentComplete) && (0 < percentComplete))
            {
                float remaining = 1f - percentComplete;

                ProgressBar.Visibility = Visibility.Visible;
                GradientBrush lgb = ((GradientBrush)ProgressBar.Fill);
                // The two stops sit 0.01 apart to give a near-hard edge: for 0.3, remaining is
                // 0.7, so the stops land at 0.69 and 0.70. Fill must be a gradient brush with at
                // least two stops.
                lgb.GradientStops[0].Offset = remaining - 0.01;
                lgb.GradientStops[1].Offset = remaining;
            }
            else
            {
                ProgressBar.Visibility = Visibility.Hidden;
            }
        }
        #endregion
    }
}
