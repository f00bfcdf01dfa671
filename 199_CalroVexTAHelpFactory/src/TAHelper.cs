using System.Windows.Forms;

using System;
using System.Diagnostics;
using System.Text;
using System.IO;

namespace CalroVex.TAHelpFactory
{
    #region Help Class
    public static class TAHelper
    {
        #region Help Methods

        /// <summary>
        /// Used to open a CHM help file at a page not defined within a child node of the main page node in the table of contents.
        /// </summary>
        /// <param name="mainPage">The node in the table of contents to be opened ie "HelpContents.htm"</param>
        /// <param name="specificPage">The specific page within the help file to be opened. ie "#Contents/GettingStartedGC.htm"</param>
        /// <returns></returns>
        public static bool OpenHelpFile(string mainPage, string specificPage)
        {
            string language = string.Empty;

            // language is empty here, so the path resolves to Help\mainPage under the startup
            // folder.
            string mainPageFullPath = Path.Combine(Application.StartupPath, @"Help\" + language, mainPage);
            string specificPageLocation = mainPageFullPath + "#" + specificPage;
            // Past any leading '#', only the part before the next '#' names a file; the rest is an
            // anchor inside that page and is not checked on disk.
            string pagePart = specificPage.TrimStart('#');
            int tempindex = pagePart.IndexOf('#');
            string indexPage;

            if (tempindex != -1)
                indexPage = pagePart.Substring(0, tempindex);
            else
                indexPage = pagePart;


            // Make sure that the help file exists first, or no help is available.
            if (!File.Exists(mainPageFullPath) || !File.Exists(Path.Combine(Directory.GetParent(mainPageFullPath).FullName, "Content", indexPage)))
            {
                // Returning false tells the caller no help page was found.
                return false;
            }

            // The redirect page always goes to this one fixed name in the temp folder, so each
            // call overwrites the previous one.
            var tempFilePath = Path.Combine(Path.GetTempPath(), "MyTAHelp.htm");

            using (var sw = new StreamWriter(tempFilePath, false))
            {
                var str = new StringBuilder();
                str.Append("<HTML><HEAD>");
                str.Append("<meta http-equiv=\"refresh\" content=");
                str.Append("\"0;url=" + specificPageLocation + "\"/>");
                str.Append("</HEAD></HTML>");

                sw.Write(str.ToString());
            }

            FileInfo f = new FileInfo(tempFilePath);
            if (f.Exists && f.Length > 0) // f > 0 to ensure the file if finish writing - beware of big_files
            {
                // Opening the .htm file starts the default browser, whose refresh redirect then
                // loads mainPage with specificPage as its fragment.
                Process.Start(tempFilePath);
                return true;
            }

            return false;
        }

        #endregion
    }
    #endregion

}
