/*
 * Wraps a NotificationControl that fills the form. Construction passes it the printer and the file
 * names and registers its NotificationOnIdle handler with the application's idle scheduler.
 * Closing stops its load thread, unregisters that same handler, then removes and disposes the
 * control.
 */
namespace CalroVex.CommonComponents.UI;
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using static CalroVex.Utils.MainApp;

/// <summary>
/// Summary description for NotificationDialog.
/// </summary>
public partial class NotificationDialog : Form
    {
    NotificationControl ncl = new NotificationControl() { Dock = DockStyle.Fill };

    public NotificationDialog(string[] fileName, IPdfPrinter pdfPrinter)
        {
        InitializeComponent();
        ncl.PdfPrinter = pdfPrinter;
        Controls.Add(ncl);
        CenterToParent();
        ncl.DelayLoadFileByName(fileName);
        App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), ncl.NotificationOnIdle);
        }

    void OnFormClosing(object sender, FormClosingEventArgs e)
        {
        ncl.StopLoadThread();
        App.IdleScheduler.RemoveClientForIdleProcessing(ncl.NotificationOnIdle);
        Controls.Remove(ncl);
        ncl.Dispose();
        }
    }
