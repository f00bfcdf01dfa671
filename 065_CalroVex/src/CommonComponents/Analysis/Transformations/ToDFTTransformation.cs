/*
 * Provides a results transformation that runs DFT.OrcheCrossCorrelation on oscillation steps
 * ramped by frequency or temperature whose matrix holds ZoneTimeSeconds. The CanTransform
 * overloads accept a selection only when exactly one step in it qualifies. The interactive
 * Transform shows TransformToDFTForm once and turns the outcome into ToDFTTransformationData,
 * built either from the form or from a default-result provider. It passes that data to the
 * data-driven Transform, which clones the file, processes the chosen steps in the clone and
 * removes every other step.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Transformations;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
	public class ToDFTTransformation : ResultsTransformation
	{
		/// <summary>
		/// A fixed identifier string, marked as not to be localised, unlike the name and file-name
		/// modifier, which come from resources.
		/// </summary>
		[Localizable(false)]
		public override string Type
		{
			get { return @"ToDFTTransformation"; }
		}

		public override string FileNameModifier
		{
			get { return Resources.FileNameModifierWindowCorrelation; }
		}

		public override string TransformationName
		{
			get { return Resources.TransformationNameToDFT; }
		}

		/// <summary>
		/// True only for an Oscillation step with a Frequency or TemperatureRamp ramp type whose
		/// matrix contains ZoneTimeSeconds; any other procedure or ramp returns false without the
		/// matrix being checked.
		/// </summary>
		protected override bool CanTransform(IResultsFile results, int index)
		{
			bool can = false;

			ProcedureType type = results[index].ProcedureType;

			if ((type == ProcedureType.Oscillation && (results[index].RampType == (int)OscillationRampType.Frequency || results[index].RampType == (int)OscillationRampType.TemperatureRamp)))
			{
				can = true;

				var requiredVariables = new List<Guid> { VariableConstants.ZoneTimeSeconds };
				if (!results[index].Matrix.ContainsVariables(requiredVariables)) 
				{
					can = false;
				}
			}

			return can;
		}

		/// <summary>
		/// Counts qualifying steps across all files; two qualifying steps give false, just as zero
		/// do.
		/// </summary>
		public override bool CanTransform(List<IResultsFile> results)
		{
			int count = 0;
			for (int fileIndex = 0; fileIndex < results.Count; fileIndex++)
			{
				IResultsFile file = results[fileIndex];
				for (int stepIndex = 0; stepIndex < file.Count; stepIndex++)
				{
					if (CanTransform(file, stepIndex))
						count++;
				}
			}

			return (count == 1);
		}

		/// <summary>
		/// Applies the same rule to the given step indexes only; a repeated index that qualifies is
		/// counted twice.
		/// </summary>
		public override bool CanTransform(IResultsFile results, List<int> stepIndices)
		{
			int count = 0;
			for (int stepIndex = 0; stepIndex < stepIndices.Count; stepIndex++)
			{
				if (CanTransform(results, stepIndices[stepIndex]))
					count++;
			}
			return (count == 1);
		}

		/// <summary>
		/// Returns an empty list when no steps are given or the dialog result is not OK;
		/// baseFileIndex is always -1 on this path.
		/// </summary>
		public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
		{
			CheckParameter.ForNull(results, null);
			CheckParameter.ForNull(stepIndices, null);

			var list = new List<IResultsFile>();
			baseFileIndex = -1;

			// Create the transformation
			// The dialog should only be displayed once for all the steps

			if (stepIndices.Count > 0)
			{
				// The form is seeded only from the first selected step and YVariable, and its
				// single set of settings is then applied to every selected step.
				using (DialogWrapper<TransformToDFTForm> dialoghwrapper = DialogWrapper.CreateFromForm(new TransformToDFTForm(results[stepIndices[0]], YVariable)))
				{
					(DialogResult result, TransformationDataBase transformationData) = dialoghwrapper.ShowDialog(App.MainForm,
					                                                              (res, dlg) => CreateDataForTransformFromForm(dlg),
					                                                              CreateNoShowDialogDataForTransform);
					if (result == DialogResult.OK)
					{
						list.AddRange(this.Transform(results, stepIndices, transformationData));
						this.GetResultsLogAdditionalText(transformationData);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Runs from stored settings with no UI; a null step list means every step of the clone
		/// that passes CanTransform.
		/// </summary>
		protected override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, TransformationDataBase transformationData)
		{
			CheckParameter.ForNull(results, null);
			var list = new List<IResultsFile>();

			ToDFTTransformationData tdata = (ToDFTTransformationData)transformationData;
			int numberOfPoints = tdata.NumberOfPoints;
			Guid variable1 = tdata.Variable1;
			Guid variable2 = tdata.Variable2;
			bool createVectors = tdata.CreateVectors;
			bool createMagnitudeAndPhase = tdata.CreateMagnitudeAndPhase;

			// All work happens on a clone, so zones are removed from the clone rather than from
			// the input file.
			IResultsFile newFile = results.Clone() as IResultsFile;
			list.Add(newFile);

			if (stepIndices == null)
			{
				stepIndices = new List<int>();
				for (int step = 0; step < newFile.Count; step++)
				{
					if (CanTransform(newFile, step))
						stepIndices.Add(step);
				}
			}

			foreach (int index in stepIndices)
			{
				IResultsZone zone = newFile[index];
				// When limits are active, they are applied to the zone before the correlation
				// runs.
				if (this.LimitsActive)
				{
					ApplyLimits(zone);
				}

				DFT dft = new DFT();
				// Called once per selected step, on that step's matrix within the clone.
				dft.OrcheCrossCorrelation(zone.Matrix, numberOfPoints, 0, variable1, variable2, createVectors, createMagnitudeAndPhase);
			}

			// Remove non-transformed steps
			for (int index = newFile.Count - 1; index >= 0; index--)
			{
				// Walking down from the end keeps lower indexes valid while zones are removed; for
				// example, with four steps and stepIndices {2}, steps 3, 1 and 0 are removed and
				// the old step 2 remains.
				if (!stepIndices.Contains(index))
					newFile.RemoveZone(index);
			}

			return list;
		}

		/// <summary>
		/// Stops at the first qualifying step in file order and runs the dialog flow on that step
		/// alone; returns null, not an empty list, when nothing qualifies.
		/// </summary>
		public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
		{
			CheckParameter.ForNull(results, null);

			baseFileIndex = -1;
			for (int fileIndex = 0; fileIndex < results.Count; fileIndex++)
			{
				IResultsFile file = results[fileIndex];
				for (int stepIndex = 0; stepIndex < file.Count; stepIndex++)
				{
					if (CanTransform(file, stepIndex))
						return Transform(file, new List<int>() {stepIndex}, out baseFileIndex);
				}
			}

			return null;
		}

		/// <summary>
		/// Copies the form's settings into the data object, passing null as the first constructor
		/// argument.
		/// </summary>
		protected override TransformationDataBase CreateDataForTransformFromForm(Form form)
		{
			TransformToDFTForm rDoseForm = (TransformToDFTForm)form;

			ToDFTTransformationData filter = new ToDFTTransformationData(null,
			                                                             rDoseForm.NumberOfPoints,
			                                                             rDoseForm.Variable1,
			                                                             rDoseForm.Variable2,
			                                                             rDoseForm.CreateVectors,
			                                                             rDoseForm.CreateMagnitudeAndPhase);


			return filter;
		}

		/// <summary>
		/// This is the second factory handed to ShowDialog; it takes the result and data from the
		/// registered default-result provider instead of from the form.
		/// </summary>
		protected override (DialogResult,TransformationDataBase) CreateNoShowDialogDataForTransform()
		{
			(DialogResult result, ToDFTTransformationData data) =
				ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.Analysis.ICommon_Analysis_ModalDialogDefaultResultProvider>().Analysis_CommonComponents_Analysis_Transformations_ToDFTTransformationData_CreateNoShowDialogDataForTransform();
			
			return (result, data);
		}
	}
}
