/*
 * Provides Windows shell and registry helpers for showing and opening files. GetIconIndex caches
 * shell icons in a caller-owned ImageList, under keys built by GetFileExtension, so each key asks
 * the shell only once. GetExplorerOpenWithList reads per-user Explorer registry data for an
 * extension and returns "name|command" strings: ProgID entries come first, then recently used
 * applications, and ContainInList drops entries that repeat ignoring case.
 * RunAssociatedProgramWithFile reads the class's default open command, splits off its last
 * argument and starts the program. All members are static, and the only shared state is the
 * ImageList passed by reference.
 */
#region Using directives

using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
#endregion Using directives

namespace CalroVex.ThermalDMCComponents
{
    /// <summary>
    /// Helpers for file icons and the programs associated with file types.
    /// </summary>
    public sealed class FileAssociation
    {
        #region Public Methods

        /// <summary>
        /// Get Icon Index
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="isDirectory">if the instrument file is folder</param>
        /// <param name="imageList">image list</param>
        /// <param name="instrumentFile">If the image file is for instrument</param>
        /// <returns></returns>
        public static int GetIconIndex(string fileName, bool isDirectory, ref ImageList imageList, bool instrumentFile)
        {
            // Index 0 is the fallback result. It is returned for an uncached instrument file and
            // when the shell call cannot be loaded.
            int iconIndex = 0;
            // The cache key is the extension, or the whole file name for .exe and .lnk files, or a
            // fixed key for folders and for files with no extension.
            string fileExtension = GetFileExtension(fileName, isDirectory);

            // On a cache hit the stored icon is reused and the shell is not called.
            if (imageList.Images.ContainsKey(fileExtension))
            {
                iconIndex = imageList.Images.IndexOfKey(fileExtension);
            }
            else
            {
                // When instrumentFile is true and the key is not cached, nothing is added and 0 is
                // returned.
                if (!instrumentFile)
                {
                    NativeMethods.SHFILEINFO fileShellInfo = new NativeMethods.SHFILEINFO();

                    Icon icon;
                    uint flags = NativeMethods.SHGFI_ICON;
                    // A list whose image width is 16 or less gets small shell icons, for example
                    // the 16x16 list built by the browser form. Wider lists get large icons.
                    if (imageList.ImageSize.Width <= 16) flags |= NativeMethods.SHGFI_SMALLICON;
                    else flags |= NativeMethods.SHGFI_LARGEICON;

                    try
                    {
                        // SHGetFileInfo with SHGFI_ICON fills hIcon in the struct, and that handle
                        // is then wrapped as an Icon.
                        NativeMethods.SHGetFileInfo(fileName, 0, ref fileShellInfo, (uint)Marshal.SizeOf(fileShellInfo), flags);
                        icon = Icon.FromHandle(fileShellInfo.hIcon);
                    }
                    catch (TypeLoadException)
                    {
                        // No Windows shell (Mono) to ask: the file keeps the list's first icon.
                        return iconIndex;
                    }
                    catch (System.ArgumentException argex)
                    {
                        // An ArgumentException from the shell call or the icon wrap is rethrown
                        // with the file name in its message, and the original is kept as the inner
                        // exception.
                        throw new System.ArgumentException(string.Format("File \"{0}\" doesn not exist!", fileName), argex);
                    }

                    // The icon is stored under the key so later calls hit the cache. The new image
                    // is the last one, so its index is Count - 1.
                    imageList.Images.Add(fileExtension, icon);
                    iconIndex = imageList.Images.Count - 1;
                }
            }
            return iconIndex;
        }

        /// <summary>
        /// Get file extension
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="isDirectory">if the instrument file is folder</param>
        /// <returns></returns>
        private static string GetFileExtension(string fileName, bool isDirectory)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            // Extension includes the leading dot, so "report.txt" gives ".txt". It is empty when
            // the name has no dot.
            string fileExtension = fileInfo.Extension;

            // Every directory gets this same fixed key, so all folders share one cached icon.
            if (isDirectory) fileExtension = "5EEB255733234c4dBECF9A128E896A1E";
            else if (string.IsNullOrEmpty(fileExtension))
            {
                // Files without an extension likewise share one fixed key.
                fileExtension = "F9EB930C78D2477c80A51945D505E9C4";
            }
            else if (fileExtension.Equals(".exe", StringComparison.InvariantCultureIgnoreCase) ||
                fileExtension.Equals(".lnk", StringComparison.InvariantCultureIgnoreCase)) fileExtension = fileInfo.Name;

            // For .exe and .lnk (matched ignoring case) the key is the full name, such as
            // "setup.EXE", so each program or shortcut keeps its own icon.
            return fileExtension;
        }

        /// <summary>
        /// Get windows explorer open with list for instrument file
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns></returns>
        public static string[] GetExplorerOpenWithList(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            // A file with no extension gives null, not an empty array, so callers must check for
            // null.
            if (fileInfo.Extension.Length == 0) return null;

            ArrayList list = new ArrayList();
            // ProgID entries are read first so they lead the result. A later OpenWithList entry
            // with the same name and command is then skipped.
            GetItemsFromOpenWithProgids(list, fileInfo.Extension);
            GetItemsFromOpenWithList(list, fileInfo.Extension);

            // Each element has the form "displayName|shellCommand".
            string[] strArray = new string[list.Count];
            list.CopyTo(strArray);
            return strArray;
        }

        // Get open with list
        private static void GetItemsFromOpenWithList(ArrayList list, string extension)
        {
            //HKEY_CURRENT_USER==>Software==>Microsoft==>Windows==>CurrentVersion==>Explorer==>FileExts=><file extension>==>OpenWithList
            string OpenWithListKeyName = string.Format(
                "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\{0}\\OpenWithList", extension);

            // If the extension has no OpenWithList key, nothing is added.
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(OpenWithListKeyName);
            if (subKey == null) return;

            RegistryKey applications = Registry.ClassesRoot.OpenSubKey("Applications");
            Debug.Assert(applications != null);

            // MRUList holds single-letter value names in use order. For example, "ba" reads value
            // "b" before value "a", and each value holds an application file name.
            string mruList = (string)subKey.GetValue("MRUList");
            if (mruList != null && mruList.Length > 0)
            {
                for (int i = 0; i < mruList.Length; i++)
                {
                    //a,b,c,...
                    string key = (string)subKey.GetValue(mruList.Substring(i, 1));
                    if (key == null) continue;

                    //key==>xx.exe        
                    RegistryKey applicationKey = applications.OpenSubKey(key + "\\Shell\\Open\\Command");
                    // Applications with no Shell\Open\Command key under HKCR\Applications are
                    // skipped.
                    if (applicationKey == null) continue;

                    // GetValue("") reads the key's default value, which holds the command line.
                    string shellCommand = (string)applicationKey.GetValue("");
                    if (shellCommand == null)
                    {
                        applicationKey.Close();
                        continue;
                    }

                    //Remove the ".exe" and ".dll"
                    if (key.ToLower().EndsWith(".exe"))
                        key = key.Substring(0, key.Length - 4);
                    else if (key.ToLower().EndsWith(".dll"))
                        key = key.Substring(0, key.Length - 4);

                    // Example: "notepad.exe" with its command is stored as "notepad|<command>". It
                    // is added only if the name is non-empty and the whole string is not already
                    // listed.
                    if (key.Length > 0 && !ContainInList(list, key + "|" + shellCommand))
                        list.Add(key + "|" + shellCommand);

                    applicationKey.Close();
                }
            }
            applications.Close();
            subKey.Close();
        }

        /// <summary>
        /// Does a linear scan comparing lower-cased strings, so "App|Cmd" matches "app|cmd".
        /// </summary>
        private static bool ContainInList(ArrayList list, string item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ToString().ToLower() == item.ToLower()) return true;
            }
            return false;
        }
        /// <summary>
        /// Each value name under OpenWithProgids is treated as a ProgID, and the values' data is
        /// not read. Entries are added as "displayName|shellCommand".
        /// </summary>
        private static void GetItemsFromOpenWithProgids(ArrayList list, string extension)
        {
            //HKEY_CURRENT_USER==>Software==>Microsoft==>Windows==>CurrentVersion==>Explorer==>FileExts=><file extension>
            //==>OpenWithProgids
            string OpenWithProgidsKeyName = string.Format(
                "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\{0}\\OpenWithProgids", extension);

            RegistryKey subKey = Registry.CurrentUser.OpenSubKey(OpenWithProgidsKeyName);
            if (subKey == null) return;

            // An empty key adds nothing, but the key is still closed below.
            string[] values = subKey.GetValueNames();
            if (values.Length > 0)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    //values[i]==> Paint.Picture
                    RegistryKey applicationKey = Registry.ClassesRoot.OpenSubKey(values[i] + "\\Shell\\Open\\Command");
                    // ProgIDs without an open command under HKCR are skipped.
                    if (applicationKey == null) continue;

                    string shellCommand = (string)applicationKey.GetValue("");
                    if (shellCommand == null)
                    {
                        applicationKey.Close();
                        continue;
                    }

                    // Get default application's display name
                    string displayName = values[i];
                    // If the ddeexec Application key exists, its default value is the display
                    // name. A null value drops the entry at the check below.
                    RegistryKey applicationNameKey = Registry.ClassesRoot.OpenSubKey(values[i] + "\\shell\\Open\\ddeexec\\Application");
                    if (applicationNameKey != null) displayName = (string)applicationNameKey.GetValue("");
                    else
                    {
                        //If the display name can not be  retrieved by the
                        //method above, try to get one from MuiCache
                        string shellCmd = shellCommand.ToLower();
                        int pos;
                        // The rundll32 case keeps the text from after "rundll32.exe " through
                        // ".dll".
                        if (shellCommand.LastIndexOf("rundll32.exe") >= 0)
                        {
                            pos = shellCmd.IndexOf(".dll");
                            if (pos > 0)
                            {
                                // Example: "rundll32.exe viewer.dll,Show %1" has ".dll" at 19, so
                                // Substring(13, 10) gives "viewer.dll".
                                shellCmd = shellCmd.Substring("rundll32.exe ".Length, pos - "rundll32.exe ".Length + 4);
                            }
                        }
                        else
                        {
                            // Example: "\"c:\tools\app.exe\" \"%1\"" lower-cased has ".exe" at 13.
                            // Substring(0, 17) gives "\"c:\tools\app.exe", and the leading quote
                            // is then stripped.
                            pos = shellCmd.IndexOf(".exe");
                            if (pos > 0)
                            {
                                shellCmd = shellCmd.Substring(0, pos + 4);
                                if (shellCmd.StartsWith("\"")) shellCmd = shellCmd.Substring(1);
                            }
                        }

                        RegistryKey mruKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\ShellNoRoam\\MUICache");
                        // The MUICache value named by that lower-cased path gives the display
                        // name. If the MUICache key is absent, the ProgID name is kept. If the key
                        // exists but lacks the value, the name becomes null and the entry is
                        // skipped.
                        if (mruKey != null) displayName = (string)mruKey.GetValue(shellCmd);
                    }
                    // Only non-empty names whose "name|command" string is not already present
                    // (ignoring case) are added.
                    if (displayName != null && displayName.Length > 0 && !ContainInList(list, displayName + "|" + shellCommand))
                        list.Add(displayName + "|" + shellCommand);

                    if (applicationNameKey != null) applicationNameKey.Close();
                    applicationKey.Close();
                }
            }
            subKey.Close();
        }

        /// <summary>
        /// Start the program which is appropriated to open the file
        /// </summary>
        /// <param name="fileName">file name</param>
        public static void RunAssociatedProgramWithFile(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            // A file without an extension starts nothing.
            if (fileInfo.Extension.Length == 0) return;

            // The default value of HKCR\<extension> names the file type, whose shell\open\command
            // holds the launch command.
            RegistryKey extValue = Registry.ClassesRoot.CreateSubKey(fileInfo.Extension);
            string typeName = (string)extValue.GetValue("");
            extValue = Registry.ClassesRoot.CreateSubKey(typeName + "\\shell\\open\\command");
            if (extValue != null)
            {
                try
                {
                    string shellCommand = (string)extValue.GetValue("");

                    // if the shell command is `xxx.exe "%1"' script
                    // if the shell command is `rundll32.exe xxx.dll,Entry_Point "%1"' script, 
                    int pos = shellCommand.LastIndexOf(' ');
                    // Example: for "app.exe \"%1\"" the last space splits the command into
                    // "app.exe" and the argument "\"%1\"".
                    if (pos > 0)
                    {
                        // Only the last space-separated token is treated as the argument pattern,
                        // and everything before it becomes the program to start.
                        string argx = shellCommand.Substring(pos + 1);
                        shellCommand = shellCommand.Substring(0, pos);

                        // When the argument has no prefix
                        pos = argx.IndexOfAny(new char[] { '-', '/', '\\' });
                        if (pos > 0)
                        {
                            // When '-', '/' or '\' appears after the argument's first character,
                            // that character is put in front of the file name, and a name with
                            // spaces is quoted.
                            fileName = argx.Substring(pos, 1) + fileName;
                            if (fileName.Contains(" ") && !fileName.StartsWith("\"")) fileName = "\"" + fileName + "\"";
                        }
                        // A quoted placeholder such as "\"%1\"" makes the file name quoted too,
                        // giving Process.Start("app.exe", "\"file\"") in the example above.
                        if (argx.StartsWith("\"") && argx.EndsWith("\""))
                            fileName = "\"" + fileName + "\"";

                        Process.Start(shellCommand, fileName);
                    }
                    else Process.Start(fileName);

                    extValue.Close();
                }
                catch
                {
                    // Any failure here, such as a missing command value, ends silently after
                    // closing the key, and no program is started.
                    if (extValue != null) extValue.Close();
                }
            }
        }

        #endregion Public Methods
    }
}
