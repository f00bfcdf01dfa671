/*
 * Turns a discrete retardation fit into one retardation spectrum file. Transform uses the model's
 * first step and clones the input file. It replaces the clone's zones with a single
 * retardation-spectrum zone and has the step copy its fitted terms and scalars into it. The step
 * must have completed its analysis first, because only stored output values are copied.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    //Creep/Recovery to Discrete Retardation analysis model
    public class CreepToDiscreteRetardationModel : AnalysisModel
    {
        public CreepToDiscreteRetardationModel(AnalysisModelDefinition definition): base(definition)
        {           
        }
        
        /// <summary>
        /// Steps created here are the type that Transform casts Steps[0] to.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepToDiscreteRetardationStep(this, stepDefinition);
        }

        public override TransformationResult Transform(IResultsFile fileToTransform)
        {
            CheckParameter.ForNull(fileToTransform, nameof(fileToTransform));
            List<IResultsFile> transformedResults = new List<IResultsFile>();
            List<string> fileNamePostfixes = new List<string>();
            string resultsLogText = null;
            // A missing or mistyped first step is reported as a failure and leaves the result with
            // no files, no postfixes and no log text.
            var step = Steps[0] as CreepToDiscreteRetardationStep;
            CheckParameter.ForAsFailure(step, nameof(step));
            if (step != null)
            {
                AnalysisMatrixInputData inputData = step.MatrixInputData;
                CheckParameter.ForAsFailure(inputData, nameof(inputData));
                if (inputData != null)
                {
                    // The clone's zones are removed so that the added spectrum zone becomes
                    // newFile[0], which the step then fills.
                    IResultsFile newFile = (IResultsFile)fileToTransform.Clone();
                    transformedResults.Add(newFile);
                    newFile.RemoveAllZones();
                    newFile.AddZone(ProcedureType.RetardationSpectrum, ResultsFile.AddDefaultVariables.StandardStored);
                    step.CopyParametersToStep(newFile[0]);
                    newFile[0].Name = string.Format("{0} {1}", inputData.StepName, Resources.FileNameModifierDiscreteRetardation);
                    if (newFile.Sample != null)
                    {
                        // The input zone descriptor and the input options text are appended to the
                        // existing notes, each on its own line.
                        newFile.Sample.Notes = string.Format(@"{0}{1}{2}", newFile.Sample.Notes, "\r\n" + InputZoneDescriptor + "\r\n", step.InputOptionsText);
                    }
                    fileNamePostfixes.Add(Resources.FileNameModifierDiscreteRetardation);

                    resultsLogText = string.Format(Resources.ResultsLogStepAndAnalysisId, step.MatrixInputData.StepName, Id);
                }
            }

            return new TransformationResult(this, transformedResults, fileNamePostfixes) { AdditionalTextForResultsLog = resultsLogText };
        }

        #region IAnalysisModel interface implementation

        /// <summary>
        /// Transform is allowed for any input; its own checks cover missing step data.
        /// </summary>
        public override bool CanTransform()
        {
            return true;
        }

        #endregion
    }
}
