using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.CommonComponents.General.FastSerialization;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    /// <summary>   Definition of a table list block. </summary>
    /// <typeparam name="TEnum">    Type of the enum.</typeparam>
    /// <typeparam name="TEnumKeyword"> Type of the enum keyword.</typeparam>
    public class TableListBlockDefinition<TEnum, TEnumKeyword> : BlockBaseDefinition<TEnum, TEnumKeyword>, ITableListBlockDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        private const short ObjectTypeId = 9234;

        private const byte Version = 2;

        private readonly List<int> _tableIds = new List<int>();

        /// <summary>   Constructor. </summary>
        /// <param name="container">    The container. </param>
        public TableListBlockDefinition(IUnityContainer container) : base(container)
        {
        }

        /// <summary>   Gets or sets the identifier of the table list. </summary>
        /// <value> Identifier of the table list. </value>
        public int TableListId { get; set; }

        /// <summary>   Adds a tableId  to the end of the objects internal list of tables </summary>
        /// <param name="tableId">  Identifier for the table. </param>
        public void Add(int tableId)
        {
            // Zero and negative ids are dropped silently; duplicates are kept.
            if (tableId > 0)
            {
                _tableIds.Add(tableId);
            }
        }

        /// <summary>   Replaces the table identifier. </summary>
        /// <param name="oldTableId">   The old table identifier. </param>
        /// <param name="newTableId">   The new table identifier. </param>
        public void ReplaceTableId(int oldTableId, int newTableId)
        {
            // Only the first occurrence is replaced; a missing old id leaves the list unchanged.
            int index = _tableIds.IndexOf(oldTableId);
            if (index >= 0)
            {
                _tableIds[index] = newTableId;
            }
        }

        /// <summary>   Gets the table list identifiers. </summary>
        /// <returns>   The table identifiers. </returns>
        public IReadOnlyList<int> GetTableIds()
        {
            // A read-only view over the live list, so later Add and ReplaceTableId calls show
            // through it.
            return _tableIds.AsReadOnly();
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            if (FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this) is not { } fastSerializationReadHelper)
            {
                return false;
            }

            bool success = fastSerializationReadHelper.PreRead(out byte thisVersion, out _);
            if (success)
            {
                success = FastReadContent(reader, log, thisVersion, o);
                fastSerializationReadHelper.PostRead();
            }
            return success;
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer,
                context,
                entityIdToUse,
                ObjectTypeId,
                Version,
                FastWriteContent);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, null, entityId);

            // This is the same list, not a copy, so it must not change while writing.
            List<int> snapshot = _tableIds;
            int count = snapshot.Count;

            /*  Fast Serialisation:
                This is a NON-content array, the list of ints does not have a schema type defined for it in the
                General Set, it is controlled by the content block SCHEMA which says count is > 0, so the count is
                written in the legacy format only.
            */
            writer.WriteLegacyFormatOnly(count);
            // Each id gets its own entity; PositionInParent is written only to the fast format so
            // that the order survives there.
            for (int crFirstCount = 0; crFirstCount < count; crFirstCount++)
            {
                EntityId tableIdEntityId = writer.GetNextEntityId();

                writer.WriteField(tableIdEntityId, Fields.TableId, snapshot[crFirstCount], TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
                writer.WriteField(tableIdEntityId, Fields.PositionInParent, crFirstCount, TargetFormatFlags.FastBinary);
                writer.WriteField(entityId, Fields.TableEntity, tableIdEntityId);
            }
            // Written after the ids to keep the legacy layout, which the version 2 reader expects
            // last.
            writer.WriteField(entityId, Fields.TableListId, TableListId, TargetFormatFlags.LegacyBinary | TargetFormatFlags.FastBinary);
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = base.Read(reader, log, o);
            if (success)
            {
                // Ids are appended to any already held, so reading into a used instance adds to
                // its list; a count of zero or less reads none.
                int count = reader.ReadInt32();
                for (int index = 0; index < count; index++)
                {
                    _tableIds.Add(reader.ReadInt32());
                }
                // Version 1 records have no list id, so TableListId keeps its current value.
                if (thisVersion > 1)
                {
                    TableListId = reader.ReadInt32();
                }
            }
            return success;
        }
    }
}
