/*
 * Factory whose three methods each ignore their arguments and return null, so callers get no
 * serialization helper from it.
 */
using System.IO;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.General.FastSerialization;

    class DefaultFastSerializationHelperFactory : IFastSerializationHelperFactory
    {
        public IFastSerializationHelper CreateFastSerializationHelper() =>
            null;

        /// <summary>
        /// The type id, version, reader, log and object are neither read nor kept; any input gives
        /// null.
        /// </summary>
        public IFastSerializationReadHelper2 CreateFastSerializationReadHelper2(short objectTypeId, byte version, BinaryReader reader, IFastSerializationLog log, object o) =>
            null;

        public IFastSerializationWriteHelper2 CreateFastSerializationWriteHelper2(short objectTypeId, byte version, BinaryWriter writer) =>
            null;
    }
}
