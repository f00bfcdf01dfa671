/*
 * Shows a modal dialog that edits the list of TocDef ids held in the instrument's ZONEDEF_APPEND
 * object. The constructor pulls that object from the server, waits for the transfer, and reads the
 * ids into tdAppend and the list box. Add, double-click remove and Clear All then change tdAppend
 * and the list box together. Commit writes the whole list back as an int array and pushes it to
 * the server. DoForm is the entry point, so nothing reaches the instrument until Commit is
 * pressed, and closing the dialog without committing drops the edits.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

#endregion

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ZoneDefAppendForm : Form
    {
        /// <summary>
        /// Both fromTart and appendDataVectors use this for the server round trips.
        /// </summary>
        readonly ISuperTartDB tart;
        /// <summary>
        /// Holds the edits locally until Commit; item i matches list box item i.
        /// </summary>
        readonly List<TocDef> tdAppend;
        private Button addBtn;
        private ListBox tartList;
        private TextBox idBox;
        private Label label1;
        private Button clearBtn;
        private Button commitBtn;
        private GroupBox groupBox1;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button closeButton;
        /// <summary>
        /// Reads the current append list from the instrument before filling the list box, so the
        /// box and tdAppend start in the same order.
        /// </summary>
        public ZoneDefAppendForm(ISuperTartDB tart)
        {
            this.tart = tart;
            InitializeComponent();
            tdAppend = fromTart();
            fill(tdAppend);
        }
        /// <summary>
        /// Leaves tart and tdAppend unset, so the button handlers are not usable from this
        /// constructor.
        /// </summary>
        public ZoneDefAppendForm() {
            InitializeComponent();
        }
        /// <summary>
        /// Only the local list and the box are emptied; the instrument keeps its previous list
        /// until Commit sends the empty one.
        /// </summary>
        void onClearAll(object sender, EventArgs e)
        {
            tdAppend.Clear();
            fill(tdAppend);
        }
        /// <summary>
        /// Sends the full local list, replacing nothing else on the form; an empty list is sent as
        /// is after Clear All.
        /// </summary>
        void onCommit(object sender, EventArgs e)
        {
            appendDataVectors(tdAppend);
        }

        /// <summary>
        /// Slot 0 holds the count, followed by the ids; an empty list sends an all-zero array the
        /// size of the object.
        /// </summary>
        void appendDataVectors(List<TocDef> tds)
        {
            int[] toks;
            if (tds.Count == 0)
                toks = new int[tart.GetObjQty(TocDef.ZONEDEF_APPEND)];
            else
            {
                // For example, ids 5 and 9 give toks {2, 5, 9}, a count slot plus one slot per id.
                toks = new int[tds.Count + 1];
                toks[0] = tds.Count;
                for (int i = 0; i < tds.Count; i++)
                    toks[i + 1] = (int)tds[i];
            }
            // The object is set locally before it is pushed, so the push carries toks.
            tart.SetObject(TocDef.ZONEDEF_APPEND, toks);
            tart.PushObjectToServer(TocDef.ZONEDEF_APPEND);
        }
        /// <summary>
        /// Ignores text that is not an integer, values not defined in TocDef, and IDs already
        /// listed, so the list never holds duplicates.
        /// </summary>
        void onAdd(object sender, EventArgs e) {
            int id;
            // Text such as "12a" fails the parse, and the input is dropped without any message.
            if (int.TryParse(idBox.Text, out id)) {
                if (Enum.IsDefined(typeof(TocDef), id)) {
                    TocDef td = (TocDef)id;
                    if (!tdAppend.Contains(td)) {
                        tdAppend.Add(td);
                        // Appending to both collections together keeps list box indexes equal to
                        // tdAppend indexes, which onRemoveSelected relies on.
                        tartList.Items.Add(tdString(td));
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the server transfer of the append object before reading it, so GetObject sees
        /// the pulled value.
        /// </summary>
        List<TocDef> fromTart() {
            List<TocDef> result = new List<TocDef>();
            tart.PullObjectFromServer(TocDef.ZONEDEF_APPEND, 0, 20);
            tart.WaitTx(TocDef.ZONEDEF_APPEND);
            object o = tart.GetObject(TocDef.ZONEDEF_APPEND);
            // If the object is not an int[], this cast throws InvalidCastException.
            int[] vals = (int[])o;
            // Element 0 is skipped; reading stops at the first zero, so IDs after a zero entry are
            // never shown.
            for (int i = 1; i < vals.Length; i++) {
                // For example, vals {2, 5, 9, 0} yields [5, 9], and vals {3, 5, 0, 7} yields only
                // [5].
                if (vals[i] == 0) {
                    break;
                }
                result.Add((TocDef)vals[i]);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the box from scratch in list order, which restores the index match with the
        /// list.
        /// </summary>
        void fill(List<TocDef> tds) {
            tartList.Items.Clear();
            foreach (TocDef td in tds) {
                tartList.Items.Add(tdString(td));
            }
        }
        string tdString(TocDef td) {
            // Shows the TocDef name with its numeric value in brackets, for example "Name [42]"
            // for value 42.
            return string.Format("{0} [{1}]", TartScalar.GetName(td), (int)td);
        }

        /// <summary>
        /// Does nothing for instruments that do not implement ITartInstrument.
        /// </summary>
        public static void DoForm(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument instr) {
            // A null instr also fails this test, so nothing is shown.
            if( instr is ITartInstrument )
            {
                ISuperTartDB tart = (instr as ITartInstrument).SuperTart;
                // The using block disposes the wrapper, and with it the form, after ShowDialog
                // returns.
                using( DialogWrapper<ZoneDefAppendForm> form = DialogWrapper.CreateFromForm(new ZoneDefAppendForm( tart ) ) )
                {
                    // The lambda is passed in, not evaluated here, and looks up the registered
                    // provider's result for this prompt.
                    form.ShowDialog
                    ( 
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_ARES_TartUI_ModalDialogDefaultResultProvider >().CommonComponents_TartUI_Forms_ZoneDefAppendForm_PromptDoForm() 
                    );
                }
            }
        }
        /// <summary>
        /// Bound to double-click; removes by the same index from both collections because they are
        /// kept in parallel.
        /// </summary>
        void onRemoveSelected(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when a double-click lands with no item selected, so nothing is
            // removed.
            int i = tartList.SelectedIndex;
            if (i != -1)
            {
                // Both removals use the same index, so they must stay paired to keep the two
                // collections aligned.
                tartList.Items.RemoveAt(i);
                tdAppend.RemoveAt(i);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // The container is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.addBtn = new System.Windows.Forms.Button();
            this.tartList = new System.Windows.Forms.ListBox();
            this.idBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.clearBtn = new System.Windows.Forms.Button();
            this.commitBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // addBtn
            // 
            this.addBtn.BackColor = System.Drawing.SystemColors.Control;
            this.addBtn.Location = new System.Drawing.Point(207, 118);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(75, 23);
            this.addBtn.TabIndex = 4;
            this.addBtn.Text = "&Add";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.onAdd);
            // 
            // tartList
            // 
            this.tartList.FormattingEnabled = true;
            this.tartList.Location = new System.Drawing.Point(21, 19);
            this.tartList.Name = "tartList";
            this.tartList.Size = new System.Drawing.Size(170, 95);
            this.tartList.TabIndex = 0;
            this.tartList.DoubleClick += new System.EventHandler(this.onRemoveSelected);
            // 
            // idBox
            // 
            this.idBox.Location = new System.Drawing.Point(79, 120);
            this.idBox.Name = "idBox";
            this.idBox.Size = new System.Drawing.Size(112, 20);
            this.idBox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Tart ID";
            // 
            // clearBtn
            // 
            this.clearBtn.BackColor = System.Drawing.SystemColors.Control;
            this.clearBtn.Location = new System.Drawing.Point(207, 19);
            this.clearBtn.Name = "clearBtn";
            this.clearBtn.Size = new System.Drawing.Size(75, 23);
            this.clearBtn.TabIndex = 1;
            this.clearBtn.Text = "C&lear All";
            this.clearBtn.UseVisualStyleBackColor = true;
            this.clearBtn.Click += new System.EventHandler(this.onClearAll);
            // 
            // commitBtn
            // 
            this.commitBtn.BackColor = System.Drawing.SystemColors.Control;
            this.commitBtn.Location = new System.Drawing.Point(207, 53);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new System.Drawing.Size(75, 23);
            this.commitBtn.TabIndex = 2;
            this.commitBtn.Text = "&Commit";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new System.EventHandler(this.onCommit);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tartList);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.commitBtn);
            this.groupBox1.Controls.Add(this.addBtn);
            this.groupBox1.Controls.Add(this.idBox);
            this.groupBox1.Controls.Add(this.clearBtn);
            this.groupBox1.Location = new System.Drawing.Point(20, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 152);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Appended Data Objects";
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Location = new System.Drawing.Point(9, 58);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(340, 180);
            this.panelContent.TabIndex = 1;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Location = new System.Drawing.Point(9, 8);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(340, 50);
            this.panelHeader.TabIndex = 0;
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureHeader.Location = new System.Drawing.Point(11, 10);
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.Size = new System.Drawing.Size(34, 34);
            this.pictureHeader.TabIndex = 0;
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeader.Location = new System.Drawing.Point(70, 17);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(228, 20);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "Append Object to Data Stream";
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.BackColor = System.Drawing.SystemColors.Control;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.closeButton.Location = new System.Drawing.Point(274, 245);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 24);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // ZoneDefAppendForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = closeButton;
            this.ClientSize = new System.Drawing.Size(358, 276);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ZoneDefAppendForm";
            this.ShowIcon = false;
            this.Text = "CalroVex TRIOS";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
