using System.Diagnostics;
using System.IO;
using System.Linq;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.ISLRecords;

namespace CalroVex.Vmb.ToolFactory
{
    /// <summary>
    /// This tool creates .vmb files from the .tri, .mdi, .dri and other IslRecordList files.
    /// </summary>
    public sealed class IslCodeTool : IslLinker, IIslCodeTool
    {
        public IslCodeTool(string dirName)
        {
            directoryString = dirName;
            if (System.IO.Directory.Exists(dirName))
            {
                // The file list is filled once here, so files added to the folder later are not
                // seen by this instance.
                addFiles(new DirectoryInfo(directoryString));
            }
            else
            {
                // A missing folder is only traced; the tool stays empty and BuildVMBFiles then
                // does nothing.
                Trace.TraceError(" IslCodeTool() : Directory " + dirName + " does not exist");
            }
        }
        /// <summary>
        /// This method will check VMB files in directory vs. the source .tri/.mdi files and create .vmb files.
        /// </summary>
        public void BuildVMBFiles(InstrumentType instrType, bool bForce)
        {
            // A forced build rewrites every binary whatever its timestamp; otherwise only stale or
            // missing ones are rebuilt.
            if (bForce)
            {
                foreach (var r in this)
                {
                    forceFile(instrType, r);
                }
            }
            else
            {
                foreach (var r in this)
                {
                    checkFile(instrType, r);
                }
            }
        }

        /// <summary>
        /// Check to see if a .vmb file exists and if that .vmb file is up to date with the source file.
        /// If the .vmb file is not up to date, create a new one.
        /// </summary>
        private bool checkFile(InstrumentType instrType,IIslRecordList r)
        {
            string triName = r.FileName;
            // The binary sits beside its source with the same name, e.g. "a.tri" becomes "a.vmb".
            string vmbName = Path.ChangeExtension(r.FileName, ".vmb");

            bool bDone = false;
            // The binary is rebuilt when it is missing or when the source was written after it;
            // equal timestamps count as up to date.
            if (!File.Exists(vmbName))
                bDone = true;
            else if (File.GetLastWriteTime(triName) > File.GetLastWriteTime(vmbName))
                bDone = true;

            if (bDone)
            {
                VMTFile vf = new VMTFile(r);
                // The instrument type must be set before Save so the written file carries it.
                vf.InstrType = instrType;
                vf.Save();
            }

            return bDone;
        }
        /// <summary>
        /// This method will create a .vmb file with the contents of the IslRecordList object no matter if the .vmb file's date stamp is up to date or not.
        /// </summary>
        private bool forceFile(InstrumentType instrType,IIslRecordList r)
        {
            VMTFile vf = new VMTFile(r);
            vf.InstrType = instrType;
            return vf.Save();
        }
    }
}
