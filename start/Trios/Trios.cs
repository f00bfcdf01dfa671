// The main program's exe, Trios.exe, as it restarts itself and as the connection manager and the
// other programs start it: its start runs the main form's Main (Trios.EuphylliaMainForm in CalroVex.dll).
using System;
using System.Reflection;

internal static class TriosStart
{
    [STAThread]
    private static void Main(string[] args)
    {
        Assembly.Load("CalroVex").GetType("Trios.EuphylliaMainForm", true)
            .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, new object[] { args });
    }
}
