/*
 * Builds a newline-separated text summary of the end-of-test settings. SetTemperatureCheckBox,
 * SetTempSystemIdleChk and GoToGapCheckBox are always written. The temperature, free-spin,
 * purge-gas and target-gap entries are included only while visible, each followed by a newline.
 * The constructors follow the same pattern as the other conditioning views.
 */
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    public partial class DHRConditioningEndOfTest : BaseView
    {
        #region Constructor

        public DHRConditioningEndOfTest()
        {
            InitializeComponent();
        }

        #endregion

        public DHRConditioningEndOfTest(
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
            {
                result.Append(SetTemperatureCheckBox.ToString());
                result.Append("\n");

                // Inclusion depends on the control's visibility at call time, not on
                // SetTemperatureCheckBox's checked state, and WPF reports IsVisible as false
                // whenever the view itself is not shown.
                if (ProcedureTemperature.IsVisible)
                {
                    result.Append(ProcedureTemperature.ToString());
                    result.Append("\n");
                }

                result.Append(SetTempSystemIdleChk.ToString());
                result.Append("\n");

                // Free spin and purge gas are gated the same way, so each is skipped while hidden.
                if (FreeSpinChk.IsVisible)
                {
                    result.Append(FreeSpinChk.ToString());
                    result.Append("\n");
                }

                if (PurgeGasChk.IsVisible)
                {
                    result.Append(PurgeGasChk.ToString());
                    result.Append("\n");
                }

                result.Append(GoToGapCheckBox.ToString());
                result.Append("\n");

                // The target gap follows GoToGapCheckBox on its own line only when visible;
                // otherwise the summary ends after that checkbox's newline.
                if (TargetGapScalarTextEntry.IsVisible)
                {
                    result.Append(TargetGapScalarTextEntry.ToString());
                    result.Append("\n");
                }
            }
            return result.ToString();
        }

        #endregion //ToString Override
    }
}
