/*
 * Runs the instrument's Python scripts as child processes, building their command lines from the
 * arguments. Each public method starts one script through shell execution, blocks until it exits
 * and returns true only on exit code 0. An exception while starting returns false. The built
 * command line comes back through arguments, which is set before the start, so it is available
 * even on failure. LoadFromSavedInts first writes its data to two files in the working directory,
 * and its command line carries only the address and port.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh;

public class PythonInterface
{
    public static bool Load(IPAddress ip, int port, float w1, float w2, float f1, float f2, float T, float r,
        float phase, int maxPoints, out string arguments)
    {
        using var p = new Process();
        var startInfo = new ProcessStartInfo("load.py");
        // UseShellExecute = true lets the operating system choose the program associated with .py
        // files.
        startInfo.UseShellExecute = true;
        // FormattableString.Invariant writes the floats with a '.' decimal point whatever the
        // current culture, and each value is wrapped in quotes.
        startInfo.Arguments = FormattableString.Invariant($"-ip=\"{ip}\" -port=\"{port}\" -w1=\"{w1}\" -w2=\"{w2}\" -f1=\"{f1}\" ") +
                              FormattableString.Invariant($"-f2=\"{f2}\" -T=\"{T}\" -r=\"{r}\" -phase=\"{phase}\" -maxpts=\"{maxPoints}\"");
        arguments = startInfo.Arguments;
        p.StartInfo = startInfo;
        var val = 0;
        try
        {
            p.Start();
            p.WaitForExit();
            val = p.ExitCode;
        }
        catch
        {
            return false;
        }

        return val == 0;
    }

    public static bool LoadFromSavedInts(IPAddress ip, int port, int[] waveInts, int rateDiv, out string arguments)
    {
        var pointCount = waveInts.Length;
        // These are relative paths, so both files land in the process's current directory.
        // waveints.csv holds the count and then one value per line, and paramfile.dat holds
        // "count,rateDiv" on one line. Both files are closed before the script starts.
        using (var sw1 = new StreamWriter("waveints.csv"))
        {
            sw1.WriteLine(pointCount);
            for (var i = 0; i < pointCount; i++)
            {
                sw1.WriteLine(waveInts[i]);
            }
        }

        using (var sw2 = new StreamWriter("paramfile.dat"))
        {
            sw2.WriteLine($"{pointCount},{rateDiv}");
        }

        using var p = new Process();
        var startInfo = new ProcessStartInfo("loadFromSavedInts.py");
        startInfo.UseShellExecute = true;
        startInfo.Arguments = $"-ip=\"{ip}\" -port=\"{port}\"";
        arguments = startInfo.Arguments;
        p.StartInfo = startInfo;
        var val = 0;
        try
        {
            p.Start();
            p.WaitForExit();
            val = p.ExitCode;
        }
        catch
        {
            return false;
        }

        return val == 0;
    }

    public static bool Play(IPAddress ip, bool position, float tqamp, float posamp, float startpad, float endpad,
        float cycles, float motor, string file, bool doublerate, out string arguments)
    {
        using var p = new Process();
        var startInfo = new ProcessStartInfo("play.py");
        startInfo.UseShellExecute = true;
        startInfo.Arguments = FormattableString.Invariant($"-ip=\"{ip}\" -tqamp=\"{tqamp}\" -posamp=\"{posamp}\" ") +
                              FormattableString.Invariant($"-startpad=\"{startpad}\" -endpad=\"{endpad}\" -cycles=\"{cycles}\" -motor=\"{motor}\" ") +
                              $"-file=\"{EscapeArgument(file)}\"";
        // Flags are appended only when true, so an absent flag means false.
        startInfo.Arguments += position ? " -position" : string.Empty;
        startInfo.Arguments += doublerate ? " -doublerate" : string.Empty;
        arguments = startInfo.Arguments;
        p.StartInfo = startInfo;
        var val = 0;
        try
        {
            p.Start();
            p.WaitForExit();
            val = p.ExitCode;
        }
        catch
        {
            return false;
        }

        return val == 0;
    }

    public static bool Analysis(float fmin, float fmax, int fstep, float fsmult, float window, bool velocity,
        float iner, float fric, float cmpl, float rangelo, float rangehi, float geom, float avabove, string fin,
        string fout, out string arguments)
    {
        using var p = new Process();
        var startInfo = new ProcessStartInfo("analysis.py");
        startInfo.UseShellExecute = true;
        startInfo.Arguments = FormattableString.Invariant($"-fmin=\"{fmin}\" -fmax=\"{fmax}\" -fstep=\"{fstep}\" -fsmult=\"{fsmult}\" ") +
                              FormattableString.Invariant($"-window=\"{window}\" -iner=\"{iner}\" -fric=\"{fric}\" -cmpl=\"{cmpl}\" ") +
                              FormattableString.Invariant($"-rangelo=\"{rangelo}\" -rangehi=\"{rangehi}\" -geom=\"{geom}\" ") +
                              FormattableString.Invariant($"-avabove=\"{avabove}\" -fin=\"{EscapeArgument(fin)}\" -fout=\"{EscapeArgument(fout)}\"");
        // The velocity switch is appended last, and only when set.
        startInfo.Arguments += velocity ? " -velocity" : string.Empty;
        arguments = startInfo.Arguments;
        p.StartInfo = startInfo;
        var val = 0;
        try
        {
            p.Start();
            p.WaitForExit();
            val = p.ExitCode;
        }
        catch
        {
            return false;
        }

        return val == 0;
    }

    /// <summary>
    /// Escapes a value for use inside double quotes under the usual Windows command-line parsing.
    /// Backslashes directly before a quote are doubled and one more is added to escape the quote.
    /// Trailing backslashes are doubled so they do not escape the closing quote, and other
    /// backslashes pass through. For example, a\"b becomes a\\\"b and C:\dir\ becomes C:\dir\\.
    /// Null or empty is returned as is.
    /// </summary>
    private static string EscapeArgument(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        var sb = new StringBuilder();
        var backslashes = 0;
        foreach (var ch in value)
        {
            if (ch == '\\')
            {
                backslashes++;
                continue;
            }

            sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
            backslashes = 0;
            sb.Append(ch);
        }

        sb.Append('\\', backslashes * 2);
        return sb.ToString();
    }
}
