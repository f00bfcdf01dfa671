using System;
using System.IO;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.Tabs
{
    /// <summary>
    /// Holds onto the parameter lists (array items) of results visible in an ArExperimentDetailsTab.
    /// This class is serialized and deserialized from the view settings stream, in the IResultsFileEx interface,
    /// within the GetExportState and SetExportState methods.
    /// </summary>
    public class ArExperimentDetailsViewSettings : AppViewSettingsBase
    {
        #region Object creation methods

        /// <summary>
        /// Constructs the view settings.
        /// </summary>
        public ArExperimentDetailsViewSettings():base(22)
        {}

        #endregion

        #region FastSerialization

        /// <summary>
        /// Type id and version are written into the stream header and checked on read, so changing
        /// either stops existing saved settings from loading.
        /// </summary>
        static short ObjectTypeId
        { get { return 10796; } }

        /// <summary>
        /// Stays at 1 while the object writes only a header and footer with no body.
        /// </summary>
        static byte Version
        { get { return 1; } }
        
        /// <summary>
        /// Read this item from the given stream.
        /// </summary>
        /// <param name="reader">the binary reader from which to read.</param>
        /// <param name="log">the log to which to report status.</param>
        /// <param name="context">the context (such as file version) involved in this read (may be null).</param>
        /// <returns>true if the operation succeeded.</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            // Serialization runs under the Key lock so a read and a write of the same settings
            // cannot interleave.
            lock (Key)
            {
                byte currentVersion;
                int objectId;
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                // No fields are stored; reading only checks the header and then consumes the
                // footer.
                bool retVal = readHelper.PreRead(out currentVersion, out objectId);
                if (retVal)
                {
                    // PostRead runs only after a successful PreRead, so a bad header returns false
                    // without reading on.
                    readHelper.PostRead();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Write this item to the given stream.
        /// </summary>
        /// <param name="writer">the writer to which to write.</param>
        /// <param name="context">the context (such as file version) involved in this write (may be null).</param>
        /// <param name="entityIdToUse">entity representing this object, if any.</param>
        /// <param name="elementKeyword">the keyword to use for the element, if any (null for a default value).</param>
        /// <returns>an id representing this object, if any, that could be used in future references in elements that are written during this call or in subsequent calls</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Writes an empty object body that Read consumes with PreRead and PostRead alone.
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }
        #endregion
    }
}
