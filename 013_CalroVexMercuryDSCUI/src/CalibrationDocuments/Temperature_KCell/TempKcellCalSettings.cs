/*
 * Settings object for the temperature/KCell calibration tab that persists nothing of its own: it
 * reads and writes only a legacy object header and footer, tagged with a fixed object type id and
 * version, and does both under a lock on the base class's Key.
 */
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;
using Immutable2;
using CalroVex.Utils;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    /// <summary>
    /// Defines ITriosResultsTabSettings, required by the Trios UI Container project.
    /// </summary>
    public sealed class TempKcellCalSettings : AppViewSettingsBase
    {
        /// <summary>
        /// Set once in the constructor and read only through ObjectTypeId, so Read and Write use
        /// the same id.
        /// </summary>
        private readonly short objTypeId;

        /// <summary>
        /// Default CTor
        /// </summary>
        public TempKcellCalSettings() : base(30)
        {
            objTypeId = 13638;
        }

        private short ObjectTypeId
        {
            get { return objTypeId; }
        }

        private byte Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Read from filer
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 fs = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte type;
                int len;

                // PostRead runs only when PreRead accepted the header, and PreRead's result is
                // returned unchanged; the type and length it reports are not used.
                bool retVal = fs.PreRead(out type, out len);
                if (retVal)
                {
                    fs.PostRead();
                }
                return retVal;
            }
        }

        /// <summary>
        /// Write to filer
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return EAVDataFormat.Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
            }
        }
    }
}
