/*
 * Keeps a spreadsheet view's report entry in step with its results zone. It listens to the zone
 * matrix's change events and turns them into property-change notifications. When the view's data
 * settings change, it reconnects to the new zone and renames the report tree node to the view
 * title. If the view has no physical view yet, the rename waits for the end of a transaction.
 * Dispose detaches every handler.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Spreadsheet;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Reports.Classes.Monitors
{
	internal class SpreadsheetViewMonitor : ReportViewMonitor
	{
		private IResultsZone _zone;

		protected IResultsDoc ResultsDoc { get; set; }

		protected IResultsZone Zone
		{
			get => _zone;
			set
			{
				// Detaching from the old matrix before switching stops a replaced zone from still
				// calling into this monitor, and assigning null, as Dispose does, only detaches.
				if (_zone != null)
				{
					_zone.Matrix.Events.OnChanged -= matrix_Changed;
				}
				_zone = value;
				if (_zone != null)
				{
					_zone.Matrix.Events.OnChanged += matrix_Changed;
				}
			}
		}

		public SpreadsheetViewMonitor(IAppViewSettings view, IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder, IResultsDoc resultsDoc)
			: base(view, reportService, elementBuilder)
		{
			CheckParameter.ForAsFailure(view as SpreadsheetViewSettings, "The view must be a spreadsheet");
			ResultsDoc = resultsDoc;

			ConnectZone();
		}

		private void ConnectZone()
		{
			// Any other data settings type throws here, so the constructor also fails for such a
			// view.
			if (!(View.DataSettings is SpreadsheetDataSettings dataSettings))
				throw new InvalidCastException("Cannot cast DataSettings to SpreadsheetDataSettings");
			Zone = ResultsDoc.Results.GetZone(dataSettings.ZoneId);
		}

		protected override void OnViewSettingsChanged(List<AppViewSettingsPart> changedParts)
		{
			if (changedParts.Contains(AppViewSettingsPart.Data))
			{
				ZoneChanged();
			}
			base.OnViewSettingsChanged(changedParts);
		}

		private void ZoneChanged()
		{
			ConnectZone();

			var elementId = GetElementIdForView();
			// A negative id means the view has no node in the report tree, so there is no text to
			// replace.
			if (elementId < 0) return;

			if (View == null)
				return;

			if (View.PhysicalView == null)
			{
				// The title is not known yet, so the rename waits; the handler removes itself only
				// once a physical view exists, so it keeps running on each transaction end until
				// then.
				View.TransactionManager.OnEndTransaction += TransactionManager_OnEndTransaction;
			}
			else
			{
				ReportService.Report.Tree.Nodes.ReplaceText(elementId, View.PhysicalView.Title);
			}
		}

		private void TransactionManager_OnEndTransaction(object sender, EventArgs e)
		{
			if (View.PhysicalView == null)
				return;

			View.TransactionManager.OnEndTransaction -= TransactionManager_OnEndTransaction;

			var elementId = GetElementIdForView();
			if (elementId < 0) return;

			ReportService.Report.Tree.Nodes.ReplaceText(elementId, View.PhysicalView.Title);
		}

		private void matrix_Changed(object sender, MultipleEventArgs e)
		{
			var propertiesToRaise = new List<string>();
		
			// A batch is collapsed so each property is raised at most once, e.g. InsertedPoints
			// plus RemovedPoints raises "RowCount" once; unlisted event types raise nothing.
			for (var loop = 0; loop < e.Count; loop ++)
			{
				var arg = e[loop];
				var type = (ResultsMatrixEventType) arg.Type;
				switch (type)
				{
					case ResultsMatrixEventType.InsertedPoints:
					case ResultsMatrixEventType.RemovedPoints:
						AddPropertyToList("RowCount", propertiesToRaise);
						break;
					case ResultsMatrixEventType.ModifiedPointValues:
					case ResultsMatrixEventType.RangeChanged:
					case ResultsMatrixEventType.MatrixChanged:
					case ResultsMatrixEventType.FormattingChanged:
						AddPropertyToList("Values", propertiesToRaise);
						break;
					case ResultsMatrixEventType.RemovedVariables:
						AddPropertyToList("ColumnCount", propertiesToRaise);
						break;
				}
			}

			if (propertiesToRaise.Count > 0)
			{
				foreach (var property in propertiesToRaise)
				{
					RaisePropertyChanged(property);
				}
			}
		}

		private void AddPropertyToList(string property, List<string> properties)
		{
			if (!properties.Contains(property))
			{
				properties.Add(property);
			}
		}

		public override void Dispose()
		{
			Zone = null;
			if (View != null)
				View.TransactionManager.OnEndTransaction -= TransactionManager_OnEndTransaction;
			base.Dispose();
		}
	}
}
