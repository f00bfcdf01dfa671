/*
 * Keeps the ordered pass/fail definitions of one analysis model and stores them as per-user
 * defaults in a file named by the model's type id. The constructor loads those defaults when a
 * model is given, and RaiseEvent reports changes through Changed with the model as sender. Write
 * stores the list as its own entity that references one child entity per definition. Read clears
 * the list and rebuilds it from a stored count followed by each definition. CopyFrom replaces the
 * contents with new copies of another list's definitions.
 */
namespace CalroVex.CommonComponents.Analysis
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CalroVex.Common.LegacyTriFileFormat;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.Utils;

    /// <summary>
    /// Pass Fail Definition class for an Analysis Model
    /// </summary>
    public class AnalysisPassFailDefinitions : List<AnalysisPassFailDefinition>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Owner model: its TypeId names the defaults file, and RaiseEvent passes it as the event
        /// sender.
        /// </summary>
        private readonly AnalysisModel _model;

        public event EventHandler Changed;

        public AnalysisPassFailDefinitions(AnalysisModel model)
        {
            _model = model;

            // A null model skips loading because DefaultsFileName reads _model.TypeId.
            // LoadDefaults and SaveAsDefault both need a non-null model.
            if (model != null)
            {
                LoadDefaults();
            }
        }

        /// <summary>
        /// Read's result is ignored. If the header fails to read, FastReadContent is not reached
        /// and the list is left as it was, not cleared.
        /// </summary>
        public void LoadDefaults()
        {
            var filename = DefaultsFileName;
            if (File.Exists(filename))
            {
                using (Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    using (var reader = new BinaryReader(stream))
                    {
                        Read(reader, null, null);
                    }
                }
            }
        }

        public void SaveAsDefault()
        {
            var filename = DefaultsFileName;

            // Create truncates an existing file, so a shorter list leaves no trailing bytes from a
            // previous save.
            using (Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (var writer = new BinaryWriter(stream))
                {
                    using (var format = new LegacyTriFileFormatWriter(writer, true))
                    {
                        Write(format, null);
                    }
                }
            }
        }

        internal void RaiseEvent()
        {
            Changed?.Invoke(_model, EventArgs.Empty);
        }

        /// <summary>
        /// One file per model type under the per-user Analysis\PassFail folder, so models of the
        /// same type share their defaults.
        /// </summary>
        private string DefaultsFileName => MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, @"Analysis\PassFail\") + _model.TypeId.ToString();

        #region FastSerialization

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            var entityId = writer.GetNextEntityId(entityIdToUse);

            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);

            return entityId;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var h = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte dataVersion;
            int _;
            var ok = h.PreRead(out dataVersion, out _);
            if (ok)
            {
                FastReadContent(reader, log, o);
                h.PostRead();
            }

            return ok;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var count = Count;
            // The count goes only to the legacy binary stream, where FastReadContent reads it back
            // with ReadInt32 before the definitions. An empty list writes zero and no children.
            writer.WriteLegacyFormatOnly(count);
            for (var i = 0; i < count; i++)
            {
                var entityId2 = this[i].Write(writer, context);
                // PositionInParent is written only for the Eav target, recording each definition's
                // index so the order survives there. The parent then references the child by its
                // id.
                writer.WriteField(entityId2.Value, Fields.PositionInParent, i, TargetFormatFlags.Eav);
                writer.WriteField(entityId, Fields.AnalysisPassFailDefinition, entityId2);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Clearing first makes the stored definitions replace the current ones instead of
            // being appended to them.
            Clear();

            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var passFailDefinition = new AnalysisPassFailDefinition();
                passFailDefinition.Read(reader, log, o);

                Add(passFailDefinition);
            }
        }

        /// <summary>
        /// FastReadContent reads a single layout and does not use the stored data version.
        /// </summary>
        private byte Version => 1;

        private short ObjectTypeId => 12084;

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// Each definition is copied into a new instance through its own CopyFrom, so the two lists
        /// do not share definition objects. Changed is not raised here.
        /// </summary>
        public void CopyFrom(object o)
        {
            var source = o as AnalysisPassFailDefinitions;
            CheckParameter.ForAsFailure(source);

            Clear();

            for (var i = 0; i < source.Count; i++)
            {
                var apf = new AnalysisPassFailDefinition();
                apf.CopyFrom(source[i]);

                Add(apf);
            }
        }

        #endregion
    }
}
