/*
 * Declares write-only text and plot data, and an image Guid also readable as text.
 */
using System;

namespace CalroVex.Utils
{
  public interface IQuickPlot
  {
    string Text { set; }
    string PlotData { set; }
    string ImageGuidText { get; }
    Guid ImageGuid { get; set; }
  }
}
