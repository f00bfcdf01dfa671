/*
 * A dockable panel that shows script documents in a list, with a toolbar of script commands above
 * it. Each button's Tag holds a command name, which is forwarded to the application's command
 * consumer, and OnIdle asks the command router to refresh the visible buttons. Picking a list
 * entry makes that script the active document. The app's ActiveDocumentChanged event then selects
 * script documents back in the list, which keeps the list and the active document in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.Common.VisualMethodBuilder;
using CalroVex.Common.VisualMethodBuilder.Properties;

namespace CalroVex.CommonComponents.UI {
  public class ScriptManager : DockCntrlBase {
    private System.ComponentModel.IContainer components = null;
    private ToolStripContainer toolStripContainer1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripButton scriptFileOpen;
    private ToolStripButton scriptFileSaveAs;
    private ToolStripButton scriptFileClose;
    private ToolStripButton ScriptRunButton;
    private ToolStripButton ScriptPauseButton;
    private ToolStripButton scriptFileSave;
    private Panel filesListPanel;
    private ToolStripButton scriptFileNew;
    private ToolStripSeparator toolStripSeparator1;
    private ScriptListView scriptListView1;
    private ToolStripButton scriptExampleOpen;

    public ScriptManager() {
      // MainApp.App must implement IScriptApp for this subscription to work, and Dispose removes
      // the handler again.
      this.InitializeComponent();

      (MainApp.App as IScriptApp).ActiveDocumentChanged += this.ScriptManager_ActiveDocumentChanged;
    }
    

    public ToolStrip ScriptToolStrip { get { return this.toolStrip1; } }
    public IAppDoc SelectedScript { get { return this.scriptListView1?.SelectedScript; } }
    public ScriptListView ScriptList { get { return this.scriptListView1; } }


    /// <summary>
    /// Returns true for any ScriptDocBase and false otherwise. ActiveDoc is only set when there is
    /// no active document or its FileName differs, so picking the file that is already active
    /// changes nothing.
    /// </summary>
    public bool SelectScript(IAppDoc doc) {
      if (doc is ScriptDocBase) {
        IDocViewApp app = MainApp.App as IDocViewApp;
        if (app.ActiveDoc == null || (app.ActiveDoc as IAppDocMain).FileName != (doc as IAppDocMain).FileName) {
          app.ActiveDoc = doc;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Button states are refreshed only while the toolbar is visible.
    /// </summary>
    public void OnIdle() {
      if (this.ScriptToolStrip.Visible) {
        ApplicationHelper.CommandRouter.CheckAllVisibleButtons(this.ScriptToolStrip.Items);
      }
    }

    /// <summary>
    /// The Tag string is the command name; for example, the Run button sends "ScriptRun". The cast
    /// assumes the sender is a ToolStripButton whose Tag is a string.
    /// </summary>
    private void OnScriptButton(object sender, EventArgs e) {
      string cmd = (string)(sender as ToolStripButton).Tag;
      ApplicationHelper.CommandConsumer.HandleCmd(new MenuItemWrapper(cmd));
    }

    /// <summary>
    /// Double-click and selection change both activate the selected script through SelectScript.
    /// </summary>
    private void scriptListView1_MouseDoubleClick(object sender, MouseEventArgs e) {
      if (this.scriptListView1.AnySelected) {
        IAppDoc doc = this.scriptListView1.SelectedScript;
        this.SelectScript(doc);
      }
    }

    private void scriptListView1_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.scriptListView1.AnySelected) {
        IAppDoc doc = this.scriptListView1.SelectedScript;
        this.SelectScript(doc);
      }
    }

    private void ScriptManager_ActiveDocumentChanged(object sender, DocumentEventArgs e) {
      IDocViewApp app = MainApp.App as IDocViewApp;
      // Only script documents (script files and example scripts) are mirrored into the list; other document types
      // leave the selection as it was.
      if (e.Document != null && ((IAppDocEx)e.Document).Type == (int)AppType.Script) {
        this.ScriptList.SelectScript(e.Document);
      }
    }
    
    /// <summary>
    /// Unsubscribing first keeps the application from calling back into a disposed control.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        (MainApp.App as IScriptApp).ActiveDocumentChanged -= this.ScriptManager_ActiveDocumentChanged;
      }
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
    

    /// <summary>
    /// The Tag values set here are the command names that OnScriptButton dispatches.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.filesListPanel = new System.Windows.Forms.Panel();
      this.scriptListView1 = new CalroVex.CommonComponents.UI.ScriptListView();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.scriptFileNew = new System.Windows.Forms.ToolStripButton();
      this.scriptFileOpen = new System.Windows.Forms.ToolStripButton();
      this.scriptExampleOpen = new System.Windows.Forms.ToolStripButton();
      this.scriptFileSave = new System.Windows.Forms.ToolStripButton();
      this.scriptFileSaveAs = new System.Windows.Forms.ToolStripButton();
      this.scriptFileClose = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.ScriptRunButton = new System.Windows.Forms.ToolStripButton();
      this.ScriptPauseButton = new System.Windows.Forms.ToolStripButton();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.filesListPanel.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.filesListPanel);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(243, 387);
      this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.Size = new System.Drawing.Size(243, 412);
      this.toolStripContainer1.TabIndex = 0;
      this.toolStripContainer1.Text = "toolStripContainer1";
      // 
      // toolStripContainer1.TopToolStripPanel
      // 
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
      // 
      // filesListPanel
      // 
      this.filesListPanel.Controls.Add(this.scriptListView1);
      this.filesListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.filesListPanel.Location = new System.Drawing.Point(0, 0);
      this.filesListPanel.Name = "filesListPanel";
      this.filesListPanel.Size = new System.Drawing.Size(243, 387);
      this.filesListPanel.TabIndex = 0;
      // 
      // scriptListView1
      //
      this.scriptListView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.scriptListView1.Location = new System.Drawing.Point(0, 0);
      this.scriptListView1.Name = "scriptListView1";
      this.scriptListView1.Size = new System.Drawing.Size(243, 387);
      this.scriptListView1.TabIndex = 0;
      this.scriptListView1.SelectedIndexChanged += new System.EventHandler(this.scriptListView1_SelectedIndexChanged);
      this.scriptListView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.scriptListView1_MouseDoubleClick);
      // 
      // toolStrip1
      // 
      this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scriptFileNew,
            this.scriptFileOpen,
            this.scriptExampleOpen,
            this.scriptFileSave,
            this.scriptFileSaveAs,
            this.scriptFileClose,
            this.toolStripSeparator1,
            this.ScriptRunButton,
            this.ScriptPauseButton});
      this.toolStrip1.Location = new System.Drawing.Point(3, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(233, 25);
      this.toolStrip1.TabIndex = 0;
      // 
      // scriptFileNew
      // 
      this.scriptFileNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptFileNew.Image = Resources.VisualMethodBuilderadd16;
      this.scriptFileNew.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptFileNew.Name = "scriptFileNew";
      this.scriptFileNew.Size = new System.Drawing.Size(23, 22);
      this.scriptFileNew.Tag = "ScriptFileNew";
      this.scriptFileNew.Text = "New AutoPilot File...";
      this.scriptFileNew.ToolTipText = "Create a new AutoPilot document";
      this.scriptFileNew.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // scriptFileOpen
      // 
      this.scriptFileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptFileOpen.Image = Resources.folder_open16;
      this.scriptFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptFileOpen.Name = "scriptFileOpen";
      this.scriptFileOpen.Size = new System.Drawing.Size(23, 22);
      this.scriptFileOpen.Tag = "ScriptFileOpen";
      this.scriptFileOpen.Text = "Open AutoPilot File...";
      this.scriptFileOpen.ToolTipText = "Open a saved AutoPilot file";
      this.scriptFileOpen.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // scriptExampleOpen
      // 
      this.scriptExampleOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptExampleOpen.Image = Resources.folder_blue;
      this.scriptExampleOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptExampleOpen.Name = "scriptExampleOpen";
      this.scriptExampleOpen.Size = new System.Drawing.Size(23, 22);
      this.scriptExampleOpen.Tag = "ScriptExampleOpen";
      this.scriptExampleOpen.Text = "Open AutoPilot Example File...";
      this.scriptExampleOpen.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // scriptFileSave
      // 
      this.scriptFileSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptFileSave.Image = Resources.save16;
      this.scriptFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptFileSave.Name = "scriptFileSave";
      this.scriptFileSave.Size = new System.Drawing.Size(23, 22);
      this.scriptFileSave.Tag = "ScriptFileSave";
      this.scriptFileSave.Text = "Save AutoPilot file";
      this.scriptFileSave.ToolTipText = "Save the curent AutoPilot file";
      this.scriptFileSave.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // scriptFileSaveAs
      // 
      this.scriptFileSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptFileSaveAs.Image = Resources.disk_blue_window1;
      this.scriptFileSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptFileSaveAs.Name = "scriptFileSaveAs";
      this.scriptFileSaveAs.Size = new System.Drawing.Size(23, 22);
      this.scriptFileSaveAs.Tag = "ScriptFileSaveAs";
      this.scriptFileSaveAs.Text = "Save AutoPilot as...";
      this.scriptFileSaveAs.ToolTipText = "Save the current AutoPilot file to a new file name";
      this.scriptFileSaveAs.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // scriptFileClose
      // 
      this.scriptFileClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.scriptFileClose.Image = Resources.folder_closed;
      this.scriptFileClose.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.scriptFileClose.Name = "scriptFileClose";
      this.scriptFileClose.Size = new System.Drawing.Size(23, 22);
      this.scriptFileClose.Tag = "ScriptFileClose";
      this.scriptFileClose.Text = "Close the selected AutoPilot file";
      this.scriptFileClose.ToolTipText = "Closes the selected AutoPilot file";
      this.scriptFileClose.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // ScriptRunButton
      // 
      this.ScriptRunButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.ScriptRunButton.Image = Resources.media_play_16;
      this.ScriptRunButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.ScriptRunButton.Name = "ScriptRunButton";
      this.ScriptRunButton.Size = new System.Drawing.Size(23, 22);
      this.ScriptRunButton.Tag = "ScriptRun";
      this.ScriptRunButton.Text = "Start";
      this.ScriptRunButton.ToolTipText = "Run the selected AutoPilot script";
      this.ScriptRunButton.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // ScriptPauseButton
      // 
      this.ScriptPauseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.ScriptPauseButton.Image = Resources.media_pause_16;
      this.ScriptPauseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.ScriptPauseButton.Name = "ScriptPauseButton";
      this.ScriptPauseButton.Size = new System.Drawing.Size(23, 22);
      this.ScriptPauseButton.Tag = "ScriptBreak";
      this.ScriptPauseButton.Text = "ScriptBreak";
      this.ScriptPauseButton.ToolTipText = "Pause script execution";
      this.ScriptPauseButton.Click += new System.EventHandler(this.OnScriptButton);
      // 
      // imageList1
      // 
      this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
      // 
      // ScriptManager
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolStripContainer1);
      this.Name = "ScriptManager";
      this.Size = new System.Drawing.Size(243, 412);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.filesListPanel.ResumeLayout(false);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
