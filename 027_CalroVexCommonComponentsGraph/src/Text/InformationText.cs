using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Graph.Properties;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.Graph.Text
{
    /// <summary>
    /// Represents the footer line of sample information; most properties read through to the
    /// InformationTextDisplay and fall back to empty values when no such display is attached.
    /// </summary>
    [SuppressMessage ("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Temporarily increased to avoid unrelated code analysis.")]
    public class InformationText : TextBaseObject, IInformationText
    {
        #region Public and internal functions

        #region Construction / destruction

        public InformationText (MainGraph mainGraph)
            : base (mainGraph, GraphObjectActions.Select | GraphObjectActions.Dock)
        {
            // Defaults are applied before Text and Visible so that construction and
            // ResetToDefaults share one set of values; a new object starts visible with empty text
            // until the display caches its content.
            SetInformationTextDefaults ();
            this.Text = string.Empty;
            Visible = true;
        }

        /// <summary>
        /// Constructor for fast serialization.
        /// </summary>
        protected InformationText ()
            : base ()
        {
        }

        #endregion Construction / destruction

        #region Common GraphObject members

        [Browsable (false)]
        public override GraphObjectType ObjectType
        {
            get
            {
                return GraphObjectType.InformationText;
            }
        }

        [Browsable (false)]
        public override DrawingPart ObjectDrawingPart
        {
            get { return DrawingPart.Footer; }
        }

        public override string ObjectName
        {
            // The name shown for the object changes when a double-click action is available, so it
            // depends on the current display state rather than being fixed.
            get { return this.ToggleActionEnabled ? Graph.Properties.Resources.InformationText_ObjectName_Information_Text_Clickable : Graph.Properties.Resources.InformationText_ObjectName_Information_Text; }
        }

        #endregion Common GraphObject members

        #region Public Properties

        /// <summary>
        /// Whether this InformationText will perform an action if it is double-clicked.
        /// Added to provide some access to MainGraphDisplay for MainGraph.
        /// </summary>
        [Browsable (false)]
        public bool ToggleActionEnabled
        {
            get
            {
                bool isEnabled = false;

                // Double-click actions count only when the owning control allows double-click
                // selection; without a parent or control the result is always false.
                if ((this.Parent != null) && (this.Parent.ParentControl != null) && this.Parent.ParentControl.WhatCanBeSelected.Enabled (DrawingPart.AllowDoubleClick))
                {
                    InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;
                    if (itd != null)
                    {
                        isEnabled = itd.ToggleActionEnabled;
                    }
                }

                return isEnabled;
            }
        }

        /// <summary>
        /// Gets the associated variable id of the item.
        /// </summary>
        /// <value>
        /// The associated variable id.
        /// </value>
        [Browsable (false)]
        public Guid AssociatedVariableId
        {
            get
            {
                InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;

                // Guid.Empty is returned whenever the display object is missing or of another
                // type, so callers must treat Guid.Empty as "no variable".
                return itd != null ? itd.AssociatedVariableId : Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the associated variable relationship of the item.
        /// </summary>
        /// <value>
        /// The associated variable relationship.
        /// </value>
        [Browsable (false)]
        public Guid AssociatedVariableRelationship
        {
            get
            {
                InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;

                return itd != null ? itd.AssociatedVariableRelationship : Guid.Empty;
            }
        }

        /// <summary>
        /// Message to display when the user double-clicks to start an Analyses removal.
        /// </summary>
        [Browsable (false)]
        public string AnalysesRemoveWarning
        {
            get
            {
                InformationTextItem itemValue = GetInformationTextItem ();

                // Only the first item supplies the warning text; an empty string means no item or
                // no removal action is configured.
                return itemValue != null ? itemValue.AnalysesRemoveWarning : string.Empty;
            }
        }

        /// <summary>
        /// Title for the message box displayed when the user double-clicks to start an Analyses removal.
        /// </summary>
        [Browsable (false)]
        public string AnalysesRemoveTitle
        {
            get
            {
                InformationTextItem itemValue = GetInformationTextItem ();

                return itemValue != null ? itemValue.AnalysesRemoveTitle : string.Empty;
            }
        }

        /// <summary>
        /// Gets the ScalarId of the item.
        /// </summary>
        /// <value>
        /// The sample scalar id.
        /// </value>
        [Browsable (false)]
        public Guid SampleScalarId
        {
            get
            {
                InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;

                return itd != null ? itd.SampleScalarId : Guid.Empty;
            }
        }

        #endregion Public Properties

        #region Public functions

        /// <summary>
        /// Forces the update.
        /// </summary>
        public void ForceUpdate ()
        {
            InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;

            if (itd != null)
            {
                // The display cache must be cleared before repositioning, otherwise the old cached
                // size would be reused for the new text.
                itd.ClearCache ();
                // Parent is not checked for null here, so this must only run once the object is
                // attached to a graph.
                this.Parent.ForceReposition (Interfaces.ForceUpdate.Yes);
            }
        }

        /// <summary>
        /// Sets the text to require a recalculation in case the text is now longer or shorter.
        /// </summary>
        /// <param name="text"></param>
        public void SetText (string text)
        {
            // Null is rejected; an empty string is the only way to clear the text and also hides
            // the object.
            CheckParameter.ForNull (text, null);

            // Settings-changed notifications are suppressed while text and visibility change,
            // because this is called during caching and a notification would trigger another
            // redraw and recache.
            IgnoreSettingsChanged = true;
            this.Text = text;
            // Visibility follows the text: the line is hidden exactly when there is nothing to
            // show.
            Visible = !string.IsNullOrEmpty (text);
            IgnoreSettingsChanged = false;
        }

        #endregion Public functions

        #region Public overridden functions

        /// <summary>
        /// Handles a command passed by a control.
        /// </summary>
        /// <param name="mi">The menu item which is describing a commmand to do.</param>
        /// <param name="selection">The current selection (can be an empty collection, but never null).</param>
        public override bool HandleCommand (MenuItemWrapper mi, IGraphSelectionCollection selection)
        {
            CheckParameter.ForNull (mi, null);

            bool handled = true;

            // Only the information text action is handled here; every other command falls through
            // to the base class.
            string cmd = mi.MenuCmd;
            switch (cmd)
            {
                case "InformationTextAction":
                    PerformInformationTextAction ();
                    break;

                default:
                    handled = false;
                    break;
            }

            if (!handled)
            {
                handled = base.HandleCommand (mi, selection);
            }

            return handled;
        }

        /// <summary>
        /// Performs whatever action the InformationText should perform.
        /// </summary>
        [SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Considered acceptable for complex user interaction.")]
        private void PerformInformationTextAction ()
        {
            InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;
            if (itd != null)
            {
                List<GraphTextItem> items = itd.Items;
                // Every item with a handler is invoked, not just the first, so several handlers
                // can run for one action.
                foreach (GraphTextItem item in items)
                {
                    InformationTextItem itemValue = item as InformationTextItem;
                    if (itemValue != null)
                    {
                        if (itemValue.DoubleClicked != null)
                        {
                            itemValue.DoubleClicked (this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invokes the SettingsChanged event to ensure the display can handle changes in the settings.
        /// This version will check if IgnoreSettingsChanged is false.
        /// </summary>
        /// <param name="e">A settings changed event args, defining what has changed.</param>
        protected override void OnSettingsChanged (ObjectSettingsEventArgs e)
        {
            // While IgnoreSettingsChanged is set, SetText changes no display state through
            // notifications.
            if (!IgnoreSettingsChanged)
            {
                base.OnSettingsChanged (e);
            }
        }

        #endregion Public overridden functions

        /// <summary>
        /// Gets a value indicating whether a scalar ID is enabled to be displayed.
        /// This might be used to hide a scalar or show it in a special situation.
        /// </summary>
        /// <param name="scalarId">The scalar property ID.</param>
        /// <returns>Whether the ID is allowed to be displayed in the object.</returns>
        [SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Temporarily considered acceptable.")]
        internal bool IsScalarDisplayed(Guid scalarId)
        {
            bool isDisplayed = false;

            InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;
            if (itd != null)
            {
                List<GraphTextItem> items = itd.Items;

                // Guid.Empty is never reported as displayed, even if an item carries it.
                if ((scalarId != Guid.Empty) && (items != null) && (items.Count > 0)) 
                {
                    foreach (GraphTextItem item in items)
                    {
                        if (item.Id == scalarId)
                        {
                            isDisplayed = true;
                            break;
                        }
                    }
                }
            }                    

            return isDisplayed;
        }

        #region Serialization

        /// <summary>Identifier of this type registered with DynamicType for serialization.</summary>
        public short ObjectTypeId
        {
            // This id is written into the stream by Write and checked by the read helper, so it
            // must stay unchanged for saved graphs to load.
            get { return 8756; }
        }

        private bool FastReadContent (BinaryReader reader, IFastSerializationLog log, object o)
        {
            return base.Read (reader, log, o);
        }

        private void FastWriteContent (IWriter writer, EntityId entityId, object context)
        {
            base.Write (writer, context, new EntityId?(entityId));
        }

        #region Versioning

        /// <summary>Serialization version.</summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Version information for this object for purposes of serialization.
        /// </summary>
        [Browsable (false)]
        public byte Version
        {
            // Raising SerializationVersion changes what PreRead accepts; older streams rely on the
            // read path handling their version.
            get { return (byte) SerializationVersion; }
        }

        #endregion Versioning

        /// <summary>
        /// Reads the data from the passed in reader.  
        /// </summary>
        /// <param name="reader">The reader to read the data from.</param>
        /// <param name="log">The deserialization log.</param>
        /// <param name="o">An object to pass onto the delegates (not used)</param>
        /// <returns>Whether or not the version read is supported.</returns>
        public override bool Read (BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2 (this.ObjectTypeId, this.Version, reader, log, this);

            byte version;
            int contentSize;

            // Content is read only if the header's type id and version are accepted; PostRead is
            // then called to finish the read, even if the content read fails.
            bool ok = helper.PreRead (out version, out contentSize);

            if (ok)
            {
                ok = FastReadContent (reader, log, o);
                helper.PostRead ();
            }

            return ok;
        }

        /// <summary>Writes the version of the data to the passed in writer. </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="context">An optional context object.</param>
        /// <param name="entityIdToUse">(optional) If specified, is the entity to use.</param>
        /// <param name="elementKeyword">(optional) If specified, then use the overload that produces
        ///                              KeyValueSetTokens.</param>
        /// <returns>If elementKeyword is null, the ids of the KeyValueSetToken or KeyedCompositeToken that was (or
        ///          will be) produced or null if writing was not completed. If elementKeyword is not null, the id of
        ///          the KeyValueSetToken that was/will be produced.</returns>
        public override EntityId? Write (IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            // The content is written through the base class inside a frame tagged with this type
            // id and version, matching what Read expects.
            return Functions.WriteObject (writer, context, entityIdToUse, this.ObjectTypeId, this.Version, FastWriteContent);
        }

        #endregion Serialization

        #region Private functions

        /// <summary>Resets this object to default/unloaded state.</summary>
        public override void ResetToDefaults ()
        {
            GraphObjectResetEventArgs ea = new GraphObjectResetEventArgs (this);
            // The reset is announced before any values change so the before event sees the old
            // state; the action name is an internal key.
            OnBeforeResetToDefaults (ea, GraphAction.TextSettingsChanged, "InformationText_Reset"); // Do not localize
            base.ResetToDefaults ();
            // The base reset runs first so the information text values override the base defaults.
            SetInformationTextDefaults ();
            OnAfterResetToDefaults (ea);
        }

        /// <summary>
        /// Sets the defaults.  This helper must be called in both the constructor and in ResetToDefaults
        /// to ensure the same values.
        /// </summary>
        [SuppressMessage ("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simplicity seen as primary objective.")]
        private void SetInformationTextDefaults ()
        {
            this.DockWithinArea = true;

            this.BorderStyle = CommonComponents.Graph.BorderStyle.None;
            this.XPosition = XDisplayPosition.Left;
            this.YPosition = YDisplayPosition.Bottom;
            this.Transparency = 0;
            this.TextColor = Color.Black;
            this.BorderColor = Color.DimGray;
        }

        /// <summary>
        /// Returns the object as a non-localizable string.
        /// </summary>
        /// <returns>Object as a non-localizable string.</returns>
        [LocalizableAttribute (false)]
        public override string ToString ()
        {
            return "InformationText";
        }

        /// <summary>
        /// Gets the information text item.
        /// </summary>
        /// <returns></returns>
        private InformationTextItem GetInformationTextItem()
        {
            InformationTextItem itemValue = null;

            InformationTextDisplay itd = this.DisplayObject as InformationTextDisplay;
            if (itd != null)
            {
                List<GraphTextItem> items = itd.Items;
                // Only the first item is used; with no items, null is returned and callers fall
                // back to empty strings.
                if (items.Count > 0)
                {
                    itemValue = items [0] as InformationTextItem;
                }
            }

            return itemValue;
        }

        #endregion Private functions

        #endregion Public and internal functions
    }
}
