/*
 * Keeps a list of doubles tied to an AnalysisModel and saves it per user to a file under the
 * application data "Analysis" folder with FastBinaryFormatter. Building it with a model loads that
 * file, or leaves the list empty when no file exists. Write stores a count and then the doubles as
 * an external data field, and Read restores them in that order after header checks. CopyFrom
 * replaces the contents with another instance's values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis
{
    public class AnalysisPointCalculations : List<double>, IWritable, ILegacyFormatReadable, IDeepCopyableFrom
    {
        /// <summary>
        /// Fired only from RaiseEvent, with the owning model as sender rather than this list.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Null when built by the parameterless constructor, so Changed then fires with a null
        /// sender.
        /// </summary>
        private readonly AnalysisModel _model;

        public AnalysisPointCalculations(AnalysisModel model)
        {
            _model = model;
            // Each instance built with a model starts from the user's saved defaults.
            LoadDefault();
        }

        // Should only be used by deserialization code.
        public AnalysisPointCalculations()
        {
        }

        #region Files

        /// <summary>
        /// When the file exists, it is opened with FileShare.None, so a handle already open
        /// elsewhere makes FileStream throw. The stream is closed in finally, and exceptions still
        /// propagate.
        /// </summary>
        public void LoadDefault()
        {
            string filename = DefaultFileName;
            if (File.Exists(filename))
            {
                Stream s = null;
                try
                {
                    s = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None);
                    FastBinaryFormatter fastBinaryFormatter = new FastBinaryFormatter();

                    // This instance is passed as the object to fill, so the list is loaded in
                    // place.
                    fastBinaryFormatter.FastDeserialize(s, this, null);
                }
                finally
                {
                    if (s != null)
                        s.Close();
                }
            }
            else
            {
                // With no saved file, any values held before are dropped.
                this.Clear();
            }
        }
        public void SaveAsDefault()
        {
            // Uses the same path as LoadDefault, so the next load reads back what is saved here.
            string filename = DefaultFileName;
            Stream s = null;
            try
            {
                // Create truncates an existing file, so no stale bytes from the old content remain
                // at the end.
                s = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                FastBinaryFormatter fastBinaryFormatter = new FastBinaryFormatter();

                fastBinaryFormatter.FastSerialize(s, this, null);
            }
            finally
            {
                if (s != null)
                    s.Close();
            }
        }

        private string DefaultFileName
        {
            get
            {
                // Per-user application data path with an "Analysis" subfolder. The fixed file name
                // is appended below.
                string filename = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, new string[] { "Analysis" });
                filename = Path.Combine(filename, "AnalysisPointCalculations.TAAnalysis");
                return filename;
            }
        } 

        #endregion

        internal void RaiseEvent()
        {
            // Guards against raising the event when nothing is subscribed.
            if (Changed != null)
            {
                Changed(_model, EventArgs.Empty);
            }
        }

        #region IWritable Members

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // default to writing whatever it is we say we write
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            // Wraps FastWriteContent with the object type id and version that Read checks through
            // PreRead.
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
            // Content is read only when the header check succeeds, and PostRead follows it.
            bool readSuccessful = utils.PreRead(out footer, out version);
            if (readSuccessful)
            {
                FastReadContent(reader);
                utils.PostRead();
            }
            return readSuccessful;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {   
            int count = this.Count;
            writer.WriteField(entityId, Fields.CountInt32, count, TargetFormatFlags.All); 
            // The external field gets a fresh Guid in "n" form (32 hex digits, no hyphens), so two
            // writes never share a name.
            writer.WriteExternalDataField<Immutable2.Field<Immutable2.IImmutableValueTypeList<double>>, AnalysisPointCalculations>(
                entityId, Fields.DoubleValues, 
                Guid.NewGuid().ToString("n"),
                this,
                delegate(AnalysisPointCalculations s, BinaryWriter w) 
                { 
                    // Writes each double in list order: [1.5, 2.0] gives two 8-byte values.
                    for (int i = 0, iEnd = s.Count; i < iEnd; i++) 
                    { 
                        w.Write(s[i]); 
                    } 
                },
                TargetFormatFlags.All);
        }

        private void FastReadContent(BinaryReader reader)
        {
            // Clears first so that a read replaces the list instead of appending to it.
            Clear();
            // A count of 3 is followed by three ReadDouble calls, 4 + 24 = 28 bytes in all.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                Add(reader.ReadDouble());
            }
        }
        /// <summary>
        /// Passed both to the write helper and to the read helper, so the two must agree.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            get { return 12066; }
        }

        public void CopyFrom(object o)
        {
            AnalysisPointCalculations other = o as AnalysisPointCalculations;
            // Fails through CheckParameter when o is not an AnalysisPointCalculations.
            CheckParameter.ForAsFailure(other);
            Clear();
            this.AddRange(other);
        }

        #endregion
    }
}
