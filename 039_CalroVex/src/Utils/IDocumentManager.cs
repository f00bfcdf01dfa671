using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.Utils
{
  /// <summary>
  /// Registry of open application documents; Find, Add and Remove act on the public list that other
  /// components query.
  /// </summary>
  public interface IDocumentManager
  {
    /// <summary>
    /// Finds <see cref="IAppDoc"/> with specified file path.
    /// </summary>
    /// <param name="fileName">File path to find.</param>
    /// <returns><see cref="IAppDoc"/> which has specified file path.
    /// Null reference is returned if the <paramref name="fileName"/>
    /// does not match to any open document.</returns>
    IAppDoc Find(string fileName);

    /// <summary>
    /// Adds document to public document list.
    /// </summary>
    /// <param name="appDocument"><see cref="IAppDoc"/> object
    /// to be added to the document list.</param>
    void Add(IAppDoc appDocument);

    /// <summary>
    /// Removes document from public document list making it no longer
    /// available for outside usage.
    /// </summary>
    /// <param name="appDocument"><see cref="IAppDoc"/> object
    /// to be removed from the document list.</param>
    void Remove(IAppDoc appDocument);

    /// <summary>
    /// Returns selected project item documents
    /// </summary>
    /// <returns>list of selected <see cref="IAppDoc"/> objects.
    /// </returns>
    List<IAppDoc> GetSelectedDocuments();

    /// <summary>
    /// Returns all project item documents open in the project
    /// </summary>
    List<IAppDoc> GetDocuments();

    /// <summary>
    /// Performs required processing for a drag operation (for a document drop target).
    /// </summary>
    /// <param name="e">The state of key modifiers and the current position of the mouse</param>
    /// <returns>
    /// ​True​: Drag operation was determined to be in progress and was initiated successfully.
    /// ​False​: Drag operation was not in progress so no action was taken.
    /// </returns>
    bool InitiatedDragDrop(DragEventArgs e);

    /// <summary>
    /// Performs required processing for a drop operation (for a document drop target).
    /// </summary>
    /// <param name="e">The state of key modifiers and the current position of the mouse</param>
    void DoDragDrop(DragEventArgs e);

    /// <summary>
    /// Settings object exposed for editing in a property grid through IPropertiesEdit.
    /// </summary>
    IPropertiesEdit Settings { get; }

    /// <summary>
    /// Gets value indicating whether application uses MRU.
    /// </summary>
    bool UsesMRU { get; }

    /// <summary>
    /// The reset flag selects between restarting the counter and adjusting it from its current
    /// value.
    /// </summary>
    void AdjustFileCounter(bool reset);

    /// <summary>
    /// Returns the already open document for the file when Find matches it, otherwise loads it
    /// before returning.
    /// </summary>
    IAppDoc FindOrLoadSynchronous(string file);

    /// <summary>
    /// Procedure-file counterpart of FindOrLoadSynchronous; it returns only after the load
    /// completes.
    /// </summary>
    IAppDoc FindOrLoadSynchronousProcedure(string file);

    /// <summary>
    /// Saves application document.
    /// MUST NOT be executed on the background thread!
    /// </summary>
    /// <param name="document"><see cref="IAppDoc"/> object to be saved.
    /// </param>
    /// <param name="cancel">True if user cancelled the operations.</param>
    /// <param name="suppressSaveAsDialog">Value indicating whether to suppress "Save as"
    /// dialog even if file is unnamed.</param>
    /// <returns>True if document was saved or is not marked as dirty.
    /// False if document should be saved but it was not saved due to an
    /// error;</returns>
    bool Save(IAppDoc document, out bool cancel, SuppressSaveAs suppressSaveAsDialog = SuppressSaveAs.No);

    /// <summary>
    /// Closes an application document.
    /// </summary>
    /// <param name="document"><see cref="IAppDoc"/> to be closed.</param>
    /// <param name="includeToAllButtons">True to include "To All" buttons,
    /// false to exclude "To All" and "Discard" buttons in case document is
    /// unsaved.</param>
    /// <param name="toAllAction">Specifies what action to use for all unsaved documents.
    /// If value is OK, document will be saved. If value is No, documents are
    /// closed without saving. The variable must be set to Cancel to get
    /// the action queried from user. If variable is not Cancel after call, "To All"
    /// buttons should be excluded from the subsequent calls.</param>
    /// <returns>False if user cancelled the action.
    /// True if user did not cancel the action or document came from pool.</returns>
    bool CloseDocument(IAppDoc document, bool includeToAllButtons, ref DialogResult toAllAction);

    /// <summary>
    /// Closes an application document.
    /// </summary>
    /// <param name="document"><see cref="IAppDoc"/> to be closed.</param>
    void CloseDocument(IAppDoc document);

    /// <summary>
    /// Each overload returns a new list of documents produced by applying the named transformation
    /// to the inputs.
    /// </summary>
    List<IAppDoc> Transform(List<IAppDoc> documents, string transformation);

    /// <summary>
    /// Takes results files as untyped objects, so callers may pass items that are not yet open
    /// documents.
    /// </summary>
    List<IAppDoc> Transform(List<object> resultsFiles, string transformation);

    // creates a new document and optionally a view for it - called by end user and other processes to create and show new windows
    IAppDoc Create(ResultsDocType type, ResultsDocCreationType creationType);
    /// <summary>
    /// Returns an experiment document that has not yet been run, for use as the target of the next
    /// run.
    /// </summary>
    IAppDoc GetNotRunExperiment();

    /// <summary>
    /// When useDefault is true, the default format or location is used instead of asking the user.
    /// </summary>
    void FileSaveAsOther(bool useDefault);

  }
}
