/*
 * Lets the user pick a .rad name, then, while holding the caller's lock, writes one combined
 * matrix file built by ZedPlotMatrix from all buffers and one file per buffer named
 * <basename>_<key>.rad. If the combined file fails, the error is kept and shown after the lock is
 * released, and the per-buffer files are still written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZedGraph;

namespace CalroVex.AresLog.AresLogControlsG3
{
    using Rheology.ARES.TartDBWrapperG3;

    internal partial class ZedGraphBufferSave
    {
        const string fmtStr = "G8";

        internal static void Dump(Dictionary<TocDef, RollingPointPairList> ppd)
        {
            if (ppd != null)
            {
                foreach (TocDef td in ppd.Keys)
                {
                }
            }
        }

        /// <summary>
        /// Does nothing if the dialog is cancelled; the chosen extension is dropped, and the
        /// directory and base name are reused for every file.
        /// </summary>
        internal static void SaveRadFileSet(Dictionary<TocDef, RollingPointPairList> ppd, double deltaTime, object lockFlag)
        {
            using (System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog())
            {
                sfd.DefaultExt = "rad";
                sfd.Filter = "RAD files|*.rad";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string radBaseName = System.IO.Path.GetFileNameWithoutExtension(sfd.FileName);
                    string path = System.IO.Path.GetDirectoryName(sfd.FileName);
                    string combinedError = null;
                    // Holding the lock across both steps keeps other holders of the same lock away
                    // from the buffers until every file is written.
                    lock (lockFlag)
                    {
                        // first save one matrix file:  <basename>.rad

                        string name = radBaseName + ".rad";
                        string fn = System.IO.Path.Combine(path, name);
                        try
                        {
                            ZedPlotMatrix zpm = new ZedPlotMatrix(ppd);
                            zpm.SaveToRadFile(fn, deltaTime);
                        }
                        catch (Exception ex)
                        {
                            // reported to the user once the lock is released
                            combinedError = ex.Message;
                        }

                        // now save the buffers as individual files
                        foreach (TocDef td in ppd.Keys)
                        {
                            // For base name "run" and a key whose text is "A", this yields
                            // run_A.rad in the chosen directory.
                            name = radBaseName + "_" + td.ToString() + ".rad";
                            fn = System.IO.Path.Combine(path, name);
                            saveBuffer(fn, TartWrap.GetName(td), ppd[td]);
                        }
                    }
                    // Shown only after the lock is released, so the waiting message box doesn't
                    // block other users of the lock.
                    if (combinedError != null)
                    {
                        System.Windows.Forms.MessageBox.Show("The combined file " + radBaseName + ".rad could not be written: " + combinedError);
                    }
                }
            }
        }
    }
}
