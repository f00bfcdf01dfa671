/*
 * Names the XML elements and attributes shared by AliasService when it reads maps and by Map and
 * AliasServiceEx when they write them.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CalroVex.AliasService.Classes
{
  internal static class Constants
  {
    public const string TagMap = @"map";
    public const string TagMaps = @"maps";
    public const string TagScalar = @"scalar";
    public const string TagComment = @"comment";
    public const string TagName = @"name";
    public const string TagAlias = @"alias";
  }
}
