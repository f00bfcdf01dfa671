/*
 * Builds rate-constant results from thermal analysis kinetics. A file qualifies when it has the
 * source procedure and ramp and one of three kinetics models whose reaction model is at or below
 * FlynnWall. Each Transform shows the parameter dialog once. If the dialog returns true, it
 * produces one new results file per input by copying the model's kinetics into the shared KinParam
 * and writing temperature, rate constant and half-life columns over the chosen temperature sweep.
 * KinParam carries the dialog's sweep settings into every file, while its kinetics values are
 * replaced for each file in which a model is found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
	public class KineticsRateConstTransformation : ThermalTransformBase
	{
		#region ResultsTransformation Overrides

		[System.ComponentModel.Localizable(false)]
		public override string Type
		{
			get { return "KineticsRateConstTransformation"; }
		}

		public override string FileNameModifier
		{
			get { return Resources.FileNameModifierKineticsRateConst; }
		}

		public override string TransformationName
		{
			get { return Resources.TransformationNameRateConstConversion; }
		}

		protected override bool HasForm
		{
			get { return true; }
		}

		protected override Form CreateForm()
		{
			return new KineticsRateConstTransformForm(this);
		}

		protected override ProcedureType SourceProcType
		{
			get { return ProcedureType.AnalysisThermal; }
		}

		/// <summary>
		/// Returns true once any listed model found in the file has an IHasKinetics step whose
		/// ReactionModel is at or below FlynnWall in enum order.
		/// </summary>
		protected override bool CanTransform(IResultsFile results, int index)
		{
			if (analysisHelper.HasProcRamp(results, SourceProcType, SourceRampType))
			{
				foreach (Guid model in ModelList)
				{
					if (analysisHelper.TryGetModelGivenId(results, model, out var thisModel))
					{
						if (thisModel.Step is IHasKinetics kin && kin.ReactionModel <= ReactionModel.FlynnWall)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Every file must qualify, and an empty list returns true. For each file, only the first
		/// listed model actually found decides, because the loop breaks after it whether or not
		/// that model qualifies.
		/// </summary>
		public override bool CanTransform(List<IResultsFile> results)
		{
			foreach (IResultsFile rf in results)
			{
				if (analysisHelper.HasProcRamp(rf, SourceProcType, SourceRampType))
				{
					var hasSource = false;
					foreach (var model in ModelList)
						if (analysisHelper.TryGetModelGivenId(rf, model, out AnalysisModel thisModel))
						{
							if (thisModel.Step is IHasKinetics kin && kin.ReactionModel <= ReactionModel.FlynnWall)
							{
								hasSource = true;
							}
							break;
						}

					if (!hasSource)
						return false;
				}
				else
					return false;
			}
			return true;
		}

		protected override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices)
		{
			List<IResultsFile> transforms = new List<IResultsFile>();

			if (queryForm())
			{
				var rateConstRF = doRateConstant(rf);
				if (rateConstRF != null)
					transforms.Add(rateConstRF);
			}

			return transforms;
		}

		/// <summary>
		/// The base file index is 0 here, and a dialog that is not accepted gives an empty list.
		/// </summary>
		public override List<IResultsFile> Transform(IResultsFile rf, List<int> stepIndices, out int baseFileIndex)
		{
			baseFileIndex = 0;
			List<IResultsFile> transforms = new List<IResultsFile>();

			if (queryForm())
			{
				var rateConstRF = doRateConstant(rf);
				if (rateConstRF != null)
					transforms.Add(rateConstRF);
			}

			return transforms;
		}

		public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
		{
			List<IResultsFile> transforms = new List<IResultsFile>();
			baseFileIndex = 0;

			if (queryForm())
			{
				foreach (IResultsFile rf in results)
				{
					var rateConstRF = doRateConstant(rf);
					if (rateConstRF != null)
						transforms.Add(rateConstRF);
				}

				AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";
			}

			return transforms;
		}

		protected override List<Guid> ModelList
		{
			get {return conversionModelSource;}
		}

		#endregion ResultsTransformation Overrides

		private bool queryForm()
		{
			// Opens the parameter dialog through the modal-dialog wrapper. The wrapper is handed a
			// factory for the form, the call that lets the form fill KinParam, and a delegate that
			// asks the registered default-result provider for a result.
			return CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.ShowDialog<KineticsRateConstTransformForm, KineticsParameters, bool>(
				() => (KineticsRateConstTransformForm)CreateForm(),
				(dlg, kinParam) => dlg.QueryForm(kinParam),
				kinParam => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Common.Analysis.ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_ThermalTransforms_KineticsRateConstTransformation_GetResultsForQueryForm(kinParam),
				KinParam);
		}

		/// <summary>
		/// stepIndex is passed unchanged to the model lookup. The bool from fetchKinetics is not
		/// checked, so when no model is found, the kinetics already held in KinParam are used.
		/// </summary>
		private IResultsFile doRateConstant(IResultsFile rfSrc, int stepIndex = -1)
		{
			KineticsHelper.fetchKinetics(rfSrc, KinParam, conversionModelSource, stepIndex);

			IResultsFile rfRC = new AnalysisResultsFile(false, true); // zones will be added for each file
			addRateConstants(rfRC, KinParam.InitialTemp, KinParam.FinalTemp, KinParam.NumPoints);

			AdditionalTextForResultsLog = "This is my AdditionalTextForResultsLog";

			return rfRC;
		}

		private void addRateConstants(IResultsFile rf, double tempStart, double tempEnd, int numPts)
		{
			// Tags the new zone with the DSC kinetics procedure and the rate-constant ramp type;
			// its matrix edits run inside a transaction on the zone.
			IResultsZone rz = ((IResultsFileMain)rf).AddZone(ProcedureType.DSCKinetics);
			((IResultsZoneMain)rz).RampType = (int)AnalysisThermalRampType.RateConst;
			using (Transaction.On(rz))
			{
				ResultsMatrix rm = ((IResultsZoneMain)rz).Matrix;
				((IResultsZoneMain)rz).Name = "Kinetics Rate";
				foreach (Guid id in rateConstVariables)
					rm.AddVariable(id);

				// With one point or fewer the step is 0, so a single row holds tempStart; zero
				// points writes no rows.
				rm.PointCount = numPts;
				// The step divides by one less than the point count, so the end temperature itself
				// is reached: 100 to 200 with 101 points gives 100, 101 … 200.
				double dTemp = numPts > 1 ? (tempEnd - tempStart) / (numPts - 1) : 0.0;

				// The indices are looked up after the variables are added, following the
				// Temperature, RateConstant, HalfLife order of rateConstVariables.
				int idxTemp = rm.GetVariableIndex(rateConstVariables[0]);
				int idxRateConst = rm.GetVariableIndex(rateConstVariables[1]);
				int idxHalfLife = rm.GetVariableIndex(rateConstVariables[2]);

				for (int i = 0; i < numPts; i++)
				{
					var thisTemp = tempStart + i * dTemp;
					var rateConst = KineticsHelper.RateConstant(KinParam, thisTemp);
					// Half-life uses the first-order form ln 2 / k, so k = 0.01 gives about 69.3.
					var halfLife = mlnPtFive / rateConst;
					rm.SetValue(idxTemp, i, thisTemp, FromExperiment.No);
					rm.SetValue(idxRateConst, i, rateConst, FromExperiment.No);
					rm.SetValue(idxHalfLife, i, halfLife, FromExperiment.No);
				}
			}
		}

		protected KineticsParameters KinParam = new KineticsParameters();

		/// <summary>
		/// The order matters: fetchKinetics takes the first of these models that it finds in a
		/// file.
		/// </summary>
		private readonly List<Guid> conversionModelSource = new List<Guid>
		{AnalysisModels.ASTMKinetics, AnalysisModels.Arrhenius, AnalysisModels.FlynnWallKinetics};

		private readonly Guid[] rateConstVariables = new Guid[]
			{VariableConstants.Temperature, AnalysisThermalVariableConstants.RateConstant, AnalysisThermalVariableConstants.HalfLife};
		/// <summary>
		/// −ln 0.5 equals ln 2, about 0.693.
		/// </summary>
		private readonly double mlnPtFive = -Math.Log(0.5);
	}
}
