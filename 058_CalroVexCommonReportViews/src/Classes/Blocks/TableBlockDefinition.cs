using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.Reports;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    /// <summary>
    /// Contains data for a table-based report block item.
    /// </summary>
    public abstract class TableBlockDefinition<TEnum, TEnumKeyword> : BlockBaseDefinition<TEnum, TEnumKeyword>
        where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        #region Constants
        
        /// <summary>
        /// Serialization Info.
        /// </summary>
        private const short ObjectTypeId = DefaultReportSerializationIds.ReportBlockTableDefinition;
        /// <summary>
        /// The version is passed to both the read helper and the writer, so a change to the stored
        /// layout must change it in both directions at once.
        /// </summary>
        private const byte Version = 1;
        
        #endregion
        #region Fields

        /// <summary>
        /// The name(s) of the table column(s) the block will use.
        /// </summary>
        private IList<String> _columns = new List<String>();

        #endregion
        #region Construction and Destruction

        /// <summary>
        /// The container is handed unchanged to the base definition; this type keeps no reference
        /// of its own.
        /// </summary>
        protected TableBlockDefinition(IUnityContainer container)
            : base(container)
        { }

        #endregion
        #region Properties

        /// <summary>
        /// The name of the table column(s) the block will use.
        /// </summary>
        public IList<String> Columns
        {
            get { return _columns; }
            set
            {
                // A null list is refused so that the writer, ToString and GetColumnsList can rely
                // on Columns without null checks; an empty list is allowed and writes a count of
                // zero.
                _columns = value ?? throw new ArgumentNullException("The list cannot be null.");
            }
        }

        /// <summary>
        /// Flag indicating whether to include the heading row or not.
        /// </summary>
        public bool IncludeTableHeader { get; set; }

        /// <summary>
        /// The starting row.
        /// </summary>
        public int StartRow { get; set; }

        /// <summary>
        /// The end row.
        /// </summary>
        public int EndRow { get; set; }

        #endregion
        #region IFastReader

        /// <summary>
        /// Reads from the stream.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            IFastSerializationReadHelper2 readHelper = FastSerializationHelperFactory.CreateFastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            if (readHelper == null)
                return false;

            // The version and length read from the header are not checked here; the content is
            // read in the single layout that Write produces.
            bool success = readHelper.PreRead(out byte version, out int dataLength);
            if (success)
            {
                // PostRead runs only when the header was read, and the content result, not the
                // PostRead outcome, decides the return value.
                success = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }
            return success;
        }

        #endregion
        #region IFastWriter

        /// <summary>
        /// Writes to the stream.
        /// </summary>
        /// <param name="writer">Where to write the data</param>
        /// <param name="context">The object whose data is to be written</param>
        /// <param name="entityIdToUse">The entity ID to use for writing to the stream.  Null if unknown.</param>
        /// <param name="elementKeyword">The element keyword used for the serialized object.  Null if not applicable or unknown.</param>
        /// <returns>The bookmark or entity ID used for the written data.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The writer frames the object with the type id and version and then calls
            // FastWriteContent to fill in the body.
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Writes to the Stream.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="entityId"></param>
        /// <param name="context"></param>
        private void FastWriteContent(IWriter writer, EntityId entityId,   object context)
        {
            // Write base
            base.Write(writer, null, entityId, null);

            // We do not support any other writing so this is OK.
            IList<string> cols = _columns;
            // The column count is written only in the legacy format, and FastReadContent reads it
            // back as the number of strings that follow.
            int numCols = cols.Count;
            writer.WriteLegacyFormatOnly(numCols);
            for (int i = 0; i < numCols; i++)
            {
                // Get a new entity ID for each column
                EntityId newCol = writer.GetNextEntityId();
                // Each column becomes its own entity holding its name and its position, and the
                // table entity links to it through ColumnEntity, so the columns keep their list
                // order.
                writer.WriteField(newCol, Fields.ColumnName, cols[i]);
                // The position is written only to the entity/attribute/value format, so index i reads as 0 for the
                // first column, 1 for the second and so on.
                writer.WriteField(newCol, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly); // No longer used but we need to keep it for customer compatibility
                // Write the actual column reference as a new "Field" in the TableBlockDefinition entity.
                writer.WriteField(entityId, Fields.ColumnEntity, newCol);
            }

            // The header flag and row range are written after every column, which is the order
            // FastReadContent expects them in.
            writer.WriteField(entityId, Fields.IncludeTableHeader, IncludeTableHeader);
            writer.WriteField(entityId, Fields.StartRow, StartRow);
            writer.WriteField(entityId, Fields.EndRow, EndRow);
        }

        /// <summary>
        /// Reads from the stream.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Read base class
            bool success = base.Read(reader, log, o);

            // Read the items collection from which items could then be restored when 
            // restoring the missing references later on
            if (success)
            {
                // A count read from a damaged stream goes straight into the list capacity, so a
                // negative value throws here before any column is read.
                int columns = reader.ReadInt32();
                _columns = new List<string>(columns);
                for (int i = 0; i < columns; ++i)
                {
                    _columns.Add(reader.ReadString());
                }
            }
            // These three values are read even when the base read failed, so the stream position
            // then depends on how far the base read got.
            IncludeTableHeader = reader.ReadBoolean();
            StartRow = reader.ReadInt32();
            EndRow = reader.ReadInt32();
            return success;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Example output with two columns "A" and "B": "Table Cols=2{A,B},InclTabHdr=True,..."
        /// followed by the element types, the row range and the base text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Table Cols=");
            sb.Append(Columns.Count);
            sb.Append("{");
            sb.Append(GetColumnsList());
            sb.Append("},InclTabHdr=");
            sb.Append(IncludeTableHeader);
            sb.Append(",ElType=");
            sb.Append(ElementType);
            sb.Append(",ParElType=");
            sb.Append(ParentElementType);
            sb.Append(",StartRow=");
            sb.Append(StartRow);
            sb.Append(",EndRow=");
            sb.Append(EndRow);
            sb.Append(",");
            sb.Append(base.ToString());
            return sb.ToString();
        }

        private string GetColumnsList()
        {
            // Generate a comma-separated list
            StringBuilder sb = new StringBuilder();
            foreach (string column in Columns)
            {
                // The separator goes only between names, so one column gives "A" and no columns
                // gives an empty string.
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(column);
            }
            return sb.ToString();
        }

        #endregion
    }
}
