/*
 * Displays the motor-lock, external-event and PID-override settings of a DMA conditioning step in
 * WPF, bound to a view model built from the document, the procedure and the limits. ToString
 * writes one "label: choice" line per setting group. The motor-lock line appears only while its
 * panel is visible, and the three gain terms appear only when the override box is checked.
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
    /// Interaction logic for DMACondOtherView.xaml
    /// </summary>
    public partial class DMACondOtherView
    {
        public DMACondOtherView(IResultsDoc    doc,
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

            // In WPF, IsVisible is also false when the view itself is not shown, so the motor-lock
            // line drops out of the text whenever the view is off screen.
            if (MotorLockPanel.IsVisible)
            {
                strResult.Append(MotorLockLabel.Content.ToString() + ": ");
                // Anything other than a checked On, including a null state, is reported as Lock.
                if (OnRadio.IsChecked.GetValueOrDefault())
                {
                    strResult.AppendLine(OnRadio.Content.ToString());
                }
                else
                {
                    strResult.AppendLine(LockRadio.Content.ToString());
                }
            }

            strResult.Append(ExternalEventLabel.Content.ToString() + ": ");
            // If neither external radio is checked, only the label and ": " are written, and the
            // next text continues on the same line.
            if (ExternalOffRadio.IsChecked.GetValueOrDefault())
            {
                strResult.AppendLine(ExternalOffRadio.Content.ToString());
            }
            else if (ExternalOnRadio.IsChecked.GetValueOrDefault())
            {
                strResult.AppendLine(ExternalOnRadio.Content.ToString());
            }

            // Each gain term is written through its own control's ToString, one per line.
            if (Link_ProcedureOverridePID_E.IsChecked.GetValueOrDefault())
            {
                strResult.AppendLine(Link_ProcedureOverridePID_E.Content.ToString() + ": True");
                strResult.AppendLine(Pterm.ToString());
                strResult.AppendLine(Iterm.ToString());
                strResult.AppendLine(Dterm.ToString());
            }
            return strResult.ToString();
        }
	} // DMACondOtherView
}
