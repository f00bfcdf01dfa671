/*
 * Writes the report to a file in one of five formats, and reads a file back into the shared front
 * text. Export resolves a new back buffer and fills it from the front through BufferSync while it
 * holds the report context lock and the front lock. It then dehydrates and fully rehydrates the
 * table, special-field and field dictionaries on that buffer, removes its sub text parts with
 * their content, saves it, resets it and disposes it. Import loads straight into the front text
 * while the serializer is flagged as deserializing.
 */
#nullable enable
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document {

  internal class Exporter<TEnum, S> : IExportable<ExportType>
      where TEnum : struct, IComparable, IConvertible, IFormattable
      where S : struct, IComparable, IConvertible, IFormattable {

    private IUnityContainer Container { get; }

    private ICommonText Front { get; }

    private IBufferSync BufferSync { get; }

    private IHydration<TEnum, S> Hydrator { get; }

    private IDeHydration<TEnum, S> DeHydrator { get; }

    private IReportContext<TEnum, S> ReportContext { get; }

    private ISerialize<TEnum> Serializer { get; }

    /// <summary>
    /// Both Export and Import set this when the Native format is chosen, so it holds the file name
    /// of the latest native save or load.
    /// </summary>
    private string LastNativeFilename { get; set; } = default!;

    public Exporter(IUnityContainer container) {

      this.Container = container ?? throw new ArgumentNullException();
      this.Front = container.Resolve<ICommonText>("Front");
      this.BufferSync = container.Resolve<IBufferSync>();
      this.Hydrator = container.Resolve<IHydration<TEnum, S>>();
      this.DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
      this.ReportContext = container.Resolve<IReportContext<TEnum, S>>();
      this.Serializer = container.Resolve<ISerialize<TEnum>>();
    }
    public void Export(ExportType exportFormat, string filename) {
      TXTextControl.StreamType formatEnum;

      // Any format other than the five cases throws NotSupportedException before a back buffer is
      // resolved, so nothing needs disposing.
      switch (exportFormat) {
        case ExportType.Docx:
          formatEnum = TXTextControl.StreamType.WordprocessingML;
          break;
        case ExportType.Xml:
          formatEnum = TXTextControl.StreamType.XMLFormat;
          break;
        case ExportType.Doc:
          formatEnum = TXTextControl.StreamType.MSWord;
          break;
        case ExportType.Native:
          formatEnum = TXTextControl.StreamType.InternalUnicodeFormat;
          this.LastNativeFilename = filename;
          break;
        case ExportType.Pdf:
          formatEnum = TXTextControl.StreamType.AdobePDF;
          break;
        default:
          throw new NotSupportedException();
      }

      // A new buffer is resolved under the name Back on each call, and every later step works on
      // it rather than on the front text.
      var back = Container.Resolve<ICommonText>("Back");
      try {
      back.Create();

      // The context lock is taken first and the front lock inside it, the same order Printer uses.
      // The context stays locked through all six passes, so the dictionaries can't change between
      // dehydration and hydration.
      lock (this.ReportContext) {
        lock (this.Front) {
          this.BufferSync.Sync(back, this.Front);
        }

        this.DeHydrator.DeHydrate(back, this.ReportContext.Dictionary);
        this.DeHydrator.DeHydrate<S>(back, this.ReportContext.SpecialFieldDictionary);
        this.DeHydrator.DeHydrate<TEnum>(back, this.ReportContext.FieldDictionary);
        // Full hydration makes the per-table pass clear each table, add rows for the whole source
        // and pass a timeout of 0 to PopulateData.
        this.Hydrator.Hydrate(back, this.ReportContext.Dictionary, fullHydration: true);
        this.Hydrator.Hydrate<S>(back, this.ReportContext.SpecialFieldDictionary);
        this.Hydrator.Hydrate<TEnum>(back, this.ReportContext.FieldDictionary);
      }

      // Indices run from Count down to 1, so removing the last part first leaves the lower indices
      // valid for the next pass. With no sub parts the loop does not run.
      for (var index = back.SubTextParts.Count; index >= 1; --index) {
        var subPart = back.SubTextParts[index];
        back.SubTextParts.Remove(subPart, removeInnerPageBreak: true, removeContent: true);
      }

      back.Save(filename, formatEnum);
      back.ResetContents();
      }
      finally {
        (back as IDisposable).Dispose();
      }
    }

    public void Import(ExportType exportFormat, string filename) {

      TXTextControl.StreamType formatEnum;

      switch (exportFormat) {
        case ExportType.Docx:
          formatEnum = TXTextControl.StreamType.WordprocessingML;
          break;
        case ExportType.Xml:
          formatEnum = TXTextControl.StreamType.XMLFormat;
          break;
        case ExportType.Doc:
          formatEnum = TXTextControl.StreamType.MSWord;
          break;
        case ExportType.Native:
          formatEnum = TXTextControl.StreamType.InternalUnicodeFormat;
          this.LastNativeFilename = filename;
          break;
        case ExportType.Pdf:
          formatEnum = TXTextControl.StreamType.AdobePDF;
          break;
        default:
          throw new NotSupportedException();
      }

      // The deserializing flag is set before the load and cleared in finally, so it is reset even
      // when Load throws.
      try {
        (Serializer as IDeserializing).Deserializing = true;
        lock (this.Front) {
          this.Front.Load(filename, formatEnum);
        }
      }
      finally {
        (Serializer as IDeserializing).Deserializing = false;
      }

    }
  }
}
