/*
 * Builds a selection dialog from key=value command-line arguments: a description, a font size and
 * list items given inline or read from a file. When Select or Cancel is clicked, it writes the
 * 1-based index of the chosen item, or CANCELED, to the file named by dialogupdatefile, then
 * closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

//  This project requires PresentationFramework, PresentationCore, System, and System.Xaml references
//  .net 4.7.2

namespace BlocklySelectionDialog
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Keys are stored lowercased and values keep their case; a repeated key makes Add throw.
        /// </summary>
        private Dictionary<string, string> commandLineDictionay = new Dictionary<string, string>();

        public MainWindow()
        {
            InitializeComponent();

            string[] commandLineArguments = Environment.GetCommandLineArgs();

            // Starts at 1 because element 0 is the program path.
            for (int i = 1; i < commandLineArguments.Length; i++)
            {
                var param = commandLineArguments[i].Split('=');
                if (param.Length > 1)
                {
                    // Rejoins values that contain '=', so "a=b=c" gives key "a" and value "b=c".
                    if (param.Length > 2)
                    {
                        for (int parameterIndex = 2; parameterIndex < param.Length; parameterIndex++)
                        {
                            param[1] += "=" + param[parameterIndex];
                        }
                    }
                    commandLineDictionay.Add(param[0].ToLower(), param[1]);
                }
            }

            if (commandLineDictionay.ContainsKey("description"))
            {
                description.Text = commandLineDictionay["description"].Replace("{DEGREE SIGN}", "°");
            }

            int setFontSize;
            if (commandLineDictionay.ContainsKey("fontsize"))
            {
                // Only sizes from 1 to 299 are applied; anything else keeps the XAML size.
                if (int.TryParse(commandLineDictionay["fontsize"], out setFontSize) && setFontSize > 0 && setFontSize < 300)
                {
                    description.FontSize = setFontSize;
                    SelectionListbox.FontSize = setFontSize;
                }
            }

            if (commandLineDictionay.ContainsKey("listitems") || commandLineDictionay.ContainsKey("dialoginputfile"))
            {
                SelectionListbox.Items.Clear();
                string[] listItems;
                // The file wins when both sources are given, but a missing file falls back to
                // listitems.
                if (commandLineDictionay.ContainsKey("dialoginputfile") && File.Exists(commandLineDictionay["dialoginputfile"]))
                {
                    // "['x','y']" becomes items x and y; items are not trimmed one by one, so "x,
                    // y" keeps the space before y.
                    listItems = File.ReadAllText(commandLineDictionay["dialoginputfile"]).Trim().Trim('"').Replace("[", "").Replace("]", "").Replace("'", "").Trim().Split(',');
                }
                else if (commandLineDictionay.ContainsKey("listitems"))
                {
                    listItems = commandLineDictionay["listitems"].Trim().Trim('"').Replace("[", "").Replace("]", "").Replace("'", "").Trim().Split(',');
                }
                else
                {
                    listItems = new string[0];
                }
                foreach (var item in listItems)
                {
                    this.SelectionListbox.Items.Add(item);
                }

                // Preselects the first item so Select always has one to report.
                SelectionListbox.SelectedIndex = 0;
            }
        }

        private void CANCELButton_Click(object sender, RoutedEventArgs e) { CloseDialog(true); }

        private void SELECTButton_Click(object sender, RoutedEventArgs e) { CloseDialog(); }

        private void CloseDialog(bool Canceled = false)
        {
            if (commandLineDictionay.ContainsKey("dialogupdatefile"))
            {
                // Picking the third item writes "3"; with no selection it writes CANCELED. Without
                // dialogupdatefile nothing is written.
                File.WriteAllText(commandLineDictionay["dialogupdatefile"], (Canceled || SelectionListbox.SelectedIndex == -1) ? "CANCELED" : (this.SelectionListbox.SelectedIndex + 1).ToString());
            }
            this.Close();
        }
    }
}
