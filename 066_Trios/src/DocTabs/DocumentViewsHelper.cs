/*
 * Wraps a results document and returns its views of one type, keeping only those with a physical
 * view. Positions in that filtered list serve as per-type indexes in both directions.
 */
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace Trios.DocTabs
{
  /// <summary>
  /// Helper class to get the IAppViewSettings within a document for a particular view type;
  /// </summary>
  internal class DocumentViewsHelper
  {
    private readonly IResultsDoc _resultsDoc;

    public DocumentViewsHelper(IResultsDoc resultsDoc)
    {
      _resultsDoc = resultsDoc;
    }

    public List<IAppViewSettings> GetViewsOfType(AppViewType appViewType)
    {
      // With no document, callers get null, and the index lookups return null or -1.
      if (_resultsDoc == null)
        return null;

      List<IAppViewSettings> views = _resultsDoc.GetViewsOfType((int)appViewType);
      // Walking backwards lets RemoveAt run without shifting entries not yet visited.
      for (int i = views.Count - 1; i >= 0; i--)
      {
        IAppViewSettings v = views[i];
        if (!v.HasPhysicalView)
        {
          // Remove ones that did not show up in GUI
          views.RemoveAt(i);
        }
      }

      return views;
    }

    /// <summary>
    /// The index counts physical views only. For example, with views [A (no physical view), B],
    /// index 0 is B.
    /// </summary>
    public IAppViewSettings GetViewOfType(AppViewType appViewType, int index)
    {
      List<IAppViewSettings> views = GetViewsOfType(appViewType);
      if (views != null && index >= 0 && index < views.Count)
      {
        return views[index];
      }

      return null;
    }

    public int IndexOfType(AppViewType appViewType, IAppViewSettings viewSettings)
    {
      List<IAppViewSettings> views = GetViewsOfType(appViewType);
      if (views != null)
      {
        // Gives -1 when the view is absent or has no physical view.
        return views.IndexOf(viewSettings);
      }

      return -1;
    }
  }
}
