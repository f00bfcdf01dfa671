/*
 * Produces ordered ProcessStartInfo candidates for running a verification script with Python 3.12,
 * so a caller can try each until one starts. EnumeratePythonCommandLines fixes the order for both
 * public enumerators: an executable pinned by environment variable, the registered 3.12 install,
 * 3.12 executables on PATH, then py/python names that the OS resolves. The public enumerators wrap
 * those command lines either with a hidden console and redirected output or, on Windows, with a
 * visible console through a generated .cmd file that pauses and then deletes itself. Everything is
 * lazy: registry, file and PATH probes run only as far as the caller iterates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Resolves the CPython **3.12** executable used to run REST API verification scripts
    /// (registry <c>PythonCore\3.12</c> install path, <c>PATH</c>, then launcher shims).
    /// </summary>
    public static class TriosBundledPython312Resolver
    {
        /// <summary>Optional full path to <c>python.exe</c> for Python 3.12; tried before all discovery below.</summary>
        public const string TriosPython312ExeEnvironmentVariable = "TRIOS_PYTHON312_EXE";

        /// <summary>
        /// Full path to <c>python.exe</c> in the registered 3.12 install directory, or null if not installed (Store or missing).
        /// </summary>
        public static bool TryGetPython312ExecutablePath(out string pythonExePath)
        {
            // The registry lookup already required python.exe in that folder; the existence check
            // is repeated on the combined path.
            pythonExePath = null;
            if (!TryGetPython312InstallDirectory(out string dir))
            {
                return false;
            }

            string candidate = Path.Combine(dir, "python.exe");
            if (!File.Exists(candidate))
            {
                return false;
            }

            pythonExePath = candidate;
            return true;
        }

        /// <summary>
        /// Directory of the registered 3.12 install, or null.
        /// </summary>
        public static bool TryGetPython312InstallDirectory(out string directory)
        {
            // Rejects Store installs under WindowsApps and folders that no longer exist. Trailing
            // separators are trimmed, so the returned directory never ends with a slash.
            directory = null;
            string fromRegistry = GetInstallPathFromRegistry();
            if (string.IsNullOrWhiteSpace(fromRegistry))
            {
                return false;
            }

            fromRegistry = fromRegistry.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (IsWindowsStorePythonPath(fromRegistry))
            {
                return false;
            }

            if (!Directory.Exists(fromRegistry))
            {
                return false;
            }

            directory = fromRegistry;
            return true;
        }

        /// <summary>
        /// Tries Python executables in order: <see cref="TriosPython312ExeEnvironmentVariable"/>, registry 3.12
        /// <c>python.exe</c>, 3.12 binaries on <c>PATH</c>, then Windows <c>py.exe</c>/<c>python.exe</c> shims.
        /// Each candidate has a hidden console and redirected output.
        /// </summary>
        public static IEnumerable<ProcessStartInfo> EnumerateRestApiVerificationPythonLaunchCandidates(
            string scriptPath,
            string reportPath,
            string workingDirectory)
        {
            // Each yield builds a new ProcessStartInfo, so a caller can modify one without
            // affecting later candidates.
            foreach ((string exePathOrShim, string arguments) in EnumeratePythonCommandLines(scriptPath, reportPath))
            {
                yield return new ProcessStartInfo
                {
                    FileName = exePathOrShim,
                    Arguments = arguments,
                    WorkingDirectory = workingDirectory,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
            }
        }

        /// <summary>
        /// Same candidate order as <see cref="EnumerateRestApiVerificationPythonLaunchCandidates"/>; on Windows each
        /// pick is first tried as <c>cmd.exe /c</c> on a small batch file, then as a direct start, both with a visible
        /// console window and without redirected output.
        /// </summary>
        public static IEnumerable<ProcessStartInfo> EnumerateRestApiVerificationPythonVisibleConsoleCandidates(
            string scriptPath,
            string reportPath,
            string workingDirectory)
        {
            // Off Windows, the hidden candidates are reused and switched to a visible console with
            // unredirected output. This is safe because each one is a fresh instance.
            if (!IsWindows())
            {
                foreach (ProcessStartInfo baseInfo in EnumerateRestApiVerificationPythonLaunchCandidates(
                    scriptPath,
                    reportPath,
                    workingDirectory))
                {
                    baseInfo.RedirectStandardOutput = false;
                    baseInfo.RedirectStandardError = false;
                    baseInfo.CreateNoWindow = false;
                    yield return baseInfo;
                }

                yield break;
            }

            foreach ((string exePathOrShim, string arguments) in EnumeratePythonCommandLines(scriptPath, reportPath))
            {
                // Two candidates per command line: the batch host first, then a direct start. When
                // writing the batch fails it returns null, and only the direct start is yielded.
                string batchPath = TryWriteVerificationBatchFile(workingDirectory, exePathOrShim, arguments);
                if (batchPath != null)
                {
                    yield return CreateWindowsBatchHostProcessStartInfo(batchPath, workingDirectory);
                }

                yield return new ProcessStartInfo
                {
                    FileName = exePathOrShim,
                    Arguments = arguments,
                    WorkingDirectory = workingDirectory,
                    UseShellExecute = false,
                    RedirectStandardOutput = false,
                    RedirectStandardError = false,
                    CreateNoWindow = false
                };
            }
        }

        /// <summary>
        /// Ordered attempts: explicit <see cref="TriosPython312ExeEnvironmentVariable"/>, the registered install
        /// (<see cref="TryGetPython312ExecutablePath"/>), 3.12-shaped executables on <c>PATH</c>, then
        /// <c>py.exe</c>/<c>python.exe</c> shims. Paths are deduplicated by file path.
        /// </summary>
        private static IEnumerable<(string exePathOrShim, string arguments)> EnumeratePythonCommandLines(
            string scriptPath,
            string reportPath)
        {
            // Example: script C:\v\run.py and report C:\r\out.html give "C:\v\run.py" --output
            // "C:\r\out.html". The quotes keep paths with spaces as single arguments.
            string scriptArg = "\"" + scriptPath + "\" --output \"" + reportPath + "\"";
            // Resolved executables from the environment variable, registry and PATH share one
            // case-insensitive set, so the same python.exe is offered once. Shims are deduplicated
            // separately by name plus arguments.
            HashSet<string> seenResolved = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            HashSet<string> seenShim = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // A pinned path that does not point at an existing file is skipped without notice, and
            // discovery continues.
            string pinned = Environment.GetEnvironmentVariable(TriosPython312ExeEnvironmentVariable);
            if (!string.IsNullOrWhiteSpace(pinned))
            {
                string pinnedPath = TryNormalizeExistingFile(pinned.Trim());
                if (pinnedPath != null && seenResolved.Add(pinnedPath))
                {
                    yield return (pinnedPath, scriptArg);
                }
            }

            if (TryGetPython312ExecutablePath(out string fromRegistry))
            {
                if (seenResolved.Add(fromRegistry))
                {
                    yield return (fromRegistry, scriptArg);
                }
            }

            // PATH scanning runs only on Windows, since it splits on ';' and looks for .exe names.
            if (IsWindows())
            {
                foreach (string onPath in EnumeratePython312ExecutablesFromPathEnvironment())
                {
                    if (seenResolved.Add(onPath))
                    {
                        yield return (onPath, scriptArg);
                    }
                }
            }

            (string exe, string args)[] shims =
            {
                ("py.exe", "-3.12 " + scriptArg),
                ("py.exe", "-3 " + scriptArg),
                ("py", "-3.12 " + scriptArg),
                ("py", "-3 " + scriptArg),
                ("python.exe", scriptArg),
                ("python", scriptArg)
            };

            // Shims are bare names resolved when the process starts. "-3.12" asks the py launcher
            // for 3.12, "-3" accepts any 3.x, and plain python runs whatever comes first on PATH.
            // So these last candidates are not guaranteed to be 3.12.
            foreach ((string exe, string args) in shims)
            {
                // The null character separates name and arguments in the key, so different pairs
                // cannot join into the same text.
                string key = exe + "\0" + args;
                if (seenShim.Add(key))
                {
                    yield return (exe, args);
                }
            }
        }

        /// <summary>
        /// Returns the absolute path only for an existing file. A path that makes GetFullPath throw
        /// gives null.
        /// </summary>
        private static string TryNormalizeExistingFile(string path)
        {
            try
            {
                string full = Path.GetFullPath(path);
                return File.Exists(full) ? full : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>Yields existing <c>python312.exe</c> / <c>python3.12.exe</c> paths from <c>PATH</c>, or <c>python.exe</c> when it reports version 3.12.</summary>
        private static IEnumerable<string> EnumeratePython312ExecutablesFromPathEnvironment()
        {
            string pathEnv = Environment.GetEnvironmentVariable("PATH");
            if (string.IsNullOrEmpty(pathEnv))
            {
                yield break;
            }

            // Each PATH directory yields at most one executable: python312.exe before
            // python3.12.exe, and python.exe only when its version resource says 3.12.
            foreach (string part in pathEnv.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string dir;
                try
                {
                    dir = Path.GetFullPath(part.Trim());
                }
                catch
                {
                    continue;
                }

                if (!Directory.Exists(dir))
                {
                    continue;
                }

                bool foundDirect = false;
                string[] direct = { "python312.exe", "python3.12.exe" };
                foreach (string name in direct)
                {
                    string p = Path.Combine(dir, name);
                    if (File.Exists(p))
                    {
                        yield return p;
                        foundDirect = true;
                        break;
                    }
                }

                if (foundDirect)
                {
                    continue;
                }

                string standard = Path.Combine(dir, "python.exe");
                if (File.Exists(standard) && FileIsPython312(standard))
                {
                    yield return standard;
                }
            }
        }

        /// <summary>
        /// Three checks on the version resource: numeric major.minor equal to 3.12, then
        /// ProductVersion text starting "3.12." or "3.12,", then FileVersion text starting "3.12.".
        /// For example, ProductVersion "3.12.4" passes the second check even when the numeric parts
        /// are zero. Unreadable version info counts as not 3.12.
        /// </summary>
        private static bool FileIsPython312(string exePath)
        {
            try
            {
                FileVersionInfo fi = FileVersionInfo.GetVersionInfo(exePath);
                if (fi.FileMajorPart == 3 && fi.FileMinorPart == 12)
                {
                    return true;
                }

                string pv = (fi.ProductVersion ?? string.Empty).Trim();
                if (pv.StartsWith("3.12.", StringComparison.OrdinalIgnoreCase)
                    || pv.StartsWith("3.12,", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                string file = (fi.FileVersion ?? string.Empty).Trim();
                if (file.StartsWith("3.12.", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        private static bool IsWindows()
        {
            // The directory separator is a backslash only on Windows.
            return Path.DirectorySeparatorChar == '\\';
        }

        private static ProcessStartInfo CreateWindowsBatchHostProcessStartInfo(string batchFilePath, string workingDirectory)
        {
            // ComSpec normally holds the full path of the command interpreter. When it is unset,
            // cmd.exe is resolved by name.
            string comspec = Environment.GetEnvironmentVariable("ComSpec") ?? "cmd.exe";
            // With UseShellExecute off and CreateNoWindow false, the interpreter started from this
            // app gets its own visible console. /c runs the batch and then ends the interpreter.
            return new ProcessStartInfo
            {
                FileName = comspec,
                Arguments = "/c \"" + (batchFilePath ?? string.Empty).Replace("\"", "\\\"") + "\"",
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                CreateNoWindow = false
            };
        }

        /// <summary>Writes a <c>.cmd</c> under %TEMP% so <c>cmd /c</c> starts a normal (non-CreateNoWindow) console.</summary>
        private static string TryWriteVerificationBatchFile(
            string workingDirectory,
            string pythonExecutableOrName,
            string pythonArgumentsAfterCommand)
        {
            try
            {
                // GetTempFileName creates an empty .tmp file; changing the extension writes a
                // separate file, and the batch deletes both when it finishes.
                string tempFile = Path.GetTempFileName();
                string path = Path.ChangeExtension(tempFile, ".trios_rest_verify.cmd");
                // A blank working directory falls back to this process's current directory at the
                // time the batch is written.
                string wd = string.IsNullOrWhiteSpace(workingDirectory) ? Environment.CurrentDirectory : workingDirectory;
                string pyEscaped = pythonExecutableOrName ?? string.Empty;
                string argsAfter = pythonArgumentsAfterCommand ?? string.Empty;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("@echo off");
                // Switches the console to UTF-8 so the following lines are read as written.
                sb.AppendLine("chcp 65001 >nul");
                // Delayed expansion makes the !…! references below read their values when each
                // command executes.
                sb.AppendLine("setlocal EnableDelayedExpansion");
                sb.AppendLine("cd /d " + BatchQuotePath(wd));
                sb.AppendLine(BatchQuotePath(pyEscaped) + " " + argsAfter);
                // The exit code is captured right after Python, before echo can change ERRORLEVEL.
                // The final line exits with it, so cmd returns Python's code.
                sb.AppendLine("set TRIOS_EC=!ERRORLEVEL!");
                sb.AppendLine("echo.");
                // Carets escape the parentheses so echo prints them literally.
                sb.AppendLine("echo REST API verification finished ^(exit code !TRIOS_EC!^).");
                sb.AppendLine("echo Press any key to close this window . . .");
                // The window waits for a key press, so the batch-host process does not exit, and
                // anyone waiting on it keeps waiting, until the user closes it.
                sb.AppendLine("pause >nul");
                // %~f0 is the running batch's own full path. The empty .tmp and the batch are
                // deleted on the same line as exit, which cmd has already read before the file
                // disappears.
                sb.AppendLine("del " + BatchQuotePath(tempFile) + " \"%~f0\" 2>nul & exit /b !TRIOS_EC!");
                // UTF8Encoding(false) writes no byte-order mark, which cmd would otherwise read as
                // part of the first command.
                File.WriteAllText(path, sb.ToString(), new System.Text.UTF8Encoding(false));
                return path;
            }
            catch
            {
                return null;
            }
        }

        private static string BatchQuotePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "\"\"";
            }

            // Example: C:\My Py\python.exe becomes "C:\My Py\python.exe"; an embedded quote is
            // doubled, and an empty path becomes "".
            return "\"" + path.Replace("\"", "\"\"") + "\"";
        }

        private static string GetInstallPathFromRegistry()
        {
            // For each tag in order, the keys are tried HKCU, then HKLM, then WOW6432Node. The
            // first existing non-Store folder that contains python.exe wins, so a plain 3.12
            // registration beats the -64 and -32 ones.
            string[] versionTags = { "3.12", "3.12-64", "3.12-32" };
            foreach (string tag in versionTags)
            {
                string[] keys =
                {
                    @"HKEY_CURRENT_USER\SOFTWARE\Python\PythonCore\" + tag + @"\InstallPath",
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\Python\PythonCore\" + tag + @"\InstallPath",
                    @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Python\PythonCore\" + tag + @"\InstallPath"
                };

                foreach (string key in keys)
                {
                    try
                    {
                        // An empty value name reads the key's default value. A missing key or a
                        // non-string or blank value is skipped.
                        if (!(Registry.GetValue(key, "", null) is string raw) || string.IsNullOrWhiteSpace(raw))
                        {
                            continue;
                        }

                        raw = raw.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        if (IsWindowsStorePythonPath(raw))
                        {
                            continue;
                        }

                        if (!Directory.Exists(raw))
                        {
                            continue;
                        }

                        if (File.Exists(Path.Combine(raw, "python.exe")))
                        {
                            return raw;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return null;
        }

        private static bool IsWindowsStorePythonPath(string path)
        {
            // Upper-casing makes the match case-insensitive, so any path containing WindowsApps in
            // any casing is treated as a Store install.
            string upper = path.ToUpperInvariant();
            return upper.Contains("WINDOWSAPPS") || upper.Contains(@"MICROSOFT\WINDOWSAPPS");
        }
    }
}
