/*
 * Keeps a position-indexed list of multiplier definitions tied to one set of variable preferences,
 * and moves it to and from XML and a binary stream. XML loading fills slots by position and pads
 * any gap with null. Saving writes one Multiplier element for each non-null slot, with the
 * preferences plus a position attribute. The binary form records the slot count and then, for each
 * slot, a presence flag followed by the definition. Reading rebuilds the slots in the same order
 * and stops at the first definition that fails to read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Variables
{
  internal class UnitMultiplier : VariableAttributeObject
  {
    public UnitMultiplier( )
    {
    }

    public UnitMultiplier( IVariablePreferences attributes )
      : base( attributes )
    {
    }

    /// <summary>
    /// Each supplied definition is passed to a new MultiplierDefinition rather than stored
    /// directly, so this list does not hold the caller's instances.
    /// </summary>
    public UnitMultiplier( IVariablePreferences attributes, IEnumerable<MultiplierDefinition> multipliers )
      : base( attributes )
    {
      _allowedMultipliers = new List<MultiplierDefinition>( );
      foreach( MultiplierDefinition defn in multipliers )
      {
        _allowedMultipliers.Add( new MultiplierDefinition( defn ) );
      }
    }

    /// <summary>
    /// When the source list is null, the field keeps its empty-list initializer. Preferences are
    /// cloned and assigned directly instead of going through the base constructor.
    /// </summary>
    public UnitMultiplier( UnitMultiplier source )
    {
      Attributes = source.Attributes.Clone( );

      if( source._allowedMultipliers != null )
      {
        _allowedMultipliers = new List<MultiplierDefinition>( );
        for( int index = 0; index < source._allowedMultipliers.Count; ++index )
        {
          _allowedMultipliers.Add( new MultiplierDefinition( source._allowedMultipliers[ index ] ) );
        }
      }
    }

    /// <summary>
    /// The count includes null slots left by position gaps.
    /// </summary>
    public int Count => _allowedMultipliers.Count;
    const int SerializationVersion = 1;

    #region IVersionable Members
    public byte Version => SerializationVersion;

    // SerializationManager Component ID
    public short ObjectTypeId => 10256;
    #endregion

    public MultiplierDefinition this[ int index ] => _allowedMultipliers[ index ];

    /// <summary>
    /// The list is padded with nulls up to the requested position. For example, an empty list and
    /// position 2 gives three nulls, and then slot 2 is replaced. The definition sits in its slot
    /// before its own Load runs.
    /// </summary>
    public void Load( XPathNavigator navigator, int position )
    {
      MultiplierDefinition md = new MultiplierDefinition( );
      while( position >= _allowedMultipliers.Count )
      {
        _allowedMultipliers.Add( null );
      }

      _allowedMultipliers[ position ] = md;
      md.Load( navigator );
    }

    /// <summary>
    /// A clone of the preferences is used so that adding and removing "position" never touches this
    /// object's own attributes. Null slots are skipped, so the saved positions can have gaps that
    /// Load restores.
    /// </summary>
    public override void Save( XmlWriter writer )
    {
      IVariablePreferences attributes = Attributes.Clone( );

      for( int index = 0; index < _allowedMultipliers.Count; ++index )
      {
        if( _allowedMultipliers[ index ] != null )
        {
          writer.WriteWhitespace( "\t" );

          writer.WriteStartElement( "Multiplier" );
          attributes.Add( "position", index.ToString( CultureInfo.InvariantCulture ) );
          attributes.Save( writer );
          attributes.Remove( "position" );
          writer.WriteWhitespace( "\r" );

          _allowedMultipliers[ index ].Save( writer );

          writer.WriteWhitespace( "\t" );
          writer.WriteEndElement( );
        }
      }
    }

    public virtual UnitMultiplier Clone( )
    {
      return new UnitMultiplier( this );
    }

    #region Fast Serialization Functions
    /// <summary>
    /// Layout after the base content: an Int32 slot count, then for each slot a boolean, followed
    /// by the definition only when that boolean is true.
    /// </summary>
    protected override void FastWriteContent( BinaryWriter writer, object o )
    {
      base.FastWriteContent( writer, o );
      writer.Write( _allowedMultipliers.Count );
      foreach( MultiplierDefinition md in _allowedMultipliers )
      {
        writer.Write( md != null );
        if( md != null )
        {
          md.FastWrite( writer, o );
        }
      }
    }

    /// <summary>
    /// A false result from the base is kept but does not stop reading. A failed definition read
    /// ends the loop, leaving the list cut short and the result false.
    /// </summary>
    protected override bool FastReadContent( BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
    {
      bool result = base.FastReadContent( reader, log, thisVersion, thisByteCount, o );
      int count = reader.ReadInt32( );
      _allowedMultipliers = new List<MultiplierDefinition>( );
      for( int index = 0; index < count; ++index )
      {
        bool haveMd = reader.ReadBoolean( );
        if( haveMd )
        {
          MultiplierDefinition md = new MultiplierDefinition( );
          bool mdRead = md.FastRead( reader, log, o );
          if( mdRead )
          {
            _allowedMultipliers.Add( md );
          }
          else
          {
            result = false;
            break;
          }
        }
        else
        {
          _allowedMultipliers.Add( null );
        }
      }

      return result;
    }

    /// <summary>
    /// PostRead is called only when PreRead succeeds, and it is still called when the content read
    /// returns false.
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

    /// <summary>
    /// The content is written between PreWrite and PostWrite, using type id 10256 and version 1.
    /// </summary>
    public override void FastWrite( BinaryWriter writer, object o )
    {
      FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId, Version, writer );
      helper.PreWrite( );
      FastWriteContent( writer, o );
      helper.PostWrite( );
    }
    #endregion

    /// <summary>
    /// The array length is the larger of the slot count and count. With 2 slots and count 4, slots
    /// 0 and 1 hold defaults and slots 2 and 3 keep MultiplierType's default value. With 3 slots
    /// and count 1, the length is still 3. Null slots also keep the default value.
    /// </summary>
    internal MultiplierType[ ] GetDefaultMultipliers( int count )
    {
      MultiplierType[ ] defaults = new MultiplierType[ Math.Max( _allowedMultipliers.Count, count ) ];
      for( int index = 0; index < _allowedMultipliers.Count; ++index )
      {
        if( _allowedMultipliers[ index ] != null )
        {
          defaults[ index ] = _allowedMultipliers[ index ].DefaultMultiplier;
        }
      }

      return defaults;
    }

    #region Private Data
    /// <summary>
    /// The initializer lets Count, Load and Save work after the parameterless and attributes-only
    /// constructors. FastReadContent replaces the list.
    /// </summary>
    private List<MultiplierDefinition> _allowedMultipliers = new List<MultiplierDefinition>( );
    #endregion
  }
}
