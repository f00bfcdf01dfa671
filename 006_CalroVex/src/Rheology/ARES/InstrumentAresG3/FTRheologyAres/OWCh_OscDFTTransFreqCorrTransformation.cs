using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using CalroVex.Common.Analysis;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.FTRheology;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Rheology.Common.RheologyGeneral.FTRheology;

using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.Utils;
using RampType = CalroVex.ISLCode.RampType;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
	public class OWCh_OscDFTTransFreqCorrTransformation : ResultsTransformation, IRealTimeTransform
	{
		private Guid lossVariable = new Guid();
		private Guid storageVariable = new Guid();
		private Guid displacementVariable = new Guid();
		private Guid torqueForceVariable = new Guid();

		[Localizable(false)]
		public override string Type
		{
			get { return "OWCh_OscDFTTransFreqCorrTransformation"; }
		}

		public override string FileNameModifier
		{
			get { return "-owch"; }
		}

		public override string TransformationName
		{
			get { return "OWCh Oscillation Transform (DFT)"; }
		}

		public override ResultsDocDefaultViews DefaultViews
		{
			get { return new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Equivalent); }
		}

		protected override bool HasForm
		{
			get { return false; }
		}

		/// <summary>
		/// The Sigma correction to convert units
		/// </summary>
		private double stressConstant { get; set; }

		/// <summary>
		/// The Gamma correction to convert units.
		/// </summary>
		private double strainConstant { get; set; }

		protected override bool CanTransform(IResultsFile results, int index)
		{
			bool retFlag = false;

			// Only OscillationFT zones with a cyclic chirp or ChirpRotT ramp qualify. They also
			// need stress, strain and zone time, either as plain variables or as their
			// equivalents.
			ProcedureType prcType = ((results as IResultsFileMain)[index] as IResultsZoneMain).ProcedureType;
			var rampType = ((results as IResultsFileMain)[index] as IResultsZoneMain).RampType;

			// special case to allow this transform when an individual FTRheo transform is created.
			if (prcType == ProcedureType.OscillationFT && ((RampType) rampType == RampType.TimeRampCyclicChirp || (RampType) rampType == RampType.ChirpRotT))
			{
				var chirpVars = new List<Guid>() { VariableConstants.ShearStress, VariableConstants.Strain, VariableConstants.ZoneTimeSeconds };
				var equilChirpVars = new List<Guid> { VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, true), VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, true), VariableConstants.ZoneTimeSeconds };
				if (((results as IResultsFileMain)[index] as IResultsZoneMain).Matrix.ContainsVariables(chirpVars) || ((results as IResultsFileMain)[index] as IResultsZoneMain).Matrix.ContainsVariables(equilChirpVars))
				{
					retFlag = true; // for FT-Rheo conversion
					return retFlag;
				}
			}
			return retFlag;
		}

		protected override List<IResultsFile> Transform(IResultsFile sourceResults, List<int> stepIndices)
		{
			CheckParameter.ForNull(sourceResults, null);

			var retFiles = new List<IResultsFile>();

			// A null list means every zone that passes CanTransform is processed.
			if (stepIndices == null)
			{
				stepIndices = new List<int>();
				for (int i = 0; i < (sourceResults as IResultsFileMain).Count; ++i)
				{
					if (!CanTransform(sourceResults, i))
						continue;
					stepIndices.Add(i);
				}
			}

			var dts = new DataTransformSettings()
			{
				OWChLogFlag = 1,
				OWChPoints = 20,
				OWChPtsPerDecade = 10,
				OWChIncrementRadS = 1.0,
				OWChSweepType = 0
			};
			var frm = new OWCh_ToOscillationForm();
			// If the form is cancelled, an empty list is returned and nothing is cloned.
			if (!frm.HandleForm(sourceResults, stepIndices, ref dts))
				return retFiles;

			/// get reloaded settings 
			var dtsList = frm.DtsList;
			var newResults = sourceResults.Clone() as IResultsFile;
			int origCount = (newResults as IResultsFileMain).Count;
			retFiles.Add(newResults);

			var sourceGeometry = (newResults as IHasGeometry).Geometry as RheologyGeometry;
			CheckParameter.ForNull(sourceGeometry, null);

			int resIndex = 0;
			foreach (int i in stepIndices)
			{
				// This is the chirp zone inside the clone. It is the source of the calculation,
				// and the new step built from it is the destination.
				IResultsZone destinationStep = (newResults as IResultsFileMain)[i];

				// dtsList is read by position within stepIndices, not by zone index. resIndex is
				// also advanced when a step is skipped, which keeps the settings matched to their
				// steps.
				var settings = dtsList[resIndex];

				IResultsZone step = (this as IRealTimeTransform).CreateNewStep(newResults, destinationStep);

				// In FFT mode the frequencies come from the transform, so the requested list is
				// left empty. In DFT mode an empty list means the step is skipped.
				var frequencies = settings.OWChFFTMode ? new List<double>() : FTRheoHelpers.BuildFrequencies(settings);
				if (!settings.OWChFFTMode && frequencies.Count == 0)
				{
					resIndex++;
					continue;
				}

				calculateOWChFreqSweep(isOnline: false, sourceStep: destinationStep, step, sourceGeometry, frequencies, nameType: ZoneNameType.None, sendToOverlay: false, dts: settings);
				resIndex++;
			}

			// Zones are removed from the highest index down so that each RemoveZone leaves the
			// lower indices unchanged. The steps added by CreateNewStep come after origCount, so
			// only the transformed steps stay in the returned file.
			for (int i = origCount - 1; i >= 0; i--)
				(newResults as IResultsFileMain).RemoveZone(i);

			return retFiles;
		}
		#region IRealTimeTransform-like Functions
		bool IRealTimeTransform.CanTransform(IResultsFile results, int index)
		{
			return DataTransformSettings.Instance.IsOWChEnabled;
		}
		IResultsZone IRealTimeTransform.CreateNewStep(IResultsFile newResults, IResultsZone sourceStep)
		{
			bool traceFlag = false;

			var step = (newResults as IResultsFileMain).AddZone(
				ProcedureType.Oscillation, // G3 has no way of creating a step of different type then file, using a time sweep for FreqSweep
				AddDefaultVariables.No, 
				false, 
				false, 
				false,
				false);

			(step as IResultsZoneMain).RampType = (int)OscillationRampType.Time;
			(step as IResultsZoneMain).Name = $"{(sourceStep as IResultsZoneMain).Name} {FileNameModifier}";
			(step as IResultsZoneEx).UseGenericCalculator = true;
			var matrix = (step as IResultsZoneMain).Matrix;

			// These constants are cached on the instance and read later by calculateOWChFreqSweep.
			// CreateNewStep must therefore run for a step before that step is calculated.
			stressConstant = FTRheoGeometryHelpers.GetStressConstant(sourceStep);
			strainConstant = FTRheoGeometryHelpers.GetStrainConstant(sourceStep);
			matrix.AddVariable(RheologyVariableConstants.ZonePointIndex);
			matrix.AddVariable(VariableConstants.Temperature);
			matrix.AddVariable(VariableConstants.Gap);
			matrix.AddVariable(VariableConstants.AngularFrequency);
			matrix.AddVariable(VariableConstants.OscillatoryStrain);
			matrix.AddVariable(VariableConstants.OscillatoryStress);
			matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
			matrix.AddVariable(VariableConstants.DynNormalForce);
			matrix.AddVariable(VariableConstants.NormalForce);
			matrix.AddVariable(TartVariableConstants.AxialForceAvg);

			matrix.AddVariable(VariableConstants.ZoneTimeSeconds);
			matrix.AddVariable(TartVariableConstants.AresG2InstrumentStatusBits);
			matrix.AddVariable(TartVariableConstants.Bitflags2Data);
			matrix.AddVariable(TartVariableConstants.AresG2GasType);
			matrix.AddVariable(TartVariableConstants.AresG2TransducerRange);

			// The chosen variable Guids are also cached on the instance and used as column keys in
			// calculateOWChFreqSweep. They are refreshed on each call.
			storageVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, traceFlag);
			(step as IResultsZoneMain).Matrix.AddVariable(storageVariable);
			lossVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, traceFlag);
			(step as IResultsZoneMain).Matrix.AddVariable(lossVariable);
			displacementVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.OscillatoryDisplacement, traceFlag);
			matrix.AddVariable(displacementVariable);
			torqueForceVariable = VariablesManager.Instance.GetEquivalent(VariableConstants.OscillatoryTorque, traceFlag);
			matrix.AddVariable(torqueForceVariable);

			(step as IResultsZoneMain).Matrix.AddAvailableCalculatedVariables();

			return step;
		}

		/// <summary>
		/// Called during real-time analysis to perform the transformation.
		/// If the DataTransformSettings fails to find an OWCh Transform then this should return false.
		/// </summary>
		public bool DoTransform(IResultsZone sourceStep, IResultsZone destinationStep)
		{
			// check for results event settings
			if (!DataTransformSettings.Instance.IsOWChEnabled)
				return false;
			var sourceGeometry = ((sourceStep as IResultsZoneMain).File as IHasGeometry).Geometry as RheologyGeometry;
			CheckParameter.ForNull(sourceGeometry, null);
			// This second check makes the method return false instead of continuing when the
			// geometry is missing or is not a RheologyGeometry.
			if (sourceGeometry == null)
				return false;

			// reload the transform settings to be sure we are always using the most recent settings
			var dts = DataTransformSettings.Instance;
			var frequencies = dts.OWChFFTMode ? new List<double>() : FTRheoHelpers.BuildFrequencies();
			if (!dts.OWChFFTMode && frequencies.Count == 0)
				return false;

			// Clear chirp and baseline if required
			if (dts.ClearChirp)
			{
				// Use the ZoneDeleteMgr as it handles xml and realtime versions of results
				ZoneDeleteMgr.MarkForDelete(((IResultsZoneMain)sourceStep).File, sourceStep);
				// The zone before the chirp is deleted only when it is an OscillationFT zone with
				// a Time ramp, which is treated as the baseline.
				var prevBaseline = findPreviousBaseline(sourceStep);
				if (prevBaseline != null)
				{
					ZoneDeleteMgr.MarkForDelete(((IResultsZoneMain)sourceStep).File, prevBaseline);
				}
			}

			var status = calculateOWChFreqSweep(isOnline: true, sourceStep, destinationStep, sourceGeometry, frequencies, (ZoneNameType)dts.OWChSweepType, sendToOverlay: true, dts);

			// Earlier views are removed only after the new sweep has been calculated and sent to
			// the overlay.
			TransformViewWrangler.RemovePreviousViews(sourceStep);

			return status;
		}
		#endregion IRealTimeTransform-like Functions

		#region Static Functions
		/// <summary>
		/// Average a list of data values (Complex).
		/// </summary>
		private static Complex AverageValues(List<Complex> data)
		{
			var avg = new Complex(0, 0);
			foreach (var datum in data)
			{
				avg += datum;
			}
			avg /= data.Count;
			return avg;
		}

		/// <summary>
		/// Average a list of data values (double).
		/// </summary>
		private static double AverageValues(List<double> data)
		{
			var avg = 0.0;
			foreach (var datum in data)
			{
				avg += datum;
			}
			// An empty list divides by zero, which for double gives NaN.
			avg /= data.Count;
			return avg;
		}

		///<summary>
		///Build the frequency ranges (lower bound, reference frequency, upper bound) used to reduce data to logarithmic spacing.
		///</summary>
		///<param name = "omegaList">The list of frequency input points.</param>
		///<returns>A list of tuples holding the lower bound, the reference frequency and the upper bound of each range.</returns>
		private static List<Tuple<double, double, double>> GetReductionFrequencyRanges(List<double> omegaList)
		{
			// Build the ranges for the frequencies of the first decade
			var decadeFreqs = buildDecadeFrequencyList(omegaList);
			// Adding ten times the first frequency closes the first decade, so its top point is
			// also used as a range centre.
			decadeFreqs.Add(decadeFreqs[0] * 10);
			var freqRanges = new List<Tuple<double, double, double>>();

			foreach (var freq in decadeFreqs)
			{
				var freqValueOneDecade = Math.Max(omegaList.First(), Math.Min(omegaList.Last(), freq));
				// The half width is half the first frequency and grows tenfold per decade. For
				// example, with a first frequency of 1, the range around 3 is (2.5, 3, 3.5), and
				// in the next decade the range around 30 is (25, 30, 35). Each bound is clamped to
				// the data limits.
				var freqRangeOneDecade = decadeFreqs[0] / 2;
				freqRanges.Add(new Tuple<double, double, double>(Math.Max(omegaList.First(), freqValueOneDecade - freqRangeOneDecade), freqValueOneDecade, Math.Min(omegaList.Last(), freqValueOneDecade + freqRangeOneDecade)));
			}

			// loop through the rest of frequencies to build the ranges
			int previousIndex = -1, lastDataIndex = omegaList.Count - 1;
			var decadeMultiplier = 10.0;
			// The loop stops once the nearest index stops advancing, which happens when clamping
			// to the last frequency repeats it, or when the index is negative. This guarantees the
			// loop ends.
			while (previousIndex < lastDataIndex)
			{
				foreach (var freq in decadeFreqs.GetRange(1, decadeFreqs.Count - 1))
				{
					// The GetRange skips decadeFreqs[0], whose tenfold value equals the added top
					// point of the previous decade.
					var freqValue = Math.Max(omegaList.First(), Math.Min(omegaList.Last(), freq * decadeMultiplier));
					var freqRange = decadeMultiplier * (decadeFreqs[0] / 2);
					freqRanges.Add(new Tuple<double, double, double>(Math.Max(omegaList.First(), freqValue - freqRange), freqValue, Math.Min(omegaList.Last(), freqValue + freqRange)));

					var pointsIndex = getClosestIndex(omegaList, freqValue);
					if (pointsIndex < 0 || pointsIndex == previousIndex)
					{
						previousIndex = lastDataIndex + 1;
						break;
					}
					else
					{
						previousIndex = pointsIndex;
					}
				}

				decadeMultiplier *= 10;
			}
			return freqRanges;
		}
		#region Reduce logarithmic frequency points (with averaging)
		///<summary>
		///Create a list of logarithmically spaced frequencies with sub-decade data reduced to a single value.
		///Sub-decade frequencies are combined by averaging data values across each decade below one frequency per decade.
		///</summary>
		///<param name = "omegaList">The list of frequency input points.</param>
		///<param name = "data">The list of data input points corresponding to omegaList.</param>
		///<returns>A tuple containing a list of reduced frequency values and corresponding averaged data values.</returns>
		private static Tuple<List<double>, Complex[]> ReduceToLogSpacingBins(List<double> omegaList, ref Complex[] data, bool doAveraging)
		{
			// Convert the data into a list for easier manipulation
			var dataList = new List<Complex>(data);

			var frequencies = new List<double>();
			var returnData = new List<Complex>();

			// Get the frequency ranges that we're going to convert the data into
			var freqRanges = GetReductionFrequencyRanges(omegaList);

			foreach (var range in freqRanges)
			{
				// find the index range of the data, exclusive of the lowest frequency
				int fIndex0 = getClosestIndexGreaterThan(omegaList, range.Item1);
				int fIndex = getClosestIndex(omegaList, range.Item2);
				int fIndex1 = getClosestIndexLessThan(omegaList, range.Item3);

				// push the reference frequency into the frequencies return
				frequencies.Add(omegaList[fIndex]);

				// check to see if there are frequencies in-between the nearest neighbors, and do averaging
				if ((fIndex1 >= fIndex0) & doAveraging)
				{
					var datum = dataList.GetRange(fIndex0, fIndex1 - fIndex0 + 1);
					returnData.Add(AverageValues(datum));
				}
				else
				{
					// default to nearest neighbor
					returnData.Add(dataList[fIndex]);
				}
			}

			return new Tuple<List<double>, Complex[]>(frequencies, returnData.ToArray());
		}

		///<summary>
		///Create a list of logarithmically spaced frequencies with sub-decade data reduced to a single value.
		///Sub-decade frequencies are combined by averaging data values across each decade below one frequency per decade.
		///</summary>
		///<param name = "omegaList">The list of frequency input points.</param>
		///<param name = "data">The list of data input points corresponding to omegaList.</param>
		///<returns>A tuple containing a list of reduced frequency values and corresponding averaged data values.</returns>
		private static Tuple<List<double>, double[]> ReduceToLogSpacingBins(List<double> omegaList, ref double[] data, bool doAveraging)
		{
			// Convert the data into a list for easier manipulation
			var dataList = new List<double>(data);

			var frequencies = new List<double>();
			var returnData = new List<double>();

			// Get the frequency ranges that we're going to convert the data into
			var freqRanges = GetReductionFrequencyRanges(omegaList);

			foreach (var range in freqRanges)
			{
				// find the index range of the data, exclusive of the lowest frequency
				int fIndex0 = getClosestIndexGreaterThan(omegaList, range.Item1);
				int fIndex = getClosestIndex(omegaList, range.Item2);
				int fIndex1 = getClosestIndexLessThan(omegaList, range.Item3);

				// push the reference frequency into the frequencies return
				frequencies.Add(omegaList[fIndex]);

				// check to see if there are frequencies in-between the nearest neighbors, and do averaging
				if ((fIndex1 >= fIndex0) & doAveraging)
				{
					var datum = dataList.GetRange(fIndex0, fIndex1 - fIndex0 + 1);
					returnData.Add(AverageValues(datum));
				}
				else
				{
					// default to nearest neighbor
					returnData.Add(dataList[fIndex]);
				}
			}

			return new Tuple<List<double>, double[]>(frequencies, returnData.ToArray());
		}

		/// <summary>
		/// Local function to find the closest value to a list
		/// </summary>
		private static int getClosestIndex(List<double> list, double value)
		{
			// see if the list contains the value already
			var index = list.BinarySearch(value);
			if (index < 0)
				index = ~index;
			if (index == 0)
				return 0;
			if (index >= list.Count)
				return list.Count - 1;
			var d0 = Math.Abs(list[index] - value);
			var d1 = Math.Abs(list[index - 1] - value);
			// On a tie the lower index wins, because the comparison is strict.
			return d0 < d1 ? index : index - 1;
		}
		private static int getClosestIndexGreaterThan(List<double> list, double value)
		{
			// see if the list contains the value already
			var index = list.BinarySearch(value);
			if (index < 0)
				index = ~index;
			if (index == 0)
				return 0;
			if (index >= list.Count)
				return list.Count - 1;
			// An exact match returns that index, so the lower bound is inclusive in this case.
			// Results are clamped to the valid index range.
			return index;
		}
		private static int getClosestIndexLessThan(List<double> list, double value)
		{
			// see if the list contains the value already
			var index = list.BinarySearch(value);
			if (index < 0)
				index = ~index;
			if (index == 0)
				return 0;
			if (index >= list.Count)
				return list.Count - 1;
			// This returns the index at or below the value. An exact match is kept, and otherwise
			// the step goes back one from the insertion point.
			if (list[index] == value)
				return index;
			return index - 1;
		}
		/// <summary>
		/// Create a list of the frequencies which lie within one decade of the first frequency.
		/// </summary>
		private static List<double> buildDecadeFrequencyList(List<double> freqList)
		{
			var result = new List<double>();
			var initialFrequency = freqList[0];
			var lastFreqMin = (float)(10.0 * initialFrequency);
			// The loop compares freqList[i-1], so the last entry is never examined. For example,
			// [1, 2, 5, 10, 20] gives [1, 2, 5]. The comparison is done in float, so values that
			// round to the limit count as reaching it.
			for (int i = 1; i < freqList.Count; ++i)
			{
				var iCompareValue = (float)freqList[i-1];
				if (iCompareValue >= lastFreqMin)
					break;
				result.Add(freqList[i-1]);
			}
			return result;
		}

		#endregion Reduce logarithmic frequency points (with averaging)
		#endregion Static Functions
	
		private bool calculateOWChFreqSweep(bool isOnline, IResultsZone sourceStep, IResultsZone destinationStep, RheologyGeometry geometry, List<double> frequencies, ZoneNameType nameType, bool sendToOverlay, DataTransformSettings dts)
		{
			CheckParameter.ForNull(geometry, null);
			if (geometry == null)
				return false;

			if (!dts.OWChFFTMode && frequencies.Count == 0)
				return false;

			var geometryInertia = geometry.Inertia;
			var transducerInertia = FTRheoHelpers.TransducerInertiaMass(sourceStep);
			var inertia = geometryInertia + transducerInertia;
			var sigmaCorr = geometry.StressConstant;
			var geoCompliance = geometry.Compliance + geometry.LowerCompliance;
			var compliance = FTRheoHelpers.InstrumentCompliance(sourceStep) + geoCompliance;
			var taylor = FTRheoHelpers.StrainFactor(sourceStep);
			// This combines compliance and strain factor, divided by the stress constant, into one
			// factor per torque unit used in the loop below.
			var complianceTimesTaylor = compliance * taylor / sigmaCorr;
			var minFrequency = dts.OWChMinFreq;
			var maxFrequency = dts.OWChMaxFreq;

			// check for inverted range
			if (minFrequency > maxFrequency)
			{
				var d = maxFrequency;
				maxFrequency = minFrequency;
				minFrequency = d;
			}

			// we need to enforce limits for the raw data
			if (LimitsActive)
				ApplyLimits(sourceStep);
		
			var destinationMatrix = (destinationStep as IResultsZoneMain).Matrix;
			var sourceMatrix = (sourceStep as IResultsZoneMain).Matrix;

			int startOfChirpIndex = FTRheoHelpers.GetChirpStartIndex(sourceStep, dts.OWChBaselineStart);

			int instrumentStatus = sourceMatrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, startOfChirpIndex);
			// Bits 2 and 3 of the status word are shifted down into a value from 0 to 3. For
			// example, a status of 13 (binary 1101) gives 3.
			int gap = (instrumentStatus & 12) >> 2;
			int bits2 = sourceMatrix.ContainsVariable(TartVariableConstants.Bitflags2Data) ? sourceMatrix.GetInt(TartVariableConstants.Bitflags2Data, startOfChirpIndex) : 0;
			int gasType = sourceMatrix.ContainsVariable(TartVariableConstants.AresG2GasType) ? sourceMatrix.GetInt(TartVariableConstants.AresG2GasType, startOfChirpIndex) : 0;

			// The span is measured from point 1, not point 0, to the last point, and is divided by
			// the PointCount - 2 intervals between them. For example, 1001 points with times 0.001
			// to 1.000 s give 0.999 / 999 = 0.001 s.
			var chirpDurationFiltered = sourceMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, sourceMatrix.PointCount - 1) - sourceMatrix.GetDouble(VariableConstants.ZoneTimeSeconds, 1);
			var sampleInterval = chirpDurationFiltered / (sourceMatrix.PointCount - 2);

			if (dts.OWChFFTMode)
			{
				// In FFT mode the interval is rounded to 7 decimal places before it is passed on.
				sampleInterval = Math.Round(sampleInterval, 7);
			}

			var isLinear = FTRheoHelpers.IsLinearTest(sourceStep);
			var averageTemp = FTRheoHelpers.GetAverageTemp(sourceStep);
			var timeStamp = FTRheoHelpers.GetAverageTime(sourceStep);
			// ChirpTime is latched only the first time a new chirp count is seen. Later zones of
			// the same chirp share it, and ZoneTimeSeconds is measured from it.
			if (dts.ChirpCount > dts.LastChirpCount)
			{
				dts.LastChirpCount = dts.ChirpCount;
				dts.ChirpTime = timeStamp;
			}
			var zoneTime = dts.ChirpTime;
			var avgGap = FTRheoHelpers.GetAverageGap(sourceStep);
			var avgNormForce = FTRheoHelpers.GetAverageNormalForce(sourceStep);
			var avgAxialForce = FTRheoHelpers.GetAverageAxialForce(sourceStep);
			var initAxialForce = FTRheoHelpers.GetInitialChirpAxialForce(sourceStep);
			double sampleDensity = ((((sourceStep as IResultsZoneMain).File as IHasSample).Sample as SampleAresG2) as RheologySample).SampleDensity;
			var stressGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.ShearStress, isLinear);
			var strainGuid = VariablesManager.Instance.GetEquivalent(VariableConstants.Strain, isLinear);
			var transComplVariable = TartVariableConstants.TransComplData;

			// The ideal displacement is passed by ref to whichever processor runs, so that
			// processor may replace it.
			var expectedIntData = AresChirpModel.GetIdealDisplacement(sourceMatrix.PointCount, sampleInterval, dts.OWChBaselineStart, dts.OWChBaselineEnd, dts.OWChMinFreq, dts.OWChMaxFreq, dts.OWChMaxFrequencyFraction, dts.OWChTaperPercentage, dts.OWChPhaseShift);

			List<double> outFrequencies;
			Complex[] torqueFreqDomain;
			Complex[] displacementFreqDomain;
			Complex[] kernel;
			Complex[] ACoeff;

			if (dts.OWChFFTMode)
			{
				var fftResults = OWChChirpFftProcessor.TryCompute(
					sourceMatrix,
					strainGuid,
					stressGuid,
					transComplVariable,
					ref expectedIntData,
					minFrequency,
					maxFrequency,
					sampleInterval,
					dts.OWChBaselineStart,
					dts.OWChBaselineEnd,
					out outFrequencies,
					out displacementFreqDomain,
					out torqueFreqDomain,
					out kernel,
					out ACoeff);

				if (!fftResults)
					return false;
			}
			else
			{
				outFrequencies = frequencies;

				var chirpProcessor = new DFTEx();
				var chirpResult = chirpProcessor.TransformChirp(frequencies, sampleInterval, sourceMatrix, strainGuid, stressGuid, transComplVariable, ref expectedIntData, dts.OWChBaselineStart, dts.OWChBaselineEnd, dts.OWChMinFreq, dts.OWChMaxFreq);
				displacementFreqDomain = chirpResult.Item1;
				torqueFreqDomain = chirpResult.Item2;
				kernel = chirpResult.Item3;
				ACoeff = chirpResult.Item4;
			}
			// The spline phase correction is applied only while the helper reports valid data. NaN
			// results leave the torque as it is.
			var phaseHelper = new SplinePhaseHelper(sourceStep, isOnline);
			for (int j = 0; j < outFrequencies.Count; j++)
			{
				double omega = outFrequencies[j];
				// The inertia torque grows with omega squared and is scaled by the kernel. It must
				// be removed before the compliance step below, which uses the corrected torque.
				var tqCalib = inertia * omega * omega * sigmaCorr;
				torqueFreqDomain[j].Real -= kernel[j].Real * tqCalib;
				torqueFreqDomain[j].Imag -= kernel[j].Imag * tqCalib;

				// This compliance correction subtracts the displacement taken up by the instrument
				// and geometry compliance. It uses the torque after the inertia correction.
				displacementFreqDomain[j].Real -= complianceTimesTaylor * torqueFreqDomain[j].Real;
				displacementFreqDomain[j].Imag -= complianceTimesTaylor * torqueFreqDomain[j].Imag;

				// calculate complex modulus at this frequency step
				if (phaseHelper.IsValid)
				{
					var torqueCorrected = new Complex(torqueFreqDomain[j].Real, torqueFreqDomain[j].Imag);
					double amplitudeCorrTq;
					double phaseCorrTq;
					phaseHelper.PhaseCorrectionTq(omega, out phaseCorrTq, out amplitudeCorrTq);

					if (!double.IsNaN(phaseCorrTq) && !double.IsNaN(amplitudeCorrTq))
					{
						// apply correction to torque
						torqueCorrected.Real *= amplitudeCorrTq;
						torqueCorrected.Imag *= amplitudeCorrTq;

						// The sign is flipped so that the correction is subtracted from the
						// measured phase.
						phaseCorrTq *= -1; //scale the phase correction to dataer phase angle (eqn phi_data = phi_measured - phi_correction

						var phaseCorrection = new Complex(Math.Cos(phaseCorrTq), Math.Sin(phaseCorrTq));
						torqueCorrected *= phaseCorrection;
						torqueFreqDomain[j] = torqueCorrected;
					}
				}

				// fluid inertia correction
				var aRatio = torqueFreqDomain[j].Modulus / displacementFreqDomain[j].Modulus;
				var phiI = -FluidInertiaCorrection.PhaseShift(avgGap, sampleDensity, omega, aRatio);
				// When the phase shift is zero, multiplying by cos 0 + i sin 0 would leave the
				// torque unchanged, so the step is skipped.
				if (phiI != 0)
				{
					// only need to do this math when we have to
					var fluidInertiaCorr = new Complex(Math.Cos(phiI), Math.Sin(phiI));
					torqueFreqDomain[j] *= fluidInertiaCorr; // multiply torque phasor by fluid inertia phasor
				}
			}

			// All rheology can be caculated from the torque and strain signals.
		
			// frequency correction does not work high frequency mode (strain transformed data too sensitive to high frequency noise which boosts high frequency points)
			// separate transform and frequency correction only used to generate strain signal

			// Now that the frequency amplitude corrections have been removed, we can do a deconvolution to remove the chirp kernel.  Fourier domain convolution is multiplication, deconvolution is division - this is what is being done here.
			// Do not need phase correction, because both the kernel and displacement are constructed with the zero phase condition (the phase has been removed from frequency domain).
			var omegaList = outFrequencies;
			var displacementsDeconvolved = new Complex[outFrequencies.Count];
			var strainsDeconvolved = new double[outFrequencies.Count];
			var torqueDeconvolved = new double[outFrequencies.Count];
			for (int ii = 0; ii < outFrequencies.Count; ii++)
			{
				double omega = outFrequencies[ii];
				double amplitude = AresChirpModel.GetAmplitudeAtFrequency(omega, sourceMatrix.PointCount, sampleInterval, dts.OWChBaselineStart, dts.OWChBaselineEnd, dts.OWChMinFreq, dts.OWChMaxFreq, dts.OWChMaxFrequencyFraction, dts.OWChTaperPercentage, dts.OWChPhaseShift);
				// This scales each bin to the ideal chirp amplitude at that frequency. A zero
				// ACoeff modulus gives an infinite correction.
				double correction = amplitude / ACoeff[ii].Modulus;

				torqueDeconvolved[ii] = correction * torqueFreqDomain[ii].Modulus;
				strainsDeconvolved[ii] = correction * displacementFreqDomain[ii].Modulus;
				// The complex ratio of torque to displacement gives the modulus. The real part is
				// written as storage and the imaginary part as loss.
				displacementsDeconvolved[ii] = torqueFreqDomain[ii] / displacementFreqDomain[ii];
			}

			// Bin reduction applies only in FFT mode, where each bin frequency comes from the data
			// rather than a requested list.
			bool reduceBins = dts.OWChFFTMode && dts.OWChCombineFFTbins != 0;
			if (reduceBins)
			{
				// All three arrays are reduced against the same omegaList, so their bins line up.
				// The reduced frequencies are taken from the first call only.
				var transResultReduced = ReduceToLogSpacingBins(omegaList, ref displacementsDeconvolved, doAveraging: true);
				var strainResultReduced = ReduceToLogSpacingBins(omegaList, ref strainsDeconvolved, doAveraging: true);
				var torqueResultReduced = ReduceToLogSpacingBins(omegaList, ref torqueDeconvolved, doAveraging: true);
				outFrequencies = transResultReduced.Item1;
				displacementsDeconvolved = transResultReduced.Item2;
				strainsDeconvolved = strainResultReduced.Item2;
				torqueDeconvolved = torqueResultReduced.Item2;
			}

			// frequency corrected data in small signal
			for (int ii = 0; ii < outFrequencies.Count; ii++)
			{
				double omega = outFrequencies[ii];

				// Add a new data point to the destination
				destinationMatrix.AddPoint();

				// set the zone independent variables
				destinationMatrix.SetValue(RheologyVariableConstants.ZonePointIndex, ii, ii, FromExperiment.Yes);
				// When a conversion constant is zero, NaN is written instead of dividing.
				destinationMatrix.SetValue(displacementVariable, ii, strainConstant != 0.0 ? strainsDeconvolved[ii] / strainConstant : double.NaN, FromExperiment.Yes);
				destinationMatrix.SetValue(torqueForceVariable, ii, stressConstant != 0.0 ? torqueDeconvolved[ii] / stressConstant : double.NaN, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.OscillatoryStrain, ii, strainsDeconvolved[ii], FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.OscillatoryStress, ii, torqueDeconvolved[ii], FromExperiment.Yes);
				destinationMatrix.SetValue(lossVariable, ii, displacementsDeconvolved[ii].Imag, FromExperiment.Yes);
				destinationMatrix.SetValue(storageVariable, ii, displacementsDeconvolved[ii].Real, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.Temperature, ii, averageTemp, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.Gap, ii, avgGap, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.ExperimentTimeSeconds, ii, timeStamp, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.ZoneTimeSeconds, ii, timeStamp - zoneTime, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.AngularFrequency, ii, omega, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.DynNormalForce, ii, avgNormForce, FromExperiment.Yes);
				destinationMatrix.SetValue(VariableConstants.NormalForce, ii, initAxialForce, FromExperiment.Yes);
				destinationMatrix.SetValue(TartVariableConstants.AxialForceAvg, ii, avgAxialForce, FromExperiment.Yes);
				destinationMatrix.SetValue(TartVariableConstants.AresG2InstrumentStatusBits, ii, instrumentStatus, FromExperiment.Yes);
				destinationMatrix.SetValue(TartVariableConstants.Bitflags2Data, ii, bits2, FromExperiment.Yes); // also needed for FFT intervals determination
				destinationMatrix.SetValue(TartVariableConstants.AresG2TransducerRange, ii, gap, FromExperiment.Yes);
				destinationMatrix.SetValue(TartVariableConstants.AresG2GasType, ii, gasType, FromExperiment.Yes);
			}

			// The zone name is always rebuilt as a time sweep step name, because the new step is
			// created with that procedure and ramp type.
			var resultsZoneName = AnalysisZoneNamer.ZoneParameter(sourceMatrix.Zone, nameType);
			(destinationStep as IResultsZoneMain).Name = AnalysisZoneNamer.BuildZoneName(ProcedureType.Oscillation, (int)OscillationRampType.Time, (sourceMatrix.Zone as IResultsZoneMain).StepIndex, resultsZoneName);
		
			if (sendToOverlay)
				TransformViewWrangler.SendToOverlayGraph(sourceStep, destinationStep);

			return true;
		}

		private IResultsZone findPreviousBaseline(IResultsZone rz)
		{
			// When the zone is not found, FindIndex returns -1. The first zone has no predecessor,
			// and in both cases null is returned.
			var index = ((rz as IResultsZoneMain).File as IResultsFileMain).ZoneIds.FindIndex(x => x == (rz as IResultsZoneMain).Id);
			if (index > 0)
			{
				var baselineZone = ((rz as IResultsZoneMain).File as IResultsFileMain)[index - 1];
				if ((baselineZone as IResultsZoneMain).ProcedureType == ProcedureType.OscillationFT && (RampType)(baselineZone as IResultsZoneMain).RampType == RampType.Time)
					return baselineZone;
			}
			return null;
		}
	}
}
