using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Text
{
    ///<summary>Text display manager for information text</summary>
    internal class InformationTextDisplay : TextDisplay
    {
        private readonly InformationText _informationText;
        private SizeF _cachedSize;
        private List<GraphFileTextItem> _items;

        /// <summary>
        /// For TDD
        /// </summary>
        protected InformationTextDisplay()
        {
        }

        ///<summary>Constructor</summary>
        ///<param name="parent">Parent to this object</param>
        ///<param name="informationText">Definition</param>
        public InformationTextDisplay( MainGraph parent, InformationText informationText ): base(parent,informationText)
        {
            _informationText = informationText;
        }

        #region Interaction

        /// <summary>
        /// Builds a fresh list on every read, so callers never hold a reference into _items. Before
        /// the first CacheContents or after ClearCache it returns an empty list, never null.
        /// </summary>
        internal List<GraphTextItem> Items
        {
            get
            {
                if(_items!=null)
                {
                    List<GraphTextItem> graphTextItems= new List<GraphTextItem>();
                    foreach(GraphFileTextItem fileTextItem in _items)
                    {
                        graphTextItems.Add(fileTextItem.TextItem);
                    }
                    return graphTextItems;
                }
                else
                {
                    return new List<GraphTextItem>();
                }
            }
        }


        ///<summary>One of the TextItems that is the data source for this information display</summary>
        public Guid SampleScalarId
        {
            get; 
            private set;
        }

        ///<summary>Flags whether or not an action is attached to this text object</summary>
        public bool ToggleActionEnabled
        {
            get; 
            private set;
        }

        ///<summary>Variable associated with the information text item</summary>
        public Guid AssociatedVariableId
        {
            get; 
            private set;
        }

        ///<summary>Relationship of the variable associated with the information text item</summary>
        public Guid AssociatedVariableRelationship
        {
            get; 
            private set;
        }

        #endregion

        #region Overrides

        ///<summary>Clear the cached items (images and strings)</summary>
        public override void ClearCache()
        {
            // SizeF.Empty doubles as "no cached size", which makes GetRequiredSize fall through to
            // the base calculation.
            _cachedSize = SizeF.Empty;
            // Disconnect before dropping _items, so nothing stays attached to items this object no
            // longer tracks.
            DisconnectTextItems();
            _items = null;
            base.ClearCache();
        }

        /// <summary>
        /// Gets the size we would like to be.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="whatToDraw"></param>
        public override SizeF GetRequiredSize( Graphics graphics, IGraphObjectsEnabled whatToDraw )
        {
            // A size that really measures 0 x 0 is indistinguishable from "not cached" and is
            // measured again each time.
            if(_cachedSize!=SizeF.Empty)
            {
                return _cachedSize;
            }

            return base.GetRequiredSize(graphics,whatToDraw);
        }

        ///<summary>Determine the text to display in the information area, and determine the current SampleScalar</summary>
        ///<param name="graphics">GDI+ object (NULL)</param>
        ///<param name="whatToDraw">Settings for drawing</param>
        public override void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            // Must run before the base call, because it sets the definition's text that the base
            // then caches.
            CacheContents();
            base.CacheTextFromUiThread(graphics,whatToDraw);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Called by Draw method to test whether or not to draw this object type at all.
        /// </summary>
        /// <param name="whatToDraw">Settings for drawing.</param>
        /// <returns>True if ok to draw this object type, false if not.</returns>
        protected override bool DoDisplay(IGraphObjectsEnabled whatToDraw)
        {
            // ReSharper disable once JoinNullCheckWithUsage
            CheckParameter.ForNull(whatToDraw, null);

            return (whatToDraw.Enabled(DrawingPart.Footer));
        }

        /// <summary>
        /// Draws selection handles around this object, if it is selected
        /// </summary>
        /// <param name="graphics">Graphics object.</param>
        /// <param name="whatToDraw">Reference graph object.</param>
        protected override void DrawSelectionHandles(Graphics graphics,IGraphObjectsEnabled whatToDraw)
        {
            // Both conditions are required: selection alone does not draw handles when the drawing
            // settings turn them off.
            if (IsSelected && GetDoDrawSelectionHandles(whatToDraw))
            {
                // Find out where the bounding box is
                RectangleF boundingBox = Location;
                // The handle size is read once for the four corner handles; the default handles
                // fetch it again on their own.
                SizeF handleSize = GetHandleSize();

                // Draw default selection handles
                DrawSelectionHandles(graphics, Location, GetHandleSize(), CanMove, CanSize);

                // Draw 1 pixel wide solid gray handles at the corners
                DrawSelectionHandle(graphics, new PointF(boundingBox.X, boundingBox.Y), handleSize, 1, Brushes.Gray, Pens.Gray);
                DrawSelectionHandle(graphics, new PointF(boundingBox.X, boundingBox.Y + boundingBox.Height), handleSize, 1, Brushes.Gray, Pens.Gray);
                DrawSelectionHandle(graphics, new PointF(boundingBox.X + boundingBox.Width, boundingBox.Y), handleSize, 1, Brushes.Gray, Pens.Gray);
                DrawSelectionHandle(graphics, new PointF(boundingBox.X + boundingBox.Width, boundingBox.Y + boundingBox.Height), handleSize, 1, Brushes.Gray, Pens.Gray);
            }
        }

        #endregion

        #region Collapse the information area if we are looking at multiple samples

        /// <summary>
        /// Refreshes _items from the parent, works out the text to show, and records the settings
        /// that double-click uses. With no items the text becomes empty, which clears the line.
        /// </summary>
        private void CacheContents()
        {
            CheckParameter.ForNull(Parent, null);
            string text = string.Empty;

            // Replaces the previous list outright, so ClearCache is not needed first.
            _items = Parent.GetInformationTextItems();
            if (_items != null && _items.Count > 0)
            {
                ConnectTextItems();
                int fileCount = Parent.StandardFileCount;
                // Provisional value only: RememberSettings below resets it and sets it again from
                // the first item only when that item is an InformationTextItem.
                SampleScalarId = _items[0].TextItem.Id;
                // The first item's value stands for all of them; GetDoShowInformationText allows
                // it only when every file shows the same item with the same formatted value.
                if(GetDoShowInformationText())
                {
                    // we may want to alter the string here if reporting as $, log, $/mg, etc...
                    text = GetInformationTextValue(_items[0]); 
                }
            }

            // cache our settings for MouseDoubleClick
            RememberSettings();

            // Set text (clears cached items also, so must be last)
            bool hasChanged = String.CompareOrdinal(_informationText.Text,text)!=0;

            // update the actual information text object
            _informationText.SetText(text);

            // Must trigger a resize so that the text can appear
            if(hasChanged)
            {
                // Resize and redraw only on an actual text change. Comparison is ordinal, so a
                // change in case alone still counts.
                _informationText.RequiresResize = true;
                _informationText.ForceUpdate();
            }
        }

        /// <summary>
        /// Resets every remembered value first, so an empty or non-information first item leaves no
        /// stale ids or action flag from an earlier pass.
        /// </summary>
        private void RememberSettings()
        {
            SampleScalarId = Guid.Empty;
            AssociatedVariableId = Guid.Empty;
            AssociatedVariableRelationship = Guid.Empty;
            ToggleActionEnabled = false;

            // The ids come from the first item only, while the action flag looks at every item.
            // The flag can therefore be true even when the first item has no handler, and
            // OnMouseDoubleClick then does nothing.
            if (_items != null && _items.Count > 0)
            {
                // remember the sample scalar that we're flagging
                InformationTextItem informationTextItem = _items[0].TextItem as InformationTextItem;
                if(informationTextItem!=null)
                {
                    SampleScalarId = informationTextItem.Id;
                    AssociatedVariableId = informationTextItem.AssociatedVariableId;
                    AssociatedVariableRelationship = informationTextItem.AssociatedVariableRelationship;
                }

                // toggleAction is allowed if at least one item has a double-click handler
                bool hasToggleAction = false;
                foreach(GraphFileTextItem itemInfo in _items)
                {
                    informationTextItem = itemInfo.TextItem as InformationTextItem;
                    // ReSharper disable once JoinNullCheckWithUsage
                    if(informationTextItem!=null)
                    {
                        // ReSharper disable once UseNullPropagation
                        if(informationTextItem.DoubleClicked!=null)
                        {
                            hasToggleAction = true;
                            break;
                        }
                    }
                }

                // all done...remember it
                ToggleActionEnabled = hasToggleAction;
            }
        }

        ///<summary>Gets the formatted information text for the given item</summary>
        /// <returns>string</returns>
        private string GetInformationTextValue(GraphFileTextItem item)
        {
            // Empty when the parent finds no scalar for the item.
            string text=string.Empty;

            Scalar scalar = Parent.GetInformationScalar(item);


            if (scalar != null)
            {
                // String-stored scalars skip variable formatting completely, even when they are
                // linked to a variable.
                if(scalar.StorageType!=ValueStorageType.String)
                {
                    if(scalar.VariableId != Guid.Empty)
                    {
                        // Need to check if the scalar is linked to a double variable, so we can now format in the variables format
                        // This is our new system.  The old system is that all scalars are assumed to be Units.mg
                        IVariableDisplay variableDisplay = VariablesManager.Instance.FindVariable(scalar.VariableId);
                        if(variableDisplay!=null)
                        {
                            // Formats the double value with the variable's own rules and the graph
                            // control's preferences. A variable id the manager cannot find falls
                            // back to the raw string.
                            text = variableDisplay.Format(scalar.GetDouble(), Parent.ParentControl.Preferences);
                        }
                        else
                        {
                            text = scalar.GetString();
                        }
                    }
                    else
                    {
                        // Old system -- all scalars are mg!
                        text = scalar.GetString();
                    }
                }
                else
                {
                    // Not formattable in terms of variables...so just use it as a string!
                    text = scalar.GetString();
                }
            }

            return text;
        }


        ///<summary>Determine whether the information text may be shown</summary>
        private bool GetDoShowInformationText()
        {
            // Determine if we can show the information text
            bool showInformation = false;
            // Shown in two cases: only one file is displayed, or every displayed file gives an
            // item with the same id and the same formatted text. With 3 files, 3 items and all
            // reading "5.0 mg", it is shown. If the item count differs from the file count, it is
            // hidden.
            if(_items!=null && _items.Count>0)
            {
                int fileCount = Parent.StandardFileCount;
                GraphFileTextItem item = _items[0];
                // Both WhenToShow flags lead into the same test here; neither flag is checked on
                // its own.
                if((item.TextItem.WhenToShow&(TextItemWhenToShow.WhenOnlyOneFileIsDisplayed|TextItemWhenToShow.WhenAllDisplayedFilesMatch))!=0)
                {
                    if (fileCount == 1)
                    {
                        showInformation = true;
                    }
                    else
                    {
                        if(_items.Count == fileCount)
                        {
                            bool hasMatchingItems = true;
                            // Compares formatted strings rather than raw values, so values that
                            // format to the same text count as matching.
                            string textFromFirstItem=GetInformationTextValue(_items[0]);
                            for(int ii=1;ii<_items.Count;ii++)
                            {
                                if(_items[ii].TextItem.Id == _items[0].TextItem.Id)
                                {
                                    string subsequentTextValue=GetInformationTextValue(_items[ii]);
                                    // Culture-sensitive comparison, unlike the ordinal change
                                    // check in CacheContents.
                                    if(String.Compare(subsequentTextValue,textFromFirstItem)!=0)
                                    {
                                        hasMatchingItems = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    hasMatchingItems = false;
                                    break;
                                }
                            }
                            showInformation = hasMatchingItems;
                        }
                    }
                }
            }
            return showInformation;
        }

        #endregion

        #region Transforming MouseDoubleClick into an Action

        /// <summary>
        /// Mouse was double-clicked; used to trigger actions.
        /// </summary>
        /// <param name="e">Event arguments from the event.</param>
        /// <param name="mainGraphDisplay">Our display object.</param>
        /// <param name="actionRequired">Set to action to perform, if any.</param>
        public override void OnMouseDoubleClick( MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired)
        {
            CheckParameter.ForNull(e, null);
            CheckParameter.ForNull(mainGraphDisplay, null);

            // Forward the double click, if this is an informationTextObject with an associated informationTextItem
            if(_items!=null && _items.Count>0)
            {
                // ReSharper disable once UsePatternMatching
                InformationTextItem informationTextItem = _items[0].TextItem as InformationTextItem;
                if (informationTextItem!=null)
                {
                    if(informationTextItem.DoubleClicked!=null)
                    {
                        // An application that accepts commands gets a generic
                        // "InformationTextAction" command instead of the item's handler. The
                        // handler is called directly only when no consumer is present.
                        if (MainApp.App is ICmdConsumer)
                        {
                            (MainApp.App as ICmdConsumer).HandleCmd(
                                new MenuItemWrapper("InformationTextAction"));
                        }
                        else
                        {
                            informationTextItem.DoubleClicked(this,EventArgs.Empty);
                        }
                    }
                }
            }

            // This object never asks the caller to perform an action; any action goes through the
            // command or the handler above.
            actionRequired = null;
        }
        #endregion

        #region Event Handlers

        void ConnectTextItems()
        {
        }

        private void DisconnectTextItems()
        {
        }

        /// <summary>_scalarsToDisplay items have an updated value</summary>
        private void Results_Changed(Object sender, MultipleEventArgs e)
        {
            // Only the latest scalar-change event in the batch is examined, and only the first
            // item's id is matched. Changes to other items do not force a redraw.
            ScalarChangedEventArgs scalarChangedEventArgs = e.GetLastOccurrence(1) as ScalarChangedEventArgs;
            if (scalarChangedEventArgs != null)
            {
                if (_items != null && _items.Count > 0)
                {
                    Guid id = _items[0].TextItem.Id;
                    if (id == scalarChangedEventArgs.ScalarId)
                    {
                        (Definition as InformationText).ForceUpdate();
                    }
                }
            }
        }
        #endregion Event Handlers


        #region Dispose

        /// <summary>
        /// Disposes of various objects used by this display object, as defined by the base object.
        /// </summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // Runs before base disposal, while this object's state is still available.
            DisconnectTextItems();
            base.Dispose(isDisposing);
        }

        #endregion
    }
}
