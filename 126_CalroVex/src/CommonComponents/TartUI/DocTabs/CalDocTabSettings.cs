/*
 * View settings for calibration tabs that carry an AresCalDocType. Serialization writes only an
 * object header and footer, tagged with ObjectTypeId and version 1. Read checks that framing
 * through FastSerializationReadHelper2 and reads no content, and Write emits no body, so CalType
 * is not persisted and is Invalid after construction.
 */
using System;
using System.IO;

using Immutable2;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;
using CalroVex.CommonComponents.TartUI.G3.Forms;
using CalroVex.Utils;
using CalroVex.Common.LightListView;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class CalDocTabSettings : AppViewSettingsBase
    {
        public CalDocTabSettings(AppViewType viewType, ObjectTypeIds id)
            : base((int)viewType)
        {
            ObjectTypeId = (short)id;
            CalType = AresCalDocType.Invalid;
        }

        /// <summary>
        /// The parameterless form uses the CalWizard view type and leaves ObjectTypeId unset.
        /// </summary>
        public CalDocTabSettings() : base((int)AppViewType.CalWizard)
        {
            CalType = AresCalDocType.Invalid;
        }

        protected short ObjectTypeId { get; set; }

        public AresCalDocType CalType { get; set; }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reading and writing both lock on Key, so one settings object is not read and written
            // at once. PostRead runs only when PreRead accepted the header.
            lock (Key)
            {
                FastSerializationReadHelper2 rh = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool okay = rh.PreRead(out thisVersion, out thisByteCount);
                if (okay)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    rh.PostRead();
                }
                return okay;
            }
        }

        public sealed override EntityId? Write(IWriter writer, object context,
            EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return true;
        }

        private byte Version
        {
            get { return 1; }
        }
    }
}
