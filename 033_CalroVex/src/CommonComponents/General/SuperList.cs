/*
 * Writes and reads a list of Guids as a versioned fast-serialization object. The writer records
 * the count in legacy format only, then stores the Guids as an external data field of 16 bytes
 * each under a newly generated name. The reader reads the count and then that many 16-byte Guids,
 * returning a success flag together with the values.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Immutable2;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
    public static class SuperList
    {
        /// <summary>
        /// The version is passed to both the write helper and the read helper, so reading and
        /// writing must agree on it.
        /// </summary>
        private const byte Version = 1;

        public static void WriteGuids<T>(IWriter writer, EntityId entityId, object context, Field<T> field, IReadOnlyList<Guid> guids, short objectTypeId = 8197)
        {
            FastSerializationWriteHelperV2.Write(writer, entityId, objectTypeId, Version, (wr, eid, ctx) =>
                {
                    wr.WriteLegacyFormatOnly(guids.Count);
                    // Guid.NewGuid() gives every write a fresh field name, so the same list
                    // written twice gets two different names.
                    wr.WriteExternalDataField(eid, field, Guid.NewGuid().ToString("n"), guids, (v, w) =>
                        {
                            for (int wi = 0, count = v.Count; wi < count; wi++)
                            {
                                var labelId = v[wi];
                                w.Write(labelId.ToByteArray());
                            }
                        }, TargetFormatFlags.All);
                }, context);
        }

        public static (bool, List<Guid>) ReadGuids(BinaryReader reader, IFastSerializationLog log, object context, short objectTypeId = 8197)
        {
            var values = new List<Guid>();
            var helper = new FastSerializationReadHelper(objectTypeId, Version, (r, _, _1, _2, _3) =>
            {
                var count = reader.ReadInt32();
                // A negative count marks the data as invalid and the read fails.
                if (count < 0)
                {
                    return false;
                }

                var stream = reader.BaseStream;
                if (stream.CanSeek)
                {
                    // Rejects counts larger than the remaining bytes allow; for example, 100 bytes
                    // left permits at most 6 Guids. Only then is the capacity reserved, so a bad
                    // count cannot force a huge allocation.
                    if (count > (stream.Length - stream.Position) / 16)
                    {
                        return false;
                    }

                    values.Capacity = count;
                }
                for (var i = 0; i < count; i++)
                {
                    values.Add(new Guid(r.ReadBytes(16)));
                }

                return true;
            });
            var success = helper.Read(reader, log, context);

            return (success, values);
        }
    }
}
