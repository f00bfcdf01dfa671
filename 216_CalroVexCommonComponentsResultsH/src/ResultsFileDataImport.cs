namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.IO;
    using General;
    using General.FastSerialization;
    using General.RemoteViewing;
    using InstrumentGeneral;
    using Utils.AppDocBase;
    using Utils.DataHandling;
    using Utils.Threading;

    /// <summary>
    /// This is a special result file just for importing the raw data  from the instruments.  It is the same as the standard instrument 
    /// file except as these
    /// have one constraint that we do not want the standard instrument file to have.  The instrument version is the "Key" file/experiment
    /// that uses the ITA language to extract information off of the data handed into it, but we preserce the original file needed to run a 
    /// test through an ITA.  This is the data file we received from the instrument that the key then operates on.
    /// </summary>
    public class ResultsFileDataImport : ResultsFile
    {
        #region Private members
        private readonly InstrumentRange _range;
        private readonly Int16 _objectTypeId;
        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="range">The InstrumentRange - DMA, Standard, or Thermal this file represents</param>
        /// <param name="type">The Instrument Type (DMA2970,MDSC, etc.)this result file represents</param>
        /// <param name="objectTypeId">serialization object type id</param>
        public ResultsFileDataImport( InstrumentRange range , InstrumentType type , Int16 objectTypeId )
        {
            // The range and type id are fixed at construction, so one class serves every
            // instrument range while each instance keeps its own serialization id.
            _range = range;
            _objectTypeId = objectTypeId;
            InstrumentType = type;
        }

        #region public api
        /// <summary>
        /// Gets the instrument range for this results file.
        /// </summary>
        public override InstrumentRange InstrumentRange
        {
            get
            {
                return _range;
            }
        }

        /// <summary>
        /// Returns if this result is a thermal results file.
        /// </summary>
        public override Boolean IsThermalResultsFile
        {
            get
            {
                return ( _range == InstrumentRange.Thermal );
            }
        }

        /// <summary>
        /// Imported raw instrument data never requests an experiment view.
        /// </summary>
        public override Boolean ShouldAddExperimentView( )
        {
            return false;
        } 

        #endregion

        #region serializable overrides
        /// <summary>
        /// Write to the serializer.
        /// </summary>
        /// <param name="writer">The binary writer to write data to</param>
        /// <param name="o">extra info</param>
        public override void FastWrite( BinaryWriter writer , Object o )
        {
            // Key is shared with FastRead, so a write and a read of the same file never
            // interleave.
            lock ( Key )
            {
                // This header wraps the base class's complete serialized form, so the stream holds
                // two nested headers and both must be read back in the same order.
                FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId , Version , writer );
                helper.PreWrite( );
                FastWriteContent( writer , o );
                helper.PostWrite( );
            }
        }

        /// <summary>
        /// Read a file created from write above.
        /// </summary>
        /// <param name="reader">The binary reader to read data from</param>
        /// <param name="log">The serializationlog to reporting failures to, if needed </param>
        /// <param name="o">The crypto implementation, but could be any type</param>
        /// <returns>Success/failure</returns>
        public override Boolean FastRead( BinaryReader reader , IFastSerializationLog log , Object o )
        {
            lock ( Key )
            {
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId , Version , reader , log , this );
                Byte thisVersion;
                Int32 dataLength;

                Boolean isThere = helper.PreRead( out thisVersion , out dataLength );
                if ( isThere )
                {
                    // The base class reads its own header and content here; OnFastReadComplete
                    // runs only when that inner read succeeded.
                    isThere = FastReadContent( reader , log , thisVersion , o );
                    if ( isThere )
                    {
                        OnFastReadComplete( );
                    }
                    // PostRead still runs when the content read failed, so the helper can finish
                    // with the enclosing header either way.
                    helper.PostRead( );
                }
                return isThere;
            }
        }

        #endregion

        #region serializable members
        private void FastWriteContent( BinaryWriter writer , Object o )
        {
            base.FastWrite( writer , o );
        }

        private Boolean FastReadContent( BinaryReader reader , IFastSerializationLog log , Byte thisVersion , Object o )
        {
            return base.FastRead( reader , log , o );
        }
        /// <summary>
        /// Gets the identifier of the object type this class de/serializes
        /// </summary>
        /// <value>Integral identifier</value>
        private Int16 ObjectTypeId
        {
            get
            {
                // Each instance reports the id supplied by its creator, so readers must construct
                // this class with the same id that was used to write.
                return _objectTypeId;
            }
        }

        /// <summary>
        /// Gets the version of this serializer
        /// </summary>
        /// <value>Current version</value>
        private Byte Version
        {
            // Bumping this version also requires FastReadContent to handle the older value,
            // because the thisVersion it receives is currently ignored.
            get { return 1; }
        }
        #endregion
    }
}
