/*
 * Lets the user choose an .ISE script file and shows its text. A click on the find button and
 * every edit of the path box both lead to LoadFileGivenFileName. That method reads the file only
 * when the path ends in .ISE, in any case, and the file exists; otherwise it empties the contents
 * box.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Interaction logic for ScriptDialog.xaml
    /// </summary>
    public partial class CScriptDialog: Grid
    {
        /// <summary>
        /// Matched with OrdinalIgnoreCase, so "run.ise" and "RUN.ISE" both pass.
        /// </summary>
        const string iseFileExt = ".ISE";

        public CScriptDialog()
        {
            InitializeComponent();
            findFile.Click += new RoutedEventHandler(FindFile_Click);
            this.Link_ISEScriptPath_E.TextChanged += new TextChangedEventHandler(Link_ISEScriptPath_E_TextChanged);
        }

        private void FindFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Properties.Resources.CScriptDialog_FindFile_Click_Trios_Script_File____ISE____ISE;
            dlg.FilterIndex = 0;

            bool? result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, and null or false both mean the dialog was
            // dismissed.
            if (result.HasValue && result.Value) // not null and true
            {
                if (System.IO.File.Exists(dlg.FileName) && dlg.FileName.EndsWith(iseFileExt, StringComparison.OrdinalIgnoreCase))
                {
                    Link_ISEScriptPath_E.Text = dlg.FileName;
                }
            }
            LoadFileGivenFileName(Link_ISEScriptPath_E.Text);
        }

        void Link_ISEScriptPath_E_TextChanged(object sender, TextChangedEventArgs e)
        {
            LoadFileGivenFileName(Link_ISEScriptPath_E.Text);
        }

        private void LoadFileGivenFileName(string fileName)
        {
            // The suffix test already requires at least four characters, so the Length check only
            // guards very short strings.
            if (fileName != null && fileName.Length > 1 && fileName.EndsWith(iseFileExt, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(fileName))
            {
                try
                {
                    using (System.IO.TextReader textReader = new StreamReader(fileName))
                    {
                        Link_ISEScriptContents_E.Text = textReader.ReadToEnd();
                    }
                }
                // A file that cannot be read leaves the contents as they are.
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            else if (Link_ISEScriptContents_E.Text != "")
                Link_ISEScriptContents_E.Text = "";
        }

        /// <summary>
        /// Re-reads the current path, picking up changes made to the file on disk since the last
        /// load.
        /// </summary>
        private void OnReloadContent(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            LoadFileGivenFileName(Link_ISEScriptPath_E.Text);
        }

    }
}
