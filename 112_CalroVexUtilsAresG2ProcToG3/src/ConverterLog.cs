/*
 * Static logger that writes each message line to the console unless silent mode is on, and also to
 * a log file once FileLogPath is set. The level methods add a prefix such as "ERROR - " and pass
 * the text to the shared WriteLine. Debug lines and headers appear only when Verbose is true. Set
 * FileLogPath before logging to capture output to a file, and call Close to release it.
 */
using System;
using System.Globalization;
using System.IO;

namespace CalroVex.Utils.AresG2ProcToG3 {
    public class ConverterLog {

        private static StreamWriter _logStream;
        private static FileStream _fileStream;

        public static bool InSilentMode { get; set; }
        public static bool Verbose { get; set; }
        private static string _fileLogPath;

        public static string FileLogPath {
            get {
                return _fileLogPath;
            }
            set {
                // Closes any earlier file first so that reassigning the path releases its handle;
                // FileMode.Create then truncates an existing file at the new path.
                Close();
                _fileLogPath = value;
                _fileStream = new System.IO.FileStream(value, System.IO.FileMode.Create,
                    System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                _logStream = new System.IO.StreamWriter(_fileStream);
            }
        }

        public static void Log(string message = null) {
            WriteLine(message);
        }

        public static void LogError(string message) {
            WriteLine(string.Format(Strings.ErrorMessage, message,
                CultureInfo.InvariantCulture));
        }

        public static void LogWarning(string message) {
            WriteLine(string.Format(Strings.WarningMessage, message,
                CultureInfo.InvariantCulture));
        }

        public static void LogInfo(string message) {
            WriteLine(string.Format(Strings.InfoMessage, message,
                CultureInfo.InvariantCulture));
        }

        public static void LogDebug(string message) {
            if (Verbose)
                WriteLine(string.Format(Strings.DebugMessage, message,
                    CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Redirects only console output; the log file, if open, still receives every line.
        /// </summary>
        public static void SetLog(TextWriter tw) {
            Console.SetOut(tw);
        }


        static class Strings {
            public const string ErrorMessage = "ERROR - {0}";
            public const string WarningMessage = "WARNING - {0}";
            public const string InfoMessage = "INFO - {0}";
            public const string DebugMessage = "DEBUG - {0}";
        }

        public static void Close() {
            _logStream?.Close();
            _logStream?.Dispose();
            _fileStream?.Close();
            _fileStream?.Dispose();
            _logStream = null;
            _fileStream = null;
        }

        public static void LogHeader(string text) {
            if (Verbose) {
                string header = "**** " + text + " ****";
                // For text "Pass" the header "**** Pass ****" is 14 characters, so the border line
                // is 14 asterisks.
                string line = new string('*', header.Length);
                WriteLine("");
                WriteLine(line);
                WriteLine(header);
                WriteLine(line);
                WriteLine("");
            }
        }

        private static void WriteLine(string message = "") {
            if (!InSilentMode) {
                Console.WriteLine(message);
            }

            _logStream?.WriteLine(message);
            // Flushing after each line keeps the file current, so other readers, which
            // FileShare.ReadWrite allows, see output before Close.
            _logStream?.Flush();
        }
    }
}
