using System;
using CalroVex.Utils;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class AresExperimentDetailsViewSettings : CalDocTabSettings
    {
        public AresExperimentDetailsViewSettings()
            : base(Utils.AppViewType.Experiment_Details,
        ObjectTypeIds.AresExperimentDetailsViewSettings) {
        }
    }

    /// <summary>
    /// View settings whose stored form is only a header and footer with version 1; no content is
    /// read or written.
    /// </summary>
    public class AresParameterViewSettings : AppViewSettingsBase
    {
        public AresParameterViewSettings()
            : base((int)ObjectTypeIds.AresParameterViewSettings) {
        }

        /// <summary>
        /// ObjectType of these settings
        /// </summary>
        private short ObjectTypeId { get { return (short)ObjectTypeIds.AresParameterViewSettings; } }
        /// <summary>
        /// Version of these settings
        /// </summary>
        private byte Version { get { return 1; } }
        /// <summary>
        /// Read from the reader and from the Reader using the current log version.
        /// </summary>
        /// <param name="reader">binary reader with source data</param>
        /// <param name="log">log</param>
        /// <param name="o">user object</param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o) {
            // Reads under the Key lock so the read cannot run at the same time as Write on this
            // object.
            lock (Key) {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(
                ObjectTypeId, Version,
                reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool thisShouldRead = readHelper.PreRead(out thisVersion,
                out thisByteCount);
                // Content is read only when the header says it should be; the result tells the
                // caller whether the object was read.
                if (thisShouldRead) {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }
                return thisShouldRead;
            }
        }
        /// <summary>
        /// Write to the writer using the latest object data format.
        /// </summary>
        /// <param name="writer">writer with target data</param>
        /// <param name="context">user object</param>
        /// <param name="entityIdToUse">An ID to use (which is usually a reserved ID)</param>
        /// <param name="elementKeyword">Optional keyword to use if parent writer uses keys</param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null) {
            // Writes only the object header and footer with type ID and version 1, and it must
            // stay matched with Read.
            lock (Key) {
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId,
                Version, context);
            }
        }
        /// <summary>
        /// Reads the content of these settings from the reader.
        /// </summary>
        /// <param name="reader">binary reader with source data</param>
        /// <param name="log">log</param>
        /// <param name="thisVersion">version to read</param>
        /// <param name="thisByteCount">number of bytes to read</param>
        /// <param name="o">user object</param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log,
            byte thisVersion, int thisByteCount, object o) {
            return true;
        }
    }
}
