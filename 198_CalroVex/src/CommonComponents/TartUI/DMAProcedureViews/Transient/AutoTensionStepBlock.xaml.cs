/*
 * Four step-block controls each build a text summary of their fields, one line per field, taken
 * from each child control's ToString. Blocks with optional fields list only those visible at the
 * time of the call. TransientSamplingBlockV2 also has a ShowLogLin switch that shows or collapses
 * its sampling-mode label and log panel.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient
{
    /// <summary>
    /// Interaction logic for AutoTensionStepBlock.xaml
    /// </summary>
    public partial class AutoTensionStepBlock : UserControl
    {
        #region Constructor 
        public AutoTensionStepBlock ()
        {
            InitializeComponent ();
        }
        #endregion
        #region to String
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            // The summary is the commanded force field's own text plus a newline.
            retval.AppendLine (CommandedForceScalar.ToString ());

            return retval.ToString ();
        }
        #endregion
    }

    public partial class TempStepBlock : UserControl
    {
        #region Constructor 
        public TempStepBlock ()
        {
            InitializeComponent ();
        }
        #endregion
        #region to String
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            // Temperature, steps and equilibration time are always listed, in that order.
            retval.AppendLine (ProcedureTemperature.ToString ());
            retval.AppendLine (ProcedureTemperatureSteps.ToString ());
            retval.AppendLine (EquilTime.ToString ());
            return retval.ToString ();
        }
        #endregion
    }

    public partial class TempRampBlock : UserControl
    {
        #region Constructor 
        public TempRampBlock ()
        {
            InitializeComponent ();
        }
        #endregion
        #region to String
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            // IsChecked == true maps an unchecked or indeterminate box to "False".
            retval.AppendLine (InheritTemperature.Content + ": " + (InheritTemperature.IsChecked == true?"True":"False"));
            retval.AppendLine (RampFromScalar.ToString ());
            retval.AppendLine (SoakTimes.Content + ":");
            // IsVisible is false when the field is collapsed or hidden, or when any ancestor is
            // not shown, so the equilibration time is then omitted.
            if(EquilTime.IsVisible == true) retval.AppendLine (EquilTime.ToString ());
            retval.AppendLine (TimeAtEndScalar.ToString ());

            return retval.ToString ();
        }
        #endregion
    }

    public partial class TransientSamplingBlockV2 : UserControl
    {
        #region Constructor 
        public TransientSamplingBlockV2 ()
        {
            InitializeComponent ();
        }
        #endregion
        #region to String
        public override string ToString ()
        {
            StringBuilder retval = new StringBuilder ();

            retval.Append (DataSamplingModeLabel.Content + ": ");
            // Anything other than a checked log button is reported as linear, including when
            // neither button is checked.
            retval.AppendLine ( LogRadioButton.IsChecked == true ? LogRadioButton.Content.ToString () :LinearRadioButton.Content.ToString ());

            // Only the sampling fields currently shown are listed. For example, if only
            // SamplingInterval and NumberPoints are visible, the result has three lines: mode,
            // interval and points.
            if (SamplingInterval.IsVisible == true) retval.AppendLine (SamplingInterval.ToString ());
            if (NumberPoints.IsVisible == true)     retval.AppendLine (NumberPoints.ToString ());
            if (SamplingRate.IsVisible == true)     retval.AppendLine (SamplingRate.ToString ());
            if (NumberPoints4.IsVisible == true)     retval.AppendLine (NumberPoints4.ToString ());

            return retval.ToString ();
        }
        #endregion

        #region ShowLogLin property
        /// <summary>
        /// Defaults to true without touching the controls, which keep their XAML visibility until
        /// the property is first set.
        /// </summary>
        private bool _showLogLin = true;

        public bool ShowLogLin
        {
            get { return _showLogLin; }
            set 
            {
                _showLogLin = value;
                // The setter writes to named XAML children directly, so it works only after
                // InitializeComponent has run.
                DataSamplingModeLabel.Visibility = _showLogLin ? Visibility.Visible : Visibility.Collapsed;
                LogPanel.Visibility = _showLogLin ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion
    }
}
