/*
 * A user control that lists script documents in a one-column ListView, one ScriptListViewItem per
 * document, and passes its context menu commands to the application's command consumer. Callers
 * add, remove, select and update rows by handing in the document, and rows are matched by document
 * Id, not by reference. Adding a document subscribes the control to that document's change events;
 * a name change then refreshes the row text on the UI thread, and removal unsubscribes. Before the
 * menu opens, each tagged item is copied into a temporary owner-draw item so the consumer can set
 * whether it is enabled and visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Common.VisualMethodBuilder.Properties;

namespace CalroVex.CommonComponents.UI
{
    public class ScriptListView : System.Windows.Forms.UserControl
    {
        public ScriptListView()
        {
            InitializeComponent();
        }

        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Nothing stops a document being added twice; each call adds another row and another
        /// OnChanged subscription.
        /// </summary>
        public void AddScript(ScriptDocBase scriptDoc)
        {
            ScriptListViewItem scriptItem = new ScriptListViewItem(scriptDoc);

            scriptFilesListView.Items.Add(scriptItem);

            // The document now holds a reference to this control through the handler until
            // RemoveScript takes it off again.
            scriptDoc.Events.OnChanged += this.onScriptDocChanged;
        }

        /// <summary>
        /// The unsubscribe runs only when a row with the same Id was found, so a document that was
        /// never added leaves the list and its events alone.
        /// </summary>
        public void RemoveScript(IAppDoc scriptDoc)
        {
            ScriptListViewItem scriptItem = FindDoc(scriptDoc as ScriptDocBase);

            if (scriptItem != null)
            {
                scriptFilesListView.Items.Remove(scriptItem);
                (scriptDoc as IAppDocEx).Events.OnChanged -= this.onScriptDocChanged;
            }
        }

        /// <summary>
        /// Every row's Selected flag is rewritten, so rows whose Id differs are deselected and only
        /// a matching row ends up selected.
        /// </summary>
        public void SelectScript(IAppDoc scriptDoc)
        {
            foreach (ListViewItem item in scriptFilesListView.Items)
            {
                ScriptListViewItem scriptItem = item as ScriptListViewItem;

                item.Selected = scriptDoc.Id == scriptItem.ScriptDoc.Id;
            }
        }

        /// <summary>
        /// Sets the same text and tooltip as the ScriptListViewItem constructor, so a renamed or
        /// re-saved document shows its new name.
        /// </summary>
        public void UpdateScript(IAppDoc scriptDoc)
        {
            ScriptListViewItem scriptItem = FindDoc(scriptDoc as ScriptDocBase);
            if (scriptItem != null)
            {
                scriptItem.Text = (scriptDoc as IAppDocEx).DisplayFileName();
                scriptItem.ToolTipText = (scriptDoc as IAppDoc).FileName;
            }
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                return scriptFilesListView.Items.Count;
            }
        }

        [Browsable(false)]
        public bool AnySelected
        {
            get
            {
                return scriptFilesListView.SelectedItems.Count > 0;
            }
        }

        /// <summary>
        /// Returns the first selected row's document, or null when nothing is selected.
        /// </summary>
        [Browsable(false)]
        public IAppDoc SelectedScript
        {
            get
            {
                IAppDoc scriptDoc = null;

                if (scriptFilesListView.SelectedItems.Count > 0)
                    scriptDoc = (scriptFilesListView.SelectedItems[0] as ScriptListViewItem).ScriptDoc;

                return scriptDoc;
            }
        }

        /// <summary>
        /// Builds a new list on each read, in list order, skipping any row that is not a
        /// ScriptListViewItem.
        /// </summary>
        public List<IAppDoc> ScriptItems
        {
            get
            {
                List<IAppDoc> scriptList = new List<IAppDoc>();

                foreach (Object item in scriptFilesListView.Items)
                {
                    if (item is ScriptListViewItem)
                        scriptList.Add((item as ScriptListViewItem).ScriptDoc);
                }

                return scriptList;
            }
        }

        public List<IAppDoc> SelectedScriptItems
        {
            get
            {
                List<IAppDoc> scriptList = new List<IAppDoc>();

                foreach (Object item in scriptFilesListView.SelectedItems)
                {
                    if (item is ScriptListViewItem)
                        scriptList.Add((item as ScriptListViewItem).ScriptDoc);
                }

                return scriptList;
            }
        }

        /// <summary>
        /// Re-raises the inner ListView's event with this control as the sender. The handler is
        /// copied to a local first so an unsubscribe between the null check and the call cannot
        /// leave a null delegate.
        /// </summary>
        private void scriptFilesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Forwards the double-click to this control's own MouseDoubleClick, so the host handles it
        /// without reaching the inner ListView.
        /// </summary>
        private void scriptFilesListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void scriptFilesListView_SizeChanged(object sender, EventArgs e)
        {
            // Stretches the single column to fill the list, leaving room for a vertical scrollbar;
            // a 150 px wide list with a 17 px scrollbar gets a 133 px column.
            columnHeader2.Width = scriptFilesListView.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>
        /// A linear search by Id over all rows. It returns null when the document is null or when
        /// no row matches.
        /// </summary>
        private ScriptListViewItem FindDoc(ScriptDocBase doc)
        {
            foreach (Object item in scriptFilesListView.Items)
            {
                ScriptListViewItem scriptItem = item as ScriptListViewItem;
                string tmp = (item as ScriptListViewItem).ScriptDoc.FileName;
                if (doc != null && scriptItem.ScriptDoc.Id == doc.Id)
                {
                    return scriptItem;
                }
            }

            return null;
        }

        /// <summary>
        /// One change event can carry several argument objects, and only name changes are acted on.
        /// The row update is queued through App.BeginInvokeForUI and runs later, so the row may be
        /// gone by then; that is why the FindDoc result is checked for null.
        /// </summary>
        private void onScriptDocChanged(Object sender, MultipleEventArgs e)
        {
            foreach (SingleEventArgs args in e)
            {
                if (args is ResultsDocNameChangedEventArgs)
                {
                    App.BeginInvokeForUI(new Action(() =>
                    {
                        ResultsDocNameChangedEventArgs nameChangedArgs = args as ResultsDocNameChangedEventArgs;
                        ScriptDocBase doc = sender as ScriptDocBase;
                        ScriptListViewItem scriptItem = FindDoc(doc);
                        if (scriptItem != null)
                            scriptItem.Text = doc.DisplayFileName();
                    }));
                }
            }
        }

        /// <summary>
        /// Every menu item in the strip shares this handler. The items differ only in the Tag
        /// string set in InitializeComponent, which goes along with the item in the wrapper.
        /// </summary>
        private void onScriptContextMenu(object sender, System.EventArgs e)
        {
            var wrapper = new MenuItemWrapper(sender);
            ApplicationHelper.CommandConsumer.HandleCmd(wrapper);
        }

        private void onContextMenuOpening(object sender, CancelEventArgs e)
        {
            // The dev tools item's text follows the current ShowDevTools state, so the same item
            // reads as either show or hide.
            showDevToolsToolStripMenuItem.Text = ScriptDocumentManager.Instance().ShowDevTools ? Resources.ScriptListView_HideDevTools : Resources.ScriptListView_ShowDevTools;

            foreach (ToolStripItem menuItem in contextMenuStrip1.Items)
            {
                ToolStripMenuItem toolStripDropDownItem = menuItem as ToolStripMenuItem;
                // Separators are not ToolStripMenuItems and items without a Tag are skipped, so
                // they keep their current state.
                if (toolStripDropDownItem != null && toolStripDropDownItem.Tag != null)
                {
                    //Convert to a MenuItemWrapper
                    ActiproSoftware.WinUICore.OwnerDrawMenuItem item = new ActiproSoftware.WinUICore.OwnerDrawMenuItem();
                    String s = (string)toolStripDropDownItem.Tag;
                    item.Tag = s;
                    item.Text = toolStripDropDownItem.Text;
                    var wrapper = new MenuItemWrapper(item);
                    ApplicationHelper.CommandConsumer.TweakMenuItem(wrapper);
                    // Copies back the Enabled and Visible values the consumer set on the temporary
                    // item.
                    toolStripDropDownItem.Enabled = item.Enabled;
                    toolStripDropDownItem.Visible = item.Visible;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout. Every menu item's Click goes to onScriptContextMenu, and
        /// imageList1 supplies the row images, whose indices come from each document's ScriptType.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptListView));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.scriptFilesListView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newAutopilotScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripOpenScriptLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToPythonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showPythonSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createArchiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extractArchiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDevToolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "stop_red 16.png");
            this.imageList1.Images.SetKeyName(1, "VisualMethodBuilder16.png");
            this.imageList1.Images.SetKeyName(2, "idle_16.png");
            this.imageList1.Images.SetKeyName(3, "package.png");
            this.imageList1.Images.SetKeyName(4, "document_add.png");
            this.imageList1.Images.SetKeyName(5, "taghost16.png");
            // 
            // scriptFilesListView
            // 
            this.scriptFilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.scriptFilesListView.ContextMenuStrip = this.contextMenuStrip1;
            this.scriptFilesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scriptFilesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.scriptFilesListView.HideSelection = false;
            this.scriptFilesListView.LargeImageList = this.imageList1;
            this.scriptFilesListView.Location = new System.Drawing.Point(0, 0);
            this.scriptFilesListView.Name = "scriptFilesListView";
            this.scriptFilesListView.ShowItemToolTips = true;
            this.scriptFilesListView.Size = new System.Drawing.Size(150, 150);
            this.scriptFilesListView.SmallImageList = this.imageList1;
            this.scriptFilesListView.TabIndex = 0;
            this.scriptFilesListView.UseCompatibleStateImageBehavior = false;
            this.scriptFilesListView.View = System.Windows.Forms.View.Details;
            this.scriptFilesListView.SelectedIndexChanged += new System.EventHandler(this.scriptFilesListView_SelectedIndexChanged);
            this.scriptFilesListView.SizeChanged += new System.EventHandler(this.scriptFilesListView_SizeChanged);
            this.scriptFilesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.scriptFilesListView_MouseDoubleClick);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 200;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newAutopilotScriptToolStripMenuItem,
            this.toolStripMenuItem2,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.closeAllToolStripMenuItem,
            this.toolStripOpenScriptLocation,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveAllToolStripMenuItem,
            this.exportToPythonToolStripMenuItem,
            this.showPythonSourceToolStripMenuItem,
            this.createArchiveToolStripMenuItem,
            this.extractArchiveToolStripMenuItem,
            this.showDevToolsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(184, 318);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.onContextMenuOpening);
            // 
            // newAutopilotScriptToolStripMenuItem
            // 
            this.newAutopilotScriptToolStripMenuItem.Image = Resources.VisualMethodBuilderadd16;
            this.newAutopilotScriptToolStripMenuItem.Name = "newAutopilotScriptToolStripMenuItem";
            this.newAutopilotScriptToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.newAutopilotScriptToolStripMenuItem.Tag = "ScriptFileNew";
            this.newAutopilotScriptToolStripMenuItem.Text = "&New Autopilot script";
            this.newAutopilotScriptToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = Resources.document_add1;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(183, 22);
            this.toolStripMenuItem2.Tag = "ScriptPythonNew";
            this.toolStripMenuItem2.Text = "New &Python script";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = Resources.folder_open16;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.openToolStripMenuItem.Tag = "ScriptFileOpen";
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Image = Resources.folder_closed;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.closeToolStripMenuItem.Tag = "ScriptFileClose";
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // closeAllToolStripMenuItem
            // 
            this.closeAllToolStripMenuItem.Name = "closeAllToolStripMenuItem";
            this.closeAllToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.closeAllToolStripMenuItem.Tag = "ScriptFileCloseAll";
            this.closeAllToolStripMenuItem.Text = "C&lose All";
            this.closeAllToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // toolStripOpenScriptLocation
            // 
            this.toolStripOpenScriptLocation.Name = "toolStripOpenScriptLocation";
            this.toolStripOpenScriptLocation.Size = new System.Drawing.Size(183, 22);
            this.toolStripOpenScriptLocation.Tag = "OpenScriptLocation";
            this.toolStripOpenScriptLocation.Text = "Open File Location";
            this.toolStripOpenScriptLocation.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(180, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = Resources.floppy_disk16;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.saveToolStripMenuItem.Tag = "ScriptFileSave";
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.saveAsToolStripMenuItem.Tag = "ScriptFileSaveAs";
            this.saveAsToolStripMenuItem.Text = "Save &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // saveAllToolStripMenuItem
            // 
            this.saveAllToolStripMenuItem.Image = Resources.floppy_disks16;
            this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
            this.saveAllToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.saveAllToolStripMenuItem.Tag = "ScriptFileSaveAll";
            this.saveAllToolStripMenuItem.Text = "Save All";
            this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // exportToPythonToolStripMenuItem
            // 
            this.exportToPythonToolStripMenuItem.Name = "exportToPythonToolStripMenuItem";
            this.exportToPythonToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.exportToPythonToolStripMenuItem.Tag = "ScriptExportPyFile";
            this.exportToPythonToolStripMenuItem.Text = "Export to Python";
            this.exportToPythonToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // showPythonSourceToolStripMenuItem
            // 
            this.showPythonSourceToolStripMenuItem.Name = "showPythonSourceToolStripMenuItem";
            this.showPythonSourceToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.showPythonSourceToolStripMenuItem.Tag = "ScriptShowPython";
            this.showPythonSourceToolStripMenuItem.Text = "Show Python Source";
            this.showPythonSourceToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // createArchiveToolStripMenuItem
            // 
            this.createArchiveToolStripMenuItem.Image = Resources.package_add;
            this.createArchiveToolStripMenuItem.Name = "createArchiveToolStripMenuItem";
            this.createArchiveToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.createArchiveToolStripMenuItem.Tag = "ScriptCreatePackage";
            this.createArchiveToolStripMenuItem.Text = "Create Arc&hive";
            this.createArchiveToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // extractArchiveToolStripMenuItem
            // 
            this.extractArchiveToolStripMenuItem.Name = "extractArchiveToolStripMenuItem";
            this.extractArchiveToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.extractArchiveToolStripMenuItem.Tag = "ScriptPackageExtract";
            this.extractArchiveToolStripMenuItem.Text = "Extract Archive...";
            this.extractArchiveToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // showDevToolsToolStripMenuItem
            // 
            this.showDevToolsToolStripMenuItem.Name = "showDevToolsToolStripMenuItem";
            this.showDevToolsToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.showDevToolsToolStripMenuItem.Tag = "ScriptShowDevTools";
            this.showDevToolsToolStripMenuItem.Text = "Show Dev Tools";
            this.showDevToolsToolStripMenuItem.Click += new System.EventHandler(this.onScriptContextMenu);
            // 
            // ScriptListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scriptFilesListView);
            this.Name = "ScriptListView";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ListView scriptFilesListView;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem newAutopilotScriptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToPythonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem showPythonSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createArchiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showDevToolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extractArchiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripOpenScriptLocation;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
