/*
 * Keeps report tables and table lists in a TX Text Control document in step with their data blocks
 * in the shared report context. CheckForUpdatesInTables rebuilds each table whose block is
 * flagged. It either resets columns and header or refreshes cell contents, depending on whether
 * tokens or values are shown. CheckForUpdatesInTableLists finds each flagged table list's sub-text
 * part and hands it to UpdateTableList. That method adds and removes member tables, then rebuilds
 * the list's sub-text part so it spans them. Every block that is processed has its flag cleared in
 * a finally, so a failure does not leave it marked for another pass.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using TXTextControl;
using Unity;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Document
{
  internal class TableManipulator<TEnum, S> : ITableManipulator<TEnum> 
    where TEnum: struct, IComparable, IFormattable, IConvertible
    where S : struct, IComparable, IFormattable, IConvertible
  {
    private IUnityContainer Container { get; }
    private String TableListNamePrefix { get; }
    private IReportContext<TEnum, S> ReportContext { get; }
    private IHydration<TEnum, S> Hydrator { get; }
    private IDeHydration<TEnum, S> DeHydrator { get; }
    private IManipulator<TEnum> Manipulator { get; }
    private ISubTextManipulator SubTextManipulator { get; }
    private INotifyable2 Notifier { get; }
    private IIdMaker<TEnum> IdMaker { get; }
    private IReportNotificationIds ReportNotificationIds { get; }
    private IToggleable<Boolean> ShowTokens { get; }
    private ISpecialCreator<TEnum, S> SpecialCreator { get; }
    private IBlockMaker<TEnum> BlockMaker { get; }

    /// <summary>
    /// Resolves every collaborator from the container once, including TableListNamePrefix as a
    /// named String registration. Any missing registration fails here, not later during an update.
    /// </summary>
    public TableManipulator(IUnityContainer container)
    {

      this.Container = container ?? throw new ArgumentNullException();

      //resolve must be external
      this.TableListNamePrefix = container.Resolve<String>(nameof(TableListNamePrefix));
      this.ReportContext = container.Resolve<IReportContext<TEnum, S>>();
      this.Hydrator = container.Resolve<IHydration<TEnum, S>>();
      this.DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
      this.Manipulator = container.Resolve<IManipulator<TEnum>>();
      this.SubTextManipulator = container.Resolve<ISubTextManipulator>();
      this.IdMaker = container.Resolve<IIdMaker<TEnum>>();
      this.ShowTokens = container.Resolve<IToggleable<Boolean>>();
      this.SpecialCreator = container.Resolve<ISpecialCreator<TEnum, S>>();
      this.BlockMaker = container.Resolve<IBlockMaker<TEnum>>();

      this.Notifier = container.Resolve<INotifyable2>();
      this.ReportNotificationIds = container.Resolve<IReportNotificationIds>();
    }

    /// <summary>
    /// Requires txCommon to also be an IFormattedText, because tables are looked up through that
    /// interface using the dictionary keys as table IDs.
    /// </summary>
    protected void CheckForUpdatesInTables(ICommonText txCommon)
    {
      if (txCommon == null)
      {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }
      else if (!(txCommon is IFormattedText txFormatted))
      {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }
      else
      {
        // Holding the dictionary lock for the whole pass keeps other users of the report context
        // from changing blocks while tables are rewritten.
        lock (this.ReportContext.Dictionary)
        {
          foreach (Int32 key in this.ReportContext.Dictionary.Keys)
          {
            IBlock<TEnum> block = this.ReportContext.Dictionary[key];
            if (!block.NeedsUpdating)
            {
              continue;
            }

            try
            {
              // A key with no matching table leaves the `continue` inside the try, so the finally
              // below still clears the block's update flag.
              Table table = txFormatted.Tables.GetItem(key);
              if (table == null)
              {
                continue;
              }

              string tableName = this.Manipulator.GetTableName(block.Source);
              Cursor.Current = Cursors.WaitCursor;
              // Grouping the work into one named undo action lets the user undo a whole table
              // refresh in one step. The finally below always closes it and restores the cursor.
              txCommon.BeginUndoAction($"Update {tableName}");
              try
              {
                // A column change resizes the table, clears it and rewrites the header from the
                // source. Then it fills the cells with values, or with tokens when ShowTokens is
                // on.
                if (block.ColumnsNeedChanging)
                {
                  this.Manipulator.FixColumnCount(txCommon, block.Source.NumColumns, table, true);
                  this.Manipulator.Clear(txCommon, table);
                  block.Columns = block.Source.ColumnNames;
                  this.Manipulator.PopulateHeader(table, block.Source.ColumnNames);
                  if (!this.ShowTokens.Value)
                  {
                    this.Hydrator.Hydrate(txCommon, this.ReportContext.Dictionary, table, false);          
                  }
                  else
                  {
                    this.DeHydrator.DeHydrate(txCommon, table, this.ReportContext.Dictionary);            
                  }

                }
                else
                {
                  // Without a column change, a refresh is needed only when values are shown: the
                  // cells are turned back into tokens and then hydrated again. When tokens are
                  // shown, nothing is rewritten.
                  if (!this.ShowTokens.Value)
                  {
                    this.DeHydrator.DeHydrate(txCommon, table, this.ReportContext.Dictionary);
                    this.Hydrator.Hydrate(txCommon, this.ReportContext.Dictionary, table, false);    
                  }

                }
              }            
              finally
              {
                Cursor.Current = Cursors.Default;
                txCommon.EndUndoAction();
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
    /// Unlike CheckForUpdatesInTables, this does not lock the dictionary itself. UpdateTableList
    /// takes that lock while removing tables.
    /// </summary>
    protected void CheckForUpdatesInTableLists(ICommonText txCommon)
    {
      if (txCommon == null)
      {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }
      else if (!(txCommon is IFormattedText txFormatted))
      {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }
      else
      {
        foreach (ITableListBlock<TEnum> tableListBlock in this.ReportContext.TableLists)
        {
          if (tableListBlock.NeedsUpdating)
          {
            try
            {
              // A flagged list whose sub-text part cannot be found is skipped, but it still has
              // its flag cleared.
              SubTextPart subTextPart = this.SubTextManipulator.FindSubTextPartTableList(txCommon, tableListBlock.Id); 
              if (subTextPart != null)
              {
                UpdateTableList(tableListBlock, txCommon, txFormatted, subTextPart);
              }
            }
            finally
            {              
              tableListBlock.UpdateComplete();
            }
          }
        }
      }
    }

    /// <summary>
    /// Any null argument, or a source that is not an ITableCollectionAdapter, makes this return
    /// without changing the document.
    /// </summary>
    public void UpdateTableList(ITableListBlock<TEnum> tableListBlock, ICommonText txCommon, IFormattedText txFormatted, SubTextPart tableListSubTextPart)
    {
      if (tableListBlock == null || tableListSubTextPart == null || txCommon == null || txFormatted == null )
      {
        return;
      }
      else if (!(tableListBlock.Source is ITableCollectionAdapter<TEnum> tableListAdapter))
      {
        return;
      }
      else
      {
        // The caller's selection and input position are copied here and restored at the end,
        // because positioning and table selection below move both.
        Selection sizeCheck = new Selection(txFormatted.Selection.Start, txFormatted.Selection.Length);
        InputPosition pos2 = new InputPosition(txCommon.InputPosition.TextPosition);
        IList<Int32> selTable;
        // The IDs are collected before UpdateContents, so they describe the tables that were in
        // place before the adapter changes its contents.
        selTable = this.GetTableIds(tableListAdapter, txFormatted);
        tableListAdapter.UpdateContents(out var predynamic, out var postdynamic);
        // Null result lists become empty lists, so the Count check and the loops below simply run
        // zero times.
        IList<ITableAdapter<TEnum>> predynamic2 = predynamic ?? new List<ITableAdapter<TEnum>>();
        predynamic = predynamic2;
        IList<ITableAdapter<TEnum>> postdynamic2 = postdynamic ?? new List<ITableAdapter<TEnum>>();
        postdynamic = postdynamic2;
        List<SubTextPart> list = new List<SubTextPart>();
        if (predynamic.Count > 0)
        {
          // New tables are inserted at the caret, so it is moved past the last cell of the list's
          // existing tables first.
          PositionAfterLastTable(tableListAdapter, txFormatted);
          foreach (ITableAdapter<TEnum> item in predynamic)
          {
            if (item != null)
            {
              this.SpecialCreator.CreateTable(item, out var item2, txCommon, item.IncludeTableHeader);
              list.Add(item2);
            }
          }
        }
        // The original span of the list is captured here and used for the rebuilt sub-text part
        // below.
        int start = tableListSubTextPart.Start;
        int oldLength = tableListSubTextPart.Length;

        //remove postdynamic items
        lock (this.ReportContext.Dictionary)
        {
          foreach (var tableAdapter in postdynamic)
          {
            // Only adapters with a block and a positive table ID are removed; others are ignored.
            if (this.BlockMaker.FindBlockForAdapter(tableAdapter, out var id) != null && id > 0)
            {
              Table table = txFormatted.Tables.GetItem(id);
              if (table != null)
              {
                table.Select();
                int selStart = txFormatted.Selection.Start;
                // The end is inclusive: a selection starting at 50 with length 41 ends at 90.
                int selEnd = txFormatted.Selection.Start + txFormatted.Selection.Length - 1;
                var tableEnd = GetTablePositionEnd(selTable, txFormatted);
                //sort lowest to highest
                var tableEndList = tableEnd.OrderBy(i => i).ToList();
                Int32 tPos = -1;
                // The removed table's end is matched among the sorted ends, and the end of the
                // table before it becomes tPos. For ends [40, 90, 150], a table ending at 90 gives
                // tPos 40. One ending at 40, or one not found, gives -1.
                for (int ix = 0; ix < tableEndList.Count; ix++)
                {
                  if (selEnd == tableEndList[ix])
                  {
                    tPos = ix > 0 ? tableEndList[ix-1] : -1;
                    break;
                  }
                }

                // The text to delete starts just after the previous table, or at the list's start
                // when there is none. In the example above, that gives 41.
                Int32 tableStart = tPos < 0 ? tableListSubTextPart.Start : tPos + 1;

                Selection selection = new Selection(tableStart, selStart - tableStart);
                selection.Text = " X";
                selection.Bold = true;

                //mark text with X that need to be removed
                txFormatted.Selection = selection;
                // The text between the previous table and this one is selected and emptied. Then
                // the table is removed from the document and its block is removed from the
                // dictionary.
                txFormatted.Selection.Text = "";
                txFormatted.Tables.Remove(id);
                this.ReportContext.Dictionary.Remove(table.ID);
              }
            }
          }
        }

        //do the update
        String newName = this.IdMaker.MakeSubTextPartNameTableList(tableListAdapter, tableListBlock.Id);
        // When tables were added, the old sub-text part is replaced by a new one. It keeps the old
        // ID and highlight colour and takes the new name. Otherwise the existing part is just
        // renamed.
        if (list.Count > 0)
        {
          // The new span runs from the old start to the furthest end among the old part and the
          // added tables; e.g. start 10, length 50, new table ending at 120 gives length 111.
          Int32 lastEnd = start + oldLength - 1;
          foreach (SubTextPart item in list)
          {
            Int32 itemEnd = item.Start + item.Length - 1;
            if (itemEnd > lastEnd)
            {
              lastEnd = itemEnd;
            }
          }

          SubTextPart subTextPartNew = new SubTextPart(newName, tableListSubTextPart.ID, start, lastEnd - start + 1)
          {
            HighlightColor = tableListSubTextPart.HighlightColor
          };

          txFormatted.SubTextParts.Remove(tableListSubTextPart, canDelete: true, throwError: true);
          // The text-part length is read between removal and add only to go into the error
          // notification.
          int count = this.SubTextManipulator.GetTextPartLength(txCommon);
          SubTextPartCollection.AddResult addResult = txFormatted.SubTextParts.Add(subTextPartNew);
          // A failed add is reported without a dialog, and the update carries on. The old part has
          // already been removed at this point.
          if (addResult != SubTextPartCollection.AddResult.NoError)
          {
            Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportAddSubTextPartFailed, 
              string.Format(Properties.Resources.NotifyReportAddSubTextPartFailed, addResult, count, subTextPartNew.Start, 
              subTextPartNew.Length, subTextPartNew.Name, "Table list update"));
          }
        }
        else
        {
          tableListSubTextPart.Name = newName;
        }

        txCommon.InputPosition = pos2;
        txFormatted.Selection = sizeCheck;
      }
    }

    /// <summary>
    /// Picks the greatest end of the last cell among the adapters' tables that exist and are not
    /// empty. For example, a cell starting at 200 with length 5 puts the caret at 205. If no such
    /// table exists, the selection is left as it is.
    /// </summary>
    public void PositionAfterLastTable(IEnumerable<ITableAdapter<TEnum>> adapter, IFormattedText txFormatted)
    {
      Int32 selectionStart = -1;      
      foreach (ITableAdapter<TEnum> item in adapter)
      {
        if (this.BlockMaker.FindBlockForAdapter(item, out var id) != null && id > 0)
        {
          Table table = txFormatted.Tables.GetItem(id);
          if (table != null && table.Rows.Count > 0 && table.Columns.Count > 0)
          {
            Int32 rowCount = table.Rows.Count;
            Int32 columnCount = table.Columns.Count;
            TableCell lastCell = table.Cells.GetItem(rowCount, columnCount);
            selectionStart = Math.Max(selectionStart, lastCell.Start + lastCell.Length);
          }
        }
      }

      if (selectionStart >= 0)
      {
        txFormatted.Selection.Start = selectionStart;
        txFormatted.Selection.Length = 0;
      }
    }

    /// <summary>
    /// Each table is selected to measure it, so the document selection is left on the last table
    /// found. Ends are inclusive and come in the order of the IDs given; missing tables are
    /// skipped.
    /// </summary>
    public virtual IList<Int32> GetTablePositionEnd(IList<Int32> tableIds, IFormattedText txFormatted)
    {
      List<Int32> list = new List<Int32>();
      foreach (Int32 tableId in tableIds)
      {
        Table table = txFormatted.Tables.GetItem(tableId);
        if (table != null)
        {
          table.Select();
          list.Add(txFormatted.Selection.Start + txFormatted.Selection.Length - 1);
        }
      }
      return list;
    }

    /// <summary>
    /// Returns the IDs of the adapter's tables that both have a block and exist in the document, in
    /// adapter order.
    /// </summary>
    public virtual IList<Int32> GetTableIds(ITableCollectionAdapter<TEnum> adapter, IFormattedText txFormatted)
    {
      List<Int32> list = new List<Int32>();
      foreach (ITableAdapter<TEnum> item in adapter)
      {
        if (this.BlockMaker.FindBlockForAdapter(item, out var id) != null)
        {
          Table table = txFormatted.Tables.GetItem(id);
          if (table != null)            
          {
            list.Add(table.ID);
          }
        }
      }
      return list;
    }

    /// <summary>
    /// Returns false for a null table. Otherwise it looks up the sub-text part by the table's ID
    /// and tests it against TableListNamePrefix.
    /// </summary>
    public bool IsTablePartOfTableList(ICommonText txCommon, Table table)
    {
      bool result = false;
      if (table != null)
      {
        SubTextPart subTextPart = this.SubTextManipulator.FindSubTextPart(txCommon, (Int32)table.ID);
        result = this.SubTextManipulator.IsSubTextPartForTableList(subTextPart, this.TableListNamePrefix);
      }
      return result;
    }
  }
}
