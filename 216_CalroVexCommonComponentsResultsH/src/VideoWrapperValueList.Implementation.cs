namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using General.FastSerialization;
    using General;

    /// <summary>
    /// A container class for a list of VideoWrapperValueBase subclasses to persist in a ResultsFile.  The most 
    /// common table of this is the LMS data exported from the Joule (which log material strength for each video
    /// frame).
    /// </summary>
    public class VideoWrapperValueList : IVeryFastSerializable
    {
        /// <summary>
        /// The default Ctor creates an empty list.  
        /// </summary>
        public VideoWrapperValueList( )
        {
            // Values is never null after construction, so Add and Find can use it directly; a
            // setter assigning null would make both throw.
            Values = new List<VideoWrapperValueBase>( );
        }

        /// <summary>
        /// Gets or sets the list of VideoWrapperValueBase subclasses
        /// </summary>
        public List<VideoWrapperValueBase> Values { get; set; }

        /// <summary>
        /// Simply adds a new value to the listing of values.
        /// </summary>
        /// <param name="value">The value to add </param>
        public void Add( VideoWrapperValueBase value )
        {
            Values.Add( value );
        }

        /// <summary>
        /// Seaches the values in the list for the given id, and returns it if it exists.  If it does not exist, then
        /// null is returned.
        /// </summary>
        /// <param name="id">The id to search for</param>
        /// <returns>The requested VideoWrapperValueBase object, or null if not found</returns>
        public VideoWrapperValueBase Find( Guid id )
        {
            // A linear scan that returns the first match, so if LoadValue added the same id twice,
            // the later entry is never found.
            foreach ( VideoWrapperValueBase valueBase in Values )
            {
                if ( valueBase.Id == id )
                {
                    return valueBase;
                }
            }
            // Null, not an exception, is the documented result for a missing id, so callers must
            // test for it.
            return null;
        }

        /// <summary>
        /// Loads a single record from a line in an exported external file.  If the line is properly formatted, 
        /// the information will be added as a member of the Values list.
        /// </summary>
        /// <param name="line">The line of data</param>
        public void LoadValue( String line )
        {
            // Let's see if the line is properly formatted 
            String[] split = line.Split( new[] { '=' } , 2 );

            // if it has an id and content
            if ( 1 < split.Length )
            {
                // Parse it out :
                Guid id;
                // Lines whose first part is not a Guid are silently dropped, so a malformed row
                // adds nothing and raises nothing.
                if (Guid.TryParse( split[0] , out id ) )
                {
                    Double value;
                    // Anything that does not parse as a Double is kept as a string value, so every
                    // line with a valid id yields exactly one entry. Double.TryParse uses the
                    // current culture, so a decimal comma or point may parse differently on other
                    // machines.
                    if ( Double.TryParse( split[1] , out value ) )
                    {
                        VideoWrapperValueDouble doubleValue = new VideoWrapperValueDouble( );
                        doubleValue.Id = id;
                        doubleValue.Value = value;
                        Add( doubleValue );
                    }
                    else
                    {
                        VideoWrapperValueString stringValue = new VideoWrapperValueString( );
                        stringValue.Id = id;
                        // All text after the first '=' is kept, e.g. "id=a=b" stores "a=b".
                        stringValue.Value = split[1];
                        Add( stringValue );
                    }
                }
            }
        }

        #region IVeryFastSerializable Members
        /// <summary>
        /// very fast read
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>if fast read works</returns>
        public bool FastRead( BinaryReader reader , IFastSerializationLog log , object o )
        {
            CheckParameter.ForNull( reader , "reader" );

            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId , Version , reader , log , this );

            Byte thisVersion;
            Int32 dataLength;
            Boolean isThere = helper.PreRead( out thisVersion , out dataLength );
            if ( isThere )
            {
                FastReadContent( reader );
                helper.PostRead( );
            }
            return isThere;
        }

        /// <summary>
        /// very fast write
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="o"></param>
        public void FastWrite( BinaryWriter writer , object o )
        {
            CheckParameter.ForNull( writer , "writer" );

            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId , Version , writer );

            helper.PreWrite( );
            FastWriteContent( writer );
            helper.PostWrite( );
        }

        #endregion

        #region members
        private void FastReadContent( BinaryReader reader )
        {
            Int32 size = reader.ReadInt32( );
            // The list is replaced, not appended to, so a read discards any values added earlier.
            Values = new List<VideoWrapperValueBase>( );
            for ( Int32 i = 0 ; i < size ; i++ )
            {
                // Each record is reparsed through LoadValue, so the round trip depends on each
                // value's ToString producing the "id=value" form that LoadValue accepts.
                String valueString = reader.ReadString();
                LoadValue( valueString );
            }
        }

        private void FastWriteContent( BinaryWriter writer )
        {
            // The count is written before the records, and FastReadContent reads exactly this many
            // strings.
            writer.Write( Values.Count );
            foreach ( VideoWrapperValueBase value in Values )
            {
                writer.Write( value.ToString() );
            }

        }
        /// <summary>
        /// Gets the identifier of the object type this class de/serializes
        /// </summary>
        /// <value>Integral identifier</value>
        private Int16 ObjectTypeId
        {
            get
            {
                // This id and Version are written into the stream header and checked on read, so
                // changing either makes existing files unreadable by this class.
                return 8694;
            }
        }

        /// <summary>
        /// Gets the version of this serializer
        /// </summary>
        /// <value>Current version</value>
        private Byte Version
        {
            get { return 1; }
        }

        #endregion
    }
}
