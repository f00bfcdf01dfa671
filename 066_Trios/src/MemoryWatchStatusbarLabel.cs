/*
 * Shows live memory, paging and CPU figures for the machine and this process in a status bar
 * label. Each Tick calls OnUpdateLabelText. When that call is not on the main form's UI thread,
 * the method re-invokes itself there. On the UI thread it samples the performance counters and the
 * current process, then writes one pipe-separated line to the wrapped label. The label must be
 * supplied to the constructor before Add or Tick are called.
 */
using System;
using System.Drawing;
using CalroVex.Utils;
using System.Diagnostics;

namespace Trios
{
  public class MemoryWatchStatusbarLabel : CalroVex.Utils.IStatPanel
  {
    private delegate void SetUICallback();

    /// <summary>
    /// A rate counter needs two samples, so its first NextValue returns 0; after that each tick
    /// gives the average since the previous read.
    /// </summary>
    protected PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
    protected PerformanceCounter ramCounter = new PerformanceCounter("Memory", "Available MBytes");
    protected PerformanceCounter pageCounter = new PerformanceCounter("Paging File", "% Usage", "_Total");
    private Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();


    public void Add(StatusBarPosition position)
    {
      TheLabel.Add(position);
    }

    public void Tick()
    {
      OnUpdateLabelText();
    }

    public string StatusDescText { get; set; }
    public string StatusItemText { get; set; }

    public IStatusBarLabel TheLabel { get; set; }

    public Image image { get; set; }

    public MemoryWatchStatusbarLabel(CalroVex.Utils.IStatusBarLabel theLabelIn)
    {
      TheLabel = theLabelIn;
      TheLabel.Text = Properties.Resources.MemoryWatchStatusbarLabel_MemoryWatchStatusbarLabel_Memory_Watch;
      TheLabel.Image = image;

    }
    public virtual void OnUpdateLabelText()
    {
      if (CalroVex.Utils.MainApp.App.MainForm.InvokeRequired)
      {
        SetUICallback d = new SetUICallback(OnUpdateLabelText);
        // Any exception from the marshalled call is swallowed, so that tick returns without
        // updating the label.
        try { CalroVex.Utils.MainApp.App.MainForm.Invoke(d, new object[] { }); }
        catch { }
      }
      else
      {
        Process proc = Process.GetCurrentProcess();

        float availMB = ramCounter.NextValue();
        float availPage = pageCounter.NextValue();

        long allocated = proc.PrivateMemorySize64;
        // The long is cast to double before dividing, so the result keeps its fraction:
        // 2,147,483,648 private bytes over 8,589,934,592 physical bytes gives 25.0.
        double percentMem = (double)(proc.PrivateMemorySize64) / computerInfo.TotalPhysicalMemory * 100;
        double vMem = (double)(proc.PrivateMemorySize64) / computerInfo.TotalVirtualMemory * 100;
        // The Process object is released once the last reading from it is taken.
        proc.Dispose();
        float cpuPercent = cpuCounter.NextValue();

        TheLabel.Text =
        String.Format(Properties.Resources.MemoryWatchStatusbarLabel_OnUpdateLabelText_Avail__0___________MB, availMB)
        + " | "
        + String.Format(Properties.Resources.MemoryWatchStatusbarLabel_OnUpdateLabelText_Page__0_______, availPage)
        + " | "
        + String.Format(Properties.Resources.MemoryWatchStatusbarLabel_OnUpdateLabelText__0___________Bytes_Allocated, allocated)
        + " | "
        + String.Format(Properties.Resources.MemoryWatchStatusbarLabel_OnUpdateLabelText_Physical__0__________, percentMem)
        + " | "
        + String.Format(Properties.Resources.MemoryWatchStatusbarLabel_OnUpdateLabelText_Virtual__0__________, vMem)
        + " | "
        + String.Format("CPU {0:0}%", cpuPercent);
      }
    }
  }
}
