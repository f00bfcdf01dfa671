/*
 * Turns a fitted stress relaxation step into a single results file holding a discrete relaxation
 * spectrum. Transform clones the input, removes its zones, adds a RelaxationSpectrum zone at index
 * 0 and has Steps[0] fill it through CopyParametersToStep, then names the zone from the input step
 * name plus a fixed modifier. There is no opposite-spectrum branch, so exactly one file and one
 * identifier are returned.
 */
using System.Collections.Generic;


using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.StressRelax
{
    public class StressRelaxationToDiscreteRelaxationModel : AnalysisModel
    {
        #region Public Interface

        /// <summary>
        /// Constructor for StressRelaxationModel Analysis.
        /// </summary>
        public StressRelaxationToDiscreteRelaxationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        #endregion

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new StressRelaxationToDiscreteRelaxationStep(this, stepDefinition);
        }

	public override TransformationResult Transform(IResultsFile fileToTransform)
	    {
	        List<IResultsFile> outputFiles = new List<IResultsFile>();
	        List<string> operationIdentifiers = new List<string>();

	        IResultsFile outputFile = (IResultsFile) fileToTransform.Clone();
	        outputFiles.Add(outputFile);
	        outputFile.RemoveAllZones();
            outputFile.AddZone(ProcedureType.RelaxationSpectrum, AddDefaultVariables.No);

            (Steps[0] as StressRelaxationToDiscreteRelaxationStep).CopyParametersToStep(outputFile[0]);
            outputFile[0].Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName,
                Resources.FileNameModifierDiscreteRelaxation);
            if (outputFile.Sample != null)
            {
                // When a sample exists, its notes gain the input zone descriptor and the step's
                // input options on new CRLF-separated lines.
                outputFile.Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", outputFile.Sample.Notes, InputZoneDescriptor,
                    (Steps[0] as SpectrumStep).InputOptionsText);
            }
	        operationIdentifiers.Add(Resources.FileNameModifierDiscreteRelaxation);

            // The results-log text combines the input step name with this model's Id.
            var result = new TransformationResult(this, outputFiles, operationIdentifiers)
                { AdditionalTextForResultsLog = string.Format(Resources.ResultsLogStepAndAnalysisId, Steps[0].MatrixInputData.StepName, Id) };
            return result;
	    }

	    /// <summary>
	    /// Transform is offered unconditionally; no check of the step state is made here.
	    /// </summary>
	    public override bool CanTransform()
	    {
	        return true;
	    }
    }
}
