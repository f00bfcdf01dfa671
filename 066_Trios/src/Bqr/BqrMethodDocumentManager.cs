/*
 * Keeps track of the method files (*.tmth) in the configured method directory and the editor
 * documents opened on them, and serves the method menu commands. The key state is
 * _documentsOnTrack, which maps each method id to its file path and, only while the method is
 * loaded, its document; a null document means the method is only listed. TweakMenuItem enables
 * commands and HandleCmd sends each one to a handler, and every handler edits the tracking map
 * before it passes (id, name, enabled) tuples to the method manager for display. Several of those
 * sequences are lazy LINQ queries that add tracking entries as they run, so tracking happens only
 * when the method manager enumerates them. The constructor subscribes to the application's
 * view-closed event and Dispose removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod;
using CalroVex.Utils;

namespace Trios.Bqr
{
    public sealed class BqrMethodDocumentManager : ICmdConsumer, IDisposable
    {
        private const string FilterString = "*.tmth";
        /// <summary>
        /// Method id to (file path, loaded document). A null document means the method is listed
        /// but not open. An id is never tracked twice, because TryAddDocumentOnTrack refuses
        /// duplicates.
        /// </summary>
        private readonly Dictionary<Guid, (string, IBqrMethodDocument)> _documentsOnTrack = new Dictionary<Guid, (string, IBqrMethodDocument)>();
        private readonly IBqrMethodManager _methodManager;
        /// <summary>
        /// Compares paths without regard to case, so the same file written in a different case
        /// still counts as tracked.
        /// </summary>
        private readonly PathComparer _pathComparer = new PathComparer();
        private readonly IPreferences _prefs;
        private readonly IBqrMethodDocumentFactory _methodDocumentFactory;
        private readonly IProcedureFactory _procedureFactory;
        /// <summary>
        /// Gets the untracked candidate paths. Returns whether the user confirmed, and which paths
        /// were picked.
        /// </summary>
        private readonly Func<IEnumerable<string>, (bool, IEnumerable<string>)> _openFileSelector;
        /// <summary>
        /// Gets the first dirty document's name and the dirty count. Returns the dialog button and
        /// whether to save every dirty document.
        /// </summary>
        private readonly Func<string, int, (DialogResult, bool)> _getCloseAllFilesOption;
        /// <summary>
        /// {0} is filled with a counter starting at 1 by CreateUniqueMethodFilePath, for example
        /// "new method(1).tmth".
        /// </summary>
        public const string NewMethodNameTemplateWithExtension = "new method({0}).tmth";

        public BqrMethodDocumentManager
        (
            IPreferences prefs,
            IBqrMethodManager methodManager,
            IBqrMethodDocumentFactory methodDocumentFactory,
            IProcedureFactory procedureFactory,
            Func<IEnumerable<string>, (bool, IEnumerable<string>)> openFileSelector,
            Func<string, int, (DialogResult, bool)> getCloseAllFilesOption
        )
        {
            _prefs = prefs;
            _methodDocumentFactory = methodDocumentFactory;
            _methodManager = methodManager;
            _openFileSelector = openFileSelector;
            _getCloseAllFilesOption = getCloseAllFilesOption;
            _procedureFactory = procedureFactory;

            // With no method directory, nothing is listed at start-up. The view-closed
            // subscription below is still made.
            if (Directory.Exists(BqrSettings.GetMethodDirectory(prefs)))
            {
                // Lists only the enabled (true) untracked files. Each id is tracked, with no
                // document, as the method manager enumerates the query, and an id already taken by
                // an earlier file is warned about and left out.
                _methodManager.DisplayMethods((GetUntrackedBqrModelsInWorkingDirectory(true).Select(x =>
                {
                    (string methodPath, Guid methodId) = (x.Item1, x.Item2.Id);
                    bool keyAdded = TryAddDocumentOnTrack(methodId, methodPath);
                    return keyAdded ? (methodId, Path.GetFileNameWithoutExtension(methodPath), true) : (Guid.Empty, string.Empty, false);
                }).Where(x => x.Item1 != Guid.Empty)), false);
            }

            ApplicationHelper.DocViewApp.DocumentViewClosed += AppDocumentViewClosed;
        }

        /// <summary>
        /// When an editor view closes, the method stays tracked and listed under its path, but its
        /// document is dropped and disposed. HandleOpenEditor can then reload it from that path.
        /// </summary>
        private void AppDocumentViewClosed(object sender, ClosedViewEventArgs e)
        {
            IAppDocWindow window = e.Window;
            if (window.Doc is IBqrMethodDocument bqrDoc)
            {
                Guid methodId = bqrDoc.Id;
                string path = _documentsOnTrack[methodId].Item1;
                // The id and path are kept so the list entry survives. The null marks the method
                // as no longer loaded.
                _documentsOnTrack[methodId] = (path, null);

                bqrDoc.Dispose();
            }
            (window as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Returns a copied array, so callers see a snapshot and cannot change the tracking map
        /// through it.
        /// </summary>
        public IReadOnlyCollection<(Guid, string, IBqrMethodDocument)> PeekDocumentsOnTrack()
        {
            return _documentsOnTrack.Select(x =>
            {
                (string path, IBqrMethodDocument methodDoc) = x.Value;
                return (x.Key, path, methodDoc);
            }).ToArray();
        }

        /// <summary>
        /// Creates an unsaved document under a free name in the method directory, opens its window,
        /// and lists it as not enabled.
        /// </summary>
        public void HandleCreateNew()
        {
            string path = CreateUniqueMethodFilePath(NewMethodNameTemplateWithExtension);
            IBqrMethodDocument doc = _methodDocumentFactory.Create(path, BqrSettings.GetResultsFileDirectory(_prefs));
            // Without this subscription, renames made in the editor would not reach the method
            // list.
            doc.Events.OnChanged += MethodDocumentChanged;
            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
            // The path is tracked before any file exists, so CreateUniqueMethodFilePath will not
            // hand out the same name again.
            _documentsOnTrack.Add(doc.Id, (path, doc));
            _methodManager.DisplayMethods(new[] { (doc.Id, doc.DisplayFileName(), false) }, false);
        }

        /// <summary>
        /// Copies each selected method. Copies that fail to load are dropped from the displayed
        /// sequence through the Guid.Empty marker.
        /// </summary>
        public void HandleCreateCopy()
        {
            _methodManager.DisplayMethods(_methodManager.GetSelected(out _).Select(x =>
            {
                return TryCreateCopy(x, out IBqrMethodDocument copyDoc) ? (copyDoc.Id, copyDoc.DisplayFileName(), false) : (Guid.Empty, "", false);
            }).Where(x => x.Item1 != Guid.Empty).ToArray(), false);
        }

        /// <summary>
        /// Copies a tracked method into a new document. If the source is not loaded, it is loaded
        /// just for the copy and disposed afterwards. Returns false only when that load fails.
        /// </summary>
        private bool TryCreateCopy(Guid methodId, out IBqrMethodDocument newDoc)
        {
            (string methodPath, IBqrMethodDocument oldDoc) = _documentsOnTrack[methodId];
            string compatibilityMessage = string.Empty;
            // Records whether the source was loaded here, so that only a temporary document gets
            // disposed, never one open in an editor.
            bool loadedForCopy = oldDoc == null;

            if (oldDoc == null &&
           !_methodDocumentFactory.TryLoadCompatible(methodPath, BqrSettings.GetResultsFileDirectory(_prefs), _procedureFactory, out oldDoc, out compatibilityMessage))
            {
                newDoc = null;
                return false;
            }

            string oldMethodName = Path.GetFileNameWithoutExtension(oldDoc.GetMethodModelFileSavePath());
            // A source named "mix" gives "mix-copy(1).tmth", or the next free number.
            string newMethodNameTemplate = oldMethodName + "-copy({0}).tmth";
            string path = CreateUniqueMethodFilePath(newMethodNameTemplate);
            newDoc = _methodDocumentFactory.Create(oldDoc.MethodScalars, oldDoc.Procedure, path, BqrSettings.GetResultsFileDirectory(_prefs));

            //clear 'enabled' as it is unpublished
            newDoc.MethodScalars.First(x => x.Id == ARScalarIds.BqrMethodEnabled).SetValue(false);
            if (loadedForCopy)
            {
                oldDoc.Dispose();
            }

            newDoc.Events.OnChanged += MethodDocumentChanged;
            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(newDoc);
            // An empty message means the load needed no compatibility changes. Anything else is
            // shown as a warning.
            if (compatibilityMessage != "")
            {
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Warning, 10116, compatibilityMessage, null, false, false, null);
            }
            // Tracks the copy under the file name the new document reports.
            _documentsOnTrack.Add(newDoc.Id, (newDoc.FileName, newDoc));
            return true;
        }

        /// <summary>
        /// Saves the selected methods that are loaded. Listed-only entries have no document and are
        /// skipped.
        /// </summary>
        public void HandleSave()
        {
            foreach (Guid methodId in _methodManager.GetSelected(out _))
            {
                IBqrMethodDocument methodDoc = _documentsOnTrack[methodId].Item2;
                if (methodDoc != null&&methodDoc.Save())
                {
                    // The path is rewritten from the document after a successful save, so the map
                    // follows the file name the document now reports.
                    _documentsOnTrack[methodId]=(methodDoc.FileName, methodDoc);
                }
            }
        }

        public void HandleSaveAll()
        {
            // Keys are copied first because the loop writes back into the same dictionary.
            Guid[] methodIds = _documentsOnTrack.Keys.ToArray();
            foreach (Guid methodId in methodIds)
            {
                IBqrMethodDocument methodDoc = _documentsOnTrack[methodId].Item2;
                if (methodDoc != null&&methodDoc.Save())
                {
                    _documentsOnTrack[methodId]=(methodDoc.FileName, methodDoc);
                }
            }
        }

        /// <summary>
        /// Closes the selected methods. Listed-only entries are simply untracked. For open ones,
        /// the editor window is asked to close.
        /// </summary>
        public void HandleClose()
        {
            // The selection is copied to an array before the loop, which goes on to remove entries
            // from the method manager.
            foreach (Guid methodId in _methodManager.GetSelected(out _).ToArray())
            {
                IBqrMethodDocument methodDoc = _documentsOnTrack[methodId].Item2;

                bool haveToClosedFromDataSource = false;

                if (methodDoc == null)
                {
                    _documentsOnTrack.Remove(methodId);
                    haveToClosedFromDataSource = true;
                }
                else
                {
                    // When this returns an active window, nothing more is done here. The entry
                    // stays tracked and listed, and AppDocumentViewClosed later drops its
                    // document.
                    IAppDocWindow window = EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(methodDoc);


                    //include the following cases,
                    //"methodDoc==null" means it have window but without attaching methodDoc object.
                    //"window==null" means method is not open
                    //"window.Active == false" means we are closing app, not user closing.
                    if (window==null || window.Active == false)
                    {
                        (window as IDisposable)?.Dispose();
                        methodDoc.Dispose();
                        _documentsOnTrack.Remove(methodId);
                        haveToClosedFromDataSource = true;
                    }
                }

                // The list entry is removed only when the tracking entry was removed too, so the
                // list and the map stay in step.
                if (haveToClosedFromDataSource)
                {
                    _methodManager.Remove(methodId);
                }
            }
        }

        /// <summary>
        /// Shows the methods the user picks from the untracked unpublished files.
        /// GetSelectedMethods is an iterator, so its dialog and loading run only when
        /// DisplayMethods enumerates it.
        /// </summary>
        public void HandleMethodOpen()
        {
            _methodManager.DisplayMethods(GetSelectedMethods(), false);
        }

        /// <summary>
        /// Offers the user the untracked files whose enabled flag is false. Each picked file that
        /// loads is tracked, has its window opened and is yielded. A file that loads but has an id
        /// already tracked is disposed and not yielded.
        /// </summary>
        private IEnumerable<(Guid, string, bool)> GetSelectedMethods()
        {
            // false selects unpublished files, the opposite of the start-up listing.
            IEnumerable<(string, BqrMethodModel)> undisplayed = GetUntrackedBqrModelsInWorkingDirectory(false);
            (bool selected, IEnumerable<string> selectedPaths) = _openFileSelector(undisplayed.Select(x => x.Item1));
            if (selected)
            {
                foreach (string path in selectedPaths)
                {
                    if (_methodDocumentFactory.TryLoadCompatible(path, BqrSettings.GetResultsFileDirectory(_prefs), _procedureFactory, out IBqrMethodDocument doc, out string compatibilityMessage))
                    {
                        Guid methodId = doc.Id;
                        bool methodCanBeTrack = TryAddDocumentOnTrack(methodId, path, doc);
                        if (methodCanBeTrack)
                        {
                            doc.Events.OnChanged += MethodDocumentChanged;
                            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
                            if (compatibilityMessage != "")
                            {
                                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Warning, 10116, compatibilityMessage, null, false, false, null);
                            }
                            yield return (methodId, doc.DisplayFileName(), doc.Enabled);
                        }
                        else
                        {
                            doc.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the editor for a tracked method. A listed-only entry is loaded from its path
        /// first. On load failure an error box is shown and nothing is opened.
        /// </summary>
        private void HandleOpenEditor(Guid methodId)
        {
            (string path, IBqrMethodDocument doc) = _documentsOnTrack[methodId];

            if (doc == null)
            {
                if (_methodDocumentFactory.TryLoadCompatible(path, BqrSettings.GetResultsFileDirectory(_prefs), _procedureFactory, out doc, out string compatibilityMessage))
                {
                    // The loaded document is stored under the same id and path, so later saves and
                    // closes find it.
                    _documentsOnTrack[methodId] = (path, doc);
                    doc.Events.OnChanged += MethodDocumentChanged;
                    if (compatibilityMessage != "")
                    {
                        // The list entry is refreshed only when the load reported compatibility
                        // changes.
                        _methodManager.UpdateDisplay(doc.Id, doc.DisplayFileName(), doc.Enabled);
                        EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Warning, 10116, compatibilityMessage, null, false, false, null);
                    }
                }
                else
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FileOpen_Title, Properties.Resources.LoadBqrMethodFileFailed, MessageBoxIcon.Error);
                    return;
                }
            }

            EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
        }

        /// <summary>
        /// Rebuilds the list. Loaded documents are kept, listed-only entries are dropped, and
        /// enabled files on disk that are not open are tracked again as fresh listed-only entries.
        /// </summary>
        public void HandleRefreshDisplay()
        {
            IEnumerable<Guid> methodIds = _documentsOnTrack.Keys.ToArray();
            List<(Guid, string, bool)> displayList = new List<(Guid, string, bool)>();

            HashSet<string> pathOnEdit = new HashSet<string>(_pathComparer);
            foreach (Guid methodId in methodIds)
            {
                (string path, IBqrMethodDocument methodDoc) = _documentsOnTrack[methodId];
                if (methodDoc == null)
                {
                    // Removing the listed-only entry lets its id be tracked again below when the
                    // file is rescanned.
                    _documentsOnTrack.Remove(methodId);
                }
                else
                {
                    displayList.Add((methodId, methodDoc.DisplayFileName(), methodDoc.Enabled));
                    // Only paths of loaded documents are collected, so a file is skipped below
                    // only when it is open in an editor.
                    pathOnEdit.Add(path);
                }
            }

            IEnumerable<(Guid, string, bool)> notYetDisplayed = Directory.EnumerateFiles(BqrSettings.GetMethodDirectory(_prefs), FilterString).Select(x =>
            {
                // Files that can't be read as a method model, or that are not enabled, are left
                // off the list.
                if (!pathOnEdit.Contains(x) && BqrMethodDocument.TryReadBqrMethodModel(x, out BqrMethodModel method) && method.Enabled)
                {
                    bool keyAdded = TryAddDocumentOnTrack(method.Id, x);
                    if (keyAdded)
                    {
                        return (method.Id, method.Name, true);
                    }
                }

                return (Guid.Empty, "", false);
            }).Where(x => x.Item1 != Guid.Empty);

            // true is passed here, while the start-up listing in the constructor passes false.
            _methodManager.DisplayMethods(displayList.Concat(notYetDisplayed), true);
        }

        /// <summary>
        /// Yields (path, model) for method files whose path is not tracked and whose enabled flag
        /// equals isPublished. Files that fail to read are dropped.
        /// </summary>
        private IEnumerable<(string, BqrMethodModel)> GetUntrackedBqrModelsInWorkingDirectory(bool isPublished)
        {
            // The tracked-path set is built at call time, before the lazy scan runs.
            HashSet<string> displayedDocPaths = new HashSet<string>(_documentsOnTrack.Values.Select(x => x.Item1), _pathComparer);
            return Directory.EnumerateFiles(BqrSettings.GetMethodDirectory(_prefs), FilterString).Select(x =>
            {
                if (!displayedDocPaths.Contains(x) && BqrMethodDocument.TryReadBqrMethodModel(x, out BqrMethodModel method) && method.Enabled == isPublished)
                {
                    return (x, method);
                }
                return ("", (BqrMethodModel)null);
            }).Where(x => x.Item2 != null);
        }

        /// <summary>
        /// Returns true for the commands this class owns and sets their Enabled state. Any other
        /// command, including BqrMethodRefreshDirectory, returns false.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            string menuCmd = mi.MenuCmd;
            switch (menuCmd)
            {
                case "BqrMethodCreateNew":
                case "BqrMethodRefresMethodLists":
                case "BqrMethodOpen":
                case "BqrMethodOpenEditor":
                    // The commands that need the method directory are enabled only while it
                    // exists.
                    mi.Enabled = Directory.Exists(BqrSettings.GetMethodDirectory(_prefs));
                    return true;

                case "BqrMethodClone":
                case "BqrMethodSave":
                    mi.Enabled = _methodManager.GetSelected(out _).Any();
                    return true;

                case "BqrMethodClose":
                    // Close is disabled while GetSelected reports running, even when methods are
                    // selected.
                    mi.Enabled = _methodManager.GetSelected(out bool running).Any() && !running;
                    return true;

                case "BqrMethodSaveAll":
                    mi.Enabled = _documentsOnTrack.Count > 0;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sends each command to its handler and returns false for commands it does not own.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            switch (mi.MenuCmd)
            {
                case "BqrMethodCreateNew":
                    HandleCreateNew();
                    return true;
                case "BqrMethodClone":
                    HandleCreateCopy();
                    return true;
                case "BqrMethodSave":
                    HandleSave();
                    return true;
                case "BqrMethodRefresMethodLists":
                    HandleRefreshDisplay();
                    return true;
                case "BqrMethodOpen":
                    HandleMethodOpen();
                    return true;
                case "BqrMethodOpenEditor":
                    // The menu item's contained object carries the id of the method to open.
                    Guid methodId = ((IBqrMethodMenuItemWrapper)mi.ContainedClass).Id;
                    HandleOpenEditor(methodId);
                    return true;
                case "BqrMethodRefreshDirectory":
                    HandleRefreshDirectory();
                    return true;
                case "BqrMethodSaveAll":
                    HandleSaveAll();
                    return true;
                case "BqrMethodClose":
                    HandleClose();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks once about the loaded dirty documents, then closes every loaded document. Returns
        /// false when the user cancels or a requested save fails, in which case nothing is closed.
        /// </summary>
        public bool CloseAllFiles()
        {
            IBqrMethodDocument[] bqrDocuments = _documentsOnTrack.Values.Select(x => x.Item2).Where(x => x!=null&&x.Dirty).ToArray();

            int resultCount = bqrDocuments.Length;
            if(resultCount==0)
            {
                return true;//all good, no need to close any file, user didn't cancel
            }

            //get docName from first result
            IBqrMethodDocument firstDoc = bqrDocuments[0];
            string docName = Path.GetFileNameWithoutExtension(firstDoc.FileName);

            //prompt user for save option
            (DialogResult dr, bool? saveAll) = _getCloseAllFilesOption(docName, resultCount);  //pass resultCount to UI so it's more natural for saving # of files depended


            if (dr == DialogResult.Cancel)
            {
                return false; // User Cancled, must abort from this verb
            }


            //save those selected
            bool saved;
            // Yes with saveAll saves every dirty document. Yes without it saves only the first,
            // and the rest are discarded on close. No saves nothing.
            if (dr == DialogResult.Yes)
            {
                //save all?
                if (saveAll.Value)
                {
                    // && stops calling Save after the first failure, so the documents after it
                    // stay unsaved and the close is aborted.
                    saved = bqrDocuments.
                        Aggregate(true, (b, x) => b && x.Save()); //save all, stop as fail
                }
                else
                {
                    saved = firstDoc.Save();
                }
            }
            else
            {
                saved = true; //No case just close this doc and don't save it
            }

            //if fail exit early, stop closing
            if (!saved)
            {
                return false;
            }

            // Takes all loaded documents again, clean ones included, since every window is closed
            // from here.
            bqrDocuments=_documentsOnTrack.Values.Select(x => x.Item2).ToArray();
            // Aggregate serves only as a loop. Its result is thrown away.
            _ = bqrDocuments.Aggregate(true, (d, doc) =>
            {

                if (doc != null)
                {
                    (EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(doc) as IDisposable)?.Dispose();
                    doc.Dispose();
                }
                return d;
            });
            // Tracking and the list are both emptied, so listed-only entries go too.
            _documentsOnTrack.Clear();
            _methodManager.DisplayMethods(Array.Empty<(Guid, string, bool)>(), true);

            return true;
        }

        /// <summary>
        /// Handles the first display-name change event in the batch. It updates that method's list
        /// entry with the new short name and the document's current enabled flag, and later
        /// messages in the batch are ignored.
        /// </summary>
        private void MethodDocumentChanged(object sender, MultipleEventArgs e)
        {
            foreach (SingleEventArgs msg in e)
            {
                if (msg is AppDocDisplayFileNameChangedEventArgs args)
                {   
                    Guid docId = args.DocId;
                    _methodManager.UpdateDisplay(docId, args.ShortName,_documentsOnTrack[docId].Item2.Enabled);
                    break;
                }
            }
        }

        /// <summary>
        /// Loaded documents are disposed. Listed-only entries have no document, hence the null
        /// check.
        /// </summary>
        public void Dispose()
        {
            ApplicationHelper.DocViewApp.DocumentViewClosed -= AppDocumentViewClosed;

            foreach ((_, IBqrMethodDocument doc) in _documentsOnTrack.Values)
            {
                doc?.Dispose();
            }

            (_methodManager as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Fills the template with 1, 2, 3... until the path is neither on disk nor tracked. For
        /// example, with "new method(1).tmth" on disk and "new method(2).tmth" tracked but unsaved,
        /// the result is "new method(3).tmth".
        /// </summary>
        private string CreateUniqueMethodFilePath(string methodNameTemplate)
        {
            string path;
            int counter = 1;
            HashSet<string> pathsOnEdit = new HashSet<string>(_documentsOnTrack.Values.Select(x => x.Item1), _pathComparer);
            string methodDirectory = BqrSettings.GetMethodDirectory(_prefs);
            do
            {
                path = Path.Combine(methodDirectory, string.Format(methodNameTemplate, counter++));
            } while (File.Exists(path) || pathsOnEdit.Contains(path));

            return path;
        }

        /// <summary>
        /// Moves tracking to the method directory currently set in the preferences. Listed-only
        /// entries and clean documents are untracked and closed. Dirty documents are pointed at the
        /// same file name in the new directory, to be saved there.
        /// </summary>
        public void HandleRefreshDirectory()
        {
            IPreferences prefs = MainApp.App.Prefs;
            string methodDirectory = BqrSettings.GetMethodDirectory(prefs);
            string resultsDirectory = BqrSettings.GetResultsFileDirectory(prefs);
            IEnumerable<(Guid, string, bool)> dirtyDisplayList = _documentsOnTrack.Keys.ToArray().Aggregate(new List<(Guid, string, bool)>(), (newDisplayList, methodId) =>
            {
                (string docPath, IBqrMethodDocument doc) = _documentsOnTrack[methodId];

                if (doc == null)
                {
                    _documentsOnTrack.Remove(methodId);
                    return newDisplayList;
                }
                else if (!doc.Dirty)
                {
                    (EuphylliaAppWrap.Instance.WindowManager.CloseDocumentWindow(doc) as IDisposable)?.Dispose();
                    doc.Dispose();
                    _documentsOnTrack.Remove(methodId);
                    return newDisplayList;
                }

                string preFileName = doc.FileName;
                // For example, "C:\A\mix.tmth" with new directory "D:\B" becomes "D:\B\mix.tmth".
                string newFileName = Path.Combine(methodDirectory, Path.GetFileName(preFileName));
                doc.FileName = newFileName;
                // The last argument tells the document whether its previous file exists on disk.
                doc.ToBeSavedToNewLocation(newFileName, resultsDirectory, File.Exists(preFileName));
                _documentsOnTrack.Remove(methodId);
                // Re-adding under the same id replaces the stored path with the new location.
                _documentsOnTrack.Add(doc.Id, (newFileName, doc));
                newDisplayList.Add((doc.Id, doc.DisplayFileName(), doc.Enabled));
                return newDisplayList;
            });

            // Runs after the eager Aggregate above, so files already claimed by moved dirty
            // documents count as tracked and are not listed twice.
            IEnumerable<(Guid, string, bool)> notYetDisplayed = GetUntrackedBqrModelsInWorkingDirectory(true).Select(x =>
            {
                (string methodPath, Guid methodId) = (x.Item1, x.Item2.Id);
                bool keyAdded = TryAddDocumentOnTrack(methodId, methodPath);
                if (keyAdded)
                {
                    return (methodId, Path.GetFileNameWithoutExtension(methodPath), true);
                }
                return (Guid.Empty, "", false);
            }).Where(x => x.Item1 != Guid.Empty);
            // Because dirtyDisplayList has already been built, only notYetDisplayed is evaluated
            // here.
            _methodManager.DisplayMethods(notYetDisplayed.Concat(dirtyDisplayList), true);
        }

        /// <summary>
        /// Tracks an id unless it is already tracked. On a duplicate it warns, naming the new path
        /// and the already tracked file, and returns false, so the first file seen with an id wins.
        /// </summary>
        private bool TryAddDocumentOnTrack(Guid id, string path, IBqrMethodDocument methodDoc = null)
        {
            if (_documentsOnTrack.TryGetValue(id, out (string, IBqrMethodDocument) value))
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 17000, string.Format(Properties.Resources.RheoGuideFailedToTrackFileDueToDuplicateId,
                    path, Path.GetFileNameWithoutExtension(value.Item1)));
                return false;
            }

            _documentsOnTrack.Add(id, (path, methodDoc));
            return true;
        }

        /// <summary>
        /// Two paths are equal when their directory and file name match ignoring case. The hash
        /// is built from the same two parts, ignoring case.
        /// </summary>
        private sealed class PathComparer : IEqualityComparer<string>
        {
            /// <summary>
            /// The directory part and the file part are compared separately, both ignoring case.
            /// </summary>
            public bool Equals(string x, string y)
            {
                return Path.GetDirectoryName(x).Equals(Path.GetDirectoryName(y), StringComparison.OrdinalIgnoreCase) &&
                       Path.GetFileName(x).Equals(Path.GetFileName(y), StringComparison.OrdinalIgnoreCase);   //File System is more or less case insensitive so using StringComparison.OrdinalIgnoreCase
            }

            public int GetHashCode(string obj)
            {
                // XOR of the two case-insensitive hashes, so "C:\M\A.tmth" and "c:\m\a.TMTH" hash
                // the same, as Equals requires. A null part hashes as empty.
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Path.GetDirectoryName(obj) ?? string.Empty) ^
                       StringComparer.OrdinalIgnoreCase.GetHashCode(Path.GetFileName(obj) ?? string.Empty);
            }
        }
    }
}
