using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CalroVex.AliasService.Interfaces
{
  //
  //alias service interface extension to cover
  //additional features, that should be used by GOEM test software
  //
  public interface IAliasServiceEx
  {
    /// <summary>
    /// Returns an existing Guid or creates one; a new Guid is kept for later lookups.
    /// </summary>
    Guid? Get(string nspace, string name, string comment);
  }
}
