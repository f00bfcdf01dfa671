/*
 * Turns the result of a continuous creep spectrum fit into new results files. Transform takes the
 * model's first step and clones the input file once for each output spectrum. It replaces each
 * clone's zones with a single spectrum zone and has the step fill that zone with its fitted terms
 * and scalars. A retardation file is produced whenever the step and its input data exist, and a
 * relaxation file is added as a second entry only on request. The step must have run its analysis
 * first, because only its stored output values are copied.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;


namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    public class CreepToContinuousRetardationModel : AnalysisModel
    {

        public CreepToContinuousRetardationModel(AnalysisModelDefinition definition): base(definition)
        {           
        }
        
        /// <summary>
        /// Each step definition of this model becomes a continuous retardation step, which is the
        /// type Transform later casts Steps[0] to.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepToContinuousRetardationStep(this, stepDefinition);
        }

        public override TransformationResult Transform(IResultsFile fileToTransform)
        {
            CheckParameter.ForNull(fileToTransform, nameof(fileToTransform));
            List<IResultsFile> transformedResults = new List<IResultsFile>();
            List<string> fileNamePostfixes = new List<string>();
            string resultsLogText = null;
            // Only the first step is used. If it is missing or of another type, the cast gives
            // null, the failure is reported and Transform returns empty lists with no log text.
            var step = Steps[0] as CreepToContinuousRetardationStep;
            CheckParameter.ForAsFailure(step, nameof(step));
            if (step != null)
            {
                AnalysisMatrixInputData inputData = step.MatrixInputData;
                CheckParameter.ForAsFailure(inputData, nameof(inputData));
                if (inputData != null)                   
                {
                    // The clone keeps the input's sample and file data while its zones are
                    // discarded, so the zone added next becomes newFile[0], which the step then
                    // fills.
                    IResultsFile newFile = (IResultsFile)fileToTransform.Clone();
                    transformedResults.Add(newFile);
                    newFile.RemoveAllZones();
                    newFile.AddZone(ProcedureType.ContinuousRetardationSpectrum, ResultsFile.AddDefaultVariables.StandardStored);
                    step.CopyParametersToStep(newFile[0]);
                    newFile[0].Name = string.Format("{0} {1}", inputData.StepName, Resources.FileNameModifierContinuousRetardation);
                    if (newFile.Sample != null)
                    {
                        // The notes grow as the existing notes, a line break, the input zone
                        // descriptor, a line break, then the step's input option text.
                        newFile.Sample.Notes = string.Format(@"{0}{1}{2}", newFile.Sample.Notes, "\r\n" + InputZoneDescriptor + "\r\n", step.InputOptionsText);
                    }
                    // Postfixes are added in the same order as the files, so the nth postfix names
                    // the nth transformed file.
                    fileNamePostfixes.Add(Resources.FileNameModifierContinuousRetardation);

                    // The relaxation file is produced only for the value 1. Any other value
                    // gives a single retardation file.
                    bool isCalculateRelaxn = step.SpectrumParameters.SpectrumParameters.CalculateOppositeSpectrum == 1;

                    if (isCalculateRelaxn)
                    {
                        newFile = (IResultsFile)fileToTransform.Clone();
                        transformedResults.Add(newFile);
                        newFile.RemoveAllZones();
                        newFile.AddZone(ProcedureType.ContinuousRelaxationSpectrum, ResultsFile.AddDefaultVariables.StandardStored);
                        // The relaxation zone is filled from the opposite-spectrum values (the g
                        // terms, their errors and Ge) rather than the retardation terms.
                        step.CopyOppositeParametersToStep(newFile[0]);
                        newFile[0].Name = string.Format("{0} {1}", inputData.StepName, Resources.FileNameModifierContinuousRelaxation);
                        if (newFile.Sample != null)
                        {
                            newFile.Sample.Notes = string.Format(@"{0}{1}{2}", newFile.Sample.Notes, "\r\n" + InputZoneDescriptor + "\r\n", step.InputOptionsText);
                        }
                        fileNamePostfixes.Add(Resources.FileNameModifierContinuousRelaxation);
                    }

                    // Names the source step and this analysis id; it stays null when either check
                    // above fails.
                    resultsLogText = string.Format(Resources.ResultsLogStepAndAnalysisId, step.MatrixInputData.StepName, Id);
                }
            }

            return new TransformationResult(this, transformedResults, fileNamePostfixes) { AdditionalTextForResultsLog = resultsLogText };
        }
        
        #region IAnalysisModel interface implementation

        /// <summary>
        /// Transform is offered for every input; its own checks handle a missing step or missing
        /// input data.
        /// </summary>
        public override bool CanTransform()
        {
            return true;
        }

        #endregion
    }
}
