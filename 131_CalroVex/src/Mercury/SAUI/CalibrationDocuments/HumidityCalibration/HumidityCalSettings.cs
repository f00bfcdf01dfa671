/*
 * Persists a settings object that has no fields of its own. Read and Write handle only the framed
 * header and footer, tagged with the object type id and Version. Both run under a lock on the base
 * class's Key, so a read and a write through the same Key object cannot overlap.
 */
using System;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration
{
    public class HumidityCalSettings : AppViewSettingsBase
    {
        private readonly short objTypeId;

        public HumidityCalSettings() : base(79)
        {
            objTypeId = 13616;
        }

        private short ObjectTypeId
        {
            get { return objTypeId; }
        }

        /// <summary>
        /// Passed both to the read helper and to the header writer, so Read and Write use the same
        /// value.
        /// </summary>
        private const byte Version = 1;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte version;
                int bytesRead;
                // PostRead runs only when PreRead succeeds, and that result is returned. The
                // version and byte count that PreRead reports are not used, because there is no
                // payload to read between the two calls.
                bool ok = helper.PreRead(out version, out bytesRead);
                if (ok)
                {
                    helper.PostRead();
                }
                return ok;
            }
        }

        public override Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(
            Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer,
            object context, Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Writes only the header and footer, which matches Read reading nothing between
                // PreRead and PostRead.
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }
    }
}
