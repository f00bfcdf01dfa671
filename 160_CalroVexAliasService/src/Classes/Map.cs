/*
 * Groups the aliases that share one scalar guid and a lowercased comment, answers which of those
 * aliases fall in a namespace, and writes itself as a map element with one alias element per
 * alias. Reading is done by AliasService, not here.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using CalroVex.AliasService.Interfaces;

namespace CalroVex.AliasService.Classes
{
  internal class Map : IMap, IXmlSerializable
  {
    #region properties
      protected string Comment { get; set; }
      protected IList<IAlias> Aliases { get; set; }
      protected Guid ScalarId { get; set; }
    #endregion
    #region ctors
      public Map(Guid scalarId, string comment)
      {
        //
        //validate first
        //
        if (scalarId == Guid.Empty)
        {
          // Guid.Empty also means no match in AliasService.Get, so it cannot serve as a map id.
          throw new ArgumentException("argument scalarId is Guid.Empty");
        }
        ScalarId = scalarId;
        Comment = comment?.ToLower();
        Aliases = Factory.Resolve<IList<IAlias>>() as IList<IAlias>;
      }
    #endregion


    #region IMap        
      public IEnumerable<IAlias> Get(string nspace)
      {
        if (nspace == null)
        {
          throw new NullReferenceException();
        }
        // Stored namespaces are lowercase, so the argument is lowercased to match; aliases with no
        // dot have a null namespace and never match.
        return Aliases.Where(a => (a.Namespace == nspace.ToLower()));
      }
      public void Add(string nspace, string name)
      {
        Aliases.Add(Factory.Resolve<IAlias>(nspace, name) as IAlias);
      }
      public void Add(string fullname)
      {
        Aliases.Add(Factory.Resolve<IAlias>(fullname) as IAlias);
      }
    #endregion


    #region IXmlSerializable
      public XmlSchema GetSchema()
      {
        return null;
      }
      public void ReadXml(XmlReader reader)
      {
        throw new NotSupportedException();
      }
      public void WriteXml(XmlWriter writer)
      {        
        writer.WriteWhitespace("\r\n\r\n  ");
        writer.WriteStartElement(Constants.TagMap);

        writer.WriteAttributeString(Constants.TagScalar, ScalarId.ToString());
        writer.WriteAttributeString(Constants.TagComment, Comment);

        // Each alias writes its own element with its lowercased full name, after the scalar and
        // comment attributes.
        Aliases.ToList().ForEach(alias => (alias as IXmlSerializable).WriteXml(writer));

        writer.WriteWhitespace("\r\n  ");
        writer.WriteEndElement();
      }
    #endregion

    public override string ToString()
    {
      // Gives e.g. "width: alias= 2" for a map with that comment and two aliases.
      return Comment + ": alias= " + Aliases.Count;
    }
  }
}
