/*
 * Shows the lines of the comms display buffer of the assigned IInstrumentArComms in a one-column,
 * virtual-mode ListView. Setting InstrumentComms moves the TextAdded subscription from the old
 * buffer to the new one. Each TextAdded invalidates the control, and the repaint raises
 * RetrieveVirtualItem, which reads the row at that index from the buffer. The single column is
 * resized whenever the control's size changes.
 */
using System;
using System.Windows.Forms;

using CalroVex.InstrumentARComms;

namespace CalroVex.InstrumentARUI.General
{
	public class CommsDisplayListView : ListView
	{
		IInstrumentArComms _instrumentComms;
		
		public CommsDisplayListView()
		{
			this.View = System.Windows.Forms.View.Details;
			// The row count is fixed at 1000, so only indices 0 to 999 are requested, however many
			// lines the buffer holds.
			this.VirtualListSize = 1000;
			this.VirtualMode = true;
			this.HeaderStyle = ColumnHeaderStyle.None;
			
			ColumnHeader ch = new ColumnHeader();
			this.Columns.AddRange( new ColumnHeader[] { ch } );
			// The column is sized once here, before SizeChanged is hooked, so it fits the initial
			// width.
			OnSizeChanged();
			
			RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(ListViewRetrieveVirtualItem);
			this.SizeChanged += new EventHandler(OnSizeChanged);
		}
		
		[System.ComponentModel.Browsable(false)]
		public IInstrumentArComms InstrumentComms
		{
			get { return _instrumentComms; }
			// Removing through a new delegate works because delegate equality compares target and
			// method. If Comms or its buffer is null at this point, no handler is removed.
			set { if(_instrumentComms != null) { // Remove event handler buffer
					if(_instrumentComms.Comms != null && _instrumentComms.Comms.CommsDisplayBuffer != null)
					{ _instrumentComms.Comms.CommsDisplayBuffer.TextAdded -= new EventHandler(CommsDisplayBufferTextAdded); } }
				_instrumentComms = value;
				if(_instrumentComms != null) { // Add event handler buffer
					if(_instrumentComms.Comms != null && _instrumentComms.Comms.CommsDisplayBuffer != null)
					{ _instrumentComms.Comms.CommsDisplayBuffer.TextAdded += new EventHandler(CommsDisplayBufferTextAdded); } } } }

		public void ClearDisplay()
		{
			if(InstrumentComms != null && InstrumentComms.Comms != null)
			{ InstrumentComms.Comms.CommsDisplayBuffer.Clear(); }
			
			this.Invalidate();
		}

		public string CopyCommsToClipboard()
		{
			string result = string.Empty;
			
			if(InstrumentComms != null && InstrumentComms.Comms != null)
			{
				string buffer    = InstrumentComms.Comms.CommsDisplayBuffer.GetFullText();
				DataObject data = new DataObject();

				data.SetData(buffer);
				Clipboard.SetDataObject(data);
			}
			
			return result;
		}
		
		protected override void Dispose(bool disposing)
		{
			// Assigning null through the property unsubscribes from TextAdded, so the buffer stops
			// holding a handler on this disposed control.
			InstrumentComms = null;
			
			base.Dispose(disposing);
		}
		
		void OnSizeChanged()
		{
			 //Set width of column to writable area of the ListView
			this.Columns[0].Width = this.Width - SystemInformation.VerticalScrollBarWidth - 4;
		}

		void OnSizeChanged(object sender, System.EventArgs e)
		{ OnSizeChanged(); }
		
		void CommsDisplayBufferTextAdded(object sender, EventArgs e)
		{
			this.Invalidate();
		}
		
		// Handles a RetrieveVirtualItem event for the list.
		void ListViewRetrieveVirtualItem(object sender, 	System.Windows.Forms.RetrieveVirtualItemEventArgs e)
		{
			string buffer = string.Empty;
			
			if(_instrumentComms != null && _instrumentComms.Comms != null && _instrumentComms.Comms.CommsDisplayBuffer != null)
			{ buffer = _instrumentComms.Comms.CommsDisplayBuffer[e.ItemIndex] ?? string.Empty; }

			e.Item = new ListViewItem( buffer );
		}
	}
}
