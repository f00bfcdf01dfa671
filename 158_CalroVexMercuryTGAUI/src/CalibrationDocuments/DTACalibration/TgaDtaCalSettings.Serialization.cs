/*
 * Serialization half of the DTA calibration view settings, which persist no fields. Write emits
 * only a legacy object header and footer, and Read only processes and closes that envelope, both
 * under the lock on Key.
 */
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    public sealed partial class TgaDtaCalSettings : AppViewSettingsBase
    {
        private readonly short objTypeId;


        public TgaDtaCalSettings()
            : base(68)
        {
            // Write stamps this type id, and Read hands the same id to its read helper together
            // with Version.
            this.objTypeId = (short) 13651;
        }

        private short ObjectTypeId => this.objTypeId;

        private byte Version => 1;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper2 = new FastSerializationReadHelper2(ObjectTypeId, Version,
                    reader, log, this);
                // The helper's outputs are discarded. PostRead runs only when PreRead returns
                // true, and that result is what Read returns.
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
