/*
 * Holds one Curie-point temperature calibration point of the SA kind: a measured transition
 * temperature (TMelt) set against the standard's reference value (TMeltRef). The measured value
 * comes from a stored onset or endset analysis found by LoadPreviousAnalysis. While it is still
 * NaN, AutoCalc computes it instead, after calculateEndpoints has fitted temperature bounds on
 * weight against uncorrected sample temperature. UseTemp decides whether the point counts, and
 * Merge averages the used points that share a name.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis
{
	public class tempCalSA : tempCalItem, itempCalSA
	{
		CuriePtMatrix curiePtMatrix;

		public const string defaultSampleName = "Trios.TGA.Standard.Alumel";

		const string standardPrefix = "Trios.SA.Standard.";

		public tempCalSA(IResultsFile rf, int zoneIndex, string stdName, DictionarySr<string, SampleStandardItem> theStandards) : base(rf, zoneIndex, stdName, theStandards)
		{
			// NaN marks the point as unmeasured, so IsValid is false and AutoCalc will compute it
			// unless a stored analysis supplies a value first.
			MyHf = TempCalType.SA;
			TMelt = Double.NaN;
		}
		public tempCalSA()
		{
			IsCustom = false;
			MyHf = TempCalType.SA;
		}
		public tempCalSA(string stdName) : base(stdName)
		{
			MyHf = TempCalType.SA;
			TMelt = TMeltRef;
		}
		public static int sortCompare(itempCalSA tci1, itempCalSA tci2)
		{
			return tempCalItem.sortCompare((tempCalSA)tci1, (tempCalSA)tci2);
		}

		public override void LoadPreviousAnalysis(IResultsFile rf)
		{
			IAnalysisDoc ad = rf.Doc != null ? (rf.Doc as IAnalysisDoc) : null;
			if (ad != null)
			{
				// Stops at the first analysis on this zone that yields a temperature. If a model
				// on the right signals lacks the wanted output, TMelt is left NaN, so AutoCalc can
				// still compute it later.
				List<Guid> potentialResults = ad.GetAnalysisIdsFromAnalysedZone(rz.Id);
				foreach (Guid id in potentialResults)
				{
					AnalysisModel model = ad.GetAnalysis(id);
					if (FetchAnalysis(model))
					{
						break;
					}
				}
			}
		}
		public bool FetchAnalysis(AnalysisModel model)
		{
			if (model is Onset2Model)
				return fetchAnalysis(model as Onset2Model);
			else if (model is Endset2Model)
				return fetchAnalysis(model as Endset2Model);
			else
				return false;
		}
		private bool fetchAnalysis(Onset2Model peakInt)
		{
			bool valid = false;
			// Only analyses of weight against uncorrected sample temperature are used. A match
			// clears TMelt first, so a model without an onset output leaves NaN rather than a
			// stale value.
			if (peakInt.AnalysedXVariable == calSignals[0] && peakInt.AnalysedYVariable == calSignals[1])
			{
				TMelt = Double.NaN;
				foreach (AnalysisParameter ap in peakInt.OutputParameters)
				{
					if (ap.Scalar.Id == AnalysisScalarIds.OnsetX)
					{
						TMelt = ap.Scalar.GetNumericValue();
						valid = true;
						break; // only need first one
					}
				}
			}
			return valid;
		}
		private bool fetchAnalysis(Endset2Model peakInt)
		{
			bool valid = false;
			if (peakInt.AnalysedXVariable == calSignals[0] && peakInt.AnalysedYVariable == calSignals[1])
			{
				TMelt = Double.NaN;
				foreach (AnalysisParameter ap in peakInt.OutputParameters)
				{
					if (ap.Scalar.Id == AnalysisScalarIds.EndsetX)
					{
						TMelt = ap.Scalar.GetNumericValue();
						valid = true;
						break; // only need first one
					}
				}
			}
			return valid;
		}
		public override bool AutoCalc()
		{
			bool didCalc = false;
			// A value loaded from a previous analysis makes IsValid true, so the calculation runs
			// only for points that are still unmeasured.
			if (Name != null && !IsValid)
			{
				calculateEndpoints();
				TMelt = AnalysisUtils.CalculateCuriePtTemperature(rz, calSignals[1], calSignals[0], LeftPt[0], RightPt[0], RightPt[1]);
				// This check must come after calculateEndpoints, which sets UseTemp to true on a
				// good fit; a result too far from the reference then overrides that flag.
				if (!isValidTempOffset(TMeltRef, TMelt))
					UseTemp = false;
				didCalc = true;
			}
			return didCalc;
		}

		private bool isValidTempOffset(double tempRef, double tempMeas)
		{
			double offset = Math.Abs(tempRef - tempMeas);
			// The tolerance is 20 degrees for references below 700 and 25 from 700 up. For
			// example, reference 354 with measured 372 gives an offset of 18 and is accepted,
			// while measured 376 gives 22 and is rejected.
			double maxOffset = tempRef < 700 ? 20 : 25;
			return offset < maxOffset;
		}

		private void calculateEndpoints()
		{
			double crudeTMelt = TMeltRef;
			List<Guid> guidColumns = new List<Guid>();
			guidColumns.Add(VariableConstants.ExperimentTimeSeconds);
			guidColumns.Add(calSignals[0]);
			guidColumns.Add(calSignals[1]);
			guidColumns.Add(Guid.Empty);
			guidColumns.Add(Guid.Empty);
			curiePtMatrix = new CuriePtMatrix(rz.Matrix, guidColumns, crudeTMelt, true);

			double fitTLimit, slopeTempLimit;
			// If no limits are found, the point is excluded and fixed windows above the reference
			// are used. For example, reference 354 gives a fit limit of 364 and a slope limit of
			// 374.
			if (!curiePtMatrix.GetTempLimitSlopeLimit(out fitTLimit, out slopeTempLimit, 0.012))
			{
				UseTemp = false;
				fitTLimit = crudeTMelt + 10;
				slopeTempLimit = fitTLimit + 10;
			}
			else
				UseTemp = true;
			LeftPt[0] = curiePtMatrix.GetTempStart();
			RightPt[0] = fitTLimit;
			RightPt[1] = slopeTempLimit;
		}

		public static void FillRow(ResultsMatrix rm, int irow, itempCalSA tci)
		{
			rm.SetValue(VariableConstants.Temperature, irow, tci.TMelt, CalroVex.CommonComponents.ResultsHandler.FromExperiment.Yes);
			rm.SetValue(ThermalVariableConstants.TemperatureOffset, irow, tci.Offset, FromExperiment.Yes);
		}

		public bool IsValid
		{
			get { return !double.IsNaN(TMelt); }
		}
		public double[] LeftPt
		{
			get { return tempLeft; }
		}
		public double[] RightPt
		{
			get { return tempRight; }
		}
		public IAppViewSettings ViewSettings
		{
			get
			{
				return GetViewSettings(TempCalType.SA);
			}
			set
			{
				SetViewSettings(TempCalType.SA, value);
			}
		}
		public Guid AnalysisID
		{
			get
			{
				return GetAnalysisID(TempCalType.SA);
			}
			set
			{
				SetAnalysisID(TempCalType.SA, value);
			}
		}

		private static readonly List<Guid> calSignals = new List<Guid>() { { ThermalVariableConstants.SampleTemperatureUncorrected }, { ThermalVariableConstants.Weight } };

		public static Guid GraphXVar { get { return calSignals[0]; } }  // Temperature
		public static Guid GraphYVar { get { return calSignals[1]; } }  // Weight

		public override bool CheckVariablesPresent()
		{
			List<Guid> guidList = new List<Guid>();
			guidList.AddRange(calSignals);
			return checkVariablesPresent(guidList);
		}

		public override string ToString()
		{
			string s = Name + " TMelt: " + TMelt.ToString("F2") + " TMeltRef: " + TMeltRef.ToString("F2");
			return s;
		}

		public override bool IsUserStandard
		{
			get { return !Name.StartsWith(standardPrefix); }
		}

		protected override void setDefaultUse()
		{
			if (!IsValid)
				UseTemp = IsValid;
		}

		public void Merge(List<itempCalSA> fullList)
		{
			int count = 0;
			double totalMass = 0;
			// Averages TMelt and SampleMass over the used entries that carry this name. For
			// example, 354.0 and 356.0 give 355.0. With no match, TMelt is left at 0 and UseTemp
			// is unchanged.
			TMelt = 0;
			foreach (itempCalSA tci in fullList)
			{
				if (tci.Name == Name && tci.UseTemp)
				{
					count++;
					TMelt += tci.TMelt;
					totalMass += tci.SampleMass;
				}
			}
			if (count > 0)
			{
				TMelt /= count;
				SampleMass = totalMass / count;
				UseTemp = true;
			}
		}
		public object Clone()
		{
			tempCalSA clone = new tempCalSA();
			clone.materialName = Name;
			clone.TMelt = TMelt;
			clone.TMeltRef = TMeltRef;
			return clone;
		}
		public void WrapCuriePtMatrix(IResultsFile rf)
		{
			if (curiePtMatrix != null)
				curiePtMatrix.WrapMatrix(rf, Name);
		}

	}
}
