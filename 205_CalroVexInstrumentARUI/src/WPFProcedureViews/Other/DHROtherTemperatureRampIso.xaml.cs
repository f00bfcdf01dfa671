/*
 * Builds a plain-text summary of a temperature ramp procedure, with an optional iso-force or
 * iso-strain section. The constructor records whether the view is in iso-force mode, creates the
 * iso view model and then loads the XAML. ToString writes the temperature and timing lines and the
 * sampling block. It then adds the force and strain panels and the step block only when WPF
 * reports them visible, with data acquisition between them.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherTemperatureRampIso.xaml
    /// </summary>
    public partial class DHROtherTemperatureRampIso : BaseView
    {
        public DHROtherTemperatureRampIso(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool isIsoForce = true) : base()
        {
            // IsIsoForce defaults to true, is set once before InitializeComponent and cannot
            // change afterwards.
            IsIsoForce = isIsoForce;
            ViewModel = new DHROtherIsoViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }

        /// <summary>
        /// Get-only property, fixed for the life of the view; ToString does not read it.
        /// </summary>
        public bool IsIsoForce { get; }

        public override string ToString()
        {
            StringBuilder oText = new StringBuilder();

            // Temperature
            oText.Append(ProcedureTemperature.Text + " ");                       // Equilibration Temperature            
            if (ProcedureTemperature.IsEnabled)
                oText.Append(ProcedureTemperature.Scalar.Value + " " + ProcedureTemperature.Units + " ");   // Equilibration Temperature
            oText.Append(TempChk.ToString());
            oText.AppendLine();
            // The equilibration time and its checkbox share one line.
            oText.Append(ProcedureEquilibrationTime.ToString() + " " + EquilChk.ToString());
            oText.AppendLine();
            oText.Append(ProcedureTemperatureRampRate.ToString());
            oText.AppendLine();
            oText.Append(ProcedureEndTemperature.ToString());
            oText.AppendLine();
            oText.Append(ProcedureEquilibrationTimeAtEnd.ToString());
            oText.AppendLine();          
            oText.Append(ProcedureEstimatedTime.ToString());
            oText.AppendLine();
            
            
            // Sampling Parameters
            
            oText.Append(SamplingSuper.ToString());
            
            // Isoforce Panel
            if (IsoForcePanel.IsVisible)
            {
                oText.Append(TensionCompressionLabel.ToString() + " ");
                // Tension radio button
                if (TensionRadio.IsChecked.Value)
                {
                    oText.Append(TensionRadio.ToString());
                    oText.AppendLine();
                }
                else
                {
                    oText.Append(CompressionRadio.ToString());
                    oText.AppendLine();
                }
                // The constant selection and the maximum gap change are appended with no separator
                // between them.
                oText.Append(ConstantCombo.ToString());
                oText.Append(ProcedureMaxGapChng.ToString());
                oText.AppendLine();
            }

            // Isostrain Panel
            if (IsoStrainPanel.IsVisible)
            {
                oText.Append(AutoTensionCompressionLabel.ToString() + " ");
                // Tension radio button
                if (AutoTensionRadio.IsChecked.Value)
                {
                    oText.Append(AutoTensionRadio.ToString());
                    oText.AppendLine();
                }
                else
                {
                    oText.Append(AutoCompressionRadio.ToString());
                    oText.AppendLine();
                }
                // No line break follows the axial block, so the data acquisition text continues
                // directly after it.
                oText.Append(AxialSuper.ToString());
            }

            oText.Append(DataAcqBlock.ToString());
            // Step text is included only while the step block is visible.
            if (StepBlock.IsVisible)
            {
                oText.Append(StepBlock.ToString());
            }
            return oText.ToString();
        }
    }
}
