/*
 * Hosts a borderless page inside a tab of the main form, with a subscription list on top and a
 * list of received notes below. The expand button toggles the subscription list: SizeListViews
 * shrinks or regrows it in steps while the notes list grows or shrinks to match, keeping the notes
 * list's bottom fixed. Each note arrives through AddCallbackNoteItem and goes in at the top, so
 * the newest is first. AdjustViewLength trims a list to the count chosen in the Show box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CalroVex.XmlRpc;
using System.Drawing;

namespace CalroVex.ThermalDMCComponents
{
    public class PageInstNotify : TabFormPageBase
    {
        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        /// <summary>
        /// Design-time height and position, captured once in the constructor, so SizeListViews can
        /// restore exact values instead of summing animation steps.
        /// </summary>
        private int LvSubscriptionHeight;
        private int lvContentHeight;
        private int lvConentTop;
        private Label label1;
        private ListView lvSubscription;
        private Button btnAddNote;
        private Button btnRemoveNote;
        private ListView lvContent;
        private Button btExpand;
        private ComboBox cbShowOption;
        private Label label2;
        private ColumnHeader data;
        private ToolTip toolTip1;
        private bool lvSubscriptionCollapsed;
        public ComboBox CbShowOption { get { return cbShowOption; } }
        public ListView LvContent { get { return lvContent; } }
        public bool LvSubscriptionCollapsed
        {
            get { return lvSubscriptionCollapsed; }
            set { lvSubscriptionCollapsed = value; }
        }

        private System.ComponentModel.IContainer components = null;

        public PageInstNotify(TabPage parentTabPage, Form mainForm)
            : base(parentTabPage, mainForm)
        {
            InitializeComponent();

            // Must follow InitializeComponent, since the controls and their sizes only exist after
            // it runs.
            LvSubscriptionHeight = lvSubscription.Height;
            lvContentHeight = LvContent.Height;
            lvConentTop = LvContent.Top;

            this.Show();
        }

        /// <summary>
        /// Flips the collapsed state, shows the down arrow while collapsed, hides Add and Remove
        /// while collapsed, then animates.
        /// </summary>
        private void OnlvSubscriptionExpand(object sender, EventArgs e)
        {

            LvSubscriptionCollapsed = !LvSubscriptionCollapsed;
            btExpand.Image = LvSubscriptionCollapsed  ? Properties.Resources.navigate_down2 : Properties.Resources.navigate_up2;
            btnAddNote.Visible = !LvSubscriptionCollapsed;
            btnRemoveNote.Visible = !LvSubscriptionCollapsed;
            SizeListViews(LvSubscriptionCollapsed);
        }

        /// <summary>
        /// Moves in nine steps of a tenth of the saved height, then snaps to the exact end. With
        /// height 129, delta is 12: nine steps remove 108, leaving 21, and the snap sets 0 with the
        /// notes list's top at the subscription list's top. The notes list height is always
        /// recomputed from its fixed bottom.
        /// </summary>
        private void SizeListViews(bool collapse)
        {
            int ANIMATIONDIV = 10;
            int delta = LvSubscriptionHeight / ANIMATIONDIV;
            int lvDetailsBot = LvContent.Bottom;
            for (int i = 0; i < ANIMATIONDIV-1; i++)
            {
                if (collapse)
                {
                    this.lvSubscription.Height -= delta;
                    this.LvContent.Top -= delta;
                    lvContent.Height = lvDetailsBot - lvContent.Top;
                }
                else
                {
                    this.lvSubscription.Height += delta;
                    this.LvContent.Top += delta;
                    lvContent.Height = lvDetailsBot - lvContent.Top;
                }
                // The loop blocks the message pump, so each step is painted at once, or only the
                // final state would show.
                lvSubscription.Invalidate();
                lvSubscription.Update();
                LvContent.Invalidate();
                LvContent.Update();
            }
            if (collapse)
            {
                this.lvSubscription.Height = 0;
                this.LvContent.Top = lvSubscription.Top;
                lvContent.Height = lvDetailsBot - lvContent.Top;
            }
            else
            {
                this.lvSubscription.Height = LvSubscriptionHeight;
                this.LvContent.Top = lvConentTop;
                lvContent.Height = lvDetailsBot - lvContent.Top;
            }
            lvSubscription.Invalidate();
            LvContent.Invalidate();
        }

        /// <summary>
        /// Items are removed from the end, which holds the oldest notes since new ones go in at
        /// index 0. With 35 items and "Last 30 entries", indices 34 down to 30 are removed, leaving
        /// 30. "All" or any other text leaves the list as it is.
        /// </summary>
        public void AdjustViewLength(ListView lv)
        {
            // Clear the cumstomized filter
            string filterDate = "";

            // Adjust the collection item length based on user's choice
            switch (cbShowOption.Text)
            {
                case "Today only":
                    filterDate = DateTime.Now.ToString("yyyy-MM-dd ");
                    break;
                case "Last three days":
                    filterDate = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd ");
                    break;
                case "Last 30 entries":
                    if (lv.Items.Count > 29)
                        for (int i = lv.Items.Count-1; i > 29; i--)
                            lv.Items.RemoveAt(i);
                    break;
                case "Last 100 entries":
                    if (lv.Items.Count > 99)
                        for (int i = lv.Items.Count-1; i > 99; i--)
                            lv.Items.RemoveAt(i);
                    break;
            }
        }
        /// <summary>
        /// Subitems follow the notes list's column order: timestamp, publisher, note name,
        /// type/size, then the data decoded by its XML-RPC type.
        /// </summary>
        public void AddCallbackNoteItem(serverNoteArgs e)
        {
            // Insert the notify item to the list.
            ListViewItem item = new ListViewItem(e.TimeStamp);
            item.SubItems.Add(e.CallerID);
            item.SubItems.Add(e.NoteName);
            item.SubItems.Add(e.DataType + "/" + e.DataSize.ToString());
            item.SubItems.Add(BrivoTo.getDataStringFromByteArrayByXmlRpcDataType(e.DataType, e.Data));
            lvContent.Items.Insert(0, item);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.lvSubscription = new System.Windows.Forms.ListView();
            this.btnRemoveNote = new System.Windows.Forms.Button();
            this.lvContent = new System.Windows.Forms.ListView();
            this.data = new System.Windows.Forms.ColumnHeader();
            this.btExpand = new System.Windows.Forms.Button();
            this.btnAddNote = new System.Windows.Forms.Button();
            this.cbShowOption = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.ColumnHeader name = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader change = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader timestamp = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader callerID = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader noteName = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ColumnHeader dataType = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // name
            // 
            name.Text = "Name";
            name.Width = 260;
            // 
            // change
            // 
            change.Text = "Notes publisher (Instrument)";
            change.Width = 260;
            // 
            // timestamp
            // 
            timestamp.Text = "Timestamp";
            timestamp.Width = 110;
            // 
            // callerID
            // 
            callerID.Text = "Published by";
            callerID.Width = 160;
            // 
            // noteName
            // 
            noteName.Text = "Note Name";
            noteName.Width = 160;
            // 
            // dataType
            // 
            dataType.Text = "Data Type/Size";
            dataType.Width = 100;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(189, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Subscribed Notes from the Instruments";
            // 
            // lvSubscription
            // 
            this.lvSubscription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSubscription.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            name,
            change});
            this.lvSubscription.Location = new System.Drawing.Point(12, 38);
            this.lvSubscription.Name = "lvSubscription";
            this.lvSubscription.Size = new System.Drawing.Size(605, 129);
            this.lvSubscription.TabIndex = 6;
            this.lvSubscription.UseCompatibleStateImageBehavior = false;
            this.lvSubscription.View = System.Windows.Forms.View.Details;
            // 
            // btnRemoveNote
            // 
            this.btnRemoveNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveNote.Image = global::CalroVex.ThermalDMCComponents.Properties.Resources.delete2;
            this.btnRemoveNote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRemoveNote.Location = new System.Drawing.Point(513, 9);
            this.btnRemoveNote.Name = "btnRemoveNote";
            this.btnRemoveNote.Size = new System.Drawing.Size(80, 23);
            this.btnRemoveNote.TabIndex = 3;
            this.btnRemoveNote.Text = "   Remove";
            this.toolTip1.SetToolTip(this.btnRemoveNote, "Remove subscription");
            this.btnRemoveNote.UseVisualStyleBackColor = true;
            // 
            // lvContent
            // 
            this.lvContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvContent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            timestamp,
            callerID,
            noteName,
            dataType,
            this.data});
            this.lvContent.Location = new System.Drawing.Point(12, 183);
            this.lvContent.Name = "lvContent";
            this.lvContent.Size = new System.Drawing.Size(604, 271);
            this.lvContent.TabIndex = 8;
            this.lvContent.UseCompatibleStateImageBehavior = false;
            this.lvContent.View = System.Windows.Forms.View.Details;
            // 
            // data
            // 
            this.data.Text = "Data";
            // 
            // btExpand
            // 
            this.btExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btExpand.BackColor = System.Drawing.Color.Transparent;
            this.btExpand.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btExpand.FlatAppearance.BorderSize = 0;
            this.btExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btExpand.Image = global::CalroVex.ThermalDMCComponents.Properties.Resources.navigate_up2;
            this.btExpand.Location = new System.Drawing.Point(595, 9);
            this.btExpand.Name = "btExpand";
            this.btExpand.Size = new System.Drawing.Size(27, 23);
            this.btExpand.TabIndex = 5;
            this.btExpand.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.btExpand, "Open or close the subscription list");
            this.btExpand.UseVisualStyleBackColor = false;
            this.btExpand.Click += new System.EventHandler(this.OnlvSubscriptionExpand);
            // 
            // btnAddNote
            // 
            this.btnAddNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddNote.Image = global::CalroVex.ThermalDMCComponents.Properties.Resources.add2;
            this.btnAddNote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddNote.Location = new System.Drawing.Point(430, 9);
            this.btnAddNote.Name = "btnAddNote";
            this.btnAddNote.Size = new System.Drawing.Size(80, 23);
            this.btnAddNote.TabIndex = 2;
            this.btnAddNote.Text = "  Add";
            this.toolTip1.SetToolTip(this.btnAddNote, "Add a new subscription to instrument");
            this.btnAddNote.UseVisualStyleBackColor = true;
            // 
            // cbShowOption
            // 
            this.cbShowOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbShowOption.FormattingEnabled = true;
            this.cbShowOption.Items.AddRange(new object[] {
            "Today only",
            "Last three days",
            "Last 30 entries",
            "Last 100 entries",
            "All"});
            this.cbShowOption.Location = new System.Drawing.Point(303, 11);
            this.cbShowOption.Name = "cbShowOption";
            this.cbShowOption.Size = new System.Drawing.Size(121, 21);
            this.cbShowOption.TabIndex = 1;
            this.cbShowOption.Text = "Last 30 entries";
            this.toolTip1.SetToolTip(this.cbShowOption, "Choose content show option");
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(263, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Show";
            // 
            // pageInstNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(629, 466);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbShowOption);
            this.Controls.Add(this.btExpand);
            this.Controls.Add(this.lvContent);
            this.Controls.Add(this.btnRemoveNote);
            this.Controls.Add(this.btnAddNote);
            this.Controls.Add(this.lvSubscription);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PageInstNotify";
            this.Text = "pageInstNotify";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
