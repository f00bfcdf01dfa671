using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Properties;
using TXTextControl;
using System.Windows.Forms;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document
{
	/// <summary>
	/// Section of the DocumentFront class handling refreshing blocks which need updating
	/// </summary>
	/// <typeparam name="TEnum">Type inheriting from Enum and indicating the columns of a table</typeparam>
	/// <typeparam name="S">Type inheriting from Enum representing the fields</typeparam>
	public class Refresher<TEnum, S>: IOperator
		where TEnum: struct, IComparable, IFormattable, IConvertible
		where S: struct, IComparable, IFormattable, IConvertible
	{
		#region Private Properties and Constructor
		/// <summary>
		/// A dependency injection container. Not garbage collected; the user of this class creates it and disposes it.
		/// </summary>
		private IUnityContainer Container { get; }

		/// <summary>
		/// Provides the ability to edit the document
		/// </summary>
		private ICommonText Front { get; }

		/// <summary>
		/// Provides the ability to suspend logging and resume it afterward.
		/// </summary>
		private IResumable LoggingState { get; }

		/// <summary>
		/// Provides table building functionality
		/// </summary>
		private IManipulator<TEnum> Manipulator { get; }

		/// <summary>
		/// Provides the report's comparison between templates and data
		/// </summary>
		private IReportContext<TEnum, S> ReportContext { get; }

		/// <summary>
		/// Inserts data tables into the document
		/// </summary>
		private IHydration<TEnum, S> Hydrator { get; }

		/// <summary>
		/// Removes data tables from the document
		/// </summary>
		private IDeHydration<TEnum, S> DeHydrator { get; }

		/// <summary>
		/// Provides the readable show/hide states of both directions
		/// </summary>
		private IToggleable<bool> ShowTokens { get; }

		/// <summary>
		/// Manages the subtext parts in the document
		/// </summary>
		private ISubTextManipulator SubTextManipulator { get; }

		/// <summary>
		/// Loosely used to notify of an error
		/// </summary>
		private INotifyable2 Notifier { get; }

		/// <summary>
		/// Contains the ids of messages relevant to the report
		/// </summary>
		private IReportNotificationIds ReportNotificationIds { get; }

		/// <summary>
		/// Provides table building and existing table discovery and manipulation
		/// </summary>
		private ITableManipulator<TEnum> TableManipulator { get; }

		/// <summary>
		/// Supports operation by creating special tables, tables which do not appear
		/// in the Report's dictionary of blocks
		/// </summary>
		private ISpecialCreator<TEnum, S> SpecialCreator { get; }

		/// <summary>
		/// Creates blocks from documents corresponding to blocks in the ReportContext
		/// </summary>
		private IBlockMaker<TEnum> BlockMaker { get; }

		/// <summary>
		/// Service providing operations based on known code for identifying blocks associated
		/// with documents
		/// </summary>
		private IIdMaker<TEnum> IdMaker { get; }

		#endregion
		#region Public Properties and Constructors

		/// <summary>
		/// Logically part of the Operate function, if false, make this the next in the series of
		/// operations resulting in either then end or some series of operation ending in the end
		/// </summary>
		public bool PreventLogNextGraphUpdate { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		public Refresher(IUnityContainer container)
		{
			Container = container ?? throw new ArgumentNullException();
			Front = Container.Resolve<ICommonText>("Front");
			LoggingState = Container.Resolve<IResumable>();
			ReportContext = Container.Resolve<IReportContext<TEnum, S>>();
			Hydrator = Container.Resolve<IHydration<TEnum, S>>();
			DeHydrator = Container.Resolve<IDeHydration<TEnum, S>>();
			ShowTokens = Container.Resolve<IToggleable<bool>>();
			SubTextManipulator = Container.Resolve<ISubTextManipulator>();
			Notifier = Container.Resolve<INotifyable2>();
			ReportNotificationIds = Container.Resolve<IReportNotificationIds>();	
			TableManipulator = Container.Resolve<ITableManipulator<TEnum>>();
			SpecialCreator = Container.Resolve<ISpecialCreator<TEnum, S>>();
			BlockMaker = Container.Resolve<IBlockMaker<TEnum>>();
			IdMaker = Container.Resolve<IIdMaker<TEnum>>();
			Manipulator = Container.Resolve<IManipulator<TEnum>>();
		}
		#endregion
		#region IOperator
		/// <summary>
		/// If any table lists need updating, update them.  This updates the tables in the document as well.
		/// If any tables need updating, update them.
		/// If any fields, text fields need updating, then...
		/// </summary>
		public void Operate()
		{
			CheckForUpdatesRequired();
		}
		#endregion
		/// <summary>
		/// If any table lists need updating, update them.
		/// If any tables need updating, update them.
		/// If any fields or text fields need updating, then the text the field represents is updated.
		/// </summary>
		protected void CheckForUpdatesRequired()
		{
			ICommonText txCommon = Front;
			bool preventlog;

			lock (txCommon)
			{
				// The flag is read and reset under the lock, so it suppresses logging for exactly
				// one refresh; the next call logs again unless a caller sets it anew.
				preventlog = PreventLogNextGraphUpdate;
				PreventLogNextGraphUpdate = false;

				// When logging is not prevented, images are checked before logging is suspended so
				// their update is logged; otherwise the same check runs inside the suspended
				// section.
				if (!preventlog)
				{
					ReportContext.Images.CheckForUpdatesRequired();
				}

				// Logging stays suspended for all three passes and is resumed in the finally block
				// even if a pass throws, so a failure never leaves logging off.
				LoggingState.Suspend();

				try
				{
					if (preventlog)
					{
						ReportContext.Images.CheckForUpdatesRequired();
					}

					// Table lists go first because rebuilding them adds and removes tables and
					// dictionary entries that the table pass then walks.
					CheckForUpdatesInTableLists(txCommon);
					CheckForUpdatesInTables(txCommon);
					CheckForUpdatesInFields(txCommon);
				}
				finally
				{
					LoggingState.Resume();
				}
			}
		}

		/// <summary>
		/// If any table lists need updating, updating them by building new tables containing
		/// the corresponding tables for the adapters of the list 
		/// and removing the list of tables in the document.
		/// </summary>
		/// <param name="txCommon">Document in which to update the tables</param>
		/// <remarks>
		/// To properly update the Table List in an output document would could
		/// keep track of the tables already retrieved and only retrieve
		/// the new tables from the database, but to save complexity
		/// we will keep track of the tables created (not the data rows)
		/// and then remove all these tables at one and only replace with
		/// the new tables.
		/// </remarks>
		internal void CheckForUpdatesInTableLists(ICommonText txCommon)
		{
			if(txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}

			// The three passes need table, text field and subtext part collections, which only the
			// formatted interface exposes; a plain-text document is rejected with an exception.
			IFormattedText ft = txCommon as IFormattedText;

			if(ft == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			foreach(ITableListBlock<TEnum> tle in ReportContext.TableLists)
			{
				// UpdateComplete runs in finally, so a list is marked done even when its subtext
				// part is missing or the rebuild throws, and it is not retried on every refresh.
				if(tle.NeedsUpdating)
				{
					try
					{
						SubTextPart stp = SubTextManipulator.FindSubTextPartTableList(txCommon, tle.Id);
						if(stp != null)
						{
							UpdateTableList(tle, txCommon, ft, stp);
						}
					}
					finally
					{
						tle.UpdateComplete();
					}
				}
			}
		}

		/// <summary>
		/// If any tables need updating, using the adapters to modify the tables in the document.
		/// 
		/// Each table update is grouped into a single undo action.
		/// </summary>
		/// <param name="txCommon">Document in which tables is updated</param>
		internal void CheckForUpdatesInTables(ICommonText txCommon)
		{
			// Caller's Responsibility: layout() step: needed before getting positions
			if(txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}

			IFormattedText ft = txCommon as IFormattedText;

			if(ft == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			// The dictionary is locked for the whole pass; the loop only reads entries, so
			// enumerating Keys while blocks change their own state is allowed.
			lock(ReportContext.Dictionary)
			{
				foreach(int tableID in ReportContext.Dictionary.Keys)
				{
					IBlock<TEnum> block = ReportContext.Dictionary[tableID];

					if(block.NeedsUpdating)
					{
						try
						{
							// A block whose table is no longer in the document is skipped but
							// still marked complete below.
							Table table = ft.Tables.GetItem(tableID);
							if(table != null)
							{
								String blockname = Manipulator.GetTableName(block.Source);

								//  Change the cursor to a hour glass
								Cursor.Current = Cursors.WaitCursor;

								// Start the glomming process

								txCommon.BeginUndoAction(string.Format("Update {0}", blockname));
								// The finally block restores the cursor and closes the undo group
								// even when hydration throws, so the undo stack never keeps an
								// open action.
								try
								{
									if(block.ColumnsNeedChanging)
									{
										// Column count is fixed before clearing, so the header and
										// hydrated rows are written into a table that already has
										// the adapter's width.
										Manipulator.FixColumnCount(txCommon, block.Source.NumColumns, table, true);

										// Clear the table and have the hydrator recreate it.
										Manipulator.Clear(txCommon, table);
										((ITableBlockDefinition<TEnum>)block).Columns = block.Source.ColumnNames;
										Manipulator.PopulateHeader(table, block.Source.ColumnNames);

										if(!(ShowTokens.Value))
										{
											Hydrator.Hydrate(txCommon, ReportContext.Dictionary, table, true);
										}
										else
										{
											// In token mode the table is dehydrated so it shows
											// column names rather than stale data.
											DeHydrator.DeHydrate(txCommon, table, ReportContext.Dictionary);
										}
									}
									else
									{
										// With unchanged columns and tokens shown, nothing is
										// done, since the name tokens are the same as before.
										if(!ShowTokens.Value)
										{
											// Clear and hydrate only if we're showing data (ShowTokens is false)
											// the name tokens don't change.

											DeHydrator.DeHydrate(txCommon, table, ReportContext.Dictionary);
											Hydrator.Hydrate(txCommon, ReportContext.Dictionary, table, true);
										}
									}
								}
								finally
								{
									//
									//  And finally, restore the cursor
									//
									Cursor.Current = Cursors.Default;
									txCommon.EndUndoAction();
								}
							}
						}
						finally
						{
							block.UpdateComplete();
						}
					}
				}
			}
		}

		/// <summary>
		/// Update individual text fields
		/// </summary>
		/// <param name="txCommon">Document in which the fields are</param>
		internal void CheckForUpdatesInFields(ICommonText txCommon)
		{
			// Caller's Responsibility: layout() step: needed before getting positions
			if(txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}

			IFormattedText ft = txCommon as IFormattedText;

			if(ft == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			foreach(int tfid in ReportContext.FieldDictionary.Keys)
			{
				IFieldBlock<TEnum> block = ReportContext.FieldDictionary[tfid];

				if(block.NeedsUpdating)
				{
					try
					{
						TextField tf = ft.TextFields.GetItem(tfid);
						if(tf != null)
						{
							// Field names are shown only in an editor buffer with tokens on; any
							// other buffer always receives the field's value.
							if((txCommon.BufferType == BufferType.Editor) && (ShowTokens.Value)) // show the name of the field
							{
								tf.Text = Manipulator.GetFieldName<TEnum>(block.Source);
							}
							else    // either not a template or hiding the tokens
							{
								tf.Text = Manipulator.GetFieldValue<TEnum>(block.Source);
							}
						}
					}
					finally
					{
						// The block is marked complete even when its text field no longer exists
						// in the document.
						block.UpdateComplete();
					}
				}
			}
		}

		/// <summary>
		/// Updating a table list by building new tables containing the corresponding tables for the adapters of the list 
		/// and removing the list of tables in the document.  At the start, it determines which
		/// tables are already in the document.  This function is called by CheckForUpdatesInTableLists.
		/// </summary>
		/// <param name="tableListBlock">ITableListBlock associated with the stp and structured part</param>
		/// <param name="txCommon">Document in which the table is updated</param>
		/// <param name="txFormatted">Formatted text interface of the same document</param>
		/// <param name="tableListSubTextPart">SubTextPart corresponding to the structured part in the document</param>
		/// <remarks>
		/// To update the table in an output document could keep track of the tables already retrieved and only retrieve the new
		/// tables from the database, but to save complexity we will keep track of the tables created
		/// (not the data rows) and then remove all these tables at one and only replace with the new tables.
		/// 
		/// This function always updates the tables.
		/// </remarks>
		internal void UpdateTableList(ITableListBlock<TEnum> tableListBlock, ICommonText txCommon, IFormattedText txFormatted, SubTextPart tableListSubTextPart)
		{
			// Caller's Responsibility: layout() step: needed before getting positions
			// SubTextParts

			// save the document position of the cursor and selection
			Selection selection = new Selection(txFormatted.Selection.Start, txFormatted.Selection.Length);
			InputPosition ip = new InputPosition(txCommon.InputPosition.TextPosition);

			// get the content
			ITableCollectionAdapter<TEnum> tables = tableListBlock.Source;

			// Table ids are taken before UpdateContents, so the positions of the old tables can
			// still be looked up after adapters change.
			IList<int> tableIdsPreUpdate = TableManipulator.GetTableIds(tables, txFormatted);
			tables.UpdateContents(out IList<ITableAdapter<TEnum>> addedTables, out IList<ITableAdapter<TEnum>> problematicTables);
			List<SubTextPart> newSubtThangs = new List<SubTextPart>();

			// create new tables first to keep the tablelist from being empty of
			// subtext parts pointing at tables--this makes it less likely to
			// lose positions
			if(addedTables.Count > 0)
			{
				// New tables are created after the last existing one, so the list's subtext part
				// never runs out of tables while old ones are removed.
				TableManipulator.PositionAfterLastTable(tables, txFormatted);

				// create new tables at cursor position
				foreach(ITableAdapter<TEnum> adapter in addedTables)
				{
					SpecialCreator.CreateTable(adapter, out SubTextPart stp, txCommon, adapter.IncludeTableHeader, false);
					newSubtThangs.Add(stp);
				}
			}

			// Start and length are saved now, because removing bad tables below shifts text and
			// the part may be replaced.
			int startTableList = tableListSubTextPart.Start;
			int lengthTableList = tableListSubTextPart.Length;

			// Not sure of how an ITableAdapter Record becomes invalid, but if it does, just remove the table it
			// is associated with.

			lock(ReportContext.Dictionary)
			{
				foreach(ITableAdapter<TEnum> adapter in problematicTables)
				{
					int badTableId;

					IBlock<TEnum> behavior = BlockMaker.FindBlockForAdapter(adapter, out badTableId);
					if(behavior != null)
					{
						if(badTableId > 0)
						{
							Table badTable = txFormatted.Tables.GetItem(badTableId);
							if(badTable != null)
							{
								// This would all happen in the table list, so it is in lockstep and just
								// remove those subtext parts.

								badTable.Select();

								int badTableStart = txFormatted.Selection.Start;
								// End is inclusive: a table selected at start 100 with length 20
								// ends at 119, matching the positions in tableEnds.
								int badTableEnd = txFormatted.Selection.Start + txFormatted.Selection.Length - 1;

								IList<int> tableEnds = TableManipulator.GetTablePositionEnd(tableIdsPreUpdate, txFormatted);
								(tableEnds as List<int>).Sort();
								int tableEndBefore = -1;

								for(int i = 0; i < tableEnds.Count; ++i)
								{
									if(badTableEnd == tableEnds[i])
									{
										tableEndBefore = (i > 0) ? tableEnds[i - 1] : -1;
										break;
									}
								}

								// With no earlier table, the removed text starts at the list's own
								// start; otherwise just after the previous table's end.
								int previousTableEnd = (tableEndBefore < 0) ? tableListSubTextPart.Start : tableEndBefore + 1;

								// The selection covers the text between the previous table and the
								// bad one; its text is then cleared so no separator is left
								// behind.
								Selection sel = new Selection(previousTableEnd, badTableStart - (previousTableEnd))
								{
									Text = " X",
									Bold = true,
								};

								txFormatted.Selection = sel;
								txFormatted.Selection.Text = "";
								// The document table and its dictionary entry are removed
								// together, so the dictionary never points to a missing table.
								txFormatted.Tables.Remove(badTableId);

								ReportContext.Dictionary.Remove(badTable.ID);
							}
						}
					}
				}
			}

			// use the tablelist's source to build a new tablelist string field to store in the original tablelistfield's
			// name property, or create a new one when we have to.
			string ts = IdMaker.MakeSubTextPartNameTableList(tables, tableListBlock.Id);
			if(newSubtThangs.Count > 0)
			{
				// The new part spans from the old start to the furthest end among the old part and
				// new tables, e.g. start 50, old end 149, new table ending 210 gives length 161.
				int end = startTableList + lengthTableList - 1;

				foreach(var stp in newSubtThangs)
				{
					int last = stp.Start + stp.Length - 1;
					if(last > end)
					{
						end = last;
					}
				}

				SubTextPart newTableListSubTextPart = new SubTextPart(
								ts,
								tableListSubTextPart.ID,
								startTableList,
								end - startTableList + 1)
				{
					HighlightColor = tableListSubTextPart.HighlightColor
				};

				// replace subtext part
				txFormatted.SubTextParts.Remove(tableListSubTextPart, true, true);

				int top = SubTextManipulator.GetTextPartLength(txCommon);
				SubTextPartCollection.AddResult result = txFormatted.SubTextParts.Add(newTableListSubTextPart);
				// A failed add only sends a diagnostic notice with the document length and the
				// part's range; the update still continues.
				if(result != SubTextPartCollection.AddResult.Successful)
				{
					Notifier.NotifyNoDialog(NotificationLevel.Debug, ReportNotificationIds.NotifyReportAddSubTextPartFailed, string.Format(Resources.NotifyReportAddSubTextPartFailed, result, top, newTableListSubTextPart.Start, newTableListSubTextPart.Length, newTableListSubTextPart.Name, "Table list update"));
				}
			}
			else
			{
				// With no new tables the existing part keeps its range and only takes the rebuilt
				// name.
				tableListSubTextPart.Name = ts;
			}

			// in either case, put the cursor back where it was before replacing the table
			txCommon.InputPosition = ip;
			txFormatted.Selection = selection;
		}
	}
}
