/*
 * Shows method entries keyed by Guid, each with a display name and a published flag, and selects,
 * updates and removes them.
 */
using System;
using System.Collections.Generic;

namespace Trios.Bqr
{
  public interface IBqrMethodManager
  {
    void DisplayMethods(IEnumerable<(Guid id, string name, bool isPublished)> methods, bool clearExistingDisplay);
    void Select(Guid methodId);
    void UpdateDisplay(Guid methodId, string newDisplayName, bool isPublished);
    IEnumerable<Guid> GetSelected(out bool published);
    void Remove(Guid methodId);
  }
}
