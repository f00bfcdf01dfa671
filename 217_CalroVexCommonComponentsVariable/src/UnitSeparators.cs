/*
 * Holds a separator string tied to variable preferences. It reads the string from an XML node's
 * value and writes it back as a Separators element whose attributes are the preferences. The
 * binary form is the base content followed by the string, wrapped by the serialization helpers
 * with type id 10259 and version 1. Clone copies the preferences and reuses the immutable string.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
  internal class UnitSeparators : VariableAttributeObject, IVersionable
  {
    public UnitSeparators( )
    {
    }

    /// <summary>
    /// No preferences are passed on, so Attributes is left as the base parameterless constructor
    /// sets it.
    /// </summary>
    public UnitSeparators( string separators )
    {
      _separators = separators;
    }

    public UnitSeparators( IVariablePreferences attributes )
      : base( attributes )
    {
    }

    public UnitSeparators( IVariablePreferences attributes, string separators )
      : base( attributes )
    {
      _separators = separators;
    }

    public UnitSeparators( UnitSeparators source )
    {
      Attributes = source.Attributes.Clone( );
      _separators = source._separators;
    }

    public string Separators => _separators;

    /// <summary>
    /// XPathNavigator.Value returns the text of the current node; for an element, that is the
    /// concatenated text of all its descendants.
    /// </summary>
    public void Load( XPathNavigator navigator )
    {
      _separators = navigator.Value;
    }

    /// <summary>
    /// The preferences must be written before WriteString, because XmlWriter accepts attributes
    /// only before element content.
    /// </summary>
    public override void Save( XmlWriter writer )
    {
      writer.WriteWhitespace( "\t" );
      writer.WriteStartElement( "Separators" );
      Attributes.Save( writer );
      writer.WriteString( _separators );
      writer.WriteEndElement( );
    }

    public virtual UnitSeparators Clone( )
    {
      return new UnitSeparators( this );
    }

    #region Private Data

    /// <summary>
    /// The empty default matters because BinaryWriter.Write(string) throws on null, and
    /// FastWriteContent writes this value unconditionally.
    /// </summary>
    private string _separators = string.Empty;
    #endregion

    const int SerializationVersion = 1;

    #region IVersionable Members
    public byte Version => SerializationVersion;

    // SerializationManager Component ID
    public short ObjectTypeId => 10259;
    #endregion

    #region Fast Serialization Functions
    protected override void FastWriteContent( BinaryWriter writer, object o )
    {
      base.FastWriteContent( writer, o );
      writer.Write( _separators );
    }

    /// <summary>
    /// The version and byte count are not used here. The string is read straight after the base
    /// content, in the same order FastWriteContent writes it.
    /// </summary>
    protected override bool FastReadContent( BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
    {
      bool result = base.FastReadContent( reader, log, thisVersion, thisByteCount, o );
      _separators = reader.ReadString( );
      return result;
    }

    /// <summary>
    /// PostRead runs only after a successful PreRead, whatever the content read returns.
    /// </summary>
    public override bool FastRead( BinaryReader reader, IFastSerializationLog log, object o )
    {
      FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );
      int dataSize;
      bool result = helper.PreRead( out byte version, out dataSize );
      if( result )
      {
        result = FastReadContent( reader, log, version, dataSize, o );

        helper.PostRead( );
      }
      return result;
    }

    public override void FastWrite( BinaryWriter writer, object o )
    {
      FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId, Version, writer );
      helper.PreWrite( );
      FastWriteContent( writer, o );
      helper.PostWrite( );
    }
    #endregion
  }
}
