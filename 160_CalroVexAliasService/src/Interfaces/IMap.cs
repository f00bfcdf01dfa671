/*
 * Lets a map list its aliases in one namespace and add aliases by parts or by full name.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace CalroVex.AliasService.Interfaces
{
  interface IMap
  {    
    IEnumerable<IAlias> Get(string nspace);
    void Add(string nspace, string name);
    void Add(string fullname);
  }  
}
