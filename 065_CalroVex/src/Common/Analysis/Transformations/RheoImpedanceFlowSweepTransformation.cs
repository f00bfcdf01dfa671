/*
 * Turns a flow step followed by a run of dielectric steps into a new results file with one flow
 * zone per dielectric frequency the user picks. CanTransform accepts a single selected step only
 * when it is a flow step with ramp type 3 and the next step is dielectric with the same procedure
 * step id. Transform collects the consecutive dielectric steps, shows
 * RheoDeFrequencySweepTransformationForm with the first dielectric step's frequencies, and builds
 * each zone by pairing the n-th rheology point with the n-th dielectric step's values at the
 * chosen frequency. The multi-file overloads never transform anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Common.Analysis.Transformations
{
	/// <summary>
	/// Output files open by default on an overlay graph of all zones.
	/// </summary>
	public class RheoImpedanceFlowSweepTransformation : ResultsTransformation
	{
		/// <summary>The rheology variables copied into each transformed zone.</summary>
		public static readonly IReadOnlyList<Guid> RheoVariables = new List<Guid> { 
			VariableConstants.ShearRate,
			VariableConstants.Velocity,
			VariableConstants.ShearStress,
			VariableConstants.Torque,
			VariableConstants.Viscosity,
			VariableConstants.Gap
		};

		/// <summary>
		/// Dielectric variables read at the chosen frequency index from each dielectric step and
		/// written into each transformed zone after the rheology variables.
		/// </summary>
		public static readonly IReadOnlyList<Guid> DeVariables = new List<Guid> { 
			VariableConstants.DEFrequency,
			VariableConstants.DELossTangent,
			VariableConstants.EpsilonDoublePrime,
			VariableConstants.EpsilonPrime,
			VariableConstants.EpsilonStar,
			VariableConstants.Capacitance,
			VariableConstants.DEVoltage,
			VariableConstants.DEPhaseAngle,
			VariableConstants.Conductance,
			VariableConstants.CapacitanceInParallel,
			VariableConstants.CapacitanceInSeries,
			VariableConstants.ResistanceInParallel,
			VariableConstants.ResistanceInSeries,
			VariableConstants.Impedance,
			VariableConstants.ReactanceInSeries,
			VariableConstants.Admittance,
			VariableConstants.Susceptance,
			VariableConstants.ConductanceInParallel,
			VariableConstants.TimeSeconds,
			VariableConstants.ZoneTimeSeconds
		};

		/// <inheritdoc/>
		[Localizable(false)]
		public override string Type { get; } = nameof(RheoImpedanceFlowSweepTransformation);

		/// <inheritdoc/>
		public override string FileNameModifier => Properties.Resource2.RheoDielectricSweepTransformationFileModifier;

		/// <inheritdoc/>
		public override string TransformationName => Properties.Resource2.RheoDielectricSweepTransformationName;

		/// <inheritdoc/>
		public override ResultsDocDefaultViews DefaultViews => new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph);

		/// <inheritdoc/>
		public override bool CanTransform(List<IResultsFile> results)
		{
			// Transforming across several files is never offered.
			return false;
		}

		/// <inheritdoc/>
		public override bool CanTransform(IResultsFile results, List<int> stepIndices)
		{
			// Exactly one selected step is accepted; it is treated as the flow step, and the
			// dielectric step must follow it directly.
			if (stepIndices.Count == 1)
			{
				// Make sure we have at least two steps
				int rheoStepIndex = stepIndices[0];
				int deStepIndex = rheoStepIndex + 1;

				int stepCount = results.Count;
				// If the selected step is the last one, there is no following step and the
				// transform is refused.
				if (deStepIndex < stepCount)
				{
					IResultsZone rheoStep = results[rheoStepIndex];
					IResultsZone deStep = results[deStepIndex];
					bool result = rheoStep.ProcedureType == InstrumentGeneral.ProcedureType.Flow &&
							rheoStep.RampType == 3 &&
							deStep.ProcedureType == InstrumentGeneral.ProcedureType.Dielectric &&
							deStep.ProcedureStepId == rheoStep.ProcedureStepId;
					return result;
				}
			}
			return false;
		}

		/// <inheritdoc/>
		public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
		{
			baseFileIndex = -1;
			return new ();
		}

		/// <inheritdoc/>
		public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
		{
			List<IResultsFile> retVal = new ();
			// The single returned file sits at index 0.
			baseFileIndex = 0;

			int rheoStepIndex = stepIndices[0];

			// Parse the dielectric steps
			List<ResultsMatrix> deMatrices = new ();
			int stepCount = results.Count;
			// Scanning stops at the first non-dielectric step, so only the run directly after the
			// flow step counts; for example, steps flow, DE, DE, flow, DE give two matrices.
			for (int i = rheoStepIndex + 1; i < stepCount; ++i)
			{
				var step = results[i];
				if (step.ProcedureType == InstrumentGeneral.ProcedureType.Dielectric)
				{
					deMatrices.Add(step.Matrix);
				}
				else
				{
					break;
				}
			}

			var rheoMatrix = results[rheoStepIndex].Matrix;
			// Each dielectric step supplies one output point, so the output is as long as the
			// shorter of the two; for example, 10 flow points and 8 dielectric steps give 8
			// points.
			int pointCount = Math.Min(rheoMatrix.PointCount, deMatrices.Count);

			// The frequencies offered come from the first dielectric step only, and a selected
			// index is used as the same row in every later step.
			var m = deMatrices[0];
			var deFreqs = m.GetDoubles(VariableConstants.DEFrequency, 0, m.PointCount, true);

			// ask the user what frequency they want
			using var form = new RheoDeFrequencySweepTransformationForm(deFreqs);
			// Cancelling leaves retVal empty, so no file is returned.
			if (form.ShowDialog(App.MainForm) == DialogResult.OK)
			{
				// transform the data
				IEnumerable<int> idxs = form.SelectedFrequencyIndices;
				// CloneSelectedZones is given no zone indices, and one new zone per selected
				// frequency is then added to the clone.
				var transformedResults = (IResultsFile)results.CloneSelectedZones(new List<int>());

				var culture = Thread.CurrentThread.CurrentUICulture;
				foreach (int freqIndex in idxs)
				{
					// Each zone is named after its frequency, for example "1000 Hz", formatted
					// with the UI culture just as in the dialog.
					AddTransformedZoneToResults(transformedResults, rheoMatrix, pointCount, string.Format(culture, "{0} Hz", deFreqs[freqIndex]), freqIndex, deMatrices);
				}

				retVal.Add(transformedResults);
			}

			return retVal;
		}

		/// <summary>
		/// Builds one deletable flow zone with ramp type 105, where point i holds rheology point i
		/// plus the dielectric values at freqIndex taken from dielectric step i.
		/// </summary>
		private void AddTransformedZoneToResults(IResultsFile results, ResultsMatrix rheoMatrix, int pointCount, string zoneName, int freqIndex, List<ResultsMatrix> deMatrices)
		{
			var tZone = results.AddZone();
			tZone.CanDelete = true;
			tZone.Name = zoneName;
			tZone.ProcedureType = InstrumentGeneral.ProcedureType.Flow;
			tZone.RampType = 105;
			var tMatrix = tZone.Matrix;

			// add all the rheo variables
			foreach (var variable in RheoVariables)
				tMatrix.AddVariable(variable);

			// add points and all of the DE variables we want to include.
			tMatrix.AddPoint(pointCount);
			// The dielectric variables are added after AddPoint has created the points, while the
			// rheology variables were added before it.
			foreach (var variable in DeVariables)
				tMatrix.AddVariable(variable);

			// copy the rheology data
			for (int i = 0; i < pointCount; i++)
				tMatrix.CopyPointFrom(rheoMatrix, i, i, RheoVariables);
			
			// copy the dielectric data
			for (int ptIdx = 0; ptIdx < pointCount; ptIdx++)
			{
				// deMatrices[ptIdx] pairs output point ptIdx with dielectric step ptIdx, and
				// freqIndex picks the row within that step; pointCount keeps ptIdx inside
				// deMatrices.
				foreach (var variable in DeVariables)
				{
					// Copied dielectric values are marked FromExperiment.Yes.
					tMatrix.SetValue(variable,
						ptIdx,
						deMatrices[ptIdx].GetDouble(variable, freqIndex),
						FromExperiment.Yes);
				}
			}
		}
	}
}
