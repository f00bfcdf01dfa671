/*
 * Produces a plain-text summary of the magneto conditioning step by appending the ToString text of
 * its controls. The test type splits the output into a basic layout and an advanced layout. Within
 * the advanced layout, the burst type and the wave type decide which further fields appear.
 * Newlines are placed so that each control ends up on its own line.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning;

public partial class DHRConditioningMagneto : BaseView
{
    public DHRConditioningMagneto()
    {
        InitializeComponent();
    }
    public DHRConditioningMagneto(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits,
        IInstrumentAr instrument)
    {
        ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
        InitializeComponent();
    }
    public override string ToString()
    {
        var oBuilder = new StringBuilder();
        oBuilder.Append(DemagnetizeChk);
        oBuilder.Append("\n");
        // A test type of exactly 0 selects the basic layout, and any other value selects the
        // advanced one.
        if (((IValidatableProperty)ViewModel.ValidatableProperties["ArProcedureMRTestType"]).DoubleValue == 0)
        {
            oBuilder.Append(BasicRadio);
            oBuilder.Append("\n");
            oBuilder.Append(ArProcedureMRField);
            oBuilder.Append("\n");
            oBuilder.Append(ArProcedureMRACField);
            oBuilder.Append("\n");
            oBuilder.Append(ArProcedureMRFrequency);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureHVDelayTime);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureHVOnTime);
            oBuilder.Append("\n");
            // No newline follows this control, so in the basic layout the returned text ends with
            // the motor trigger checkbox.
            oBuilder.Append(MotorTrigChk);
        }
        else
        {
            oBuilder.Append(AdvancedRadio);
            oBuilder.Append("\n");
            oBuilder.Append(ProcedureERWaveType);
            oBuilder.Append(" ");
            oBuilder.Append(Link_ProcedureERWaveType__L);
            oBuilder.Append("\n");
            // The second field is appended without a newline. Each burst branch below starts with
            // its own newline to end that line.
            oBuilder.Append(ArProcedureMRField2);
            // Burst type 1 lists the ranges, timings, burst delay and burst count. Burst type 0
            // lists only the single field and frequency. Any other value adds neither, leaving
            // just the newline appended after the branches.
            if ((int)ViewModel.ValidatableProperties["ProcedureERBurstType"].ValueAsInt == 1)
            {
                oBuilder.Append("\n");
                oBuilder.Append(ArProcedureMREndField);
                oBuilder.Append("\n");
                oBuilder.Append(ArProcedureMRBurstEndField);
                oBuilder.Append("\n");
                oBuilder.Append(ConditioningMagnetoRange);
                oBuilder.Append("\n");
                oBuilder.Append(MagnetoFreqRange);
                oBuilder.Append("\n");
                oBuilder.Append(ProcedureHVDelayTime2);
                oBuilder.Append("\n");
                oBuilder.Append(ProcedureHVOnTime2);
                oBuilder.Append("\n");
                oBuilder.Append(ProcedureERBurstDelay);
                oBuilder.Append("\n");
                oBuilder.Append(ProcedureERBurstTypeSpecifyBurstCountRadio);
                oBuilder.Append("\n");
                oBuilder.Append(ProcedureERBurstCount);
                oBuilder.Append("\n");
                // The duty cycle is included only for wave type values above 4. For example, 5
                // adds it and 4 does not.
                if ((int)ViewModel.ValidatableProperties["ProcedureERWaveType"].ValueAsInt > 4)
                {
                    oBuilder.Append(ProcedureERDutyCycle);
                    oBuilder.Append("\n");
                }
                oBuilder.Append(BurstTypeChk);
            }
            else if ((int)ViewModel.ValidatableProperties["ProcedureERBurstType"].ValueAsInt == 0)
            {
                oBuilder.Append("\n");
                oBuilder.Append(ConditioningMagnetoField);
                oBuilder.Append("\n");
                oBuilder.Append(MagnetoFreqField);
            }
            oBuilder.Append("\n");
            // The continuous radio is written only while it is checked, so in the advanced layout
            // the text ends either with that entry or with a bare newline.
            if ((bool)ProcedureERBurstTypeContinuousRadio.IsChecked)
            {
                oBuilder.Append(ProcedureERBurstTypeContinuousRadio);
                oBuilder.Append("\n");
            }
        }
        return oBuilder.ToString();
    }
}
