/*
 * Linker over the script library folder given at construction.
 */
using CalroVex.ISLCode.ISLRecords;

namespace CalroVex.AresLog.AresLogControls
{
    public class ScriptLinker : IslLinker
    {
        public ScriptLinker(string dirName) : base(dirName) { }
    }
}
