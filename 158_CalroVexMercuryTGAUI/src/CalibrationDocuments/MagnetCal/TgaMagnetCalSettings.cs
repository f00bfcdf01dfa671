/*
 * Stores view settings for the magnet calibration tab, with no values of its own. Writing emits
 * only an object header and footer, and reading consumes them through the read helper. Both run
 * under a lock on Key, so a read and a write on the same object never overlap.
 */
using Immutable2;
using System;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.MagnetCal
{
    public sealed class
        TgaMagnetCalSettings : AppViewSettingsBase
    {
        private readonly short objTypeId;

        #region Constructors

        /// <summary>
        /// Read and Write both use this object type id and Version 1, so the reading side and the
        /// writing side must agree on both values.
        /// </summary>
        public TgaMagnetCalSettings()
            : base(65)
        {
            objTypeId = 13649;
        }

        #endregion

        #region Properties

        private short ObjectTypeId => objTypeId;

        private byte Version => 1;

        #endregion

        #region ISupportFastSerialization Members

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                // PostRead is called only after PreRead succeeds; the PreRead result is what Read
                // returns.
                bool success = helper.PreRead(out var version, out var totalLen);
                if (success)
                {
                    helper.PostRead();
                }

                return success;
            }
        }

        public override EntityId? Write(IWriter writer,
            object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // Writes only the legacy header and footer with this type id and version, with
                // nothing in between.
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version,
                    context);
            }
        }

        #endregion
    }
}
