using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Classes.UI;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using TXTextControl;
using Unity;
using ReportBufferType = CalroVex.Common.ReportViews.Enums.BufferType;

namespace CalroVex.Common.ReportViews.Classes.Document
{
	internal class Creator<TEnum, TEnumKeyword> : ICreator<TEnum>, IDisposable
		where TEnum : struct, IComparable, IFormattable, IConvertible
		where TEnumKeyword : struct, IComparable, IFormattable, IConvertible
	{
		#region Properties

		/// <summary>
		/// Added in 3.0 to allow users to know if there are tables on the
		/// report which are currently too large to add
		/// </summary>
		private const Int32 MaxCells = 15000;

		private Color HeaderRowBackgroundColor { get; }

		private IUnityContainer Container { get; }

		private String TableListNamePrefix { get; }

		private IManipulator<TEnum> Manipulator { get; }

		private IReportContext<TEnum, TEnumKeyword> ReportContext { get; }

		private ISubTextManipulator SubTextManipulator { get; }

		private IDeHydration<TEnum, TEnumKeyword> DeHydrator { get; }

		private IIdMaker<TEnum> IdMaker { get; }

		private INotifyable2 Notifier { get; }

		private Color HighlightColor { get; }

		private ITableManipulator<TEnum> TableManipulator { get; }

		private ISpecialCreator<TEnum, TEnumKeyword> SpecialCreator { get; }

		private IRemoveHandler RemoveHandler { get; }

		private ICommonText Front { get; }

		private ICommonText Back { get; }

		private IReportNotificationIds ReportNotificationIds { get; }

		#endregion Properties

		public Creator(
			IUnityContainer container)
		{
			Container = container ?? throw new ArgumentNullException();
			TableListNamePrefix = Container.Resolve<String>("TableListNamePrefix");
			HighlightColor = Container.Resolve<Color>("HighlightColor");
			HeaderRowBackgroundColor = Container.Resolve<Color>("HeaderRowBackgroundColor");
			Manipulator = Container.Resolve<IManipulator<TEnum>>();
			ReportContext = Container.Resolve<IReportContext<TEnum, TEnumKeyword>>();
			SubTextManipulator = Container.Resolve<ISubTextManipulator>();
			DeHydrator = Container.Resolve<IDeHydration<TEnum, TEnumKeyword>>();
			IdMaker = Container.Resolve<IIdMaker<TEnum>>();
			RemoveHandler = Container.Resolve<IRemoveHandler>();

			Front = Container.Resolve<ICommonText>("Front");
			Back = Container.Resolve<ICommonText>("Back");
			TableManipulator = Container.Resolve<ITableManipulator<TEnum>>();
			SpecialCreator = container.Resolve<ISpecialCreator<TEnum, TEnumKeyword>>();
			Notifier = Container.Resolve<INotifyable2>();
			ReportNotificationIds = Container.IsRegistered<IReportNotificationIds>() ?
				Container.Resolve<IReportNotificationIds>() : null;
		}

		public void Dispose()
		{
			(Back as IDisposable).Dispose();
		}

		#region ICreator Implementation

		public virtual void Create(ITableAdapter<TEnum> adapter, Boolean doPrompt = false)
		{
			Create(Front, adapter, adapter.IncludeTableHeader, doPrompt);
		}

		public virtual void Create(IFieldBlock<TEnum> block)
		{
			SpecialCreator.Create(block, ReportContext.FieldDictionary, Back);
		}

		public virtual void Create(IBlock<TEnum> block)
		{
			Create(block, Back);
		}

		public virtual void Create(IGraphAdapter<TEnum> adapter)
		{
			Create(adapter, Front);
		}

		public virtual void Create(IGraphBlock<TEnum> block)
		{
			lock (Back)
			{
				block.Source.GetDpi(out var dpiX, out var dpiY);
				var desiredSize = Container.Resolve<ISize<float>>();
				desiredSize.Width = block.ImageSize.Width;
				desiredSize.Height = block.ImageSize.Height;
				var sourceSize = block.GetSourceSize(desiredSize, dpiX, dpiY);
				ReportContext.Images.Create(block, block.ImageSize, sourceSize);
			}
		}

		public virtual void Create(ITableCollectionAdapter<TEnum> adapter)
		{
			Create(adapter, Front);
		}

		public virtual void Create(ITableListBlock<TEnum> block)
		{
			Create(block, Back);
		}

		public virtual void Create(IFieldAdapter<TEnum> adapter)
		{
			SpecialCreator.Create(adapter, ReportContext.FieldDictionary, Front);
		}

		#endregion ICreator Implementation

		#region Methods

		protected virtual void Create(ICommonText buffer, ITableAdapter<TEnum> source, Boolean bAddHeaderRow = true, Boolean doPrompt = false)
		{
			lock (Front)
			{
				if (doPrompt && !PromptForRows(source))
				{
					return;
				}

				SpecialCreator.CreateTable(source, out _, buffer, bAddHeaderRow, true);
			}
		}

		protected virtual Int32 Create(IBlock<TEnum> block, ICommonText txCommon)
		{
			// block.Id is read before the null check below, so a null block throws
			// NullReferenceException here rather than ArgumentNullException.
			var blockId = block.Id;
			const Int32 result = -1;
			if (block == null)
			{
				throw new ArgumentNullException();
			}

			if (txCommon == null)
			{
				throw new ArgumentNullException();
			}

			var textPart = txCommon as IFormattedText;
			lock (txCommon)
			{
				//
				// Save the current selection line and offset since we are
				// about to change the current selection in here.
				//
				var selection = new SaveSelection(txCommon, textPart);

				// I don't know why we just didn't specify the index in the collection, but
				// since all algorithms required looking up the tables by the block's ID, we
				// can just use that here.
				var table = textPart.Tables.GetItem(block.Id);

				// A block whose table is no longer in the document is skipped: the selection is
				// restored and -1 is returned, with nothing registered in the dictionary.
				if (table == null)
				{
					selection.Reinstate(txCommon, textPart);
					return result;
				}

				lock (ReportContext.Dictionary)
				{
					if (ReportContext.Dictionary.ContainsKey(block.Id))
					{
						// Duplicate IDs indicate a problem in the report XML; log it and
						// leave the existing table in place rather than aborting the whole
						// load.
						var idInsertFailed = ReportNotificationIds != null
							? ReportNotificationIds.NotifyReportInsertTableFailed
							: new DefaultReportNotificationIds().NotifyReportInsertTableFailed;
						Notifier.NotifyNoDialog(
							NotificationLevel.Debug,
							idInsertFailed,
							$"Duplicate table block id {block.Id} while loading report; skipping duplicate.");
						selection.Reinstate(txCommon, textPart);
						return result;
					}
				}

				// Clear out the table before we do anything
				Manipulator.ClearTable(table);

				// Columns are only forced when the source has more columns than the table; a table
				// wider than its source keeps its extra columns.
				var forceUpdate = block.Source.NumColumns > table.Columns.Count;
				//
				// first, we fix the column count here, it's needed for the header row,
				// and the call to fix rows just below
				//
				if (Manipulator.FixColumnCount(txCommon, block.Source.NumColumns, table, forceUpdate))
				{
					Manipulator.PopulateHeader(table, block.Source.ColumnNames);

					//
					// Show the header row in the header row background color.
					//
					Manipulator.FormatHeader(txCommon, table, 50, HeaderRowBackgroundColor);
				}

				lock (ReportContext.Dictionary)
				{
					// The sub text part is the text member that starts the table list.
					var subTextPart = SubTextManipulator.FindSubTextPart(txCommon, block.Id);
					// This second check, made under a new lock, keeps the dictionary from throwing
					// on a duplicate key if the ID was added after the first check released the
					// lock.
					if (!ReportContext.Dictionary.ContainsKey(block.Id))
					{
						ReportContext.Dictionary.Add(block.Id, block);
					}


					// Only add columns to the table if the column count is non-zero. Currently
					// (9/21/14), this is only expected to happen if the tabe was created by adding
					// a table list from one or more empty generic tables.
					if (table.Columns.Count > 0)
					{
						//
						// then we can insert the rows for the header, and the data
						//
						var dataOmitted = Manipulator.FixTableRowCount(block, txCommon, table);

						Manipulator.FormatBody(table, Manipulator.GetTableCellFormat(table));

						// Pass 0 instead of -1 as a workaround to align table columns.
						Manipulator.PopulateData(table, block.Source.ColumnNames, block.Source, 0);

						if (dataOmitted)
						{
							// The warning goes in the first cell of the last row, so
							// FixTableRowCount must have left that row in place for it.
							table.Cells.GetItem(table.Rows.Count, 1).Text = Resources.WarningDataOmitted;
						}

						((ITableBlockDefinition<TEnum>)block).Columns = block.Source.ColumnNames;
					}

					// Only a sub text part that does not already belong to a table list is
					// renamed. Parts that are table-list parts keep their name and range.
					if (subTextPart != null && !SubTextManipulator.IsSubTextPartForTableList(subTextPart, TableListNamePrefix))
					{
						// We need to rename the subtext part so we can have table list
						// names that are "Table List 1", and another that is "Table List 2"
						// with both having tables named "Table"
						var tableStart = subTextPart.Start;
						Manipulator.UpdateTableHeader(block, textPart, table, tableStart);

						Manipulator.PositionAfterTable(txCommon, table);
						// The cursor after the table marks the end of the new part. Its length is
						// end minus start plus one, so a start of 100 and a cursor at 140 gives 41
						// characters.
						var cursorPosition = textPart.Selection.Start;
						// The old part is removed before the new one is added, so the same range
						// never carries two parts.
						SubTextManipulator.RemoveSubTextPart(txCommon, subTextPart);
						SubTextManipulator.AddSubTextPart(txCommon, tableStart, (cursorPosition - tableStart + 1), "Table", HighlightColor, block.Id);
					}
				}
				// Reinstate the complete original selection.
				selection.Reinstate(txCommon, textPart);
			}

			// Every path returns -1, so callers cannot tell from the return value whether the
			// table was refreshed.
			return result;
		}

		protected virtual void Create(IGraphAdapter<TEnum> adapter, ICommonText txCommon)
		{
			var textPart = txCommon as IFormattedText;

			if (adapter == null)
			{
				return;
			}

			lock (txCommon)
			{
				try
				{
					txCommon.BeginUndoAction($"Insert {adapter.Name}");

					// When nothing was removed, any selected text is cleared so the graph replaces
					// the selection instead of sitting next to it.
					if (!RemoveHandler.HandleRemove(textPart, txCommon, false))
					{
						textPart.Selection.Text = "";
					}

					Manipulator.CheckPositionBeforeInsertFieldOrGraph(txCommon, textPart);

					ReportContext.Images.Create(adapter);
					// Only print-document buffers are scrolled to the insertion point.
					if (txCommon.BufferType == ReportBufferType.DocumentPrint)
					{
						// Ensure the output is scrolled to the location of the new graph so it does not
						// draw into the empty document.
						txCommon.InputPosition.ScrollTo();
					}

					// The adapter is registered only after the image is created, so if creation
					// throws the adapter is not tracked, although the undo action is still closed.
					ReportContext.GraphAdapters.Add(adapter);
				}
				finally
				{
					txCommon.EndUndoAction();
				}
			}
		}

		protected virtual void Create(ITableCollectionAdapter<TEnum> adapter, ICommonText txCommon)
		{
			if (adapter == null)
			{
				throw new ArgumentNullException();
			}
			var textPart = txCommon as IFormattedText;

			lock (txCommon)
			{
				if (!RemoveHandler.HandleRemove(textPart, txCommon, false))
				{
					textPart.Selection.Text = "";
				}
				var block = Container.Resolve<ITableListBlock<TEnum>>();
				block.Source = adapter;
				// The table-list ID is taken before any tables are created, so every table's sub
				// text part can be grouped under it.
				block.Id = IdMaker.GenerateUnusedTableListId();
				try
				{
					//
					// Begin an undo / redo action in case the user changes his mind and 
					// decides to undo the adding of this table list.
					//
					txCommon.BeginUndoAction($"Insert {adapter.Name}");
					var subTextParts = new List<SubTextPart>();
					foreach (var sourceTable in adapter)
					{
						var tableId = SpecialCreator.CreateTable(sourceTable, out SubTextPart subTextPart, txCommon, sourceTable.IncludeTableHeader, false);
						// A table ID of zero or less means no table was created. That table is
						// left out of the block and out of the combined highlight range.
						if (tableId <= 0)
						{
							continue;
						}

						block.Add(tableId);
						subTextParts.Add(subTextPart);
					}

					// Keep track of all the registered document tables
					ReportContext.TableLists.Add(block);

					if (subTextParts.Count > 0)
					{
						AddSubTextPart(txCommon, adapter.Name, HighlightColor, subTextParts, block.Id);
					}
				}
				finally
				{
					txCommon.EndUndoAction();
				}
			}
		}

		protected virtual void Create(ITableListBlock<TEnum> block, ICommonText txCommon)
		{
			if (block == null)
			{
				throw new ArgumentNullException();
			}
			var textPart = txCommon as IFormattedText;

			lock (txCommon)
			{
				lock (ReportContext.Dictionary)
				{
					// Doing this to handle the case where we have already added all the tables
					// the table list needs, but we are just rehydrating.
					// If the tables are already in place complete the argument list at TableList.Add.
					foreach (var id in block.GetTableIds())
					{
						// On rehydration only IDs already in the dictionary are added back to the
						// source. Missing tables are skipped without notice.
						if (ReportContext.Dictionary.Keys.Contains(id))
						{
							block.Source.AddTable(ReportContext.Dictionary[id].Source);
						}
					}

					// Second, register all the document's table
					this.ReportContext.TableLists.Add(block);

					// Third, if the rehydration is occurring right after an update, we
					// have a current subtext part that represents that iteration of the table list.
					var tableListSubTextPart = SubTextManipulator.FindSubTextPartTableList(txCommon, block.Id);

					// If we have a subtext part, we might want to refresh table's data this will remove
					// data cells from the table list without allowing us to restore that
					// data by configuring the table list in the adapter (e.g., Grouping or
					// or sorting section).
					if (tableListSubTextPart != null && block.Source != null)
					{
						// A failed refresh is logged at debug level and swallowed, so loading goes
						// on with a table list that may be incomplete.
						try
						{
							TableManipulator.UpdateTableList(block, txCommon, textPart, tableListSubTextPart);
						}
						catch (Exception ex)
						{
							var idUpdateFailed = ReportNotificationIds != null
								? ReportNotificationIds.NotifyReportUpdateFailed
								: new DefaultReportNotificationIds().NotifyReportUpdateFailed;
							Notifier.NotifyNoDialog(
								NotificationLevel.Debug,
								idUpdateFailed,
								"Table list could not be refreshed; the report may be incomplete.", ex);
						}
					}
				}
			}
		}

		protected virtual void AddSubTextPart(ICommonText txCommon, String strName, Color colHighlight, List<SubTextPart> nestedSubTextParts, Int32 tableListId)
		{
			if (txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}
			if (!(txCommon is IFormattedText))
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}
			// A start of -1 marks that no part has been seen yet. With an empty list the new part
			// gets start -1 and length 0.
			Int32 iStart = -1;
			var iEnd = 0;
			var strSuffix = string.Empty;
			foreach (var nestedSubTextPart in nestedSubTextParts)
			{
				if (iStart < 0)
				{
					//
					// start at the first reference...
					//
					iStart = nestedSubTextPart.Start;
					// The end is inclusive. A part at 10 with length 5 ends at 14.
					iEnd = nestedSubTextPart.Start + nestedSubTextPart.Length - 1;
				}
				else
				{
					//
					// adjust the start and end
					//
					iStart = Math.Min(iStart, nestedSubTextPart.Start);
					iEnd = Math.Max(iEnd, nestedSubTextPart.Start + nestedSubTextPart.Length - 1);
				}
				var iIndex = nestedSubTextPart.Name.LastIndexOf('-');
				if (iIndex >= 0)
				{
					//
					// appending to the end of the name has the effect of recreating the
					// number suffix list initially assembled by selecting a series of tables.
					// The selection won't survive saving, so this preserves enough information
					// to reconstruct the tag for each contained table.
					//
					strSuffix += nestedSubTextPart.Name.Substring(iIndex);
				}
			}

			var subTextPart = new SubTextPart(
				IdMaker.MakeSubTextPartNameTableList(strName, tableListId, strSuffix),
				tableListId,
				iStart,
				(iEnd - iStart + 1)) {HighlightColor = colHighlight};
			// The text length is read before the add so the notification can report the document
			// size at the moment of the failure.
			var startLengthOrig = this.SubTextManipulator.GetTextPartLength(txCommon);
			var txResult = txCommon.SubTextParts.Add(subTextPart);

			if (txResult != SubTextPartCollection.AddResult.OK)
			{
				// A rejected add is only reported at developer level, and the table list stays in
				// place without a highlight.
				Notifier.NotifyNoDialog(NotificationLevel.Debug,
						(ReportNotificationIds ?? new DefaultReportNotificationIds()).NotifyReportAddSubTextPartFailed,
						String.Format(Resources.NotifyReportAddSubTextPartFailed, txResult,
							startLengthOrig, subTextPart.Start, subTextPart.Length, subTextPart.Name, "Table list add"));
			}
		}
		#endregion Methods

		#region Helpers

		protected Boolean PromptForRows(ITableAdapter<TEnum> source)
		{
			var boolResult = true;

			using (var tbl = Container.Resolve<TablePrompt>())
			{
				// The first open form is the dialog owner, so at least one form must be open. The
				// prompt also enforces the MaxCells limit.
				boolResult = tbl.PromptInsertTable(Application.OpenForms[0], source, MaxCells);
			}

			return boolResult;
		}
		#endregion
	}
}
