/*
 * Holds the process-wide data-reduction settings: whether to reduce when loading TDF data, the
 * technique to use, and the nested every-Xth-point options. The single instance is created at type
 * initialization with factory values. It is then overlaid from a defaults file in local
 * application data, if that file exists. SaveDefaults writes the values back to that file, and
 * Read restores them.
 */
using System;
using System.IO;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.General.EAVDataFormat;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Keyword = Immutable2.Keyword;
using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1.Options
{
    public sealed class DataReductionOptions : IWritable, ILegacyFormatReadable
    {
        /// <summary>
        /// This is set before the constructor body runs, so ResetToFactory can already reach it.
        /// </summary>
        public EveryXthPointDataReductionOptions EveryXthPointOptions { get; } = new EveryXthPointDataReductionOptions();

        private DataReductionOptions()
        {
            // Factory values stay in place when the defaults file is absent or when Read declines
            // it.
            ResetToFactory();
            LoadDefaults();
        }

        public static DataReductionOptions Instance { get { return s_instance; } }

        public bool PerformReductionWhenLoadingTdf { get; set; }

        public DataReductionTechnique ReductionTechnique { get; set; }

        private void ResetToFactory()
        {
            ReductionTechnique = DataReductionTechnique.EveryXthPoint;
            EveryXthPointOptions.ResetToFactory();
        }

        private string GetDefaultsFileName()
        {
            // Without an app or preferences, basePath is null, and the result is a bare file name
            // resolved against the current directory.
            var basePath = MainApp.App?.Prefs?.GetApplicationDataPath(ApplicationDataScope.Local, new[] { "Apex" });

            return Path.Combine(basePath ?? string.Empty, "DataReductionOptions.TAAnalysis");
        }

        private void LoadDefaults()
        {
            var fileName = GetDefaultsFileName();
            if (File.Exists(fileName))
            {
                // Disposing the BinaryReader also closes this stream. An exception from Read here
                // escapes the static initializer as a TypeInitializationException.
                var settings = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                using (var reader = new BinaryReader(settings))
                {
                    Read(reader, null, null);
                }
            }
        }

        public void SaveDefaults()
        {
            // Create truncates an existing file, so no bytes from a longer old file remain after
            // the new payload.
            var settings = new FileStream(GetDefaultsFileName(), FileMode.Create, FileAccess.Write, FileShare.None);
            using (var writer = new BinaryWriter(settings))
            {
                using (var legacyWriter = new LegacyTriFileFormatWriter(writer, true))
                {
                    Write(legacyWriter, null);
                }
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);
            // The helper calls back into FastWriteContent to write the fields. The returned id
            // lets a parent entity refer to this one.
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // When PreRead declines, nothing is read and false is returned.
            if (helper.PreRead(out var version, out _))
            {
                FastReadContent(reader, log, o, version);
                helper.PostRead();
                return true;
            }
            return false;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.PerformReductionWhenLoadingTdf, PerformReductionWhenLoadingTdf);
            writer.WriteEnumField(entityId, Fields.DataReductionTechnique, typeof(DataReductionTechnique), typeof(CalroVex.Common.LegacyTriFileFormat.DataReductionTechnique), (int)ReductionTechnique);

            // The nested options are written as their own entity, and only their id is stored as a
            // field here.
            var everyXthPointOptionsEntityId = EveryXthPointOptions.Write(writer, null);
            writer.WriteField(entityId, Fields.EveryXthPointDataReductionOptions, everyXthPointOptionsEntityId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
        {
            // This also sets X back to 10, and that value stays if the nested Read declines.
            ResetToFactory();

            PerformReductionWhenLoadingTdf = reader.ReadBoolean();
            // Fields are read in the same order that FastWriteContent writes them.
            ReductionTechnique = (DataReductionTechnique)reader.ReadInt32();

            EveryXthPointOptions.Read(reader, log, o);
        }

        private byte Version { get { return 1; } }
        private short ObjectTypeId { get { return (short)ObjectTypeIds.DataReductionOptions; } }

        /// <summary>
        /// Built once at type initialization, so every caller shares and can change this one
        /// object.
        /// </summary>
        private static readonly DataReductionOptions s_instance = new DataReductionOptions();
    }
}
