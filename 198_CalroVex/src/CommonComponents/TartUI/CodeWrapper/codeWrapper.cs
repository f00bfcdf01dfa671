/*
 * Manages one program file in three forms: ISE source, compiled ISI binary and VMB. Open chooses a
 * loader from the file extension. Compile parses the sibling .ISE with FileOpList and records its
 * errors; on success it writes the binary, reloads it, builds and saves a VMT, then loads the
 * .vmb. A FileSystemWatcher on the open file starts a one-shot one-second timer, whose handler
 * either queues a Reload command on a locked stack or raises OnFileChange. Queued commands run
 * only when a caller invokes PopCmd, on that caller's thread, and OnSourceChanged is raised at
 * each load stage and on Flush.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Timers;
using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.Variables;
using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI.CodeWrapper
{
    public class codeWrapper : ICodeWrapper
    {
        /// <summary>
        /// Index 0 ("ISE") is the extension newFileName gives to generated names.
        /// </summary>
        public static string[] ISEFileExtensions = { "ISE", "ISI", "VMB" };

        private string fileName;
        protected string lastDirectory;
        /// <summary>
        /// Prefix for generated names, for example ISECode1.ISE.
        /// </summary>
        private const string baseName = "ISECode";
        /// <summary>
        /// Only New sets this to true, and since the field is private it then stays true for the
        /// life of the object.
        /// </summary>
        private bool forceSaveAs;
        FileSystemWatcher fileWatcher;
        System.Timers.Timer fileChngTimer;
        /// <summary>
        /// Milliseconds of the one-shot timer. Watcher events that arrive while the timer is
        /// already running do not start it again, so a burst of writes produces one Elapsed about a
        /// second after the first event.
        /// </summary>
        const double fileChngInterval = 1000;
        #region ICodeWrapper Members

        public delegate void FileChanged(ICodeWrapper cw, codeWrapEventArgs args);
        public delegate void SourceChanged(ICodeWrapper cw, codeWrapEventArgs args);
        public delegate void SetSourceLineError(int lineNumber, CodeError error);

        bool readOnly;
        IVarDefDictionary variables;

        /// <summary>
        /// LIFO, so the most recently pushed command runs first. It is filled from the timer thread
        /// and drained by whoever calls PopCmd, which is why every access goes through
        /// cmdStackLock.
        /// </summary>
        readonly Stack<CodeWrapInternalCmdId> cmdStack = new Stack<CodeWrapInternalCmdId>();
        readonly object cmdStackLock = new object();

        /// <summary>
        /// Does not create the file watcher, but Open and Save use it, so initFileWatcher must run
        /// before either is called.
        /// </summary>
        public codeWrapper()
        {
        }

        /// <summary>
        /// The watcher is created here but stays disabled until Open points it at a file.
        /// </summary>
        public codeWrapper(IPreferences p)
        {
            Prefs = p;

            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, "codeWrapper initialized");
            initFileWatcher();
            forceSaveAs = false;
        }

        protected virtual void loadSettings()
        {
        }

        public virtual bool SaveSettings()
        {
            return true;
        } 
        /// <summary>
        /// Read when the change timer fires. True queues a Reload command; false raises
        /// OnFileChange instead.
        /// </summary>
        public bool AutoReload { get; set; }
        
        public bool ForceSaveAs
        {
            get
            {
                return forceSaveAs;
            }
        }
        /// <summary>
        /// Set by setFileWatcher. Watcher events are ignored while this is false.
        /// </summary>
        public bool SourceChangeArmed { get; set; }
        public bool ReadOnly
        {
            get { return readOnly; }
        }
        public event FileChanged OnFileChange;
        public event SourceChanged OnSourceChanged;
        public event SourceChanged OnSave;
        public event SetSourceLineError OnSetErrorLine;
        public IVarDefDictionary Variables
        {
            get
            {
                return variables;
            }
        }

        /// <summary>
        /// The generated name does not exist yet, so Open marks it writable and openSource loads
        /// empty text.
        /// </summary>
        public bool New()
        {
            Flush();
            forceSaveAs = true;
            return Open(newFileName());
        }
        /// <summary>
        /// Returns false for a missing or unrecognised extension, yet still records the directory
        /// and watches the file. The extension is upper-cased, so "prog.isi" becomes "ISI", calls
        /// openCompiled and sets baseType to Compiled.
        /// </summary>
        public bool Open(string fName)
        {
            bool ret = false;
            fileName = fName;
            if (File.Exists(fileName))
            {
                FileAttributes fa = File.GetAttributes(fileName);
                readOnly = (fa & FileAttributes.ReadOnly) != 0;
            }
            else
            {
                readOnly = false;
            }
            // Path without extension, used to build the sibling .ISE, .ISI and .vmb names.
            FileRoot = Path.ChangeExtension(fileName, null);
            string ext = Path.GetExtension(fileName);
            // For a name with no extension, GetExtension returns an empty string, not null, so
            // empty is skipped as well as null.
            if (!string.IsNullOrEmpty(ext))
            {
                // Drops the leading dot that GetExtension includes.
                ext = ext.Substring(1).ToUpper();
                if (ext == "ISE")
                {
                    // openSource sets baseType itself.
                    ret = openSource(fileName);
                }
                else if (ext == "ISI")
                {
                    ret = openCompiled(fileName);
                    baseType = CodeType.Compiled;
                }
                else if (ext == "VMB")
                {
                    ret = openVMB(fileName);
                    baseType = CodeType.VMB;
                }
            }

            // Remembered so newFileName creates new files in the last-used folder.
            lastDirectory = Path.GetDirectoryName(fileName);
            setFileWatcher(fileName);
            return ret;
        }
        /// <summary>
        /// OnSave is raised before the write, so any change a handler makes to Source is included
        /// in what is written.
        /// </summary>
        public bool Save()
        {
            if (HasSource)
            {
                if (OnSave != null)
                    OnSave(this, new codeWrapEventArgs(CodeType.Source));
                saveSource();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Always parses the .ISE beside FileRoot, whichever file was opened. Returning true means
        /// a compile was attempted, not that it succeeded; check HasErrors for that.
        /// </summary>
        public bool Compile()
        {
            if (HasSource)
            {
                string fName = Path.ChangeExtension(FileRoot, "ISE");
                FileOpList list = new FileOpList(fName);
                // Variables come from the OpFactory singleton after parsing.
                variables = OpFactory.Instance.Variables;
                Trace.WriteLine(OpFactory.Instance.Variables.Count);
                SourceErrors = list.Errors;
                // Raised even when the error dictionary is empty.
                if (OnSourceChanged != null)
                    OnSourceChanged(this, new codeWrapEventArgs(CodeType.Errors));

                if (!HasErrors)
                {
                    IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, "No Errors");
                    // The order matters: SaveBinary writes the ISI, openCompiled loads it into
                    // BinOpFile, saveVMBFile builds the VMT from BinOpFile, and openVMB loads the
                    // file just written.
                    list.SaveBinary();
                    openCompiled();
                    saveVMBFile();
                    openVMB();
                }
                else
                {
                    dumpErrors();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true whatever Open and Compile report.
        /// </summary>
        public bool Reload()
        {
            Open(fileName);
            Compile();
            
            return true;
        }

        /// <summary>
        /// Clears loaded content, variables and errors, but leaves fileName, FileRoot, DirtySource
        /// and the watcher unchanged.
        /// </summary>
        public void Flush()
        {
            baseType = CodeType.Null;
            hasVMB = hasSource = hasBinOps = false;
            source = null;
            variables = null;
            SourceErrors = null;
            binOpFile = null;
            vmtFile = null;
            if (OnSourceChanged != null)
                OnSourceChanged(this,
                                new codeWrapEventArgs(CodeType.Null));
        }
        public bool HasSource
        {
            get { return hasSource; }
        }

        /// <summary>
        /// Set by the Source setter when the text changes, and cleared by openSource and
        /// saveSource.
        /// </summary>
        public bool DirtySource { get; set; }

        public bool HasBinOps
        {
            get
            {
                return hasBinOps;
            }
        }

        public bool HasVMB
        {
            get { return hasVMB; }
        }

        bool hasSource;
        bool hasBinOps;
        bool hasVMB;
        string source;
        public string Source
        {
            get { return source; }
            set
            {
                // Compares by value, so assigning identical text leaves DirtySource unchanged.
                if (source != value)
                    DirtySource = true;
                source = value;
            }
        }

        public Dictionary<int, List<CodeError>> SourceErrors;

        public Dictionary<int, List<CodeError>> Errors
        {
            get
            {
                return SourceErrors;
            }
        }

        /// <summary>
        /// Sets a source line to have the specified error.
        /// </summary>
        /// <param name="srcLine">Source line to be marked with the error.</param>
        /// <param name="error">Error type to mark the line with.</param>
        /// <returns>Always false.</returns>
        public bool SetErrorLine(int srcLine, CodeError error)
        {
            if (OnSetErrorLine != null)
                OnSetErrorLine(srcLine, error);
            return false;
        }

        /// <summary>
        /// The opened ISE file, or null if no file is opened.
        /// </summary>
        public IISEBinFile BinOpFile
        {
            get
            {
                return binOpFile;
            }
        }

        /// <summary>
        /// A null dictionary, which is the state before any compile or after Flush, counts as no
        /// errors.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (Errors == null)
                    return false;
                return Errors.Count != 0;
            }
        }

        IISEBinFile binOpFile;
        /// <summary>
        /// Called only when HasErrors is true, so Errors is non-null here. Each error is traced
        /// with its line number and OpFactory's text for it.
        /// </summary>
        private void dumpErrors()
        {
            foreach (int lineNum in Errors.Keys)
            {
                List<CodeError> lst = Errors[lineNum];
                foreach (CodeError error in lst)
                {
                    string str = OpFactory.Instance.CodeErrStr(error);
                    IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CompError,
                                   string.Format("Error line {0} : {1}", lineNum, str));
                }
            };
        }
        public string FileRoot { get; set; }
        private CodeType baseType;
        public CodeType BaseType
        {
            get
            {
                return baseType;
            }
        }

        public IPreferences Prefs { get; set; }

        IVMTFile vmtFile;
        public IVMTFile VMT
        {
            get { return vmtFile; }
        }

        /// <summary>
        /// Needs BinOpFile to be loaded, since the record list is built from it.
        /// </summary>
        private bool saveVMBFile()
        {
            IslRecordList lst = new IslRecordList(BinOpFile);
            IVMTFile vmt = new VMTFile(lst);
            return vmt.Save();
        }
        bool openSource(string fName)
        {
            // A missing file gives empty source, which is how New opens a file that has not been
            // saved yet.
            Source = File.Exists(fName) ? File.ReadAllText(fName) : "";

            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, string.Format("openSource({0})", fName));
            baseType = CodeType.Source;
            hasSource = true;
            if (OnSourceChanged != null)
                OnSourceChanged(this, new codeWrapEventArgs(CodeType.Source));
            // Cleared after assigning Source, because the setter has just marked the text dirty.
            DirtySource = false;
            return true;
        }

        /// <summary>
        /// Returns true whatever the inner call reports.
        /// </summary>
        bool openCompiled()
        {
            string fName = Path.ChangeExtension(FileRoot, "ISI");
            openCompiled(fName);
            return true;
        }
        bool openCompiled(string fName)
        {
            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, string.Format("openCompiled({0})", fName));
            
            binOpFile = new ISEBinFile(fName);
            hasBinOps = true;
            
            if (OnSourceChanged != null)
            {
                OnSourceChanged(this, new codeWrapEventArgs(CodeType.Compiled));
            }
            return true;
        }
        bool openVMB()
        {
            // ChangeExtension accepts the extension with or without a dot, so this yields
            // root.vmb.
            string fName = Path.ChangeExtension(FileRoot, ".vmb");
            return openVMB(fName);
        }
        protected virtual bool openVMB(string fName)
        {
            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, string.Format("openVMB({0})", fName));

            vmtFile = VMTFile.LoadFileBinary(fName);
            // HasVMB reflects whether the load returned an object.
            hasVMB =  (vmtFile != null);

            if (OnSourceChanged != null)
            {
                OnSourceChanged(this, new codeWrapEventArgs(CodeType.VMB));
            }
            return hasVMB;
        }
        /// <summary>
        /// Turns watching off during the write so this object's own save does not trigger a reload
        /// or change notice, then restores the earlier state rather than forcing it on.
        /// </summary>
        bool saveSource()
        {
            bool bFileWatchState = fileWatcher.EnableRaisingEvents;
            fileWatcher.EnableRaisingEvents = false;

            string fName = Path.ChangeExtension(FileRoot, "ISE");
            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, string.Format("saveSource({0})", fName));
            File.WriteAllText(fName, Source);
            DirtySource = false;
            fileWatcher.EnableRaisingEvents = bFileWatchState;
            return true;
        }

        /// <summary>
        /// The watcher starts disabled. AutoReset false makes each Start produce one Elapsed.
        /// </summary>
        protected void initFileWatcher()
        {
            fileWatcher = new FileSystemWatcher();
            fileWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.Size;
            fileWatcher.Changed += onFileWatcherChanged;
            fileWatcher.Renamed += onFileWatcherRename;
            fileWatcher.EnableRaisingEvents = false;
            fileChngTimer = new System.Timers.Timer(fileChngInterval);
            fileChngTimer.Elapsed += fileChngTimer_Elapsed;
            fileChngTimer.AutoReset = false;
        }
        /// <summary>
        /// Watches only the open file, by setting Filter to its bare name within its directory.
        /// </summary>
        private void setFileWatcher(string fName)
        {
            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, "setFileWatcher : Thread: " + Thread.CurrentThread.GetHashCode().ToString());
            string fn = Path.GetFileName(fName);
            string dirName = Path.GetDirectoryName(fName);
            fileWatcher.Path = dirName;
            fileWatcher.Filter = fn;
            fileWatcher.EnableRaisingEvents = true;
            SourceChangeArmed = true;
        }
        /// <summary>
        /// Ignored when OnFileChange has no subscriber, even if AutoReload is set.
        /// </summary>
        private void onFileWatcherRename(object s, RenamedEventArgs e)
        {
            if (OnFileChange != null && SourceChangeArmed)
                fileChngTimer.Start();
        }
        /// <summary>
        /// Same rule as the rename handler: no OnFileChange subscriber means no reload either.
        /// </summary>
        private void onFileWatcherChanged(object s, FileSystemEventArgs e)
        {
            if (OnFileChange != null && SourceChangeArmed)
                fileChngTimer.Start();
        }

        /// <summary>
        /// With no SynchronizingObject set, System.Timers.Timer runs this on a thread-pool thread,
        /// so OnFileChange is raised there and Reload is only queued.
        /// </summary>
        private void fileChngTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (AutoReload)
                PushCmd(CodeWrapInternalCmdId.Reload);
            else if (OnFileChange != null)
                OnFileChange(this, new codeWrapEventArgs(BaseType));
        }
        public bool HasPendingCmd()
        {
            bool ret;
            lock(cmdStackLock)
            {
                ret = cmdStack.Count != 0;
            }
            return ret;
        }

        public void PushCmd(CodeWrapInternalCmdId id)
        {
            IseLifeLine.Notify(IseLifeLine.IseInfoMsg.Info, "PushCmd: " + id.ToString());
            lock(cmdStackLock)
            {
                cmdStack.Push(id);
            }
        }
        /// <summary>
        /// Runs at most one command per call, on the caller's thread, and returns whether one ran.
        /// Null stands for an empty stack, so a pushed Null is popped and then dropped.
        /// </summary>
        public bool PopCmd()
        {
            CodeWrapInternalCmdId id;
              lock(cmdStackLock)
            {
                id =  cmdStack.Count > 0 ? cmdStack.Pop() : CodeWrapInternalCmdId.Null;
            }
            if (id != CodeWrapInternalCmdId.Null)
            {
                IseLifeLine.Notify(IseLifeLine.IseInfoMsg.CodeWrap, "PopCmd: " + id.ToString() + " Thrd: " + Thread.CurrentThread.GetHashCode().ToString());
                doCommand(id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ids with no case here are popped and silently ignored.
        /// </summary>
        private void doCommand(CodeWrapInternalCmdId id)
        {
            switch (id)
            {
                case CodeWrapInternalCmdId.Compile:
                    Compile();
                    break;
                case CodeWrapInternalCmdId.Flush:
                    Flush();
                    break;
                case CodeWrapInternalCmdId.Reload:
                    Reload();
                    break;
                case CodeWrapInternalCmdId.Save:
                    Save();
                    break;
            }
        }

        /// <summary>
        /// Returns the first unused ISECodeN.ISE, counting up from 1 in lastDirectory, which
        /// defaults to the user's Personal folder. If ISECode1.ISE and ISECode2.ISE exist, the
        /// result is ISECode3.ISE.
        /// </summary>
        private string newFileName()
        {
            if(lastDirectory == null)
                lastDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            int i = 1;
            string pathName;
            do
            {
                // This local shadows the fileName field, so the field is not changed here.
                string fileName = string.Format("{0}{1}.{2}", baseName, i++, ISEFileExtensions[0]);
                pathName = Path.Combine(lastDirectory , fileName);
            } while (File.Exists(pathName));
            return pathName;
        }

        #endregion
    }
}
