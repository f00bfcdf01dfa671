/*
 * Holds one dotted alias split into a lowercased namespace and name, and writes it as an alias
 * element carrying the full name; Map creates these through Factory and writes them inside its map
 * element.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using CalroVex.AliasService.Interfaces;

namespace CalroVex.AliasService.Classes
{
  internal class Alias : IAlias, IXmlSerializable
  {

    private const char _separator = '.';
    /// <summary>
    /// Rebuilds the dotted form from the lowercased parts, so ToString and the XML output are
    /// always lowercase.
    /// </summary>
    protected string Fullname
    {
      get { return Namespace == null ? Name : Namespace + '.' + Name; }
    }

    public Alias(string nspace, string name)
      : this(nspace + '.' + name)
    {
    }
    /// <summary>
    /// Splits on dots: "Geo.Param.Width" gives Name "width" and Namespace "geo.param"; a name with
    /// no dot leaves Namespace null, and a null argument throws.
    /// </summary>
    public Alias(string fullname)
    {
      if (fullname == null)
      {
        throw new NullReferenceException();
      }
      var tokens = fullname.Split(_separator);
      Name = tokens.Last().ToLower();
      Namespace = tokens.Count() <= 1 ? null : string.Join(_separator.ToString(), tokens.ToList().GetRange(0, tokens.Count() - 1)).ToLower();        
    }
    public string Namespace { get; protected set; }    
    public string Name { get; protected set; }

    #region IXmlSerializable
      public XmlSchema GetSchema()
      {
        return null;
      }
      public void ReadXml(XmlReader reader)
      {
      }
      public void WriteXml(XmlWriter writer)
      {
        writer.WriteWhitespace("\r\n    ");
        writer.WriteStartElement("alias");

        writer.WriteAttributeString("name", Fullname);

        writer.WriteEndElement();
      }
    #endregion


    public override string ToString()
    {
      return Fullname;
    }
  }
}
