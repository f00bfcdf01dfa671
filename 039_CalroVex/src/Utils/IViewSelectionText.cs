/*
 * Declares read-only selection text and an event for its changes.
 */
using System;

namespace CalroVex.Utils
{
  public interface IViewSelectionText
  {
    string SelectionText {
      get;
    }
    event EventHandler SelectionTextChanged;
  }
}
