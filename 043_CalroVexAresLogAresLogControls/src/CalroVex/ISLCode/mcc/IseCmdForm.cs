/*
 * Compiles a one-line ISE command, typed or picked in the combo box, and sends the result to the
 * device through the tart database. Compile parses and resolves the text and shows the resolved
 * form. On success it builds the binary op, round-trips it through a memory stream into a BinOp
 * kept in LastBinOp, and enables Execute. Execute sends that op and pushes the source onto the
 * combo's history. Errors and status messages go to the shared AresLogUtils log.
 */
using System;

namespace CalroVex.ISLCode.mcc {
    public class IseCmdForm : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TextBox argEdit;
        private System.Windows.Forms.Button compBtn;
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.Button exeBtn;
        private System.Windows.Forms.ComboBox sourceCombo;

        /// <summary>
        /// Shows the form modelessly, so the caller continues at once and the form stays open
        /// beside its owner.
        /// </summary>
        public static void ShowIseCmdForm(AresLink.TartDBWrapper.ISuperTartDB tart, System.Windows.Forms.IWin32Window owner) {
            IseCmdForm form = new IseCmdForm(tart);
            form.Show(owner);
        }

        AresLink.TartDBWrapper.ISuperTartDB tart;
        /// <summary>
        /// Null whenever there is nothing valid to send. Only a successful compile sets it.
        /// </summary>
        BinOp.BinOp LastBinOp=null;
        /// <summary>
        /// The text as of the last compile, so the history entry matches the op that was actually
        /// sent.
        /// </summary>
        string sourceStr;

        public IseCmdForm(AresLink.TartDBWrapper.ISuperTartDB tart) {
            // The OpFactory singleton's variable and label tables are cleared, so each new form
            // starts from empty tables, which also resets them for any other open form.
            CompOp.OpFactory.Instance.Variables.Clear();
            CompOp.OpFactory.Instance.Labels.Clear();
            InitializeComponent();
            // Pressing Enter in the form runs Compile, not Execute.
            this.AcceptButton = compBtn;
            exeBtn.Enabled = false;
            this.tart = tart;
        }

        void onCompile(object sender, EventArgs e) {
            try {
                sourceStr = sourceCombo.Text;
                CompOp.Op op = new CompOp.Op(sourceStr);
                op.Resolve();
                this.argEdit.Text = op.ToString();

                if (op.HasErrors) {
                    foreach (var er in op.Errors) {
                        log(er.ToString());
                    }
                    LastBinOp = null;
                    exeBtn.Enabled = false;
                }
                else {
                    log("Compilation Successful");
                    op.SetCode();
                    CompOp.OpBuilder.BuildOp(op);

                    System.IO.MemoryStream strm1 = new System.IO.MemoryStream();
                    System.IO.BinaryWriter wrtr = new System.IO.BinaryWriter(strm1);
                    op.WriteCode(wrtr,100);

                    // The writer left the stream position at the end, so rewinding lets the reader
                    // parse the bytes just written.
                    strm1.Seek(0,System.IO.SeekOrigin.Begin);
                    System.IO.BinaryReader rdr = new System.IO.BinaryReader(strm1);

                    LastBinOp = new BinOp.BinOp(rdr);
                    CompOp.OpFactory.Instance.UvarTbl.ParseUvars(LastBinOp);

                    exeBtn.Enabled = true;
                }
            }
            catch (Exception ex) {
                log(ex.Message);
                LastBinOp = null;
                exeBtn.Enabled = false;
            }
        }


        void onExecuteOp(object sender,EventArgs e) {
            if (LastBinOp != null) {
                tart.SendRemoteBinOp(LastBinOp);

                string item0 = sourceCombo.Items.Count>0 ? sourceCombo.Items[0].ToString() : string.Empty;
                // Only the first history entry is checked for duplicates, so history ["a","b"]
                // becomes ["b","a","b"] after executing "b".
                if (string.Compare(sourceStr, item0) != 0) {
                    sourceCombo.Items.Insert(0, sourceStr);
                }
            }
        }
        private static void log(string msg) {
            AresLog.AresLogControls.AresLogUtils.LogMsg.Append(msg);
        }
        void onSelChng(object sender,EventArgs e) {
            // Picking a history entry replaces the text, so the compiled op no longer matches it
            // and Execute stays disabled until the next compile.
            exeBtn.Enabled = false;
        }
        void onClose(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IseCmdForm));
            this.argEdit = new System.Windows.Forms.TextBox();
            this.compBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            this.exeBtn = new System.Windows.Forms.Button();
            this.sourceCombo = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // argEdit
            // 
            this.argEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.argEdit.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.argEdit.Location = new System.Drawing.Point(12, 40);
            this.argEdit.Name = "argEdit";
            this.argEdit.ReadOnly = true;
            this.argEdit.Size = new System.Drawing.Size(366, 20);
            this.argEdit.TabIndex = 2;
            // 
            // compBtn
            // 
            this.compBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.compBtn.Location = new System.Drawing.Point(142, 66);
            this.compBtn.Name = "compBtn";
            this.compBtn.Size = new System.Drawing.Size(75, 23);
            this.compBtn.TabIndex = 3;
            this.compBtn.Text = "Compile";
            this.compBtn.UseVisualStyleBackColor = true;
            this.compBtn.Click += new System.EventHandler(this.onCompile);
            // 
            // closeBtn
            // 
            this.closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.closeBtn.Location = new System.Drawing.Point(304, 66);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(75, 23);
            this.closeBtn.TabIndex = 5;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new System.EventHandler(this.onClose);
            // 
            // exeBtn
            // 
            this.exeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.exeBtn.Location = new System.Drawing.Point(223, 66);
            this.exeBtn.Name = "exeBtn";
            this.exeBtn.Size = new System.Drawing.Size(75, 23);
            this.exeBtn.TabIndex = 7;
            this.exeBtn.Text = "Execute";
            this.exeBtn.UseVisualStyleBackColor = true;
            this.exeBtn.Click += new System.EventHandler(this.onExecuteOp);
            // 
            // sourceCombo
            // 
            this.sourceCombo.FormattingEnabled = true;
            this.sourceCombo.Location = new System.Drawing.Point(12, 13);
            this.sourceCombo.Name = "sourceCombo";
            this.sourceCombo.Size = new System.Drawing.Size(366, 21);
            this.sourceCombo.TabIndex = 8;
            this.sourceCombo.SelectedIndexChanged += new System.EventHandler(this.onSelChng);
            // 
            // IseCmdForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 95);
            this.Controls.Add(this.sourceCombo);
            this.Controls.Add(this.exeBtn);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.compBtn);
            this.Controls.Add(this.argEdit);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IseCmdForm";
            this.Text = "Run ISE Command";
            this.Click += new System.EventHandler(this.onCompile);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
