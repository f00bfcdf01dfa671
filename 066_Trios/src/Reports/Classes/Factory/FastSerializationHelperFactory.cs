/*
 * Hands out serialization helper objects: each method returns a new instance of the matching
 * helper class and passes its arguments straight to that class's constructor, so callers depend
 * only on the interfaces.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace Trios.Reports.Classes.Factory
{
    /// <summary>
    /// Used by Factory.Resolve to build object instances.
    /// </summary>
    internal class FastSerializationHelperFactory : IFastSerializationHelperFactory
    {
        public IFastSerializationHelper CreateFastSerializationHelper()
        {
            return new FastSerializationHelper();
        }

        /// <summary>
        /// Every call builds a fresh read helper, and all five arguments, including the object o,
        /// are forwarded unchanged.
        /// </summary>
        public IFastSerializationReadHelper2 CreateFastSerializationReadHelper2(short objectTypeId, byte version, System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            return new FastSerializationReadHelper2(objectTypeId, version, reader, log, o);
        }

        public IFastSerializationWriteHelper2 CreateFastSerializationWriteHelper2(short objectTypeId, byte version, System.IO.BinaryWriter writer)
        {
            return new FastSerializationWriteHelper2(objectTypeId, version, writer);
        }
    }
}
