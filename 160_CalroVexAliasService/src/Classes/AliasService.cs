/*
 * Looks up the guid of the map that holds a given alias, with the maps loaded from XML by ReadXml.
 * The public Get lowercases its inputs and asks the guid-based Get about each map in turn; that
 * one fetches the map's aliases for the namespace and matches the name. Writing is left to
 * subclasses.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Linq;
using CalroVex.AliasService.Interfaces;
using System.Diagnostics;

namespace CalroVex.AliasService.Classes
{
  internal class AliasService : IAliasService, IXmlSerializable
  {

    protected IDictionary<Guid, IMap> Maps { get; set; }

    public AliasService(IDictionary<Guid, IMap> maps)
    {
      Maps = maps
        ?? throw new NullReferenceException("maps");
    }
    public virtual Guid Get(string nspace, string name)
    {
      if (string.IsNullOrEmpty(nspace))
      {
        throw new NullReferenceException();
      }
      if (string.IsNullOrEmpty(name))
      {
        throw new NullReferenceException();
      }

      nspace = nspace.ToLower();
      name = name.ToLower();

      // No match yields a default pair, so the result is Guid.Empty; when several maps match, the
      // dictionary's enumeration order decides which one is returned.
      return Maps.FirstOrDefault(p => Get(p.Key, nspace, name)).Key;
    }


    #region IXmlSerializable
      public XmlSchema GetSchema()
      {
        return null;
      }
      public virtual void ReadXml(XmlReader reader)
      {
        while (reader.Read())
        {
          if (reader.Name.ToLower() != Constants.TagMap)
          {
            continue;
          }

          //using managed xml for simpliclity
          var xe = XNode.ReadFrom(reader) as XElement;
          if (xe == null)
          {
            continue;
          }

          // A missing scalar or comment attribute, or a scalar that is not a guid, throws and ends
          // the read.
          var guid = Guid.Parse(xe.Attribute(Constants.TagScalar).Value);
          var comment = xe.Attribute(Constants.TagComment).Value;
          var xns = xe.Nodes();
          
          IMap map = Factory.Resolve<IMap>(guid, comment) as IMap;
          if (map == null)
          {
            throw new Exception("unable to create map");
          }          

          //remove comments if exists
          xns.Where(e => e.NodeType != System.Xml.XmlNodeType.Element).Remove();

          // Nodes() is lazy, so this enumeration runs after the removal and sees only elements,
          // each read through its name attribute as a full alias.
          xns.ToList().ForEach(n => map.Add((n as XElement).Attribute(Constants.TagName).Value));
          try
          {
            // With a Dictionary, a guid that is already present throws; the exception is traced
            // and the earlier map is kept.
            Maps.Add(guid, map);
          }
          catch(Exception ex)
          {
            Trace.WriteLine(ex);
          }
        }
      }
      public virtual void WriteXml(XmlWriter writer)
      {
        throw new NotSupportedException();
      }
    #endregion


    /// <summary>
    /// Expects nspace and name already lowercased, as the other Get passes them, because stored
    /// alias names are lowercase.
    /// </summary>
    public virtual bool Get(Guid guid, string nspace, string name)
    {
      Maps.TryGetValue(guid, out var map);

      if (map == null)
      {
        return false;
      }

      var aliases = map.Get(nspace);
      if (aliases == null)
      {
        return false;
      }

      return aliases.FirstOrDefault(a => (a.Namespace == nspace) && (a.Name == name)) != null;
    }
  }
}
