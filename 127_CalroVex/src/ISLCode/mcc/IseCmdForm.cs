/*
 * Compiles a typed ISE command into a binary operation and sends it to the instrument. Compile
 * parses and resolves the combo box text into an Op. On errors it logs each one. Otherwise it
 * serializes the Op to memory and reads it back as a BinOp, which it keeps in LastBinOp. Execute
 * sends LastBinOp through the tart link; on success it logs the command and records it in the
 * combo box history. The Execute button is enabled only after a successful compile and is disabled
 * again by any failure or by picking another history item.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.AresLog.AresLogControlsG3;

namespace CalroVex.ISLCode.mcc
{
  /// <summary>
  /// Display form allowing ISE Command that can be compiled/executed
  /// </summary>
  public class IseCmdForm : System.Windows.Forms.Form
  {
    private ISuperTartDB tart;
    public static void ShowIseCmdForm(ISuperTartDB tart, IWin32Window owner)
    {
      IseCmdForm form = new IseCmdForm(tart);
      form.Show(owner);
    }
    private System.Windows.Forms.TextBox argEdit;
    private System.Windows.Forms.Button compBtn;
    private System.Windows.Forms.Button closeBtn;
    /// <summary> IseCmdForm constructor </summary>
    public IseCmdForm(ISuperTartDB tart)
    {
      // Clears the shared OpFactory singleton's variables and labels so that names from earlier
      // compiles do not carry into this form's commands.
      OpFactory.Instance.Variables.Clear();
      OpFactory.Instance.Labels.Clear();
      InitializeComponent();
      // Pressing Enter compiles rather than executes.
      this.AcceptButton = compBtn;
      exeBtn.Enabled = false;
      this.tart = tart;
    }

    private void onCompile(object sender, EventArgs e)
    {
      try
      {
        // Captured here, so Execute logs and records the text that was compiled, even if the box
        // was edited afterward.
        sourceStr = sourceCombo.Text;
        Op op = new Op(sourceStr);     // compile the text operation  
        op.Resolve();
        argEdit.Text = op.ToString();    // for debugging

        if (op.HasErrors)
        {
          log("*** Compilation FAILED ***");
          foreach (CodeError err in op.Errors)
          {
            log("   " + err.ToString());
          }

          // Dropping the previous BinOp prevents a stale command from being executed after a
          // failed compile.
          LastBinOp = null;
          exeBtn.Enabled = false;
        }
        else
        {
          op.SetCode();
          OpBuilder.BuildOp(op);   // Vars with register assignments needed by the BinOp
          MemoryStream mem = new MemoryStream();  // create a memory stream  
          BinaryWriter writer = new BinaryWriter(mem);  // create a memory stream writer  
          op.WriteCode(writer, 100); // serialize the BaseOp to the writer
          // The writer leaves the stream at its end, so the stream must be rewound before the
          // reader can rebuild the BinOp from the first byte.
          mem.Seek(0, SeekOrigin.Begin);  // rewind memory stream
          BinaryReader reader = new BinaryReader(mem); // Make a reader to read and build the Binary Operation
          LastBinOp = new BinOp.BinOp(reader); // Create a BinOp   
          OpFactory.Instance.UvarTbl.ParseUvars(LastBinOp);
          exeBtn.Enabled = true;
          // at this point the BinOp is ready to be executed
        }
      }
      catch (Exception err)
      {
        log(err.Message);
        LastBinOp = null;
        exeBtn.Enabled = false;
      }
    }

    private BinOp.BinOp LastBinOp;

    private void onExecuteOp(object sender, EventArgs e)
    {
      if (LastBinOp != null)
      {
        // Logging and history happen only when the send reports success.
        if (tart.SendRemoteBinOp(LastBinOp))
        {
          log("Run ISE Command: " + sourceStr);
          
            string current = sourceCombo.Items.Count > 0 ? sourceCombo.Items[0].ToString() : string.Empty;

            // Only the top history entry is compared. For example, with history ["a","b"], running
            // "b" inserts it again, giving ["b","a","b"].
            if (string.Compare(sourceStr, current) != 0)
            {
                sourceCombo.Items.Insert(0, sourceStr);
            }
        }
        else
        {
          log("*** ISE command execution failed");
        }
      }
    }

    private static void log(string msg)
    {
      AresLogUtils.LogMsg.Append(msg);
    }

    private string sourceStr;

    private System.Windows.Forms.Button exeBtn;

    private void onSelChng(object sender, EventArgs e)
    {
      // The compiled op may no longer match the selected text, so it must be recompiled before it
      // can be run.
      exeBtn.Enabled = false;
    }

    private void onClose(object sender, EventArgs e)
    {
      Close();
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ComboBox sourceCombo;
    
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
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
      this.argEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right));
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
