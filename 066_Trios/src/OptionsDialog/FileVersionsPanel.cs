/*
 * Shows a two-column table of version numbers and file names for the program's parts. The
 * constructor builds the columns first and then adds rows in a fixed order: two fixed rows whose
 * versions come from static utility values, then an optional executable beside the application,
 * then each DLL in the startup folder. AddVersionToLightListView reads a file's version resource
 * and adds one row for each file it is given.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Common.LightListView;


namespace Trios.OptionsDialog
{
	/// <summary>
	/// Summary description for FileVersionsPanel.
	/// </summary>
	public sealed class FileVersionsPanel : System.Windows.Forms.Panel
	{
		#region Controls
		private CalroVex.Utils.OptionsBorderBox panel1;
		private TableLayoutPanel tableLayoutPanel1;
		private LightListViewControl filesListView;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public FileVersionsPanel()
		{
			this.AutoScroll = true;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//Create a Column
			int i = 0;
			// Columns must exist before any row is added, because each two-cell row item is
			// matched to columns by index; i gives the version column index 0 and the file name
			// column index 1, with widths 80 and 400.
			filesListView.AddColumn(Trios.Properties.Resources.OptionsDialogVersionPanelVersionColumnName, 80, true, i++,
				LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			filesListView.AddColumn(Trios.Properties.Resources.OptionsDialogVersionPanelFileNameColumnName, 400, true, i++,
				LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);


			//Add a row
			LightListObjectArrayItem item = new LightListObjectArrayItem(2);
			item.SetData(0, CalroVex.Utils.TRIOSInstallerVersionNumber.ToString());
			item.SetData(1, "TRIOS Installer");
			filesListView.AddRowItem(item);

			// TRIOS
			item = new LightListObjectArrayItem(2);
			string TriosVersion=CalroVex.Utils.TRIOSVersionNumber.ToString();
			// An empty version string shows the resource text in its place; the installer row
			// above has no such fallback.
			item.SetData(0, string.IsNullOrEmpty(TriosVersion) ? Trios.Properties.Resources.PrivateText : TriosVersion);
			item.SetData(1, "TRIOS.exe");
			filesListView.AddRowItem(item);

			// TAie
			if (System.IO.File.Exists(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)+"\\TaieNG.EXE"))
				AddVersionToLightListView(filesListView, System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)+"\\TaieNG.EXE");

			// misc
			String[] AllFiles = System.IO.Directory.GetFiles(Application.StartupPath, "*.dll");
			// GetFiles returns an empty array when nothing matches, so this check only skips a
			// loop that would not run anyway.
			if (AllFiles.Length!=0)
			{
				// The name without extension is lowercased before the comparison, so "Normal.dll"
				// and "NORMAL.DLL" are both left out.
				for(int j=0;j<AllFiles.Length;j++ )
					if (System.IO.Path.GetFileNameWithoutExtension(AllFiles[j]).ToLower()!="normal")
						AddVersionToLightListView(filesListView, AllFiles[j]);
			}
		}

		/// <summary>
		/// Adds one row to the given list: the file's version, or the unknown-version text, in
		/// column 0 and its bare file name in column 1.
		/// </summary>
		private void AddVersionToLightListView(LightListViewControl fileListView, string fileNamePathString)
		{
			LightListObjectArrayItem item = new LightListObjectArrayItem(2);
			// GetVersionInfo throws if the file is missing, and a file with no version resource
			// gives a null FileVersion, which is shown as the unknown-version text.
			System.Diagnostics.FileVersionInfo v = System.Diagnostics.FileVersionInfo.GetVersionInfo(fileNamePathString);
			if (v==null || string.IsNullOrEmpty(v.FileVersion))
				item.SetData(0, Trios.Properties.Resources.OptionsDialogVersionPanelVersionUnknownVersion);
			else
				item.SetData(0, v.FileVersion);
			// Unlike the two fixed rows, which show their extension, this row shows the name
			// without it.
			item.SetData(1, System.IO.Path.GetFileNameWithoutExtension(fileNamePathString));
			fileListView.AddRowItem(item);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileVersionsPanel));
			this.panel1 = new CalroVex.Utils.OptionsBorderBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.filesListView = new CalroVex.Common.LightListView.LightListViewControl();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.Name = "panel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.filesListView, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// filesListView
			// 
			this.filesListView.AlternateDataColor = false;
			this.filesListView.CellSelected = new System.Drawing.Point(-1, -1);
			this.filesListView.ColumnSorted = 0;
			this.filesListView.ColumnsRearrangable = true;
			this.filesListView.ColumnsSizable = true;
			this.filesListView.ColumnsSortable = true;
			this.filesListView.ColumnWidths = null;
			this.filesListView.CustomDrawFilter = null;
			this.filesListView.DisableMouseSelection = false;
			resources.ApplyResources(this.filesListView, "filesListView");
			this.filesListView.FrozenView = null;
			this.filesListView.HasHyperLinkColumn = false;
			this.filesListView.HideSelection = false;
			this.filesListView.HotTracking = false;
			this.filesListView.HyperLinkColumnID = 0;
			this.filesListView.LightData = ((System.Collections.ArrayList)(resources.GetObject("filesListView.LightData")));
			this.filesListView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("filesListView.LightHeaders")));
			this.filesListView.LockPaintingToImage = false;
			this.filesListView.MasterTitle = false;
			this.filesListView.Name = "filesListView";
			this.filesListView.ShowIcons = false;
			this.filesListView.SmallImageList = null;
			this.filesListView.StretchLast = true;
			this.filesListView.Title = null;
			this.filesListView.UseTreeExpanders = false;
			// 
			// FileVersionsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FileVersionsPanel";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
