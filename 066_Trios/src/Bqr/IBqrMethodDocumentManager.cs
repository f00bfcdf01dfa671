/*
 * Lists published documents and draft file names, and creates new method documents.
 */
using System.Collections.Generic;

namespace Trios.Bqr
{
  public interface IBqrMethodDocumentManager
  {
    IEnumerable<IBqrMethodDocument> GetAllPublishedDocument();
    IEnumerable<string> GetAllDraftDocumentFileNames();
    IBqrMethodDocument CreateNew();
  }
}
