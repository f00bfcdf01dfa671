/*
 * Builds a text summary of the DETA settings. The active label and state are always written, and
 * the voltage, frequency, averaging mode and circuit mode are appended only while DETAPanel is
 * visible. The constructors match the other conditioning views, with the second assigning a
 * BaseDHRProcedureViewModel before InitializeComponent.
 */
using System.Text;
using System.Windows;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.Controls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    public partial class DHRConditioningDielectric : BaseView
    {

        #region Constructor

        public DHRConditioningDielectric()
        {
            InitializeComponent();
        }

        #endregion

        public DHRConditioningDielectric(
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
             StringBuilder output = new StringBuilder();
            {
                output.Append(ProcedureDETAActivelabel.ToString() + " ");
                // No separator follows the active state, so the voltage text is appended directly
                // after it.
                output.Append(ProcedureDETAActive.ToString());

                if (DETAPanel.IsVisible)
                {
                    output.Append(ProcedureDETAVoltage.ToString());
                    output.Append("\n");
                    output.Append(ProcedureDETAFrequency.ToString());
                    output.Append("\n");
                    // The averaging mode and the circuit mode label are likewise appended with no
                    // newline between them.
                    output.Append(DetaAverageModeOptions.ToString());
                    output.Append(ProcedureDETACircuitMode.ToString() + " ");
                    // Writes the parallel radio when it is checked and the series radio otherwise,
                    // so exactly one circuit mode appears.
                    if (ParallelRadio_1.IsChecked.Value)
                        output.Append(ParallelRadio_1.ToString());
                    else
                        output.Append(SeriesRadio_0.ToString());
                }
            }
            return output.ToString();
        }

        #endregion //ToString Override

    }
}
