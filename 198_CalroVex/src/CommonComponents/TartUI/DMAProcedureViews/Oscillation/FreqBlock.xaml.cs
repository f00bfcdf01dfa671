using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation
{
    /// <summary>
    /// Interaction logic for FreqBlock.xaml
    /// </summary>
    public partial class FreqBlock : UserControl, INotifyPropertyChanged
    {

        #region UserControl Implementation
        /// <summary>
        /// Global holder of whether or not we should show the sweep count scalar edit box.
        /// </summary>
        private bool _showSweepCount;

        /// <summary>
        /// The flag of whether or not we should show the sweep count scalar edit box.
        /// This was done to explicitly support scanning analysis for this Frequency Block.
        /// </summary>
        public bool ShowSweepCount
        {
            get { return _showSweepCount; }
            set
            {
                _showSweepCount = value;
                // The separator and the sweep count box always share one visibility, so they
                // cannot be shown apart.
                SweepCountSeparator.Visibility = _showSweepCount ? Visibility.Visible : Visibility.Collapsed;
                SweepCount.Visibility = _showSweepCount ? Visibility.Visible : Visibility.Collapsed;
                // Raised on every set, even when the value is unchanged, so listeners get a layout
                // notification for each assignment.
                OnPropertyChanged();//Notify layout change
            }
        }

        /// <summary>
        /// Defines an event handler for this freq block so the oscillation bindings can understand we changed something like
        /// the property for ShowSweepCount.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Simplifies the process of raising a <see cref="INotifyPropertyChanged.PropertyChanged"/> event
        /// </summary>
        /// <param name="propStr">Attribute which causes the name to automatically be passed as a string</param>
        protected void OnPropertyChanged([CallerMemberName] string propStr = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propStr));
        }
        /// <summary>
        /// Standard view constructor that initializes the default properties.
        /// </summary>
        public FreqBlock()
        {
            InitializeComponent();
            // Setting this after InitializeComponent is required: the setter touches named XAML
            // elements that do not exist before it, and it hides the sweep count box by default.
            ShowSweepCount = false;
        }

        /// <summary>
        /// Provides a string of all the data values visible from this control and down.
        /// </summary>
        /// <returns>Component details as a string for clipboard</returns>
        public override string ToString()
        {
            StringBuilder outputBuilder = new StringBuilder();

            // The label's content may be null, in which case the line starts with only ": ".
            outputBuilder.Append($"{SweepModeLabel.Content?.ToString()}: ");

            // The three frequency type options are tested separately; if none is checked, the
            // sweep mode line has no line break and the next block's text runs onto it.
            if (Link_ProcedureFrequencyTypeSelect_0.IsChecked == true)
            {
                outputBuilder.AppendLine(Link_ProcedureFrequencyTypeSelect_0.Content.ToString());
            }

            if (Link_ProcedureFrequencyTypeSelect_1.IsChecked == true)
            {
                outputBuilder.AppendLine(Link_ProcedureFrequencyTypeSelect_1.Content.ToString());
            }

            if (Link_ProcedureFrequencyTypeSelect_2.IsChecked == true)
            {
                outputBuilder.AppendLine(Link_ProcedureFrequencyTypeSelect_2.Content.ToString());
            }

            if (FrequencyBlock.IsVisible)
            {
                outputBuilder.AppendLine(FrequencyBlock.ToString());
            }

            if (PointsPerDecadeBlock.IsVisible)
            {
                outputBuilder.AppendLine(PointsPerDecadeBlock.ToString());
            }

            if (IncrementBlock.IsVisible)
            {
                outputBuilder.AppendLine(IncrementBlock.ToString());
            }

            if (DiscretePanel.IsVisible)
            {
                outputBuilder.AppendLine(DiscreteFrequenciesControl.ToString());
            }

            // The sweep count is written only when ShowSweepCount has made it visible.
            if (SweepCount.IsVisible)
            {
                outputBuilder.AppendLine(SweepCount.ToString());
            }

            return outputBuilder.ToString();
        }
    }
}
