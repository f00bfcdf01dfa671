/*
 * Shows the stress or force settings for a conditioning step and writes its mini view summary. The
 * constructor wraps the results document, procedure and limits pools in a
 * BaseDMAProcedureViewModel before loading the XAML. ToString joins the text of each checked radio
 * button with the value and units of each visible entry field, putting a space after every part.
 */
using System.Windows.Controls;
using System.Text;
using System.Collections.Generic;



using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;



using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMACondStressView.xaml
    /// </summary>
    public partial class DMACondStressView : BaseView
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DMACondStressView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent, so it is already in place
            // when the XAML elements are created.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();

            
        }

        #region Mini View

        /// <summary>
        /// Creates the panel displayed in the mini view
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Every part appended below ends with a space, so a non-empty result keeps a trailing
            // space, and the result is empty when nothing is checked or visible.
            StringBuilder str = new StringBuilder();

            // IsChecked is a nullable bool, so comparing it with true treats the indeterminate
            // null state as unchecked.
            if (ProcedureSetRadio.IsChecked == true)
            {
                str.Append(ProcedureSetRadio.Content.ToString() + " ");
            }

            if (ProcedureIncrement.IsChecked == true)
            {
                str.Append(ProcedureIncrement.Content.ToString() + " ");
            }
            if (ForceRadio.IsChecked == true)
            {
                str.Append(ForceRadio.Content.ToString() + " ");
            }

            if (StressRadio.IsChecked == true)
            {
                str.Append(StressRadio.Content.ToString() + " ");
            }


            // Visibility decides which values are shown, so a hidden field's value is left out of
            // the summary.
            if (ForceScalar.IsVisible)
                str.Append(ForceScalar.TextBoxValue + " " + ForceScalar.Scalar.Units + " ");


            // For example, a checked radio labelled "A" with a visible field holding 5 in units
            // "N" gives "A 5 N ".
            if (StressScalar.IsVisible)
                str.Append(StressScalar.TextBoxValue + " " + StressScalar.Units + " ");

            if (ForceIncrementScalar.IsVisible)
                str.Append(ForceIncrementScalar.TextBoxValue + " " + ForceIncrementScalar.Units + " ");

            if (StressIncrementScalar.IsVisible)
                str.Append(StressIncrementScalar.TextBoxValue + " " + StressIncrementScalar.Units + " ");
           
            // The soak time is written through the control's own ToString rather than as a value
            // plus units.
            if (SoakTimeScalar.IsVisible)
                str.Append(SoakTimeScalar.ToString() + " ");

         
            return str.ToString();


        }
        #endregion
    }
}
