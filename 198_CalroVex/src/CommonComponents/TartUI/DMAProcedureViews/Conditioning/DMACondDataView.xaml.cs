/*
 * Displays the on/off setting of a DMA conditioning step in WPF, bound to a view model built from
 * the results document, the procedure and the limits. ToString renders the chosen settings as
 * text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMACondDataView.xaml
    /// </summary>
    public partial class DMACondDataView
    {
        public DMACondDataView(IResultsDoc   doc,
                                    IProcedure    procedure,
                                    List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent runs, so it already exists
            // when the XAML loads.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure,limits);
            InitializeComponent();
        }

        public override string ToString()
        {
            System.Text.StringBuilder strResult = new System.Text.StringBuilder();
            strResult.Append(DataStorageTitle.Content.ToString());
            // The title and the choice share one line: Append adds no line break and AppendLine
            // ends the line. An unchecked or null OnRadio state writes the Off label.
            if (OnRadio.IsChecked.GetValueOrDefault())
            {
                strResult.AppendLine(OnRadio.Content.ToString());
            }
            else
            {
                strResult.AppendLine(OffRadio.Content.ToString());   
            }
            // The interval line is added only when On is chosen.
            if (OnRadio.IsChecked.GetValueOrDefault())
            {
                strResult.AppendLine(SamplingIntervalLabel.ToString());
            }
            return strResult.ToString();
        }
	} // DMACondDataView
}
