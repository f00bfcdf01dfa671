/*
 * Decides whether an export path, or a path given to IsTriPathAllowed, lies under an allowed root
 * directory. Both public checks resolve the input to a full path and then compare it,
 * case-insensitively, as a prefix against roots that end with a directory separator. Configured
 * roots are used whenever that list has entries. Otherwise the roots are the user's Personal
 * folder and CalroVex\TRIOS under CommonApplicationData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal static class TriJsonExportPathPolicy
    {
        public const string ErrorCodePathNotAllowed = "PATH_NOT_ALLOWED";

        public static bool TryValidateExportPath(
            string path,
            IReadOnlyList<string> configuredAllowedRoots,
            out string normalizedPath,
            out string errorMessage)
        {
            normalizedPath = null;
            errorMessage = null;

            if (string.IsNullOrWhiteSpace(path))
            {
                errorMessage = "path is required";
                return false;
            }

            try
            {
                // GetFullPath resolves relative input and ".." segments, so
                // "C:\Exports\..\Windows" becomes "C:\Windows" and is judged by where it really
                // points.
                normalizedPath = Path.GetFullPath(path.Trim());
            }
            catch (Exception ex)
            {
                errorMessage = "Invalid path: " + ex.Message;
                return false;
            }

            var roots = GetEffectiveAllowedRoots(configuredAllowedRoots);
            if (!IsPathUnderAnyRoot(normalizedPath, roots))
            {
                errorMessage =
                    "Path is not under an allowed export root. Configure JsonExportAllowedPathRoots in REST API settings.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same containment check without error text. A null, blank or unparsable path is
        /// not allowed.
        /// </summary>
        public static bool IsTriPathAllowed(string triPath, IReadOnlyList<string> configuredAllowedRoots)
        {
            if (string.IsNullOrWhiteSpace(triPath))
            {
                return false;
            }

            string normalized;
            try
            {
                normalized = Path.GetFullPath(triPath.Trim());
            }
            catch
            {
                return false;
            }

            return IsPathUnderAnyRoot(normalized, GetEffectiveAllowedRoots(configuredAllowedRoots));
        }

        private static IReadOnlyList<string> GetEffectiveAllowedRoots(IReadOnlyList<string> configuredAllowedRoots)
        {
            // A non-empty configured list is used even if every entry is blank or invalid. In that
            // case the result is empty, IsPathUnderAnyRoot rejects every path, and there is no
            // fallback to the defaults.
            if (configuredAllowedRoots != null && configuredAllowedRoots.Count > 0)
            {
                return configuredAllowedRoots
                    .Where(r => !string.IsNullOrWhiteSpace(r))
                    .Select(NormalizeRoot)
                    .Where(r => r != null)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();
            }

            var defaults = new List<string>();
            var personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!string.IsNullOrWhiteSpace(personalFolder))
            {
                defaults.Add(NormalizeRoot(personalFolder));
            }

            var programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var triosData = Path.Combine(programData, "CalroVex", "TRIOS");
            defaults.Add(NormalizeRoot(triosData));

            return defaults.Where(r => r != null).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        private static string NormalizeRoot(string root)
        {
            if (string.IsNullOrWhiteSpace(root))
            {
                return null;
            }

            try
            {
                var full = Path.GetFullPath(root.Trim());
                // The trailing separator keeps matches on directory boundaries. Root "C:\Data\"
                // does not match "C:\DataOld\file", but a bare "C:\Data" would.
                if (!full.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    full += Path.DirectorySeparatorChar;
                }

                return full;
            }
            catch
            {
                return null;
            }
        }

        private static bool IsPathUnderAnyRoot(string fullPath, IReadOnlyList<string> allowedRoots)
        {
            if (string.IsNullOrWhiteSpace(fullPath) || allowedRoots == null || allowedRoots.Count == 0)
            {
                return false;
            }

            string candidate;
            try
            {
                candidate = Path.GetFullPath(fullPath);
                // An existing file is reduced to its directory. Any other path gets a trailing
                // separator so it lines up with the normalized roots; for example, "C:\Data"
                // matches the root "C:\Data\" itself.
                if (File.Exists(candidate))
                {
                    candidate = Path.GetDirectoryName(candidate) + Path.DirectorySeparatorChar;
                }
                else if (!candidate.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                    candidate += Path.DirectorySeparatorChar;
                }
            }
            catch
            {
                return false;
            }

            foreach (var root in allowedRoots)
            {
                // Uses a case-insensitive ordinal prefix match. Any matching root allows the path,
                // so root order does not matter.
                if (candidate.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
