/*
 * A localized form of a unit type: it carries the source's Id and a localized units collection,
 * takes its counts from that collection, and shows its Id in "D" format for ToString.
 */
using System;
using System.Xml.Serialization;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
  public class UnitTypeLocalized
  {
    /// <summary>
    /// XmlSerializer uses this constructor; it starts with a fresh Guid, which deserialized data
    /// then overwrites.
    /// </summary>
    public UnitTypeLocalized( )
    {
      Id = Guid.NewGuid( );
      Units = new UnitCollectionLocalized( );
    }

    public UnitTypeLocalized( UnitType source )
    {
      CheckParameter.ForNull( source );
      Id = source.Id;
      Units = new UnitCollectionLocalized( source.Units );
    }

    public UnitTypeLocalized( UnitTypeLocalized source )
    {
      CheckParameter.ForNull( source );
      Id = source.Id;
      Units = new UnitCollectionLocalized( source.Units );
    }

    public Guid Id { get; set; }

    /// <summary>
    /// Units is serialized as a Text element.
    /// </summary>
    [ XmlElement( "Text" ) ]
    public UnitCollectionLocalized Units { get; set; }

    [ XmlIgnore ] public int StringCount => Units.StringCount;

    [ XmlIgnore ] public int WordCount => Units.WordCount;

    public override string ToString( )
    {
      return Id.ToString( "D" );
    }
  }
}
