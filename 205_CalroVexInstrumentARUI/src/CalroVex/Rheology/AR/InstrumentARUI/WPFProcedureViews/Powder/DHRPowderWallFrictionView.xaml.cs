/*
 * Hosts the powder wall friction procedure editor and renders its settings as text, one control
 * per line. The four-argument constructor attaches a BaseDHRProcedureViewModel before building the
 * XAML. The parameterless one only builds the XAML and sets no view model.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.Rheology.AR.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Powder
{
    /// <summary>
    /// Interaction logic for DHRPowderWallFrictionView.xaml
    /// </summary>
    public partial class DHRPowderWallFrictionView : BaseView
    {
        // =========================================================================
        public DHRPowderWallFrictionView()
            : base()
        {
            InitializeComponent();
            return;
        }

        // =========================================================================
        public DHRPowderWallFrictionView(
            IResultsDoc doc,
            ScalarBucket scalars,
            List<ILimitsPool> limits,
            IInstrumentAr instrument)
            : base()
        {
            // Built before InitializeComponent so it already exists while the XAML controls are
            // constructed.
            ViewModel = new BaseDHRProcedureViewModel(
                doc,
                scalars,
                limits,
                instrument);

            InitializeComponent();
            return;
        }

        // =========================================================================
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(EnvironmentalBlock.ToString());
            sb.AppendLine(ParamTable.ToString());
            sb.AppendLine(SteadyStateCheckBox.ToString());
            sb.AppendLine(SaveImageCheckBox.ToString());

            // IsChecked.Value requires the box to be checked or unchecked; a null (indeterminate)
            // state throws InvalidOperationException. Image time is listed only when saving images
            // is on.
            if (SaveImageCheckBox.IsChecked.Value)
            {
                sb.AppendLine(ImageTime.ToString());
            }
            // Both tuning entries appear only while the expander is visible in the rendered tree,
            // which also requires the view itself to be shown.
            if (TuningParamsExpander.IsVisible)
            {
                sb.AppendLine(Tuning1Entry.ToString());
                sb.AppendLine(Tuning2Entry.ToString());
            }

            return sb.ToString();
        }
    }
}
