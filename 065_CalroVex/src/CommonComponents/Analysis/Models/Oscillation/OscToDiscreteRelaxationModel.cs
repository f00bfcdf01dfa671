/*
 * Turns a finished oscillation-to-discrete-relaxation analysis into a single new results file
 * holding a relaxation spectrum zone. CreateStep supplies the OscToDiscreteRelaxationStep whose
 * results Transform copies into that zone. Transform also names the zone after the input step and
 * adds to the sample notes.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	using Properties;

	public class OscToDiscreteRelaxationModel : AnalysisModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OscToDiscreteRelaxationModel"/> class.
		/// </summary>
		public OscToDiscreteRelaxationModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Every step of this model is an OscToDiscreteRelaxationStep, which Transform relies on
		/// when it casts Steps[0].
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new OscToDiscreteRelaxationStep(this, stepDefinition);
		}

		public override TransformationResult Transform(IResultsFile fileToTransform)
		{
			// Rejects a null file before it is cast and cloned.
			CheckParameter.ForNull(fileToTransform, null);
			List<IResultsFile> resultFiles = new List<IResultsFile>();
			List<string> fileNameModifiers = new List<string>();
			// The clone keeps file-level data such as the sample. RemoveAllZones then drops the
			// measured zones, so the added spectrum zone becomes zone 0.
			IResultsFile resultsFile = (IResultsFile)((ICloneable)fileToTransform).Clone();
			resultFiles.Add(resultsFile);
			((IResultsFileMain)resultsFile).RemoveAllZones();
			((IResultsFileMain)resultsFile).AddZone(ProcedureType.RelaxationSpectrum, ResultsFile.AddDefaultVariables.StandardStored, false, false, false, false);
			(Steps[0] as OscToDiscreteRelaxationStep).CopyParametersToStep(((IResultsFileMain)resultsFile)[0]);
			((IResultsZoneMain)((IResultsFileMain)resultsFile)[0]).Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName, Resources.FileNameModifierDiscreteRelaxation);
			if (((IHasSample)resultsFile).Sample != null)
			{
				((IHasSample)resultsFile).Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", ((IHasSample)resultsFile).Sample.Notes, InputZoneDescriptor, (Steps[0] as SpectrumStep).InputOptionsText);
			}
			fileNameModifiers.Add(Resources.FileNameModifierDiscreteRelaxation);
			// No optional retardation file is produced here, so exactly one file and one matching
			// name modifier are returned.
			TransformationResult result = new TransformationResult(this, resultFiles, fileNameModifiers)
			{
				AdditionalTextForResultsLog = string.Format(Resources.ResultsLogStepAndAnalysisId, Steps[0].MatrixInputData.StepName, Id)
			};
			return result;
		}

		public override bool CanTransform()
		{
			return true;
		}

		#endregion
	}
}
