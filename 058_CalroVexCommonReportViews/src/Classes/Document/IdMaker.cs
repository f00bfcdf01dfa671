/*
 * Produces random table and table-list IDs that don't clash with existing ones. Also builds sub
 * text part names that encode a table list's name, its ID and the IDs of its member tables.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document {

  internal class IdMaker<TEnum, S> : IIdMaker<TEnum>
      where TEnum : struct, IComparable, IConvertible, IFormattable
      where S : struct, IComparable, IConvertible, IFormattable {

    private IUnityContainer Container { get; }

    private IReportContext<TEnum, S> ReportContext { get; }

    private String TableListNamePrefix { get; }

    private IBlockMaker<TEnum> BlockMaker { get; }

    public IdMaker(IUnityContainer container) {
      this.Container = container ?? throw new ArgumentNullException();
      this.TableListNamePrefix = container.Resolve<String>("TableListNamePrefix");
      this.ReportContext = container.Resolve<IReportContext<TEnum, S>>();
      this.BlockMaker = container.Resolve<IBlockMaker<TEnum>>();
    }

    public int GenerateUnusedTableListId() {
      // IDs of 0 are left out, since generated IDs never fall below 10. The draw repeats until it
      // gets a value that isn't in the list, so it ends only while free values remain.
      var ids = new List<int>();

      foreach (var tableList in this.ReportContext.TableLists) {
        if (tableList.Id == 0) {
          continue;
        }
        ids.Add(tableList.Id);
      }

      var id = IdMaker<TEnum, S>.GenerateRandomTxTableId();

      if (ids.Count > 0) {
        while (ids.Contains(id)) {
          id = IdMaker<TEnum, S>.GenerateRandomTxTableId();
        }
      }

      return id;
    }

    protected static int GenerateUnusedTableId(IFormattedText txFormatted) {
      var ids = new List<int>();

      foreach (Table table in txFormatted.Tables) {
        if (table.ID == 0) {
          continue;
        }
        ids.Add(table.ID);
      }

      var id = IdMaker<TEnum, S>.GenerateRandomTxTableId();

      if (ids.Count > 0) {
        while (ids.Contains(id)) {
          id = IdMaker<TEnum, S>.GenerateRandomTxTableId();
        }
      }

      return id;
    }

    private static int GenerateRandomTxTableId() {
      //TableId should never be 0
      var rand = new Random();
      // Random.Next excludes its upper bound, so IDs fall between 10 and 32766 and are never 0.
      var begin = rand.Next(10, 32767);
      return begin;
    }

    /// <summary>
    /// Each table ID is preceded by a dash. The list name Sales, list ID 42 and tables 11 and 12
    /// give the prefix followed by Sales:42-11-12. An empty table list leaves just the prefix
    /// followed by Sales:42.
    /// </summary>
    public virtual String MakeSubTextPartNameTableList(String tableListName, int tableListId, List<int> tableIds) {
      var sb = new StringBuilder();

      foreach (var tableId in tableIds) {
        sb.Append("-");
        sb.Append(tableId);
      }

      return this.MakeSubTextPartNameTableList(tableListName, tableListId, sb.ToString());
    }

    public virtual String MakeSubTextPartNameTableList(String tableListName, int tableListId, String subTableIds) {
      return this.TableListNamePrefix + tableListName + ":" + tableListId.ToString() + subTableIds;
    }

    public virtual String MakeSubTextPartNameTableList(ITableCollectionAdapter<TEnum> adapter, int tableListId) {
      var sb = new StringBuilder();
      // Adapters for which no block is found are left out of the name. For the rest, the ID
      // returned by FindBlockForAdapter is appended.
      foreach (var tableAdapter in adapter) {
        var block = this.BlockMaker.FindBlockForAdapter(tableAdapter, out var blockId);

        if (block == null) {
          continue;
        }
        sb.Append("-");
        sb.Append(blockId);
      }

      return this.MakeSubTextPartNameTableList(adapter.Name, tableListId, sb.ToString());
    }
  }
}
