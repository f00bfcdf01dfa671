using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CalroVex.AliasService.Interfaces
{  
  /// <summary>
  /// alias service caller's interface
  /// </summary>
  public interface IAliasService
  {
    /// <summary>
    /// Returns Guid.Empty when no map holds the pair.
    /// </summary>
    Guid Get(string nspace, string name);
  }
}
