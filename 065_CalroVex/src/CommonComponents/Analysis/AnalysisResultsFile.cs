/*
 * A results file for Analysis experiments that chooses a matrix calculator by the zone's procedure
 * type. It wraps the base file's serialized content in an outer record that carries this class's
 * own type id and version. Writing and reading each run while holding a lock on Key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// A specialized result file for Analysis experiments. 
    /// </summary>
    public class AnalysisResultsFile : ResultsFile
    {
        public AnalysisResultsFile(bool isThermalFile = false, bool isFromNativeFileFormat = true)
            : base(isThermalFile, isFromNativeFileFormat)
        {
        }

        public bool CreateAsLegacyAnalysisReportResult { get; set; }

        /// <summary>
        /// TmaStandard zones get the thermal calculator; every other procedure type gets the
        /// general Analysis calculator.
        /// </summary>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            switch (matrix.Zone.ProcedureType)
            {
                case InstrumentGeneral.ProcedureType.TmaStandard:
                    return new ThermalTransforms.AnalysisThermalMatrixCalculator(matrix);
                default:
                    return new AnalysisResultsMatrixCalculator(matrix);
            }
        }

        #region IFastWrite members

        /// <summary>
        /// Writes the file while holding a lock on Key, as the handler is not quite thread safe.
        /// </summary>
        /// <param name="elementKeyword">Unused (shared API that's only used by streamed writes)</param>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {         
             // The id is reserved before taking the lock and is used for both the outer record and
             // the base content.
             EntityId id = writer.GetNextEntityId(entityIdToUse);
            lock (Key)
            {
                // The helper writes the outer record with this class's type id and version, then
                // calls FastWriteContent, which writes the base file under the same id.
                FastSerializationWriteHelperV2.Write(writer, id, ObjectTypeId, Version, FastWriteContent, context);
                return id;
            }
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Locked as the handler is not quite thread safe.
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                bool success;
                byte flags;
                int length;

                // Content is read only if the outer header reads successfully. OnFastReadComplete
                // runs only when the content also succeeds, while PostRead runs whenever the
                // header succeeded.
                success = helper.PreRead(out flags, out length);
                if (success)
                {
                    success = FastReadContent(reader, log, o);

                    if (success)
                    {
                        OnFastReadComplete();
                    }
                    helper.PostRead();
                }
                return success;
            }
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// These hide the base members; both the write and read helpers here receive them, so the
        /// two sides must stay in agreement.
        /// </summary>
        new short ObjectTypeId { get { return 0x2F2A; } }
        new byte Version { get { return 1; } }
        #endregion
    }
    
      
};
