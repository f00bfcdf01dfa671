using System;
using System.Collections.Generic;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode.BinOp;
using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    // not a flag enum, use int to set which
    public enum CodeType
    {
        /// <summary>
        /// Values are plain numbers, not bits, so combining them with OR yields another member or a
        /// value that is not defined.
        /// </summary>
        Null = 0,
        Source = 1,
        Compiled = 2,
        Errors = 3,
        VMB = 4
    }

    public enum CodeWrapInternalCmdId
    {
        /// <summary>
        /// Null is 0, the default, meaning no command.
        /// </summary>
        Null = 0,
        Save,
        Flush,
        Compile,
        Reload
    }

    public interface ICodeWrapper
    {
        /// <summary>
        /// File root used when opening and saving the wrapped code.
        /// </summary>
        string FileRoot
        {
            get;
            set;
        }

        // Read only if the wrapper represents read only resource
        bool ReadOnly
        {
            get;
        }

        
        // Forces the wrapper to prompt for filename on save
        //  if a source is loaded (File->Save As menu item uses this)
        bool ForceSaveAs
        {
            get;
        }

        /// <summary>
        /// Says which CodeType this wrapper holds at its base.
        /// </summary>
        CodeType BaseType
        {
            get;
        }

        /// <summary>
        /// Each bool result reports whether the operation succeeded.
        /// </summary>
        bool SaveSettings();
        bool Open(string fileName);
        bool Save();

        /// <summary>
        /// Forces saving of the document with possibility of recompilation
        /// </summary>
        void Flush();
        /// <summary>
        /// Compiles the source into the Bin ops.  It is important to note that the variables are NOT handled, just Bin OPs
        /// </summary>
        /// <returns>returns true if there are no errors</returns>
        bool Compile();

        /// <summary>
        /// Reloads the source.
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// Does a File -> New "File"
        /// </summary>
        bool New();


        /// <summary>
        /// For source auto reload/compile after a change
        /// </summary>
        bool AutoReload
        {
            get;
            set;
        }

        /// <summary>
        /// This will be true externally if a change to a source changed
        /// basebin. It is up to the code outside to check this
        /// </summary>
        /// <remarks>Marked as dirty by compilation</remarks>

        bool SourceChangeArmed
        {
            get;
            set;
        }

        /// <summary>
        /// This is meant to be an external notification that the source has changed.
        /// </summary>
        bool DirtySource
        {
            get;
            set;
        }
        bool HasSource
        {
            get;
        }
        string Source
        {
            get;
            set;
        }

        /// <summary>
        /// Errors are grouped by an int key, with a list of errors for each key.
        /// </summary>
        Dictionary<int, List<CodeError>> Errors
        {
            get;
        }
        /// <summary>
        /// Compile handles bin ops only, so these variables are not refreshed by compiling.
        /// </summary>
        IVarDefDictionary Variables
        {
            get;
        }

        // Compiled, not loaded etc
        bool HasErrors
        {
            get;
        }
        /// <summary>
        /// True once compiled bin ops are available in BinOpFile.
        /// </summary>
        bool HasBinOps
        {
            get;
        }

        // Get compiled bin
        IISEBinFile BinOpFile
        {
            get;
        }

        IPreferences Prefs
        {
            get;
            set;
        }
        /// <summary>
        /// Sets an error on the bin op mapped to a line of its source.  The base code wrapper does nothing, but the tart uses this
        /// </summary>
        /// <param name="srcLine">source line in the source file</param>
        /// <param name="error">Set error in a given source line.  </param>
        /// <returns></returns>
        bool SetErrorLine(int srcLine, CodeError error);

        /// <summary>
        /// Raised when an error is set on a source line; the delegate type is declared on
        /// codeWrapper.
        /// </summary>
        event CalroVex.CommonComponents.TartUI.G3.CodeWrapper.codeWrapper.SetSourceLineError OnSetErrorLine;


        // Vmb based
        bool HasVMB
        {
            get;
        }
        // Get the VMT
        IVMTFile VMT
        {
            get;
        }

        /// <summary>
        /// Queues an internal command (save, flush, compile, reload) to be run later instead of at
        /// once.
        /// </summary>
        void PushCmd(CodeWrapInternalCmdId cmd);

        /// Flags for pending command
        bool HasPendingCmd();

        /// Pops pending command
        bool PopCmd();
    }
}
