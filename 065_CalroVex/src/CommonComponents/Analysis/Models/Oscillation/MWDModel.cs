/*
 * Provides an analysis model whose step type is MWDStep and whose transform turns the input
 * results file into a molecular-weight-distribution file. Transform clones the given file,
 * replaces all its zones with one MWD zone, and has the first step fill that zone with the
 * distribution and scalars from its analysis. CopyDistributionToStep writes nothing while the step
 * has no distribution, so the step's analysis or a read must come first for the zone to hold data.
 * The zone name, the sample notes and the results-log text are built from the first step's name
 * and this model's descriptors.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    using System.Collections.Generic;
    using CalroVex.CommonComponents.Analysis.Properties;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    public class MWDModel : AnalysisModel
    {
        /// <summary>
        /// Forwards construction to the base class.
        /// </summary>
        /// <param name="definition">Definition of this instance</param>
        public MWDModel(AnalysisModelDefinition definition)
            :
            base(definition)
        {
        }

        /// <summary>
        /// The overridden method to create an instance of the derived step object.
        /// </summary>
        /// <param name="stepDefinition">Definition to replicate.</param>
        /// <returns>De facto an instance of oscillation step.</returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new MWDStep(this, stepDefinition);
        }

        public override TransformationResult Transform(IResultsFile fileToTransform)
        {
            var results = new List<IResultsFile>();
            var analysisTransformationNames = new List<string>();

            var result = fileToTransform.Clone() as IResultsFile;
            results.Add(result);

            result.RemoveAllZones();
            // After RemoveAllZones this zone is the only one, which is why result[0] below
            // addresses it.
            result.AddZone(ProcedureType.MWD, ResultsFile.AddDefaultVariables.No, false, false, false, false);

            (Steps[0] as MWDStep).CopyDistributionToStep(result[0]);
            // For example, a step named "Step 1" gives a zone name of "Step 1", a space, then the
            // MWD file-name modifier.
            result[0].Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName, Resources.FileNameModifierMWD);
            if (result.Sample != null)
            {
                // The existing notes are kept and extended with the input zone descriptor and the
                // step's option text, each on its own line.
                result.Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", result.Sample.Notes, this.InputZoneDescriptor, (Steps[0] as MWDStep).InputOptionsText);
            }

            analysisTransformationNames.Add(Resources.FileNameModifierMWD);

            var transformationResult = new TransformationResult(this, results, analysisTransformationNames)
                {
                    AdditionalTextForResultsLog = string.Format(Resources.ResultsLogStepAndAnalysisId,
                                              this.Steps[0].MatrixInputData.StepName, this.Id)
                };
            return transformationResult;
        }

        public override bool CanTransform()
        {
            return true;
        }

    }
}
