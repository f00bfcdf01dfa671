/*
 * Exposes an alias's dotted prefix and its last segment.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CalroVex.AliasService.Interfaces
{
  interface IAlias
  {
    string Namespace { get; }
    string Name { get; }
  }
}
