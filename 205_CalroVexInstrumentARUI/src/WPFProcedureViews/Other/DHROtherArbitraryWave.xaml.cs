/*
 * Builds a plain-text listing of the settings shown on an arbitrary-wave procedure view. The
 * parameterless constructor only loads the XAML. The four-argument constructor first creates a
 * DHROtherArbitraryWaveViewModel from the results doc, scalars, limits and instrument, and then
 * loads the XAML. ToString reads the named controls from top to bottom and uses each control's own
 * ToString text. It writes a row only for each wave whose check box is ticked, so between zero and
 * six wave rows appear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherArbitraryWave.xaml
    /// </summary>
    public partial class DHROtherArbitraryWave : BaseView
    {
        #region Construction
        /// <summary>
        /// Constructor is public to allow the XAML to use it
        /// Constructs a new DHROtherArbitraryWave user control
        /// </summary>
        public DHROtherArbitraryWave()
        {
            // Only loads the XAML; this constructor creates no view model.
            this.InitializeComponent();
        }
        /// <summary>
        /// Constructs the view with a new view model.
        /// </summary>
        /// <param name="doc">currently displayed results doc</param>
        /// <param name="scalars">a collection of all the returned scalars</param>
        /// <param name="limits">a collection of the defined limits</param>
        /// <param name="instrument">instance of the current instrument</param>
        public DHROtherArbitraryWave(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is set before InitializeComponent, so it already exists when the
            // XAML-defined controls are created.
            this.ViewModel = new DHROtherArbitraryWaveViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        #endregion

        #region Public Overrride
        /// <summary>
        /// Returns a string representation of the controls located on the view.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The output follows the view's layout: environment block, linear combo, column
            // headers, the ticked wave rows, rate divider and rate, the optional other-wave box,
            // then the step termination block.
            StringBuilder sb = new StringBuilder();
            sb.Append(this.EnvironmentalBlock.ToString());
            sb.AppendLine();
            sb.Append(this.LinearCombo.ToString());
            sb.AppendLine();

            // The literal runs of spaces here and in each wave row are fixed widths, not padding
            // worked out from the control text, so the columns line up only roughly.
            sb.Append(Header1.ToString());
            sb.Append("                     ");
            sb.Append(Header2.ToString());
            sb.AppendLine();

            // IsChecked is a nullable bool and .Value throws InvalidOperationException when it is
            // null, so each wave check box must hold true or false here. A row is the label, then
            // the equation text, then the time text; for example, with only waves 1 and 3 ticked,
            // just those two rows are written.
            if (Wave1Chk.IsChecked.Value)
            {
                sb.Append("Wave 1");
                sb.Append("    ");
                sb.Append(Wave1Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave1Time.ToString());
                sb.AppendLine();
            }
            if (Wave2Chk.IsChecked.Value)
            {
                sb.Append("Wave 2");
                sb.Append("    ");
                sb.Append(Wave2Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave2Time.ToString());
                sb.AppendLine();
            }
            if (Wave3Chk.IsChecked.Value)
            {
                sb.Append("Wave 3");
                sb.Append("    ");
                sb.Append(Wave3Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave3Time.ToString());
                sb.AppendLine();
            }
            if (Wave4Chk.IsChecked.Value)
            {
                sb.Append("Wave 4");
                sb.Append("    ");
                sb.Append(Wave4Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave4Time.ToString());
                sb.AppendLine();
            }
            if (Wave5Chk.IsChecked.Value)
            {
                sb.Append("Wave 5");
                sb.Append("    ");
                sb.Append(Wave5Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave5Time.ToString());
                sb.AppendLine();
            }
            if (Wave6Chk.IsChecked.Value)
            {
                sb.Append("Wave 6");
                sb.Append("    ");
                sb.Append(Wave6Equation.ToString());
                sb.Append("           ");
                sb.Append(Wave6Time.ToString());
                sb.AppendLine();
            }
            // The rate divider label and the rate combo share one line, joined by a single space.
            sb.Append(Link_ArProcedureArbyWaveRateDivider_D.ToString());
            sb.Append(" ");
            sb.Append(WaveRateCombo.ToString());
            sb.AppendLine();
            // The other-wave check box is listed only while it is visible. WPF also reports
            // IsVisible as false when an ancestor is hidden or the view is not yet shown.
            if (OtherWaveChk.IsVisible)
            {
                sb.Append(OtherWaveChk.ToString());
                sb.AppendLine();
            }
            // No AppendLine follows, so the result ends with the termination block's own text.
            sb.Append(this.StepTerminationBlock.ToString());
            return sb.ToString();
        }
        #endregion
    }
}
