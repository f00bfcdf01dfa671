/*
 * Holds the IMacroManager shared by the process, an IseMacroManager unless replaced.
 */
namespace CalroVex.Utils
{
    public static class MacroManager
    {
        public static IMacroManager MacroMgr { get; set; } = new IseMacroManager();
    }
}
