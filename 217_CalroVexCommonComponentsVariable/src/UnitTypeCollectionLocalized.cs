/*
 * Wraps a list of localized unit types for XmlSerializer. The list is exposed as an array property
 * serialized as UnitTypes/UnitType elements, while the indexer and counts are ignored. StringCount
 * and WordCount add up the figures of every contained unit type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.Variables
{
  public class UnitTypeCollectionLocalized
  {
    /// <summary>
    /// Each UnitType becomes a new UnitTypeLocalized, so the collection never holds the source
    /// objects.
    /// </summary>
    public UnitTypeCollectionLocalized( IEnumerable<UnitType> unitTypes )
    {
      foreach( UnitType unitType in unitTypes )
      {
        _unitTypes.Add( new UnitTypeLocalized( unitType ) );
      }
    }

    /// <summary>
    /// XmlSerializer needs a parameterless constructor to deserialize.
    /// </summary>
    public UnitTypeCollectionLocalized( )
    {
    }

    [ XmlIgnore ]
    public UnitTypeLocalized this[ int index ]
    {
      get
      {
        return _unitTypes[ index ];
      }
      set
      {
        _unitTypes[ index ] = value;
      }
    }

    [ XmlIgnore ]
    public int Count => _unitTypes.Count;

    /// <summary>
    /// Each property call walks the whole list again; nothing is cached.
    /// </summary>
    [ XmlIgnore ]
    public int StringCount
    {
      get
      {
        int count = 0;
        foreach( UnitTypeLocalized unitType in _unitTypes )
        {
          count += unitType.StringCount;
        }
        return count;
      }
    }

    [ XmlIgnore ]
    public int WordCount
    {
      get
      {
        int count = 0;
        foreach( UnitTypeLocalized unitType in _unitTypes )
        {
          count += unitType.WordCount;
        }
        return count;
      }
    }

    /// <summary>
    /// The getter returns a new array on each call, so replacing an element of that array does not
    /// change the collection. The setter copies the given array into a fresh list, and a null array
    /// makes the List constructor throw.
    /// </summary>
    [ XmlArray( "UnitTypes" )]
    [ XmlArrayItem( "UnitType" )]
    public UnitTypeLocalized[ ] UnitTypes
    {
      get
      {
        return _unitTypes.ToArray( );
      }
      set
      {
        _unitTypes = new List<UnitTypeLocalized>( value );
      }
    }

    private List<UnitTypeLocalized> _unitTypes = new List<UnitTypeLocalized>( );

    public override string ToString( )
    {
      return "UnitTypeCollectionLocalized contains " + Count.ToString( ) + " unit types.";
    }
  }
}
