/*
 * Menu command names held as string constants, each equal to its own identifier. The script
 * command consumers match them against MenuItemWrapper.MenuCmd in their switch statements.
 */
namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// Being const, these names can serve as case labels.
    /// </summary>
    public class ScriptMenuCmd
    {
        /// <summary>
        /// The two load commands create a new debug host, and Run, Break, Stop, Step and Resume act
        /// on that host.
        /// </summary>
        public const string ScriptLoadRun = "ScriptLoadRun";
        public const string ScriptLoadDebug = "ScriptLoadDebug";
        public const string ScriptRun = "ScriptRun";
        public const string ScriptBreak = "ScriptBreak";
        public const string ScriptStop = "ScriptStop";
        public const string ScriptStep = "ScriptStep";
        public const string ScriptResume = "ScriptResume";
        /// <summary>
        /// The three Show commands toggle tool windows by control name.
        /// </summary>
        public const string ScriptShowCodeView = "ScriptShowCodeView";
        public const string ScriptShowVariables = "ScriptShowVariables";
        public const string ScriptShowOutput = "ScriptShowOutput";
        /// <summary>
        /// Flips the script handler's Enable flag, which gates idle-tick event scripts.
        /// </summary>
        public const string ScriptToggleEvents = "ScriptToggleEvents";
        public const string ScriptEventStop = "ScriptEventStop";
        /// <summary>
        /// While DisableUI is on, this item is shown only with dev tools enabled.
        /// </summary>
        public const string ScriptEnableUI = "ScriptEnableUI"; // Script reenables UI when idle.
        public const string ScriptDisableUI = "ScriptDisableUI"; // Script disables UI when idle.
        public const string ScriptRibbon = "ScriptRibbon";
        /// <summary>
        /// ExportPyFile, ShowPython, CreatePackage and PackageExtract are always hidden by the
        /// consumer.
        /// </summary>
        public const string ScriptExportPyFile = "ScriptExportPyFile";
        public const string ScriptExportPackage = "ScriptExportPackage";
        /// <summary>
        /// The file commands are passed to the script document manager.
        /// </summary>
        public const string ScriptFileNew = "ScriptFileNew";
        public const string ScriptFileClose = "ScriptFileClose";
        public const string ScriptFileCloseAll = "ScriptFileCloseAll";
        public const string ScriptFileOpen = "ScriptFileOpen";
        public const string ScriptExampleOpen = "ScriptExampleOpen";
        public const string ScriptFileSave = "ScriptFileSave";
        public const string ScriptFileSaveAs = "ScriptFileSaveAs";
        public const string ScriptFileSaveAll = "ScriptFileSaveAll";
        public const string ScriptFileOpenPython = "ScriptFileOpenPython";
        public const string ScriptSaveAsBlockly = "ScriptSaveAsBlockly";
        public const string ScriptSaveAsPython = "ScriptSaveAsPython";
        public const string ScriptShowPython = "ScriptShowPython";
        public const string ScriptCreatePackage = "ScriptCreatePackage";
        public const string ScriptPythonNew = "ScriptPythonNew";
        public const string ScriptShowDevTools = "ScriptShowDevTools";
        public const string ScriptPackageExtract = "ScriptPackageExtract";
        public const string OpenScriptLocation = "OpenScriptLocation";
    }
}
