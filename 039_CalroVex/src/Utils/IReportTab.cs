using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.Utils
{
  /// <summary>
  /// A report tab that can load templates, import, and export its contents.
  /// </summary>
  public interface IReportTab
  {
    /// <summary>
    /// Loads a report template.
    /// </summary>
    /// <param name="fileName">The name of the report template file to load.</param>
    void LoadTextTemplate(string fileName);

    /// <summary>
    /// Adds a report item that represents the given view.
    /// </summary>
    void AddItemForView(IAppViewSettings view);

    /// <summary>
    /// Imports a text file.
    /// </summary>
    /// <param name="filename">The filename of the text file to import.</param>
    /// <param name="doSetFileName">Set the filename on the active document if true</param>
    void Import(string filename, bool doSetFileName);
    /// <summary>
    /// Writes the tab contents to filename in the format chosen by exportType.
    /// </summary>
    void Export(ExportType exportType, string filename);

    /// <summary>
    /// Holds the last file saved or opened in the native format.
    /// </summary>
    string LastNativeFilename { get; }

    bool IsDirty { get; set; }

    /// <summary>
    /// indicates whether the tab prompt for saving changes when the tab is
    /// closed if "IsDirty" is false
    /// </summary>
    bool PromptOnCloseDirty { get; }
  }
}
