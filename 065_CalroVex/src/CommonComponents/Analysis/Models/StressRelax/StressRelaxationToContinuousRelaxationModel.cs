/*
 * Turns a fitted stress relaxation step into one or two new results files. Transform clones the
 * input file, strips its zones, adds a continuous relaxation spectrum zone and has the first step
 * fill it from its fitted terms. When the step's CalculateOppositeSpectrum option equals 1, a
 * second clone receives a continuous retardation spectrum the same way. Only Steps[0] is read, so
 * its analysis must already have stored a term count and parameters.
 */
using System.Collections.Generic;



using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.StressRelax
{
    public class StressRelaxationToContinuousRelaxationModel : AnalysisModel
    {
        #region Public Interface

        /// <summary>
        /// Constructor for StressRelaxationModel Analysis.
        /// </summary>
        public StressRelaxationToContinuousRelaxationModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        #endregion

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new StressRelaxationToContinuousRelaxationStep(this, stepDefinition);
        }

	public override TransformationResult Transform(IResultsFile fileToTransform)
	    {
	        List<IResultsFile> outputFiles = new List<IResultsFile>();
	        List<string> operationIdentifiers = new List<string>();

	        // The clone carries the input's sample, whose notes are extended below; RemoveAllZones
	        // runs before AddZone so the new spectrum zone is outputFile[0].
	        IResultsFile outputFile = (IResultsFile) fileToTransform.Clone();
	        outputFiles.Add(outputFile);
	        outputFile.RemoveAllZones();
            outputFile.AddZone(ProcedureType.ContinuousRelaxationSpectrum, AddDefaultVariables.No);

            (Steps[0] as StressRelaxationToContinuousRelaxationStep).CopyParametersToStep(outputFile[0]);
            outputFile[0].Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName,
                Resources.FileNameModifierContinuousRelaxation);
            if (outputFile.Sample != null)
            {
                // Appends the input zone descriptor and the step's input options to any existing
                // notes, each on its own CRLF-separated line.
                outputFile.Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", outputFile.Sample.Notes, InputZoneDescriptor,
                    (Steps[0] as SpectrumStep).InputOptionsText);
            }
	        operationIdentifiers.Add(Resources.FileNameModifierContinuousRelaxation);

            var opposite = ((Steps[0] as SpectrumStep).SpectrumParameters.SpectrumParameters.CalculateOppositeSpectrum ==
                            1);
            if (opposite)
            {
                // The retardation file is cloned from the original input again, not from the
                // relaxation output, so the two files are independent.
                outputFile = (IResultsFile) fileToTransform.Clone();
                outputFiles.Add(outputFile);
                outputFile.RemoveAllZones();
                outputFile.AddZone(ProcedureType.ContinuousRetardationSpectrum, AddDefaultVariables.No);

                (Steps[0] as StressRelaxationToContinuousRelaxationStep).CopyOppositeParametersToStep(outputFile[0]);
                outputFile[0].Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName,Resources.FileNameModifierContinuousRetardation);
                if (outputFile.Sample != null)
                {
                    outputFile.Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", outputFile.Sample.Notes, InputZoneDescriptor,
                        (Steps[0] as SpectrumStep).InputOptionsText);
                }
                operationIdentifiers.Add(Resources.FileNameModifierContinuousRetardation);
            }

            // operationIdentifiers stays index-aligned with outputFiles, one entry per file in the
            // same order; the log text combines the input step name with this model's Id.
            var result = new TransformationResult(this, outputFiles, operationIdentifiers) { AdditionalTextForResultsLog = string.Format(Resources.ResultsLogStepAndAnalysisId, Steps[0].MatrixInputData.StepName, Id) };
            return result;
	    }

	    public override bool CanTransform()
	    {
	        return true;
	    }
    }
}
