/*
 * Edits the maps XML file in place from a dictionary that maps scalar strings to comments under
 * one namespace. Each map element whose scalar is in the dictionary gets an alias named
 * namespace.scalar if it lacks one. Scalars with no map element become new map elements carrying
 * the comment and that alias. The whole file is loaded, changed in memory and saved back.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace CalroVex.AliasService.Classes
{
  /// <summary>
  /// omaps.xml update class
  /// add names to scalars that has no names and
  /// add new scalars with names
  /// </summary>
  class MapsGoemParamUpdater
  {

    /// <summary>
    /// The path is relative to the working directory, so the file that is found depends on where
    /// the process runs.
    /// </summary>
    private static readonly string XmlFileName = @".\..\..\..\AliasService\maps.xml";
    private static readonly string MapNodeName = "map";
    private static readonly string MapScalarAttr = "scalar";
    private static readonly string MapCommentAttr = "comment";

    private static readonly string AliasNodeName = "alias";
    private static readonly string AliasNameAttr = "name";

    private readonly Dictionary<string, string> _paramDict;
    private readonly string _nameSpace;
    private readonly XmlDocument _doc;

    public MapsGoemParamUpdater(Dictionary<string, string> paramDict, string nameSpace)
    {
      _nameSpace = nameSpace;
      _paramDict = paramDict;
      _doc = new XmlDocument();

    }

    public void UpdateMapXmlFile()
    {
      // Works on a copy, so matched scalars can be removed as they are found without changing the
      // caller's dictionary; the copy uses the default, case-sensitive string comparer.
      var leftParamDict = new Dictionary<string, string>(_paramDict);
      // read the xml file
      var settings = new XmlReaderSettings();
      // Keeping comments lets them survive the save, since the loaded document is written back
      // whole.
      settings.IgnoreComments = false;
      using (var reader = XmlReader.Create(XmlFileName, settings))
      {
        _doc.Load(reader);

        foreach (XmlNode node in _doc.DocumentElement.ChildNodes)
        {
          if (!(node is XmlElement element))
          {
            continue;
          }
          if (element.Name != MapNodeName)
          {
            continue;
          }

          var scalar = element.GetAttribute(MapScalarAttr);
          var aliasName = GetAliasName(scalar);
          if (!leftParamDict.ContainsKey(scalar))
          {
            continue;
          }
          var hasAlias = false;
          foreach (XmlNode child in element.ChildNodes)
          {
            if (!(child is XmlElement aliasElem))
            {
              continue;
            }
            if (aliasElem.Name != AliasNodeName)
            {
              continue;
            }
            if (aliasElem.GetAttribute(AliasNameAttr) != aliasName)
            {
              continue;
            }
            hasAlias = true;
            break;
          }
          if (!hasAlias)
          {
            element.AppendChild(CreateAliasNode(aliasName));
          }
          // Removing the key means that a scalar repeated in a later map element is skipped there.
          leftParamDict.Remove(scalar);
        }

        // add the rest of the scalars as new maps, each with its alias
        foreach (var scalar in leftParamDict.Keys)
        {
          // E.g. namespace "geo" and the entry "abc" to "width" with no matching element adds map
          // scalar="abc" comment="width" holding alias "geo.abc". These are appended after the
          // loop over the root's children, so that list does not change while it is being
          // iterated.
          var comment = leftParamDict[scalar];
          _doc.DocumentElement.AppendChild(CreateMapNode(scalar, comment));
        }
      }

      // Saving after the using block means the reader on the same file has already been closed.
      _doc.Save(XmlFileName);
    }

    private string GetAliasName(string scalar)
    {
      return $"{_nameSpace}.{scalar}";
    }

    private XmlNode CreateAliasNode(string aliasName)
    {
      var node = _doc.CreateElement(AliasNodeName);
      node.SetAttribute(AliasNameAttr, aliasName);
      return node;
    }

    private XmlNode CreateMapNode(string scalar, string comment)
    {
      var mapNode = _doc.CreateElement(MapNodeName);
      mapNode.SetAttribute(MapScalarAttr, scalar);
      mapNode.SetAttribute(MapCommentAttr, comment);
      var aliasName = GetAliasName(scalar);
      var aliasNode = CreateAliasNode(aliasName);
      mapNode.AppendChild(aliasNode);
      return mapNode;
    }
  }
}
