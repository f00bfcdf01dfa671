/*
 * Declares file-open filter text for a DocumentType, returning the separate filters through an out
 * list, plus three JSON export switches.
 */
using System.Collections.Generic;

namespace CalroVex.Utils
{
  public interface IDocumentsManager
  {
    string GetFileOpenFilters(DocumentType type, out List<string> filters);
    bool DoSaveFileAsJsonAtEndOfRun { get; }
    bool DoSaveFileAsJsonAfterManualSave { get; }
    bool DoCompressJsonExportAsGzip { get; }
  }
}
