/*
 * Declares parsing a string array into an options object, with an overload that also takes a
 * TextWriter.
 */
using System.IO;

namespace CalroVex.Utils.CommandLine
{
    public interface ICommandLineParser
    {
        bool ParseArguments(string[] args, object options);

        bool ParseArguments(string[] args, object options, TextWriter helpWriter);
    }
}
