using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;


namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// 
    /// Class GraphCurveDefinition defines the results matrix and variable combination for a single curve.
    /// 
    /// </summary>
    public class GraphCurveDefinition : IVeryFastSerializable, IVersionable, IWritable, ILegacyFormatReadable
    {
        #region Constructors

        public GraphCurveDefinition() { }

        /// <summary>
        /// Keeps only the ids, not references to the matrix or variables.
        /// </summary>
        public GraphCurveDefinition(IGraphResultsMatrix resultsMatrix, IVariableDisplay xVariable, IVariableDisplay yVariable)
        {
            CheckParameter.ForNull(resultsMatrix);
            CheckParameter.ForNull(xVariable);
            CheckParameter.ForNull(yVariable);

            ResultsMatrixId = resultsMatrix.MatrixId;
            XVariableId = xVariable.Id;
            YVariableId = yVariable.Id;
        }

        /// <summary>
        /// Lets the matrix id be given directly, e.g. when the matrix object is not at hand; the id
        /// itself is not checked.
        /// </summary>
        public GraphCurveDefinition(Guid resultsMatrixId, IVariableDisplay xVariable, IVariableDisplay yVariable)
        {
            CheckParameter.ForNull(xVariable);
            CheckParameter.ForNull(yVariable);

            ResultsMatrixId = resultsMatrixId;
            XVariableId = xVariable.Id;
            YVariableId = yVariable.Id;
        }

        #endregion Constructors

        #region Constants

        private const Int32 SerializationVersion = 1;

        #endregion // Constants

        #region Public Properties

        public Guid ResultsMatrixId { get; set; }
        public Guid XVariableId { get; private set; }
        public Guid YVariableId { get; private set; }

        #endregion // Public Properties

        #region IVersionable and IVeryFastSerializable methods

        public Int16 ObjectTypeId { get { return 0x2221; } }


        /// <summary>
        /// Private method to read the content of the object.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>Returns true if object was fast-read successfully.</returns>
        private bool FastReadContent(BinaryReader reader)
        {
            ResultsMatrixId = new Guid(reader.ReadBytes(16));
            XVariableId = new Guid(reader.ReadBytes(16));
            YVariableId = new Guid(reader.ReadBytes(16));

            return true;
        }

        /// <summary>
        /// Writes the content of the object to the stream.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        public void FastWriteContent(BinaryWriter writer, Object o)
        {
            // Order must match FastReadContent exactly.
            writer.Write(ResultsMatrixId.ToByteArray());
            writer.Write(XVariableId.ToByteArray());
            writer.Write(YVariableId.ToByteArray());
        }

        /// <summary>
        /// Read the object from the Stream
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>True if all went well, false otherwise</returns>
        public virtual Boolean FastRead(BinaryReader reader, IFastSerializationLog log, Object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(
                ObjectTypeId, // This classes id
                SerializationVersion, // This classes version
                reader,
                log,
                this);

            Boolean retVal;
            Byte classOffSet;
            Int32 contentLength;

            /*
             * Takes care of the standard part (ObjectTypeId and content length)
             */
            retVal = helper.PreRead(out classOffSet, out contentLength);

            /*
             * Read content
             */
            if (retVal)
            {
                retVal = FastReadContent(reader);

                /*
                 * Takes care of the standard final part (Update fileposition, log updateposition etc).
                 */
                helper.PostRead();
            }

            return retVal;
        }

        /// <summary>
        /// Serialize the object to the stream
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        public virtual void FastWrite(BinaryWriter writer, Object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(
                ObjectTypeId, // This classes id
                SerializationVersion, // This classes version
                writer);

            /*
             * Takes care of the standard first part (ObjectTypeId, version and position in log).
             */
            helper.PreWrite();

            /*
             * Write the content
             */
            FastWriteContent(writer, o);

            /*
             * Takes care of the standard final part (contentlength etc).
             */
            helper.PostWrite();
        }

        public Byte Version
        {
            get { return SerializationVersion; }
        }

        /// <summary>
        /// Reads the object written by Write or FastWrite; both have the same legacy layout.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            return FastRead(reader, log, o);
        }

        /// <summary>
        /// Writes the three ids; in the legacy layout they stand as FastWriteContent writes them.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, WriteContent, context);
            return entityId;
        }

        private void WriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.ResultsMatrixId, ResultsMatrixId);
            writer.WriteField(entityId, Fields.XVariableId, XVariableId);
            writer.WriteField(entityId, Fields.YVariableId, YVariableId);
        }

        #endregion IVersionable and IVeryFastSerializable methods
    }
}
