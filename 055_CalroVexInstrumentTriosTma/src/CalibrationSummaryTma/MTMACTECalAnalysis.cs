using Immutable2;
using System;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

// ReSharper disable once CheckNamespace
namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// A class that represents the table at top of TMA Temp cal Analysis Selection Page
    /// </summary>
    public class MTMACTECalAnalysis : CTECalAnalysis, IMTMACTECalAnalysis
    {
        #region Fast Object Read/Write methods

        /// <summary>
        /// Current serialization version for writing CTECal Analysis
        /// </summary>
        private const byte Version = 1;

        /// <summary>
        /// Internal version number
        /// </summary>
        /// <remarks>
        /// Native class serialization allows an internal version variable that will 
        /// be written during the write.  This supports multiple versions of the same 
        /// written object.
        /// </remarks>
        public const int InternalVersion = 1;

        /// <summary>
        /// The serialization type id is kept apart from the base row's id so that readers can tell
        /// MTMA rows from plain CTE rows.
        /// </summary>
        private short ObjectTypeId => 13601;
        
        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public MTMACTECalAnalysis()
        {
            //Empty
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="standard">The standards the analyzed property represents</param>
        /// <param name="resultFileGuid">The file guid or procedure guid that is associated to the standards</param>
        public MTMACTECalAnalysis(MercuryCTEStandard standard, Guid resultFileGuid)
          : base(standard, resultFileGuid)
        {
            //Empty
        }
        #endregion
        #endregion

        #region Public Properties

        /// <summary>
        /// The default of 1.0 makes the MTMA ratio fall back to MeasuredCTE when no value is set.
        /// </summary>
        private double _measuredMTMACte = 1.0;

        /// <summary>
        ///  MTMA CTE value determined by analysis
        /// </summary>
        public double MeasuredMTMACte
        {
            get { return _measuredMTMACte; }
            set
            {
                // The event is raised only on a real change. For a double, a NaN value always
                // counts as a change.
                if (_measuredMTMACte != value)
                {
                    _measuredMTMACte = value;
                    RaisePropertyChanged("MeasuredMTMACte");
                }
            }
        }

        #endregion

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version,
                FastWriteContent); ;
        }
        
        /// <summary>
        /// Method used to read an object from FastSerializaiton
        /// </summary>
        /// <param name="reader">A Binary Reader to read ints, doubles, strings form</param>
        /// <param name="log">A loging class that can be used to debug read issues</param>
        /// <param name="o">Not used </param>
        /// <returns> A bool whether the read was successful</returns>
        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            byte thisVersion;
            int contentLength;

            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            var readSuccess = readHelper.PreRead(out thisVersion, out contentLength);
            if (readSuccess)
            {
                FastReadContent(reader, log, thisVersion, o);
                readHelper.PostRead();
            }
            return readSuccess;
        }

        /// <summary>
        /// Method used to write an object from FastSerializaiton
        /// </summary>
        /// <param name="writer">A Binary Writer to write ints, doubles, strings form</param>
        /// <param name="entityId">A Hash of the Object to determine if unique, always use native call</param>
        /// <param name="context">Used if you have an external object needed for writting</param>
        protected override void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The base fields are written first, then the version and MeasuredMTMACte;
            // FastReadContent must read them back in that same order.
            base.FastWriteContent(writer, entityId, context);
            
            writer.WriteLegacyFormatOnly(InternalVersion);
            writer.WriteField(entityId, Fields.MeasuredMTMACte, MeasuredMTMACte);
            
            
        }

        /// <summary>
        /// Method used to read an object from FastSerializaiton
        /// </summary>
        /// <param name="reader">A Binary Reader to read ints, doubles, strings form</param>
        /// <param name="log">A loging class that can be used to debug read issues</param>
        /// <param name="o">Not used </param>
        /// <param name="thisVersion">Passed in bye telling this function the version of serialization to use</param>
        protected override void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log,
            byte thisVersion, object o)
        {
            base.FastReadContent(reader, log, thisVersion, o);
            
            // The internal version is read so the stream stays aligned, but it does not change how
            // the value that follows is read.
            var formatVersion = reader.ReadInt32();
            MeasuredMTMACte = reader.ReadDouble();      
        }
    }
}
