/*
 * Produces a plain-text summary of the loading conditioning step by appending the ToString text of
 * its on-screen controls in a fixed order. Most entries end with a newline, and a label and its
 * link control share one line, separated by a space. Which controls are included depends on values
 * read from the view model's ValidatableProperties and BooleanProperties and on whether some
 * panels are visible. As a result, the summary lists only the fields that apply to the current
 * settings.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning;

public partial class DHRConditioningLoading : BaseView
{
    public DHRConditioningLoading()
    {
        InitializeComponent();
    }
    public DHRConditioningLoading(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
        IInstrumentAr instrument)
    {
        // The view model is assigned before InitializeComponent so that it already exists when the
        // controls declared for this view are created.
        ViewModel = new BaseDHRStepViewModel(doc, scalars, limits, instrument);
        InitializeComponent();
    }
    public override string ToString()
    {
        var oBuilder = new StringBuilder();
        oBuilder.Append(EnvironmentalControl);
        oBuilder.Append("\n");
        oBuilder.Append(ProcedureGapGapType);
        oBuilder.Append(" ");
        oBuilder.Append(Link_ProcedureGapGapType_L);
        oBuilder.Append("\n");
        // The gap end control is listed only when the gap type value is 2.
        if ((int)ViewModel.ValidatableProperties["ProcedureGapGapType"].ValueAsInt == 2)
        {
            oBuilder.Append(ProcedureGapEnd);
            oBuilder.Append("\n");
        }
        oBuilder.Append(Link_ArProcedureSampleCompressionMode_E);
        oBuilder.Append(" ");
        // Compression modes 1, 2 and 3 each add their own rate or force control, followed by the
        // compression distance. Any other mode writes only the mode link and a trailing space, and
        // the newline appended after this chain closes that line. For example, mode 2 gives the
        // mode link, a space, the rate, a newline, the distance and a newline.
        if ((int)ViewModel.ValidatableProperties["ArProcedureSampleCompressionMode"].ValueAsInt == 1)
        {
            oBuilder.Append(GapHenckyRate);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureSampleCompressionDistance);
        }
        else if ((int)ViewModel.ValidatableProperties["ArProcedureSampleCompressionMode"].ValueAsInt == 2)
        {
            oBuilder.Append(GapRate);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureSampleCompressionDistance);
        }
        else if ((int)ViewModel.ValidatableProperties["ArProcedureSampleCompressionMode"].ValueAsInt == 3)
        {
            oBuilder.Append(GapForce);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureSampleCompressionDistance);
        }
        oBuilder.Append("\n");
        oBuilder.Append(ProcedurePromptChk);
        oBuilder.Append("\n");
        // The pause prompt line appears only while the prompt flag is set.
        if ((bool)ViewModel.BooleanProperties["ProcedureGapPromptFlag"].Value)
        {
            oBuilder.Append(ProcedureGapPausePrompt);
            oBuilder.Append(" ");
            oBuilder.Append(Link_ProcedureGapPausePrompt_L);
            oBuilder.Append("\n");
        }
        // Visibility checks on the acquisition panel, the advanced section and the termination
        // control keep hidden sections out of the summary.
        if ((bool)AcqPanel.IsVisible)
        {
            oBuilder.Append(DataAcqCheck);
            oBuilder.Append("\n");
            if ((bool)ViewModel.BooleanProperties["ProcedureGapAcqOn"].Value)
            {
                // The selected index picks which sampling control is shown. If the index is
                // anything other than 0, 1 or 2, such as when nothing is selected, only a bare
                // newline is written.
                if (Link_ProcedureSamplingRateType_E.SelectedIndex == 0)
                {
                    oBuilder.Append(ProcedureSamplesPerSecond);
                }
                else if (Link_ProcedureSamplingRateType_E.SelectedIndex == 1)
                {
                    oBuilder.Append(ProcedureSecondsPerSample);
                }
                else if (Link_ProcedureSamplingRateType_E.SelectedIndex == 2)
                {
                    oBuilder.Append(ProcedureSamplePoints);
                }
                oBuilder.Append("\n");
            }
            if (((ViewModel) as BaseDHRProcedureViewModel).CameraConnected)
            {
                oBuilder.Append(SaveImageCheck);
                oBuilder.Append("\n");
                // The image time is listed only when a camera is connected and the save-image
                // option is on.
                if ((bool)ViewModel.BooleanProperties["ProcedureSaveImage"].Value)
                {
                    oBuilder.Append(ProcedureImageTime);
                    oBuilder.Append("\n");
                }
            }
        }
        if ((bool)AdvancedExpand.IsVisible)
        {
            oBuilder.Append(MotorChk);
            oBuilder.Append("\n");
            if ((bool)ViewModel.BooleanProperties["ProcedureStdyOscOn"].Value)
            {
                oBuilder.Append(FreqBlock);
                oBuilder.Append("\n");
            }
        }
        if ((bool)StepTermination.IsVisible)
        {
            oBuilder.Append(StepTermination);
            oBuilder.Append("\n");
        }
        return oBuilder.ToString();
    }
}
