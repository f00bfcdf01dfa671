// Starts one of the programs that stand in CalroVex.dll: the first argument names the class that
// holds the program's Main (e.g. ZalsaNex.Program); the other arguments go on to it. A program that
// reads Environment.GetCommandLineArgs is named by CALROVEX_PROGRAM instead, so every argument is its own.
// A device stand-in (stubs/, in CalroVex.Stubs.dll) is started the same way, by its class name.
// A WPF app is named by its App class (e.g. AresG2ToG3ConverterApp.App): it is created and run.
using System;
using System.Linq;
using System.Reflection;

internal static class Start
{
    [STAThread]
    private static int Main(string[] args)
    {
        string name = Environment.GetEnvironmentVariable("CALROVEX_PROGRAM");
        if (string.IsNullOrEmpty(name))
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: CalroVex.Start <program class> [arguments]");
                return 2;
            }
            name = args[0];
            args = args.Skip(1).ToArray();
        }
        Type program = Assembly.Load("CalroVex").GetType(name, false) ?? Assembly.Load("CalroVex.Stubs").GetType(name, false);
        MethodInfo main = program?.GetMethod("Main", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (main == null && program?.GetMethod("InitializeComponent") != null && program.GetMethod("Run", Type.EmptyTypes) != null)
        {
            // A WPF application class (App.xaml): its StartupUri or Startup handler opens its window.
            object app = Activator.CreateInstance(program);
            program.GetMethod("InitializeComponent").Invoke(app, null);
            return (int)program.GetMethod("Run", Type.EmptyTypes).Invoke(app, null);
        }
        if (main == null)
        {
            Console.Error.WriteLine("no program " + name);
            return 2;
        }
        object[] mainArgs = main.GetParameters().Length == 0 ? null : new object[] { args };
        object result = main.Invoke(null, mainArgs);
        return result is int code ? code : 0;
    }
}
