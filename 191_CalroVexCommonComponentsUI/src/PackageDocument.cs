namespace CalroVex.CommonComponents.UI
{
    using System.IO;
    using System.IO.Compression;
    using System.Windows.Forms;
    using Common.General.ModalDialogSentinel.WinForms;
    using Utils;

    /// <summary>
    /// A script package: a zip archive holding a block script (the entry "script") and the files
    /// it refers to, which the script names as "%PKG%/" plus the file name.
    /// </summary>
    public static class PackageDocument
    {
        private const string PackageFileExtension = ".tpkg";
        public static string FileExtension { get { return PackageFileExtension; } }

        public static string FileDialogFilter { get { return "Script Package (*.tpkg)|*.tpkg"; } }

        /// <summary>
        /// Asks where the package is saved, starting from fileName. Returns the chosen file name,
        /// or an empty string when the user cancels or dialogs are not shown.
        /// </summary>
        public static string QueryPackageName(string fileName)
        {
            var dialog = new SaveFileDialog
            {
                FileName = Path.GetFileName(fileName),
                InitialDirectory = Path.GetDirectoryName(fileName),
                Filter = FileDialogFilter,
                DefaultExt = PackageFileExtension,
                RestoreDirectory = true,
            };
            using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(dialog))
            {
                var (dialogResult, chosenName) = dialogWrapper.ShowDialog(
                    MainApp.App.MainForm as Form,
                    (res, d) => d.FileName,
                    () => (DialogResult.Cancel, string.Empty));
                return dialogResult == DialogResult.OK ? chosenName : string.Empty;
            }
        }

        /// <summary>
        /// Unpacks the package into a new temporary folder and opens its script with the
        /// package references pointing at the unpacked files. The document must be saved under a
        /// new name.
        /// </summary>
        public static IAppDoc LoadFromFile(string fileName)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ZipFile.ExtractToDirectory(fileName, folder);

            var scriptFileName = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + ScriptDocument.FileExtension);
            var source = File.ReadAllText(Path.Combine(folder, "script"));
            File.WriteAllText(scriptFileName, source.Replace("%PKG%/", folder + @"\"));

            var doc = ScriptDocument.LoadFromFile(scriptFileName);
            doc.MustSaveAs = true;
            return doc;
        }
    }
}
