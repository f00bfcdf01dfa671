namespace CalroVex.CommonComponents.Graph
{
	#region Using directives.

	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.IO;

	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.General.FastSerialization;                                                                               
	using CalroVex.CommonComponents.Graph.Interfaces;
	using CalroVex.CommonComponents.Graph.Properties;
	using CalroVex.CommonComponents.Graph.Text;
	using CalroVex.CommonComponents.Graph.PropertyHandling;
	using CalroVex.Utils;
	using CalroVex.Utils.PropertyHandling;

	using CalroVex.Common.LegacyTriFileFormat;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

	#endregion

	/// <summary>
	/// Base class for all graph objects with a border.
	/// </summary>
	[TypeConverter( typeof( GraphPropertiesTypeConverter ) )]
	public abstract class BorderedGraphObject : GraphBaseObject, IVersionable, IBorderedGraphObject
	{

		#region Fields

		// file version
		private const int SerializationVersion	= 1;

		// Object needs to be initialized with ShadowStyle.None!! Otherwise FromXml gets confused.
		private BorderSettings _borderSettings = new BorderSettings( BorderStyle.None, Color.Black );
		#endregion

		#region Constructors and Destructors.

		/// <summary>
		/// Border settings start as no border in black.
		/// </summary>
		protected BorderedGraphObject( GraphObjectActions actionType ) : base( actionType )
		{
		}

		protected BorderedGraphObject( MainGraph parent, GraphObjectActions actionType ) : base( parent, actionType )
		{
		}

		protected BorderedGraphObject( MainGraph parent, GraphObjectActions actionType, bool visible ) : base( parent, actionType, visible )
		{
		}

		#endregion

		#region Public Properties

		#region XML Properties

		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[PropertyOrder( 0 )]
		[RefreshProperties( RefreshProperties.All )]
		public BorderStyle BorderStyle
		{
			get
			{
				return _borderSettings.BorderStyle;
			}
			set
			{
				// The equality guard keeps a no-op assignment from creating an undo entry or
				// raising a settings change.
				if ( _borderSettings.BorderStyle != value )
				{
					// Start must run before the field changes and Complete after it, so the undo
					// command brackets the edit.
					GraphCommand command = StartChangeBorderSettings( "BorderStyle" );
					_borderSettings.BorderStyle = value;

					// The style changes the space the border takes, so the owner is resized;
					// colour changes below pass No.
					CompleteChangeBorderSettings( command, ObjectNeedsResizing.Yes, BorderPropertyType.Style );
				}
			}
		}

		#endregion

		[Browsable( false )]
		public bool AnyBorder
		{
			get
			{
				return _borderSettings.AnyBorder;
			}
		}

		#region Border and Shadow element properties

		/// <summary>
		/// Border color.
		/// </summary>
		/// <value>The border color.</value>
		[Browsable( false )]
		public Color BorderColor
		{
			get
			{
				return _borderSettings.BorderColor;
			}
			set
			{
				if ( _borderSettings.BorderColor != value )
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderColorProperty" );
					_borderSettings.BorderColor = value;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Other );
				}
			}
		}
		/// <summary>
		/// Secondary border color. 
		/// </summary>
		/// <value>The border color.</value>
		[Browsable( false )]
		public Color BorderColor2
		{
			get
			{
				return _borderSettings.BorderColor2;
			}
			set
			{
				if ( _borderSettings.BorderColor2 != value )
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderColor2Property" );
					_borderSettings.BorderColor2 = value;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Other );
				}
			}
		}

		/// <summary>
		/// Border background color.
		/// </summary>
		/// <value>The border background color.</value>
		[Browsable( false )]
		public Color BorderBackgroundColor
		{
			get
			{
				return GetActualBackgroundColor();
			}
			// This setter has no equality check, so every assignment records undo, raises a change
			// and calls OnBackgroundColorChanged.
			set
			{
				// Undo
				GraphCommand command = StartChangeBorderSettings( "BorderBackgroundColorProperty" );
				_borderSettings.BackgroundColor = value;

				CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.BackgroundColor );
				OnBackgroundColorChanged();
			}
		}
		/// <summary>
		/// Border color.
		/// </summary>
		/// <value>The border color.</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[PropertyOrder( 1 )]
		[DynamicAttributesProvider( "BorderAttributesProvider" )]
		public TAColorProperty BorderColorProperty
		{
			get
			{
				return new TAColorProperty( _borderSettings.BorderColor );
			}
			set
			{
				if ( _borderSettings.BorderColor != value.Color )
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderColorProperty" );
					_borderSettings.BorderColor = value.Color;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Other );
				}
			}
		}
		/// <summary>
		/// Secondary border color.
		/// </summary>
		/// <value>The border color.</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[PropertyOrder( 5 )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		public TAColorProperty BorderColor2Property
		{
			get
			{
				return new TAColorProperty( _borderSettings.BorderColor2 );
			}
			set
			{
				if ( _borderSettings.BorderColor2 != value.Color )
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderColor2Property" );

					_borderSettings.BorderColor2 = value.Color;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Other );
				}
			}
		}

		/// <summary>
		/// Border background color.
		/// </summary>
		/// <value>The border background color.</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[PropertyOrder( 2 )]
		[DynamicAttributesProvider( "BorderAttributesProvider" )]
		public TAColorProperty BorderBackgroundColorProperty
		{
			get
			{
				return new TAColorProperty( this.GetActualBackgroundColor() );
			}
			set
			{
				// Compares with the stored colour, not the displayed one: when the stored colour
				// is Empty and the parent colour is assigned, a change is still recorded and the
				// colour becomes explicit.
				if ( _borderSettings.BackgroundColor != value.Color) 
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderBackgroundColorProperty" );

					_borderSettings.BackgroundColor = value.Color;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.BackgroundColor );
					OnBackgroundColorChanged();
				}
			}
		}

		/// <summary>
		/// Transparency.
		/// </summary>
		/// <value>The transparency</value>
		[Browsable( false )]
		public int Transparency // in the UI the transparency is now handled as part of the border property.
		{
			get
			{
				return _borderSettings.Transparency;
			}
			set
			{
				// No range check, undo or change event; the checked path is
				// BorderTransparencyProperty.
				_borderSettings.Transparency = value ;
			}
		}

		/// <summary>
		/// Transparency.
		/// </summary>
		/// <value>The transparency</value>
		[Browsable( false )]
		public int BorderTransparencyProperty
		{
			get
			{
				return _borderSettings.Transparency;
			}
			set
			{
				// Validation comes before the equality test, so an out-of-range value throws even
				// if nothing would change.
				if ( TAColor.IsValidTransparency( value ) == false )
				{
					throw new PropertyValueOutOfRangeException( "value", value, Resources.Transparency_OutOfRange, Resources.BorderedGraphObject_Title );
				}

				if ( _borderSettings.Transparency != value )
				{
					// Undo
					GraphCommand command = this.StartChangeBorderSettings( "BorderTransparencyProperty" );
					_borderSettings.Transparency = value;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Transparency );
				}
			}
		}

		/// <summary>
		/// The kind of shadow (flat, 3D, none).
		/// </summary>
		/// <value>The type of the shadow.</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[PropertyOrder( 4 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "BorderAttributesProvider" )]
		public ExpandedShadowStyle BorderShadowStyleProperty
		{
			get
			{
				// The casts between ShadowStyle and ExpandedShadowStyle rely on the two enums
				// sharing numeric values.
				return (ExpandedShadowStyle)_borderSettings.ShadowStyle;
			}
			set
			{
				if ( _borderSettings.ShadowStyle != (ShadowStyle)value)
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderShadowStyleProperty" );

					_borderSettings.ShadowStyle = (ShadowStyle)value;

					// A shadow adds to the object's footprint, so changing the style requires a
					// resize.
					CompleteChangeBorderSettings( command, ObjectNeedsResizing.Yes, BorderPropertyType.Other );
				}
			}
		}

		[Browsable(false)]
		public ShadowStyle ShadowStyle
		{
			get
			{
				return _borderSettings.ShadowStyle;
			}
			set
			{
				_borderSettings.ShadowStyle = value ;
			}
		}

		/// <summary>
		/// Shadow width.
		/// </summary>
		/// <value>Width of shadow.</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		[PropertyOrder( 6 )]
		public int BorderShadowWidthProperty
		{
			get
			{
				return _borderSettings.ShadowWidth;
			}
			set
			{
				// Zero is accepted and means no shadow width; only negatives are rejected.
				if ( value < 0 )
				{
					throw new PropertyValueOutOfRangeException( "value", value, Resources.ShadowWidth_OutOfRange, Resources.BorderedGraphObject_Title );
				}

				if ( _borderSettings.ShadowWidth != value )
				{
					// Undo
					GraphCommand command = this.StartChangeBorderSettings( "BorderShadowWidthProperty" );
					_borderSettings.ShadowWidth = value;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.Yes, BorderPropertyType.Other );
				}
			}
		}

		/// <summary>
		/// Shadow depth.
		/// </summary>
		/// <value>The shadow depth.</value>
		[Browsable( false )]
		public int ShadowWidth
		{
			get
			{
				return _borderSettings.ShadowWidth;
			}
			set
			{
				_borderSettings.ShadowWidth = value;
			}
		}

		/// <summary>
		/// Shadow transparency.
		/// </summary>
		/// <value>The transparency</value>
		[LocalizedCategory( "Border_Category", CategoryOrder = 8 )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		[PropertyOrder( 7 )]
		public int BorderShadowTransparencyProperty
		{
			get
			{
				return _borderSettings.ShadowTransparency;
			}
			set
			{
				if ( TAColor.IsValidTransparency( value ) == false )
				{
					throw new PropertyValueOutOfRangeException( "value", value, Resources.Transparency_OutOfRange, Resources.BorderedGraphObject_Title );
				}

				if ( _borderSettings.ShadowTransparency != value )
				{
					// Undo
					GraphCommand command = StartChangeBorderSettings( "BorderShadowTransparencyProperty" );
					_borderSettings.ShadowTransparency = value;

					CompleteChangeBorderSettings( command, ObjectNeedsResizing.No, BorderPropertyType.Transparency );
				}
			}
		}

		/// <summary>
		/// Shadow transparency.
		/// </summary>
		/// <value>The transparency</value>
		[Browsable( false )]
		public int ShadowTransparency
		{
			get
			{
				return _borderSettings.ShadowTransparency;
			}
			set
			{
				_borderSettings.ShadowTransparency = value;
			}
		}

		/// <summary>
		/// Not exposed Border properties.
		/// </summary>
		/// <value>The border settings.</value>
		[Browsable( false )]
		public BorderSettings BorderSettings
		{
			get
			{
				return _borderSettings;
			}
			set
			{
				// The whole settings object is replaced without undo; the background comparison
				// must be made before the assignment, after which both sides are the same.
				if ( _borderSettings != value )
				{
					// check if we have to notify the background that we changed
					bool notifyBackground = _borderSettings.BackgroundColor != value.BackgroundColor;

					_borderSettings = value;

					// Always asks for a resize, since any border part may have changed.
					OnSettingsChanged( new ObjectSettingsEventArgs( ObjectNeedsResizing.Yes) );

					if ( notifyBackground )
					{
						OnBackgroundColorChanged();
					}
				}
			}
		}


		#endregion

		#endregion

		#region Public Methods
		/// <summary>
		/// Description of "Text selection" menu option.
		/// </summary>
		/// <value>Description of "Text selection" menu option.</value>
		protected virtual string ItemTextSelection
		{
			get
			{
				return Resources.TextSelectionToolTipName;
			}
		}

		/// <summary>
		/// Description of "All text" menu option.
		/// </summary>
		/// <value>Description of the "All text" menu option.</value>
		protected virtual string ItemAllText
		{
			get
			{
				return Resources.AllTextToolTipName;
			}
		}


		/// <summary>
		/// True when command is backgroundcolor or textcolor
		/// </summary>
		/// <value></value>
		[Browsable( false )]
		public bool ChangingColor
		{
			get;
			protected set;
		}

		public	override SizeF GetRequiredSize( Graphics graphics, IGraphObjectsEnabled whatToDraw )
		{
			return SizeF.Empty;
		}

		public virtual Color GetActualBackgroundColor()
		{
			// if tiger.controlColors are set, we get here a possibly wrong background color:
			// we might get SystemColors.Control instead of SystemColors.Window (e.g. when outside a text block)
			if ( _borderSettings.BackgroundColor != Color.Empty )
			{
				return _borderSettings.BackgroundColor;
			}
			else
			{
				return ( Parent != null ) ? Parent.BackgroundColor1 : SystemColors.Window;
			}
		}

		public override void LoadMemento( Stream stream )
		{
			base.LoadMemento( stream );
			// A restored state may carry different border or shadow sizes, so the position is
			// recomputed.
			ForceReposition();
		}

		public void ShadowAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Shadow properties are shown in the grid only when there is both a border and a
			// shadow.
			attributes.IsBrowsable = this.BorderStyle != BorderStyle.None && this.ShadowStyle != ShadowStyle.None;
		}

		public void BorderAttributesProvider( PropertyDescriptionAttributes attributes )
		{			
			attributes.IsBrowsable = this.BorderStyle != BorderStyle.None;
		}

		public override void CopyDefaults( GraphBaseObject defaultObject )
		{
			// Defaults of another object type are ignored entirely, including the base part.
			if ( (defaultObject is BorderedGraphObject) == false )
			{
				return;
			}

			// Assigned through the property so change and background notifications fire.
			this.BorderSettings = ( defaultObject as BorderedGraphObject ).BorderSettings;
			base.CopyDefaults( defaultObject as BorderedGraphObject );
		}

		/// <summary>
		/// Restores its properties to defaults. 
		/// Is used internally after On(Before/After)ResetToDefaults.
		/// </summary>
		public override void ResetToDefaults()
		{
			//--- notify the DisplayObject(!) that Border options will change (will change the displayed graphics -> need containing banners to resize)
			GraphObjectResetEventArgs e = new GraphObjectResetEventArgs(this);
			// The before-notification must precede the reset so the display object can prepare its
			// containers; the same event args are passed to the after-notification.
			OnBeforeResetToDefaults( e, GraphAction.BorderSettingsChanged, "BorderReset" );
			//---

			base.ResetToDefaults();
			// important for the examples to have "ShadowStyle=None" and not "2D/None"!!
			_borderSettings = new BorderSettings( BorderStyle.None, Color.Black ) ;
			
			//--- notify the DisplayObject(!) that Border options have been changed:
			OnAfterResetToDefaults( e );
			//---
		}

		/// <summary>
		/// Returns if a configuration command gives a preview before it is executed.
		/// </summary>
		/// <param name="command">Configuration command.</param>
		/// <param name="selection">Current selection.</param>
		/// <returns>True if the configuration command gives a preview, otherwise false.</returns>
		public override bool IsCommandPreviewable( string command, IGraphSelectionCollection selection )
		{
			bool retVal = false;
			switch ( command )
			{
				case "BackgroundColorPicker":
					retVal = true;
					break;
				default:
					break;
			}

			// Commands not handled here fall through to the base class.
			if ( retVal == false )
			{
				retVal = base.IsCommandPreviewable( command, selection );
			}
			return retVal;
		}

		/// <summary>
		/// Tweak menu options, e.g check if an option has to be checked.
		/// </summary>
		/// <param name="mi">Menu item to be tweaked.</param>
		/// <param name="selection">Current selection.</param>
		/// <returns>True if this graph object handles context menu, otherwise false.</returns>
		public override bool TweakMenuItem( MenuItemWrapper mi, IGraphSelectionCollection selection )
		{
			bool retVal = false;
			switch ( mi.MenuCmd )
			{
				case "BackgroundColor":
				case "BackgroundColorPicker":
					if ( mi.MenuCmd == "BackgroundColorPicker" )
					{
						Parent.ColorHandler.TweakStandardColors( mi, true, true );
						// Background colour is only offered when the object has a border.
						mi.Enabled = this.AnyBorder;
					}
					else if ( mi.MenuCmd == "BackgroundColor" )
					{
						bool genEnabled = this.AnyBorder;
						mi.Enabled	= genEnabled;
						if( genEnabled )
						{
							Parent.GraphRichTextHandler.TweakBackgroundColor( mi, BorderBackgroundColor );
						}
						mi.FeatureName = InlineEditSupport.GetToolTipTitle( mi, ItemAllText );
					}

					retVal = true;
					break;
			}

			if ( retVal == false )
			{
				retVal = base.TweakMenuItem( mi, selection );
			}

			return retVal;
		}

		public override bool ColorPicked( MenuItemWrapper mi, Color selectedColor, IGraphSelectionCollection selection )
		{
			// The parameter name passed is null.
			CheckParameter.ForNull( mi, null );
			bool changed = false;
			// Without a parent nothing is changed and false is returned.
			if ( this.Parent != null )
			{
				switch ( mi.MenuCmd )
				{
					case "BackgroundColorPicker":
					try 
					{
						// ChangingColor stays true only while the colour is set; the finally
						// resets it even when the setter throws.
						ChangingColor = true;
						BorderBackgroundColor = selectedColor;

						changed = true;
					}
					finally
					{
						ChangingColor = false;
					}
						break;
				}
			}
			return changed;
		}		
		#endregion

		#region Protected Methods

		/// <summary>
		/// Called after the background color has changed.
		/// </summary>
		protected virtual void OnBackgroundColorChanged()
		{
		}

		/// <summary>
		/// Returns border size.
		/// </summary>
		protected SizeF GetBorderSize( Graphics graphics )
		{
			BorderedDisplayObject displayObject = DisplayObject as BorderedDisplayObject;
			return ( displayObject != null ) ? displayObject.GetBorderSize( graphics ) : SizeF.Empty;
		}

		protected void SetBackgroundColorNoUndo( Color backgroundColor )
		{
			_borderSettings.BackgroundColor	= backgroundColor;
		}
		#endregion

		#region Private Methods

		private GraphCommand StartChangeBorderSettings( [ Localizable( false ) ] string propertyName  )
		{
			if ( Parent != null && Parent.AddCommandToUndo )
			{
				// Undo is recorded only with a parent that collects undo commands; otherwise null
				// is returned and Complete skips the memento.
				return new GraphCommandAutoStore( this, GraphAction.BorderSettingsChanged, GraphStringPool.Instance.GetUndoString( propertyName ) );
			}
			return null;
		}

		private void CompleteChangeBorderSettings( GraphCommand command, ObjectNeedsResizing needsResizing, BorderPropertyType propertyType )
		{
			if ( command != null )
			{
				// Stores the state after the change so the command can redo it.
				command.StoreMementoNew( this, null );
			}

			OnSettingsChanged( new BorderSettingsEventArgs( needsResizing, ObjectVisibilityChanged.No, command, propertyType ) );
		}

		#endregion

		#region Consts

		#endregion

		#region IGraphFastSerializableObject Members

		[Browsable(false)]
		public short ObjectTypeId
		{
			// This id is written into saved data and checked on read, so it must not change.
			get { return 8725; }
		}

		private bool FastReadContent( BinaryReader reader, IFastSerializationLog log, object o )
		{
			// Border settings are read first, then the base part, in the same order
			// FastWriteContent writes them; a failure skips the rest.
			bool success = _borderSettings.Read( reader, log, o );
			if ( success )
			{
				success = base.Read( reader, log, o );
			}

			return success;
		}

		private void FastWriteContent( IWriter writer, EntityId entityId, object context )
		{
			EntityId? id = _borderSettings.Write( writer, context );
			// The border settings are saved as their own entity and referenced by id from this
			// object's field.
			writer.WriteField( entityId, Fields.BorderSettings, id );
			base.Write( writer, context, entityId, null );
		}

		#endregion

		#region IVersionable Members

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
		[Browsable(false)]
		public byte Version
		{
			get { return SerializationVersion; }
		}

		public override bool Read( BinaryReader reader, IFastSerializationLog log, object o )
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );
			byte readVersion;
			int readLength;
			// PreRead validates the header for this type id and version; PostRead runs only after
			// a successful header.
			bool success = helper.PreRead( out readVersion, out readLength );
			if ( success )
			{
				success = FastReadContent( reader, log, o );
				helper.PostRead();
			}
			return success;
		}

		public override EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Immutable2.Keyword elementKeyword = null )
		{
			// Uses the given entity id when one is supplied, otherwise the writer's next one.
			EntityId entityId = writer.GetNextEntityId( entityIdToUse );
			FastSerializationWriteHelperV2.Write( writer, entityId, ObjectTypeId, Version, FastWriteContent, context );
			return entityId;
		}

		#endregion
	}
}
