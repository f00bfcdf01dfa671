/*
 * Builds a plain-text summary of an extensional procedure's settings by appending each control's
 * own text in screen order. The constructor hands the results document, scalars, limits and
 * instrument to a new view model. ToString writes the sample and pre-stretch sections, the
 * extensional mode, the sampling, post-stretch and image sections, then the motor and step blocks.
 * Some sections are added only when their checkbox or radio button is checked.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;


namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherExtensional.xaml
    /// </summary>
    public partial class DHROtherExtensional : BaseView
    {
        public DHROtherExtensional(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument) : base()
        {
            // The view model is assigned before InitializeComponent, so it is already set when the
            // XAML controls are created.
            ViewModel = new DHROtherExtensionalViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// Returns a multi-line description built from the current control states, not from the
        /// view model.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oText = new StringBuilder();

            // Sample Dimensions
            oText.Append(EnvironmentalBlock.ToString());
            oText.AppendLine();
            oText.Append(ProcedureSolidDensity.ToString());
            oText.AppendLine();
            oText.Append(ProcedureMeltDensity.ToString());
            oText.AppendLine();

            // Pre-stretch Box
            oText.Append(PreStretchChk.ToString());
            oText.AppendLine();

            // Pre-stretch Parameters
            if (PreStretchChk.IsChecked.Value)
            {
                oText.Append(ProcedurePrestretchRate.ToString());
                oText.AppendLine();
                oText.Append(Link_ProcedurePrestretchDetails_D.ToString());
                oText.AppendLine();
                oText.Append(Length.ToString());
                oText.AppendLine();
                oText.Append(Time.ToString());
                oText.AppendLine();
                oText.Append(ProcedurePrestretchRelaxation.ToString());
                oText.AppendLine();
            }
            // Extensional Mode
            oText.Append(Link_ProcedureExtensionalControlledVariable_E.ToString());
            // No line break is written between these two parts or after them, so they share one
            // line with the fast-sampling text.
            oText.Append(Link_ARProcedureExtensionalVariable_E.ToString());

            // Fast Sampling
            oText.Append(FastSamplingChk.ToString());
            oText.AppendLine();   
            // Sampling panel - if fast sampling is checked we do not want to display the sampling parameters, otherwise we do
            if (!FastSamplingChk.IsChecked.Value)
            {
                oText.Append(Link_ProcedureSamplingType_D.ToString());
                // The space keeps the sampling-type label and the chosen radio button on the same
                // line.
                oText.Append(" ");
                // Linear Sampling
                if (LinearRadio.IsChecked.Value)
                {
                    oText.Append(LinearRadio.ToString());
                    oText.AppendLine();
                    // Unlike the log branch, no line break follows the rate, so the post-stretch
                    // checkbox text continues on the same line.
                    oText.Append(Link_ARProcedureSamplingRateType_E.ToString());
                }
                // Log Sampling
                else
                {
                    oText.Append(LogRadio.ToString());
                    oText.AppendLine();
                    oText.Append(ProcedureSamplePoints2.ToString());
                    oText.AppendLine();
                }
            }

            // Post-stretch box
            oText.Append(PostStretchChk.ToString());
            oText.AppendLine();

            // Post-stretch Parameters
            if (PostStretchChk.IsChecked.Value)
            {
                oText.Append(ProcedurePoststretchRelaxationTime.ToString());
                oText.AppendLine();
            }

            // Image Capture
            oText.Append(ImageChk.ToString());
            oText.AppendLine();
            if (ImageChk.IsChecked.Value)
            {
                oText.Append(ProcedureImageTime.ToString());
                oText.AppendLine();
            }

            // Motor and step text are appended with no separator and end the result.
            oText.Append(MotorBlock.ToString());
            oText.Append(StepBlock.ToString());
            return oText.ToString();
        }
    }
}
