/*
 * Switches every report table and field in the document between showing tokens and showing values,
 * and records the current state. Setting Value stores the flag, then walks the table dictionary
 * and both field dictionaries inside one undo action. Tables are hydrated or dehydrated, and
 * fields get their names or values written in. Each matching field is found by scanning every text
 * part of the front document for each dictionary ID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TXTextControl;
using Unity;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;


namespace CalroVex.Common.ReportViews.Classes.Document
{
  internal class TokenStateManipulator<TEnum, S> : IToggleable<Boolean>
    where TEnum: struct, IComparable, IFormattable, IConvertible
    where S : struct, IComparable, IFormattable, IConvertible
  {
    private IUnityContainer Container { get; }   
    private IReportContext<TEnum, S> ReportContext { get; }
    private IHydration<TEnum, S> Hydrator { get; }
    private IDeHydration<TEnum, S> DeHydrator { get; }
    private IManipulator<TEnum> Manipulator { get; }    
    private ICommonText Front { get; }
    /// <summary>
    /// Starts false, meaning values rather than tokens are shown.
    /// </summary>
    private Boolean IsShowingTokens { get; set; }
    
    public TokenStateManipulator(IUnityContainer container)
    {
      this.Container = container ?? throw new ArgumentNullException();

      //this resolve must be external
      this.Front = container.Resolve<ICommonText>(nameof(Front));
      this.ReportContext = container.Resolve<IReportContext<TEnum, S>>();
      this.Hydrator = container.Resolve<IHydration<TEnum, S>>();
      this.DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
      this.Manipulator = container.Resolve<IManipulator<TEnum>>();

      this.IsShowingTokens = false;
    }  

    /// <summary>
    /// Goes through the Value setter, so the document is rewritten as well as the flag flipped. It
    /// returns the new state.
    /// </summary>
    public Boolean Toggle()
    {
      this.Value = !this.Value;
      return this.Value;
    }

    public Boolean Value
    {
      get
      {
        return this.IsShowingTokens;
      }
      // The document is rewritten on every assignment, even when the value does not change.
      set
      {
        this.IsShowingTokens = value;

        ICommonText txCommon = this.Front;
        IFormattedText txFormatted = txCommon as IFormattedText;

        Cursor.Current = Cursors.WaitCursor;
        try
        {
          txCommon.BeginUndoAction("Toggle Tokens");
          // The document and each dictionary are locked while fields and tables are rewritten, so
          // no other lock holder changes them mid-pass.
          lock (txCommon)
          {
            lock (this.ReportContext.Dictionary)
            {
              foreach (Int32 id in this.ReportContext.Dictionary.Keys)
              {
                Table table = txFormatted.Tables.GetItem(id);
                if (table != null)
                {
                  this.Toggle(this.Front, table, this.IsShowingTokens);
                }
              }
            }

            lock (this.ReportContext.SpecialFieldDictionary)
            {
              foreach (Int32 id in this.ReportContext.SpecialFieldDictionary.Keys)
              {
                foreach (IFormattedText formatted in this.Front.TextParts)
                {
                  if (formatted != null)
                  {
                    foreach (TextField @field in formatted.TextFields)
                    {
                      if (@field != null && @field.ID == id)
                      {
                        this.Toggle(this.Front, @field, this.ReportContext.SpecialFieldDictionary, this.IsShowingTokens);
                      }
                    }
                  }
                }
              }
            }

            lock (this.ReportContext.FieldDictionary)
            {
              foreach (Int32 id in this.ReportContext.FieldDictionary.Keys)
              {
                foreach (IFormattedText formatted in this.Front.TextParts)
                {
                  if (formatted != null)
                  {
                    foreach (TextField @field in formatted.TextFields)
                    {
                      if (@field != null && @field.ID == id)
                      {
                        this.Toggle(this.Front, @field, this.ReportContext.FieldDictionary, this.IsShowingTokens);
                      }
                    }
                  }
                }
              }
            }
          }
        }
        finally
        {
          this.Front.EndUndoAction();
          Cursor.Current = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Writes the source's field name when tokens are shown and its value otherwise. The field's ID
    /// must be a key of the given dictionary.
    /// </summary>
    protected virtual void Toggle<T>(ICommonText txCommon, TextField field, IDictionary<Int32, IFieldBlock<T>> dictionary, Boolean showingTokens)
      where T : struct, IComparable, IFormattable, IConvertible
    {
      if (txCommon == null)
      {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }
      else if (!(txCommon is IFormattedText))
      {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }
      else
      {
        IFieldBlock<T> block = dictionary[field.ID];
        if (!showingTokens)
        {
          field.Text = this.Manipulator.GetFieldValue(block.Source);
        }
        else
        {
          field.Text = this.Manipulator.GetFieldName(block.Source);         
        }
      }
    }

    protected virtual void Toggle(ICommonText txCommon, Table table, Boolean showingTokens)
    {
      if (txCommon == null)
      {
        throw new ArgumentNullException("Caller passed null parameter for txCommon");
      }
      else if (!(txCommon is IFormattedText))
      {
        throw new InvalidCastException("cannot cast txCommon to IFormattedText");
      }
      else
      {
        if (!showingTokens)
        {
          // In this branch the last argument is always true, because showingTokens is false here.
          this.Hydrator.Hydrate(txCommon, this.ReportContext.Dictionary, table, !showingTokens);       
        }
        else
        {
          this.DeHydrator.DeHydrate(txCommon, table, this.ReportContext.Dictionary);          
        }
      }
    }
  }
}
