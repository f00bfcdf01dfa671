/*
 * Holds one TGA Curie-point temperature calibration point: a measured transition temperature TMelt
 * compared with the standard's reference TMeltRef, whose difference is the Offset that FillRow
 * writes. TMelt is taken from a stored onset or endset analysis of weight against uncorrected
 * sample temperature. While it is still NaN, AutoCalc computes it after calculateEndpoints has
 * fitted temperature bounds with a CuriePtMatrix. UseTemp decides whether the point counts, and
 * Merge collapses the used points of one standard into their average.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.Analysis
{
	public class tempCalTGA : tempCalItem, itempCalTGA, IWritable, ILegacyFormatReadable
	{
		/// <summary>
		/// Null until calculateEndpoints runs, so WrapCuriePtMatrix does nothing for points whose
		/// value came from a stored analysis.
		/// </summary>
		CuriePtMatrix curiePtMatrix;

		public const string defaultSampleName = "Trios.TGA.Standard.Alumel";

		const string standardPrefix = "Trios.TGA.Standard.";

		public tempCalTGA(IResultsFile rf, int zoneIndex, string stdName, DictionarySr<string, SampleStandardItem> theStandards) : base(rf, zoneIndex, stdName, theStandards)
		{
			MyHf = TempCalType.TGA;
			TMelt = Double.NaN;
		}
		public tempCalTGA()
		{
			IsCustom = false;
			MyHf = TempCalType.TGA;
		}
		public tempCalTGA(string stdName) : base(stdName)
		{
			MyHf = TempCalType.TGA;
			// Setting measured equal to reference gives an Offset of 0 until real data replaces
			// TMelt.
			TMelt = TMeltRef;
		}
		public static int sortCompare(itempCalTGA tci1, itempCalTGA tci2)
		{
			// The casts throw InvalidCastException if either argument is some other itempCalTGA
			// implementation.
			return tempCalItem.sortCompare((tempCalTGA)tci1, (tempCalTGA)tci2);
		}

		public override void LoadPreviousAnalysis(IResultsFile rf)
		{
			IAnalysisDoc ad = rf.Doc != null ? (rf.Doc as IAnalysisDoc) : null;
			if (ad != null)
			{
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
			// Any other model type returns false, so LoadPreviousAnalysis moves on to the next
			// analysis on the zone.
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
						// Endset models supply the temperature from their EndsetX output, while
						// onset models supply it from OnsetX.
						TMelt = ap.Scalar.GetNumericValue();
						valid = true;
						break;							// only need first one
					}
				}
			}
			return valid;
		}
		public override bool AutoCalc()
		{
			bool didCalc = false;
			if (Name != null && !IsValid)
			{
				calculateEndpoints();
				TMelt = AnalysisUtils.CalculateCuriePtTemperature(rz, calSignals[1], calSignals[0], LeftPt[0], RightPt[0], RightPt[1]);
				if (!isValidTempOffset(TMeltRef, TMelt))
					UseTemp = false;
				didCalc = true;
			}
			return didCalc;
		}

		private bool isValidTempOffset(double tempRef, double tempMeas)
		{
			double offset = Math.Abs(tempRef - tempMeas);
			double maxOffset = tempRef < 700 ? 20 : 25;
			return offset < maxOffset;
		}

		private void calculateEndpoints()
		{
			double crudeTMelt = TMeltRef;
			List<Guid> guidColumns = new List<Guid>();
			// The columns are time, uncorrected sample temperature and weight, followed by two
			// empty slots. The reference temperature serves as the first guess for the transition.
			guidColumns.Add(VariableConstants.ExperimentTimeSeconds);
			guidColumns.Add(calSignals[0]);
			guidColumns.Add(calSignals[1]);
			guidColumns.Add(Guid.Empty);
			guidColumns.Add(Guid.Empty);
			curiePtMatrix = new CuriePtMatrix(rz.Matrix, guidColumns, crudeTMelt, true);

			double fitTLimit, slopeTempLimit;
			if (!curiePtMatrix.GetTempLimitSlopeLimit(out fitTLimit, out slopeTempLimit, 0.012))
			{
				// A failed fit excludes the point. For a reference of 770, the fallback window
				// ends at 780 for the fit and at 790 for the slope.
				UseTemp = false;
				fitTLimit = crudeTMelt + 10;
				slopeTempLimit = fitTLimit + 10;
			}
			else
				UseTemp = true;
			// The start and the two right limits feed CalculateCuriePtTemperature in AutoCalc,
			// which passes weight before temperature.
			LeftPt[0] = curiePtMatrix.GetTempStart();
			RightPt[0] = fitTLimit;
			RightPt[1] = slopeTempLimit;
		}

		public static void FillRow(ResultsMatrix rm, int irow, itempCalTGA tci)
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
				return GetViewSettings(TempCalType.TGA);
			}
			set
			{
				SetViewSettings(TempCalType.TGA, value);
			}
		}
		public Guid AnalysisID
		{
			get
			{
				return GetAnalysisID(TempCalType.TGA);
			}
			set
			{
				SetAnalysisID(TempCalType.TGA, value);
			}
		}

		private static readonly List<Guid> calSignals = new List<Guid>() { { ThermalVariableConstants.SampleTemperatureUncorrected }, { ThermalVariableConstants.Weight } };

		public static Guid GraphXVar { get { return calSignals[0]; } }  // Temperature
		public static Guid GraphYVar { get { return calSignals[1]; } }  // Weight

		public override double Offset
		{
			// The offset is positive when the measurement reads low. For example, reference 354.0
			// with measured 351.5 gives an offset of 2.5.
			get { return TMeltRef - TMelt; }
		}

		public override bool CheckVariablesPresent()
		{
			List<Guid> guidList = new List<Guid>();
			guidList.AddRange(calSignals);
			return checkVariablesPresent(guidList);
		}

		public override string ToString()
		{
			// A point not yet measured prints NaN for TMelt.
			string s = Name + " TMelt: " + TMelt.ToString("F2") + " TMeltRef: " + TMeltRef.ToString("F2");
			return s;
		}

		public override bool IsUserStandard
		{
			get { return !Name.StartsWith(standardPrefix); }
		}

		protected override void setDefaultUse()
		{
			// Only clears UseTemp for unmeasured points; valid points keep their current flag.
			if (!IsValid)
				UseTemp = IsValid;
		}

		public void Merge(List<itempCalTGA> fullList)
		{
			int count = 0;
			double totalMass = 0;
			// TMelt is reset before summing, so this item's earlier value counts only if the item
			// itself is in the list with UseTemp set. For example, three used entries of 769, 771
			// and 773 average to 771.
			TMelt = 0;
			foreach (itempCalTGA tci in fullList)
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
			// Only the name and the two temperatures are carried over; the use flag, sample mass,
			// endpoints and fitted matrix are not.
			tempCalTGA clone = new tempCalTGA();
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
