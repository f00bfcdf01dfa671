/*
 * Base class for script documents shown as Blockly or Python views in the application's document
 * framework. On the ScriptRun menu command it saves when needed, asks the subclass for Python
 * source through GeneratePythonSourceFromCurrentUIState, and hands that source to
 * ScriptHostFactory. It then keeps the returned host in the manager's HostList and follows its
 * run-state events until the run completes. Changes to the file name, the dirty flag or the debug
 * state raise ResultsDocNameChangedEventArgs, so tabs can show titles like "Demo (Running...)*".
 * Undo/redo, view removal and load-progress events are switched off by fixed return values.
 * Helpers pick unique file names and export the generated source as a new Python document.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.TriosPythonScripting;
using CalroVex.CommonComponents.UI;
using CalroVex.Utils;
using CalroVex.CommonComponents.TriosScripting;

namespace CalroVex.CommonComponents.UI
{
    public abstract class ScriptDocBase : AppDocBase
    {
        protected abstract void AddDefaultViews();

        public abstract String GeneratePythonSourceFromCurrentUIState();

        /// <summary>
        /// Compares the extension that Path.GetExtension returns, including its leading dot, with
        /// exact case-sensitive string equality against the three script document extensions.
        /// </summary>
        public static bool IsScriptFile(String fileName)
        {
            String ext = Path.GetExtension(fileName);
            if (ext == ScriptDocument.FileExtension || ext == PythonDocument.FileExtension || ext == PackageDocument.FileExtension)
                return true;

            return false;
        }

        /// <summary>
        /// For an existing file, returns its read-only attribute. For a new file, it reads the ACL
        /// of the parent folder: only UnauthorizedAccessException gives true, any other exception
        /// is not caught here, and a readable ACL gives false.
        /// </summary>
        public static bool IsReadOnly(IAppDoc doc)
        {
            String path = doc.FileName;

            if (File.Exists(path))
            {
                FileInfo f = new FileInfo(path);
                return f.IsReadOnly;

            }
            else // The file doesn't already exist - check to see if we have write permissions to the directory, and if not report to our caller that the file is read only
            {
                String dir = Path.GetDirectoryName(path);
                try
                {
                    DirectorySecurity dirAc = Directory.GetAccessControl(dir);
                    return false; // No exception - we can write to the directory
                }
                catch (UnauthorizedAccessException)
                {
                    return true;
                }
            }

        }

        public bool IsBlockly { get; set; }
        /// <summary>
        /// Drives the suffix that DisplayFileName adds; Ready means no suffix.
        /// </summary>
        public ScriptDebugState DebugState { get; set; }
        public ScriptDocumentType ScriptType { get; set; }
        /// <summary>
        /// Set by each ScriptRun, so it holds the host of the most recent run.
        /// </summary>
        public IPythonScriptHost Host
        {
            get;
            private set;
        }

        /// <summary>
        /// Under the document lock, hides and disables the export, show-Python and package commands
        /// and enables ScriptRun. It returns true for these commands and passes every other command
        /// to the base class.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            lock (key)
            {
                bool ret = true;

                switch (mi.MenuCmd)
                {
                    case "ScriptExportPyFile":
                    case "ScriptShowPython":
                    case "ScriptPackageExtract":
                    case "ScriptCreatePackage":
                        mi.Visible = false;
                        mi.Enabled = false;
                        break;
                    case "ScriptRun":
                        mi.Enabled = true;
                        break;

                    default:
                        ret = false;
                        break;
                }

                if (!ret)
                    ret = base.TweakMenuItem(mi);

                return ret;
            }
        }

        /// <summary>
        /// Handles only ScriptRun and returns false for everything else without calling the base
        /// class.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            lock (key)
            {
                bool ret = true;

                switch (mi.MenuCmd)
                {

                    case "ScriptRun":
                        // A changed document whose file cannot be written is not run; the user is
                        // prompted and sent through Save As instead.
                        if (Dirty && IsReadOnly(this))
                        {
                            ScriptDocumentManager.Instance().PromptReadOnly();
                            base.MustSaveAs = true;
                            bool didIt = ScriptFileHelper.SaveAs(this);
                        }
                        else if (!ScriptDocMgr.CanRun)
                            ScriptDocMgr.ShowNotLicensed();
                        else
                        {
                            // Saves when the document has changes or was never written, so
                            // FileName exists on disk before the run starts.
                            if (Dirty || !File.Exists(FileName))
                                Save(null);
                            // The host runs source generated from the current UI state, not the
                            // saved file; FileName is passed along with it.
                            Host = CalroVex.Common.TriosPythonScripting.ScriptHostFactory.RunScriptString(MainApp.App, FileName, GeneratePythonSourceFromCurrentUIState());
                            // The host stays in HostList until Host_RunStateChanged sees
                            // Completed.
                            ScriptDocumentManager.Instance().HostList.Add(Host);

                            Host.RunStateChanged += new EventHandler<ScriptDebugState>(Host_RunStateChanged);
                        }

                        break;

                    default:
                        ret = false;
                        break;
                }

                return ret;
            }
        }

        /// <summary>
        /// Records each run-state change and refreshes the tab title. On Running it calls
        /// DoStartUp. On Completed it dumps and removes the host from HostList, unsubscribes,
        /// resets to Ready and calls DoCleanUp.
        /// </summary>
        private void Host_RunStateChanged(object sender, ScriptDebugState e)
        {

            DebugState = e; // save debug state so we can display status
            Events.Changed(new ResultsDocNameChangedEventArgs(DisplayFileName(DisplayFileNameType.Short), DisplayFileName(DisplayFileNameType.Long))); // Need to update tab names!
            if (DebugState == ScriptDebugState.Running)
            {
                DoStartUp();
            }


            if (DebugState == ScriptDebugState.Completed)
            {
                ScriptDocumentManager.Instance().HostList.Dump();
                // Unsubscribing with a new delegate works because delegates to the same method on
                // the same target compare equal.
                ScriptDocumentManager.Instance().HostList.Remove((IPythonScriptHost)sender);
                ((IPythonScriptHost)sender).RunStateChanged -= new EventHandler<ScriptDebugState>(Host_RunStateChanged);
                DebugState = ScriptDebugState.Ready; // Reset the state output
                DoCleanUp();
            }

        }

        /// <summary>
        /// Hook for subclasses; called once per completed run, after the host has been removed.
        /// </summary>
        protected virtual void DoCleanUp()
        {
        }
        /// <summary>
        /// Hook for subclasses; called on every Running notification.
        /// </summary>
        protected virtual void DoStartUp()
        {
        }
        public override bool Dirty
        {
            get
            {
                return base.Dirty;
            }
            // Raises the tab-name event on every assignment, even when the value does not change.
            set
            {
                base.Dirty = value;
                Events.Changed(new ResultsDocNameChangedEventArgs(DisplayFileName(DisplayFileNameType.Short), DisplayFileName(DisplayFileNameType.Long))); // Need to update tab names!
            }
        }

        public override string NewFileName(string directoryName)
        {
            return NewFileName(directoryName, DefaultFileExtension);
        }

        public override string NewFileName(string directoryName, string fileExtension)
        {
            return GenerateNewFileName(directoryName, DefaultFileName, fileExtension);
        }


        /// <summary>
        /// Setting FileName raises the rename event; the new Id gives a new temp directory before
        /// Save writes the file.
        /// </summary>
        public override bool SaveAs(string saveAsFilename, Object o = null)
        {
            FileName = saveAsFilename;
            string test = DisplayFileName(DisplayFileNameType.Long);
            Id = Guid.NewGuid(); // Ensures we will get a new temp directory using this name

            return Save(o);
        }

        public override string FileName
        {
            get
            {
                return base.FileName;
            }
            // Takes the same lock as the menu handlers, so a rename does not interleave with a
            // command.
            set
            {
                lock (key)
                {
                    base.FileName = value;
                    Events.Changed(new ResultsDocNameChangedEventArgs(DisplayFileName(DisplayFileNameType.Short), DisplayFileName(DisplayFileNameType.Long))); // Need to update tab names!
                }
            }
        }
        /// <summary>
        /// For example, a base name "Demo" with state Running and unsaved changes gives "Demo
        /// (Running...)*"; when Ready and saved, it gives "Demo".
        /// </summary>
        public override string DisplayFileName(DisplayFileNameType type)
        {
            string stateSuffix;

            if (DebugState != ScriptDebugState.Ready)
                stateSuffix = base.DisplayFileName(type) + " (" + fromDebugState(DebugState) + ")";
            else
                stateSuffix = base.DisplayFileName(type);

            if (Dirty)
                stateSuffix += "*";

            return stateSuffix;
        }

        /// <summary>
        /// Running, SyntaxError and Error get readable text; any other state shows its enum name,
        /// such as "Completed".
        /// </summary>
        private static string fromDebugState(ScriptDebugState state)
        {
            switch (state)
            {
                case ScriptDebugState.Running:
                    return "Running...";
                case ScriptDebugState.SyntaxError:
                    return "Syntax Error";
                case ScriptDebugState.Error:
                    return "Code Exception";
                default:
                    break;
            }

            return state.ToString();
        }

        public override string Context
        {
            get
            {
                return "Script";
            }
        }
        public override string ToString()
        {
            // Replace removes every occurrence of DefaultFileExtension in the name, not only the
            // one at the end.
            return Path.GetFileName(SaveAsFileName).Replace(DefaultFileExtension, "");

        }

        public abstract string DefaultFileName
        {
            get;
        }

        public abstract void RefreshViewChanged();

        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            return new ScriptAppViewFactory();
        }

        /// <summary>
        /// Maps Blockly to BlocklyTab and Python to PythonTab; any other view type gives null.
        /// </summary>
        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab result = null;
            switch ((AppViewType)settings.Type)
            {
                case AppViewType.Blockly:
                    result = new BlocklyTab(document, settings);
                    break;
                case AppViewType.Python:
                    result = new PythonTab(document, settings);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Matches the exact runtime type only, not subclasses, and returns the first match or
        /// null.
        /// </summary>
        protected IAppViewSettings GetView(Type viewType)
        {
            IAppViewSettings result = null;
            foreach (IAppViewSettings setting in Views)
            {
                if (setting.GetType() == viewType)
                {
                    result = setting;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Handlers are discarded, so subscribers never receive load progress.
        /// </summary>
        public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            add
            {
                // Do nothing
            }

            remove
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Views of a script document can never be removed.
        /// </summary>
        public override bool CanRemoveView(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViews()
        {
            return false;
        }

        public override String UndoDescription
        {
            get { return "None"; }
        }

        /// <summary>
        /// Undo/redo is not supported: commands are refused and descriptions read "None".
        /// </summary>
        public override bool Do(IUndoRedoCommand cmd)
        {
            return false;
        }

        public override bool Undo()
        {
            return false;
        }

        public override bool Redo()
        {
            return false;
        }

        public override bool CanUndo()
        {
            return false;
        }

        public override bool CanRedo()
        {
            return false;
        }

        public override String RedoDescription
        {
            get { return "None"; }
        }

        public override void Flush()
        {

        }

        public override void Flush(List<Object> toRemove)
        {

        }


        /// <summary>
        /// Works only when the application implements IScriptApp; otherwise it returns false. It
        /// builds a Python document from the generated source and names it next to the current file
        /// with "-Source" added, for example dir\Demo-Source plus the Python extension, or
        /// dir\Demo-Source-1 if that name is taken. It then registers and displays the document
        /// without saving it.
        /// </summary>
        protected bool ExportToPythonDoc()
        {
            var app = MainApp.App as IScriptApp;
            if (app != null) {
                PythonDocument p = new PythonDocument(null);
                p.PythonSettings.PythonContent = GeneratePythonSourceFromCurrentUIState();
                p.PythonSettings.FileLoaded = true;

                // create a filename
                string saveAsfileDir = Path.GetDirectoryName(FileName);
                string fileNameNoExt = Path.GetFileNameWithoutExtension(FileName);
                fileNameNoExt += "-Source";

                string exportFileName = GenerateNewFileName(saveAsfileDir, fileNameNoExt, PythonDocument.FileExtension);
                p.FileName = exportFileName;

                // set the doc manager
                IScriptDocumentManager mgr = app.ScriptDocManager;
                mgr.AddScriptDocument(p);
                mgr.WindowManager.DisplayDocumentWindow(p);
                return true;
            }
            return false;
        }

        protected void viewPythonSource()
        {
            bool wasDirty = Dirty;
            // Adds a Python view the first time it is needed, then makes it the active view.
            bool hasPythonView = GetView(typeof(PythonViewSettings)) != null;
            if (!hasPythonView)
                AddView(GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Python));

            ActiveView = GetView(typeof(PythonViewSettings));
            // Switching to the Python view keeps the dirty flag as it was.
            Dirty = wasDirty;
        }

        /// <summary>
        /// Tries dir\Name.ext, then dir\Name-1.ext, dir\Name-2.ext and so on. It stops at the first
        /// name that is neither on disk nor the file name of an open script document; the
        /// open-document check ignores case.
        /// </summary>
        protected String GenerateNewFileName(String directoryName, String defaultName, String fileExtension)
        {
            List<IAppDoc> docs = ScriptDocumentManager.Instance().GetDocuments();
            List<String> reservedNames = new List<String>();
            foreach (IAppDoc doc in docs)
                reservedNames.Add(doc.FileName.ToLower());


            int i = 0;
            string testFileName;
            string currFileName;
            do
            {
                testFileName = (i == 0) ? String.Format(@"{0}\{1}{2}", directoryName, defaultName, fileExtension) : String.Format(@"{0}\{1}-{2}{3}", directoryName, defaultName, i, fileExtension);
                currFileName = testFileName.ToLower();
                i++;
            }
            while (File.Exists(testFileName) || reservedNames.Contains(currFileName));

            return testFileName;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the application does not implement IScriptApp.
        /// </summary>
        protected IScriptDocumentManager ScriptDocMgr
        {
            get
            {
                return ((IScriptApp)MainApp.App).ScriptDocManager;
            }
        }
    }

}
