/*
 * Keeps an ordered list of analysis models for a results document and answers lookups by model id,
 * by output zone and by input zone, with most lookups stepping over null entries. Writing counts
 * the models not named in the save context's ignore list and hands each of them to
 * AnalysisManager. Reading version 2 data clears the list, reads back that count through
 * AnalysisManager and keeps the models that are not null. AdjustZoneIds remaps input zone ids by
 * position in the old and new id lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.Utils.AppDocBase;
using static CalroVex.CommonComponents.Analysis.AnalysisManager;

namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
    public class ResultsDocAnalysisModels : IWritable, ILegacyFormatReadable
    {
        private readonly List<AnalysisModel> _analysisModels = new List<AnalysisModel>();

        /// <summary>
        /// This exposes the live list, so calling Add or Delete while enumerating it throws.
        /// </summary>
        public IEnumerable<AnalysisModel> AnalysisModels => _analysisModels;

        /// <summary>
        /// ToArray takes a snapshot, so later Add or Delete calls do not change a sequence that has
        /// already been obtained.
        /// </summary>
        public IEnumerable<Guid> ModelIds => _analysisModels.Select(m => m.Id).ToArray();

        private byte Version => 2;

        private short ObjectTypeId => 12035;

        /// <summary>
        /// Null and duplicate models are accepted. Lookups skip nulls and find the first match.
        /// </summary>
        public void Add(AnalysisModel model)
        {
            _analysisModels.Add(model);
        }

        /// <summary>
        /// Removes only the first model with that id, and an unknown id does nothing.
        /// </summary>
        public void Delete(Guid id)
        {
            int index = IndexOf(id);
            if (index != -1) {
                _analysisModels.RemoveAt(index);
            }
        }

        public bool Contains(Guid id)
        {
            return IndexOf(id) != -1;
        }

        /// <summary>
        /// Asks each model in turn and stops at the first non-null zone, so an earlier model wins
        /// when several own the id. Null entries are traced with the zone id and skipped. Returns
        /// null when no model has the zone.
        /// </summary>
        public IResultsZone GetZone(Guid zoneId)
        {
            IResultsZone result = null;

            for (int i = 0; i < _analysisModels.Count && result == null; i++) {
                if (_analysisModels[i] != null) {
                    result = _analysisModels[i].GetOutputZone(zoneId);
                }
                else {
                    Trace.WriteLine(zoneId.ToString());
                }
            }

            return result;
        }

        public AnalysisModel GetAnalysis(Guid modelId)
        {
            int index = IndexOf(modelId);
            if (index == -1) {
                return null;
            }
            return _analysisModels[index];
        }

        /// <summary>
        /// Returns the analysis Id that is the owner of the specified zone, or Guid.Empty if the zone is not part of an analysis
        /// </summary>
        /// <param name="zoneId"></param>
        /// <returns></returns>
        public Guid GetAnalysisIdFromOutputZone(Guid zoneId)
        {
            // Ownership comes from each model's OutputZoneIds, so the first model listing the zone
            // is the one reported.
            int index = IndexOfZone(zoneId);
            if (index != -1 && _analysisModels[index] != null) {
                return _analysisModels[index].Id;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the analysis Ids that analyse the specified zone
        /// </summary>
        /// <param name="zoneId"></param>
        /// <returns></returns>
        public List<Guid> GetAnalysisIdsFromAnalysedZone(Guid zoneId)
        {
            // Matches on InputZoneId and returns every match in list order, or an empty list when
            // there are none.
            List<Guid> analysisIds = new List<Guid>();
            for (int i = 0; i < _analysisModels.Count; i++) {
                if (_analysisModels[i] != null && _analysisModels[i].InputZoneId == zoneId) {
                    analysisIds.Add(_analysisModels[i].Id);
                }
            }

            return analysisIds;
        }

        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            foreach (AnalysisModel model in _analysisModels) {
                if (oldZoneIds.Contains(model.InputZoneId)) {
                    // An input zone found at index k of oldZoneIds becomes newZoneIds[k], and
                    // models whose input zone is not listed keep it.
                    model.InputZoneId = newZoneIds[oldZoneIds.IndexOf(model.InputZoneId)];
                }
            }
        }

        #region FastSerialization

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readData =
                new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentByteLen;
            bool readOK = readData.PreRead(out thisVersion, out contentByteLen);
            if (readOK) {
                readOK = FastReadContent(reader, log, thisVersion, o);
                readData.PostRead();
            }

            return readOK;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Models whose ids the save asks to ignore are left out
            IReadOnlyList<Guid> idsToIgnore = (context is AppDocSave appDoc)
                ? appDoc.IdsToIgnore
                : Array.Empty<Guid>();

            // Save count of analysis instances before writing them, so when we read it back we know which ones belong to this object.
            bool ShouldWrite(AnalysisModel am) => !idsToIgnore.Contains(am.Id);
            
            int modelsToWrite = _analysisModels.Count(ShouldWrite);
            // This count is written in the legacy format only. It must equal the number of models
            // the loop writes, which holds because both use the same filter.
            writer.WriteLegacyFormatOnly(modelsToWrite);

            foreach (AnalysisModel model in _analysisModels.Where(ShouldWrite)) {
                AnalysisManager.Instance.WriteModel(model, writer, entityId, context);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // For version 1 data nothing is read here and the existing list stays. For version 2
            // data the list is replaced.
            if (thisVersion > 1) {
                _analysisModels.Clear();

                int numberOfModelsToRead = reader.ReadInt32();
                for (int i = 0; i < numberOfModelsToRead; i++) {
                    AnalysisModel analysisModel = AnalysisManager.Instance.ReadModel(reader, log, o);
                    // Models that AnalysisManager returns as null are dropped, so the list can end
                    // shorter than the stored count.
                    if (analysisModel != null) {
                        _analysisModels.Add(analysisModel);
                    }
                }
            }
            return true;
        }

        #endregion

        private int IndexOf(Guid modelId)
        {
            int index = -1;
            // Stops at the first match and returns -1 when there is none. Null entries never
            // match.
            for (int i = 0; i < _analysisModels.Count && index == -1; i++) {
                if (_analysisModels[i] != null && _analysisModels[i].Id == modelId) {
                    index = i;
                }
            }

            return index;
        }

        private int IndexOfZone(Guid zoneId)
        {
            int index = -1;
            for (int i = 0; i < _analysisModels.Count && index == -1; i++) {
                if (_analysisModels[i] != null && _analysisModels[i].OutputZoneIds.Contains(zoneId)) {
                    index = i;
                }
            }

            return index;
        }
    }
}
