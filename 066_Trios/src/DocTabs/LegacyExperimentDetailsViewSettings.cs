using System;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace Trios.DocTabs
{
    /// <summary>
    /// Settings for the Legacy Experiment Details View (just versioning)
    /// </summary>
    ///
    public sealed class LegacyExperimentDetailsViewSettings : AppViewSettingsBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyExperimentDetailsViewSettings"/> class.
        /// </summary>
        public LegacyExperimentDetailsViewSettings() : base(67)
        {
        }//LegacyExperimentDetailsViewSettings

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The serialization log.</param>
        /// <param name="o">The context object originally provided by the master class.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public override bool Read(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            // Reads only the record header and footer, because these settings hold no data of
            // their own.
            lock (Key)
            {
                // Use the helper to scaffold the majority of the code
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte objectVersion;
                int bytesToSkip;
                bool result = helper.PreRead(out objectVersion, out bytesToSkip);

                // PostRead skips any bytes a newer version wrote, so a file from a later version
                // still reads.
                if (result == true)
                {
                    // Nothing to read

                    // End-of-record; will skip the requested unknown #bytes
                    helper.PostRead();
                }

                return result;
            }
        }

        /// <summary>
        /// <para>
        /// All classes that want to serialize themselves need to implement the IWriteFastSerialization
        /// interface.
        /// </para>
        /// </summary>
        /// <param name="writer">the current file writer</param>
        /// <param name="context">An arbitrary object passed to the writer from the top level serializable Object.</param>
        /// <returns>The Entity ID Written</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Writes a header and footer with no body, which matches what Read expects.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        #region internal data

        private short ObjectTypeId
        {
            get { return 9223; }
        }

        /// <summary>
        /// Raising this means Read must learn to read the new fields.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }

        #endregion

    }//class LegacyExperimentDetailsViewSettings

}//namespace Trios.DocTabs
