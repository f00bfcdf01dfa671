/*
 * Command-line entry point that runs a G2-to-G3 procedure conversion on a single file, on a
 * folder, or with no arguments. It points the converter log at Log.txt, picks a converter subclass
 * from the argument count and the /f switch, sets its MasterG3Path, and then calls Convert. A
 * single argument prints the usage text instead. The log is closed before exit.
 */
using System;
using System.Linq;
using CalroVex.Utils.AresG2ProcToG3;

namespace AresG2ProcToG3
{
    internal class Program
    {
        // The converter app's registry value and default for the master G3 procedures folder.
        const string ConversionRootPath = "%PROGRAMDATA%/CalroVex/TRIOS/Ares-G3/AresConversionResults";

        /// <summary>
        /// Evaluated on each access, with the expanded constant passed as the default for the
        /// ConversionRootPath registry value.
        /// </summary>
        static string MasterG3Path => RegUtils.GetRegString("ConversionRootPath", Environment.ExpandEnvironmentVariables(ConversionRootPath));

        private static void Main(string[] args)
        {
            ConverterLog.FileLogPath = "Log.txt";
            BaseAresG2ProcToG3Converter converter = null;
            // With no arguments the default converter runs with null source and destination.
            if (args.Count() == 0)
            {
                converter = new DefaultAresG2ProcToG3Converter();
                converter.MasterG3Path = MasterG3Path;
                converter.Convert(null, null, true);
            }
            else if (args.Count() > 1)
            {
                // pos is where /f is looked for. With three arguments it is args[0], as in "/f src
                // dst"; otherwise it is args[1], as in "/q /f src dst".
                int pos = 1;
                if (args.Count() == 3)
                    pos = 0;
                // /q is only recognised as the first argument.
                if (args[0] == "/q")
                    ConverterLog.InSilentMode = true;
                if (args[pos] == "/f")
                {
                    converter = new FolderBasedAresG2ProcToG3Converter();
                }
                else
                {
                    converter = new FileBasedAresG2ProcToG3Converter();
                }
                if (converter != null)
                {
                    string source = args[0];
                    string destination = args[1];
                    // With three or four arguments, source and destination are the last two; with
                    // two they are args[0] and args[1].
                    if (args.Count() == 4)
                    {
                        source = args[2];
                        destination = args[3];
                    }
                    else if (args.Count() == 3)
                    {
                        source = args[1];
                        destination = args[2];
                    }
                    converter.MasterG3Path = MasterG3Path;
                    converter.Convert(source, destination, true);
                }
                else
                {
                    WriteErorrMessage();
                }
            }
            else
            {
                WriteErorrMessage();
            }
            // Reached on every path, including after the usage text.
            ConverterLog.Close();
        }

        private static void WriteErorrMessage()
        {
            System.Console.WriteLine("Usage: AresG2ProcToG3 {/q} {/f} {source} {dest}");
            System.Console.WriteLine();
            System.Console.WriteLine("      /q - Quiet mode. No console logging. Log.txt will still be produced per session");
            System.Console.WriteLine("      /f - Perform a folder based conversion specified by folders in source and dest");
            System.Console.WriteLine("  source - Source folder or file");
            System.Console.WriteLine("    dest - Destination folder or file");
        }
    }
}
