/*
 * Turns a finished oscillation-to-continuous-relaxation analysis into new results files: one
 * holding the relaxation spectrum and, when the spectrum parameters request it, a second holding
 * the retardation spectrum. CreateStep supplies the OscToContinuousRelaxationStep whose computed
 * terms Transform copies into each file, so that step must be analysed before Transform is called.
 */
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Collections.Generic;
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
	public class OscToContinuousRelaxationModel : AnalysisModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="OscToContinuousRelaxationModel"/> class.
		/// </summary>
		public OscToContinuousRelaxationModel(AnalysisModelDefinition definition) : base(definition)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Every step of this model is an OscToContinuousRelaxationStep, which Transform relies on
		/// when it casts Steps[0].
		/// </summary>
		protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
		{
			return new OscToContinuousRelaxationStep(this, stepDefinition);
		}

		public override TransformationResult Transform(IResultsFile fileToTransform)
		{
			List<IResultsFile> resultFiles = new List<IResultsFile>();
			List<string> fileNameModifiers = new List<string>();
			// Each output starts as a clone of the input file with its zones removed. File-level
			// data such as the sample is kept, while the measured zones are replaced by a single
			// spectrum zone at index 0.
			IResultsFile resultsFile = (IResultsFile)((ICloneable)fileToTransform).Clone();
			resultFiles.Add(resultsFile);
			((IResultsFileMain)resultsFile).RemoveAllZones();
			((IResultsFileMain)resultsFile).AddZone(ProcedureType.ContinuousRelaxationSpectrum, ResultsFile.AddDefaultVariables.StandardStored, false, false, false, false);
			(Steps[0] as OscToContinuousRelaxationStep).CopyParametersToStep(((IResultsFileMain)resultsFile)[0]);
			((IResultsZoneMain)((IResultsFileMain)resultsFile)[0]).Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName, Resources.FileNameModifierContinuousRelaxation);
			// Sample notes are extended with the input zone and the options text only when the
			// clone has a sample.
			if (((IHasSample)resultsFile).Sample != null)
			{
				((IHasSample)resultsFile).Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", ((IHasSample)resultsFile).Sample.Notes, InputZoneDescriptor, (Steps[0] as SpectrumStep).InputOptionsText);
			}
			fileNameModifiers.Add(Resources.FileNameModifierContinuousRelaxation);
			// A CalculateOppositeSpectrum value of 1 requests the retardation spectrum as a second
			// file; any other value yields only the relaxation file.
			bool flag = (Steps[0] as SpectrumStep).SpectrumParameters.SpectrumParameters.CalculateOppositeSpectrum == 1;
			if (flag)
			{
				// Cloned again from the original input, because the first clone now holds the
				// relaxation zone.
				resultsFile = (IResultsFile)((ICloneable)fileToTransform).Clone();
				resultFiles.Add(resultsFile);
				((IResultsFileMain)resultsFile).RemoveAllZones();
				((IResultsFileMain)resultsFile).AddZone(ProcedureType.ContinuousRetardationSpectrum, ResultsFile.AddDefaultVariables.StandardStored, false, false, false, false);
				(Steps[0] as OscToContinuousRelaxationStep).CopyOppositeParametersToStep(((IResultsFileMain)resultsFile)[0]);
				((IResultsZoneMain)((IResultsFileMain)resultsFile)[0]).Name = string.Format("{0} {1}", Steps[0].MatrixInputData.StepName, Resources.FileNameModifierContinuousRetardation);
				if (((IHasSample)resultsFile).Sample != null)
				{
					((IHasSample)resultsFile).Sample.Notes = string.Format("{0}\r\n{1}\r\n{2}", ((IHasSample)resultsFile).Sample.Notes, InputZoneDescriptor, (Steps[0] as SpectrumStep).InputOptionsText);
				}
				fileNameModifiers.Add(Resources.FileNameModifierContinuousRetardation);
			}
			// Files and name modifiers are added in the same order, so each modifier pairs with
			// the file at the same position.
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
