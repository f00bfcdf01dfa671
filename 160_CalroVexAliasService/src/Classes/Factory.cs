/*
 * Creates the service's objects by requested type and keeps one shared alias service. The first
 * request for IAliasService builds an AliasService over an empty dictionary and fills it from an
 * embedded XML resource; later requests return that same instance. The internal overloads build
 * Map and Alias objects for the other classes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.AliasService.Interfaces;
using System.Linq;


namespace CalroVex.AliasService.Classes
{
  /// <summary>
  /// alias service factory 
  /// </summary>
  public static class Factory
  {
    const string _defaultResource = @"CalroVex.AliasService.maps.xml";
    const string _defaultFile = @"dump.xml";

    static IAliasService _singletonIAliasService;

    #region parameterized resolution
      /// <summary>
      /// Returns null for any type other than IMap; callers cast with as, so they then hold null.
      /// </summary>
      internal static object Resolve<T>(Guid guid, string s1)
      {
        if (typeof(T) == typeof(IMap)) return new Map(guid, s1);

        return null;
      }    
      internal static object Resolve<T>(string s1)
      {
        
        if (typeof(T) == typeof(IAlias))
        {
          return new Alias(s1);
        }

        return null;
      }
      internal static object Resolve<T>(string s1, string s2)
      {
        
        if (typeof(T) == typeof(IAlias))
        {
          return new Alias(s1, s2);
        }
        return null;
      }
    #endregion


    /// <summary>
    /// resolve by type
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static object Resolve<T>()
    {      
      // The shared instance is a plain AliasService, so callers get the lookup but not the
      // create-on-miss extension.
      if (typeof(T) == typeof(IAliasService))
      {
        // in order data could be loaded from the resource as singleton
        if (_singletonIAliasService != null)
        {
          return _singletonIAliasService;
        }

        _singletonIAliasService = new Classes.AliasService(Resolve<IDictionary<Guid, IMap>>() as IDictionary<Guid, IMap>);
        
        // from within the assembly resource
        PopulateFromResource(_singletonIAliasService as IXmlSerializable, @"CalroVex.Common.AliasService.maps.xml");
        return _singletonIAliasService;
      }

      if (typeof(T) == typeof(IDictionary<Guid, IMap>))
      {
        return new Dictionary<Guid, IMap>();
      }

      if (typeof(T) ==  typeof(IList<IAlias>))
      {
        return new List<IAlias>();
      }
      return null;
    }

    #region helpers
      /// <summary>
      /// Opens the file read-only and disposes the stream and the reader once ReadXml has consumed
      /// it; File.Open throws if the path does not exist.
      /// </summary>
      private static void PopulateFromFile(IXmlSerializable service, string path)
      {
        var fs = File.Open(path, FileMode.Open, FileAccess.Read);
        if (fs == null)
        {
          return;
        }

        using (fs)
        {
          using (var r = XmlReader.Create(fs))
          {
            service.ReadXml(r);
          }
        }
      }
      /// <summary>
      /// static resource is embedded into the assembly
      /// </summary>
      /// <param name="service"></param>
      /// <param name="resource"></param>
      private static void PopulateFromResource(IXmlSerializable service, string resource)
      {
        // Reads from the assembly that is running this code, so the resource must be embedded in
        // the alias service's own assembly.
        using (var resFile = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
        {
          using (var r = XmlReader.Create(resFile))
          {
            service.ReadXml(r);
          }
        }
      }

      public static void UpdateMapFileGoemParam(Dictionary<string, string> paramDict, string nameSpace)
      {
  
        
      }
    #endregion
  }
}
