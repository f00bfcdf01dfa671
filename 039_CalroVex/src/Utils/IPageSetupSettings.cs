/*
 * Declares paper, source, orientation and margin settings using System.Drawing.Printing types,
 * with Save and two methods that take a PrintDocument.
 */
using System.Drawing.Printing;

namespace CalroVex.Utils
{
  public interface IPageSetupSettings
  {
    PaperSize PaperSize { get; set; }
    PaperSource PaperSource { get; set; }
    bool Landscape { get; set; }
    Margins Margins { get; set; }
    void Save();
    void SavePageSetup(PrintDocument printDocument);
    void LoadPageSetup(PrintDocument printDocument);
  }
}
