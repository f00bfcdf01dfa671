/*
 * Samples the running process's memory on demand or on a repeating timer and shows each sample as
 * a list-view row. AddPoint does all the sampling. It forces a full garbage collection, reads the
 * managed heap size and the process's private bytes, and updates the change-from-start label. It
 * adds a row only while the running-total box is checked. The buttons and the timer only decide
 * when AddPoint runs. The memory fields carry state between samples, and Dispose releases the
 * performance counters created with the form.
 */
using System.Windows.Forms;
using CalroVex.Common.LightListView;
using System.Collections;
using System;
using System.Diagnostics; //For Performance counter

namespace Trios
{
	/// <summary>
	/// Dialog that records the memory use of the running process over time.
	/// </summary>
	public class MemoryWatchDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button2;
		private CalroVex.Common.LightListView.LightListViewControl lightListView1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Timer timer1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label changeFromStartLabel;
		private System.Windows.Forms.CheckBox checkBoxRunningTotal;
		private System.Windows.Forms.CheckBox checkBox1;

		//for system info 
		protected PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
		protected PerformanceCounter ramCounter = new PerformanceCounter("Memory", "Available MBytes");
		protected PerformanceCounter pageCounter = new PerformanceCounter("Paging File", "% Usage", "_Total");
		Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();

		/// <summary>
		/// memoryStart at 0 means no baseline yet. The constructor's AddPoint sets it and
		/// memoryLastProcess before the running-total box can be checked, so later deltas are
		/// measured from the moment the dialog was created.
		/// </summary>
		long memoryLastProcess = 0;
		long memoryLast = 0;
		long memoryStart = 0;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MemoryWatchDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog_Time, 150, true, 0, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog_Available_Memory, 80, true, 1, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog_Allocated_Memory, 80, true, 2, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog_Delta, 100, true, 3, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog_Physical, 100, true, 4, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog___Physical, 100, true, 5, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog___Virtual, 100, true, 6, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			lightListView1.AddColumn(Trios.Properties.Resources.MemoryWatchDialog_MemoryWatchDialog___CPU_Used, 100, true, 7, LightListViewControl.StringComparer, LightListViewControl.StringFormat,
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);
			AddPoint();
		}

		public void AddPoint()
		{
			// Collecting and waiting for finalizers first makes the figures reflect live memory
			// rather than garbage that has not been reclaimed yet; GetTotalMemory(true) below
			// collects once more before answering.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();

			Process process = Process.GetCurrentProcess();

			long memory = GC.GetTotalMemory(true);
			long memoryProcess = process.PrivateMemorySize64;
			//calculate change from start
			if (memoryStart == 0)
				memoryStart = memoryProcess;
			// For example, a start of 100000000 bytes and a current 100500000 bytes show "500000";
			// the label updates whether or not a row is added.
			changeFromStartLabel.Text = (memoryProcess - memoryStart).ToString();
			if (checkBoxRunningTotal.Checked)
			{
				LightListObjectArrayItem item = new LightListObjectArrayItem(8);
				item.SetData(0, DateTime.Now.ToLocalTime().ToString());
				item.SetData(1, memory.ToString());
				item.SetData(2, memoryProcess.ToString());
				item.SetData(3, (memoryProcess - memoryLastProcess).ToString());
				item.SetData(4, computerInfo.TotalPhysicalMemory.ToString());
				// Worked example: 524288000 private bytes over 8589934592 physical bytes times 100
				// is 6.1035..., shown as "6.104"; with "###.###" a value under 1 prints without a
				// leading zero, unlike the "0.###" CPU column.
				item.SetData(5, String.Format("{0:###.###}", (double)process.PrivateMemorySize64 / (double)computerInfo.TotalPhysicalMemory * 100));
				item.SetData(6, String.Format("{0:###.###}", (double)process.PrivateMemorySize64 / (double)computerInfo.TotalVirtualMemory * 100));
				item.SetData(7, String.Format("{0:0.###}", cpuCounter.NextValue()));
				lightListView1.AddRowItemScrollTo(item);
			}

			memoryLast = memory;
			memoryLastProcess = memoryProcess;
			process.Dispose();

		}




		private void button1_Click(object sender, System.EventArgs e)
		{
			// Stopping the timer ends the loop, re-enabling button2 lets the loop be restarted,
			// and then one sample is taken at once.
			timer1.Stop();
			button2.Enabled = true;
			AddPoint();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			// button2 stays disabled while looping, and only button1 enables it again.
			button2.Enabled = false;
			timer1.Start();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The timer is stopped while AddPoint runs its collections, so a slow sample cannot
			// let ticks pile up; restarting also restarts the full interval.
			timer1.Stop();
			AddPoint();
			timer1.Start();

		}

		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			// Timer intervals are in milliseconds, so the control's 300 to 50000 range and its 500
			// default map straight to the tick period.
			timer1.Interval = (int)numericUpDown1.Value;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// The counters are field-initialized rather than designer components, so the
				// container does not dispose them and they must be released here.
				cpuCounter.Dispose();
				ramCounter.Dispose();
				pageCounter.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof( MemoryWatchDialog ));
			this.button1 = new System.Windows.Forms.Button();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lightListView1 = new CalroVex.Common.LightListView.LightListViewControl();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.changeFromStartLabel = new System.Windows.Forms.Label();
			this.checkBoxRunningTotal = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();

			// 
			// button1
			// 
			this.button1.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.button1.Location = new System.Drawing.Point(559, 429);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "Force";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// numericUpDown1
			//
			this.numericUpDown1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.numericUpDown1.Location = new System.Drawing.Point(12, 432);
			this.numericUpDown1.Maximum = new decimal(new int[] {
			50000,
			0,
			0,
			0});
			this.numericUpDown1.Minimum = new decimal(new int[] {
			300,
			0,
			0,
			0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(63, 20);
			this.numericUpDown1.TabIndex = 1;
			this.numericUpDown1.Value = new decimal(new int[] {
			500,
			0,
			0,
			0});
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			//
			//label1
			//
			this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(81, 434);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Seconds to Loop";
			//
			//button2
			//
			this.button2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.button2.Location = new System.Drawing.Point(175, 430);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(124, 21);
			this.button2.TabIndex = 3;
			this.button2.Text = "Auto Loop";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			//
			// panel1
			//
			this.panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
						| AnchorStyles.Left)
						| AnchorStyles.Right)));
			this.panel1.Controls.Add( this.splitContainer1 );
			this.panel1.Location = new System.Drawing.Point(0, -1);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(634, 406);
			this.panel1.TabIndex = 5;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point( 0, 0 );
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add( this.lightListView1 );
			this.splitContainer1.Size = new System.Drawing.Size( 634, 406 );
			this.splitContainer1.SplitterDistance = 377;
			this.splitContainer1.TabIndex = 0;
			//
			// lightListView1
			//
			this.lightListView1.AlternateDataColor = true;
            this.lightListView1.AutoScroll = true;
			this.lightListView1.CellSelected = new System.Drawing.Point(-1, -1);
			this.lightListView1.ColumnSorted = 0;
			this.lightListView1.ColumnsRearrangable = false;
			this.lightListView1.ColumnsSizable = true;
			this.lightListView1.ColumnsSortable = true;
			this.lightListView1.ColumnWidths = null;
			this.lightListView1.CustomDrawFilter = null;
			this.lightListView1.DisableMouseSelection = false;
			this.lightListView1.Dock = DockStyle.Fill;
			this.lightListView1.FrozenView = null;
			this.lightListView1.HasHyperLinkColumn = false;
			this.lightListView1.HideSelection = false;
			this.lightListView1.HotTracking = false;
			this.lightListView1.HyperLinkColumnID = 0;
			this.lightListView1.LightData = ((ArrayList)(resources.GetObject("lightListView1.LightData")));
			this.lightListView1.LightHeaders = ((ArrayList)(resources.GetObject("lightListView1.LightHeaders")));
			this.lightListView1.Location = new System.Drawing.Point(0, 0);
            this.lightListView1.LockPaintingToImage = false;
			this.lightListView1.MasterTitle = false;
			this.lightListView1.Name = "lightListView1";
			this.lightListView1.ShowIcons = true;
			this.lightListView1.Size = new System.Drawing.Size(634, 377);
			this.lightListView1.SmallImageList = null;
			this.lightListView1.StretchLast = true;
			this.lightListView1.TabIndex = 4;
			this.lightListView1.Title = "";
            this.lightListView1.UseTreeExpanders = false;
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			//label2
			//
			this.label2.Anchor =((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(327, 434);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(95, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Change from Start:";
			//
			//changeFromStartLabel
			//
			this.changeFromStartLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.changeFromStartLabel.AutoSize = true;
			this.changeFromStartLabel.Location = new System.Drawing.Point(428, 434);
			this.changeFromStartLabel.Name = "changeFromStartLabel";
			this.changeFromStartLabel.Size = new System.Drawing.Size(13, 13);
			this.changeFromStartLabel.TabIndex = 7;
			this.changeFromStartLabel.Text = "0";
			//
			//checkBoxRunningTotal
			//
			this.checkBoxRunningTotal.Anchor =AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBoxRunningTotal.AutoSize = true;
			this.checkBoxRunningTotal.Location = new System.Drawing.Point(12, 411);
			this.checkBoxRunningTotal.Name = "checkBoxRunningTotal";
			this.checkBoxRunningTotal.Size = new System.Drawing.Size(89, 17);
			this.checkBoxRunningTotal.TabIndex = 8;
			this.checkBoxRunningTotal.Text = "Running total";
			this.checkBoxRunningTotal.UseVisualStyleBackColor = true;
			//
			//checkBox1
			//
			this.checkBox1.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.checkBox1.AutoSize = true;
			this.checkBox1.Enabled = false;
			this.checkBox1.Location = new System.Drawing.Point(175, 411);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(119, 17);
			this.checkBox1.TabIndex = 9;
			this.checkBox1.Text = "Plot Values (TODO)";
			this.checkBox1.UseVisualStyleBackColor = true;
			//
			//MemoryWatchDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(635, 455);
			this.ControlBox = false;
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.checkBoxRunningTotal);
			this.Controls.Add(this.changeFromStartLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.button1);
			this.MinimumSize = new System.Drawing.Size(500, 460);
			this.Name = "MemoryWatchDialog";
			this.Text = "MemoryWatchDialog";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout( false );
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout( false );
            this.ResumeLayout(false);
            this.PerformLayout();
		}

	}
}
