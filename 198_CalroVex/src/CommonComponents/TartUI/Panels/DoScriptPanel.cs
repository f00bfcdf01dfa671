/*
 * Builds a panel with a prompt label and a Start button for a calibration that an instrument
 * script runs. The constructor reads the prompt from the document and enables Start only for a
 * ScriptCalDoc. onStart then runs either the MagTemp routine or the document's named script,
 * depending on the document type.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Panel of a calibration run by an instrument script: shows the document's prompt, and the
    /// Start button runs the document's script on the instrument.
    /// </summary>
    public class DoScriptPanel : TartPanel
    {
        public const string KeyStr = "DoScriptPanel";

        private readonly ITartInstrument tartInstr;
        private readonly AresCalDocType docType;

        public DoScriptPanel(ITartInstrument instr, AresCalDocType docType, TartCalBaseDoc doc)
            : this(KeyStr, instr, docType, doc)
        {
        }

        /// <summary>
        /// This constructor is protected so that a derived panel can pass its own key; the public
        /// constructor passes KeyStr.
        /// </summary>
        protected DoScriptPanel(string key, ITartInstrument instr, AresCalDocType docType, TartCalBaseDoc doc)
            : base(key, instr.SuperTart, instr.TartUI, doc)
        {
            tartInstr = instr;
            this.docType = docType;
            Name = key;

            ScriptCalDoc scriptDoc = doc as ScriptCalDoc;
            Button startBtn = new Button { Text = "Start", Dock = DockStyle.Top, Enabled = scriptDoc != null };
            startBtn.Click += onStart;
            Controls.Add(startBtn);
            // Both controls dock to the top. WinForms docks the last added control first, so the
            // label sits above the button.
            Controls.Add(new Label { Text = scriptDoc != null ? scriptDoc.PromptStr : string.Empty, Dock = DockStyle.Top, AutoSize = false, Height = 60 });
        }

        private void onStart(object sender, EventArgs e)
        {
            ScriptCalDoc scriptDoc = Doc as ScriptCalDoc;
            AresG2Instrument ares = tartInstr as AresG2Instrument;
            // Doc is read again at click time. Start does nothing if the document is not a
            // ScriptCalDoc or the instrument is not an AresG2Instrument.
            if (scriptDoc == null || ares == null)
                return;
            // Only MagTemp needs the owning form; every other document type runs the script named
            // by the document.
            if (docType == AresCalDocType.MagTemp)
                AresCalFactory.DoMagTempCal(FindForm(), ares);
            else
                AresCalFactory.DoScript(scriptDoc.ScriptName, ares);
        }
    }
}
