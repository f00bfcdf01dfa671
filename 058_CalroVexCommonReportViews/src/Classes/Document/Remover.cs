using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document
{
	/// <summary>
	/// From those who need updating, remove blocks
	/// </summary>
	/// <typeparam name="TEnum">Enum, one of the possible types for table columns</typeparam>
	/// <typeparam name="S">Enum, one of the possible types for a Field Block which contains a Text Field</typeparam>
	internal class Remover<TEnum, S> : IRemovable<Guid>
		where TEnum : struct, IComparable, IFormattable, IConvertible
		where S : struct, IComparable, IFormattable, IConvertible
	{
		#region private
		/// <summary>
		/// Dependency injection container
		/// </summary>
		private IUnityContainer Container { get; }

		/// <summary>
		/// Provides document editing capability, used to remove tables
		/// and fields from the document (and their corresponding entries
		/// in the ReportContext.Dictionary)
		/// </summary>
		private ICommonText Front { get; }

		/// <summary>
		/// Keeps track of the templates dictionary and the data dictionary
		/// </summary>
		private IReportContext<TEnum, S> ReportContext { get; }

		/// <summary>
		/// Provides support in insuring that tables acquired from being part
		/// of the Subtextpart 'Table lists' aren't removed on view removal, and
		/// that if they are removed, it is part of a bigger plan.
		/// </summary>
		private ISubTextManipulator SubTextManipulator { get; }

		/// <summary>
		/// Used to tell if a table is part of a table list
		/// </summary>
		private string TableListNamePrefix { get; }
		#endregion
		#region Constructor

		/// <summary>
		/// Constructor by dependency injection
		/// </summary>
		/// <param name="container">dependency injection container</param>
		public Remover(IUnityContainer container)
		{
			Container = container ?? throw new ArgumentNullException();
			Front = Container.Resolve<ICommonText>("Front");
			ReportContext = Container.Resolve<IReportContext<TEnum, S>>();
			SubTextManipulator = Container.Resolve<ISubTextManipulator>();
			TableListNamePrefix = Container.Resolve<string>("TableListNamePrefix");
		}
		#endregion
		#region IRemovable

		/// <summary>
		/// Remove anything associated with a given view Id.  Which requires
		/// something associated with a view--the adapter associated with the
		/// block.
		/// </summary>
		/// <param name="viewId">The id of the adapter to be destroyed, along
		/// with whatever is associated with the adapter, which is to say
		/// tables with data, or a table name, or the like.</param>
		/// <returns>true if document exists and is editable, false otherwise</returns>
		public bool Remove(Guid viewId)
		{
			// Only formatted documents hold tables and fields; for any other front nothing is
			// removed and false is returned.
			if(!(Front is IFormattedText ft))
			{
				// This is a command window (IPlainText)
				return false;
			}

			// An empty view id skips table and field removal, but images are still told the view
			// was removed.
			if(viewId != Guid.Empty)
			{
				// Watch out for a bomb of a re-entrant lock going on in
				// Rider.LogLine and Rider.LogTitle if you don't lock the rider object
				// when locking the ReportContext.Dictionary
				// System.AccessViolationException: Exception from HRESULT: 0xC0000005

				lock(Front)
				{
					// Tables are removed before fields, both under the front's lock so no refresh
					// runs between them.
					ViewRemovedTables(viewId, ft, Front);
					ViewRemovedTextFields(viewId, ft);
				}
			}

			ReportContext.Images.ViewRemoved(viewId);

			return true;
		}
		#endregion
		#region Private Functions
		/// <summary>
		/// Find the adapters which are connected with views having this viewId
		/// and remove all document structures connected with the view id.
		/// </summary>
		/// <param name="viewId">Guid identifying the view (and its adapters)</param>
		/// <param name="txFormatted">Interface to edit formatted (richtext) documents</param>
		/// <param name="txCommon">Interface to edit documents-common uptill flow control</param>
		private void ViewRemovedTables(Guid viewId, IFormattedText txFormatted, ICommonText txCommon)
		{
			if(txFormatted == null)
			{
				return;
			}

			// When the window closes
			// there exists the possibility that all of these have been disposed from
			// under us, so just leave it.

			// ReSharper disable once ConditionIsAlwaysTrueOrFalse
			if(txFormatted.Tables == null)
			{
				return;
			}

			lock(ReportContext.Dictionary)
			{
				// Have to remove as we go.

				List<int> keys = ReportContext.Dictionary.Keys.ToList();
				for(int ix = keys.Count - 1; ix >= 0; --ix)
				{
					int tableID = keys[ix];
					IBlock<TEnum> block = ReportContext.Dictionary[tableID];

					// When items in parentheses appear in `or` tests, always evaluate the test
					// in parentheses first
					if((block.Source.ViewId == viewId) || (block.Source.AdditionalId == viewId))
					{
						Table table = txFormatted.Tables.GetItem(tableID);

						if(table != null)
						{
							//   Problem start
							//
							//   AddTargetTableLists creates an adapter with an id equal to
							//   the table it creates as TableList, so this failed.
							//   Problem Ends

							// Ignore table lists, deal with them elsewhere.

							if(!(IsTablePartOfTableList(txCommon, table)) || (block.Source.ViewId == viewId))
							{
								// Table is not part of the appendix OR
								// Table is part of the appendix but its adapter is the view

								// This is as transparent as balsa wood, but it is our fault
								// that the views are now inconsistent since we're not removing
								// everything in the known universe, but we have to remove
								// tables which no longer come from anywhere

								txFormatted.Tables.Remove(tableID);
								// Removal uses the table's ID, which is the same key it was looked
								// up by, keeping document and dictionary in step.
								ReportContext.Dictionary.Remove(table.ID);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removing any textfields which no longer come from anywhere, that have a connection
		/// with the adapter created by the available view.
		/// </summary>
		/// <param name="viewId">Guid identifying the view (and its adapters)</param>
		/// <param name="txFormatted">Document from which to remove the text fields</param>
		private void ViewRemovedTextFields(Guid viewId, IFormattedText txFormatted)
		{
			// Keys are copied first because matching entries are removed while iterating; the
			// field dictionary is not locked here.
			List<int> keys = ReportContext.FieldDictionary.Keys.ToList();

			for(int ix = keys.Count - 1; ix >= 0; --ix)
			{
				int key = keys[ix];
				IFieldBlock<TEnum> fb = ReportContext.FieldDictionary[key];

				if((fb.Source.ViewId == viewId) || (fb.Source.AdditionalId == viewId))
				{
					TextField field = txFormatted.TextFields.GetItem(key);
					// A block whose field is already gone stays in the dictionary; only fields
					// found in the document are removed with their entries.
					if(field != null)
					{
						//   Problem start
						//
						//   AddTargetTableLists creates an adapter with an id equal to
						//   the table it creates as TableList, so this failed.
						//
						//   Problem ends

						// delete the text field and the entry pointing to it in the field dictionary

						txFormatted.TextFields.Remove(field);
						ReportContext.FieldDictionary.Remove(field.ID);
					}
				}
			}
		}

		/// <summary>
		/// Given the document command interface, the id of a word processing table, indicate if the table is
		/// part of a SubtextPart named like a summary table list name which has the index of the
		/// table the table list is already associated with, and the instance number.  This is used by
		/// ViewRemovedTables to check a candidate table for removal.  The candidate table should be
		/// skipped if it is a table in a table list, because the table list has to be rebuilt anyway,
		/// and tables in a table list are prioritized to just add a new table inside the table list
		/// subtext part corresponding to the new adapter in the table lists adapter, then rebuild
		/// the subtextpart using the whole tablelist adapter
		/// </summary>
		/// <param name="txCommon">Interface to edit documents-common uptill flow control</param>
		/// <param name="table">The table that just might be part of a table list.</param>
		private bool IsTablePartOfTableList(ICommonText txCommon, Table table)
		{
			bool rt = false;

			if(table != null)
			{
				// returns null if stp isn't a subTextPart in the document--hence Null == RT
				var tableSubTextPart = SubTextManipulator.FindSubTextPart(txCommon, table.ID);

				rt = SubTextManipulator.IsSubTextPartForTableList(tableSubTextPart, TableListNamePrefix);
			}

			return rt;
		}
		#endregion
	}
}
