/*
 * A list view of variables in three groups (standard, extended and user), with plain separator
 * rows between groups and an optional embedded checkbox on each variable row. Fill turns the
 * variable collections into VariableWrapper lists, optionally sorted, and adds a row for each
 * variable that is not already in the given selection. Rows are owner-drawn as rich text, and
 * separators are drawn as horizontal lines. The checked state can be read from checkboxes or from
 * row selection, depending on CheckBoxes. Check changes from the rows are passed back out as
 * ItemChecked and as VariableCheckedChanged, which carries the variable and its new state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.Variables
{
   /// <summary>
   /// Rows that are VariablesListViewItem hold variables; any other ListViewItem in Items is
   /// treated as a separator by FindSeparators, RemoveTrailingSeparators, the drawing code and the
   /// selection readers.
   /// </summary>
   public class VariablesListView : EmbeddedControlsListView
   {
      #region Fields (6)
      private ColumnHeader _columnHeaderVariables;
      /// <summary>
      /// The last wrapper lists built by the first Fill overload, kept until Fill runs again or the
      /// control is disposed.
      /// </summary>
      private List<VariableWrapper> _standardVariables;
      private List<VariableWrapper> _extendedVariables;
      private List<VariableWrapper> _userVariables;
      private IContainer components = null;
      #endregion Fields

      #region Constructors (1)
      public VariablesListView()
      {
         // Set before InitializeComponent so units are on by default; the first Fill overload
         // reads it for every wrapper it builds.
         IncludeUnits = true;
         InitializeComponent();

         // The single column that holds every row; OnSizeChanged keeps its width matched to the
         // control.
         _columnHeaderVariables = new ColumnHeader { Text = VariablesResources.VariablesColumnHeader };
         Columns.AddRange(new[] { _columnHeaderVariables });
         FullRowSelect = true;
         View = View.Details;
         // Owner drawing is needed both for OnDrawItem's rich text and for ConnectItem, which
         // embeds checkbox controls only when OwnerDraw is true.
         OwnerDraw = true;
         HeaderStyle = ColumnHeaderStyle.None;

         // A check change on the list is handed on to the affected VariablesListViewItem through
         // VariablesListViewItemChecked.
         ItemChecked += new ItemCheckedEventHandler(VariablesListViewItemChecked); 
      }
      #endregion Constructors

      #region Properties (3)

      public bool IncludeUnits { get; set; }
      public bool SelectSingleVariable { get; set; }

      /// <summary>
      /// The getter always reports true, whatever was last assigned through the setter.
      /// </summary>
      protected override bool DoubleBuffered
      {
         get
         {
            return true;
         }
         set
         {
            base.DoubleBuffered = value;
         }
      }

      #endregion Properties

      #region Events

      // This event would normally be a lot more complicated but in this case we only need 
      // to pass one item of data so we derive the EventArgs class to do just that.
      // This makes a CheckedChanged event fairly easy to implement.
      //  Could say its ItemCheckedEventArgs but then the user 
      // wouldn't know that index was our data.
      public event EventHandler<VariableCheckedEventArgs> VariableCheckedChanged;

      #endregion

      #region Methods

      /// <summary>
      /// The handler is copied to a local first, so a listener removed between the null test and
      /// the call cannot cause a null reference.
      /// </summary>
      private void OnVariableCheckedChanged( VariableCheckedEventArgs args )
      {
         EventHandler<VariableCheckedEventArgs> variableChecked = VariableCheckedChanged;
         if ( variableChecked != null )
         {
            variableChecked( this, args );
         }
      }

      /// <summary>
      /// Builds the three wrapper lists, sorted with VariableWrapperComparer when doSort is Yes and
      /// otherwise in source order, then fills the rows from them. Only variables and
      /// selectedVariables are checked for null; preferences, the override and both name formats go
      /// to every wrapper unchanged.
      /// </summary>
      public void Fill( VariablesListViewLists                   variables,
                        VariablesListContent                     whatToShow,
                        VariablesListSort                        doSort,
                        List<IVariableDisplay>                   selectedVariables,
                        IVariablePreferences                     preferences,
                        VariableOverride                         variableOverride,
                        string                                   nameFormatWithSymbol,
                        string                                   nameFormatWithoutSymbol)
      {
         CheckParameter.ForNull( variables,         "variables"         );
         CheckParameter.ForNull( selectedVariables, "selectedVariables" );

         if ( doSort == VariablesListSort.Yes )
         {
            _standardVariables = GetSortedList( variables.StandardVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            _extendedVariables = GetSortedList( variables.ExtendedVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            _userVariables     = GetSortedList( variables.UserVariables,     preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
         }
         else
         {
            _standardVariables = MakeList( variables.StandardVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            _extendedVariables = MakeList( variables.ExtendedVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            _userVariables     = MakeList( variables.UserVariables,     preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
         }

         // The lists are also kept in the fields, so each Fill call replaces the wrappers built by
         // the last one.
         Fill( _standardVariables, _extendedVariables, _userVariables, selectedVariables, whatToShow);
      }

      /// <summary>
      /// Rebuilds all rows. Each group whose flag is set in whatToShow adds its variables, leaving
      /// out any whose Id is in selectedVariables. The standard and extended groups are each
      /// followed by a separator, and separators left at the end are stripped. For example, with
      /// Standard|Extended the rows are standard items, a separator, extended items and a
      /// separator; the last separator is then removed.
      /// </summary>
      public void Fill( List<VariableWrapper> standardVariablesToDisplay,
                        List<VariableWrapper> extendedVariablesToDisplay,
                        List<VariableWrapper> userVariablesToDisplay,
                        List<IVariableDisplay>  selectedVariables,
                        VariablesListContent whatToShow)
      {
         CheckParameter.ForNull( standardVariablesToDisplay, nameof(standardVariablesToDisplay) );
         CheckParameter.ForNull( extendedVariablesToDisplay, nameof(extendedVariablesToDisplay) );
         CheckParameter.ForNull( userVariablesToDisplay,     nameof(userVariablesToDisplay) );

         // BeginUpdate and EndUpdate stop the list from redrawing while rows are removed and added
         // one by one.
         BeginUpdate();

         // Remove any existing entries first.
         foreach ( ListViewItem existing in Items )
         {
            // Old variable rows are disconnected before Items.Clear, so their ItemChecked handlers
            // and embedded checkboxes are released; separators need no such step.
            VariablesListViewItem existingItem = existing as VariablesListViewItem;
            if ( existingItem != null )
            {
               DisconnectItem( existingItem );
            }
         }
         Items.Clear();

         if ((whatToShow & VariablesListContent.Standard) != 0)
         {
            AddVariablesIfNotSelected( standardVariablesToDisplay, selectedVariables);
            AddSeparator();
         }

         if ((whatToShow & VariablesListContent.Extended) != 0)
         {
            AddVariablesIfNotSelected( extendedVariablesToDisplay, selectedVariables);
            AddSeparator();
         }

         if ((whatToShow & VariablesListContent.UserVariables) != 0)
         {
            AddVariablesIfNotSelected( userVariablesToDisplay, selectedVariables);
         }

         RemoveTrailingSeparators();
         EndUpdate();
      }

      /// <summary>
      /// Matching is by Id through the IVariableDisplay overload of FindVariable, so a different
      /// object with the same Id counts as already selected.
      /// </summary>
      private void AddVariablesIfNotSelected( IEnumerable<VariableWrapper> variables, 
                                              List<IVariableDisplay>       selectedVariables )
      {
         foreach ( VariableWrapper variable in variables )
         {
            if ( FindVariable( variable.Variable.Id, selectedVariables ) == null )
            {
               Add( variable, false);
            }
         }
      }

      /// <summary>
      /// Linear search by Id that returns the first matching wrapper, or null when there is none or
      /// the sequence is empty.
      /// </summary>
      public VariableWrapper FindVariable( Guid variableId, IEnumerable<VariableWrapper> variables )
      {
         VariableWrapper foundVariable = null;

         foreach ( VariableWrapper variable in variables )
         {
            if ( variable.Variable.Id == variableId )
            {
               foundVariable = variable;
               break;
            }
         }

         return foundVariable;
      }

      /// <summary>
      /// Same search as the wrapper overload of FindVariable, but it returns the position in the
      /// given list, or -1 when no Id matches.
      /// </summary>
      public int FindVariableIndex( Guid variableId, List<VariableWrapper> variables )
      {
         int index = -1;

         for ( int i = 0; i < variables.Count; i++ )
         {
            VariableWrapper variable = variables[i];
            if ( variable.Variable.Id == variableId )
            {
               index = i;
               break;
            }
         }
            
         return index;
      }

      /// <summary>
      /// Returns the first display whose own Id matches, or null; AddVariablesIfNotSelected uses a
      /// non-null result to skip a variable.
      /// </summary>
      public IVariableDisplay FindVariable( Guid variableId, IEnumerable<IVariableDisplay> variables ) 
      {
         IVariableDisplay foundVariable = null;

         foreach ( IVariableDisplay variable in variables )
         {
            if ( variable.Id == variableId )
            {
               foundVariable = variable;
               break;
            }
         }

         return foundVariable;
      }

      // Fixed so we cannot pass a null VariableWrapper anymore.
      public void Add( VariableWrapper variableWrapper, bool doSelect )
      {
         // The wrapper is given the list's Font before the item is built from it, so the row text
         // uses the control's current font.
         CheckParameter.ForNull( variableWrapper, nameof(variableWrapper) );

         variableWrapper.Font = Font;
         VariablesListViewItem item = new VariablesListViewItem( variableWrapper );
         Items.Add( item );
         // Items.Count - 1 is the row just appended, which is where its checkbox is placed.
         ConnectItem( Items.Count - 1, item );

         // With checkboxes the row is checked, which raises the check events; without them it is
         // only selected.
         if ( doSelect )
         {
            if ( CheckBoxes )
            {
               item.Checked = true;
            }
            else
            {
               item.Selected = true;
            }
         }
      }

      /// <summary>
      /// Adds an already built item and connects it at the last row, without the font assignment or
      /// selection of the wrapper overload.
      /// </summary>
      public void Add( VariablesListViewItem item )
      {
         Items.Add( item );
         ConnectItem( Items.Count - 1, item );
      }

      public void AddSeparator()
      {
         // An empty plain ListViewItem is the separator marker; OnDrawItem draws it as a line
         // because it is not a VariablesListViewItem.
         Items.Add( new ListViewItem());
      }

      public void InsertSeparator(int index )
      {
         Items.Insert( index, new ListViewItem());
      }

      /// <summary>
      /// Nothing happens if the item is not in the list, so a second Remove of the same item does
      /// not detach its handler twice.
      /// </summary>
      public void Remove( VariablesListViewItem item )
      {
         if ( Items.Contains( item ) )
         {
            Items.Remove( item );
            DisconnectItem( item );
         }
      }

      /// <summary>
      /// Returns the row indexes of every separator, counting each non-variable item, in ascending
      /// order.
      /// </summary>
      public List<int> FindSeparators()
      {
         List<int> separators = new List<int>();

         for ( int i = 0; i < Items.Count; i++ )
         {
            ListViewItem item = Items[ i ];
            if ( ( item != null ) &&
                 ! ( item is VariablesListViewItem ) )
            {
               separators.Add( i );
            }
         }
         return separators;
      }

      /// <summary>
      /// Walks back from the last row and removes rows until it reaches a variable row. If every
      /// row is a separator, all of them are removed; if the list is empty, nothing happens.
      /// </summary>
      public void RemoveTrailingSeparators()
      {
         for ( int i = Items.Count - 1; i >= 0; i-- )
         {
            ListViewItem item = Items[ i ];
            if ( item is VariablesListViewItem )
            {
               break;
            }

            Items.Remove( item );
         }
      }

      /// <summary>
      /// The item is inserted first so that ConnectItem places its checkbox at the new row index.
      /// </summary>
      public void Insert( int insertAt, VariablesListViewItem item )
      {
         Items.Insert( insertAt, item );
         ConnectItem( insertAt, item );
      }

      /// <summary>
      /// Subscribes to the item's own check event and, when the list shows checkboxes and is
      /// owner-drawn, embeds the item's checkbox in column 0 of the given row.
      /// </summary>
      public void ConnectItem( int index, VariablesListViewItem item )
      {
         item.ItemChecked += new ItemCheckedEventHandler( ListItemItemChecked );

         if ( CheckBoxes &&
              OwnerDraw )
         {
            AddEmbeddedControl( item.CheckBox, 0, index, DockStyle.None );
         }
      }

      /// <summary>
      /// Reverses ConnectItem: it detaches the same handler and removes the embedded checkbox under
      /// the same CheckBoxes and OwnerDraw test, so both settings should be unchanged between
      /// connecting and disconnecting.
      /// </summary>
      public void DisconnectItem( VariablesListViewItem item )
      {
         item.ItemChecked -= new ItemCheckedEventHandler( ListItemItemChecked );

         if ( CheckBoxes &&
              OwnerDraw )
         {
            RemoveEmbeddedControl( item.CheckBox );
         }
      }


      /// <summary>
      /// Sets every variable row to checked or selected according to whether the collection's own
      /// Contains accepts its variable; rows not found are cleared, and separators are left alone.
      /// </summary>
      public void SelectVariables( VariableDisplayCollection variables )
      {
         CheckParameter.ForNull( variables, "variables" );

         foreach ( ListViewItem item in Items )
         {
            VariablesListViewItem variableItem = item as VariablesListViewItem;
            if ( variableItem == null )
            {
               continue;
            }

            if ( CheckBoxes )
            {
               item.Checked = variables.Contains( variableItem.Variable.Variable );                  
            }
            else
            {
               item.Selected = variables.Contains( variableItem.Variable.Variable );
            }
         }
      }

      /// <summary>
      /// Same as the collection overload, but a row counts as a match when any entry in the list
      /// has the same Id as its variable.
      /// </summary>
      public void SelectVariables( List<IVariableDisplay> variables )
      {
         CheckParameter.ForNull( variables, nameof(variables) );

         foreach ( ListViewItem item in Items )
         {
            VariablesListViewItem variableItem = item as VariablesListViewItem;
            if ( variableItem == null )
            {
               continue;
            }

            if ( CheckBoxes )
            {
               item.Checked = FindVariable( variableItem.Variable.Variable, variables );                  
            }
            else
            {
               item.Selected = FindVariable( variableItem.Variable.Variable, variables );
            }
         }
      }

      /// <summary>
      /// The index is a row index into Items, counting separators, and no bounds check is made
      /// here.
      /// </summary>
      public void SelectVariable( int index )
      {
         if ( CheckBoxes )
         {
            Items[ index ].Checked = true;
         }
         else
         {
            Items[ index ].Selected = true;
         }
      }

      /// <summary>
      /// Reads the checked rows when checkboxes are shown and the selected rows otherwise;
      /// separators are skipped, and rows are added in the order the list returns them.
      /// </summary>
      public VariableDisplayCollection GetSelectedVariables()
      {
         VariableDisplayCollection selectedCollection = new VariableDisplayCollection();

         if ( CheckBoxes )
         {
            foreach ( ListViewItem item in CheckedItems )
            {
               VariablesListViewItem variableItem = item as VariablesListViewItem;
               if ( variableItem != null )
               {
                  selectedCollection.Add( variableItem.Variable.Variable );
               }
            }
         }
         else
         {
            foreach ( ListViewItem item in SelectedItems )
            {
               VariablesListViewItem variableItem = item as VariablesListViewItem;
               if ( variableItem != null )
               {
                  selectedCollection.Add( variableItem.Variable.Variable );
               }
            }
         }

         return selectedCollection;
      }

      /// <summary>
      /// Collects the variable of every variable row, in row order, whatever its checked or
      /// selected state.
      /// </summary>
      public VariableDisplayCollection GetVariables()
      {
         VariableDisplayCollection variables = new VariableDisplayCollection();

         foreach ( ListViewItem item in Items )
         {
            VariablesListViewItem variableItem = item as VariablesListViewItem;
            if ( variableItem != null )
            {
               variables.Add( variableItem.Variable.Variable );
            }
         }

         return variables;
      }

      /// <summary>
      /// Clears either Checked or Selected, whichever CheckBoxes makes meaningful, on every row,
      /// separators included.
      /// </summary>
      public void ClearSelections()
      {
         for ( int i = 0; i < Items.Count; i++ )
         {
            if ( CheckBoxes )
            {
               Items[ i ].Checked = false;
            }
            else
            {
               Items[ i ].Selected = false;
            }
         }
      }

      /// <summary>
      /// Unlike FindVariableIndex, the result is a row index in Items that counts separators, or -1
      /// when no variable row has the Id.
      /// </summary>
      public int FindVariable( Guid variableId )
      {
         for ( int i = 0; i < Items.Count; i++ )
         {
            VariablesListViewItem variableItem = Items[ i ] as VariablesListViewItem;

            if ( variableItem != null )
            {
               if ( variableItem.Variable.Variable.Id == variableId )
               {
                  return i;
               }
            }
         }

         return -1;
      }

      /// <summary>
      /// Places each embedded checkbox in its sub-item. It is hidden when a header is shown and the
      /// row's top lies within one font height of the top, and this never happens while HeaderStyle
      /// stays None as set in the constructor.
      /// </summary>
      protected override void PaintControl()
      {
         foreach ( EmbeddedControlInformation embeddedInfo in EmbeddedControls )
         {
            Rectangle subItemRect = GetSubItemBounds( embeddedInfo.Item, embeddedInfo.Column );

            if ( HeaderStyle != ColumnHeaderStyle.None   &&
                 ( subItemRect.Top < Font.Height) )
            {
               embeddedInfo.Control.Visible = false;                  
            }
            else
            {
               embeddedInfo.Control.Visible = true;

               Rectangle textRect = embeddedInfo.Item.GetBounds( ItemBoundsPortion.Label );

               // Centres the checkbox in the room left beside the label. For a sub-item 200 wide
               // and 16 high with a 100-wide label, clip is (200 - 100 - 16) / 2 + 1 = 43, so X
               // moves right by 43 and the width becomes 157, then 57 after the label width is
               // taken off.
               int clip = ( subItemRect.Width - textRect.Width - subItemRect.Height ) / 2 + 1;
               if ( clip > 0 )
               {
                  subItemRect.X += clip;
                  subItemRect.Width -= clip;
               }

               subItemRect.Width -= textRect.Width;

               embeddedInfo.Control.Bounds = subItemRect;
            }
         }
      }

      /// <summary>
      /// Draws variable rows as rich text and separator rows as a line; e.Item is tested first
      /// because there is nothing to draw without an item.
      /// </summary>
      protected override void OnDrawItem( DrawListViewItemEventArgs e )
      {
         if ( e.Item == null )
         {
            return;
         }

         e.DrawBackground();

         Point pnt = e.Bounds.Location;

         if ( CheckBoxes )
         {
            // Leaves room for the embedded checkbox: text starts one and a half row heights in, so
            // a 16-pixel row starts its text 24 pixels right.
            pnt.Offset( ( e.Bounds.Height * 3 ) / 2, 0 );
         }

         ColorOverride selectedObjectBackgroundColor;
         ColorOverride selectedObjectColor;

         // Highlight colours are used only for selected rows without checkboxes; in checkbox mode
         // selection is shown by the checkbox alone.
         if ( ! CheckBoxes )
         {
            if ( e.Item.Selected )
            {
               selectedObjectBackgroundColor = new ColorOverride( SystemColors.Highlight );
               selectedObjectColor           = new ColorOverride( SystemColors.HighlightText );
            }
            else
            {
               selectedObjectBackgroundColor = ColorOverride.None;
               selectedObjectColor           = ColorOverride.None;
            }
         }
         else
         {
            selectedObjectBackgroundColor = ColorOverride.None;
            selectedObjectColor           = ColorOverride.None;
         }

         VariablesListViewItem item = e.Item as VariablesListViewItem;
         if ( item != null )
         {
            // The clip is narrowed to the row, and the saved graphics state is restored in
            // finally, so a failure while drawing cannot leave the clip in force for later rows.
            GraphicsState savedState = e.Graphics.Save();
            try
            {
               e.Graphics.SetClip( e.Bounds, CombineMode.Intersect );

               // The text and background colours are embedded in the rich-text package, and the
               // same overrides are passed to Draw.
               string toDraw = RichTextHandler.ReplaceUniccode( MakeRichText( e.Item.Text, selectedObjectColor.Color, selectedObjectBackgroundColor.Color ) );

               RichTextHandler.Draw(  e.Graphics, 
                                      pnt, 
                                      toDraw, 
                                      0, 
                                      selectedObjectColor, 
                                      selectedObjectBackgroundColor, 
                                      Rectangle.Empty, 
                                      RichTextProcessingStates.None, 
                                      Font);
            }
            finally
            {
               e.Graphics.Restore( savedState );
            }

            // While the list holds focus, it goes to the embedded checkbox of the focused row when
            // that row is painted.
            if ( CheckBoxes && ContainsFocus && e.Item.Focused )
            {
               item.CheckBox.Focus();
            }
         }
         else
         {
            // A black line across the middle of the row; for a row from y 20 to 36 it is drawn at
            // y 28.
            e.Graphics.DrawLine( Pens.Black,  new Point( e.Bounds.Left,  e.Bounds.Top + ( e.Bounds.Bottom - e.Bounds.Top ) / 2 ),
                                              new Point( e.Bounds.Right, e.Bounds.Top + ( e.Bounds.Bottom - e.Bounds.Top ) / 2 ) );
         }
      }

      /// <summary>
      /// Wraps the row text with the list's font settings, the variable font table and a colour
      /// table of an initial black entry, then the text colour and the background colour.
      /// </summary>
      private string MakeRichText( string text, Color textColor, Color backgroundColor )
      {
         return RichTextHandler.MakeRichTextPackage( text, 
                                                    new FontSettings(Font), 
                                                    VariablesFontHelper.GetVariableFontTable(Font), 
                                                    RichTextHandler.MakeColorTableString( new [] 
                                                                                       { 
                                                                                          textColor, 
                                                                                          backgroundColor
                                                                                       }, 
                                                                                       AddInitialBlackEntry.Yes ));
      }

      protected override void OnSizeChanged( EventArgs e )
      {
         // The column fills the width minus a vertical scrollbar's width and 4 pixels; a 300-pixel
         // control with a 17-pixel scrollbar gives a 279-pixel column.
         _columnHeaderVariables.Width = Width - SystemInformation.VerticalScrollBarWidth - 4;
         base.OnSizeChanged( e );
      }

      #endregion Methods

      #region Static Methods (3)

      /// <summary>
      /// Builds the wrappers with MakeList, then sorts them in place with VariableWrapperComparer,
      /// which defers to each wrapper's CompareTo.
      /// </summary>
      public static List<VariableWrapper> GetSortedList( VariableDisplayCollection  availableVariables, 
                                                         IVariablePreferences       preferences,
                                                         VariableOverride           variableOverride,
                                                         bool                       includeUnits,
                                                         string                     nameFormatWithSymbol,
                                                      string                     nameFormatWithoutSymbol )
      {
         List<VariableWrapper> variables = MakeList( availableVariables, preferences, variableOverride, includeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
         variables.Sort( new VariableWrapperComparer());

         return variables;
      }

      /// <summary>
      /// Wraps each non-null variable with the given preferences, override, units flag and both
      /// name formats; null entries are skipped, so the result can be shorter than the input.
      /// </summary>
      public static List<VariableWrapper> MakeList( VariableDisplayCollection  availableVariables, 
                                                    IVariablePreferences       preferences,
                                                    VariableOverride           variableOverride,
                                                    bool                       includeUnits,
                                                    string                     nameFormatWithSymbol,
                                                      string                     nameFormatWithoutSymbol )
      {
         List<VariableWrapper> variables = new List<VariableWrapper>();

         foreach ( IVariableDisplay variable in availableVariables )
         {
            if ( variable != null )
            {
               VariableWrapper variableToAdd = new VariableWrapper( variable, preferences, variableOverride, includeUnits ) 
                                                { 
                                                   NameFormatWithSymbol    = nameFormatWithSymbol,
                                                   NameFormatWithoutSymbol = nameFormatWithoutSymbol
                                                };
               variables.Add( variableToAdd );
            }
         }

         return variables;
      }

      /// <summary>
      /// Runs when a connected row reports a check change: it raises the list's ItemChecked and
      /// then VariableCheckedChanged with the row's variable and current Checked value. The second
      /// event is skipped when the item is not a variable row or has no wrapper.
      /// </summary>
      private void ListItemItemChecked(object sender, ItemCheckedEventArgs e)
      {
         //Fire the event to the registered listener
         OnItemChecked(e);

         VariablesListViewItem variableItem = e.Item as VariablesListViewItem;
         if ( ( variableItem != null ) &&
              ( variableItem.Variable != null  ) )
         {
            OnVariableCheckedChanged( new VariableCheckedEventArgs( variableItem.Variable.Variable, variableItem.Checked ) );
         }
      }

      /// <summary>
      /// Hands a list-level check change on to the item, so the item can raise its own ItemChecked
      /// for subscribers such as ListItemItemChecked.
      /// </summary>
      private void VariablesListViewItemChecked( object sender, ItemCheckedEventArgs e )
      {
         VariablesListViewItem variableItem = e.Item as VariablesListViewItem;
         if ( variableItem != null )
         {
            variableItem.OnItemChecked();
         }
      }

      /// <summary>
      /// Returns true when any entry has the same Id as variableToFind; an empty sequence gives
      /// false.
      /// </summary>
      private static bool FindVariable( IVariableDisplay variableToFind, IEnumerable<IVariableDisplay> variables )
      {
         bool variableFound = false;
         foreach ( IVariableDisplay variable in variables )
         {
            if ( variable.Id == variableToFind.Id )
            {
               variableFound = true;
               break;
            }
         }

         return variableFound;
      }
      #endregion Static Methods

      #region Dispose Pattern (3)
      /// <summary>
      /// Drops the wrapper lists on managed disposal only; the finalizer path leaves them as they
      /// are.
      /// </summary>
      protected void DisposeMain( bool disposing )
      {
         if (disposing)
         {
            _standardVariables = null;
            _extendedVariables = null;
            _userVariables     = null;
         }
      }

      /// <summary>
      /// Disposes the container first, then clears this class's lists, then lets the base class
      /// release its own resources.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if ( disposing && components != null )
         {
            components.Dispose();
         }

         DisposeMain( disposing );

         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         components = new Container();
      }
      #endregion Dispose Pattern (2)

   }

   /// <summary>
   /// Orders null before any wrapper and treats two nulls as equal, leaving all other ordering to
   /// VariableWrapper.CompareTo.
   /// </summary>
   public class VariableWrapperComparer : IComparer<VariableWrapper>
   {
      #region Methods (1) 
      // Public Methods (1) 
      public int Compare( VariableWrapper x, VariableWrapper y )
      {
         if ( x == null )
         {
            if ( y == null )
            {
               return 0;
            }
            else
            {
               return -1;
            }
         }
         else if ( y == null )
         {
            return 1;
         }
         else
         {
            return x.CompareTo(y);
         }
      }
      #endregion Methods 
   }

   /// <summary>
   /// Carries the variable and its state for VariableCheckedChanged; ListItemItemChecked fills
   /// Checked from the row's Checked value when the event is raised.
   /// </summary>
   public class VariableCheckedEventArgs : EventArgs
   {
      #region Constructors (1)
      public VariableCheckedEventArgs(IVariableDisplay variable, bool isChecked )
      {
         Variable = variable;
         Checked  = isChecked;
      }
      #endregion Constructors

      #region Properties (2)
      // Read-Only Properties (1) 
      public IVariableDisplay Variable
      {
         get;
         // Only the constructor can set the variable, while Checked stays writable to handlers.
         private set;
      }
      // Read-Write Properties (1) 
      public bool Checked
      {
         get;
         set;
      }
      #endregion Properties
   }
}
