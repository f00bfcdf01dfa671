/*
 * Holds the view settings of the calibration-versus-temperature tab, which carry nothing beyond
 * the view type Doc_CalVsTemp. Write emits only a legacy object header and footer for a fixed type
 * id and version. Read accepts that same empty frame, so both sides must keep using the same id
 * and version.
 */
using System;

using EAV = Immutable2;

using CalroVex;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell
{
    public sealed class MultiTempKcellCalSettings : AppViewSettingsBase
    {
        /// <summary>
        /// This fixed id is passed both to Read's helper and to Write's legacy header.
        /// </summary>
        private readonly short objTypeId = 13652;

        public MultiTempKcellCalSettings() :
            base((int)AppViewType.Doc_CalVsTemp) { }

        private short ObjectTypeId { get => objTypeId; }

        private byte Version { get => 1; }

        #region IAppSettings Members
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)  {
            // Read and Write lock the same Key, so on one object a read cannot overlap a write.
            lock(Key) {
                FastSerializationReadHelper2 helper2 = new FastSerializationReadHelper2(ObjectTypeId,Version,reader, log, this);
                byte objectVersion;
                Int32 objectLength;
                bool preReadfFlag = helper2.PreRead(out objectVersion, out objectLength);
                // PostRead runs only after a successful PreRead, and since the stored frame has no
                // body, nothing is read between them. The PreRead result is returned either way.
                if (preReadfFlag) {
                    helper2.PostRead();
                }
                return preReadfFlag;
            }
        }
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, EAV.Keyword elementKeyword = null) {
            lock(Key) {
                //NOTE: This is not entirely accurate, but I want to preserve this only for legacy reasons...
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }
        #endregion        
    }
}
