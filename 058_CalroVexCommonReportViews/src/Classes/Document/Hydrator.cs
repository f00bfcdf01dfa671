/*
 * Writes the current report data into a text document's tables and text fields. The context
 * overload runs three passes: tables from the block dictionary, then special fields, then ordinary
 * fields. Each table found for a dictionary key goes to the per-table method. That method may
 * clear the table, sizes it to the source's row count, fills it through the manipulator, and then
 * either marks omitted data or auto-sizes the table.
 */
#nullable enable
using System;
using System.Collections.Generic;
using CalroVex.Common.ReportViews.Properties;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Classes.Extenders;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document {
  internal class Hydrator<TEnum, S> : IHydration<TEnum, S>
      where TEnum : struct, IComparable, IConvertible, IFormattable
      where S : struct, IComparable, IConvertible, IFormattable {

    private IManipulator<TEnum> Manipulator { get; }

    private IUnityContainer Container { get; }

    public Hydrator(IManipulator<TEnum> manipulator, IUnityContainer container) {
      this.Manipulator = manipulator ?? throw new ArgumentNullException();
      this.Container = container ?? throw new ArgumentNullException();
    }

    public void Hydrate(ICommonText txCommon, IReportContext<TEnum, S> context, bool fullHydration = false) {
      if (txCommon == null) {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }

      if (context == null) {
        throw new ArgumentNullException("Caller passed null parameter for context");
      }

      this.Hydrate(txCommon, context.Dictionary, fullHydration);
      this.Hydrate(txCommon, context.SpecialFieldDictionary);
      this.Hydrate(txCommon, context.FieldDictionary);
    }

    public void Hydrate<T>(ICommonText txCommon, IDictionary<int, IFieldBlock<T>> fieldBlocks) where T : struct, IComparable, IConvertible, IFormattable {
      if (txCommon == null) {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }

      if (fieldBlocks == null) {
        throw new ArgumentNullException("Caller passed null parameter for fieldBlocks");
      }

      if (!(txCommon is IFormattedText txFormatted)) {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }

      // Every key is looked up in every text part, so a field ID found in several parts gets the
      // same value in each. Keys with no matching field are skipped.
      foreach (var kvp in fieldBlocks) {
        foreach (IFormattedText part in txCommon.TextParts) {
          if (part == null) {
            continue;
          }

          var field = part.TextFields.GetItem(kvp.Key);

          if (field == null) {
            continue;
          }

          var fieldAdapter = kvp.Value.Source;
          field.Text = this.Manipulator.GetFieldValue(fieldAdapter);
        }
      }
    }

    public void Hydrate(ICommonText txCommon, IDictionary<int, IBlock<TEnum>> dictionary, bool fullHydration = false) {
      if (txCommon == null) {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }

      if (dictionary == null) {
        throw new ArgumentNullException("Caller passed null parameter for dictionary");
      }

      if (!(txCommon is IFormattedText txFormatted)) {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }

      foreach (var kvp in dictionary) {
        // Tables are looked up only through txFormatted.Tables, and a key with no such table is
        // skipped. The per-table method then uses the table's ID as the dictionary key again.
        var table = txFormatted.Tables.GetItem(kvp.Key);

        if (table != default(Table)) {
          this.Hydrate(txCommon, dictionary, table, fullHydration);
        }
      }
    }

    public void Hydrate(ICommonText txCommon, IDictionary<int, IBlock<TEnum>> dictionary, Table table, bool fullHydration = false) {
      if (txCommon == null) {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }

      if (!(txCommon is IFormattedText txFormatted)) {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }

      // Empty and repopulate
      if (fullHydration) {
        this.Manipulator.Clear(txCommon, table);
      }

      // First click on the last row
      var lastRow = table.Rows.GetItem(table.Rows.Count);
      lastRow.Select();
      txFormatted.Selection.Length = 0;

      if (!fullHydration) {
        txFormatted.Selection.Text = string.Empty;
      }

      if (fullHydration) {
        // With NumRows 5, four rows are added after the selected last row. A count of zero or less
        // returns at once and skips population, formatting and auto-size.
        var numRows = dictionary[table.ID].Source.NumRows;

        if (numRows <= 0) {
          return;
        }
        table.Rows.Add(TableAddPosition.After, numRows - 1);
      }

      if (dictionary[table.ID].Source.RequiresAutoSize) {
        TableExtender.SpreadToPage(table, txCommon);
      }

      // Full hydration passes a timeout of 0 to PopulateData, and only partial hydration uses the
      // configured TimeoutSecs.
      var timeout = this.Container.Resolve<int>("TimeoutSecs");
      var lastRowPosition = this.Manipulator.PopulateData(table, dictionary[table.ID].Columns, dictionary[table.ID].Source, fullHydration ? 0 : timeout);
      this.Manipulator.FormatBody(table, this.Manipulator.GetTableCellFormat(table), lastRowPosition);
      // lastRowPosition is the last row PopulateData filled. If rows remain after it, the first
      // cell of the next row gets the data-omitted warning: 10 rows filled up to row 7 puts the
      // warning in row 8, column 1. A null position makes the comparison false.
      if (lastRowPosition + 1 <= table.Rows.Count) {
        var dataOmittedCell = table.Cells.GetItem(lastRowPosition.Value + 1, 1);
        dataOmittedCell.Text = Resources.WarningDataOmitted;
      } else if (dictionary[table.ID].Source.RequiresAutoSize) {
        this.Manipulator.AutoSizeIfNoHeader(txCommon, table);
        dictionary[table.ID].Source.RequiresAutoSize = false;
      }
    }
  }
}
