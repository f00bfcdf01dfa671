/*
 * Builds a .vmb file next to each ISL record list the tool enumerates. It can rebuild every file,
 * or only those whose .vmb is missing or older than the source. The constructor stores the
 * directory and, if that directory exists, creates a file group and passes the directory to
 * addFiles. BuildVMBFiles then walks the tool's own enumeration.
 */
using System.Diagnostics;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Vmb.ToolFactory
{
    /// <summary>
    /// IslCodeTool provides a list of ISL record lists
    /// </summary>
    public sealed class IslCodeTool : IslLinker, IIslCodeTool
    {
        /// <summary>
        /// Creates an IslCodeTool class
        /// </summary>
        /// <param name="dirName">string - name of the directory holding the ISL files</param>
        public IslCodeTool(string dirName)
        {
            // This is stored before the existence check. If the folder is missing, no file group
            // is created, no files are added and only a trace error is written.
            directoryString = dirName;
            if (System.IO.Directory.Exists(dirName))
            {
                this.fg = new ISLFileGroup(Directory, false);
                this.addFiles(new DirectoryInfo(Directory));
            }
            else
                Trace.TraceError(" IslCodeTool() : Directory " + dirName + " does not exist");
        }
        #region IIslCodeTool Members
        public void BuildVMBFiles(InstrumentGeneral.InstrumentType instrType, bool bForce)
        {
            // Forcing rebuilds every record list. Otherwise only stale outputs are rebuilt. The
            // per-file results are ignored.
            if (bForce)
            {
                foreach (IIslRecordList r in this)
                    forceFile(instrType, r);
            }
            else
            {
                foreach (IIslRecordList r in this)
                    checkFile(instrType, r);
            }
        }

        ISLFileGroup fg;

        #endregion

        private bool checkFile(InstrumentGeneral.InstrumentType instrType, IIslRecordList r)
        {
            string rName = r.FileName;
            // The output keeps the source path and changes only the extension, so dir\a.isl
            // becomes dir\a.vmb.
            string vmtName = Path.ChangeExtension(r.FileName, ".vmb");
            bool bRebuilt = false;
            if (!File.Exists(vmtName))
                bRebuilt = true;
            else
            {
                // Equal timestamps count as up to date, so a rebuild happens only when the source
                // is strictly newer.
                if (File.GetLastWriteTime(rName) > File.GetLastWriteTime(vmtName))
                    bRebuilt = true;
            }

            if (bRebuilt)
            {
                VMTFile vmt = new VMTFile(r);
                vmt.InstrType = instrType;
                vmt.Save();
            }

            return bRebuilt;
        }

        /// <summary>
        /// Rebuilds with no timestamp check and returns the result of Save.
        /// </summary>
        private bool forceFile(InstrumentGeneral.InstrumentType instrType, IIslRecordList r)
        {
            VMTFile vmt = new VMTFile(r);
            vmt.InstrType = instrType;
            return vmt.Save();
        }

    }
}
