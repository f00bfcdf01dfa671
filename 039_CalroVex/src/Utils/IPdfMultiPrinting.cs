/*
 * Declares hooks before and after printing, an append switch, and exception handling.
 */
using System;

namespace CalroVex.Utils
{
  public interface IPdfMultiPrinting
  {
    void BeforePrint(string fileName);
    void SetToAppend();
    void AfterPrint();
    void HandlePrintException(Exception e);
  }
}
