using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.PyThunk.Data;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

namespace CalroVex.Common.PyThunk.Data
{
    /// <summary>
    /// The data files as scripts see them: the active results document and the results documents
    /// the application has loaded, in the document manager's order, each as a DataSet.
    /// </summary>
    public class DataProxy
    {
        private static IDataHelper DataHelper
        {
            get { return (MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.DataHelper; }
        }

        private static List<IAppDoc> ResultsDocuments
        {
            get
            {
                var documents = (MainApp.App as IDocViewApp)?.DocumentManager?.GetDocuments();
                return documents == null ? new List<IAppDoc>() : documents.Where(d => d is IResultsDoc).ToList();
            }
        }

        public static bool HasActiveDoc
        {
            get { return DataHelper.ActiveResultsDoc != null; }
        }

        /// <summary>
        /// The active results document, or null when there is none.
        /// </summary>
        public static DataSet GetActiveDoc()
        {
            IAppDoc doc = DataHelper.ActiveResultsDoc;
            return doc == null ? null : new DataSet(doc);
        }

        public static int DocCount
        {
            get { return ResultsDocuments.Count; }
        }

        public static DataSet GetDocument(int index)
        {
            return new DataSet(ResultsDocuments[index]);
        }

        /// <summary>
        /// The number of zones of the loaded document with this file name, or -1 when no loaded
        /// document has it.
        /// </summary>
        public static int GetZoneCount(string fileName)
        {
            IAppDoc doc = (MainApp.App as IDocViewApp)?.DocumentManager?.Find(fileName);
            if (!(doc is IResultsDoc))
            {
                return -1;
            }
            return new DataSet(doc).ZoneCount;
        }

        /// <summary>
        /// A path in the directory for the file name with the extension that no file has yet: the
        /// name itself, or the name followed by the first free number from 1.
        /// </summary>
        public static string MakeUniqueFile(string directory, string fileName, string extension)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string path = Path.Combine(directory, name + extension);
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(directory, name + i + extension);
            }
            return path;
        }

        /// <summary>
        /// The paths of the files in the directory that match the filter, in its subdirectories
        /// too when recursive is set.
        /// </summary>
        public static string[] GetFileNames(string pathName, string filter, bool recursive)
        {
            return Directory.GetFiles(pathName, filter, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        }
    }
}
