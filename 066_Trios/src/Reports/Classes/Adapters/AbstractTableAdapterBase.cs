using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.Classes.ViewSupport;

namespace Trios.Reports.Classes.Adapters
{

	/// <summary>
	/// The base class for all table adapters
	/// </summary>
	internal abstract class AbstractTableAdapterBase : ITableAdapter<ElementType>
	{
		private IReportViewMonitor _viewMonitor;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The type of element this object is meant to adapt.
		/// </summary>
		public abstract ElementType ElementType { get; }

		public abstract string Name { get; }

		/// <summary>
		/// Gets the number of rows in the table.
		/// </summary>
		/// <returns>
		/// The number of rows in the table.
		/// </returns>
		public abstract int NumRows { get; }

		/// <summary>
		/// Gets the number of columns in the table.
		/// the table.
		/// </summary>
		/// <returns>
		/// The number of columns in the table
		/// </returns>
		public abstract int NumColumns { get; }

		/// <summary>
		/// The names of the columns
		/// </summary>
		public abstract IList<string> ColumnNames { get; }

		/// <summary>
		/// Get the string value of the cell specified by row and column.
		/// </summary>
		/// <param name="row">The cell's row</param>
		/// <param name="column">The cell's column</param>
		/// <returns></returns>
		public abstract string Cell(int row, int column);

		/// <summary>
		/// Gets a value indicating whether to include a table header.
		/// A table header contains column headers along the right side of a reported table
		/// </summary>
		public abstract bool IncludeTableHeader { get; }

		/// <summary>
		/// Gets a value indicating whether to include a title.
		/// </summary>
		public abstract bool IncludeTitle { get; }

		public IResultsDoc ResultsDoc { get; private set; }

		/// <summary>
		/// The watcher of the this object's view.
		/// </summary>
		protected IReportViewMonitor ViewMonitor
		{
			get { return _viewMonitor; }
			private set
			{
				// Handlers are detached from the old monitor before swapping, so a replaced
				// monitor no longer calls into this adapter.
				DisconnectViewMonitor();
				_viewMonitor = value;
				ConnectViewMonitor();
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewInformation">The information used to construct this object</param>
		protected AbstractTableAdapterBase(ViewInformation viewInformation)
		{
			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
			ResultsDoc = viewInformation.ResultsDoc;
			ViewMonitor = viewInformation.ViewMonitor;
			ViewId = viewInformation.ViewId;
			ViewSettings = viewInformation.View;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultsDoc">The document for columns that don't have a viewInformation</param>
		protected AbstractTableAdapterBase(IResultsDoc resultsDoc)
		{
			// Adapters built this way have no view monitor and never receive view change
			// notifications.
			CheckParameter.ForNull(resultsDoc, "Caller passed bad argument. The resultsDoc must not be null");
			ResultsDoc = resultsDoc;
		}

		/// <summary>
		/// The unique guid of the element that contains this object. 
		/// </summary>
		public Guid ViewId { get; private set; }

		public virtual Guid AdditionalId
		{
			get { return Guid.Empty; }
		}

		public virtual ElementType ParentElementType
		{
			get { return ElementType.None; }
		}

		public virtual int OptionalIndex
		{
			get { return 0; }
		}

		public virtual int StartRow
		{
			// -1 means no row range is set; the setter ignores assigned values.
			get { return -1; }
			set { }
		}

		public virtual int EndRow
		{
			get { return -1; }
			set { }
		}

		public object ViewSettings { get; set; }

		public bool RequiresAutoSize { get; set; }

		/// <summary>
		/// Send notifications of view property changes.
		/// </summary>
		/// <param name="property">The property's name</param>
		protected void RaisePropertyChanged(string property)
		{
			// Without subscribers the event is skipped.
			if (PropertyChanged == null) return;
			PropertyChanged(this, new PropertyChangedEventArgs(property));
		}

		/// <summary>
		/// Turn off and notifications.
		/// </summary>
		public virtual void Dispose()
		{
			// Disposing only unhooks the view monitor events.
			DisconnectViewMonitor();
		}

		/// <summary>
		/// Handle view setting changes.
		/// </summary>
		/// <param name="e"></param>
		protected void ViewMonitor_ViewSettingsChanged(object sender, ViewSettingsPartsChangedEventArgs e)
		{
			OnViewSettingsChanged(e); 
		}

		/// <summary>
		/// The view settings for this element have changed.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnViewSettingsChanged(ViewSettingsPartsChangedEventArgs e)
		{
		}

		/// <summary>
		/// Handle view object property changes
		/// </summary>
		/// <param name="e">Holds the changed property's name</param>
		protected void ViewMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnViewPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// The view's properties have changed
		/// </summary>
		/// <param name="propertyName">The property's name</param>
		protected virtual void OnViewPropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);
		}

		/// <summary>
		/// Create the connections to events required for getting view change notifications.
		/// </summary>
		private void ConnectViewMonitor()
		{
			// A null monitor is allowed, in which case no events are hooked.
			if (ViewMonitor != null)
			{
				ViewMonitor.ViewSettingsChanged += ViewMonitor_ViewSettingsChanged;
				ViewMonitor.PropertyChanged += ViewMonitor_PropertyChanged;
			}
		}

		/// <summary>
		/// Remove the connections to events for getting view change notifications.
		/// </summary>
		private void DisconnectViewMonitor()
		{
			if (ViewMonitor != null)
			{
				ViewMonitor.ViewSettingsChanged -= ViewMonitor_ViewSettingsChanged;
				ViewMonitor.PropertyChanged -= ViewMonitor_PropertyChanged;
			}
		}
	}
}
