using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Trios.DocTabs;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using Trios.Properties;

namespace Trios.ResultsLogView
{
	/// <summary>
	///   List View that displays a Results Log object.
	/// </summary>
	public class ResultsLogListView : PrintableLightListView, IResultsLogList
	{
		#region Constructors

		/// <summary>
		/// Potential action to the results log that should happend in a thread.
		/// </summary>
		/// <param name="e"></param>
		private delegate void MultipleEventsDelegate(MultipleEventArgs e);
		
		// Variables

		/// <summary>
		/// ResultsLog Created object for accessing the log and events
		/// </summary>
		private IResultsLog _resultsLog;

		/// <summary>
		/// Flag to tell whether the object has been disposed.
		/// </summary>
		private bool _alreadyDisposed;


		public ResultsLogListView()
		{
            DisableMouseInteraction = false;
			InitializeComponent();
			FitToWidthForPrint = true;
            // Border colour used by the list, given as RGB 101, 147, 207.
            this.BorderColor = Color.FromArgb(101, 147, 207);
		}
		
		#endregion Constructors

		#region Public Properties

		/// <summary>
		/// Set/Get the Results Log of this ListView
		/// </summary>
		public IResultsLog ResultsLog
		{
			// The getter is private, so callers can set the log but not read it back.
			private get { return _resultsLog; }
			set
			{
				// Remove any existing handlers
				if (_resultsLog != null)
				{
					// Detaching from the previous log first means a replaced log can no longer
					// trigger refills of this list.
					_resultsLog.Events.OnChanged -= ResultsLog_Changed;
				}
				
				_resultsLog = value;

				if (_resultsLog != null)
				{
					// add the handler for all changed events.
					_resultsLog.Events.OnChanged += ResultsLog_Changed;
				}

				// Refills on every assignment, including null, so setting null empties the list.
				ThreadSafeFillList();
			}
		}

		#endregion Public Properties

		#region Events


		/// <summary>
		/// About to do the fill list work.
		/// </summary>
		public event EventHandler BeforeListFilled;
		private void OnBeforeListFilled()
		{
			EventHandler beforeListFilled = BeforeListFilled;
			if (beforeListFilled != null)
			{
				beforeListFilled(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Done with the fill list work.
		/// </summary>
		public event EventHandler AfterListFilled;
		private void OnAfterListFilled()
		{
			EventHandler afterListFilled = AfterListFilled;
			if (afterListFilled != null)
			{
				afterListFilled(this, EventArgs.Empty);
			}
		}

		#endregion Events

		#region Public Functions

		/// <summary>
		/// Call this function right after the control is added to the form to do any one time initializing.
		/// </summary>
		public void InitializeControl()
		{
			InitializeControl(false, true, true, true);
		}

		public void InitializeControl(bool stretchLast, bool columnsSizable, bool columnsSortable, bool columnsRearrangable)
		{
			StretchLast = stretchLast;
			ShowIcons = true;

			int colNum = 0;
			AddColumn(Resources.ResultsLogListCodeTitle, 100, true, colNum++, LightListViewControl.IntComparer, LightListViewControl.IntFormat, StringAlignment.Near, StringAlignment.Near);
			AddColumn(Resources.ResultsLogListTimeTitle, 150, true, colNum++, LightListViewControl.TimeComparer, LightListViewControl.TimeFormat, StringAlignment.Near, StringAlignment.Near);
			AddColumn(Resources.ResultsLogListDescriptionTitle, 450, true, colNum++, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			AddColumn(Resources.ResultsLogListStepNameTitle, 150, true, colNum++, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			AddColumn(Resources.ResultsLogListUserTitle, 100, true, colNum++, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			AddColumn(Resources.ResultsLogListAnalysisIdTitle, 100, true, colNum++, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
			
			ColumnsSizable = columnsSizable;
			ColumnsSortable = columnsSortable;
			ColumnsRearrangable = columnsRearrangable;

			// Set after the columns exist; -2 is passed to the base as is and its meaning is
			// defined there.
			ColumnSorted = -2;
		}

		public IResultsLogItemDisplay GetDisplayedItem(int index)
		{
			// Returns null when the row is not a ResultsLogItemWrapper; an index out of range
			// throws from LightData.
			return LightData[index] as ResultsLogItemWrapper;
		}
		#endregion Public Functions

		#region Private Functions

		/// <summary>
		/// Handle any changes to the Results Log from a different thread than the UI thread.
		/// </summary>
		/// <param name="sender"> </param>
		/// <param name="e"> </param>
		private void ResultsLog_Changed(object sender, MultipleEventArgs e)
		{
			if(InvokeRequired)
			{
				// BeginInvoke queues the work and returns without waiting, so the logging thread
				// is not held up by the UI.
				BeginInvoke(new MultipleEventsDelegate(ResultsLogChanged), new object[] { e });
			}
			else
			{
				ResultsLogChanged(e);
			}
		}

		/// <summary>
		/// Handle any changes in the results log
		/// </summary>
		/// <param name="e"> </param>
		private void ResultsLogChanged(MultipleEventArgs e)
		{
			// Holds a transaction on the log while the event batch is read.
			using(Transaction.On(ResultsLog))
			{
				bool refillLBEneeded = false;
				for (int i = 0; i < e.Count; i++)
				{
					var itemAdded = e[i] as ResultsLogItemAddedEventArgs;
					if (itemAdded != null)
					{
						// Only additions trigger a refill; other change kinds in the batch leave
						// the list untouched.
						refillLBEneeded = true;
					} 
				}
				if(refillLBEneeded)
				{
					// A batch with many additions still causes only one full refill.
					ThreadSafeFillList();
				}
			}
		}

		#region UI Generated Code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private System.Windows.Forms.ImageList imageList1;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsLogListView));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "Debug.png");
			this.imageList1.Images.SetKeyName(1, "grid.png");
			this.imageList1.Images.SetKeyName(2, "analysis.png");
			this.imageList1.Images.SetKeyName(3, "information.png");
			this.imageList1.Images.SetKeyName(4, "note_add16.png");
			// 
			// ResultsLogListView
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "ResultsLogListView";
			this.SmallImageList = this.imageList1;
			this.ResumeLayout(false);

		}

		#endregion UI Generated Code

		#region ListView Callbacks

		/// <summary>
		/// Potential action to the results log that should happend in a thread.
		/// </summary>
		private delegate void ThreadSafeFillListCallback();

		private void ThreadSafeFillList()
		{
			if(InvokeRequired)
			{
				ThreadSafeFillListCallback d = ThreadSafeFillList;
				BeginInvoke(d);
			}
			else
			{
				// Painting is locked and the list cleared before rows are added, so a partial list
				// is never drawn.
				LockPaintingToImage = true;
				OnBeforeListFilled();
				ClearSelection();
				ClearList();

				if (ResultsLog != null)
				{
					// The log is read under a transaction so Count and the indexer stay consistent
					// during the loop.
					using (Transaction.On(ResultsLog))
					{

						for (int index = 0; index < ResultsLog.Count; index++)
						{
							IResultsLogItem item = ResultsLog[index];
							AddRowItem(new ResultsLogItemWrapper(item));
						}
					}
				}

				// Unlocking comes before Refresh so the refresh draws the full, new list.
				LockPaintingToImage = false;
				Refresh();
				OnAfterListFilled();
			}
		}

		#endregion ListView Callbacks

		#region IDisposable Pattern

		protected override void DisposeMain(bool isDisposing)
		{
			// Guards against running twice, which would detach handlers and dispose components
			// twice.
			if(_alreadyDisposed)
			{
				return;
			}

			if(isDisposing)
			{
				if (ResultsLog != null)
					ResultsLog.Events.OnChanged -= ResultsLog_Changed;
				// The image list belongs to this container, so it is freed along with it.
				components.Dispose();
			}
			_alreadyDisposed = true;
			
		}

		#endregion IDisposable Pattern

	    List<LightListColumnDefinition> IResultsLogList.GetVisibleColumns() => GetVisibleColumns();

		#endregion Private Functions
	}
}
