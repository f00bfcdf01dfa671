/*
 * Sends each XML Multiplier element to the UnitMultiplier whose preferences match the element's
 * other attributes, creating one if none matches, and loads the definition into the slot named by
 * the element's position attribute.
 */
using System.Xml.XPath;

namespace CalroVex.CommonComponents.Variables
{
  internal class UnitMultipliers : VariableAttributeObjectList<UnitMultiplier>
  {
    public UnitMultipliers( )
    {
    }

    public void LoadMultiplier( XPathNavigator navigator )
    {
      VariablePreferences attributes = new VariablePreferences( navigator );
      // A missing or non-numeric position falls back to 0. The attribute is removed before
      // FindExact so that elements with different positions reach the same UnitMultiplier.
      string positionString = attributes.Find( "position" );
      int position = 0;
      if( positionString != null )
      {
        if( int.TryParse( positionString, out int temp ) )
        {
          position = temp;
        }
        attributes.Remove( "position" );
      }

      UnitMultiplier multiplier = FindExact( attributes );
      if( multiplier == null )
      {
        multiplier = new UnitMultiplier( attributes );
        Add( multiplier );
      }
      multiplier.Load( navigator, position );
    }
  }
}
