using System;
using System.Collections.Generic;
using System.IO;

namespace CalroVex.MercuryCommonHistoryService
{
    /// <summary>
    /// Provides methods for setting/clearing attributes on a file or folder.
    /// </summary>
    public static class AttributeAssistant
    {
        /// <summary>
        /// Selects which of the two private operations Update applies; any value other than SET
        /// behaves as CLEAR.
        /// </summary>
        public enum Action
        {
            SET,    // Set the attribute
            CLEAR,  // Clears the attribute
        }

        private delegate void Operation(string path, FileAttributes attribute);

        /// <summary>
        /// Updates attributes on a file or folder
        /// </summary>
        /// <param name="path">The fully qualified path to the file or folder to update.</param>
        /// <param name="attribute">The attribute to update.</param>
        /// <param name="action">The action caller wants to perform.</param>
        /// <param name="doRecursive">If the path referes to a folder, the update operation will recurse through all
        /// subdirectories.</param>
        /// <param name="error">A delegate to call in case of error</param>
        public static void Update(string path, FileAttributes attribute, Action action, bool doRecursive, Action<Exception> error)
        {
            // Defaults to Clear so that only an explicit SET adds the attribute.
            Operation operation = Clear;
            if (action == Action.SET)
            {
                operation = Set;
            }

            try
            {
                // A recursive update reports failures per entry through the error delegate, so one
                // unreadable entry does not stop the rest.
                if (doRecursive && Directory.Exists(path))
                {
                    Loop(path, attribute, operation, error);
                }
                else
                {
                    operation(path, attribute);
                }
            }
            catch (Exception e)
            {
                if (error != null)
                {
                    error(e);
                }
            }
        }

        // Recurse a diredctory structure
        private static void Loop(string path, FileAttributes attribute, Operation operation, Action<Exception> error)
        {
            // Lists every file and folder under path at any depth; the root itself is not in the
            // result.
            var filesAndFolders = new List<string>(Directory.GetFileSystemEntries(path, "*", SearchOption.AllDirectories));
            // The root is placed first so its own attribute is updated along with its contents.
            filesAndFolders.Insert(0, path); // Since Gen6 directory listings won't include parent directory, add it here

            // For each node get/set the current/new attribute
            filesAndFolders.ForEach(p => 
            {
                try
                {
                    operation(p, attribute);
                }
                catch (Exception e)
                {
                    if (error != null)
                    {
                        error(e);
                    }
                }
            });
        }

        // Returns true if the bit flag represented by attribute is set
        private static bool IsSet(FileAttributes attributes, FileAttributes attribute)
        {
            // Checks that every bit of attribute is present, so a combined mask counts as set only
            // when all its bits are set.
            return (attributes & attribute) == attribute;
        }

        // Adds the given attribute to the file or folder
        private static void Set(string path, FileAttributes attribute)
        {
            // Reading first and skipping when nothing changes avoids a write, and a possible
            // access failure, on entries that are already correct.
            var attributes = File.GetAttributes(path);
            if (IsSet(attributes, attribute))
            {
                return;
            }
            File.SetAttributes(path, attributes | attribute);
        }

        // Removes the given attribute from the file or folder
        private static void Clear(string path, FileAttributes attribute)
        {
            var attributes = File.GetAttributes(path);
            if (!IsSet(attributes, attribute))
            {
                return;
            }
            // Clears only the requested bits and leaves every other attribute as it was.
            File.SetAttributes(path, attributes & ~attribute);
        }
    }
}
