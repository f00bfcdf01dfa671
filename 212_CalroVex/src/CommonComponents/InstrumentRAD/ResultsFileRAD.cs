/*
 * Results file type produced by the RAD loader. It reports the G2 instrument range and supplies a
 * RAD-specific matrix calculator. Its binary read and write wrap the base ResultsFile content in a
 * header carrying object type id 11264 (0x2C00, the id ResultsFileFactory switches on) and version
 * 1. Every override holds the lock on Key for its whole body.
 */
using System.IO;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentRAD
{
    /// <summary>
    /// Class for Results File
    /// </summary>
    public class ResultsFileRAD : ResultsFile
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResultsFileRAD()
            : base(false, false)
        {
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Returns the calculator to be used for this results file.
        /// </summary>
        /// <param name="matrix">ResultsMatrix to be used for calculator.</param>
        /// <returns>Calculator appropriate for the instrument type.</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorRAD(matrix);
            }
        }

        /// <summary>
        /// Returns the instrument range.
        /// </summary>
        public override InstrumentGeneral.InstrumentRange InstrumentRange
        {
            get { return InstrumentGeneral.InstrumentRange.G2; }
        }
        #endregion

        #region IComposableDataObject
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion = 0;
                int thisByteCount = 0;
                // PreRead yields the stored version and byte count. The content is read, and
                // PostRead called, only when PreRead succeeds.
                bool returnValue = readHelper.PreRead(out thisVersion, out thisByteCount);
                if (returnValue)
                {
                    // FastReadContent hands the stream to base.Read for the actual content.
                    returnValue = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    readHelper.PostRead();
                }
                return returnValue;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, 
        Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // WriteObject writes the type id and version, then calls FastWriteContent, which
                // writes the base content under the given entity id.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            return base.Read(reader, log, o);
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId, null);
        }

        /// <summary>
        /// 11264 equals 0x2C00, the case in ResultsFileFactory.CreateResultsFile. Changing one
        /// without the other stops saved files from being recreated as this type.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 11264; }
        }

        private byte Version
        {
            get { return 1; }
        }
        #endregion
    }
}
