// The ARES G2-to-G3 converter app's exe, AresG2ToG3ConverterApp.exe, as the G3 ribbon's Convert G2 starts it:
// its start creates the app (AresG2ToG3ConverterApp.App in CalroVex.dll) and runs it, and the StartupUri of
// its App.xaml opens its MainWindow.
using System;
using System.Reflection;

internal static class ConverterAppStart
{
    [STAThread]
    private static int Main()
    {
        Type program = Assembly.Load("CalroVex").GetType("AresG2ToG3ConverterApp.App", true);
        object app = Activator.CreateInstance(program);
        program.GetMethod("InitializeComponent").Invoke(app, null);
        return (int)program.GetMethod("Run", Type.EmptyTypes).Invoke(app, null);
    }
}
