/*
 * Prepares and runs printing of the report. GetPrintDocument builds a PrintDocument that spans
 * every page of the front text and is named after the file name in the resolved string accessor.
 * Print fills a back buffer from the front under the context lock and the front lock, dehydrates
 * and fully rehydrates that buffer, and then prints it. The buffer is kept in a field and is
 * disposed only when the PrintDocument raises Disposed.
 */
#nullable enable
using System;
using System.Drawing.Printing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;
using IO = System.IO;

namespace CalroVex.Common.ReportViews.Classes.Document {
  internal class Printer<TEnum, S> : IPrintableEx
      where TEnum : struct, IComparable, IConvertible, IFormattable
      where S : struct, IComparable, IConvertible, IFormattable {

    private IUnityContainer Container { get; }

    private IHydration<TEnum, S> Hydrator { get; }

    private IDeHydration<TEnum, S> DeHydrator { get; }

    private IReportContext<TEnum, S> ReportContext { get; }

    private IBufferSync BufferSync { get; }

    /// <summary>
    /// Holds the buffer from the latest Print call until its document is disposed. A second Print
    /// before then replaces it.
    /// </summary>
    private ICommonText Back { get; set; } = default!;

    public Printer(IUnityContainer container) {
      this.Container = container ?? throw new ArgumentNullException();
      this.Hydrator = container.Resolve<IHydration<TEnum, S>>();
      this.DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
      this.ReportContext = container.Resolve<IReportContext<TEnum, S>>();
      this.BufferSync = container.Resolve<IBufferSync>();
    }
    public object GetPrintDocument() {
      var printDocument = new PrintDocument();
      var txCommon = this.Container.Resolve<ICommonText>("Front");

      lock (this.ReportContext) {
        // The range runs from page 1 to the front's page count, and FromPage and ToPage start out
        // covering that whole range.
        printDocument.PrinterSettings.MinimumPage = 1;
        printDocument.PrinterSettings.MaximumPage = txCommon.Pages;
        printDocument.PrinterSettings.FromPage = printDocument.PrinterSettings.MinimumPage;
        printDocument.PrinterSettings.ToPage = printDocument.PrinterSettings.MaximumPage;
      }

      var path = this.Container.Resolve<IAccessor<string>>();
      printDocument.DocumentName = IO.Path.GetFileName(path.Value);

      return printDocument;
    }

    public void Print(object printDocument) {
      // The argument is expected to be a PrintDocument, such as the one GetPrintDocument returns.
      var document = printDocument as PrintDocument;
      var txCommon = this.Container.Resolve<ICommonText>("Front");
      this.Back = this.Container.Resolve<ICommonText>("Back");

      this.Back.Create();

      lock (this.ReportContext) {
        lock (txCommon) {
          this.BufferSync.Sync(this.Back, txCommon);
        }

        this.DeHydrator.DeHydrate(this.Back, this.ReportContext.Dictionary);
        this.DeHydrator.DeHydrate(this.Back, this.ReportContext.SpecialFieldDictionary);
        this.DeHydrator.DeHydrate(this.Back, this.ReportContext.FieldDictionary);
        this.Hydrator.Hydrate(this.Back, this.ReportContext.Dictionary, fullHydration: true);
        this.Hydrator.Hydrate(this.Back, this.ReportContext.SpecialFieldDictionary);
        this.Hydrator.Hydrate(this.Back, this.ReportContext.FieldDictionary);
      }

      var path = this.Container.Resolve<IAccessor<string>>();
      document.DocumentName = IO.Path.GetFileName(path.Value);

      // The Disposed handler is attached before printing, so the back buffer outlives Print and is
      // released together with the document.
      document.Disposed += this.PrintDocument_Disposed;

      this.Back.Print(document);
    }

    private void PrintDocument_Disposed(object sender, EventArgs e) {

      if (sender is PrintDocument document) {
        // The handler unsubscribes itself, then disposes Back and clears the field if Back is
        // disposable.
        document.Disposed -= this.PrintDocument_Disposed;
      }

      if (!(this.Back is IDisposable disposable)) {
        return;
      }
      disposable.Dispose();
      this.Back = default!;
    }
  }
}
