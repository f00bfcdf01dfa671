using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings
{
    /// <summary>
    /// Control to manage the various test settings on an Oscillation test step.
    /// </summary>
    public partial class TestSettingsControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for <see cref="ShowDataSamplingMode"/>.
        /// </summary>
        private bool _showDataSamplingMode = true;
        /// <summary>
        /// Backing field for <see cref="ShowStrainInControl"/>.
        /// </summary>
        private bool _showStrainInControl = true;
        /// <summary>
        /// Backing field for <see cref="ShowStressInControl"/>.
        /// </summary>
        private bool _showStressInControl = true;
        /// <summary>
        /// Backing field for <see cref="ShowAutoRangeMode"/>.
        /// </summary>
        private bool _showAutoRangeMode = true;

        /// <summary>
        /// Whether the data sampling mode panel and its separator are shown.
        /// </summary>
        public bool ShowDataSamplingMode
        {
            get { return _showDataSamplingMode; }
            set
            {
                _showDataSamplingMode = value;
                // The panel and its separator are toggled together so no separator remains when
                // the panel is hidden.
                DataSamplingPanel.Visibility = _showDataSamplingMode ? Visibility.Visible : Visibility.Collapsed;
                DataSamplingModeSeparator.Visibility = _showDataSamplingMode ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Flag for showing strain in control; notifies listeners when changed.
        /// </summary>
        public bool ShowStrainInControl
        {
            get { return _showStrainInControl; }
            set
            {
                _showStrainInControl = value;
                // Unlike the data sampling and auto range flags, these two change no visibility
                // here; they only notify listeners, which must apply the layout change themselves.
                OnPropertyChanged();//Notify layout change
            }
        }

        /// <summary>
        /// Flag for showing stress in control; notifies listeners when changed.
        /// </summary>
        public bool ShowStressInControl
        {
            get { return _showStressInControl; }
            set
            {
                _showStressInControl = value;
                OnPropertyChanged();//Notify layout change
            }
        }

        /// <summary>
        /// Whether the auto range mode panel is shown.
        /// </summary>
        public bool ShowAutoRangeMode
        {
            get { return _showAutoRangeMode; }
            set
            {
                _showAutoRangeMode = value;
                // The field starts true, but the setter has not run yet, so the panel starts with
                // whatever visibility the XAML gives it.
                AutoRangeModePanel.Visibility = _showAutoRangeMode ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Flag for showing the enable direct strain option.
        /// </summary>
        public bool ShowEnableDirectStrain
        {
            // A plain flag with no change notification, so changing it after the bindings are
            // built is not picked up by them.
            get;
            set;
        }


        /// <summary>
        /// Defines an event handler for this control
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region UserControl Implementation
        /// <summary>
        /// Standard view constructor that initializes the default properties.
        /// </summary>
        public TestSettingsControl()
        {
            // The backing fields keep their defaults here; none of the property setters run during
            // construction.
            InitializeComponent();

        }

        /// <summary>
        /// Simplifies the process of raising a <see cref="INotifyPropertyChanged.PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Attribute which causes the name to automatically be passed as a string</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Provides a string of all the data values visible from this control and down.
        /// </summary>
        /// <returns>Component details as a string for clipboard</returns>
        public override string ToString()
        {
            StringBuilder outputBuilder = new StringBuilder();

            // Every section is written regardless of visibility, including those hidden through
            // ShowAutoRangeMode or ShowDataSamplingMode.
            outputBuilder.AppendLine($"{Expander.Header.ToString()}: ");
            outputBuilder.AppendLine(ControlledTestParamBlock.ToString());
            // Some sections use Append rather than AppendLine, relying on each block's own text to
            // end its lines.
            outputBuilder.Append(DataAcquisitionBlock.ToString());
            outputBuilder.AppendLine(AutoRangeModePanel.ToString());
            outputBuilder.Append(StepTerminateBlock.ToString());

            return outputBuilder.ToString();
        }

        #endregion
    }
}
