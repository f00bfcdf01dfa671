/*
 * Finds a .tseq sequence file to hand to the verification script. Named environment variables are
 * checked first, in the given order, and the first one that points at an existing file wins. Only
 * when none does are up to three search roots walked recursively, and the file with the latest
 * last-write time is chosen. Roots and files come from lazy iterators, and an I/O error on one
 * variable, directory or file skips that item instead of ending the search.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Resolves an instrument <c>.tseq</c> path for REST verification (for example <c>POST /queue/experiments/from-sequence</c>).
    /// </summary>
    public static class RestApiVerificationSequencePathResolver
    {
        public const string DscSequencePathEnvironmentVariable = "TRIOS_DSC_SEQUENCE_PATH";

        public const string X3DscSequencePathEnvironmentVariable = "TRIOS_X3DSC_SEQUENCE_PATH";

        /// <summary>
        /// Same name that RestApiVerificationUiHelper.ApplyLaunchEnvironment writes as a literal,
        /// set to the application base directory.
        /// </summary>
        public const string TriosAppBaseEnvironmentVariable = "TRIOS_APP_BASE";

        /// <summary>
        /// Uses <paramref name="environmentVariableNames"/> in order when a value is set and the file exists.
        /// Otherwise scans Documents, the application base directory and the shared application data folder for
        /// <c>.tseq</c> files and returns the most recently written path.
        /// </summary>
        public static bool TryResolveSequencePath(IEnumerable<string> environmentVariableNames, out string sequencePath)
        {
            sequencePath = null;
            if (environmentVariableNames != null)
            {
                foreach (string name in environmentVariableNames)
                {
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        continue;
                    }

                    string raw = Environment.GetEnvironmentVariable(name);
                    if (string.IsNullOrWhiteSpace(raw))
                    {
                        continue;
                    }

                    try
                    {
                        // Trimmed and made absolute, so a relative value resolves against the
                        // current directory. A malformed path throws, and the catch moves on to
                        // the next variable.
                        string full = Path.GetFullPath(raw.Trim());
                        if (File.Exists(full))
                        {
                            sequencePath = full;
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            string newest = null;
            // Any readable file beats DateTime.MinValue. Because the comparison is strict, the
            // first file enumerated wins a timestamp tie.
            DateTime newestUtc = DateTime.MinValue;
            foreach (string root in EnumerateSearchRoots())
            {
                foreach (string file in EnumerateTseqFiles(root, maxDepth: 5))
                {
                    DateTime writtenUtc;
                    try
                    {
                        writtenUtc = File.GetLastWriteTimeUtc(file);
                    }
                    catch
                    {
                        continue;
                    }

                    if (writtenUtc > newestUtc)
                    {
                        newestUtc = writtenUtc;
                        newest = file;
                    }
                }
            }

            // Empty when no root existed or no .tseq had a readable timestamp; sequencePath then
            // stays null.
            if (string.IsNullOrEmpty(newest))
            {
                return false;
            }

            sequencePath = newest;
            return true;
        }

        private static IEnumerable<string> EnumerateSearchRoots()
        {
            // Case-insensitive set of full paths, so a folder produced by two sources is searched
            // once when the path text matches exactly.
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Returns the normalized path only when it is non-blank, exists and has not been
            // returned before. Anything else returns null and the root is skipped, including a
            // GetFullPath exception.
            string Add(string path)
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    return null;
                }

                try
                {
                    string full = Path.GetFullPath(path);
                    if (!Directory.Exists(full) || !seen.Add(full))
                    {
                        return null;
                    }

                    return full;
                }
                catch
                {
                    return null;
                }
            }

            string documents = Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (documents != null)
            {
                yield return documents;
            }

            string baseDir = Add(AppDomain.CurrentDomain.BaseDirectory);
            if (baseDir != null)
            {
                yield return baseDir;
            }

            // Built without checking that it exists; Add drops it when the folder is absent.
            string programData = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "CalroVex",
                "TRIOS");
            string triosData = Add(programData);
            if (triosData != null)
            {
                yield return triosData;
            }
        }

        private static IEnumerable<string> EnumerateTseqFiles(string root, int maxDepth)
        {
            if (string.IsNullOrWhiteSpace(root))
            {
                yield break;
            }

            if (maxDepth < 0)
            {
                yield break;
            }

            foreach (string file in EnumerateTseqFilesRecursive(root, 0, maxDepth))
            {
                yield return file;
            }
        }

        private static IEnumerable<string> EnumerateTseqFilesRecursive(string directory, int depth, int maxDepth)
        {
            IEnumerable<string> topFiles;
            IEnumerable<string> subdirs;
            // Only creating the enumerations is inside the try, because C# forbids yield return
            // inside a try block that has a catch clause.
            try
            {
                topFiles = Directory.EnumerateFiles(directory, "*.tseq");
                // The root is depth 0, so with maxDepth 5 files at depths 0 through 5 are returned
                // and directories at depth 5 are never listed.
                subdirs = depth >= maxDepth
                    ? Array.Empty<string>()
                    : Directory.EnumerateDirectories(directory);
            }
            catch
            {
                yield break;
            }

            foreach (string file in topFiles)
            {
                yield return file;
            }

            // At the depth limit subdirs is already empty; this exits without touching it.
            if (depth >= maxDepth)
            {
                yield break;
            }

            foreach (string subdir in subdirs)
            {
                foreach (string file in EnumerateTseqFilesRecursive(
                    subdir,
                    depth + 1,
                    maxDepth))
                {
                    yield return file;
                }
            }
        }
    }
}
