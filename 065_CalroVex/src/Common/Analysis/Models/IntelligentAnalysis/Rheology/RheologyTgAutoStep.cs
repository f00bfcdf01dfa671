using System;
using System.Collections.Generic;
using System.Linq;
using Immutable2;
using CalroVex.Common.GeneralUI;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using AnalysisStepState = CalroVex.CommonComponents.Analysis.AnalysisStepState;

namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology {
	public sealed class RheologyTgAutoStep: WizardStep, IRheologyTgAutoOptionsHandler {

		private const int TimeColumn = 2, TemperatureColumn = 3, StorageModulusColumn = 4,  LossModulusColumn = 5,  TanDeltaColumn = 6, OriginalXColumn = 7, OriginalYColumn = 8;
		private System.Guid _storageModulusVariableId, _lossModulusVariableId;
		/// <summary>
		/// Each side of a turning point needs at least this many points, however short the data.
		/// </summary>
		private const int AbsoluteMinimumPointsEitherSide = 5; // Always have at least this many points either side of a turning point
		private const double SensitivityPercent = 2.0;
		private const double MinimumPointsEitherSidePercent = 3.0;
		private const int MaxTransitionCount = 3; // Maximum number of transitions reported
		/// <summary>
		/// Output parameters are grouped per transition; transition n adds (n - 1) * 6 to each
		/// index below.
		/// </summary>
		private const int ParameterIndexOffsetPerTransition = 6; // parameters per transition: storage modulus X [or ?step] , loss modulus peak XY, tanDelta peak XY.
		
		// these apply to transition 1 - for subsequent transitions, add multiple ParameterIndexOffsetPerTransition
		private const int TransitionFound1 = 1; // Am I the right transition to present, or is that one empty?
		/// <summary>
		/// e.g. the second transition's tan delta peak X is 5 + 6 = 11.
		/// </summary>
		private const int StorageModulusOnsetX1 = 2, LossModulusPeakX1 = StorageModulusOnsetX1 + 1, LossModulusPeakY1 = StorageModulusOnsetX1 + 2, TanDeltaPeakX1 = StorageModulusOnsetX1 + 3, TanDeltaPeakY1 = StorageModulusOnsetX1 + 4;
		
		public RheologyTgAutoStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) {
			_options.CopyFrom(AnalysisOptions.Instance.RheologyTemperatureTransitionsAuto);
			_defaultModelNameLabelVisibility = false;
			EditingDisabled = true; // Can't edit parameters in this analysis step
		}
		internal override bool SupportsLimitAdjust => false; // the limits are chosen automatically.
		
		// (The following are required for us to be able to add children. Copied from SignalTrendStep.cs)
		public override bool SupportsPassFail => false;            // Don't want pass/fail: these are already child analyses.
		internal override int LabelCount => 1;                     // We have no labels in the parent step: just 1 extra label for the model name.
		protected override void CreateLimitParameterLabelVisibility() { } // We have no limit parameters, so skip the baseclass override for that.
		protected override bool DefaultAddAnalysedYVariableLabelForModelsTakingAnyY => false;  // I think this means the Y variable name is always added to the label (for this model), even when vertical invisible.

		protected override void DoAnalysis() {
			// Must run first, or NaN clearing would not happen before children are found again.
			ResetParametersForQueuedModels(); // removes stale results from earlier runs, so FindAssociatedModels() dors not return the wrong thing.
			// Peaks of tan delta against temperature; each one queues three child analyses.
			var transitions = FindTurningPoints(TanDeltaColumn);
			foreach (var transition in transitions) {
				// Add a SignalMax for the Peak transition we are interested in (i.e. in tan delta).
				var x = transition.X;
				AnalysisModel peakModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMax);
				peakModel.IsQueued = true;
				AnalysisStep child = peakModel.Step;
				child.CopyInputDataFrom(this, true, true); // Two bools: copy the wizard inputs (none for us), and copy the data matrix.
				// Tan delta peak window of ±1 around the found peak temperature.
				child.LimitParameters[0].Value = x - 1.0; // we are just trying to roughly identify the transition:
				child.LimitParameters[1].Value = x + 1.0;
				child.AssociatedAutoAnalysis = _model.Id;   // this tells us which summary results to use
				child.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(0), true);
				child.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(1), true);
				QueuedAnalyses.Add(new QueuedAnalysis(peakModel, false, false, 0));
				
				// Add an onset to identify where the modulus starts dropping off.
				AnalysisModel onsetModel = AnalysisManager.Instance.Create(AnalysisModels.Onset2);
				onsetModel.IsQueued = true;
				child = onsetModel.Step;
				child.CopyInputDataFrom(this, true, true); // Two bools: copy the wizard inputs (none for us), and copy the data matrix.
				// Onset uses storage modulus as Y, searched from 20 below (negative temperatures)
				// or 50 below up to 50 above the peak.
				child.MatrixInputData.Variables[1] = _storageModulusVariableId;
				child.LimitParameters[0].Value = x - ((x < 0) ? 20.0 : 50.0); // limit rheology TanD curve to more reasonable ranges
				child.LimitParameters[3].Value = x + 50.0;
				child.AssociatedAutoAnalysis = _model.Id;   // this tells us which summary results to use
				QueuedAnalyses.Add(new QueuedAnalysis(onsetModel, false, false, 0));
				// Add a SignalMax for the Peak transition we are interested in, in loss modulus: with most polymers, this peak coincides with the onset of the transition.
				peakModel = AnalysisManager.Instance.Create(AnalysisModels.SignalMax);
				peakModel.IsQueued = true;
				child = peakModel.Step;
				child.CopyInputDataFrom(this, true, true); // Two bools: copy the wizard inputs (none for us), and copy the data matrix.
				// Loss modulus peak searched within ±20 of the tan delta peak.
				child.MatrixInputData.Variables[1] = _lossModulusVariableId;
				child.LimitParameters[0].Value = x - 20.0; // limit rheology TanD curve to more reasonable ranges
				child.LimitParameters[1].Value = x + 20.0;
				child.AssociatedAutoAnalysis = _model.Id;   // this tells us which summary results to use
				child.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(0), true);
				child.LabelVisibility.SetVisibility(LabelVisibilityKey.OutputParameter(1), true);
				QueuedAnalyses.Add(new QueuedAnalysis(peakModel, false, false, 0));
			}
		}
		private System.Collections.Generic.IReadOnlyCollection<TurningPoint> FindTurningPoints(int yColumn) {
			Statistics statistics = new Statistics(matrix, TemperatureColumn, yColumn);
			// Sensitivity is 2% of the largest absolute Y, e.g. max 0.8 gives 0.016.
			var deviceSensitivity = Math.Abs(statistics.MaxY / 100.0 * SensitivityPercent);
			// Either 3% of the rows or 5, whichever is larger; e.g. 400 rows give 12.
			var count = Math.Max((int)(matrix.RowCount / 100.0 * MinimumPointsEitherSidePercent), AbsoluteMinimumPointsEitherSide);
			var turningPointFinder = new TurningPointFinder(matrix, TemperatureColumn, yColumn, deviceSensitivity, count);
			var turningPoints = turningPointFinder.TurningPoints.Where(t => t.IsPeak).ToList();
            return turningPoints;
		}
		
		

		protected override bool BespokeInitializationEpilogue() {
			bool success = base.BespokeInitializationEpilogue();
			// Variables are only added on a new analysis; a read one already has its variable ids.
			if (success && !_deserialized) {
				success = CheckForAndAddTimeAndTemperature(false);
				if (success) {
					success = CheckForAndAddStorageModulusLossModulusAndTanDelta(out _storageModulusVariableId, out _lossModulusVariableId);
				}
			}
			return success;
		}

		public override void GenerateTheoreticalCurve() {
			outputMatrix.RowCount = 0;
		}

		private void ResetParametersForQueuedModels() {
			AnalysisParameters os = OutputParameters;
			foreach (var outputParameter in os) {
				if (outputParameter.IsNumeric) {
					outputParameter.Value = double.NaN;
				}
			}
		}

		/// <remarks>
		/// This should be called whenever the parameters are needed, rather than triggered by an event from the children or vice versa, which
		/// is more likely to cause infinite recursion or crash the app.
		/// </remarks>
		private void UpdateParametersForQueuedModels() {
			if (View != null) {
				// Parameter changes are ignored while filling, so writes here do not trigger
				// further updates.
				IgnoreParameterChanges = true;
				int transitionsFound = 0;
				int geinFound = 0;
				int onsetsFound = 0;
				AnalysisParameters os = OutputParameters;
				// Children are taken in view order; each kind fills the next transition slot, and
				// past the third of a kind it is dropped.
				foreach (Guid modelId in FindAssociatedModels()) {
					AnalysisModel child = View.GetAnalysis(modelId);
					AnalysisParameters parameters = child.OutputParameters;
					if (child is SignalMaxModel && child.AnalysedYVariable == _lossModulusVariableId && geinFound < MaxTransitionCount) {
						int parameterIndexOffset = geinFound * ParameterIndexOffsetPerTransition;
						// SignalMax output 1 is the peak X and output 0 the peak Y, hence the
						// swapped indices.
						os[LossModulusPeakX1 + parameterIndexOffset].Value = parameters[1].Value;
						os[LossModulusPeakY1 + parameterIndexOffset].Value = parameters[0].Value;
						geinFound++;
					} else if (child is SignalMaxModel && child.AnalysedYVariable == VariableConstants.TanDelta && transitionsFound < MaxTransitionCount) {
						int parameterIndexOffset = transitionsFound * ParameterIndexOffsetPerTransition;
						os[TransitionFound1 + parameterIndexOffset].Value = 1.0;
						os[TanDeltaPeakX1 + parameterIndexOffset].Value = parameters[1].Value;
						os[TanDeltaPeakY1 + parameterIndexOffset].Value = parameters[0].Value;
						transitionsFound++;
					} else if (child is Onset2Model && onsetsFound < MaxTransitionCount) {
						int parameterIndexOffset = onsetsFound * ParameterIndexOffsetPerTransition;
						os[StorageModulusOnsetX1 + parameterIndexOffset].Value = parameters[0].Value;
						onsetsFound++;
					}
				}
				// Slots with no tan delta peak are marked as not found.
				for (int u = transitionsFound; u < MaxTransitionCount; ++u) {
					os[TransitionFound1 + u * ParameterIndexOffsetPerTransition].Value = 0.0;
				}
				IgnoreParameterChanges = false;
			}
		}

		/// <summary>
		/// Lazy: the view is enumerated only when the result is iterated.
		/// </summary>
		private IEnumerable<Guid> FindAssociatedModels() {
			foreach (var modelId in View.AnalysisModelIds) {
				var thisAnalysis = View.GetAnalysis(modelId);
				if (thisAnalysis.Step.AssociatedAutoAnalysis == _model.Id) {
					yield return modelId;
				}
			}
		}

		protected override void BeforeGetLabelOrLogText() { UpdateParametersForQueuedModels(); }

		// Getters for Options (deprecated) form - if this causes another rerun, delete the children before calling rerun
		private RheologyTgAutoOptions _options = new RheologyTgAutoOptions();

		public RheologyTgAutoOptions Options {
			get => _options;
			set {
				bool someOptionChanged = false;
				_options.CopyFrom(value);
				if (View != null) {
					var oldAssociatedModels = FindAssociatedModels();
					if (someOptionChanged) { //If a control value change has resulted in the old child analyses being out of date, they must be updated to reflect the ciontrol values
						View.DeleteAnalyses((List<Guid>)oldAssociatedModels);
						
						QueuedAnalyses.Clear();

						View.SelectVariable(_model.AnalysedYVariable);
						AnalysisManager.Instance.AddRunningModel(_model, View);
						_model.Step.State = AnalysisStepState.SelectingInputParameters;
						_model.Start(AnalysisModelThreading.Current);
					}
				}
			}
		}

		// child models access
		public IAnalyseableView View { get; set; } = null;

		// Methods for Serialization and Deserialization

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) {
			var entityId = writer.GetNextEntityId(entityIdToUse);

			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

			return entityId;
		}
		private void FastWriteContent(IWriter writer, EntityId entityId, object context) {
			EntityId? optionsEntityId = _options.Write(writer, context);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.Options, optionsEntityId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.StorageModulusVariableId, _storageModulusVariableId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.LossModulusVariableId, _lossModulusVariableId);
			base.Write(writer, context, entityId);
		}

		public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o) {
			FastSerializationReadHelper2 serializationReadHelper =
			new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			if (serializationReadHelper.PreRead(out byte thisVersion, out int thisByteCount)) {
				bool success = FastReadContent(reader, log, thisVersion, thisByteCount, o);
				serializationReadHelper.PostRead();
				return success;
			}
			return false;
		}
		private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o) {
			// Read order must match the write order: options, storage id, loss id, then the base
			// class.
			bool optionsRead = _options.Read(reader, log, o);
			_storageModulusVariableId = new Guid(reader.ReadBytes(16));
			_lossModulusVariableId = new Guid(reader.ReadBytes(16));
			return base.Read(reader, log, o) && optionsRead;
		}
		
		private byte Version => 1;
		private short ObjectTypeId => (short)AnalysisObjectTypeId.AnalysisRheologyTemperatureTransitionsAutoStep;


	}
}
