/*
 * Shows the segments, signals and date of whichever row is active in the grid of the open
 * TAHistoryView form, inside a dockable tool window. The constructor finds that form, subscribes
 * to its grid's AfterRowActivate event and runs the handler once. The handler reads the Segments,
 * Signals and Date Time cells and splits the first two on carriage returns. It refills the two
 * list views, then writes the date into one of the panel titles. RemoveEvent undoes the
 * subscription.
 */
using Infragistics.Win.UltraWinGrid;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace CalroVex.ThermalGeneral.ExperimentHistory
{
	/// <summary>
	/// Tool window showing the segments and signals of the active history row.
	/// </summary>
	public sealed class HistoryInfoToolWindow : CalroVex.Utils.DockCntrlBase
	{
		
		/// <summary>
		/// Grid source for every refresh; set in the constructor and looked up again in
		/// RemoveEvent.
		/// </summary>
		private TAHistoryView historyView;
		private System.Windows.Forms.PropertyGrid sampleProperty;
		private System.Windows.Forms.Panel panelMethod;
		private System.Windows.Forms.Panel panelSignals;
		private CalroVex.UIComponents.TACollapsiblePanel collapsiblePanelSampleInfo;
		private CalroVex.UIComponents.TACollapsiblePanel collapsiblePanelMethod;
		private CalroVex.UIComponents.TACollapsiblePanel collapsiblePanelSignals;
		private System.Windows.Forms.PictureBox picSizingBarSampleInfo;
		private System.Windows.Forms.PictureBox picSizingBarMethod;
		private System.Windows.Forms.PictureBox picSizingBarSignals;
		internal System.Windows.Forms.Label labelSample;
		internal System.Windows.Forms.Label labelMethod;
		internal System.Windows.Forms.Label labelSiangls;
		internal CalroVex.ThermalGeneral.TAMethodEditor.TAMethodEditListView lvSegments;
		private System.Windows.Forms.ListView lvSignals;
		private System.Windows.Forms.ColumnHeader SignalName;
		private System.ComponentModel.IContainer components = null;
		public HistoryInfoToolWindow(string KeyStr):base(KeyStr)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			DoubleBuffered = true;
			DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.DockBottom;
			ImageName = "history";
			// The form must already be open under this name, because the next line uses the result
			// without a null check.
			historyView = System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;

			historyView.UltraGrid1.AfterRowActivate += new EventHandler(UltraGrid1_AfterRowActivate);

			// Fills the lists for the row that is already active, since no event fires for that
			// row.
			UltraGrid1_AfterRowActivate(null, EventArgs.Empty);
		}

		public void RemoveEvent()
		{
			// Looks the form up again, so nothing is dereferenced if it has closed; a new delegate
			// on the same method removes the one added in the constructor.
			historyView = System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;
			
			if (historyView != null)
				historyView.UltraGrid1.AfterRowActivate -= new EventHandler(UltraGrid1_AfterRowActivate);
		}

		private void UltraGrid1_AfterRowActivate(object sender, EventArgs e)
		{
			UltraGridRow ActiveRow = historyView.UltraGrid1.ActiveRow;
			int segmentCellIndex = historyView.UltraGrid1.DisplayLayout.Bands[0].Columns["Segments"].Index;
			// When no row is active nothing is cleared, so the lists keep showing the previous
			// row.
			if (ActiveRow != null && segmentCellIndex >= 0)
			{
				string segmentStr = ActiveRow.Cells[segmentCellIndex].Value as string;
				if (!string.IsNullOrEmpty(segmentStr))
				{
					segmentStr = segmentStr.Replace("Â","");
					// Numbers come from the split position, so empty parts still use up a number:
					// "A\r\rB" lists 1 A and 3 B.
					string[] segments = segmentStr.Split('\r');
					this.lvSegments.SuspendLayout();
					this.lvSegments.Items.Clear();

					for (int i = 0; i < segments.Length; i++)
					{
						if (string.IsNullOrEmpty(segments[i]))
						{
							continue;
						}

						ListViewItem item = this.lvSegments.Items.Add(Convert.ToString(i + 1));
						item.SubItems.Add(segments[i]);
					}
					this.lvSegments.ResumeLayout();

					int signalCellIndex = historyView.UltraGrid1.DisplayLayout.Bands[0].Columns["Signals"].Index;
					string signalStr = ActiveRow.Cells[signalCellIndex].Value as string;
					if (signalStr != null)
					{
						string[] signals = signalStr.Split('\r');
						this.lvSignals.SuspendLayout();
						lvSignals.Items.Clear();

						foreach (string sig in signals)
						{
							if (string.IsNullOrEmpty(sig))
							{
								continue;
							}
							lvSignals.Items.Add(sig);
						}
					}
					this.lvSignals.ResumeLayout();

					int dateTimeCellIndex = historyView.UltraGrid1.DisplayLayout.Bands[0].Columns["Date Time"].Index;
					string dateTime = ActiveRow.Cells[dateTimeCellIndex].Value as string;
					// The date goes to the sample title while that panel is taller than 2 pixels,
					// and to the method title otherwise.
					if (collapsiblePanelSampleInfo.Height > 2)
						labelSample.Text = string.Format(CalroVex.ThermalResources.Properties.Resources.SampleToolTitle, dateTime);
					else
						labelMethod.Text =  string.Format(CalroVex.ThermalResources.Properties.Resources.SegmentToolTitle, dateTime);
						
				}
			}
		}
		#region Private Methods

		private void OnMove(object sender, System.EventArgs e)
		{
	
		}

		private void OnResizeToolWindow(object sender, System.EventArgs e)
		{
		}

		private void OnDoubleClickToolWindow(object sender, System.EventArgs e)
		{
			// Double-clicking removes the border, and nothing in this class restores it.
			BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		#endregion

		private void OnLoad(object sender, System.EventArgs e)
		{
			// With a collapsed height of 0, the sample panel can end up no taller than 2 pixels,
			// which is the case where the row handler writes the date into the method title
			// instead.
			collapsiblePanelSampleInfo.CollapsedHeight = 0;
			collapsiblePanelSampleInfo.PanelCollap(labelSample);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryInfoToolWindow));
			System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
			System.Drawing.StringFormat stringFormat2 = new System.Drawing.StringFormat();
			CalroVex.UIComponents.ListViewColumnSorter listViewColumnSorter1 = new CalroVex.UIComponents.ListViewColumnSorter();
			this.collapsiblePanelSignals = new CalroVex.UIComponents.TACollapsiblePanel();
			this.labelSiangls = new System.Windows.Forms.Label();
			this.panelSignals = new System.Windows.Forms.Panel();
			this.lvSignals = new System.Windows.Forms.ListView();
			this.SignalName = new System.Windows.Forms.ColumnHeader();
			this.picSizingBarSignals = new System.Windows.Forms.PictureBox();
			this.collapsiblePanelMethod = new CalroVex.UIComponents.TACollapsiblePanel();
			this.labelMethod = new System.Windows.Forms.Label();
			this.panelMethod = new System.Windows.Forms.Panel();
			this.lvSegments = new CalroVex.ThermalGeneral.TAMethodEditor.TAMethodEditListView();
			this.picSizingBarMethod = new System.Windows.Forms.PictureBox();
			this.collapsiblePanelSampleInfo = new CalroVex.UIComponents.TACollapsiblePanel();
			this.labelSample = new System.Windows.Forms.Label();
			this.sampleProperty = new System.Windows.Forms.PropertyGrid();
			this.picSizingBarSampleInfo = new System.Windows.Forms.PictureBox();
			this.collapsiblePanelSignals.SuspendLayout();
			this.panelSignals.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarSignals)).BeginInit();
			this.collapsiblePanelMethod.SuspendLayout();
			this.panelMethod.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarMethod)).BeginInit();
			this.collapsiblePanelSampleInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarSampleInfo)).BeginInit();
			this.SuspendLayout();
			// 
			// collapsiblePanelSignals
			// 
			this.collapsiblePanelSignals.Accelerator = 8;
			resources.ApplyResources(this.collapsiblePanelSignals, "collapsiblePanelSignals");
			this.collapsiblePanelSignals.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.collapsiblePanelSignals.BarFontColor = System.Drawing.SystemColors.ControlText;
			this.collapsiblePanelSignals.BarHue = System.Drawing.Color.Empty;
			this.collapsiblePanelSignals.CollapsedHeight = 23;
			this.collapsiblePanelSignals.Controls.Add(this.labelSiangls);
			this.collapsiblePanelSignals.Controls.Add(this.panelSignals);
			this.collapsiblePanelSignals.Controls.Add(this.picSizingBarSignals);
			this.collapsiblePanelSignals.Expanded = true;
			this.collapsiblePanelSignals.HideEmbededExpandButton = true;
			this.collapsiblePanelSignals.Name = "collapsiblePanelSignals";
			this.collapsiblePanelSignals.ParentControl = this;
			this.collapsiblePanelSignals.SizingBar = this.picSizingBarSignals;
			this.collapsiblePanelSignals.TitleBar = this.labelSiangls;
			this.collapsiblePanelSignals.TitleBarBackgroundImageActive = null;
			this.collapsiblePanelSignals.TitleBarBackgroundImageInactive = null;
			this.collapsiblePanelSignals.TitleBarCloseButtonImage = null;
			this.collapsiblePanelSignals.TitleBarOpenButtonImage = null;
			// 
			// labelSiangls
			// 
			resources.ApplyResources(this.labelSiangls, "labelSiangls");
			this.labelSiangls.Name = "labelSiangls";
			this.labelSiangls.Tag = "up";
			// 
			// panelSignals
			// 
			resources.ApplyResources(this.panelSignals, "panelSignals");
			this.panelSignals.BackColor = System.Drawing.Color.Transparent;
			this.panelSignals.Controls.Add(this.lvSignals);
			this.panelSignals.Name = "panelSignals";
			// 
			// lvSignals
			// 
			resources.ApplyResources(this.lvSignals, "lvSignals");
			this.lvSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SignalName});
			this.lvSignals.GridLines = true;
			this.lvSignals.Name = "lvSignals";
			this.lvSignals.UseCompatibleStateImageBehavior = false;
			this.lvSignals.View = System.Windows.Forms.View.Details;
			// 
			// SignalName
			// 
			resources.ApplyResources(this.SignalName, "SignalName");
			// 
			// picSizingBarSignals
			// 
			resources.ApplyResources(this.picSizingBarSignals, "picSizingBarSignals");
			this.picSizingBarSignals.BackColor = System.Drawing.Color.Transparent;
			this.picSizingBarSignals.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.picSizingBarSignals.Name = "picSizingBarSignals";
			this.picSizingBarSignals.TabStop = false;
			// 
			// collapsiblePanelMethod
			// 
			this.collapsiblePanelMethod.Accelerator = 8;
			resources.ApplyResources(this.collapsiblePanelMethod, "collapsiblePanelMethod");
			this.collapsiblePanelMethod.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.collapsiblePanelMethod.BarFontColor = System.Drawing.SystemColors.ControlText;
			this.collapsiblePanelMethod.BarHue = System.Drawing.Color.Empty;
			this.collapsiblePanelMethod.CollapsedHeight = 23;
			this.collapsiblePanelMethod.Controls.Add(this.labelMethod);
			this.collapsiblePanelMethod.Controls.Add(this.panelMethod);
			this.collapsiblePanelMethod.Controls.Add(this.picSizingBarMethod);
			this.collapsiblePanelMethod.Expanded = true;
			this.collapsiblePanelMethod.HideEmbededExpandButton = true;
			this.collapsiblePanelMethod.Name = "collapsiblePanelMethod";
			this.collapsiblePanelMethod.ParentControl = this;
			this.collapsiblePanelMethod.SizingBar = this.picSizingBarMethod;
			this.collapsiblePanelMethod.TitleBar = this.labelMethod;
			this.collapsiblePanelMethod.TitleBarBackgroundImageActive = null;
			this.collapsiblePanelMethod.TitleBarBackgroundImageInactive = null;
			this.collapsiblePanelMethod.TitleBarCloseButtonImage = null;
			this.collapsiblePanelMethod.TitleBarOpenButtonImage = null;
			// 
			// labelMethod
			// 
			resources.ApplyResources(this.labelMethod, "labelMethod");
			this.labelMethod.Name = "labelMethod";
			this.labelMethod.Tag = "up";
			// 
			// panelMethod
			// 
			resources.ApplyResources(this.panelMethod, "panelMethod");
			this.panelMethod.BackColor = System.Drawing.Color.Transparent;
			this.panelMethod.Controls.Add(this.lvSegments);
			this.panelMethod.Name = "panelMethod";
			// 
			// lvSegments
			// 
			resources.ApplyResources(this.lvSegments, "lvSegments");
			this.lvSegments.Accessor = null;
			this.lvSegments.AlterColor = System.Drawing.Color.MistyRose;
			this.lvSegments.BoundedProcedure = null;
			this.lvSegments.Column0ExtraPoints = 11;
			this.lvSegments.Editing = false;
			this.lvSegments.ErrorBoxShown = false;
			this.lvSegments.ErrorString = null;
			this.lvSegments.FullRowSelect = true;
			this.lvSegments.GridLines = true;
			this.lvSegments.HeaderBackgroundColor = System.Drawing.Color.Empty;
			this.lvSegments.HeaderBackImage = null;
			this.lvSegments.HeaderEndGradientColor = System.Drawing.Color.Empty;
			this.lvSegments.HideSelection = false;
			this.lvSegments.InitialSortOrder = System.Windows.Forms.SortOrder.None;
			this.lvSegments.IsDragging = false;
			stringFormat1.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat1.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
			stringFormat2.Alignment = System.Drawing.StringAlignment.Near;
			stringFormat2.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat2.LineAlignment = System.Drawing.StringAlignment.Near;
			stringFormat2.Trimming = System.Drawing.StringTrimming.Character;
			this.lvSegments.ItemFormats = new System.Drawing.StringFormat[] {
        stringFormat1,
        stringFormat2};
			this.lvSegments.LastSelectedIndex = -1;
			this.lvSegments.LastTopIndex = -1;
			listViewColumnSorter1.Order = System.Windows.Forms.SortOrder.Ascending;
			listViewColumnSorter1.SortColumn = 0;
			listViewColumnSorter1.SortTypes = null;
			this.lvSegments.LvColumnSorter = listViewColumnSorter1;
			this.lvSegments.MethodModified = false;
			this.lvSegments.Name = "lvSegments";
			this.lvSegments.OwnerDraw = true;
			this.lvSegments.ParentForm = null;
			this.lvSegments.PbDropGuidLine = null;
			this.lvSegments.SelectedInstIndex = -1;
			this.lvSegments.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.lvSegments.SelectedTextColor = System.Drawing.Color.Black;
			this.lvSegments.ShowItemToolTips = true;
			this.lvSegments.SortIndicatorColor = System.Drawing.Color.Empty;
			this.lvSegments.TemplateDesign = false;
			this.lvSegments.UseCompatibleStateImageBehavior = false;
			this.lvSegments.UseRowCursor = true;
			this.lvSegments.View = System.Windows.Forms.View.Details;
			// 
			// picSizingBarMethod
			// 
			resources.ApplyResources(this.picSizingBarMethod, "picSizingBarMethod");
			this.picSizingBarMethod.BackColor = System.Drawing.Color.Transparent;
			this.picSizingBarMethod.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.picSizingBarMethod.Name = "picSizingBarMethod";
			this.picSizingBarMethod.TabStop = false;
			// 
			// collapsiblePanelSampleInfo
			// 
			this.collapsiblePanelSampleInfo.Accelerator = 8;
			resources.ApplyResources(this.collapsiblePanelSampleInfo, "collapsiblePanelSampleInfo");
			this.collapsiblePanelSampleInfo.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.collapsiblePanelSampleInfo.BarFontColor = System.Drawing.SystemColors.ControlText;
			this.collapsiblePanelSampleInfo.BarHue = System.Drawing.Color.Empty;
			this.collapsiblePanelSampleInfo.CollapsedHeight = 23;
			this.collapsiblePanelSampleInfo.Controls.Add(this.labelSample);
			this.collapsiblePanelSampleInfo.Controls.Add(this.sampleProperty);
			this.collapsiblePanelSampleInfo.Controls.Add(this.picSizingBarSampleInfo);
			this.collapsiblePanelSampleInfo.Expanded = true;
			this.collapsiblePanelSampleInfo.HideEmbededExpandButton = true;
			this.collapsiblePanelSampleInfo.Name = "collapsiblePanelSampleInfo";
			this.collapsiblePanelSampleInfo.ParentControl = this;
			this.collapsiblePanelSampleInfo.SizingBar = this.picSizingBarSampleInfo;
			this.collapsiblePanelSampleInfo.TitleBar = this.labelSample;
			this.collapsiblePanelSampleInfo.TitleBarBackgroundImageActive = null;
			this.collapsiblePanelSampleInfo.TitleBarBackgroundImageInactive = null;
			this.collapsiblePanelSampleInfo.TitleBarCloseButtonImage = null;
			this.collapsiblePanelSampleInfo.TitleBarOpenButtonImage = null;
			// 
			// labelSample
			// 
			resources.ApplyResources(this.labelSample, "labelSample");
			this.labelSample.Name = "labelSample";
			this.labelSample.Tag = "up";
			// 
			// sampleProperty
			// 
			resources.ApplyResources(this.sampleProperty, "sampleProperty");
			this.sampleProperty.Name = "sampleProperty";
			// 
			// picSizingBarSampleInfo
			// 
			resources.ApplyResources(this.picSizingBarSampleInfo, "picSizingBarSampleInfo");
			this.picSizingBarSampleInfo.BackColor = System.Drawing.Color.Transparent;
			this.picSizingBarSampleInfo.Cursor = System.Windows.Forms.Cursors.SizeNS;
			this.picSizingBarSampleInfo.Name = "picSizingBarSampleInfo";
			this.picSizingBarSampleInfo.TabStop = false;
			// 
			// HistoryInfoToolWindow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.collapsiblePanelSignals);
			this.Controls.Add(this.collapsiblePanelMethod);
			this.Controls.Add(this.collapsiblePanelSampleInfo);
			this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Left;
			this.DockSize = new System.Drawing.Size(242, 530);
			this.Name = "HistoryInfoToolWindow";
			this.Title = "Procedure Information";
			this.Load += new System.EventHandler(this.OnLoad);
			this.DoubleClick += new System.EventHandler(this.OnDoubleClickToolWindow);
			this.Move += new System.EventHandler(this.OnMove);
			this.Resize += new System.EventHandler(this.OnResizeToolWindow);
			this.collapsiblePanelSignals.ResumeLayout(false);
			this.panelSignals.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarSignals)).EndInit();
			this.collapsiblePanelMethod.ResumeLayout(false);
			this.panelMethod.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarMethod)).EndInit();
			this.collapsiblePanelSampleInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picSizingBarSampleInfo)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
