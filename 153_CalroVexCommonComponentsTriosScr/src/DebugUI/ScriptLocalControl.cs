/*
 * Shows a script host's local variables as name/value rows in a dockable panel. RunStateChanged is
 * marshalled onto the UI thread, where Run starts a 500 ms timer and Done stops it. On each tick
 * the control polls the host: when Host.BuildLocals is false it rebuilds the whole list from
 * Host.CurrLocals and sets the flag back to true, so the host and the panel hand the locals over
 * through that flag. Host must be assigned before the timer first ticks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    public partial class ScriptLocalControl : DockCntrlBase, IScriptLocalControl, IScriptTool
    {
        public const string KeyStr = "ScriptLocalControl";
        private Dictionary<string, string> localCache = new Dictionary<string, string>();
        public ScriptLocalControl() : base(KeyStr)
        {
            InitializeComponent();
            setupView();
        }

        private void setupView()
        {
            Title = "Python Local Variables";
            ImageName = "scroll_information";
            // Column 0 holds the name and column 1 the value, matching the SetData indexes used in
            // updateVariableDictionary.
            lightListView1.AddColumn("Name", 150, true, 0, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
            lightListView1.AddColumn("Value", 50, true, 1, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
        }

        public void Copy()
        {
            Trace.WriteLine("ScriptLocalControl.Copy");
        }
        public void RunStateChanged(ScriptDebugState newState)
        {
            if (newState == ScriptDebugState.Break)
            {
                Trace.WriteLine("ScriptLocalControl.RunStateChanged: " + newState.ToString());
            }
            // BeginInvoke queues the timer change on the control's thread without blocking the
            // caller, so it also runs after any Break trace above.
            this.BeginInvoke( (MethodInvoker) delegate () { runStateChangedUI(newState); });
        }

        public void LineChanged(int linenumber)
        {
            Trace.WriteLine("ScriptLocalControl.LineChanged: " + linenumber.ToString());
        }

        public IPythonScriptHost Host { get; set; }

        private void runStateChangedUI(ScriptDebugState newState)
        {
            // Only Run and Done touch the timer; Break and any other state leave it as it was.
            switch(newState)
            {
                case ScriptDebugState.Run:
                    updateTimer.Enabled = true;
                    break;
                case ScriptDebugState.Done:
                    updateTimer.Enabled = false;
                    break;
            }
        }
        private void onTick(object sender, EventArgs e)
        {
            // The tick reads the locals only while the flag is false, then sets it to true.
            if(Host.BuildLocals == false)
            {
                updateVariableDictionary(Host.CurrLocals);
                Host.BuildLocals = true;
            }
        }

        private void updateVariableDictionary(Dictionary<string, string> localVars)
        {
            // The list is cleared and refilled on every refresh, so rows appear in the
            // dictionary's enumeration order, and an empty dictionary leaves an empty list.
            lightListView1.ClearList();
            foreach (string item in localVars.Keys)
            {
                Trace.WriteLine("   local:"+item+" = "+localVars[item]);
                LightListObjectArrayItem litem = new LightListObjectArrayItem(2);
                litem.SetData(0, item);
                litem.SetData(1, localVars[item]);
                lightListView1.AddRowItem(litem);
            }
            {
                int count = lightListView1.RowCount;
                for (int n = 0; n < count; n++)
                {
                    Trace.WriteLine(lightListView1.GetRecord(n));
                }
            }
        }

    }
}
