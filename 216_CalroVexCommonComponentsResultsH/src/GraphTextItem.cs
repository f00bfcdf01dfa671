namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.IO;

    using General;
    using General.FastSerialization;

    using InstrumentGeneral;

    /// <summary>
    /// This is an annoateable item that can be displayed on a TA content view, such as a graph or Experiment view.
    /// </summary>
    public class GraphTextItem : IVeryFastSerializable
    {
        #region Ctors and virtual funcs
        /// <summary>
        /// This constant is not used by the serializer; the header version comes from the Version
        /// property below.
        /// </summary>
        private const Int32 SerializationVersion = 1;
        /// <summary>
        /// Constructor that allows the obvious properties to be filled immediately.
        /// </summary>
        /// <param name="position">The position to display along the X axis, in graph coordinates</param>
        /// <param name="id">The id of the SetLabLiteVariable to retrieve the text from </param>
        /// <param name="whenToShow">Whether to show this item or not</param>
        public GraphTextItem( GraphTextPosition position , Guid id , GraphTextShow whenToShow )
        {
            Position = position;
            Id = id;
            WhenToShow = whenToShow;
        }

        /// <summary>
        /// Creates a default version of this info.  The properties will have to be filled in as appropriate after creation.
        /// </summary>
        public GraphTextItem( )
        {
            // Default items are shown on screen; the other constructor takes the caller's choice
            // instead.
            WhenToShow = GraphTextShow.Screen;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the position of the annotation in graph coordinates.
        /// </summary>
        public GraphTextPosition Position
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the SetLabLiteVariable to retrieve the text from 
        /// </summary>
        public Guid Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value that describes the condition that will make 
        /// this annotation visible
        /// </summary>
        public GraphTextShow WhenToShow
        {
            get;
            set;
        }

        #endregion

        #region private helpers for serialization
        /// <summary>
        /// Gets the Id of this object type for serialization
        /// </summary>
        private Int16 ObjectTypeId
        {
            get
            {
                // Stored in the header and checked on read; changing it breaks existing files.
                return 8672;
            }
        }

        /// <summary>
        /// Do contents read.
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        /// <returns>Whether the content was successfully read</returns>
        private Boolean FastReadContent( BinaryReader reader )
        {
            // The field order here must match FastWriteContent exactly: a position as Int32, 16
            // Guid bytes, then the show mode as Int32.
            Position = (GraphTextPosition)reader.ReadInt32( );
            // ReadBytes returns fewer than 16 bytes at end of stream, and the Guid constructor
            // then throws.
            Id = new Guid( reader.ReadBytes( 16 ) );
            WhenToShow = ( GraphTextShow )reader.ReadInt32( );
            return true;
        }

        /// <summary>
        /// Do the content write
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        private void FastWriteContent( BinaryWriter writer )
        {
            // Enums are stored as their Int32 values, so renumbering either enum changes the
            // meaning of saved files.
            writer.Write( (Int32)Position );
            writer.Write( Id.ToByteArray() );
            writer.Write( (Int32) WhenToShow );
        }
        #endregion
        #region  IVeryFastSerializable Members

        /// <summary>
        /// Do the De-serialization.
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        /// <param name="log">The log for logging output</param>
        /// <param name="o">How to de-encrypt </param>
        /// <returns>Whether the read was complete </returns>
        public Boolean FastRead( BinaryReader reader , IFastSerializationLog log , Object o )
        {
            CheckParameter.ForNull( reader , "reader" );

            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId , Version , reader , log , this );

            Byte thisVersion;
            Int32 dataLength;

            Boolean isThere = helper.PreRead( out thisVersion , out dataLength );
            if ( isThere )
            {
                isThere = FastReadContent( reader );
                helper.PostRead( );
            }
            return isThere;
        }

        /// <summary>
        /// Do the Serialization
        /// </summary>
        /// <param name="writer">Stream to write to</param>
        /// <param name="o">How to encrypt </param>
        public void FastWrite( BinaryWriter writer , Object o )
        {
            CheckParameter.ForNull( writer , "writer" );
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId , Version , writer );

            helper.PreWrite( );
            FastWriteContent( writer );
            helper.PostWrite( );
        }

        #endregion

        /// <summary>
        /// Gets the version of this serializer
        /// </summary>
        /// <value>Current version</value>
        private Byte Version
        {
            // Any change to the content layout needs a new version here plus a version check in
            // FastReadContent, which currently reads a single layout.
            get { return 1; }
        }
    }
}
