/*
 * Shows a script as a numbered, one-column list in a dockable debug panel, highlights the
 * executing line, toggles breakpoints on double-click and sends stop, step and continue requests
 * to Host. Host pushes changes through ScriptChanged, LineChanged and RunStateChanged, and each
 * update is posted with BeginInvoke so the list and buttons change on the UI thread. currentLine
 * is the 0-based highlighted row, or -1 when none, while Host keeps breakpoints as 1-based line
 * numbers. Icon indices into imageList1 are 0 for the current line, 1 for a breakpoint and 2 for
 * the current line on a breakpoint. Host has to be assigned before scripts or lines arrive, as
 * those paths read Host.BreakPoints.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.Utils;
using Scripting = CalroVex.CommonComponents.TriosScripting;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    public partial class CodeViewControl : DockCntrlBase, ICodeViewControl, IScriptTool, INotifiableRowDoubleClicked
    {
        public const string KeyStr = "PythonCodeViewControl";
        /// <summary>
        /// Row text is the 1-based line number, " : ", then the code, e.g. "12 : x = 1";
        /// RowDoubleClicked cuts at the first colon to get the code back.
        /// </summary>
        private const string LineFormatter = "{0} : {1}";
        public CodeViewControl() : base(CodeViewControl.KeyStr)
        {
            this.InitializeComponent();
            this.SetupView();
        }

        private void SetupView()
        {
            this.ImageName = "scroll_information";
            this.Title = "Python Code View";
            this.codeLineView.AddColumn("Source Code", 50, true, 0, LightListViewControl.StringComparer,
                LightListViewControl.StringFormat, System.Drawing.StringAlignment.Near,
                System.Drawing.StringAlignment.Near);
            this.codeLineView.NotifyDoubleClickedRow = this;
            this.codeLineView.BorderColor = System.Drawing.Color.Chocolate;
        }

        public int ScrollToLine
        {
            set
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    // Return the previously highlighted row to the normal background, keeping its
                    // breakpoint icon if it has one.
                    if (this.currentLine != -1)
                    {
                        var item = (IObjectList)codeLineView.LightData[this.currentLine];
                        item.BackgroundColor = System.Drawing.SystemColors.Window;
                        item.ImageIndex = Host.BreakPoints != null && Host.BreakPoints.Contains(this.currentLine+1) ? 1 : -1;
                    }
                    // Out-of-range lines and the Aborted state both land on the last row, e.g.
                    // value 50 with 10 rows gives row 9.
                    this.currentLine = value >= 0 && value < this.codeLineView.RowCount && Host.DebugState != Scripting.ScriptDebugState.Aborted ? value : this.codeLineView.RowCount - 1;
                    this.codeLineView.ScrollToView(new System.Drawing.Point(0, this.currentLine), false);
                    this.lineLabel.Text = "Line: " + (this.currentLine + 1).ToString();

                    var selectedItem = (IObjectList)codeLineView.LightData[this.currentLine];
                    selectedItem.BackgroundColor = System.Drawing.SystemColors.Highlight;
                    // Icon 2 marks a current line that also has a breakpoint; icon 0 marks a plain
                    // current line.
                    selectedItem.ImageIndex = Host.BreakPoints != null && Host.BreakPoints.Contains(this.currentLine + 1) ? 2 : 0;
                    this.codeLineView.AdjustAndUpdate();
                }));
            }
        }

        public string SourceCode
        {
            set
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    // This posts behind any pending ScrollToLine. currentLine is reset with the rows,
                    // so a later scroll does not index past the new rows.
                    this.codeLineView.ClearList();
                    this.currentLine = -1;
                    // Only '\n' splits lines, and tabs become four spaces so indentation shows in
                    // the list.
                    string[] lines = value.Split('\n');
                    int i = 1;
                    foreach(var line in lines)
                    {
                        string l = line.Replace("\t", "    ");
                        var lto = new LightListObjectArrayItem(1);
                        lto.SetData(0, String.Format(LineFormatter, i++, l));
                        this.codeLineView.AddRowItem(lto);
                        // i was already advanced by the format call, so i-1 is the number of the
                        // row just added.
                        if(Host.BreakPoints != null && Host.BreakPoints.Contains(i-1))
                        {
                            ((IObjectList)codeLineView.LightData[codeLineView.LightData.Count - 1]).ImageIndex = 1;
                        }
                    }
                }));
            }
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            if (this.Host != null)
            {
                Host.Stop(false);
            }
        }

        public IPythonScriptHost Host { get; set; }

        private void toolStripButtonStep_Click(object sender, EventArgs e)
        {
            if(this.Host != null)
            {
                Host.Step();
            }
        }

        private void toolStripButtonContinue_Click(object sender, EventArgs e)
        {
            if (this.Host != null)
            {
                Host.Resume();
            }
        }

        private void breakButton_Click(object sender, EventArgs e)
        {
            if (this.Host != null)
            {
                Host.Step();
            }
        }

        public void ScriptChanged(string script)
        {
            this.SourceCode = script;
        }

        public void RunStateChanged(Scripting.ScriptDebugState newState)
        {
            // Updates are skipped while the control is being disposed or hidden.
            if(!Disposing && Visible)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    statusLabel.Text = "Status:" + newState.ToString();
                    // Stop works in Run, Step and Break; Break only while running; Continue and
                    // Step only while paused in Break or Step.
                    stopButton.Enabled = (Scripting.ScriptDebugState.Run == newState || Scripting.ScriptDebugState.Step == newState ||
                        Scripting.ScriptDebugState.Break == newState);
                    breakButton.Enabled = Scripting.ScriptDebugState.Run == newState;
                    continueButton.Enabled = stepButton.Enabled = (Scripting.ScriptDebugState.Break == newState ||
                        Scripting.ScriptDebugState.Step == newState);
                }));
            }
        }

        public void LineChanged(int linenumber)
        {
            this.ScrollToLine = linenumber -1;
        }

        private int currentLine = -1;

        public void RowDoubleClicked(int rowClicked)
        {
            // From here rowClicked is the 1-based line number that BreakPoints uses.
            rowClicked += 1;
            var item = (IObjectList)codeLineView.LightData[rowClicked-1];
            string v = item.GetColumnObjectData(0).ToString();
            // Drop the "n : " prefix so only the code is tested, e.g. "3 : # note" becomes "#
            // note".
            if (v.Contains(":"))
            {
                v = v.Substring(v.IndexOf(':') + 1).Trim();
            }
            // Blank lines and lines starting with '#' cannot hold a breakpoint, so the
            // double-click is ignored for them.
            if (v.Length > 0 && v[0] != '#')
            {
                if (Host.BreakPoints.Contains(rowClicked))
                {
                    Host.BreakPoints.Remove(rowClicked);
                }
                else
                {
                    Host.BreakPoints.Add(rowClicked);
                }
                // Redraw the row so the current-line highlight survives the toggle and the icon
                // shows the new breakpoint state.
                item.BackgroundColor = this.currentLine + 1 == rowClicked ? System.Drawing.SystemColors.Highlight : System.Drawing.SystemColors.Window;
                if (this.currentLine + 1 == rowClicked)
                {
                    item.ImageIndex = Host.BreakPoints != null && Host.BreakPoints.Contains(rowClicked) ? 2 : 0;
                }
                else
                {
                    item.ImageIndex = Host.BreakPoints != null && Host.BreakPoints.Contains(rowClicked) ? 1 : -1;
                }
                this.codeLineView.AdjustAndUpdate();
                // Saved after every toggle, once the row has been redrawn.
                Host.SaveBreakPoints();
            }
        }
    }
}
