using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.ThermalCommon.Analysis
{
	/// <summary>
	/// Class for calculating and verifying Curie Points from a calibration run.
	/// This class finds the Curie Point by calculating the endpoints using the results matrix to find limitsused to 
	/// run onset and endset analysis.</summary>
	public abstract partial class ValidateCurie
	{
		#region Component Methods Properties and Constructors

		/// <summary>
		/// Name of the temperature events manual offset
		/// </summary>
		public static string ManualOffsetName = Resources.CalFactory_ManualOffset;

		/// <summary>
		/// constructor for the class
		/// </summary>
		/// <param name="results">results file to be used in the analysis of the curie point</param>
		public ValidateCurie(IResultsFile results)
		{
			rf = results;
			RampIndex = ThermalUtils.FindRampZoneIndex(results);
			// A negative ramp index leaves rz null so that the fetch methods fail.
			rz = RampIndex >= 0 ? (rf as IResultsFileMain)[RampIndex] : null;
		}

		/// <summary>
		/// Index of the thermal ramp as found in the given results file.
		/// </summary>
		public int RampIndex
		{
			get;
			protected set;
		}

		/// <summary>
		/// Bool value indicates if this procedure is a curie calibration or a melt calibration. 
		/// used to differentiate between onset and endset procedures
		/// </summary>
		public abstract bool IsCurie
		{
			get;
		}

		/// <summary>
		/// Passes by reference the Curie Point temperature measued by the instrument of a reference material 
		/// run as part of a calibration and the name of the standard, to be used in a verification check.
		/// </summary>
		/// <param name="tempCurie">Ref metrial melting temperature</param>
		/// <param name="standardName"></param>
		/// <returns></returns>
		public abstract bool FetchRefValues(out double tempCurie, out string standardName);
						
		/// <summary>
		/// Method assumes the comparison value of the Curie Point has already been fetched via FetchRefValues() 
		/// pass its value in as tempCurie and this method will open the given results file passed in the constructor
		/// and perform an Endset analysis off of it. It will return the onset temp given and by reference the Endset temperature.
		/// </summary>
		/// <param name="tempCurie"></param>
		/// <returns></returns>
		public bool FetchAutoCalc(out double tempCurie)
		{
			tempCurie = double.NaN;

			if (calculateEndpoints())
			{

                MainAppNotify.NotifyNoDialogDebug("Performing Endset For Curie Validation ");
                MainAppNotify.NotifyNoDialogDebug("Endset Using Limits of: Left = " + tempOnsetLeft + " Right1 = " + tempOnsetRightMin + " Right2 = " + tempOnsetRightMax);

				// signalList[2] is Weight and signalList[1] is Temperature, so the Curie point is
				// taken from weight against temperature.
				tempCurie = AnalysisUtils.CalculateCuriePtTemperature(rz, this.signalList[2], this.signalList[1]
								, tempOnsetLeft, tempOnsetRightMin, tempOnsetRightMax);
			}			

            MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + tempCurie);

            // NaN means either the endpoints could not be computed or the analysis found no
            // endset.
            return !double.IsNaN(tempCurie);
		}

		/// <summary>
		/// Method assumes the comparison value of the Curie Point has already been fetched via FetchRefValues() 
		/// pass its value in as tempCurie and this method will open the given results file passed in the constructor
		/// and perform an Endset analysis off of it. It will return the onset temp given and by reference the Endset temperature.
		/// </summary>	
		/// <param name="tempMelt"></param>
		/// <returns></returns>
		public bool FetchAutoCalcDta(out double tempMelt)
		{
			// This uses CalculateOnsetEndPoints, which is a different method from the Curie path,
			// and reads the last zone of the file instead of the ramp zone.
			this.CalculateOnsetEndPoints();

            MainAppNotify.NotifyNoDialogDebug("Performing Endset For DTA Melt Validation ");
            MainAppNotify.NotifyNoDialogDebug("Endset Using Limits of: Left = " + tempOnsetLeft + " Right = " + tempOnsetRightMin);

			tempMelt = AnalysisUtils.CalculateTgaMeltPtTemperature((rf as IResultsFileMain)[(rf as IResultsFileMain).Count-1], ThermalVariableConstants.DtaFiltered_C, CommonComponents.Variables.VariableConstants.Temperature
								, tempOnsetLeft, tempOnsetRightMin);
			
            MainAppNotify.NotifyNoDialogDebug("Endset Measured temp found to be: " + tempMelt);

			return !double.IsNaN(tempMelt);
		}

		/// <summary>
		/// Extracts the onset temp form an existing analysis file and returns it as Curie Temp
		/// Used to verify a calibration without having to set the analysis up. 
		/// </summary>
		/// <param name="tempCurie">Temperature of the Curie Point</param>
		/// <returns>True if it succeeds and false if it fails.</returns>
		public bool FetchPrevious(out double tempCurie)
		{
			return this.loadPreviousAnalysis(out tempCurie);
		}
		#endregion

		#region Data Members

		/// <summary>
		/// Variables that are used to fill the results matrix for this class
		/// </summary>
		protected List<Guid> signalList = new List<Guid>()
		{
			CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds, 
			CommonComponents.Variables.VariableConstants.Temperature,
			ThermalVariableConstants.Weight,
			Guid.Empty,
			Guid.Empty,
		};
		
		/// <summary>
		/// Protected references to the results file and zone used in this
		/// results.
		/// </summary>
		protected IResultsFile rf;
		protected IResultsZone rz;

		/// <summary>
		/// Left edge of the temp
		/// </summary>
		protected double tempOnsetLeft;

		/// <summary>
		/// right side temp offset limit
		/// </summary>
		protected double tempOnsetRightMin;

		/// <summary>
		/// If the sample ID called for an end limit and one has been passed that satifies the 
		/// data this is not used unless the calibartion is a curie.
		/// </summary>
		protected double tempOnsetRightMax;

		/// <summary>
		/// Default temp offset to use when no sample ID is available for this procedure.
		/// </summary>
		protected const double defaultEndSetOffset = 10.0;
		
		#endregion Data Members

		#region Implentation
		/// <summary>
		/// method takes the results matrix from the results file and the expected onset values as 
		/// queried from an XML file and calculaes the limits to run the Endset analysis with
		/// If EndLimit Properties are defined as a sampleTemp Offset pair, It will attempt to use those
		/// Otherwise it uses the defaultEndSetOffset data member. 
		/// </summary>
		/// <returns>success/failure</returns>
		private bool calculateEndpoints()
		{
			double tempRef;
			string sampleID = "";
			// Only the first three signals (time, temperature, weight) are required; the two
			// Guid.Empty slots are not checked.
			if (rz != null && (rz as IResultsZoneMain).Matrix.ContainsVariables(signalList.GetRange(0, 3))
              && this.FetchRefValues(out tempRef, out sampleID))
			{
				CuriePtMatrix mat = new CuriePtMatrix((rz as IResultsZoneMain).Matrix, signalList, tempRef, true);
				tempOnsetLeft = mat.GetTempStart();
				// When no limit is found from the slope threshold, fixed offsets are used instead;
				// e.g. tempRef 358 gives right limits 368 and 378.
				if(!mat.GetTempLimitSlopeLimit(out tempOnsetRightMin, out tempOnsetRightMax, 12.0E-3))
				{
					tempOnsetRightMin = tempRef + defaultEndSetOffset;
					tempOnsetRightMax = tempOnsetRightMin + defaultEndSetOffset;
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the endset limits as calculateEndpoints does, but from the last zone of the file
		/// (the DTA melt) rather than the ramp zone.
		/// </summary>
		/// <returns>success/failure</returns>
		private bool CalculateOnsetEndPoints()
		{
			double tempRef;
			string sampleID;
			IResultsFileMain main = rf as IResultsFileMain;
			if (main == null || main.Count == 0 || !this.FetchRefValues(out tempRef, out sampleID))
				return false;

			CuriePtMatrix mat = new CuriePtMatrix((main[main.Count - 1] as IResultsZoneMain).Matrix, signalList, tempRef, true);
			tempOnsetLeft = mat.GetTempStart();
			if (!mat.GetTempLimitSlopeLimit(out tempOnsetRightMin, out tempOnsetRightMax, 12.0E-3))
			{
				tempOnsetRightMin = tempRef + defaultEndSetOffset;
				tempOnsetRightMax = tempOnsetRightMin + defaultEndSetOffset;
			}
			return true;
		}

		/// <summary>
		/// load a previous analysis file and get the results of a analysis found there in
		/// </summary>
		/// <param name="curieTemp">Analysis parameters from the analysis file.</param>
		/// <returns>success failure</returns>
		private bool loadPreviousAnalysis(out double curieTemp)
		{
			IAnalysisDoc doc
				= (rf as IResultsFileMain).Doc!= null? (rf as IResultsFileMain).Doc as IAnalysisDoc : null;
			int cnt = 0;
			curieTemp = double.NaN;
			if (doc != null && rz != null)
			{
				foreach (var aid in doc.GetAnalysisIdsFromAnalysedZone((rz as IResultsZoneMain).Id))
				{
					var analysis = doc.GetAnalysis(aid);
					if (analysis is Onset2Model)
					{
						fetchAnalysis(analysis as Onset2Model, out curieTemp);
						++cnt;
					}
					else if (analysis is Endset2Model)
					{
						fetchAnalysis(analysis as Endset2Model, out curieTemp);
						++cnt;
					}
				}
			}
			// Only a single onset or endset model is accepted. The value from the last model seen
			// is still kept in curieTemp.
			return (cnt == 1);
		}


		/// <summary>
		/// extracts the out param of a onset analysis using the given analysis model
		/// </summary>
		/// <param name="peakInt">analysis to extra params from</param>
		/// <param name="curieTemp">temp of analysis</param>
		/// <returns></returns>
		private bool fetchAnalysis(CommonComponents.Analysis.Models.Onset2Model peakInt, out double curieTemp)
		{
			bool rc = false;
			curieTemp = double.NaN;

			// The analysis must be Temperature against ExperimentTimeSeconds (indices 1 and 0), or
			// it is ignored and NaN is returned.
			if (peakInt.AnalysedXVariable == this.signalList[0]
				&& peakInt.AnalysedYVariable == this.signalList[1])
			{
				foreach (AnalysisParameter param in peakInt.OutputParameters)
				{
					if (param.Scalar.Id == AnalysisScalarIds.OnsetX)
					{
						curieTemp = (param.Scalar as CommonComponents.General.SuperValue).GetNumericValue();
						rc = true;
						break;
					}				
				}
			}
			return rc;
		}

		/// <summary>
		/// extracts the out param of a endset analysis using the given analysis model
		/// </summary>
		/// <param name="peakInt">analysis to extra params from</param>
		/// <param name="curieTemp">Temp of analysis</param>
		/// <returns></returns>
		private bool fetchAnalysis(CommonComponents.Analysis.Models.Endset2Model peakInt, out double curieTemp)
		{
			bool rc = false;
			curieTemp = double.NaN;

			if (peakInt.AnalysedXVariable == this.signalList[0]
				&& peakInt.AnalysedYVariable == this.signalList[1])
			{
				foreach (AnalysisParameter param in peakInt.OutputParameters)
				{
					// The endset model reports EndsetX, while the onset model reports OnsetX.
					if (param.Scalar.Id == AnalysisScalarIds.EndsetX)
					{
						curieTemp = (param.Scalar as CommonComponents.General.SuperValue).GetNumericValue();
						rc = true;
						break;
					}
				}
			}
			return rc;
		}
		#endregion Implentation

	}
}
