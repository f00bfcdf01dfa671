/*
 * Displays the strain settings of a DMA conditioning step in WPF, bound to a view model built from
 * the document, the procedure and the limits. ToString builds a single line with no breaks. It
 * holds the labels of the checked mode radios, followed by each visible value field with its
 * units, and every piece is followed by a space.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMACondStrainView.xaml
    /// </summary>
    public partial class DMACondStrainView
    {
        public DMACondStrainView(IResultsDoc    doc,
                                    IProcedure     procedure,
                                    List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent, so it exists when the XAML
            // loads.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure,limits);

            InitializeComponent();
        }

        public override string ToString()
        {
            System.Text.StringBuilder strResult = new System.Text.StringBuilder();
            // The four radios are tested separately, so each checked one adds its label and a
            // trailing space.
            if (ProcedureSetRadio.IsChecked.GetValueOrDefault())
            {
                strResult.Append(ProcedureSetRadio.Content.ToString() + " ");
            }
            if (ProcedureIncrement.IsChecked.GetValueOrDefault())
            {
                strResult.Append(ProcedureIncrement.Content.ToString() + " ");
            }
            if (AutoTensionAmplitudeRadio.IsChecked.GetValueOrDefault())
            {
                strResult.Append(AutoTensionAmplitudeRadio.Content.ToString() + " ");
            }
            if (AutoTensionStrainRadio.IsChecked.GetValueOrDefault())
            {
                strResult.Append(AutoTensionStrainRadio.Content.ToString() + " ");
            }

            // Only visible fields are written, as box text, units and a space; this field takes
            // its units from its Scalar, while the others take them from the control.
            if (DisplacementScalar.IsVisible)
                strResult.Append(DisplacementScalar.TextBoxValue + " " + DisplacementScalar.Scalar.Units + " ");
            if (StrainScalar.IsVisible)
                strResult.Append(StrainScalar.TextBoxValue + " " + StrainScalar.Units + " ");
            if (LinearDisplacementScalar.IsVisible)
                strResult.Append(LinearDisplacementScalar.TextBoxValue + " " + LinearDisplacementScalar.Units + " ");
            if (StrainIncrementScalar.IsVisible)
                strResult.Append(StrainIncrementScalar.TextBoxValue + " " + StrainIncrementScalar.Units + " ");
            // The soak time uses the control's own ToString rather than its box text and units.
            if (SoakTimeScalar.IsVisible)
                strResult.Append(SoakTimeScalar.ToString() + " ");

            return strResult.ToString();
        } 
    } // DMACondStrainView
}
