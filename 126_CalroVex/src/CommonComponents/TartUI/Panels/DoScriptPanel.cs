using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Panel of an ARES-G3 calibration run by an instrument script: shows the document's prompt,
    /// and the Start button runs the document's script on the instrument.
    /// </summary>
    public class DoScriptPanel : TartPanel
    {
        public const string KeyStr = "DoScriptPanel";

        private readonly ITartInstrument tartInstr;

        public DoScriptPanel(ITartInstrument instr, AresCalDocType docType, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            tartInstr = instr;
            Name = KeyStr;

            ScriptCalDoc scriptDoc = doc as ScriptCalDoc;
            Button startBtn = new Button { Text = "Start", Dock = DockStyle.Top, Enabled = scriptDoc != null };
            startBtn.Click += onStart;
            Controls.Add(startBtn);
            Controls.Add(new Label { Text = scriptDoc != null ? scriptDoc.PromptStr : string.Empty, Dock = DockStyle.Top, AutoSize = false, Height = 60 });
        }

        private void onStart(object sender, EventArgs e)
        {
            ScriptCalDoc scriptDoc = Doc as ScriptCalDoc;
            IAresG3Instrument ares = tartInstr as IAresG3Instrument;
            if (scriptDoc == null || ares == null)
                return;
            // The script's own check of the mounted fixture decides whether it may run.
            if (!scriptDoc.checkGeometry())
                return;
            AresCalFactory.DoScript(scriptDoc.ScriptName, ares, scriptDoc.CalTD);
        }
    }
}
