// Stand-in for the process of the Microsoft Excel host program, which the Excel interop stand-in
// (../Excel.cs) starts for each Application: a process with one window of its own, hidden until the
// application is made visible. It writes the window's handle as its first output line, then shows
// the window for each input line "1" and hides it for "0". It ends when it is ended, when its
// shown window is closed, or when its input closes (the program that started it has ended).
using System;
using System.Threading;
using System.Windows.Forms;

internal static class ExcelHost
{
    [STAThread]
    private static void Main()
    {
        var window = new Form { Text = "Excel" };
        window.FormClosed += (s, e) => Application.ExitThread();
        Console.WriteLine(window.Handle.ToInt64());
        Console.Out.Flush();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                bool show = line == "1";
                window.BeginInvoke(new MethodInvoker(() => window.Visible = show));
            }
            Environment.Exit(0);
        }) { IsBackground = true }.Start();
        Application.Run();
    }
}
