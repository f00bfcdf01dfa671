/*
 * Sends text written through a TextWriter into an ObservableCollection of strings, so a bound list
 * can show log output; App adds nothing to Application.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace AresG2ToG3ConverterApp
{
    public class LogWriter : TextWriter
    {
        ObservableCollection<string> _logItems;

        public LogWriter(ObservableCollection<string> logItems)
        {
            _logItems = logItems;
        }

        public override System.Text.Encoding Encoding
        {
            get { return System.Text.Encoding.ASCII; }
        }

        /// <summary>
        /// WriteLine and Write each add their own entry, so Write("a") followed by WriteLine("b")
        /// gives two items, not one line "ab".
        /// </summary>
        public override void WriteLine(string value)
        {
            _logItems.Add(value);
        }

        public override void Write(string value)
        {
            _logItems.Add(value);
        }
    }

    public partial class App : Application
    {
        
    }
}
