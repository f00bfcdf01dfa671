/*
 * Exposes the graph's overall settings (outer and plot background, axis line, layout and axis
 * sizes, border shadow, default objects, point display and axis fonts) as one editable object for
 * a property grid. Every property reads and writes through the parent MainGraph or one of its
 * settings objects and holds no state of its own. Colours and fonts are wrapped in grid-friendly
 * types on each read and unwrapped on each write. The *AttributesProvider methods, named in
 * DynamicAttributesProvider attributes, show or lock properties based on the current style values;
 * selector properties carry RefreshProperties.All so the grid re-queries and those providers run
 * again. Only the three default-object setters record undo commands, by calling
 * StartChangeObjectSettings before the assignment and CompleteChangeSettings after it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Immutable2;


using CalroVex.Utils.PropertyHandling;

using CalroVex.CommonComponents.Graph.Properties;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using CalroVex.CommonComponents.General;
using ColorConverter=System.Drawing.ColorConverter;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Represents one graph object.
	/// </summary>
	[TypeConverter( typeof( GraphPropertiesTypeConverter ) )]
	internal class OverallGraphObject : GraphBaseObject
	{
		/// <summary>
		/// Hands the owning graph and the allowed actions, Select and Edit, to the base class; no
		/// other state is set up here.
		/// </summary>
		public OverallGraphObject( MainGraph parent ) : base( parent, GraphObjectActions.Select | GraphObjectActions.Edit )
		{
		}

		#region GraphBaseObject Members

		/// <summary>
		/// Gets the type of the object (axes, cross-hairs, drawing or curve).
		/// </summary>
		/// <value>Graph object type depending on the kind of drawing object this wrapper represents</value>
		[Browsable( false )]
		public override GraphObjectType ObjectType
		{
			get
			{
				// Always reports Background, whatever the parent's current settings are.
				return GraphObjectType.Background;
			}
		}

		/// <summary>
		/// Gets the part of the graph (background, trace, etc.) that has to be redrawn when this object has changed.
		/// </summary>
		[Browsable( false )]
		public override DrawingPart ObjectDrawingPart
		{
			get
			{
				return DrawingPart.NextUnused;
			}
		}

		public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
		{
			// Returns Size.Empty for any graphics or whatToDraw, so this object asks for no layout
			// space of its own.
			return Size.Empty;
		}

		#endregion
		
		/// <summary>
		/// RefreshProperties.All makes the grid re-evaluate the plot-background providers, which
		/// all require BackgroundArea.PlotAreaSeparate before showing any PlotBackground* property.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 20 )]
		[RefreshProperties( RefreshProperties.All )]
		public BackgroundArea BackgroundArea
		{
			get
			{
				return Parent.BackgroundArea;
			}
			set
			{
				Parent.BackgroundArea = value;
			}
		}

		/// <summary>
		/// This value drives the Background* providers: Solid shows colour 1 and transparency,
		/// Gradient adds colour 2 and the gradient options, and Image shows only the file name and
		/// fill style.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 21 )]
		[RefreshProperties( RefreshProperties.All )]
		public BackgroundStyle BackgroundStyle
		{
			get
			{
				return Parent.BackgroundStyle;
			}
			set
			{
				Parent.BackgroundStyle = value;
			}
		}

		/// <summary>
		/// Visible only for a Gradient background; changing it switches the grid between the linear
		/// direction and angle and the non-linear direction.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 22 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "BackgroundGradientAttributesProvider" )]
		public GradientStyle BackgroundGradientStyle
		{
			get
			{
				return Parent.BackgroundGradientStyle;
			}
			set
			{
				Parent.BackgroundGradientStyle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 23 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "BackgroundLinearGradientAttributesProvider" )]
		public LinearGradientDirection BackgroundLinearGradientDirection
		{
			get
			{
				// Linear and non-linear directions share one int in
				// Parent.BackgroundGradientDirection. The value is cast to LinearGradientDirection
				// only when the style is Linear; otherwise Left is returned, so the grid never
				// shows a number that belongs to the other enum.
				if( Parent.BackgroundGradientStyle == GradientStyle.Linear )
					return( LinearGradientDirection )Parent.BackgroundGradientDirection;
				else
					return LinearGradientDirection.Left;
			}
			set
			{
				// Writes the int whatever the current gradient style is, so it overwrites any
				// non-linear direction stored in the same field.
				Parent.BackgroundGradientDirection = ( int )value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 24 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "BackgroundNonLinearGradientAttributesProvider" )]
		public NonLinearGradientDirection BackgroundNonLinearGradientDirection
		{
			get
			{
				// Mirror of the linear case: the shared int is cast only for non-linear styles,
				// and TopLeft is reported while the style is Linear.
				if( Parent.BackgroundGradientStyle != GradientStyle.Linear )
					return( NonLinearGradientDirection )Parent.BackgroundGradientDirection;
				else
					return NonLinearGradientDirection.TopLeft;
			}
			set
			{
				Parent.BackgroundGradientDirection = ( int )value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 26 )]
		[DynamicAttributesProvider( "BackgroundFilledAttributesProvider" )]
		public TAColorProperty BackgroundColor1
		{
			get
			{
				// A new TAColorProperty is built from the stored Color on every read; only the
				// setter, through value.Color, changes the parent's colour.
				return new TAColorProperty( Parent.BackgroundColor1 );
			}
			set
			{
				Parent.BackgroundColor1 = value.Color;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[DynamicAttributesProvider( "BackgroundGradientAttributesProvider" )]
		[PropertyOrder( 27 )]
		public TAColorProperty BackgroundColor2
		{
			get
			{
				// Shown only for Gradient backgroundsColour 2 is the second gradient stop and is
				// not needed for Solid or Image.
				return new TAColorProperty( Parent.BackgroundColor2 );
			}
			set
			{
				Parent.BackgroundColor2 = value.Color;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[DynamicAttributesProvider( "BackgroundLinearGradientAttributesProvider" )]
		[RefreshProperties( RefreshProperties.All )]
		[PropertyOrder( 25 )]
		public int BackgroundGradientAngle
		{
			get
			{
				return Parent.BackgroundGradientAngle;
			}
			set
			{
				Parent.BackgroundGradientAngle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[DynamicAttributesProvider( "BackgroundFilledAttributesProvider" )]
		[PropertyOrder( 28 )]
		public int BackgroundTransparency
		{
			get
			{
				// Browsable for Solid and Gradient backgrounds, the same cases as colour 1.
				return Parent.BackgroundTransparency;
			}
			set
			{
				Parent.BackgroundTransparency = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 29 )]
		[DynamicAttributesProvider( "BackgroundImageAttributesProvider" )]
		public string BackgroundImageFilename
		{
			get
			{
				// The file name is passed on unchanged; it is visible only while BackgroundStyle
				// is Image.
				return Parent.BackgroundImageFilename;
			}
			set
			{
				Parent.BackgroundImageFilename = value;
			}
		}


		[LocalizedCategory( "OverallGraphObject_Background_Category" )]
		[PropertyOrder( 30 )]
		[DynamicAttributesProvider( "BackgroundImageAttributesProvider" )]
		public ImageFillStyle BackgroundImageFillStyle
		{
			get
			{
				return Parent.BackgroundImageFillStyle;
			}
			set
			{
				Parent.BackgroundImageFillStyle = value;
			}
		}


		/// <summary>
		/// Starts the plot-background group, numbered 31 to 40. Every property in it is hidden
		/// unless BackgroundArea is PlotAreaSeparate.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 31 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "PlotAreaAttributesProvider" )]
		public BackgroundStyle PlotBackgroundStyle
		{
			get
			{
				return Parent.PlotBackgroundStyle;
			}
			set
			{
				Parent.PlotBackgroundStyle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 32 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "PlotBackgroundGradientAttributesProvider" )]
		public GradientStyle PlotBackgroundGradientStyle
		{
			get
			{
				return Parent.PlotBackgroundGradientStyle;
			}
			set
			{
				Parent.PlotBackgroundGradientStyle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 33 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "PlotBackgroundLinearGradientAttributesProvider" )]
		public LinearGradientDirection PlotBackgroundLinearGradientDirection
		{
			get
			{
				// Same shared-int scheme as the outer background, applied to
				// Parent.PlotBackgroundGradientDirection: Left is reported while the plot style is
				// not Linear.
				if( Parent.PlotBackgroundGradientStyle == GradientStyle.Linear )
					return ( LinearGradientDirection )Parent.PlotBackgroundGradientDirection;
				else
					return LinearGradientDirection.Left;
			}
			set
			{
				Parent.PlotBackgroundGradientDirection = (int)value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 34 )]
		[RefreshProperties( RefreshProperties.All )]
		[DynamicAttributesProvider( "PlotBackgroundNonLinearGradientAttributesProvider" )]
		public NonLinearGradientDirection PlotBackgroundNonLinearGradientDirection
		{
			get
			{
				// TopLeft is reported while the plot gradient is Linear, so the cast is only
				// applied to values that came from the non-linear enum.
				if( Parent.PlotBackgroundGradientStyle != GradientStyle.Linear )
					return ( NonLinearGradientDirection )Parent.PlotBackgroundGradientDirection;
				else
					return NonLinearGradientDirection.TopLeft;
			}
			set
			{
				Parent.PlotBackgroundGradientDirection = ( int )value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 36 )]
		[DynamicAttributesProvider( "PlotBackgroundFilledAttributesProvider" )]
		public TAColorProperty PlotBackgroundColor1
		{
			get
			{
				// Wrapped freshly on each read, like the outer background colours; visible only
				// for a separate plot area with a Solid or Gradient style.
				return new TAColorProperty( Parent.PlotBackgroundColor1 );
			}
			set
			{
				Parent.PlotBackgroundColor1 = value.Color;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 37 )]
		[DynamicAttributesProvider( "PlotBackgroundGradientAttributesProvider" )]
		public TAColorProperty PlotBackgroundColor2
		{
			get
			{
				return new TAColorProperty( Parent.PlotBackgroundColor2 );
			}
			set
			{
				Parent.PlotBackgroundColor2 = value.Color;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[DynamicAttributesProvider( "PlotBackgroundLinearGradientAttributesProvider" )]
		[RefreshProperties( RefreshProperties.All )]
		[PropertyOrder( 35 )]
		public int PlotBackgroundGradientAngle
		{
			get
			{
				// Shown only for a separate plot area with a linear gradient; ordered 35, ahead of
				// the plot colours.
				return Parent.PlotBackgroundGradientAngle;
			}
			set
			{
				Parent.PlotBackgroundGradientAngle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[DynamicAttributesProvider( "PlotBackgroundFilledAttributesProvider" )]
		[PropertyOrder( 38 )]
		public int PlotBackgroundTransparency
		{
			get
			{
				return Parent.PlotBackgroundTransparency;
			}
			set
			{
				Parent.PlotBackgroundTransparency = value;
			}
		}


		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 39 )]
		[DynamicAttributesProvider( "PlotBackgroundImageAttributesProvider" )]
		public string PlotBackgroundImageFilename
		{
			get
			{
				// Visible only while the plot area is separate and its style is Image.
				return Parent.PlotBackgroundImageFilename;
			}
			set
			{
				Parent.PlotBackgroundImageFilename = value;
			}
		}


		[LocalizedCategory( "OverallGraphObject_PlotBackground_Category" )]
		[PropertyOrder( 40 )]
		[DynamicAttributesProvider( "PlotBackgroundImageAttributesProvider" )]
		public ImageFillStyle PlotBackgroundImageFillStyle
		{
			get
			{
				return Parent.PlotBackgroundImageFillStyle;
			}
			set
			{
				Parent.PlotBackgroundImageFillStyle = value;
			}
		}

		/// <summary>
		/// Axis line settings are stored in Parent.BackgroundSettings rather than on the parent
		/// itself; LineStyleEditor supplies the grid's drop-down editor.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[PropertyOrder( 40 )]
		[Editor( typeof( LineStyleEditor ), typeof( UITypeEditor ) )]
		public GraphLineStyle AxisLineStyle
		{
			get
			{
				return Parent.BackgroundSettings.AxisLineStyle;
			}
			set
			{
				Parent.BackgroundSettings.AxisLineStyle = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[PropertyOrder( 41 )]
		[Editor( typeof( LineWidthEditor ), typeof( UITypeEditor ) )]
		[IntValueRange( 0, 15 )]
		public int AxisLineWidth
		{
			get { return Parent.BackgroundSettings.AxisLineWidth; }
			set
			{
				Parent.BackgroundSettings.AxisLineWidth = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[PropertyOrder( 42 )]
		public TAColorProperty AxisLineColor
		{
			get
			{
				// Wraps BackgroundSettings.AxisLineColor on read and unwraps value.Color on write.
				// It has no provider, so it is always visible.
				return new TAColorProperty( Parent.BackgroundSettings.AxisLineColor );
			}
			set
			{
				Parent.BackgroundSettings.AxisLineColor = value.Color;
			}
		}

		/// <summary>
		/// Layout properties take PropertyOrder 0 to 9, so they come first within their category.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 0 )]
		public YAxesLayout YAxesLayout
		{
			get
			{
				return Parent.GraphLayout.YAxesLayout;
			}
			set
			{
				Parent.GraphLayout.YAxesLayout = value;
			}
		}

		/// <summary>
		/// RefreshProperties.All is needed because SpacingAttributesProvider hides the spacing and
		/// every axis-size property while this is true, and shows them again when it becomes false.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 1 )]
		[RefreshProperties( RefreshProperties.All )]
		[TypeConverter( typeof( YesNoBooleanConverter ) )]
		public bool AutoSizeAxes
		{
			get
			{
				return Parent.GraphLayout.AutoSizeAxes;
			}
			set
			{
				Parent.GraphLayout.AutoSizeAxes = value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 2 )]
		[TypeConverter( typeof( YesNoBooleanConverter ) )]
		[Browsable( false )]
		public bool StackedAxes
		{
			get
			{
				return Parent.GraphLayout.StackedAxes;
			}
			set
			{
				Parent.GraphLayout.StackedAxes = value;
			}
		}

		/// <summary>
		/// Choosing None hides ShadowStyleProperty through BorderCurvesAttributesProvider and the
		/// shadow details through ShadowAttributesProvider.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[RefreshProperties( RefreshProperties.All )]
		[PropertyOrder( 43 )]
		public CurvesBorderStyle BorderCurvesArea
		{
			get { return Parent.GraphLayout.BorderCurvesArea; }
			set { Parent.GraphLayout.BorderCurvesArea = value; }
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[DynamicAttributesProvider( "BorderCurvesAttributesProvider" )]
		[RefreshProperties( RefreshProperties.All )]
		[PropertyOrder( 44 )]
		public ExpandedShadowStyle ShadowStyleProperty
		{
			get
			{
				// ExpandedShadowStyle and ShadowStyle are converted with plain casts, so the two
				// enums map member to member by numeric value in both directions.
				return (ExpandedShadowStyle)Parent.GraphLayout.ShadowStyle;
			}
			set
			{
				Parent.GraphLayout.ShadowStyle = (ShadowStyle) value;
			}
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		[PropertyOrder( 45 )]
		public int ShadowWidth
		{
			// Width, colour and transparency of the shadow are browsable only when the border is
			// not None and the stored shadow style is not None.
			get { return Parent.GraphLayout.ShadowWidth; }
			set { Parent.GraphLayout.ShadowWidth = value; }
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		[PropertyOrder( 46 )]
		public TAColorProperty ShadowColor
		{
			get { return new TAColorProperty( Parent.GraphLayout.ShadowColor ); }
			set { Parent.GraphLayout.ShadowColor = value.Color; }
		}

		[LocalizedCategory( "OverallGraphObject_PlotLine_Category" )]
		[DynamicAttributesProvider( "ShadowAttributesProvider" )]
		[PropertyOrder( 47 )]
		public int ShadowTransparency
		{
			get { return Parent.GraphLayout.ShadowTransparency; }
			set { Parent.GraphLayout.ShadowTransparency = value; }
		}

		/// <summary>
		/// Spacing and the axis sizes below share a 0 to 10000 range and are hidden while
		/// AutoSizeAxes is true.
		/// </summary>
		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 3 )]
		[DynamicAttributesProvider("SpacingAttributesProvider")]
		[IntValueRange(0, 10000)]
		public int AxisToLabelSpacing
		{
			get { return Parent.GraphLayout.AxisToLabelSpacing; }
			set { Parent.GraphLayout.AxisToLabelSpacing = value; }
		}

		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 4 )]
		[DynamicAttributesProvider( "SpacingAttributesProvider" )]
		[IntValueRange(0, 10000)]
		public int X1Height
		{
			// Index 0 selects the first X axis; X2Height uses index 1.
			get { return Parent.GraphLayout.GetXAxisHeight(0); }
			set { Parent.GraphLayout.SetXAxisHeight(0, value); }
		}

		[LocalizedCategory( "OverallGraphObject_Layout_Category" )]
		[PropertyOrder( 5 )]
		[DynamicAttributesProvider( "SpacingAttributesProvider" )]
		[IntValueRange(0, 10000)]
		public int X2Height
		{
			get { return Parent.GraphLayout.GetXAxisHeight(1); }
			set { Parent.GraphLayout.SetXAxisHeight(1, value); }
		}

		[LocalizedCategory("OverallGraphObject_Layout_Category")]
		[PropertyOrder(6)]
		[DynamicAttributesProvider("SpacingAttributesProvider")]
		[IntValueRange(0, 10000)]
		public int Y1Width
		{
			// Y1Width to Y4Width map to axis indexes 0 to 3 of GetYAxisWidth and SetYAxisWidth.
			get { return Parent.GraphLayout.GetYAxisWidth(0); }
			set { Parent.GraphLayout.SetYAxisWidth(0, value); }
		}

		[LocalizedCategory("OverallGraphObject_Layout_Category")]
		[PropertyOrder(7)]
		[DynamicAttributesProvider("SpacingAttributesProvider")]
		[IntValueRange(0, 10000)]
		public int Y2Width
		{
			get { return Parent.GraphLayout.GetYAxisWidth(1); }
			set { Parent.GraphLayout.SetYAxisWidth(1, value); }
		}

		[LocalizedCategory("OverallGraphObject_Layout_Category")]
		[PropertyOrder(8)]
		[DynamicAttributesProvider("SpacingAttributesProvider")]
		[IntValueRange(0, 10000)]
		public int Y3Width
		{
			get { return Parent.GraphLayout.GetYAxisWidth(2); }
			set { Parent.GraphLayout.SetYAxisWidth(2, value); }
		}

		[LocalizedCategory("OverallGraphObject_Layout_Category")]
		[PropertyOrder(9)]
		[DynamicAttributesProvider("SpacingAttributesProvider")]
		[IntValueRange(0, 10000)]
		public int Y4Width
		{
			get { return Parent.GraphLayout.GetYAxisWidth(3); }
			set { Parent.GraphLayout.SetYAxisWidth(3, value); }
		}

		[LocalizedCategory("OverallGraphObject_Defaults_Category")]
		[PropertyOrder(50)]
		public Annotation DefaultAnnotation
		{
			get
			{
				// The "as" cast returns null when the stored default is not an Annotation, so the
				// grid shows an empty value rather than failing.
				return Parent.DefaultAnnotation as Annotation;
			}
			set
			{
				// When the incoming value compares equal to the current one, nothing is assigned
				// and no undo command is created.
				if (Parent.DefaultAnnotation != value)
				{
					// The command is started with the object held before the assignment and
					// completed with the object held after it, so one undo step covers the change.
					// Moving the assignment above this line would start the command from the new
					// object.
					GraphCommand command = StartChangeObjectSettings("DefaultAnnotation", GraphAction.AnnotationSettingsChanged, Parent.DefaultAnnotation as IGraphObjectUndo);
					Parent.DefaultAnnotation = value;
					CompleteChangeSettings(command, Parent.DefaultAnnotation as IGraphObjectUndo);
				}
			}
		}

		[LocalizedCategory("OverallGraphObject_Defaults_Category")]
		[PropertyOrder(51)]
		public DrawingObject DefaultDrawingObject
		{
			get
			{
				return Parent.DefaultDrawingObject;
			}
			set
			{
				if (Parent.DefaultDrawingObject != value)
				{
					// No cast is used here, so DrawingObject must convert implicitly to
					// IGraphObjectUndo; the value is passed as it is to both helper calls.
					GraphCommand command = StartChangeObjectSettings("DefaultDrawingObject", GraphAction.DrawingSettingsChanged, Parent.DefaultDrawingObject);
					Parent.DefaultDrawingObject = value;
					CompleteChangeSettings(command, Parent.DefaultDrawingObject);
				}
			}
		}

		[LocalizedCategory("OverallGraphObject_Defaults_Category")]
		[PropertyOrder(52)]
		public LineToPoint DefaultAnalysisLineToPoint
		{
			get
			{
				// Same null-on-mismatch cast and old-then-new undo sequence as DefaultAnnotation,
				// recorded as GraphAction.LineToPointChanged.
				return Parent.DefaultAnalysisLineToPoint as LineToPoint;
			}
			set
			{
				if (Parent.DefaultAnalysisLineToPoint != value)
				{
					GraphCommand command = StartChangeObjectSettings("DefaultAnalysisLineToPoint", GraphAction.LineToPointChanged, Parent.DefaultAnalysisLineToPoint as IGraphObjectUndo);
					Parent.DefaultAnalysisLineToPoint = value;
					CompleteChangeSettings(command, Parent.DefaultAnalysisLineToPoint as IGraphObjectUndo);
				}
			}
		}

		[LocalizedCategory("OverallGraphObject_Display_Category")]
		[PropertyOrder(60)]
		[TypeConverter(typeof(YesNoBooleanConverter))]
		public bool HideInvalidPoints
		{
			// Point-display flags live in Parent.Settings and are shown as Yes/No through
			// YesNoBooleanConverter.
			get { return Parent.Settings.HideInvalidPoints; }
			set { Parent.Settings.HideInvalidPoints = value; }
		}

		[LocalizedCategory("OverallGraphObject_Display_Category")]
		[PropertyOrder(61)]
		[TypeConverter(typeof(YesNoBooleanConverter))]
		public bool BreakCurveAtHiddenPoints
		{
			get { return Parent.Settings.BreakCurveAtHiddenPoints; }
			set { Parent.Settings.BreakCurveAtHiddenPoints = value; }
		}

		/// <summary>
		/// Hidden from the grid; its only reader here is AutomaticAttributesProvider, which makes
		/// properties read-only while this is false.
		/// </summary>
		[Browsable(false)]
		public bool AutoGenerateStyle
		{
			get { return Parent.CurvesSettings.AutoGenerateStyle; }
			set { Parent.CurvesSettings.AutoGenerateStyle = value; }
		}

		[LocalizedCategory("OverallGraphObject_Axes_Category", CategoryOrder = 5)]
		[PropertyOrder(70)]
		public FontProperty AxisLabelFont
		{
			// Reads wrap the stored LabelFont in a FontProperty. Writes convert the value back to
			// FontSettings with an explicit cast and store a newly constructed FontSettings built
			// from it.
			get { return new FontProperty(Parent.AxesCommonSettings.LabelFont); }
			set { Parent.AxesCommonSettings.LabelFont = new FontSettings((FontSettings) value); }
		}

		[LocalizedCategory("OverallGraphObject_Axes_Category", CategoryOrder = 5)]
		[PropertyOrder(71)]
		public FontProperty MajorTickFont
		{
			get { return new FontProperty(Parent.AxesCommonSettings.MajorTickFont); }
			// Same wrap-on-read and construct-on-write handling as AxisLabelFont, applied to the
			// major tick font.
			set { Parent.AxesCommonSettings.MajorTickFont = new FontSettings((FontSettings) value); }
		}

		[LocalizedCategory("OverallGraphObject_Axes_Category", CategoryOrder = 5)]
		[PropertyOrder(72)]
		public int MinorTickFontSize
		{
			// The minor tick font is reduced to a size and has no IntValueRange, so the grid
			// accepts any int.
			get { return Parent.AxesCommonSettings.MinorTickFontSize; }
			set { Parent.AxesCommonSettings.MinorTickFontSize = value; }
		}

		/// <summary>
		/// Each provider receives the attributes of one property and sets IsBrowsable from the
		/// current style values. This one is true for Solid or Gradient and false for Image and any
		/// other style.
		/// </summary>
		public void BackgroundFilledAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			attributes.IsBrowsable = ( BackgroundStyle == BackgroundStyle.Gradient ||
				BackgroundStyle == BackgroundStyle.Solid );
		}

		public void BackgroundImageAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Only the Image style makes the file name and fill style visible.
			attributes.IsBrowsable = ( BackgroundStyle == BackgroundStyle.Image );
		}

		public void BackgroundGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			attributes.IsBrowsable = ( BackgroundStyle == BackgroundStyle.Gradient );
		}

		public void BackgroundLinearGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Both tests are needed: a stored Linear gradient style stays hidden while the
			// background is Solid or Image.
			attributes.IsBrowsable = ( BackgroundStyle == BackgroundStyle.Gradient &&
				BackgroundGradientStyle == GradientStyle.Linear );
		}

		public void BackgroundNonLinearGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// True for any non-Linear gradient style, but only while the background itself is
			// Gradient.
			attributes.IsBrowsable = ( BackgroundStyle == BackgroundStyle.Gradient &&
				BackgroundGradientStyle != GradientStyle.Linear );
		}

		public void PlotBackgroundFilledAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Example: with PlotAreaSeparate and a Solid plot style the result is true; with any
			// other BackgroundArea it is false whatever the plot style is.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate && ( PlotBackgroundStyle == BackgroundStyle.Gradient ||
				PlotBackgroundStyle == BackgroundStyle.Solid ) );
		}

		public void PlotBackgroundImageAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Image file and fill-style properties for the plot need both a separate plot area and
			// the Image style.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate &&
				PlotBackgroundStyle == BackgroundStyle.Image );
		}

		public void PlotBackgroundGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Hides the plot gradient style and the plot's second colour unless the plot area is
			// separate and its style is Gradient.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate && 
				PlotBackgroundStyle == BackgroundStyle.Gradient );
		}

		public void PlotBackgroundLinearGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Three conditions must all hold: separate plot area, Gradient style and Linear
			// gradient. Dropping any one of them shows a direction the renderer is not using.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate && 
				PlotBackgroundStyle == BackgroundStyle.Gradient &&
				PlotBackgroundGradientStyle == GradientStyle.Linear );
		}

		public void PlotBackgroundNonLinearGradientAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Same as the linear case except that the gradient style must differ from Linear.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate &&
				PlotBackgroundStyle == BackgroundStyle.Gradient &&
				PlotBackgroundGradientStyle != GradientStyle.Linear );
		}

		public void PlotAreaAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Gates only PlotBackgroundStyle; the other plot properties repeat this test inside
			// their own providers.
			attributes.IsBrowsable = ( BackgroundArea == BackgroundArea.PlotAreaSeparate );
		}

		public void SpacingAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Spacing and axis-size values are shown only when axes are not auto-sized.
			attributes.IsBrowsable = !AutoSizeAxes;
		}

		public void BorderCurvesAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Any border style other than None shows the shadow style selector.
			attributes.IsBrowsable = ( BorderCurvesArea != CurvesBorderStyle.None );
		}

		public void ShadowAttributesProvider( PropertyDescriptionAttributes attributes )
		{
			// Reads the stored ShadowStyle directly rather than the ExpandedShadowStyle property;
			// since that property is a cast of the same field, the two tests agree.
			attributes.IsBrowsable = ( BorderCurvesArea != CurvesBorderStyle.None &&
				Parent.GraphLayout.ShadowStyle != ShadowStyle.None );
		}

		public void AutomaticAttributesProvider(PropertyDescriptionAttributes attributes)
		{
			// Unlike the other providers this one sets IsReadOnly, not IsBrowsable. While
			// AutoGenerateStyle is false, properties using it stay visible but cannot be edited.
			attributes.IsReadOnly = !AutoGenerateStyle;
		}

		#region Undo

		/// <summary>
		/// The name of the object that cannot be changed.
		/// </summary>
		[Browsable( false )]
		public override string ObjectName
		{
			get
			{
				// Returns the localized title from the resources, not a value stored on the
				// object.
				return Resources.OverallGraphObject_Title;
			}
		}

		/// <summary>
		/// Gets a new <see cref="GraphCommand"/> object, with the selection type set to "None".
		/// </summary>
		private GraphCommand StartChangeObjectSettings( [Localizable(false)] string propertyName, GraphAction graphAction, IGraphObjectUndo graphObject )
		{
			// The property name is used as a lookup key for the undo text, which is why it is
			// marked non-localizable. Both selection types are set to None, so undoing or redoing
			// this command does not change the graph's selection.
			GraphCommand command = new GraphCommandAutoStore( graphObject, graphAction, GraphStringPool.Instance.GetUndoString( propertyName ) );
			command.RedoSelectionType = CommandSelectionType.None;
			command.UndoSelectionType = CommandSelectionType.None;
			return command;
		}

		/// <summary>
		/// Stores the memento after a background setting was changed.
		/// </summary>
		private void CompleteChangeSettings( GraphCommand command, IGraphObjectUndo graphObject )
		{
			// The "as" cast passes null when the object does not implement IWritable. After the
			// new state is stored, the finished command is passed to the parent through
			// OnActionOccurred.
			command.StoreMementoNew( graphObject as IWritable, null );
			Parent.OnActionOccurred( new GraphCommandEventArgs( command ) );
		}

        #endregion
        public override void ResetToDefaults()
        {
            // Resetting is left entirely to the parent; this object holds no settings of its own
            // to restore.
            Parent.ResetOverallGraphSettings();
        }
    }
}
