/*
 * A two-pane file manager page that lists a remote instrument's folder and a local folder side by
 * side and copies files between them. Instrument listing, deleting and chunked transfer go through
 * the proxy stored in TAXmlRpcProxyBase.ConnInfo under VELLALORMainForm.LastURL, using
 * "system.commands.ls", "system.commands.rm", system_saveFile and system_fileXfer; the local side
 * uses System.IO directly. Buttons, drag and drop, the shared context menu and double clicks all
 * lead to SendFilesToPC or SendFilesToInstrument, which renew the proxy and loop over the items,
 * adding each copied file to the destination list. Every full path is built from the two path text
 * boxes, and list items carry their size in SubItems[1], their date text in SubItems[2] and "F" or
 * "D" in Tag. Listing starts when the page is first shown: LoadFilesToLists restores both saved
 * paths but lists only the PC side, so the instrument side fills on Go or Browse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Drawing.Imaging;

using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalDMCComponents
{
	/// <summary>
	/// Hosted in a TabPage by TabFormPageBase; both list views share one context menu and the same
	/// event handlers, and each handler tells the lists apart by comparing the control Name with
	/// "lvInstFiles" or "lvPCFiles".
	/// </summary>
	public class PageFileTransfer : TabFormPageBase 
	{
		/// <summary>
		/// The transparent property of the form.
		/// </summary>
		public bool Transparent
		{
			get
			{
				return transparent;
			}
			set
			{
				// Read only by OnPaintBackground and the CreateParams override; CreateParams is
				// read when the window handle is created, so the extended style follows a change
				// only when the handle is created again.
				this.transparent = value;
			}
		}
		/// <summary>
		/// One sorter per list, each holding its own SortColumn and Order; OnListViewColumnClicked
		/// changes them and UpdateColumnArrows shows them in the column headers.
		/// </summary>
		private ListViewColumnSorter lvPCColumnSorter;
		private ListViewColumnSorter lvInstColumnSorter;
		private System.Windows.Forms.Button btInst2PC;
		private System.Windows.Forms.Button btPC2Inst;
		private System.Windows.Forms.Label lbNoInstFiles;
		private System.Windows.Forms.Label lbNumPCFiles;
		/// <summary>
		/// Each item's Name is the bare file name, which ContainsKey uses to detect duplicates
		/// before a transfer and to find an existing item after one.
		/// </summary>
		private System.Windows.Forms.ListView lvInstFiles;
		private System.Windows.Forms.ListView lvPCFiles;
		private System.Windows.Forms.TextBox txInstPath;
		private System.Windows.Forms.Button btGoInstPath;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.TextBox txPCPath;
		private System.Windows.Forms.Button btGoPCPath;
		private System.Windows.Forms.GroupBox gbInst;
		private System.Windows.Forms.GroupBox gbPC;
		private System.Windows.Forms.Button btBrowseInst;
		private System.Windows.Forms.Button btBrowsePC;
		private System.Windows.Forms.ImageList smallIcons;
		private System.Windows.Forms.ImageList largeIcons;
		private System.Windows.Forms.Label lbTransferStatus;
		/// <summary>
		/// When checked, the overwrite prompt is skipped and true is sent as the overwrite flag
		/// with every chunk written to the instrument.
		/// </summary>
		private System.Windows.Forms.CheckBox ckOverwriteInstFile;
		private System.Windows.Forms.CheckBox ckOverwritePCFile;
		private System.Windows.Forms.ContextMenuStrip listViewMenu;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem deleteFile;
        private System.Windows.Forms.ToolStripMenuItem openFileWith;

		#region Public Interfaces
		/// <summary>
		///  Constructor for PageFileTransfer
		/// </summary>
		/// <param name="parentTabPage">TabPage contains this page</param>
		/// <param name="mainForm">Form contains this Tabpage</param>
		public PageFileTransfer(TabPage parentTabPage, Form mainForm) : base(parentTabPage, mainForm)
		{
			// The list views are created here, so this call must come before the sorters are
			// attached to them.
			InitializeComponent();

			// Create an instance of a ListView column sorter and assign it 
			// to the ListView control.
			lvInstColumnSorter = new ListViewColumnSorter();
			// Once a sorter is attached, the list orders items with it whenever items are added or
			// Sort is called.
			this.lvInstFiles.ListViewItemSorter = lvInstColumnSorter;

			lvPCColumnSorter = new ListViewColumnSorter();
			this.lvPCFiles.ListViewItemSorter = lvPCColumnSorter;

			// Showing the page raises its Shown event, whose handler OnPageFirstShown performs the
			// first listing through LoadFilesToLists.
			this.Show();
        }

        /// <summary>
        /// Loads the cached icons into smallIcons, then restores both paths from AppSettings with
        /// "./" as the default. The keys join the page, list and path names, for example
        /// "PageFileTransfer.lvInstFiles.InstrumentPath". Only the PC list is filled here.
        /// </summary>
        private void LoadFilesToLists()
        {
            LoadImages("images.img", smallIcons);
            txInstPath.Text = AppSettings.Get<string>(this.Name + "." + lvInstFiles.Name + ".InstrumentPath", "./");
            txPCPath.Text = AppSettings.Get<string>(this.Name + "." + lvPCFiles.Name + ".PCPath", "./");
            // A path saved as an empty string leaves the PC list empty until the user enters a
            // folder.
            if (txPCPath.Text.Length > 0) OnListPCFiles(btGoPCPath, EventArgs.Empty);
        }
		#endregion

		#region Private Members
        /// <summary>
        /// Specify transparent background
        /// </summary>
        /// <param name="e">arguement</param>
        protected override void OnPaintBackground(PaintEventArgs e) 
		{
			// Skipping the base background paint lets whatever lies behind the page show through.
			if (!transparent)
				base.OnPaintBackground(e);
		}
		/// <summary>
		/// When transparent is set, the extended style is OR-ed into the parameters the base class
		/// supplies, leaving the other bits unchanged.
		/// </summary>
		protected override CreateParams CreateParams 
		{
			get 
			{
				CreateParams baseParams = base.CreateParams;
				if(transparent)
					baseParams.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
				return baseParams;
			}
		}
		/// <summary>
		/// Joins with '/' after removing one trailing slash: "/data/" and "a.txt" give
		/// "/data/a.txt", "./" gives "./a.txt", and "/" gives "/a.txt".
		/// </summary>
		private string GetInstFileFullName( string fileName )
		{
			string parent = txInstPath.Text;
			if( parent.EndsWith("/") ) parent = parent.Substring(0, parent.Length-1);
			string fileFullName = parent + "/" + fileName;
			return fileFullName;
		}
		/// <summary>
		/// Removes one trailing '\' or '/' and joins with '\': "C:\" and "x.csv" give "C:\x.csv",
		/// and "D:/logs/" gives "D:/logs\x.csv".
		/// </summary>
		private string GetPCFileFullName( string fileName )
		{
			string parent = txPCPath.Text;
			if( parent.EndsWith("\\") || parent.EndsWith("/") ) parent = parent.Substring(0, parent.Length-1);
			fileName = parent + "\\" + fileName;
			return fileName;
		}
		/// <summary>
		/// Converts the packed FAT date and time fields from the instrument's directory listing
		/// (year since 1980, month and day; hours, minutes and seconds halved), read as UTC.
		/// </summary>
		private static DateTime ConvertDosDateTime(UInt16 DosDate, UInt16 DosTime) 
		{
			// The masks take 7, 4 and 5 bits of the date word and 5, 6 and 5 bits of the time
			// word. A time word of 0x6000 gives 12:00:00, and a seconds field of 29 gives 58
			// seconds. A month or day field of 0 makes the DateTime constructor throw
			// ArgumentOutOfRangeException.
			return new DateTime(1980 + (DosDate >> 9), (DosDate >> 5) & 0x0F, DosDate & 0x1F,
				DosTime >> 11, (DosTime >> 5) & 0x3F, (DosTime & 0x1F) * 2, DateTimeKind.Utc);
		}
		/// <summary>
		/// Each transfer button follows the selection of its own source list; it is called for
		/// whichever list raised the change.
		/// </summary>
		private void UpdateTransferButtons()
		{
			btInst2PC.Enabled = lvInstFiles.SelectedIndices.Count>0;
            btPC2Inst.Enabled = lvPCFiles.SelectedIndices.Count > 0;
		}
		/// <summary>
		/// Writes the selected and total count and size into the label of the given list; any list
		/// not named "lvPCFiles" updates the instrument label. For example, selecting files of 1500
		/// and 600 bytes shows "Selected 2 files (2.05 KB)".
		/// </summary>
		void UpdateFileCountSize( ListView lv )
		{
			Label lb = lv.Name == "lvPCFiles" ? lbNumPCFiles : lbNoInstFiles;
			long extent = 0;
			for(int i=0; i<lv.SelectedItems.Count; i++)
			{
				// Folders and the ".." entry have an empty size column and add nothing; sizes are
				// stored with long.ToString, so Convert.ToInt64 can parse them back.
				if( lv.SelectedItems[i].SubItems[1].Text.Length > 0 )
					extent += Convert.ToInt64(lv.SelectedItems[i].SubItems[1].Text);
			}
			// The total is summed from this list's own items.
			long listTotal = 0;
			for(int i=0; i<lv.Items.Count; i++)
			{
				if( lv.Items[i].SubItems[1].Text.Length > 0 )
					listTotal += Convert.ToInt64(lv.Items[i].SubItems[1].Text);
			}
			lb.Text = string.Format("Selected {0} files ({1}) of {2} files ({3})", lv.SelectedItems.Count, GetFileSizeString(extent), lv.Items.Count, GetFileSizeString(listTotal));
		}
		/// <summary>
		/// The limits are strictly greater-than: 1024 shows "1024 Bytes", 1025 shows "1.00 KB", and
		/// 1048577 shows "1.00 MB". Decimal division keeps two exact decimals, with the separator
		/// taken from the current culture.
		/// </summary>
		string GetFileSizeString( long size )
		{
			return size > (Decimal)1024*1024*1024 ? string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2} GB", (Decimal)size/1024/1024/1024) :
				size > 1024*1024 ? string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2} MB", (Decimal)size/1024/1024) :
				size > 1024 ? string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F2} KB", (Decimal)size/1024) :
				string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} Bytes", size);
		}

		/// <summary>
		/// Shows a copied file in the destination list. The source text can be a full path
		/// (external drops), so only its file-name part becomes the key and caption. A new item
		/// copies the source size and date text and is tagged "F"; if the key already exists, that
		/// item is reselected as it is.
		/// </summary>
		private void AddAndSelectCopiedItemAtDestinationList(ListView DestList, ListViewItem[] selectedItems, int i)
		{
			DestList.Focus();
			string fileName = Path.GetFileName(selectedItems[i].Text);
			if( fileName == null ) fileName = selectedItems[i].Text;
			ListViewItem item = null;
			if( !DestList.Items.ContainsKey(fileName) )
			{
				item = new ListViewItem( new string[]{ fileName, selectedItems[i].SubItems[1].Text, selectedItems[i].SubItems[2].Text });
				item.Name = fileName;
				item.Tag = "F";
				// Only the destination's name decides the instrument flag passed to the icon
				// lookup.
				bool instrument = DestList.Name=="lvInstFiles";
				// A source caption with no directory part is a bare name from a list, so it is
				// combined with the PC folder for the icon lookup.
				if(fileName == selectedItems[i].Text)
					fileName = Path.Combine(txPCPath.Text, fileName);
				if(DestList.View == View.LargeIcon )
					item.ImageIndex = FileAssociation.GetIconIndex(fileName, item.Tag.ToString()=="D", ref largeIcons, instrument );
				else item.ImageIndex = FileAssociation.GetIconIndex(fileName, item.Tag.ToString()=="D", ref smallIcons, instrument );
				DestList.Items.Add(item);
				item.EnsureVisible();
			}
			else
			{
				// On an overwrite the existing row keeps its old size and date text.
				item = DestList.Items[fileName];
			}
			if( item != null )
			{
				item.Selected = true;
				item.EnsureVisible();
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Resize page size when the main form is resized
		/// </summary>
		/// <param name="sender">Who calls the function</param>
		/// <param name="ea">Parameter passed earily</param>
		private void OnPageSizeChanged(object sender, EventArgs ea)
		{
			gbInst.Location = new System.Drawing.Point( gbInst.Location.X, gbInst.Location.Y );
			// The transfer buttons are anchored only to the bottom, so they shift sideways as the
			// page resizes; the instrument box is stretched to reach btInst2PC's right edge, and
			// the PC box starts at btPC2Inst and stops 12 pixels short of the page edge.
			gbInst.Width = btInst2PC.Location.X + btInst2PC.Width - gbInst.Location.X;
			gbPC.Location = new System.Drawing.Point(btPC2Inst.Location.X, gbPC.Location.Y);
			gbPC.Width = this.Width - gbPC.Location.X - 12;
		}
		
		/// <summary>
		/// Update instrument file list
		/// </summary>
		/// <param name="sender">Who calls the function</param>
		/// <param name="e">Parameter passed earily</param>
		private void OnListInstFiles(object sender, EventArgs e)
		{
			// The list is cleared before the connection check, so with no connection the
			// instrument pane stays empty and the cursor is reset before returning.
			lvInstFiles.Items.Clear();
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				if( TAXmlRpcProxyBase.ConnInfo.Count == 0 )	// no connection found
				{
					this.Cursor = System.Windows.Forms.Cursors.Default;
					return;
				}
				// The directory call returns object[] holding TADirectoryEntry records for the
				// path in the text box; if the reply is not an array, the cast throws
				// InvalidCastException, which is reported below.
				object [] objs = (object[])TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.InvokDynamicRemoteCall("system.commands.ls", typeof(TADirectoryEntry),
					VELLALORMainForm.DmcSettings.EnableLogging, VELLALORMainForm.DmcSettings.EnableEncrypt, txInstPath.Text );
				totalFileSize = 0;
				lvInstFiles.BeginUpdate();
				for( int t=0; t<objs.Length; t++ )
				{
					TADirectoryEntry file = objs[t] as TADirectoryEntry;
					// Empty names and the "." entry are not shown; every other entry, including
					// "..", becomes a row.
					if( file.name.Length == 0 || file.name == "." ) continue;	// ignore "blank" and "." folder
					long flen=0;
					string flenstr = "";
					string fileTag = "F";
					// Bit 0x10 is the FAT directory attribute; folders get an empty size column
					// and Tag "D", which later routes double clicks to ViewDirectory and makes
					// transfers skip them.
					if( (file.attribute&0x10) == 0 )	// file, otherwise folder
					{
						flen = file.length;
						flenstr = flen.ToString();
					}
					else fileTag = "D";
					// The date column holds the converted DOS timestamp as DateTime.ToString text;
					// TransferFilesToPC parses this text back to stamp received files.
					ListViewItem item = new ListViewItem( new string[]{ file.name, flenstr, ConvertDosDateTime((UInt16)file.date, (UInt16)file.time ).ToString() });
					item.Name = file.name;
					item.Tag = fileTag;
					if( lvInstFiles.View == View.LargeIcon )
						item.ImageIndex = FileAssociation.GetIconIndex(file.name, item.Tag.ToString()=="D", ref largeIcons, true );
					else item.ImageIndex = FileAssociation.GetIconIndex(file.name, item.Tag.ToString()=="D", ref smallIcons, true );
					lvInstFiles.Items.Add(item);
					totalFileSize += flen;
				}
				lvInstFiles.EndUpdate();
				UpdateFileCountSize( lvInstFiles );
				// The path is saved only after a successful listing, so the next start restores
				// the last folder that listed.
				AppSettings.Set<string>(this.Name + "." + lvInstFiles.Name + ".InstrumentPath", txInstPath.Text);
			}
			catch(TAXmlRpcException ex)
			{
				MessageBox.Show(ex.Message, "RPC Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch(InvalidCastException ex)
			{
				MessageBox.Show(ex.Message, "RPC Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
			// Rebuilding the rows leaves the headers as they were, so the current sort arrow is
			// redrawn from the sorter.
			UpdateColumnArrows(lvInstFiles, lvInstColumnSorter.Order, new ColumnClickEventArgs(lvInstColumnSorter.SortColumn));
		}

		/// <summary>
		/// Update PC file list
		/// </summary>
		/// <param name="sender">Who calls the function</param>
		/// <param name="e">Parameter passed earily</param>
		private void OnListPCFiles(object sender, EventArgs e)
		{
			// The ".." row is added before the try, so it is present even when the folder cannot
			// be read. It is built from the process's current parent directory only for its icon
			// and date, and its caption is then set to "..", which ViewDirectory recognises.
			lvPCFiles.Items.Clear();
			this.Cursor = Cursors.WaitCursor;
			DirectoryInfo di = new DirectoryInfo( "..\\" );
			ListViewItem item = CreateListViewItem( di, "", "D" );
			item.Text = "..";
			lvPCFiles.Items.Add(item);
			try
			{
				// An empty or malformed path makes DirectoryInfo throw ArgumentException, and a
				// missing folder makes GetFileSystemInfos throw DirectoryNotFoundException; both
				// are reported with a prompt to correct the path.
				DirectoryInfo dir = new DirectoryInfo( txPCPath.Text );
				FileSystemInfo[] files = dir.GetFileSystemInfos();
				totalFileSize = 0;
				lvPCFiles.BeginUpdate();
				foreach( FileSystemInfo file in files )
				{
					long flen=0;
					string flenstr = "";
					string fileTag = "F";
					if( (file.Attributes & FileAttributes.Directory) == 0 )	// file, otherwise folder
					{
						// Entries without the Directory attribute come back as FileInfo instances,
						// so the cast holds.
						flen = ((FileInfo)file).Length;
						flenstr = flen.ToString();
					}
					else fileTag = "D";
					item = CreateListViewItem( file, flenstr, fileTag );
					lvPCFiles.Items.Add(item);
					totalFileSize += flen;
				}
				lvPCFiles.EndUpdate();
				UpdateFileCountSize( lvPCFiles );
				// As on the instrument side, the path is saved only after a successful listing.
				AppSettings.Set<string>(this.Name + "." + lvPCFiles.Name + ".PCPath", txPCPath.Text);
			}
			catch( ArgumentException ex )
			{
				MessageBox.Show(ex.Message + " Please correct it and try again");
			}
			catch( DirectoryNotFoundException ex )
			{
				MessageBox.Show(ex.Message + " Please correct it and try again");
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
			UpdateColumnArrows(lvPCFiles, lvPCColumnSorter.Order, new ColumnClickEventArgs(lvPCColumnSorter.SortColumn));
		}

		/// <summary>
		/// Builds a PC row with name, size text and local last-write time; the icon is looked up by
		/// full path with the instrument flag false.
		/// </summary>
		private ListViewItem CreateListViewItem(FileSystemInfo file, string flen, string fileTag)
		{
			ListViewItem item = new ListViewItem( new string[]{ file.Name, flen, file.LastWriteTime.ToString() });
			item.Name = file.Name;
			item.Tag = fileTag;
			if( lvPCFiles.View == View.LargeIcon )
				item.ImageIndex = FileAssociation.GetIconIndex(file.FullName, item.Tag.ToString()=="D", ref largeIcons, false );
			else item.ImageIndex = FileAssociation.GetIconIndex(file.FullName, item.Tag.ToString()=="D", ref smallIcons, false );
			return item;
		}

		private void OnPCPathBoxActivated(object sender, EventArgs e)
		{
			// Pressing Enter in a path box clicks the matching Go button; leaving either box
			// clears AcceptButton so that Enter elsewhere does nothing.
			this.AcceptButton = this.btGoPCPath;
		}

		private void OnInstPathBoxActivated(object sender, EventArgs e)
		{
			this.AcceptButton = this.btGoInstPath;
		}

		private void OnPathBoxesDeactivated(object sender, EventArgs e)
		{
			this.AcceptButton = null;
		}

		/// <summary>
		/// Both lists route here, so sender decides which label is recounted.
		/// </summary>
		private void OnSelectedIndexChanged(object sender, EventArgs ea)
		{
			UpdateTransferButtons();
			UpdateFileCountSize( sender as ListView );
		}

		private void OnSendFileToPC(object sender, EventArgs e)
		{
			// The selection is copied into an array first, because the transfer changes selections
			// while it runs.
			ListViewItem [] selectedItems = new ListViewItem[lvInstFiles.SelectedItems.Count];
			lvInstFiles.SelectedItems.CopyTo(selectedItems, 0);
			SendFilesToPC( selectedItems );
		}

		private void OnSendFileToInstrument(object sender, EventArgs e)
		{
			ListViewItem [] selectedItems = new ListViewItem[lvPCFiles.SelectedItems.Count];
			lvPCFiles.SelectedItems.CopyTo(selectedItems, 0);
			SendFilesToInstrument( selectedItems );
		}

		/// <summary>
		/// An internal drag carries the source list's selection, but only the drop target is used:
		/// dropping on one list sends the other list's current selection to it. Files dropped from
		/// the shell arrive as full paths and go through the external-file paths.
		/// </summary>
		private void OnDragDropListItem(object sender, DragEventArgs e)
		{
			ListView destList = (ListView)sender;
			if (e.Data.GetDataPresent(typeof(ListView.SelectedListViewItemCollection)))
			{
				if (destList.Name == "lvPCFiles")
				{
					ListViewItem[] items = new ListViewItem[lvInstFiles.SelectedItems.Count];
					lvInstFiles.SelectedItems.CopyTo(items, 0);
					SendFilesToPC(items);
				}
				else if (destList.Name == "lvInstFiles")
				{
					ListViewItem[] items = new ListViewItem[lvPCFiles.SelectedItems.Count];
					lvPCFiles.SelectedItems.CopyTo(items, 0);
					SendFilesToInstrument(items);
				}
			}
			else if( e.Data.GetDataPresent(DataFormats.FileDrop, false) )
			{
				string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
				if( destList.Name == "lvInstFiles" )
					SendExternalFilesToInstrument(fileNames);
				else if( destList.Name == "lvPCFiles" )
					SendExternalFilesToPCLocal(fileNames);
			}
		}

		private void OnDragEnterList(object sender, DragEventArgs e)
		{
			ListView destList = (ListView)sender;
			// Starts with no effect; an internal drag is accepted only when the items come from
			// the other list, so a drop back onto the source list does nothing.
			e.Effect = DragDropEffects.None;
			ListView.SelectedListViewItemCollection items = (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
			if( items != null )
			{
				if( items[0].ListView != destList )
					e.Effect = DragDropEffects.Copy;
			}
			else if( e.Data.GetDataPresent(DataFormats.FileDrop, false) )
				e.Effect = DragDropEffects.All;
		}

		private void OnItemDragListItem(object sender, ItemDragEventArgs e)
		{
			ListView sourceList = (ListView)sender;
			// The live SelectedItems collection is the drag data that OnDragEnterList checks for.
			sourceList.DoDragDrop(sourceList.SelectedItems, DragDropEffects.Copy);
		}
		
		/// <summary>
		/// Copies files dropped from the shell into the PC folder. Each row keeps the dropped full
		/// path as caption and key, and File.Copy receives the overwrite checkbox. A file that
		/// already exists while the box is unchecked throws; the error is shown for that file and
		/// the loop goes on with the next one.
		/// </summary>
		private void SendExternalFilesToPCLocal(string[] fileNames)
		{
			Debug.Assert( fileNames != null && fileNames.Length > 0 );
			ListViewItem [] selectedItems = new ListViewItem[fileNames.Length];
			for(int i=0; i< selectedItems.Length; i++)
			{
				FileInfo fi = new FileInfo(fileNames[i]);
				ListViewItem item = new ListViewItem( new string[]{ fileNames[i], fi.Length.ToString(), fi.LastWriteTime.ToString() });
				item.Name = fileNames[i];
				item.Tag = "F";
				if( lvPCFiles.View == View.LargeIcon )
					item.ImageIndex = FileAssociation.GetIconIndex(item.Text, item.Tag.ToString()=="D", ref largeIcons, false );
				else item.ImageIndex = FileAssociation.GetIconIndex(item.Text, item.Tag.ToString()=="D", ref smallIcons, false );
				selectedItems[i] = item;
			}
			lvPCFiles.SelectedItems.Clear();
			for(int i=0; i< selectedItems.Length; i++)
			{
				try
				{
					File.Copy(fileNames[i], GetPCFileFullName(Path.GetFileName(fileNames[i])), ckOverwritePCFile.Checked);
					// The helper reduces the full-path caption to its file name before adding or
					// reselecting the row.
					AddAndSelectCopiedItemAtDestinationList( lvPCFiles, selectedItems, i );
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message, "Failed to Copy the File", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
			}
		}
		
		/// <summary>
		/// Wraps shell-dropped paths as rows whose caption is the full path, so TransferFilesToInst
		/// reads each file from where it was dropped instead of from the PC folder.
		/// </summary>
		private void SendExternalFilesToInstrument(string[] fileNames)
		{
			Debug.Assert( fileNames != null && fileNames.Length > 0 );
			ListViewItem [] selectedItems = new ListViewItem[fileNames.Length];
			for(int i=0; i< selectedItems.Length; i++)
			{
				FileInfo fi = new FileInfo(fileNames[i]);
				ListViewItem item = new ListViewItem( new string[]{ fileNames[i], fi.Length.ToString(), fi.LastWriteTime.ToString() });
				item.Name = fileNames[i];
				item.Tag = "F";
				if( lvPCFiles.View == View.LargeIcon )
					item.ImageIndex = FileAssociation.GetIconIndex(item.Text, item.Tag.ToString()=="D", ref largeIcons, false );
				else item.ImageIndex = FileAssociation.GetIconIndex(item.Text, item.Tag.ToString()=="D", ref smallIcons, false );
				selectedItems[i] = item;
			}
			SendFilesToInstrument( selectedItems );
		}

		/// <summary>
		/// Replaces the stored proxy with a freshly built one before each batch. The stream is
		/// passed by reference so that, if a chunk fails, the catch blocks can close the file left
		/// open by TransferOneFileToInstrument.
		/// </summary>
		private void SendFilesToInstrument( ListViewItem [] selectedItems )
		{
			// The rows come either from the PC list or, for external drops, from no list at all.
			Debug.Assert( selectedItems != null && selectedItems.Length > 0 && (selectedItems[0].ListView == null||selectedItems[0].ListView==lvPCFiles) );
			lvInstFiles.SelectedItems.Clear();
			FileStream fs = null;
			try
			{
				TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy
					= (TAXmlRpcProxyBase)TAXmlRpcProxyBase.GetProxy( VELLALORMainForm.LastURL, typeof(TAXmlRpcProxyBase), 
					VELLALORMainForm.DmcSettings.EnableLogging, VELLALORMainForm.DmcSettings.EnableSaveToStorage, 
					VELLALORMainForm.DmcSettings.EnableEncrypt );
				TransferFilesToInst( selectedItems, ref fs );
			}	
			catch( IOException ex ) 
			{
				lbTransferStatus.Text = "File transfer has failed!";
				MessageBox.Show( ex.Message, "Failed to Send the File", MessageBoxButtons.OK, MessageBoxIcon.Error );
				if( fs != null ) fs.Close();
			}
			catch( Exception ex)
			{
				lbTransferStatus.Text = "File transfer has failed!";
				MessageBox.Show( ex.Message , "Failed to Send the File", MessageBoxButtons.OK, MessageBoxIcon.Error );
				if( fs != null ) fs.Close();
			}
		}

		/// <summary>
		/// Transfer selected files to instrument, if failed, close the file handle and delete it.
		/// </summary>
		/// <param name="selectedItems">The selected items</param>
		/// <param name="fs">File stream, ref parameter</param>
		private void TransferFilesToInst( ListViewItem [] selectedItems, ref FileStream fs )
		{
			// Sends rows one by one. Folders are skipped and reported once at the end. If a name
			// already exists in the instrument list and overwrite is off, the user chooses: Yes
			// overwrites, No skips the file, Cancel ends the batch without the folder warning.
			fs = null;
			int TransferredBytes = 0;
			int TransferredFiles = 0;
			lbTransferStatus.Text = "";
			bool dirNotCopied = false;
			for( int i=0; i<selectedItems.Length; i++ )
			{
				// A null entry ends the whole batch, not only this item.
				if(selectedItems[i]==null) return;
				if(selectedItems[i].Tag.ToString() == "D")
				{
					dirNotCopied = true;
					continue;
				}
				string fileName = Path.GetFileName(selectedItems[i].Text);
				// A caption that differs from its file name is already a full path (external drop)
				// and is used directly; otherwise the file is taken from the PC folder.
				string pcFilePathName = selectedItems[i].Text != fileName ? selectedItems[i].Text : GetPCFileFullName( fileName );
				string instFilePathName = GetInstFileFullName( fileName );
				bool overwrite = false;
				if( lvInstFiles.Items.ContainsKey(fileName) && !ckOverwriteInstFile.Checked ) 
				{
					DialogResult res = MessageBox.Show(string.Format(
						"The file '{0}' already exists in the destination folder. Do you want to overwrite it? Click No to skip and copy the rest of files.", 
						selectedItems[i].Text), "File Already Exist Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning );
					if( res == DialogResult.No ) continue;
					else if( res == DialogResult.Cancel ) return;
					else if( res == DialogResult.Yes ) overwrite = true;
				}
				// The byte count is passed by reference so it accumulates across the batch; the
				// file count is passed by value and is only used in status text.
				DateTime startTime = TransferOneFileToInstrument( ref fs, ref TransferredBytes, TransferredFiles, pcFilePathName, instFilePathName, overwrite );
				AddAndSelectCopiedItemAtDestinationList( lvInstFiles, selectedItems, i );
				TransferredFiles ++;
				// The count and bytes are totals for the batch, but the seconds are measured from
				// the start of this file only.
				lbTransferStatus.Text = string.Format("{0} File(s) and total of {1} bytes have been transferred to the instrument in {2} seconds", 
					TransferredFiles, TransferredBytes, (DateTime.Now-startTime).TotalMilliseconds/1000.0f);
			}
			if( dirNotCopied ) MessageBox.Show("Transferring folder is not supported and has been ignored.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		/// <summary>
		/// Transfer one file to instrument, close of delete the file may fail due to exception
		/// </summary>
		/// <param name="fs">File to do file transfer</param>
		/// <param name="TransferredBytes">Already transferred bytes</param>
		/// <param name="TransferredFiles">Already transferred files</param>
		/// <param name="pcFilePathName">File on the instrument PC to be transferred</param>
		/// <param name="instFilePathName">File on the instrument PC</param>
		/// <param name="overwrite">If overwirte existing files</param>
		/// <returns>Start time of file transfer</returns>
		private DateTime TransferOneFileToInstrument( ref FileStream fs, ref int TransferredBytes, int TransferredFiles, string pcFilePathName, string instFilePathName, bool overwrite )
		{
			// Sends the file in 128 KB blocks, each with its byte offset. The loop runs while a
			// read fills the whole buffer; the first short read becomes the last block, copied to
			// an array of exact size. For 307200 bytes: 131072 at offset 0, 131072 at 131072, then
			// 45056 at 262144. An exact multiple ends with an empty last block, and an empty file
			// sends only that one empty block.
			int chunkSize = 128*1024;
			byte[] bytes = new byte[chunkSize];
			fs = new FileStream(pcFilePathName, FileMode.Open, FileAccess.Read);
			int i = 0;
			int InMemory = 0;
			InMemory = i;
			int offset = 0;
			DateTime startTime = DateTime.Now;
			while((InMemory = fs.Read(bytes, 0, chunkSize)) == bytes.Length)
			{
				// A false reply is turned into an IOException, which SendFilesToInstrument reports
				// and then uses to close the stream.
				if( !TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.
					system_saveFile(instFilePathName, bytes, ckOverwriteInstFile.Checked||overwrite, offset) )
					throw new IOException("Server failed to save the file");
				TransferredBytes += InMemory;
				offset += InMemory;
				lbTransferStatus.Text = string.Format("{0} File(s) and total {1} bytes have been sent to the instrument in {2} seconds", 
					TransferredFiles, TransferredBytes, (DateTime.Now-startTime).TotalMilliseconds/1000.0f);
			}
			// It means the end of the stream if you ever reached here. Or, the file has only been accessed for once.
			byte[] filecontent = new byte[InMemory];
			Array.Copy(bytes, filecontent, InMemory);
			if( !TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.
				system_saveFile(instFilePathName, filecontent, ckOverwriteInstFile.Checked||overwrite, offset) )
				throw new IOException("Server failed to save the file");
			TransferredBytes += InMemory;
			// The stream is closed only on success; on failure the caller's catch closes it
			// through the ref parameter.
			fs.Close();
			return startTime;
		}

		/// <summary>
		/// Renews the proxy like SendFilesToInstrument. On an IO or RPC exception it closes the
		/// last opened local file and deletes it by name, so a half-written copy is removed.
		/// </summary>
		private void SendFilesToPC(ListViewItem[] selectedItems)
		{
			Debug.Assert( selectedItems != null && selectedItems.Length > 0 && (selectedItems[0].ListView == null||selectedItems[0].ListView==lvInstFiles) );
			lvPCFiles.SelectedItems.Clear();
			FileStream fs = null;
			try
			{
				TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy
					= (TAXmlRpcProxyBase)TAXmlRpcProxyBase.GetProxy( VELLALORMainForm.LastURL, typeof(TAXmlRpcProxyBase), 
					VELLALORMainForm.DmcSettings.EnableLogging, VELLALORMainForm.DmcSettings.EnableSaveToStorage, 
					VELLALORMainForm.DmcSettings.EnableEncrypt );
				TransferFilesToPC( selectedItems, ref fs );
			}	
			catch( IOException ex ) 
			{
				lbTransferStatus.Text = "File transfer has failed!";
				MessageBox.Show( ex.Message, "Failed to Receive the File", MessageBoxButtons.OK, MessageBoxIcon.Error );
				if( fs != null ) { fs.Close(); File.Delete(fs.Name); }
			}
			catch( TAXmlRpcException ex ) 
			{
				lbTransferStatus.Text = "File transfer has failed!";
				MessageBox.Show( ex.Message, "Failed to Implement RPC Call", MessageBoxButtons.OK, MessageBoxIcon.Error );
				if( fs != null ) { fs.Close(); File.Delete(fs.Name); }
			}
		}

		/// <summary>
		/// Pulls files from the instrument folder into the PC folder under the same name. The
		/// duplicate prompt works as on the upload side but checks the PC list and the PC overwrite
		/// box. A zero start time from TransferOneFileToPC means the error was already shown, and
		/// the rest of the batch is abandoned.
		/// </summary>
		private void TransferFilesToPC(ListViewItem[] selectedItems, ref FileStream fs)
		{
			int TransferredBytes = 0;
			int TransferredFiles = 0;
			lbTransferStatus.Text = "";
			bool dirNotCopied = false;
			for( int i=0; i<selectedItems.Length; i++ )
			{
				if(selectedItems[i].Tag.ToString() == "D")
				{
					dirNotCopied = true;
					continue;
				}
				string fileName = Path.GetFileName(selectedItems[i].Text);
				string pcFilePathName = GetPCFileFullName( fileName );
				string instFilePathName = GetInstFileFullName( fileName );
				bool overwrite = false;
				if( lvPCFiles.Items.ContainsKey(fileName) && !ckOverwritePCFile.Checked ) 
				{
					DialogResult res = MessageBox.Show(string.Format(
						"The file '{0}' already exists in the destination folder. Do you want to overwrite it? Click No to skip and copy the rest of files.", 
						selectedItems[i].Text), "File Already Exist Warning", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning );
					if( res == DialogResult.No ) continue;
					else if( res == DialogResult.Cancel ) return;
					else if( res == DialogResult.Yes ) overwrite = true;
				}
				DateTime startTime = TransferOneFileToPC( ref fs, ref TransferredBytes, TransferredFiles, pcFilePathName, instFilePathName, overwrite );
				if( startTime == new DateTime(0) ) return; // caught error
				// Stamps the received file with the instrument's date by parsing the date column
				// text in the current culture; that text carries no DateTimeKind, so
				// SetLastWriteTime treats it as local time.
				File.SetLastWriteTime(fs.Name, Convert.ToDateTime(selectedItems[i].SubItems[2].Text));
				AddAndSelectCopiedItemAtDestinationList( lvPCFiles, selectedItems, i );
				TransferredFiles ++;
				lbTransferStatus.Text = string.Format("{0} File(s) and total {1} bytes have been received by the PC in {2} seconds", 
					TransferredFiles, TransferredBytes, (DateTime.Now-startTime).TotalMilliseconds/1000.0f);
			}
			if( dirNotCopied ) MessageBox.Show("Transferring folder is not supported and has been ignored.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}

		/// <summary>
		/// Transfer one file to PC, close of delete the file may fail due to exception
		/// </summary>
		/// <param name="fs">File to do file transfer</param>
		/// <param name="TransferredBytes">Already transferred bytes</param>
		/// <param name="TransferredFiles">Already transferred files</param>
		/// <param name="pcFilePathName">File on the instrument PC to be transferred</param>
		/// <param name="instFilePathName">File on the instrument PC</param>
		/// <param name="overwrite">If overwirte existing files</param>
		/// <returns>Start time of file transfer</returns>
		private DateTime TransferOneFileToPC( ref FileStream fs, ref int TransferredBytes, int TransferredFiles, string pcFilePathName, string instFilePathName, bool overwrite )
		{
			// Asks the instrument for 128 KB blocks at increasing positions and stops at the first
			// reply shorter than requested. Example: 307200 bytes arrive as 131072, 131072 and
			// 45056. When overwrite is not allowed, CreateNew throws if the file exists. Any
			// exception is shown here and turned into the DateTime(0) marker instead of being
			// rethrown.
			int chunkSize = 128*1024;
			int pos = 0;
			byte[] bytes;
			DateTime startTime = new DateTime(0);
			try
			{
				fs = new FileStream(pcFilePathName, 
					ckOverwritePCFile.Checked||overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write); // throw exception if failed
				startTime = DateTime.Now;
				while(true)
				{
					bytes = TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.system_fileXfer( instFilePathName, pos, chunkSize );
					fs.Write(bytes,0,bytes.Length);
					if( bytes.Length < chunkSize ) 
					{
						TransferredBytes += bytes.Length;
						break;
					}
					pos += bytes.Length;
					// A full block always holds exactly chunkSize bytes, so adding the constant
					// equals adding the block length.
					TransferredBytes += chunkSize;
					lbTransferStatus.Text = string.Format("{0} File(s) and total of {1} bytes have been transferred to the PC in {2} seconds", 
						TransferredFiles, TransferredBytes, (DateTime.Now-startTime).TotalMilliseconds/1000.0f);
				}
			}
			catch( Exception exp )
			{
				MessageBox.Show(exp.Message);
				// The partly written file is removed and the failure marker returned.
				if( startTime != new DateTime(0) ) { fs.Close(); File.Delete(fs.Name); }
				startTime = new DateTime(0);
			}
			finally
			{
				// Closing an already closed FileStream is allowed, so the success path and the
				// error path can both end here.
				if( fs != null ) fs.Close();
			}
			return startTime;
		}
		void OnSelectPCFolder(object sender, EventArgs e)
		{
			// The dialog starts at the current PC path, and the list is refreshed only when the
			// user confirms.
			FolderBrowserDialog fbDlg = new FolderBrowserDialog();
			fbDlg.SelectedPath = txPCPath.Text;
			fbDlg.Description = "Please select a folder containing files that need to be tranferred.";
			if( fbDlg.ShowDialog() == DialogResult.OK )
			{
				txPCPath.Text = fbDlg.SelectedPath;
				OnListPCFiles(this.btGoPCPath, EventArgs.Empty);
			};
		}
		void OnSelectInstFolder(object sender, EventArgs e)
		{
			InstFileBrowserForm ifbDlg = new InstFileBrowserForm();
			ifbDlg.Description = "Please select a folder containing files that need to be tranferred.";
			// The folder icon is found by asking the icon lookup for a directory entry, then added
			// to the dialog's image list when it has one.
			Image img = smallIcons.Images[FileAssociation.GetIconIndex("dir.dir", true, ref smallIcons, false)];
			if( ifbDlg.ImageList1 != null ) ifbDlg.ImageList1.Images.Add(img);
			if( ifbDlg.ShowDialog() == DialogResult.OK )
			{
				txInstPath.Text = ifbDlg.SelectedPath;
				OnListInstFiles(this.btGoInstPath, EventArgs.Empty);
			};
		}

		/// <summary>
		/// Clicking the column already being sorted flips the direction; clicking another column
		/// sorts it ascending. Clicking Size twice gives ascending, then descending. The arrow is
		/// redrawn before the list is sorted.
		/// </summary>
		private void OnListViewColumnClicked(object sender, ColumnClickEventArgs e)
		{
			ListView lv = (ListView)sender;
			if( lv.Name == "lvInstFiles" )
			{
				// Determine if clicked column is already the column that is being sorted.
				if ( e.Column == lvInstColumnSorter.SortColumn )
				{
					// Reverse the current sort direction for this column.
					if (lvInstColumnSorter.Order == SortOrder.Ascending)
					{
						lvInstColumnSorter.Order = SortOrder.Descending;
					}
					else
					{
						lvInstColumnSorter.Order = SortOrder.Ascending;
					}
				}
				else
				{
					// Set the column number that is to be sorted; default to ascending.
					lvInstColumnSorter.SortColumn = e.Column;
					lvInstColumnSorter.Order = SortOrder.Ascending;
				}
				UpdateColumnArrows( lv, lvInstColumnSorter.Order, e );
			}
			else if( lv.Name == "lvPCFiles" )
			{
				// Determine if clicked column is already the column that is being sorted.
				if ( e.Column == lvPCColumnSorter.SortColumn )
				{
					// Reverse the current sort direction for this column.
					if (lvPCColumnSorter.Order == SortOrder.Ascending)
					{
						lvPCColumnSorter.Order = SortOrder.Descending;
					}
					else
					{
						lvPCColumnSorter.Order = SortOrder.Ascending;
					}
				}
				else
				{
					// Set the column number that is to be sorted; default to ascending.
					lvPCColumnSorter.SortColumn = e.Column;
					lvPCColumnSorter.Order = SortOrder.Ascending;
				}
				UpdateColumnArrows( lv, lvPCColumnSorter.Order, e);
			}
			
			// Perform the sort with these new sort options.
			lv.Sort();
		}

		/// <summary>
		/// Each header's Tag holds its plain caption, so the text is rebuilt rather than appended
		/// to. SortOrder values None, Ascending and Descending are 0, 1 and 2 and index arrows, for
		/// example "Size ▲" when column 1 sorts ascending.
		/// </summary>
		private void UpdateColumnArrows( ListView lv, SortOrder order, ColumnClickEventArgs e )
		{
			for (int i = 0; i < lv.Columns.Count; i++) 
			{
				if ( i == e.Column )
					lv.Columns[i].Text = lv.Columns[i].Tag.ToString() + " " + arrows[(int)order].ToString();
				else lv.Columns[i].Text = lv.Columns[i].Tag.ToString();
			}
		}

		/// <summary>
		/// Shown is raised once, so the saved paths are restored and the PC list is filled a single
		/// time.
		/// </summary>
		private void OnPageFirstShown(object sender, EventArgs e)
		{
			LoadFilesToLists();
		}

		/// <summary>
		/// Moves into the selected folder and lists it again. On the instrument side ".." cuts at
		/// the last '/': "/data/logs" becomes "/data", "/data" becomes "/", and a path without a
		/// slash stays unchanged. On the PC side ".." keeps the backslash: "C:\a\b" becomes
		/// "C:\a\", "C:\a" becomes "C:\", and "C:" stays as it is. Either case needs a selected
		/// row.
		/// </summary>
		private void ViewDirectory(ListView lv)
		{
			string folderName;
			int idx;
			if( lv.Name == "lvInstFiles" ) 
			{
				folderName = txInstPath.Text;
				if( folderName.EndsWith("/") ) folderName = folderName.Substring(0, folderName.Length-1);
				// A "." row resets the instrument path to "./".
				if( lv.SelectedItems[0].Text == "." ) txInstPath.Text = "./";
				else if( lv.SelectedItems[0].Text == ".." )
				{
					idx = folderName.LastIndexOf('/');
					if( idx > 0 ) txInstPath.Text = folderName.Substring(0, idx);
					else if( idx == 0 ) txInstPath.Text = "/";
				}
				else
				{
					txInstPath.Text = folderName + "/" + lv.SelectedItems[0].Text;
				}
				OnListInstFiles(this.btGoInstPath, EventArgs.Empty);
			}
			else if( lv.Name == "lvPCFiles" )
			{
				folderName = txPCPath.Text;
				if( folderName.EndsWith("\\") || folderName.EndsWith("/") ) folderName = folderName.Substring(0, folderName.Length-1);
				if( lv.SelectedItems[0].Text == ".." )
				{
					idx = folderName.LastIndexOf('\\');
					if( idx > 0 ) txPCPath.Text = folderName.Substring(0, idx+1);
				}
				else txPCPath.Text = folderName + "\\" + lv.SelectedItems[0].Text;
				OnListPCFiles(this.btGoPCPath, EventArgs.Empty);
			}
		}

		private void OnListMenuCopyFile(object sender, EventArgs e)
		{
			// One menu serves both lists, so SourceControl identifies the list that was
			// right-clicked.
			ContextMenuStrip menu = (ContextMenuStrip)((ToolStripItem)sender).Owner;
			ListView lv = (ListView)menu.SourceControl;
			// Copy only toggles a flag and stores no item list; Paste later sends whatever is
			// selected in the other list at that moment.
			if( lv.Name == "lvInstFiles" ) clickedInstFileCopy = !clickedInstFileCopy;
			else if( lv.Name == "lvPCFiles" ) clickedPCFileCopy = !clickedPCFileCopy;
		}

		/// <summary>
		/// Paste on one list sends the other list's current selection to it and clears that list's
		/// copy flag.
		/// </summary>
		private void OnListMenuPasteFile(object sender, EventArgs e)
		{
			ContextMenuStrip menu = (ContextMenuStrip)((ToolStripItem)sender).Owner;
			ListView lv = (ListView)menu.SourceControl;
			if( lv.Name == "lvInstFiles" )
			{
				ListViewItem [] items = new ListViewItem[lvPCFiles.SelectedItems.Count];
				lvPCFiles.SelectedItems.CopyTo(items, 0);
				SendFilesToInstrument(items);
				clickedPCFileCopy = false;
			}
			else if( lv.Name == "lvPCFiles" )
			{
				ListViewItem [] items = new ListViewItem[lvInstFiles.SelectedItems.Count];
				lvInstFiles.SelectedItems.CopyTo(items, 0);
				SendFilesToPC(items);
				clickedInstFileCopy = false;
			}
		}

		/// <summary>
		/// Deletes the selected rows. Instrument files are removed through "system.commands.rm"
		/// using the folder plus each row's Name, and a row is dropped only when the call returns
		/// true; an RPC error is shown for that file and the loop goes on. PC files are removed
		/// with File.Delete. Both copy flags are cleared afterwards.
		/// </summary>
		private void OnListsMenuDeleteFile(object sender, EventArgs e)
		{
			ContextMenuStrip menu = (ContextMenuStrip)((ToolStripItem)sender).Owner;
			ListView lv = (ListView)menu.SourceControl;
			ListViewItem [] items = new ListViewItem[lv.SelectedItems.Count];
			lv.SelectedItems.CopyTo(items, 0);
			if( lv.Name == "lvInstFiles" ) 
			{
				string folderName = txInstPath.Text;
				if( !folderName.EndsWith("/") ) folderName += "/";
				for( int i=0; i<items.Length; i++ )
				{
					try
					{
						string fileName = folderName + items[i].Name;
						if( (bool)TAXmlRpcProxyBase.ConnInfo[VELLALORMainForm.LastURL].Proxy.InvokDynamicRemoteCall(
							"system.commands.rm", typeof(bool), 
							VELLALORMainForm.DmcSettings.EnableLogging, VELLALORMainForm.DmcSettings.EnableEncrypt, fileName ) )
							lv.Items.Remove(items[i]);
					}
					catch( TAXmlRpcException ex )
					{
						MessageBox.Show(string.Format("Error when delete the file '{0}'. {1}", folderName + items[i].Name, ex.Message), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error );
					}
				}
				clickedPCFileCopy = false;
				clickedInstFileCopy = false;
			}
			else if( lv.Name == "lvPCFiles" )
			{
				string folderName = txPCPath.Text;
				// The separator is added only when the path ends in neither '\' nor '/', so a
				// joined name never gets a doubled separator.
				if( !folderName.EndsWith("\\") && !folderName.EndsWith("/") ) folderName += "\\";
				for( int i=0; i<items.Length; i++ )
				{
					File.Delete(folderName + items[i].Name);
					lv.Items.Remove(items[i]);
				}
				clickedInstFileCopy = false;
				clickedPCFileCopy = false;
			}
		}

		/// <summary>
		/// Sets up the shared menu for the list that opened it. While the other list has a pending
		/// copy, Open, Copy and Delete are disabled and only Paste is enabled; Open also needs
		/// exactly one selected row. Open With is shown only for a selected file that has handlers,
		/// and the list is stored for OnClickOpenWithMenuItem. Any exception while building the
		/// menu is shown in a message box.
		/// </summary>
		private void OnListMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ContextMenuStrip menu = (ContextMenuStrip) sender;
			ListView lv = (ListView)menu.SourceControl;
			ToolStripItem openMenu = menu.Items["openFile"];
			ToolStripItem copyMenu = menu.Items["copyFile"];
			ToolStripItem pasteMenu = menu.Items["pasteFile"];
			ToolStripItem deleteMenu = menu.Items["deleteFile"];
			ToolStripMenuItem openwithMenu = (ToolStripMenuItem) menu.Items["openFileWith"];
			try
			{
			string [] exeList = null;
			string selectedFileFullName;
			if( lv.Name == "lvInstFiles" )
			{
				if( lv.SelectedItems.Count > 0 )
				{
					selectedFileFullName = GetInstFileFullName(lv.SelectedItems[0].Text);
					exeList = FileAssociation.GetExplorerOpenWithList( selectedFileFullName );
				}
				openMenu.Enabled = !clickedPCFileCopy && lv.SelectedItems.Count==1;
                copyMenu.Enabled = !clickedPCFileCopy;
				pasteMenu.Enabled = clickedPCFileCopy;
				deleteMenu.Enabled = !clickedPCFileCopy;
			}
			else if( lv.Name == "lvPCFiles" )
			{
				if( lv.SelectedItems.Count > 0 )
				{
					selectedFileFullName = GetPCFileFullName(lv.SelectedItems[0].Text);
					exeList = FileAssociation.GetExplorerOpenWithList( selectedFileFullName );
				}
				openMenu.Enabled = !clickedInstFileCopy && lv.SelectedItems.Count==1;
				copyMenu.Enabled = !clickedInstFileCopy;
				pasteMenu.Enabled = clickedInstFileCopy;
				deleteMenu.Enabled = !clickedInstFileCopy;
			}
			// The open-with list is non-empty only when a row is selected, so SelectedItems[0]
			// exists whenever this check reaches it.
			bool showSubMenu = exeList!=null && exeList.Length > 0 && lv.SelectedItems[0].Tag.ToString()!="D";
			openwithMenu.Visible = showSubMenu;
			if( showSubMenu )
			{
					CreateOpenWithSubMenu( openwithMenu, exeList );
				popupParentListView = lv;
			}
			}
			catch(Exception exp)
			{
				MessageBox.Show(exp.Message, "Cannot Open the File");
			}
		}
		/// <summary>
		/// Rebuilds the Open With submenu from "display|command" entries; the first letter of the
		/// display name is upper-cased. For a command such as "c:\tools\view.exe" "%1" (with
		/// quotes), the path is cut at the first space after ".exe" and the quotes are removed. For
		/// a rundll32 command, the text after "rundll32.exe" up to ".dll" is taken. Without a space
		/// after ".exe", Substring throws and OnListMenuOpening reports it. Returns the program
		/// path of the last entry.
		/// </summary>
		string CreateOpenWithSubMenu(ToolStripMenuItem subMenuOpenWith, string [] exeList)
		{
			string fileFullName = "";
			Debug.Assert( subMenuOpenWith != null && exeList != null );
			subMenuOpenWith.DropDownItems.Clear();
			ToolStripItem[] subItems = new ToolStripItem[exeList.Length];
			for( int i=0; i<exeList.Length; i++ )
			{
				subItems[i] = new ToolStripMenuItem();
				subItems[i].Click += new EventHandler( OnClickOpenWithMenuItem );
				string mime="";
				string s = exeList[i];
				string [] items = s.Split('|');
				Debug.Assert( items.Length == 2 );
				string displayName = items[0];
				if( displayName.Length > 0 ) displayName = new string(displayName[0],1).ToUpper()[0] + displayName.Substring(1);
				string exe = items[1].ToLower();
				string fileExt = exe.IndexOf("rundll32.exe") >= 0 ? ".dll" : ".exe" ;
				int idx = exe.IndexOf(fileExt);
				Debug.Assert( idx>0 );
				if( fileExt == ".dll" ) mime = exe.Substring("rundll32.exe".Length, idx-"rundll32.exe".Length+4);
				else
				{
					idx = exe.IndexOf(" ", idx+1);
					mime = exe.Substring(0, idx);
				}
				if( mime.StartsWith("\"")&&mime.EndsWith("\"") )
					mime = mime.Substring(1,mime.Length-2);
				FileInfo fi = new FileInfo( mime );
				NativeMethods.SHFILEINFO shinfo = new NativeMethods.SHFILEINFO();
				// Asks the shell for the small icon of the program path; if no icon is found,
				// hIcon stays zero and the item has no image.
				IntPtr hImg = NativeMethods.SHGetFileInfo(mime, 0, 
					ref shinfo, (uint)Marshal.SizeOf(shinfo), 
					NativeMethods.SHGFI_ICON | NativeMethods.SHGFI_SMALLICON); 
				subItems[i].Name = displayName;
				subItems[i].Text = displayName;
				if( shinfo.hIcon != IntPtr.Zero )
				{
					subItems[i].Image = System.Drawing.Icon.FromHandle(shinfo.hIcon).ToBitmap();
					// ToBitmap makes a separate bitmap, so the shell icon handle can be released
					// at once.
					DestroyIcon(shinfo.hIcon);
				}
				// An existing non-DLL program is stored by full path; anything else keeps the raw
				// command text, whose rundll32 form OnClickOpenWithMenuItem recognises.
				if( fi.Exists && fileExt != ".dll" )	// dll will not be accepted
				{
					subItems[i].Tag = fi.FullName;
					subItems[i].Size = new Size(152, 22);
				}
				else
				{
					subItems[i].Tag = items[1];
					subItems[i].Size = new Size(152, 22);
				}
				fileFullName = fi.FullName;
			}
			subMenuOpenWith.DropDownItems.AddRange( subItems );
			return fileFullName;
		}

		/// <summary>
		/// Releases icon handles that SHGetFileInfo returns to the caller.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		private void OnListMenuOpenFile(object sender, EventArgs e)
		{
			// The menu item's owner is the shared menu, and its SourceControl is the list on which
			// it was opened.
			ContextMenuStrip menu = (ContextMenuStrip)((ToolStripItem)sender).Owner;
			ListView lv = (ListView)menu.SourceControl;
			OnListViewDoubleClicked( lv, EventArgs.Empty );
		}

		/// <summary>
		/// A folder row opens that folder with ViewDirectory. A PC file opens from its full path,
		/// and an instrument file is first downloaded to a temporary file. The file then runs with
		/// its associated program, and errors at that step are ignored. The handler needs a
		/// selected row.
		/// </summary>
		private void OnListViewDoubleClicked(object sender, EventArgs e)
		{
			ListView lv = (ListView)sender;
			if( lv.SelectedItems[0].Tag.ToString() == "D" )
			{
				ViewDirectory(lv);
				return;
			}

			string filePathName = lv.SelectedItems[0].Text;
			if( lv.Name == "lvPCFiles" )
			{
				filePathName = GetPCFileFullName(filePathName);
			}
			else
			if( lv.Name == "lvInstFiles" )
			{
				string instFileName = GetInstFileFullName(filePathName);
				filePathName = DownloadInstFileForOpen(filePathName, instFileName);
			}
			try
			{
				FileAssociation.RunAssociatedProgramWithFile( filePathName );
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Downloads an instrument file to a temporary name that ends with the instrument
		/// extension, so the file association can pick a program: a temporary file "tmp1A.tmp" and
		/// "log.csv" give "tmp1A.tmp.csv". The empty placeholder is deleted first, so the name is
		/// free. Without a '.', the fileName passed in is returned unchanged. An empty download is
		/// deleted.
		/// </summary>
		private string DownloadInstFileForOpen(string fileName, string instFileName)
		{
			// find file extension
			int idx = instFileName.LastIndexOf('.');
			if( idx >= 0 )
			{
				string tempFileName = Path.GetTempFileName();
				File.Delete(tempFileName);
				fileName = tempFileName + instFileName.Substring(idx);
				FileStream fs = null;
				int TransferredBytes = 0;
				try
				{
					// Overwrite is true, so the file opens with FileMode.Create; transfer errors
					// are shown inside TransferOneFileToPC and never reach this catch.
					TransferOneFileToPC( ref fs, ref TransferredBytes, 0, fileName, instFileName, true );
					if( TransferredBytes == 0 ) File.Delete(fileName);
				}
				catch(Exception)
				{
					if(fs!=null) fs.Close();
					File.Delete(fileName);
				}
			}
			return fileName;
		}

		/// <summary>
		/// Set when the Open With submenu is built and read when one of its entries is clicked.
		/// </summary>
		ListView popupParentListView = null;
		/// <summary>
		/// Copy flags per source list: set or cleared by Copy, cleared by Paste and Delete, and
		/// read by OnListMenuOpening to enable the menu items.
		/// </summary>
		bool clickedInstFileCopy = false;
		bool clickedPCFileCopy = false;
		long totalFileSize = 0;
		private bool transparent = false;
		/// <summary>
		/// Indexed by (int)SortOrder: a blank for None, then the ascending and descending arrows.
		/// </summary>
		char [] arrows = new char[3]{' ', '▲', '▼'};
		/// <summary>
		/// Opens the selected file with the program stored in the clicked item's Tag; instrument
		/// files are downloaded first, and an empty name means nothing runs. For rundll32 commands,
		/// the first word is dropped and %1 is replaced, so "rundll32.exe c:\lib\view.dll,show %1"
		/// runs rundll32.exe with "c:\lib\view.dll,show " followed by the file. Otherwise, a path
		/// with spaces is quoted and passed as the argument.
		/// </summary>
		private void OnClickOpenWithMenuItem(object sender, EventArgs e)
		{
			ToolStripDropDownItem item = (ToolStripDropDownItem) sender;
			ListView lv = popupParentListView;
			if( lv == null ) return;
			string fileName="";
			if( lv.Name == "lvInstFiles" )
			{
				lv = lvInstFiles;
				string instFileName = GetInstFileFullName(lv.SelectedItems[0].Text);
				fileName = DownloadInstFileForOpen(fileName, instFileName);
			}
			else
			if( lv.Name == "lvPCFiles" )
			{
				lv = lvPCFiles;
				fileName = GetPCFileFullName(lv.SelectedItems[0].Text);
			}
			if( fileName.Length > 0 )
			{
				try
				{
					string exe = ((string)item.Tag).ToLower();
					if( exe.Contains("rundll32.exe") )
					{
						// %1 is replaced without added quotes, so a path with spaces goes through
						// NativeMethods.ToShortPathName first.
						if( fileName.Contains(" ") ) fileName = NativeMethods.ToShortPathName(fileName);
						int idx = exe.IndexOf(' ');
						exe = exe.Substring(idx+1);
						exe = exe.Replace("%1",fileName);
						System.Diagnostics.Process.Start("rundll32.exe", exe);
					}
					else
					{
						if( fileName.Contains(" ") && !fileName.StartsWith("\"") )
						fileName = "\"" + fileName + "\"";
						System.Diagnostics.Process.Start(exe, fileName);
					}
				}
				catch(Exception exp)
				{
					MessageBox.Show(exp.Message, "Cannot Open the File");
				}
			}
		}
		/// <summary>
		/// Reads the icon cache written by OnSaveImages: an Int32 count, then for each image an
		/// Int32 name length, the ASCII name, an Int32 byte count and the image bytes, all in
		/// BitConverter's byte order. Each image is added under its name. If the file is missing,
		/// the designer's icons stay as they are.
		/// </summary>
		private void LoadImages( string fileName, ImageList imgList )
		{
			if( !File.Exists(fileName) ) return;
			FileStream fs= new FileStream( fileName, FileMode.Open );
			if( fs == null ) return;
			try
			{
			byte [] bytes = new byte[4];
			fs.Read(bytes, 0, bytes.Length);
			int imgcount = BitConverter.ToInt32(bytes, 0);
			for( int i=0; i<imgcount; i++ )
			{
				fs.Read(bytes, 0, bytes.Length);
				byte [] nameBytes = new byte[BitConverter.ToInt32(bytes, 0)];
				fs.Read(nameBytes, 0, nameBytes.Length);
				string key = Encoding.ASCII.GetString(nameBytes);
				fs.Read(bytes, 0, bytes.Length);
				byte [] imgBytes = new byte[BitConverter.ToInt32(bytes, 0)];
				fs.Read(imgBytes, 0, imgBytes.Length);
				MemoryStream mstream = new MemoryStream(imgBytes);
				Bitmap bmp = (Bitmap)Image.FromStream(mstream, true);
				imgList.Images.Add(key, bmp);
				int idx = key.LastIndexOf('.');
				// A key whose text after the last '.' has at most four characters is also saved to
				// the working folder as "<suffix>.Png", so "doc.txt" writes "txt.Png"; a key
				// without '.' gives idx -1, so a key of up to four characters is used whole.
				if( key.Length-idx-1 <= 4 )
				{
					string fileFullName = key.Substring( idx+1 ) + ".Png";
					bmp.Save(fileFullName);
				}
			}
			}
			finally
			{
				fs.Close();
			}
		}
		/// <summary>
		/// Bound to a click on the PC file count label, this writes every smallIcons entry to
		/// "images.img" in the working folder, in the layout LoadImages reads. The images are
		/// stored as PNG, and each key's length is its character count, which matches its ASCII
		/// byte count.
		/// </summary>
		private void OnSaveImages(object sender, EventArgs e)
		{
			FileStream fs = new FileStream("images.img", FileMode.Create);
			fs.Write(BitConverter.GetBytes(smallIcons.Images.Count), 0, 4);
			for( int i=0; i<smallIcons.Images.Count; i++ )
			{
				fs.Write(BitConverter.GetBytes(smallIcons.Images.Keys[i].Length), 0, 4);

				ASCIIEncoding converter = new ASCIIEncoding();
				byte [] bytes = converter.GetBytes( smallIcons.Images.Keys[i] );
				fs.Write(bytes, 0, bytes.Length);

				MemoryStream mstream = new MemoryStream();
				smallIcons.Images[i].Save(mstream, ImageFormat.Png);
				byte [] iconBytes = mstream.ToArray();
				fs.Write(BitConverter.GetBytes(iconBytes.Length), 0, 4);
				fs.Write(iconBytes, 0, iconBytes.Length);
			}
			fs.Close();
		}
		#endregion

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			// Only a dispose from code releases the components container; a finalizer call passes
			// false and skips it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Column header Tags hold the captions that UpdateColumnArrows restores. The menu item
        /// Names "openFile", "copyFile", "pasteFile", "deleteFile" and "openFileWith" are the keys
        /// OnListMenuOpening looks up. Both lists share the one menu and the same drag, sort,
        /// selection and double-click handlers, and both transfer buttons start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader columnHeader1;
            System.Windows.Forms.ColumnHeader columnHeader2;
            System.Windows.Forms.ColumnHeader columnHeader3;
            System.Windows.Forms.ColumnHeader columnHeader4;
            System.Windows.Forms.ColumnHeader columnHeader6;
            System.Windows.Forms.ColumnHeader columnHeader5;
            System.Windows.Forms.ToolStripMenuItem openFile;
            System.Windows.Forms.ToolStripMenuItem copyItemCommand;
            System.Windows.Forms.ToolStripMenuItem pasteItemCommand;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageFileTransfer));
            this.btInst2PC = new System.Windows.Forms.Button();
            this.btPC2Inst = new System.Windows.Forms.Button();
            this.lbNoInstFiles = new System.Windows.Forms.Label();
            this.lbNumPCFiles = new System.Windows.Forms.Label();
            this.lvInstFiles = new System.Windows.Forms.ListView();
            this.listViewMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openFileWith = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFile = new System.Windows.Forms.ToolStripMenuItem();
            this.largeIcons = new System.Windows.Forms.ImageList(this.components);
            this.smallIcons = new System.Windows.Forms.ImageList(this.components);
            this.lvPCFiles = new System.Windows.Forms.ListView();
            this.txInstPath = new System.Windows.Forms.TextBox();
            this.btGoInstPath = new System.Windows.Forms.Button();
            this.txPCPath = new System.Windows.Forms.TextBox();
            this.btGoPCPath = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btBrowseInst = new System.Windows.Forms.Button();
            this.btBrowsePC = new System.Windows.Forms.Button();
            this.gbInst = new System.Windows.Forms.GroupBox();
            this.gbPC = new System.Windows.Forms.GroupBox();
            this.lbTransferStatus = new System.Windows.Forms.Label();
            this.ckOverwriteInstFile = new System.Windows.Forms.CheckBox();
            this.ckOverwritePCFile = new System.Windows.Forms.CheckBox();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            columnHeader4 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            openFile = new System.Windows.Forms.ToolStripMenuItem();
            copyItemCommand = new System.Windows.Forms.ToolStripMenuItem();
            pasteItemCommand = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewMenu.SuspendLayout();
            this.gbInst.SuspendLayout();
            this.gbPC.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            columnHeader1.Tag = "Name";
            columnHeader1.Text = "Name";
            columnHeader1.Width = 160;
            // 
            // columnHeader2
            // 
            columnHeader2.Tag = "Size";
            columnHeader2.Text = "Size";
            columnHeader2.Width = 73;
            // 
            // columnHeader3
            // 
            columnHeader3.Tag = "Date Modified";
            columnHeader3.Text = "Date Modified";
            columnHeader3.Width = 100;
            // 
            // columnHeader4
            // 
            columnHeader4.Tag = "Name";
            columnHeader4.Text = "Name";
            columnHeader4.Width = 160;
            // 
            // columnHeader6
            // 
            columnHeader6.Tag = "Size";
            columnHeader6.Text = "Size";
            columnHeader6.Width = 70;
            // 
            // columnHeader5
            // 
            columnHeader5.Tag = "Date Modified";
            columnHeader5.Text = "Date Modified";
            columnHeader5.Width = 100;
            // 
            // openFile
            // 
            openFile.Name = "openFile";
            openFile.Size = new System.Drawing.Size(100, 22);
            openFile.Text = "Open";
            openFile.Click += new System.EventHandler(this.OnListMenuOpenFile);
            // 
            // copyItemCommand
            // 
            copyItemCommand.Name = "copyFile";
            copyItemCommand.Size = new System.Drawing.Size(100, 22);
            copyItemCommand.Text = "Copy";
            copyItemCommand.Click += new System.EventHandler(this.OnListMenuCopyFile);
            // 
            // pasteItemCommand
            // 
            pasteItemCommand.Name = "pasteFile";
            pasteItemCommand.Size = new System.Drawing.Size(100, 22);
            pasteItemCommand.Text = "Paste";
            pasteItemCommand.Click += new System.EventHandler(this.OnListMenuPasteFile);
            // 
            // btInst2PC
            // 
            this.btInst2PC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btInst2PC.Enabled = false;
            this.btInst2PC.Location = new System.Drawing.Point(215, 399);
            this.btInst2PC.Name = "btInst2PC";
            this.btInst2PC.Size = new System.Drawing.Size(92, 23);
            this.btInst2PC.TabIndex = 21;
            this.btInst2PC.Text = "Instrument >>";
            this.toolTip1.SetToolTip(this.btInst2PC, "Transfer selected files the local PC >>>");
            this.btInst2PC.UseVisualStyleBackColor = true;
            this.btInst2PC.Click += new System.EventHandler(this.OnSendFileToPC);
            // 
            // btPC2Inst
            // 
            this.btPC2Inst.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btPC2Inst.Enabled = false;
            this.btPC2Inst.Location = new System.Drawing.Point(317, 399);
            this.btPC2Inst.Name = "btPC2Inst";
            this.btPC2Inst.Size = new System.Drawing.Size(92, 23);
            this.btPC2Inst.TabIndex = 51;
            this.btPC2Inst.Text = "<<  PC Local";
            this.toolTip1.SetToolTip(this.btPC2Inst, "<<< Transfer selected files to the instrument");
            this.btPC2Inst.UseVisualStyleBackColor = true;
            this.btPC2Inst.Click += new System.EventHandler(this.OnSendFileToInstrument);
            // 
            // lbNoInstFiles
            // 
            this.lbNoInstFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbNoInstFiles.AutoSize = true;
            this.lbNoInstFiles.Location = new System.Drawing.Point(7, 345);
            this.lbNoInstFiles.Name = "lbNoInstFiles";
            this.lbNoInstFiles.Size = new System.Drawing.Size(80, 13);
            this.lbNoInstFiles.TabIndex = 0;
            this.lbNoInstFiles.Text = "Number of Files";
            this.lbNoInstFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbNumPCFiles
            // 
            this.lbNumPCFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbNumPCFiles.AutoSize = true;
            this.lbNumPCFiles.Location = new System.Drawing.Point(8, 345);
            this.lbNumPCFiles.Name = "lbNumPCFiles";
            this.lbNumPCFiles.Size = new System.Drawing.Size(80, 13);
            this.lbNumPCFiles.TabIndex = 0;
            this.lbNumPCFiles.Text = "Number of Files";
            this.lbNumPCFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbNumPCFiles.Click += new System.EventHandler(this.OnSaveImages);
            // 
            // lvInstFiles
            // 
            this.lvInstFiles.AllowDrop = true;
            this.lvInstFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvInstFiles.BackColor = System.Drawing.Color.MintCream;
            this.lvInstFiles.BackgroundImageTiled = true;
            this.lvInstFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2,
            columnHeader3});
            this.lvInstFiles.ContextMenuStrip = this.listViewMenu;
            this.lvInstFiles.FullRowSelect = true;
            this.lvInstFiles.HideSelection = false;
            this.lvInstFiles.LargeImageList = this.largeIcons;
            this.lvInstFiles.Location = new System.Drawing.Point(10, 48);
            this.lvInstFiles.Name = "lvInstFiles";
            this.lvInstFiles.ShowItemToolTips = true;
            this.lvInstFiles.Size = new System.Drawing.Size(275, 294);
            this.lvInstFiles.SmallImageList = this.smallIcons;
            this.lvInstFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvInstFiles.TabIndex = 15;
            this.toolTip1.SetToolTip(this.lvInstFiles, "Instrument file list");
            this.lvInstFiles.UseCompatibleStateImageBehavior = false;
            this.lvInstFiles.View = System.Windows.Forms.View.Details;
            this.lvInstFiles.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.lvInstFiles.DoubleClick += new System.EventHandler(this.OnListViewDoubleClicked);
            this.lvInstFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDropListItem);
            this.lvInstFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewColumnClicked);
            this.lvInstFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnterList);
            this.lvInstFiles.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDragListItem);
            // 
            // listViewMenu
            // 
            this.listViewMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            openFile,
            this.openFileWith,
            this.toolStripSeparator1,
            copyItemCommand,
            pasteItemCommand,
            this.toolStripSeparator2,
            this.deleteFile});
            this.listViewMenu.Name = "listViewMenu";
            this.listViewMenu.ShowImageMargin = false;
            this.listViewMenu.Size = new System.Drawing.Size(101, 126);
            this.listViewMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnListMenuOpening);
            // 
            // openFileWith
            // 
            this.openFileWith.Name = "openFileWith";
            this.openFileWith.Size = new System.Drawing.Size(100, 22);
            this.openFileWith.Text = "Open With";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(97, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(97, 6);
            // 
            // deleteFile
            // 
            this.deleteFile.Name = "deleteFile";
            this.deleteFile.Size = new System.Drawing.Size(100, 22);
            this.deleteFile.Text = "Delete";
            this.deleteFile.Click += new System.EventHandler(this.OnListsMenuDeleteFile);
            // 
            // largeIcons
            // 
            this.largeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("largeIcons.ImageStream")));
            this.largeIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.largeIcons.Images.SetKeyName(0, "window_earth.png");
            // 
            // smallIcons
            // 
            this.smallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIcons.ImageStream")));
            this.smallIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIcons.Images.SetKeyName(0, "window_earth.png");
            // 
            // lvPCFiles
            // 
            this.lvPCFiles.AllowDrop = true;
            this.lvPCFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPCFiles.BackColor = System.Drawing.Color.Ivory;
            this.lvPCFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader4,
            columnHeader6,
            columnHeader5});
            this.lvPCFiles.ContextMenuStrip = this.listViewMenu;
            this.lvPCFiles.FullRowSelect = true;
            this.lvPCFiles.HideSelection = false;
            this.lvPCFiles.LargeImageList = this.largeIcons;
            this.lvPCFiles.Location = new System.Drawing.Point(10, 48);
            this.lvPCFiles.Name = "lvPCFiles";
            this.lvPCFiles.ShowItemToolTips = true;
            this.lvPCFiles.Size = new System.Drawing.Size(275, 294);
            this.lvPCFiles.SmallImageList = this.smallIcons;
            this.lvPCFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvPCFiles.TabIndex = 45;
            this.toolTip1.SetToolTip(this.lvPCFiles, "Local file list");
            this.lvPCFiles.UseCompatibleStateImageBehavior = false;
            this.lvPCFiles.View = System.Windows.Forms.View.Details;
            this.lvPCFiles.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.lvPCFiles.DoubleClick += new System.EventHandler(this.OnListViewDoubleClicked);
            this.lvPCFiles.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDropListItem);
            this.lvPCFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewColumnClicked);
            this.lvPCFiles.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnterList);
            this.lvPCFiles.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDragListItem);
            // 
            // txInstPath
            // 
            this.txInstPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txInstPath.Location = new System.Drawing.Point(10, 19);
            this.txInstPath.Name = "txInstPath";
            this.txInstPath.Size = new System.Drawing.Size(230, 20);
            this.txInstPath.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txInstPath, "Enter a absolute instrument folder path");
            this.txInstPath.Leave += new System.EventHandler(this.OnPathBoxesDeactivated);
            this.txInstPath.Enter += new System.EventHandler(this.OnInstPathBoxActivated);
            // 
            // btGoInstPath
            // 
            this.btGoInstPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btGoInstPath.Image = ((System.Drawing.Image)(resources.GetObject("btGoInstPath.Image")));
            this.btGoInstPath.Location = new System.Drawing.Point(241, 18);
            this.btGoInstPath.Name = "btGoInstPath";
            this.btGoInstPath.Size = new System.Drawing.Size(22, 22);
            this.btGoInstPath.TabIndex = 11;
            this.toolTip1.SetToolTip(this.btGoInstPath, "Goto the specified folder");
            this.btGoInstPath.UseVisualStyleBackColor = true;
            this.btGoInstPath.Click += new System.EventHandler(this.OnListInstFiles);
            // 
            // txPCPath
            // 
            this.txPCPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txPCPath.Location = new System.Drawing.Point(10, 21);
            this.txPCPath.Name = "txPCPath";
            this.txPCPath.Size = new System.Drawing.Size(230, 20);
            this.txPCPath.TabIndex = 41;
            this.toolTip1.SetToolTip(this.txPCPath, "Enter a absolute folder path");
            this.txPCPath.Leave += new System.EventHandler(this.OnPathBoxesDeactivated);
            this.txPCPath.Enter += new System.EventHandler(this.OnPCPathBoxActivated);
            // 
            // btGoPCPath
            // 
            this.btGoPCPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btGoPCPath.Image = ((System.Drawing.Image)(resources.GetObject("btGoPCPath.Image")));
            this.btGoPCPath.Location = new System.Drawing.Point(241, 20);
            this.btGoPCPath.Name = "btGoPCPath";
            this.btGoPCPath.Size = new System.Drawing.Size(22, 22);
            this.btGoPCPath.TabIndex = 42;
            this.toolTip1.SetToolTip(this.btGoPCPath, "Goto the specified folder");
            this.btGoPCPath.UseVisualStyleBackColor = true;
            this.btGoPCPath.Click += new System.EventHandler(this.OnListPCFiles);
            // 
            // btBrowseInst
            // 
            this.btBrowseInst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowseInst.Image = ((System.Drawing.Image)(resources.GetObject("btBrowseInst.Image")));
            this.btBrowseInst.Location = new System.Drawing.Point(263, 18);
            this.btBrowseInst.Name = "btBrowseInst";
            this.btBrowseInst.Size = new System.Drawing.Size(22, 22);
            this.btBrowseInst.TabIndex = 13;
            this.btBrowseInst.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolTip1.SetToolTip(this.btBrowseInst, "Browse instrument folder");
            this.btBrowseInst.UseVisualStyleBackColor = true;
            this.btBrowseInst.Click += new System.EventHandler(this.OnSelectInstFolder);
            // 
            // btBrowsePC
            // 
            this.btBrowsePC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowsePC.Image = ((System.Drawing.Image)(resources.GetObject("btBrowsePC.Image")));
            this.btBrowsePC.Location = new System.Drawing.Point(263, 20);
            this.btBrowsePC.Name = "btBrowsePC";
            this.btBrowsePC.Size = new System.Drawing.Size(22, 22);
            this.btBrowsePC.TabIndex = 43;
            this.toolTip1.SetToolTip(this.btBrowsePC, "Browse local folder");
            this.btBrowsePC.UseVisualStyleBackColor = true;
            this.btBrowsePC.Click += new System.EventHandler(this.OnSelectPCFolder);
            // 
            // gbInst
            // 
            this.gbInst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbInst.BackColor = System.Drawing.Color.Transparent;
            this.gbInst.Controls.Add(this.btBrowseInst);
            this.gbInst.Controls.Add(this.btGoInstPath);
            this.gbInst.Controls.Add(this.txInstPath);
            this.gbInst.Controls.Add(this.lvInstFiles);
            this.gbInst.Controls.Add(this.lbNoInstFiles);
            this.gbInst.Location = new System.Drawing.Point(12, 22);
            this.gbInst.Name = "gbInst";
            this.gbInst.Size = new System.Drawing.Size(295, 371);
            this.gbInst.TabIndex = 17;
            this.gbInst.TabStop = false;
            this.gbInst.Text = "Instrument Files";
            // 
            // gbPC
            // 
            this.gbPC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPC.BackColor = System.Drawing.Color.Transparent;
            this.gbPC.Controls.Add(this.btBrowsePC);
            this.gbPC.Controls.Add(this.btGoPCPath);
            this.gbPC.Controls.Add(this.txPCPath);
            this.gbPC.Controls.Add(this.lbNumPCFiles);
            this.gbPC.Controls.Add(this.lvPCFiles);
            this.gbPC.Location = new System.Drawing.Point(321, 22);
            this.gbPC.Name = "gbPC";
            this.gbPC.Size = new System.Drawing.Size(295, 371);
            this.gbPC.TabIndex = 18;
            this.gbPC.TabStop = false;
            this.gbPC.Text = "PC Local Files";
            // 
            // lbTransferStatus
            // 
            this.lbTransferStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbTransferStatus.AutoSize = true;
            this.lbTransferStatus.BackColor = System.Drawing.Color.Transparent;
            this.lbTransferStatus.Location = new System.Drawing.Point(4, 433);
            this.lbTransferStatus.Name = "lbTransferStatus";
            this.lbTransferStatus.Size = new System.Drawing.Size(37, 13);
            this.lbTransferStatus.TabIndex = 61;
            this.lbTransferStatus.Text = "Status";
            // 
            // ckOverwriteInstFile
            // 
            this.ckOverwriteInstFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ckOverwriteInstFile.AutoSize = true;
            this.ckOverwriteInstFile.BackColor = System.Drawing.Color.Transparent;
            this.ckOverwriteInstFile.Location = new System.Drawing.Point(7, 403);
            this.ckOverwriteInstFile.Name = "ckOverwriteInstFile";
            this.ckOverwriteInstFile.Size = new System.Drawing.Size(144, 17);
            this.ckOverwriteInstFile.TabIndex = 20;
            this.ckOverwriteInstFile.Text = "Overwrite Instrument files";
            this.ckOverwriteInstFile.UseVisualStyleBackColor = false;
            // 
            // ckOverwritePCFile
            // 
            this.ckOverwritePCFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ckOverwritePCFile.AutoSize = true;
            this.ckOverwritePCFile.BackColor = System.Drawing.Color.Transparent;
            this.ckOverwritePCFile.Location = new System.Drawing.Point(500, 403);
            this.ckOverwritePCFile.Name = "ckOverwritePCFile";
            this.ckOverwritePCFile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ckOverwritePCFile.Size = new System.Drawing.Size(117, 17);
            this.ckOverwritePCFile.TabIndex = 52;
            this.ckOverwritePCFile.Text = "Overwrite local files";
            this.ckOverwritePCFile.UseVisualStyleBackColor = false;
            // 
            // PageFileTransfer
            // 
            this.AcceptButton = this.btGoPCPath;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = global::CalroVex.ThermalDMCComponents.Properties.Resources.sfondo;
            this.ClientSize = new System.Drawing.Size(629, 466);
            this.ControlBox = false;
            this.Controls.Add(this.ckOverwritePCFile);
            this.Controls.Add(this.ckOverwriteInstFile);
            this.Controls.Add(this.lbTransferStatus);
            this.Controls.Add(this.gbPC);
            this.Controls.Add(this.gbInst);
            this.Controls.Add(this.btPC2Inst);
            this.Controls.Add(this.btInst2PC);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageFileTransfer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "PageFileTransfer";
            this.TransparencyKey = System.Drawing.SystemColors.Window;
            this.SizeChanged += new System.EventHandler(this.OnPageSizeChanged);
            this.Shown += new System.EventHandler(this.OnPageFirstShown);
            this.listViewMenu.ResumeLayout(false);
            this.gbInst.ResumeLayout(false);
            this.gbInst.PerformLayout();
            this.gbPC.ResumeLayout(false);
            this.gbPC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
