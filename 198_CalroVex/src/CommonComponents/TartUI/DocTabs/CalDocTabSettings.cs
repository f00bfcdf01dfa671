/*
 * View settings for calibration document tabs, carrying a view type, an object type id and the
 * calibration type. Write emits only a legacy header and footer with the object type id and
 * version, and Read checks that header through a read helper and consumes no content. CalType is
 * neither written nor read here.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class CalDocTabSettings : AppViewSettingsBase
    {

        /// <param name="viewType">View type of this specific setting...</param>
        /// <param name="id">The ID of the doc to which this setting is associated</param>
        public CalDocTabSettings( AppViewType viewType, ObjectTypeIds id )
            : base( (int)viewType )
        {
            // Kept as a short for the serialization header; the parameterless constructor leaves
            // it at 0.
            this.ObjectTypeId = (short)id;
            CalType = AresCalDocType.Invalid;
        }

        /// <summary>
        /// Uses the InsTempControl view type and leaves ObjectTypeId at its default of 0.
        /// </summary>
        public CalDocTabSettings()
            : base( (int)AppViewType.InsTempControl )
        {
            CalType = AresCalDocType.Invalid;
        }

        protected short ObjectTypeId { get; set; }

        public AresCalDocType CalType { get; set; }

        #region SERIALIZATION

        /// <summary>
        /// Under the Key lock, PreRead checks the header and yields the stored version and length;
        /// content is read and PostRead called only when PreRead succeeds, and its result is
        /// returned.
        /// </summary>
        public sealed override bool Read( BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o )
        {
            lock( Key )
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(
                    ObjectTypeId, Version, reader, log, this );

                byte serializationVersion; int serializationLength;

                bool readOK = helper.PreRead( out serializationVersion, out serializationLength );
                if( readOK )
                {
                    FastReadContent( reader, log, serializationVersion, serializationLength, o );
                    helper.PostRead();
                }

                return readOK;
            }
        }

        public sealed override CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write( CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
        {
            // Takes the same Key lock as Read.
            lock( Key )
            {
                // The AppViewSettingsBase nested in IDocuments doesn't need to dump its data.
                // It's a dummy object just to carry the record Id.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly( writer, ObjectTypeId, Version, context );
            }
        }

        /// <summary>
        /// Fast read serialization...
        /// Deserialize only, sub-tab settings use the record keyId to map...
        /// </summary>
        private bool FastReadContent( BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
        {
            // Reads no bytes and always returns true.
            return true; 
        }

        /// <summary>
        /// Constant 1, passed both to the read helper and into the written header.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }


        #endregion
    }
}
