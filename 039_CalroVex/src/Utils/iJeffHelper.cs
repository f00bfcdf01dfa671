using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace CalroVex.Utils
{
    /// <summary>
    /// Windows facts the application needs, and the TRIOS Windows library (TRIOS.library-ms in the
    /// user's Libraries folder) that the file dialogs open in.
    /// </summary>
    public static class iJeffHelper
    {
        private static readonly XNamespace LibraryNs = "http://schemas.microsoft.com/windows/2009/library";

        /// <summary>
        /// True on Windows 7 (NT 6.1) and later, where Windows libraries exist.
        /// </summary>
        public static bool IsWindow7OrGreater
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 1);
            }
        }

        /// <summary>
        /// The TRIOS library file.
        /// </summary>
        public static string TRIOSLibraryPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Windows\Libraries\TRIOS.library-ms"); }
        }

        /// <summary>
        /// Makes sure <paramref name="path"/> is a location of the TRIOS library. Unless
        /// <paramref name="addWithoutAsking"/> is set, the user is asked first when
        /// <paramref name="ask"/> is true; answering Cancel clears <paramref name="ask"/> so the
        /// caller stops asking. When ask is false and addWithoutAsking is not set, nothing is
        /// added. Returns true when the path is in the library afterwards.
        /// </summary>
        public static bool AddPathToTRIOSLibrary(string path, ref bool ask, IWin32Window owner, bool addWithoutAsking)
        {
            if (!IsWindow7OrGreater || string.IsNullOrEmpty(path) || !Directory.Exists(path))
                return false;

            try
            {
                string libraryPath = TRIOSLibraryPath;
                XDocument library = File.Exists(libraryPath)
                    ? XDocument.Load(libraryPath)
                    : new XDocument(new XElement(LibraryNs + "libraryDescription", new XElement(LibraryNs + "searchConnectorDescriptionList")));

                XElement list = library.Root.Element(LibraryNs + "searchConnectorDescriptionList");
                if (list == null)
                {
                    list = new XElement(LibraryNs + "searchConnectorDescriptionList");
                    library.Root.Add(list);
                }

                string fullPath = Path.GetFullPath(path).TrimEnd('\\');
                bool present = list.Descendants(LibraryNs + "url")
                    .Any(url => string.Equals(url.Value.TrimEnd('\\'), fullPath, StringComparison.OrdinalIgnoreCase));
                if (present)
                    return true;

                if (!addWithoutAsking)
                {
                    if (!ask)
                        return false;
                    DialogResult answer = MessageBox.Show(owner,
                        "Add the folder " + fullPath + " to the TRIOS library?\n\nChoose Cancel to stop being asked.",
                        "TRIOS", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (answer == DialogResult.Cancel)
                        ask = false;
                    if (answer != DialogResult.Yes)
                        return false;
                }

                list.Add(new XElement(LibraryNs + "searchConnectorDescription",
                    new XElement(LibraryNs + "isDefaultSaveLocation", list.HasElements ? "false" : "true"),
                    new XElement(LibraryNs + "simpleLocation", new XElement(LibraryNs + "url", fullPath))));
                Directory.CreateDirectory(Path.GetDirectoryName(libraryPath));
                library.Save(libraryPath);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }
    }
}
