/*
 * Extends the lookup so that an unknown alias gets a fresh guid and map, and records those new
 * maps so WriteXml can emit them as a maps document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.AliasService.Interfaces;
using CalroVex.AliasService.Classes;

namespace CalroVex.AliasService.Classes
{
  internal class AliasServiceEx : AliasService, IAliasServiceEx
  {
    /// <summary>
    /// Holds only the maps created by this instance; WriteXml outputs these and not the loaded
    /// ones.
    /// </summary>
    IDictionary<Guid, IMap> newGuids = new Dictionary<Guid, IMap>();
    public AliasServiceEx(IDictionary<Guid, IMap> maps)
      :base(maps)
    {

    }
    public Guid? Get(string nspace, string name, string comment)
    {
      if (nspace == null)
      {
        throw new NullReferenceException();
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new NullReferenceException();
      }

      // An alias that already exists returns its guid unchanged; only a miss creates anything.
      var guid = Get(nspace, name);
      if (guid != Guid.Empty)
      {
        return guid;
      }

      var id = Guid.NewGuid();
      var map = Factory.Resolve<IMap>(id, comment) as IMap;

      // Two separate Map objects get the same guid and alias: this one is kept for output, and the
      // one Add builds is used for lookups.
      map.Add(nspace, name);
      newGuids.Add(id, map);

      return Add(id, nspace, name, comment);
    }

    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteStartDocument();
      writer.WriteStartElement(Constants.TagMaps);

      var list = new List<IMap>(newGuids.Values);
      list.ForEach(map => (map as IXmlSerializable).WriteXml(writer));

      writer.WriteWhitespace("\r\n\r\n");
      writer.WriteEndElement();
      writer.WriteEndDocument();      
    }

    protected Guid Add(Guid guid, string nspace, string name, string comment)
    {
      var map = Factory.Resolve<IMap>(guid, comment) as IMap;
      map.Add(nspace, name);

      Maps.Add(guid, map);
      return guid;            
    }
  }
}
