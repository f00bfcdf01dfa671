// The build step that makes the ARES test-script libraries (ISECode.res beside the program, G3/ISECode.res) from
// the stand-in library's ISL text (stubs/ISECode/G2/*.isl, stubs/ISECode/G3/*.isl): CalroVex.csproj builds and
// runs it once the library is compiled. Each text file is compiled by the tree's own ISL compiler (FileOpList, with
// ISL.targ and VarGuid.targ beside this program) into its .isi, and the .isi files are packed as the script
// linkers' loadResources reads them: byte arrays keyed by file name (lower-case .isi) and a string holding a
// tick-count stamp (the newest text file's write time), which tells the linker when to unpack the library again.
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Utils;

static class IseCodePack
{
    /// <summary>Arguments: pairs of a text folder and the resource file made from it. 1 when a file fails to compile.</summary>
    static int Main(string[] args)
    {
        MainApp.App = new PackApp();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string[] files = Directory.Exists(args[i]) ? Directory.GetFiles(args[i], "*.isl").OrderBy(f => f).ToArray() : new string[0];
            string work = Path.GetDirectoryName(Path.GetFullPath(args[i + 1]));
            Directory.CreateDirectory(work);
            using (ResourceWriter w = new ResourceWriter(args[i + 1]))
            {
                foreach (string file in files)
                {
                    // Compiled in the output folder, where SaveBinary writes the .ISI beside its source.
                    string source = Path.Combine(work, Path.GetFileName(file));
                    File.Copy(file, source, true);
                    FileOpList isl = new FileOpList(source);
                    if (isl.FileError != CodeError.None || isl.HasErrors || !isl.SaveBinary())
                    {
                        Console.Error.WriteLine("{0}: error: {1}", file, isl.FileError != CodeError.None ? isl.FileError.ToString() : string.Join("; ", isl.ErrorStrings()));
                        return 1;
                    }
                    w.AddResource(Path.GetFileNameWithoutExtension(file).ToLowerInvariant() + ".isi", File.ReadAllBytes(Path.ChangeExtension(source, "ISI")));
                }
                long stamp = files.Length == 0 ? 0 : files.Max(f => File.GetLastWriteTimeUtc(f).Ticks);
                w.AddResource("Stamp", stamp.ToString());
            }
        }
        return 0;
    }

    /// <summary>The main application as the compiler asks it: the preferences' program folder is this program's.</summary>
    sealed class PackApp : IMainApp
    {
        public Form MainForm => null;
        public IPreferences Prefs { get; } = new Preferences(null, Path.GetTempPath(), Path.GetTempPath());
        public UserLevels UserLevel => UserLevels.Normal;
        public IGuardian Guardian { get; set; }
        public bool GuardianCanCalibrate => false;
        public IClientScheduler IdleScheduler => null;
        public bool IsShuttingDown { get; set; }
        public bool InBatchAnalysis { get; set; }
        public bool InvokeRequiredForUI => false;
        public void BeginInvokeForUI(Delegate method, params object[] args) => method.DynamicInvoke(args);
        public void InvokeForUI(Delegate method, params object[] args) => method.DynamicInvoke(args);
        public TResult InvokeForUI<TResult>(Func<TResult> func) => func();
        public TResult BeginInvokeForUI<TResult>(Func<TResult> func) => func();
        public string GetCurrentUserName() => Environment.UserName;
        public AppType AppType => AppType.Other;
        public void CloseApp() { }
        public event EventHandler ApplicationClosing { add { } remove { } }
    }
}
