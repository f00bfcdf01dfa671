/*
 * Builds a newline-separated text summary of the auto-trim conditioning settings by appending each
 * control's ToString output in a fixed order. A dependent entry is added only when its parent
 * combo box selects index 1, its checkbox is checked, or the control is visible. The parameterless
 * constructor only loads the markup. The other constructor builds a BaseDHRProcedureViewModel from
 * the results document, scalars, limits and instrument, and assigns it before InitializeComponent,
 * so it is in place when the controls are created.
 */
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    public partial class DHRConditioningAutoTrim : BaseView
    {
        #region Constructor

        public DHRConditioningAutoTrim()
        {
            InitializeComponent();
        }

        #endregion

        public DHRConditioningAutoTrim(
        IResultsDoc doc,
        ScalarBucket scalars,
        List<ILimitsPool> limits,
        IInstrumentAr instrument)
        {
            base.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        #region ToString Override

        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            result.Append(EnvironmentalBlock.ToString());
            result.Append("\n");
            result.Append(TrimmingGapModeLabel.ToString() + " ");
            result.Append(TrimmingGapModeComboBox.ToString());
            // Only the second mode option (index 1) adds the trimming gap value; index 0 or no
            // selection (-1) leaves it out.
            if (TrimmingGapModeComboBox.SelectedIndex == 1)
            {
                result.Append("\n");
                result.Append(TrimmingGapScalarTextEntry.ToString());
            }

            result.Append("\n");
            result.Append(WaitTimeBeforeTrimCheckBox.ToString());

            // This newline is written whatever the checkbox state, so the wait-time value, when
            // present, sits on its own line and ends with its own newline.
            result.Append("\n");
            // IsChecked is nullable; GetValueOrDefault treats an indeterminate (null) state as
            // unchecked.
            if (WaitTimeBeforeTrimCheckBox.IsChecked.GetValueOrDefault())
            {
                result.Append(WaitTimeBeforeTrimScalarTextEntry.ToString());
                result.Append("\n");
            }

            result.Append(TestingGapModeLabel.ToString() + " " + TestingGapModeComboBox.ToString());
            if (TestingGapModeComboBox.SelectedIndex == 1)
            {
                result.Append("\n");
                result.Append(TestingGapScalarTextEntry.ToString());
            }
            result.Append("\n");
            result.Append(WaitForSampleRelaxationCheckBox.ToString());
            // When checked, the combo text follows on a new line with no newline after it; when
            // unchecked, only a newline is written.
            if (WaitForSampleRelaxationCheckBox.IsChecked.GetValueOrDefault())
            {
                result.Append("\n");
                result.Append(WaitForSampleRelaxationSuperCombo.ToString());
 
            }
            else
            {
                result.Append("\n");
            }

            // WPF reports IsVisible as false if this control or any ancestor is not shown, so
            // these entries are left out when the summary is built while the view is hidden.
            if (MoveUpAfterProcedureCheckBox.IsVisible)
            {
                result.Append(MoveUpAfterProcedureCheckBox.ToString());
                result.Append("\n");
            }

            if (EnableMotorLockCheckBox.IsVisible)
            {
                result.Append(EnableMotorLockCheckBox.ToString());
                result.Append("\n");
            }

            result.Append(DataCollectionOnCheckBox.ToString());
            if (DataCollectionOnCheckBox.IsChecked.GetValueOrDefault())
            {
                result.Append("\n");
                result.Append(DataCollectionTypeSuperCombo.ToString());
                result.Append("\n");
            }
            else
            {
                result.Append("\n");
            }

            result.Append(SaveImageCheckBox.ToString());
            result.Append("\n");

            return result.ToString();
        }

        #endregion //ToString Override
    }
}
