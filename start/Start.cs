// Starts one of the programs that stand in CalroVex.dll: the first argument names the class that
// holds the program's Main (e.g. ZalsaNex.Program); the other arguments go on to it.
using System;
using System.Linq;
using System.Reflection;

internal static class Start
{
    [STAThread]
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: CalroVex.Start <program class> [arguments]");
            return 2;
        }
        Type program = Assembly.Load("CalroVex").GetType(args[0], false);
        MethodInfo main = program?.GetMethod("Main", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (main == null)
        {
            Console.Error.WriteLine("no program " + args[0]);
            return 2;
        }
        object[] mainArgs = main.GetParameters().Length == 0 ? null : new object[] { args.Skip(1).ToArray() };
        object result = main.Invoke(null, mainArgs);
        return result is int code ? code : 0;
    }
}
