/*
 * View settings for the Curie calibration tab that persist no fields of their own. Write emits
 * only a legacy object header and footer, and Read only processes and closes that envelope. Both
 * sides use the same object type id and version, and both hold the lock on Key.
 */
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    public sealed class TgaCurieCalSettings : AppViewSettingsBase
    {
        private readonly short objTypeId;


        public TgaCurieCalSettings()
            : base(39)
        {
            this.objTypeId = (short) 13640;
        }

        private short ObjectTypeId => this.objTypeId;

        private byte Version => 1;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper2 = new FastSerializationReadHelper2(ObjectTypeId, Version,
                    reader, log, this);
                // PreRead handles the header built from the type id and version, and its outputs
                // are discarded. PostRead runs only when PreRead returns true, with no fields read
                // in between.
                bool result = readHelper2.PreRead(out _, out int _);
                if (result)
                    readHelper2.PostRead();
                return result;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
                return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
        }
    }
}
