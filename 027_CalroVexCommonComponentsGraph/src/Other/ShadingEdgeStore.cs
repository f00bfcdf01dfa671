using System;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.CommonComponents.Graph.Other
{
    /// <summary>
    /// Serializable version of ShadingEdge, does not persist references to other objects.
    /// </summary>
    public class ShadingEdgeStore : IWritable, ILegacyFormatReadable, IVersionable
    {
        /// <summary>
        /// The current version of serialization
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShadingEdgeStore()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="edge">The ShadingEdge to store.</param>
        public ShadingEdgeStore(ShadingEdge edge)
        {
            this.Edge = edge;
        }

        /// <summary>
        /// The in memory representation of the edge.
        /// </summary>
        ShadingEdge Edge
        {
            get;
            set;
        }

        /// <summary>
        /// True if the edge attaches to a GraphObject.
        /// </summary>
        public bool IsGraphObject
        {
            get;
            private set;
        }

        /// <summary>
        /// The id of the results matrix, if the edge attaches to a curve.
        /// </summary>
        public Guid MatrixId
        {
            get;
            private set;
        }

        public GraphCurve Curve
        {
            get;
            set;
        }

        /// <summary>
        /// True if the edge attaches to a curve.
        /// </summary>
        public bool IsCurve
        {
            get
            {
                // A curve is identified only by having a non-empty matrix id. It does not depend
                // on the Curve property.
                return !this.IsGraphObject && !this.IsLocalLine && (this.MatrixId != Guid.Empty);
            }
        }

        /// <summary>
        /// The type of line, if the edge is not a curve.
        /// </summary>
        public ShadingEdgeLineType EdgeLineType
        {
            get;
            private set;
        }

        /// <summary>
        /// True if the edge is a line through the graph parallel to an axis.
        /// </summary>
        public bool IsLocalLine
        {
            get;
            private set;
        }

        /// <summary>
        /// The value of the line, if the edge is not a curve.
        /// </summary>
        public int LineValue
        {
            get;
            set;
        }

        /// <summary>
        /// An integer that can be used by the "owner" to identify the edge.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// The object type
        /// </summary>
        public short ObjectTypeId { get { return 8758; } }

        private bool FastReadContent(BinaryReader reader)
        {
            // The read order must mirror FastWriteContent exactly: object flag, then line flag,
            // then either the line fields or the matrix flag and a 16-byte Guid.
            this.IsGraphObject = reader.ReadBoolean();
            if (!this.IsGraphObject)
            {
                 this.IsLocalLine = reader.ReadBoolean();
                 if (this.IsLocalLine)
                {
                    // The enum is read as a raw Int32, so an unknown stored value is kept without
                    // any check.
                    this.EdgeLineType = (ShadingEdgeLineType)reader.ReadInt32();
                    this.LineValue = reader.ReadInt32();
                    this.Id = reader.ReadInt32();
                }
                else
                {
                    bool hasMatrix = reader.ReadBoolean();
                    if (hasMatrix)
                    {
                        // A Guid is 16 bytes. If fewer bytes are left in the stream, the Guid
                        // constructor throws.
                        byte[] bytes = reader.ReadBytes(16);
                        this.MatrixId = new Guid(bytes);
                    }
                }
            }
            // Only the fact that the edge is a graph object is kept, not which object it is. Graph
            // object and curve references are left for the caller to restore.
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // A store built with the default constructor has no Edge, so it can be read but not
            // written.
            CheckParameter.ForNull(this.Edge, null);
            // These flags go only to the legacy format. The ordinary format carries only the named
            // fields.
            writer.WriteLegacyFormatOnly(this.Edge.IsGraphObject);
            if (!this.Edge.IsGraphObject)
            {
                writer.WriteLegacyFormatOnly(this.Edge.IsLocalLine);
                if (this.Edge.IsLocalLine)
                {
                    writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.EdgeLineType, typeof(ShadingEdgeLineType),
                        typeof(CalroVex.Common.LegacyTriFileFormat.ShadingEdgeLineType), (int)this.Edge.EdgeLineType);
                    writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.EdgeLineValue, this.Edge.LineValue);
                    writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.EdgeId, this.Edge.Id);
                }
                else
                {
                    // An undefined curve is written with no matrix id. On reading it back, IsCurve
                    // is false.
                    bool hasMatrix = this.Edge.Curve != null && this.Edge.Curve.IsDefined;
                    writer.WriteLegacyFormatOnly(hasMatrix);
                    if (hasMatrix)
                    {
                        writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ResultsMatrixId, this.Edge.Curve.GraphResultsMatrix.MatrixId);
                    }
                }
            }
        }

        #region IVersionable Members

        [Browsable(false)]
        public byte Version
        {
            get { return SerializationVersion; }
        }
        #endregion

        #region IReadable Members

        /// <summary>
        /// Fast-read of a ShadingEdgeStore.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int propCount;
            // PreRead checks the object type id and version. The content is read, and PostRead
            // called, only when that check passes.
            bool result = readHelper.PreRead(out version, out propCount);
            if (result)
            {
                result = this.FastReadContent(reader);
                readHelper.PostRead();
            }
            return result;
        }

        #endregion

        #region IWritable Members 

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, this.FastWriteContent);
        }

        #endregion
    }
}
