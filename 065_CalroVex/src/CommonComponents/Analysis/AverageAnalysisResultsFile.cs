/*
 * Builds a results file holding the point-by-point average of several input results files. A
 * source zone lists one row per input file with its id, file name, an enabled flag and a NaN
 * standard error, and an average zone holds the averaged variables. For the chosen zone of each
 * input file, the constructor fits a cubic spline of every averaged variable against the first id
 * in avgIds. It disables files whose splines fail and narrows the x range to the span common to
 * all valid files. Build then samples that range evenly and, at each x, averages the spline values
 * of the files still enabled in the source zone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis.Properties;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis
{
	public class AverageAnalysisResultsFile : AnalysisResultsFile
	{
		/// <summary>
		/// Splines per input file id, each keyed in turn by averaged variable id.
		/// </summary>
		private Dictionary<Guid, splineDictionary> splineSet;
		public IResultsZone AvgZone { get; set; }
		public IResultsZone SourceZone { get; set; }
		List<Guid> avgIds;
		private double xmin;
		private double xmax;

		public AverageAnalysisResultsFile(AnalysisRampType rampType, List<IResultsFile> resultsIn, int iZone, 
			List<Guid> srcIds = null, List<Guid> avgIds = null)
			: base(false, true)
		{
			this.avgIds = avgIds;
			buildSourceZone(rampType, resultsIn, srcIds);
			splineSet = new Dictionary<Guid, splineDictionary>();
			// The range starts unbounded so that each valid file's span can only narrow it to the
			// common overlap.
			xmax = double.PositiveInfinity;
			xmin = double.NegativeInfinity;
			foreach (IResultsFile rf in resultsIn)
			{
				// Files with too few zones, or lacking any averaged variable, get no spline entry
				// and keep their enabled flag unchanged.
				if (rf.Count > iZone)
				{
					ResultsMatrix m = rf[iZone].Matrix;
					Trace.WriteLine("Adding: " + rf.FullFileName + " id: " + m.Id.ToString());
					if (m.ContainsVariables(avgIds))
					{
						splineDictionary sd = new splineDictionary(m, avgIds);
						if (sd.IsValid)
						{
							splineSet.Add(rf.Id, sd);
							if (sd.xmax < xmax) xmax = sd.xmax;
							if (sd.xmin > xmin) xmin = sd.xmin;
						}
						SetEnabled(rf.Id, sd.IsValid);
					}
				}
			}
			AvgZone = AddZone();
			ResultsMatrix rmAvg = AvgZone.Matrix;
			foreach (Guid id in avgIds) rmAvg.AddVariable(id);
		}

		public double XMax => xmax;
		public double XMin => xmin;

		public void Build(int ptCnt) => Build(ptCnt, xmin, xmax);

		public void Build(int ptCnt, double minX, double maxX)
		{
			// Requested bounds are clamped to the span common to all valid files.
			if (minX < XMin) minX = XMin;
			if (maxX > XMax) maxX = XMax;
			// The step leaves out the upper end: with ptCnt 4 over 0..8, the x values are 0, 2, 4
			// and 6.
			double d = (maxX - minX) / ptCnt;
			List<Guid> eList = buildEnabledList();
			// Enabled files without a spline are dropped, so the divisor counts only the files
			// actually summed.
			eList.RemoveAll(key => !splineSet.ContainsKey(key));
			int splineCnt = eList.Count;

			ResultsMatrix rmAvg = AvgZone.Matrix;
			using (Transaction t = Transaction.On(rmAvg))
			{
				// Replaces all previous points inside one transaction.
				rmAvg.RemoveAllPoints();
				rmAvg.AddPoint(ptCnt);
				for (int i = 0; i < ptCnt; ++i)
				{
					double x = minX + d * i;
					// The column for avgIds[0] holds x; each later id gets the mean of its spline
					// values at that x.
					rmAvg.SetValue(avgIds[0], i, x);
					for (int j = 1; j < avgIds.Count; ++j) 
					{
						double y = 0;
						Guid id = avgIds[j];
						foreach (Guid key in eList) y += splineSet[key][id].Interpolate(x);
						rmAvg.SetValue(id, i, y / splineCnt);
					}
				}
			}
		}

		private List<Guid> buildEnabledList()
		{
			List<Guid> eList = new List<Guid>();
			ResultsMatrix rmSource = SourceZone.Matrix;
			using (Transaction t = Transaction.On(rmSource))
			{
				for (int i = 0; i < rmSource.PointCount; ++i)
				{
					// Reads the Enabled flag from the source zone, so changes to that flag after
					// construction decide which files Build includes.
					if (rmSource.GetBool(AnalysisScalarIds.Enabled, i))
						eList.Add(rmSource.GetGuid(ScalarIds.Id, i));
				}
			}
			return eList;
		}

		private void buildSourceZone(AnalysisRampType rampType, List<IResultsFile> rfList, List<Guid> srcIds)
		{
			SourceZone = AddZone(InstrumentGeneral.ProcedureType.Analysis,
													 ResultsFile.AddDefaultVariables.No,
													 false, false, false, false);

			SourceZone.ProcedureType = InstrumentGeneral.ProcedureType.Analysis;
			SourceZone.RampType = (int)rampType;
			SourceZone.Name = Resources.AverageAnalysisResultsFile_buildSourceZone_Source_Matrix;
			SourceZone.ProcedureType = InstrumentGeneral.ProcedureType.Analysis;

			ResultsMatrix rm = SourceZone.Matrix;
			rm.AddVariable(ScalarIds.Id, General.ValueStorageType.Guid);
			rm.AddVariable(AnalysisScalarIds.Enabled, General.ValueStorageType.Bool);
			rm.AddVariable(AnalysisScalarIds.SourceFileName, General.ValueStorageType.String);
			rm.AddVariable(AnalysisScalarIds.StandardError);
			if (srcIds != null)
			{
				foreach (Guid guid in srcIds) rm.AddVariable(guid);
			}
			foreach (IResultsFile rf in rfList)
			{
				int row = rm.PointCount;
				rm.AddPoint();
				rm.SetValue(ScalarIds.Id, row, rf.Id);
				rm.SetValue(AnalysisScalarIds.SourceFileName, row, rf.FullFileName);
				rm.SetValue(AnalysisScalarIds.StandardError, row, double.NaN);
				rm.SetValue(AnalysisScalarIds.Enabled, row, true);
			}
			// The change handler only writes trace output.
			SourceZone.Matrix.Events.OnChanged += new EventHandler<MultipleEventArgs>(onSourceChng);
		}

		private void onSourceChng(object sender, MultipleEventArgs ee)
		{
			Trace.WriteLine("onSourceChng(): " + ee?.ToString());
			foreach (var e in ee)
			{
				if (e is ModifiedPointValuesEventArgs)
				{
					var se = e as ModifiedPointValuesEventArgs;
					Trace.WriteLine("Type: " + se.Type.ToString() + " " + se.VariableIndex.ToString() + " Range: " + se.PointRanges?.ToString());
				}
			}
		}

		public void SetEnabled(Guid id, bool isEnabled)
		{
			// Ids with no source row are ignored.
			int row = findRow(id);
			if (row != -1)
				SourceZone.Matrix.SetValue(AnalysisScalarIds.Enabled, row, isEnabled);
		}

		private int findRow(Guid id)
		{
			ResultsMatrix rm = SourceZone.Matrix;
			int pc = rm.PointCount;
			for (int i = 0; i < pc; ++i)
			{
				if (rm.GetGuid(ScalarIds.Id, i) == id) return i;
			}
			return -1;
		}
	}

	/// <summary>
	/// Holds, for one matrix, the splines of each averaged variable against the first one, plus
	/// that matrix's x span. IsValid becomes false if any spline fit fails.
	/// </summary>
	class splineDictionary : Dictionary<Guid, CubicSpline>
	{
		public splineDictionary(ResultsMatrix rm, List<Guid> avgIds)
		{
			IsValid = true;
			TAMatrix m = new TAMatrix(rm, avgIds, false);
			xmin = m[0].Min;
			xmax = m[0].Max;
			for (int i = 1; i < avgIds.Count; ++i)
			{
				CubicSpline cs = new CubicSpline(m, 0, i);
				Add(avgIds[i], cs);
				if (!cs.Succeeded) IsValid = false;
			}
		}
		public bool IsValid { get; set; }
		internal double xmin { get; set; }
		internal double xmax { get; set; }
	}
}
