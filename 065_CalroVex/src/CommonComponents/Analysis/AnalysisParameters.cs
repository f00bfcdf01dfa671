using System;
using System.IO;
using System.Collections.Generic;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Summary description for AnalysisParameters.
    /// </summary>
    public class AnalysisParameters : List<AnalysisParameter>, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
    {
        #region Analysis Parameters List

        /// <summary>
        /// The loop does not stop at the first hit, so foundIndex ends up as the last matching
        /// position. The method returns false and -1 on an empty list.
        /// </summary>
        public bool ContainsStandardError(out int foundIndex)
        {
            foundIndex = -1;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Scalar.Id == AnalysisScalarIds.StandardError)
                {
                    foundIndex = i;
                }
            }
            return (foundIndex != -1);
        }

        /// <summary>
        /// Like ContainsStandardError, this reports the last matching position, not the first.
        /// </summary>
        public bool ContainsRMSE(out int foundIndex)
        {
            foundIndex = -1;
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Scalar.Id == AnalysisScalarIds.RMSE)
                {
                    foundIndex = i;
                }
            }
            return (foundIndex != -1);
        }

        /// <summary>
        /// Compares scalars by reference, not by id, and returns the first match or -1.
        /// </summary>
        public int IndexOf(Scalar scalar)
        {
            int found = -1;
            for (int i = 0; i < Count && found == -1; i++)
            {
                if (this[i].Scalar == scalar)
                {
                    found = i;
                }
            }
            return found;
        }
        public int IndexOf(Guid scalarId)
        {
            int found = -1;
            for (int i = 0; i < Count && found == -1; i++)
            {
                if (this[i].Scalar.Id == scalarId)
                {
                    found = i;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns false only when no defaults file exists; read and deserialize errors propagate
        /// to the caller. The file is opened with FileShare.None, so a concurrent save or load of
        /// the same name fails.
        /// </summary>
        public bool LoadDefault(string name)
        {
            bool result = false;
            string filename = DefaultFileName(name);
            if (File.Exists(filename))
            {
                Stream s = null;
                try
                {
                    s = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);
                    FastBinaryFormatter fastBinaryFormatter = new FastBinaryFormatter();
                    fastBinaryFormatter.FastDeserialize(s, this, null);
                    result = true;
                }
                finally
                {
                    if (s != null)
                        s.Close();
                }
            }
            return result;
        }
        public void SaveAsDefault(string name)
        {
            string filename = DefaultFileName(name);
            Stream s = null;
            try
            {
                // Create truncates an existing file, so no trailing bytes from the old content
                // remain after the new data.
                s = new FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                FastBinaryFormatter fastBinaryFormatter = new FastBinaryFormatter();
                fastBinaryFormatter.FastSerialize(s, this, null);
            }
            finally
            {
                if (s != null)
                    s.Close();
            }
        }
        private string DefaultFileName(string name)
        {
            // One file per name in the personal application data folder, e.g. name "X" gives
            // "AnalysisInputParameters X.TAAnalysis".
            return Path.Combine(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, new string[] { "Analysis" }), String.Format("AnalysisInputParameters {0}.TAAnalysis", name));
        }
        #endregion

        /// <summary>
        /// Makes a deep copy by constructing each parameter from the source one. Anything that is
        /// not AnalysisParameters leaves this list empty.
        /// </summary>
        public void CopyFrom(object o)
        {
            AnalysisParameters other = o as AnalysisParameters;
            Clear();
            if (other != null)
            {
                foreach (AnalysisParameter op in other)
                {
                    AnalysisParameter newOp = new AnalysisParameter(op);
                    Add(newOp);
                }
            }
        }

        /// <summary>
        /// Both lists must have the same length; items are paired by position, not by id.
        /// </summary>
        public void CopyFromValuesOnly(AnalysisParameters source)
        {
            CheckParameter.ForNull(source);
            CheckParameter.ForMismatchedSize(this.Count, source.Count);
            for (int i = 0; i < this.Count; i++)
            {
                this[i].CopyFromValuesOnly(source[i]);
            }
        }

        #region IWritable Members
        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            // This type id and the version are checked by PreRead when reading, so changing either
            // makes existing saved files unreadable.
            get { return 12045; }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // default to writing whatever it is we say we write
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }

        /// <summary>
        /// FastBinaryFormatter call-back method to read content
        /// </summary>
        /// <param name="reader">an environment-specific binary reader</param>
        /// <param name="log">a log</param>
        /// <param name="o">the object being read into</param>
        /// <returns>true if we processed the file-stream</returns>
        public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 utils = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte footer;
            int version;
            bool readSuccessful = utils.PreRead(out footer, out version);
            if (readSuccessful)
            {
                FastReadContent(reader, log, o);
                utils.PostRead();
            }
            return readSuccessful;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            int count = this.Count;
            // The count is written only in the legacy format. Legacy reads take it from here, in
            // FastReadContent.
            writer.WriteLegacyFormatOnly(count);
            for (int i = 0; i < count; i++)
            {
                var paramId = this[i].Write(writer, context);
                // In the schema format, PositionInParent keeps the list order, since the count is
                // written only for the legacy format.
                writer.WriteField(paramId.Value, Fields.PositionInParent, i, TargetFormatFlags.SchemaOnlyDxtripod);
                writer.WriteField(entityId, Fields.AnalysisParameter, paramId);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Replaces any existing items instead of appending to them.
            Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                AnalysisParameter analysisParameter = new AnalysisParameter(reader, log, o);
                Add(analysisParameter);
            }
        }
        #endregion
    }
}
