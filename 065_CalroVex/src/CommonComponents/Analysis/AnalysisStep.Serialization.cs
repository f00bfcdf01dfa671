/*
 * Saves and loads an analysis step through the fast serialization framework and forwards edits of
 * its parameters to the owning model. Write hands FastWriteContent to the write helper. Read runs
 * FastReadContent between the read helper's PreRead and PostRead, and FastReadContent must take
 * fields in the same order that FastWriteContent emits them, with each group gated by the stored
 * version number. While loading, the parameter change handlers are detached and then attached
 * again. Afterwards input zones are resolved against the results file passed in, and editing is
 * disabled if any parameter collection changed size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Describes the configuration used to analyze data in a result file.
    /// </summary>
    public partial class AnalysisStep : IWritable, ILegacyFormatReadable, ISimplexClient, IDisposable
    {
        /// <summary>
        /// Subscribes one handler per parameter collection to every scalar's SuperValueChanged, so
        /// each handler knows which kind of parameter changed. It pairs with UnmonitorParameters,
        /// which must see the same collections for the handlers to come off again.
        /// </summary>
        internal void MonitorParameters()
        {
            foreach (var parameter in _inputParameters)
            {
                parameter.Scalar.SuperValueChanged += InputParameter_Changed;
            }
            foreach (var parameter in _limitParameters)
            {
                parameter.Scalar.SuperValueChanged += LimitParameter_Changed;
            }
            foreach (var parameter in _outputParameters)
            {
                parameter.Scalar.SuperValueChanged += OutputParameter_Changed;
            }
            foreach (var parameter in _parameters)
            {
                parameter.Scalar.SuperValueChanged += Parameter_Changed;
            }
        }

        /// <summary>
        /// Detaches exactly the handlers MonitorParameters attached. FastReadContent calls it
        /// before loading so that value changes made while reading do not reach these handlers.
        /// </summary>
        internal void UnmonitorParameters()
        {
            foreach (var parameter in _inputParameters)
            {
                parameter.Scalar.SuperValueChanged -= InputParameter_Changed;
            }
            foreach (var parameter in _limitParameters)
            {
                parameter.Scalar.SuperValueChanged -= LimitParameter_Changed;
            }
            foreach (var parameter in _outputParameters)
            {
                parameter.Scalar.SuperValueChanged -= OutputParameter_Changed;
            }
            foreach (var parameter in _parameters)
            {
                parameter.Scalar.SuperValueChanged -= Parameter_Changed;
            }
        }

        /// <summary>
        /// Raises the model's ParameterChanged with the kind InputValue and the sender's position
        /// in _inputParameters. Nothing is raised while IgnoreParameterChanges is set or when the
        /// model has no subscribers.
        /// </summary>
        private void InputParameter_Changed(object sender, SuperValueChangedEventArgs e)
        {
            if (!IgnoreParameterChanges) _model.ParameterChanged?.Invoke(_model, new AnalysisModelParameterChangedEventArgs(AnalysisParameterType.InputValue, _inputParameters.IndexOf(sender as Scalar))); 
        }

        /// <summary>
        /// Same as the input handler, but reports LimitValue and the index within _limitParameters.
        /// </summary>
        private void LimitParameter_Changed(object sender, SuperValueChangedEventArgs e)
        {
            if (!IgnoreParameterChanges) _model.ParameterChanged?.Invoke(_model, new AnalysisModelParameterChangedEventArgs(AnalysisParameterType.LimitValue, _limitParameters.IndexOf(sender as Scalar)));
        }

        /// <summary>
        /// Same as the input handler, but reports OutputValue and the index within
        /// _outputParameters.
        /// </summary>
        private void OutputParameter_Changed(object sender, SuperValueChangedEventArgs e)
        {
            if (!IgnoreParameterChanges) _model.ParameterChanged?.Invoke(_model, new AnalysisModelParameterChangedEventArgs(AnalysisParameterType.OutputValue, _outputParameters.IndexOf(sender as Scalar)));
        }

        /// <summary>
        /// Calculated parameters report one of two kinds depending on the event's Index. An index
        /// of 1 is reported as OutputValue, and any other index is reported as
        /// CalculatedValueOutput. The position is taken from _parameters.
        /// </summary>
        private void Parameter_Changed(object sender, SuperValueChangedEventArgs e)
        {
            if (!IgnoreParameterChanges) _model.ParameterChanged?.Invoke(_model, new AnalysisModelParameterChangedEventArgs(e.Index == 1 ? AnalysisParameterType.OutputValue : AnalysisParameterType.CalculatedValueOutput, _parameters.IndexOf(sender as Scalar)));
        }

        #region IWritable Implementation

        /// <summary>
        /// Version of the IWritable interface supported by this object
        /// </summary>
        private byte Version => 17;

        /// <summary>
        /// ObjectTypeId of the IWritable interface supported by this object
        /// </summary>
        private short ObjectTypeId => 12042;

        /// <summary>
        /// Writes the instance to a file. 
        /// </summary>
        /// <returns>The entity Id used to write to the stream if the write completed successfully, NULL if failed.</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Reserves the entity id first, so that all fields written by FastWriteContent can be
            // attached to it. The same id is returned to the caller.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// Reads the instance from a file. 
        /// </summary>
        /// <returns>True if success, false if failed.</returns>
        public virtual bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the stored type id and version against this object's. PreRead
            // reports whether reading may go on and outputs the stored version, which then selects
            // which optional fields FastReadContent consumes.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var result = helper.PreRead(out var thisVersion, out var _);
            if (result)
            {
                FastReadContent(reader, log, thisVersion, o);
                // PostRead runs only after the content has been fully consumed, and only on the
                // success path.
                helper.PostRead();
            }
            return result;
        }

        /// <summary>
        /// The order of writes here is the order FastReadContent reads them back.
        /// WriteLegacyFormatOnly values are counts and flags that only the legacy binary layout
        /// needs so the reader knows how many items follow. Moving, adding or removing a write
        /// requires a matching change to the read side, plus a version bump.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Each child object is written as its own entity, and its returned id is stored as a
            // field on this step.
            var definitionEntityId = _definition.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisStepDefinition, definitionEntityId);
            writer.WriteEnumField(entityId, Fields.AnalysisStepState, typeof(AnalysisStepState), typeof(LegacyFields.AnalysisStepState), (int)_state);
            writer.WriteEnumField(entityId, Fields.AnalysisStepTerminationReason, typeof(AnalysisStepTerminationReason), typeof(LegacyFields.AnalysisStepTerminationReason), (int)_terminationReason);
            var parametersEntityId = _parameters.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisCalculatedParameters, parametersEntityId);
            var inputParametersEntityId = _inputParameters.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisInputParameters, inputParametersEntityId);
            var outputParametersEntityId = _outputParameters.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisOutputParameters, outputParametersEntityId);
            // The input data count goes out ahead of the items because the reader loops on an
            // Int32 count.
            var count = _inputData.Count;
            writer.WriteLegacyFormatOnly(count);
            // With the context string "SaveBlankInputData", one blank AnalysisMatrixInputData
            // built from MatrixInputDefinition is written in place of each real item. For example,
            // 3 real items produce 3 writes of that same blank instance, so the item count is kept
            // but the data is not.
            IEnumerable<AnalysisInputData> inputData = 
                (context as string == "SaveBlankInputData") ? Enumerable.Repeat(new AnalysisMatrixInputData(MatrixInputDefinition), count)
                                                            : _inputData;
            foreach (var (item, index) in inputData.Select((id, index) => (id, index)))
            {
                var inputDataEntityId = item.Write(writer, context);
                // PositionInParent records the item's index, marked Immutable, so the ordering of
                // input data can be restored.
                writer.WriteField(inputDataEntityId.Value, Fields.PositionInParent, index, TargetFormatFlags.Immutable);
                writer.WriteField(entityId, Fields.AnalysisInputData, inputDataEntityId);
            }
            writer.WriteField(entityId, Fields.Iterations, _iterations);
            writer.WriteField(entityId, Fields.DoubleStandardError, _standardError);
            writer.WriteField(entityId, Fields.Accepted, _accepted);
            writer.WriteField(entityId, Fields.Aborted, _aborted);
            // A presence flag precedes the optional bespoke options, matching the reader's
            // "hasBespokeInput" check.
            writer.WriteLegacyFormatOnly(BespokeInputOptions != null);
            if (BespokeInputOptions != null)
            {
                var bespokeInputEntityId = ((IWritable)BespokeInputOptions).Write(writer, context); 
                writer.WriteField(entityId, Fields.BespokeInputOptions, bespokeInputEntityId);
            }
            var pointCalculationsEntityId = _pointCalculations.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisPointCalculations, pointCalculationsEntityId);
            var limitParametersEntityId = _limitParameters.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisLimitParameters, limitParametersEntityId);
            // Only the first additional input zone is written here, in the slot older readers
            // expect. First() requires the list to hold at least one entry. The remaining zones
            // are written near the end.
            var additionalInputZoneDataEntityId = _additionalInputZoneData.First().Write(writer, context);
            writer.WriteField(entityId, Fields.AdditionalInputZoneData, additionalInputZoneDataEntityId);
            var additionalInputZoneScalarEntityId = _additionalInputZoneScalar.Write(writer, context);
            writer.WriteField(entityId, Fields.AdditionalInputZoneScalar, additionalInputZoneScalarEntityId);
            var appearanceEntityId = _appearance.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisStepAppearance, appearanceEntityId);
            var labelVisibilityEntityId = _labelVisibility.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisStepLabelVisibility, labelVisibilityEntityId);
            var xraySendToScalarEntityId = _sendToScalarDetails.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisSendToScalarDetails, xraySendToScalarEntityId);
            writer.WriteField(entityId, Fields.ForceEditingDisabled, _forceEditingDisabled);
            writer.WriteField(entityId, Fields.ForceArrows, ForceArrows);
            writer.WriteField(entityId, Fields.AssociatedAutoAnalysisId, AssociatedAutoAnalysis);
            writer.WriteField(entityId, Fields.AutoAnalysisColorIndex, AutoAnalysisColorIndex);
            //advance the writer so the next deserialized element has a proper value
            writer.WriteLegacyFormatOnly(false);
            var passFailDefinitionEntityId = PassFailDefinitions.Write(writer, context);
            writer.WriteField(entityId, Fields.AnalysisPassFailDefinitions, passFailDefinitionEntityId);
            var warnings = _warnings;
            // Each warning gets its own entity holding its index and text, and that entity is
            // linked to the step.
            var warningsToSaveCount = warnings.Count;
            writer.WriteLegacyFormatOnly(warningsToSaveCount);
            for (var i = 0; i < warningsToSaveCount; i++)
            {
                var warningEntityId = writer.GetNextEntityId();
                writer.WriteField(warningEntityId, Fields.PositionInParent, i, TargetFormatFlags.Immutable);
                writer.WriteField(warningEntityId, Fields.WarningText, warnings[i]);
                writer.WriteField(entityId, Fields.WarningEntity, warningEntityId);
            }

            var passFailResults = PassFailResults;
            // A null PassFailResults list is written as a count of zero, so the loop below does
            // not run.
            var numPassFailResults = passFailResults?.Count ?? 0;
            writer.WriteLegacyFormatOnly(numPassFailResults);
            for (var i = 0; i < numPassFailResults; i++)
            {
                var resultEntityId = passFailResults[i].Write(writer, context);
                writer.WriteField(resultEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.Immutable);
                writer.WriteField(entityId, Fields.AnalysisStepPassFailResults, resultEntityId);
            }

            // Writes the count of zones beyond the first, then those zones. For 3 zones this
            // writes 2, then zones 1 and 2. The reader appends them after the first zone, which
            // was already read.
            writer.WriteLegacyFormatOnly(_additionalInputZoneData.Count - 1);
            for (int i = 1; i < _additionalInputZoneData.Count; i++)
            {
                var additionalInputDataEntityId = _additionalInputZoneData[i].Write(writer, context);
                writer.WriteField(entityId, Fields.AdditionalInputZoneData, additionalInputDataEntityId);
            }

            writer.WriteField(entityId, Fields.UseSpeciifYAxisForAdditionalData, UseSpecificYAxisIndexForAdditionalData);
            writer.WriteField(entityId, Fields.YAxisIndexToUseForAdditionalData, YAxisIndexToUseForAdditionalData);
        }

        /// <summary>
        /// Loads fields in write order. Groups added in later formats are read only when the stored
        /// version is high enough, so older files leave those members at their current values. For
        /// example, a version 9 file sets _forceEditingDisabled but not ForceArrows. The sizes of
        /// the parameter collections are captured first so they can be compared once loading is
        /// done.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            //Issue 16586
            UnmonitorParameters();
            int originaInputParametersCount = InputParameters.Count;
            int originalOutputParametersCount = OutputParameters.Count;
            int originalCalculatedParameterscount = Parameters.Count;
            int originalLimitParametersCount = LimitParameters.Count;
            // The definition is always replaced with a freshly read instance rather than read into
            // the existing one.
            _definition = new AnalysisStepDefinition();
            _definition.Read(reader, log, o);
            _state = (AnalysisStepState)reader.ReadInt32();
            // Files at version 3 or lower have their stored state overridden to Finished.
            if (thisVersion <= 3)
            {
                _state = AnalysisStepState.Finished;
            }
            _terminationReason = (AnalysisStepTerminationReason)reader.ReadInt32();
            _parameters.Read(reader, log, o);
            _inputParameters.Read(reader, log, o);
            _outputParameters.Read(reader, log, o);
            // The existing input data is cleared, and each entry is then chosen by peeking at its
            // object type id. Only the one recognised id produces an AnalysisMatrixInputData;
            // entries with any other id are not added.
            var inputDataCount = reader.ReadInt32();
            _inputData.Clear();
            for (int i = 0; i < inputDataCount; i++)
            {
                var helper = new FastSerializationHelper();
                var versionMarker = helper.PeekObjectTypeId(reader);
                switch (versionMarker)
                {
                    case 12052:
                        var matrixInputData = new AnalysisMatrixInputData(reader, log, o);
                        _inputData.Add(matrixInputData);
                        break;
                    default:
                        break;
                }
            }
            _iterations = reader.ReadInt32();
            _standardError = reader.ReadDouble();
            _accepted = reader.ReadBoolean();
            _aborted = reader.ReadBoolean();
            // Each "thisVersion > n" block reads a field group in the same position the writer
            // emits it.
            if (thisVersion > 1)
            {
                var hasBespokeInput = reader.ReadBoolean();
                if (hasBespokeInput) ((ILegacyFormatReadable)BespokeInputOptions).Read(reader, log, o);
            }
            if (thisVersion > 2)
            {
                _pointCalculations.Read(reader, log, o);
            }
            if (thisVersion > 3)
            {
                _limitParameters.Read(reader, log, o);
            }
            if (thisVersion > 4)
            {
                // The first additional zone is read into the existing first entry. Later zones are
                // appended in the version 17 block below.
                _additionalInputZoneData.First().Read(reader, log, o);
            }
            if (thisVersion > 5)
            {
                _additionalInputZoneScalar.Read(reader, log, o);
            }
            if (thisVersion > 6)
            {
                _appearance.Read(reader, log, o);
                _labelVisibility.Read(reader, log, o);
                // Label visibility is restored with the stored version, once both appearance and
                // visibility have been read.
                FastReadContentRestoreLabelVisibility(thisVersion);
            }
            if (thisVersion > 7)
            {
                _sendToScalarDetails.Read(reader, log, o);
            }
            if (thisVersion > 8)
            {
                _forceEditingDisabled = reader.ReadBoolean();
            }
            if (thisVersion > 9)
            {
                ForceArrows = reader.ReadBoolean();
            }
            if (thisVersion > 10)
            {
                // The auto analysis id is stored as the 16 raw bytes of a Guid.
                AssociatedAutoAnalysis = new Guid(reader.ReadBytes(16));
            }
            if (thisVersion > 11)
            {
                AutoAnalysisColorIndex = reader.ReadInt32();
                // This is to read the show styles entry on the old file format.
                var _ = reader.ReadBoolean();
            }
            if (thisVersion > 12)
            {
                _passFailDefinitions.Read(reader, log, o);
            }
            if (thisVersion > 13)
            {
                var warningsCount = reader.ReadInt32();
                for (var i = 0; i < warningsCount; i++)
                {
                    // Warnings are added to whatever _warnings already holds.
                    _warnings.Add(reader.ReadString());
                }
            }
            if(thisVersion > 14)
            {
                // Files from version 15 on get a new list built from a leading count. Older files
                // leave PassFailResults null, so code reading it must allow for null.
                _passFailResults = new List<AnalysisPassFailResult>();
                for (var numResults = reader.ReadInt32(); numResults > 0; numResults--)
                {
                    var result = new AnalysisPassFailResult(reader, log, o);
                    _passFailResults.Add(result);
                }
            }
            else
            {
                _passFailResults = null;
            }
            if (thisVersion > 16)
            {
                // Each extra zone is appended as a new AdditionalInputZoneData and read in place.
                // A count of 0 leaves only the first zone.
                int numZones = reader.ReadInt32();
                for (int i = 0; i < numZones; i++)
                {
                    _additionalInputZoneData.Add(new AdditionalInputZoneData());
                    _additionalInputZoneData.Last().Read(reader, log, o);
                }
                UseSpecificYAxisIndexForAdditionalData = reader.ReadBoolean();
                YAxisIndexToUseForAdditionalData = reader.ReadInt32();
            }
            // if we are a results file and MatrixInputData is not null.  
            // We need resolve this in the context of the current document.
            if (o is IResultsFile && MatrixInputData != null)
            {
                // When loading inside a results file, the input zone is looked up by InputZoneId.
                // If it is found, every additional zone's Matrix is pointed at that zone's matrix.
                MatrixInputData.InputZone = (o as IResultsFile).GetZone(InputZoneId);
                if (MatrixInputData.InputZone != null)
                {
                    for (int i = 0; i < _additionalInputZoneData.Count; i++)
                        _additionalInputZoneData[i].Matrix = MatrixInputData.InputZone.Matrix;
                }
            }
            if (o is IResultsFile && MatrixInputData != null)
            {
                // The zone is looked up again through the results file's document, which replaces
                // InputZone. If found, that zone's matrix is also given to the additional input
                // zone scalar.
                MatrixInputData.InputZone = ((IResultsDocEx)((IResultsFile)o).Doc).GetZone(InputZoneId);
                if (MatrixInputData.InputZone != null)
                {
                    _additionalInputZoneScalar.Matrix = MatrixInputData.InputZone.Matrix;
                }
            }
            // Marks the step as loaded before the bespoke initialization runs.
            _deserialized = true;
            // MatrixInputData may be null here whatever the type of o is.
            if (MatrixInputData?.InputZone != null)
            {
                // Bespoke initialization runs only when a zone was resolved, with the prologue
                // before the epilogue.
                BespokeInitializationPrologue(MatrixInputData.InputZone, MatrixInputData.Variables);
                BespokeInitializationEpilogue();
            }

            // Handlers are attached again to the collections as they stand after loading, so
            // ParameterChanged resumes.
            MonitorParameters();

            // Any difference in parameter count from before the read disables editing. For
            // example, a step that had 3 input parameters and loads 4 ends up with EditingDisabled
            // set.
            if (InputParameters.Count != originaInputParametersCount
                || OutputParameters.Count != originalOutputParametersCount
                || Parameters.Count != originalCalculatedParameterscount)
                EditingDisabled = true;

            if (LimitParameters.Count != originalLimitParametersCount)
                EditingDisabled = true;
        }

        #endregion IWritable Implementation

        #region IDisposable Support

        /// <summary>
        /// Disposes the resources of the <see cref="AnalysisStep" />.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup, then tells the garbage collector to skip finalization for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(Boolean isDisposing)
        {
            if (isDisposing)
            {
                // Unsubscribing the Tick handler before disposing the timer keeps the timer from
                // holding a reference back to this step.
                _timer.Tick -= ScalarSuperValueChanged;
                _timer.Dispose();
            }
        }

        #endregion IDisposable Support
    }
}
