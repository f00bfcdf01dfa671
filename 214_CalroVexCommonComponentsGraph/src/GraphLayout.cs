using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph
{
	#region GraphLayout class

	/// <summary>
	/// GraphLayout objects are used by <see cref="MainGraph"/> to control
	/// the graph layout: the Y axes layout, the axis sizes, the curve area
	/// border and the graph shadow.
	/// Each property setter checks if the new value is in fact different
	/// from the current one. If this is the case then an undoable command
	/// is recorded, the underlying private data member is changed and the
	/// graph is notified.
	/// </summary>
	internal class GraphLayout : IGraphLayout
	{
		#region constants

		/// <summary>
		/// See the documentation for YAxesLayout property.
		/// </summary>
		public const YAxesLayout DefaultYAxesLayout = YAxesLayout.AllOutside;

		/// <summary>
		/// See the documentation for ShadowWidth property.
		/// </summary>
		public const int DefaultShadowWidth = 6;

		/// <summary>
		/// See the documentation for ShadowStyle property.
		/// </summary>
		public const ShadowStyle DefaultShadowStyle =
			ShadowStyle.Top | ShadowStyle.Right | ShadowStyle.Left | ShadowStyle.Bottom;

		/// <summary>
		/// See the documentation for ShadowTransparency property.
		/// </summary>
		public const int DefaultShadowTransparency = 75;
		/// <summary>
		/// Gap between an axis and its labels, in the same 0..10000 scale that the
		/// AxisToLabelSpacing setter enforces.
		/// </summary>
		public const int DefaultAxisToLabelSpacing = 800;
		/// <summary>
		/// See the documentation for YAxisWidth property.
		/// </summary>
		public const int DefaultYAxisWidth = 1200;

		/// <summary>
		/// See the documentation for XAxisHeight property.
		/// </summary>
		public const int DefaultXAxisHeight = 1200;

		/// <summary>
		/// See the documentation for AutoSizeAxes property.
		/// </summary>
		public const bool DefaultAutoSizeAxes = true;

		/// <summary>
		/// Version number of this object.
		/// </summary>
		private const int SerializationVersion = 3;
		#endregion constants

		#region member variables

		/// <summary>
		/// The MainGraph object.
		/// </summary>
		private readonly MainGraph _mainGraph;

		/// <summary>
		/// See the documentation for YAxesLayout property.
		/// </summary>
		private YAxesLayout _yAxesLayout;

		/// <summary>
		/// See the documentation for AutoSizeAxes property.
		/// </summary>
		private bool _autoSizeAxes;

		/// <summary>
		/// See the documentation for StackedAxes property.
		/// </summary>
		private bool _stackedAxes;

		/// <summary>
		/// Border drawn around the curve area. A format older than version 3 stores it only as a
		/// bool, so on load it can come back only as Line or None.
		/// </summary>
		private CurvesBorderStyle _borderCurvesArea = CurvesBorderStyle.Line;

		/// <summary>
		/// See the documentation for ShadowWidth property.
		/// </summary>
		private int _shadowWidth;

		/// <summary>
		/// See the documentation for ShadowStyle property.
		/// </summary>
		private ShadowStyle _shadowStyle;

		/// <summary>
		/// See the documentation for ShadowColor property.
		/// </summary>
		private Color _shadowColor;
		/// <summary>
		/// Instance field rather than a constant, because Color cannot be const. ResetToDefaults
		/// and the pre-version-2 load path both read it.
		/// </summary>
		public Color DefaultShadowColor=Color.Gray;

		/// <summary>
		/// See the documentation for ShadowTransparency property.
		/// </summary>
		private int _shadowTransparency;

		/// <summary>
		/// Starts at the default here, and ResetWidthsAndHeights and ResetToDefaults set it back
		/// again.
		/// </summary>
		private int _axisToLabelSpacing = @DefaultAxisToLabelSpacing;

		/// <summary>
		/// See the documentation for YAxisWidth property.
		/// </summary>
		private int[] _yAxisWidth;

		/// <summary>
		/// See the documentation for XAxisHeight property.
		/// </summary>
		private int[] _xAxisHeight;

		#endregion member variables

		#region construction/deletion

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphLayout"/> class.
		/// </summary>
		/// <param name="mainGraph">The MainGraph object.</param>
		public GraphLayout(MainGraph mainGraph)
		{
			// _mainGraph must be assigned before Initialize, because ResetToDefaults goes through
			// the YAxesLayout setter, which records an undo command and notifies the graph.
			_mainGraph = mainGraph;
			Initialize();
		}

		/// <summary>
		/// The Initialize function initializes the object.
		/// </summary>
		private void Initialize()
		{
			// Four Y widths and two X heights are kept. The serializer writes these lengths, and
			// the reader drops any extra entries beyond them.
			_yAxisWidth = new int[4];
			_xAxisHeight = new int[2];
			// The arrays must exist first, because ResetToDefaults fills them through
			// ResetWidthsAndHeights.
			ResetToDefaults();
		}
		#endregion construction/deletion

		#region public properties

		/// <summary>
		/// Gets or sets the Y axes layout in the graph.
		/// If set to YAxesLayout.AllOutside then all the Y axes will
		/// be drawn outside the curve area.
		/// If set to YAxesLayout.InsideAndOutside then the left Y axes will
		/// be drawn outside, and the right one inside.
		/// These axes correspond to the two axes identified by the Axes class
		/// identifiers Axes.PrimaryYAxisIndex and Axes.SecondaryYAxisIndex.
		/// The default value for this property is DefaultYAxesLayout.
		/// Raises the YAxesLayoutChanged event when changed.
		/// </summary>
		/// <value>The Y axes layout.</value>
		public YAxesLayout YAxesLayout
		{
			get { return _yAxesLayout; }
			set
			{
				// The range check relies on the enum being ordered with AllOutside lowest and
				// InsideAndOutside highest. Any value outside that range throws before state or
				// undo history is touched.
				if (value < YAxesLayout.AllOutside ||
					value > YAxesLayout.InsideAndOutside)
				{
					throw new ArgumentOutOfRangeException("value", value,
						String.Format(
						CultureInfo.CurrentCulture,
						Resources.GraphFailure,
						"Invalid Y axes layout."));
				}
				if (_yAxesLayout != value)
				{
					// The command is created before the field changes, so it captures the old
					// state for undo. The same pattern is used in every setter below.
					GraphCommand command = StartChangeSettings(@"YAxesLayout");
					_yAxesLayout = value;

					// This completes through OnYAxesLayoutChanged rather than
					// CompleteChangeSettings, so OnActionOccurred is not raised for this property.
					CompleteChangeYAxesLayout(command);
				}
			}
		}

		/// <summary>
		/// Gets a bool representing whether all Y axes are outside the graph curve area.
		/// </summary>
		/// <value><c>true</c> if [axes all outside]; otherwise, <c>false</c>.</value>
		public bool AxesAllOutside
		{
			get { return _yAxesLayout == YAxesLayout.AllOutside; }
		}

		/// <summary>
		/// Gets a bool representing whether one Y axis is inside and one is outside the graph curve area.
		/// </summary>
		/// <value><c>true</c> if [axes inside and outside]; otherwise, <c>false</c>.</value>
		public bool AxesInsideAndOutside
		{
			get { return _yAxesLayout == YAxesLayout.InsideAndOutside; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the graph is displayed with the automatic axes sizing,
		/// otherwise the width of the axes are set by the user.
		/// The default value for this property is DefaultAutoSizeAxes.
		/// </summary>
		/// <value><c>true</c> if [auto size axes]; otherwise, <c>false</c>.</value>
		public bool AutoSizeAxes
		{
			get { return _autoSizeAxes; }
			set
			{
				if (_autoSizeAxes != value)
				{
					GraphCommand command = StartChangeSettings(@"AutoSizeAxes");
					_autoSizeAxes = value;

					CompleteChangeSettings(command);
					// Turning auto sizing on or off changes how axis space is allocated, so the
					// graph is repositioned and not just repainted.
					_mainGraph.ForceReposition(ForceUpdate.No);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the axes are stacked,
		/// where each axis will be independent of the next axis yet still share the curve area.
		/// The getter always returns false.
		/// </summary>
		/// <value><c>true</c> if [stacked axes]; otherwise, <c>false</c>.</value>
		public bool StackedAxes
		{
			// The getter always returns false, whatever was stored. The stored value is still
			// serialized and compared by the setter.
			get { return false; }
			set
			{
				if (_stackedAxes != value)
				{
					GraphCommand command = StartChangeSettings(@"StackedAxes");
					_stackedAxes = value;

					// true requests a rescale along with the layout change. The size setters pass
					// false.
					CompleteChangeGraphLayout(true, command);
				}
			}
		}

		public CurvesBorderStyle BorderCurvesArea
		{
			get { return _borderCurvesArea; }
			set 
			{
				if (_borderCurvesArea != value)
				{
					GraphCommand command = StartChangeSettings(@"BorderCurvesArea");;
					_borderCurvesArea = value;

					CompleteChangeSettings(command);
					// Only appearance changes here, so an Invalidate is enough. The shadow setters
					// below do the same.
					_mainGraph.Invalidate(ForceUpdate.No);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the width of the graph shadow.
		/// The default value for this property is DefaultShadowWidth.
		/// </summary>
		/// <value>The width of the shadow.</value>
		public int ShadowWidth
		{
			get { return _shadowWidth; }
			set
			{
				// Zero is allowed and gives no visible shadow width. There is no upper bound.
				if (value < 0)
				{
					throw new PropertyValueOutOfRangeException("value", value,	
											Resources.ShadowWidth_OutOfRange,
											Resources.OverallGraphObject_Title);
				}
				if (_shadowWidth != value)
				{
					GraphCommand command = StartChangeSettings(@"ShadowWidth");
					_shadowWidth = value;

					CompleteChangeSettings(command);
					_mainGraph.Invalidate(ForceUpdate.No);
				}
			}
		}

		/// <summary>
		/// Gets or sets the shadow style of the graph.
		/// The default value for this property is DefaultShadowStyle.
		/// </summary>
		/// <value>The shadow style.</value>
		public ShadowStyle ShadowStyle
		{
			get { return _shadowStyle; }
			set
			{
				if (_shadowStyle != value)
				{
					GraphCommand command = StartChangeSettings(@"ShadowStyleProperty");
					_shadowStyle = value;

					CompleteChangeSettings(command);
					_mainGraph.Invalidate(ForceUpdate.No);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the graph shadow.
		/// The default value for this property is DefaultShadowColor.
		/// </summary>
		/// <value>The color of the shadow.</value>
		public Color ShadowColor
		{
			get { return _shadowColor; }
			set
			{
				if (_shadowColor != value)
				{
					GraphCommand command = StartChangeSettings(@"ShadowColor");
					_shadowColor = value;

					CompleteChangeSettings(command);
					_mainGraph.Invalidate(ForceUpdate.No);
				}
			}
		}

		/// <summary>
		/// Gets or sets the shadow transparency.
		/// The default value for this property is DefaultShadowTransparency.
		/// </summary>
		/// <value>The shadow transparency.</value>
		public int ShadowTransparency
		{
			get { return _shadowTransparency; }
			set
			{
				// The valid range is defined by TAColor.IsValidTransparency. The default is 75.
				if (!TAColor.IsValidTransparency(value))
				{
					throw new PropertyValueOutOfRangeException("value", value,
										Resources.Transparency_OutOfRange,
										Resources.OverallGraphObject_Title);
				}
				if (_shadowTransparency != value)
				{
					GraphCommand command = StartChangeSettings(@"ShadowTransparency");
					_shadowTransparency = value;

					CompleteChangeSettings(command);
					_mainGraph.Invalidate(ForceUpdate.No);
				}
			}
		}

		public int AxisToLabelSpacing
		{
			get { return _axisToLabelSpacing; }
			set 
			{
				// Values are in 0..10000 units, the same scale used for axis widths and heights.
				if (value < 0 || value > 10000)
				{
					string rangeString = String.Format(
						CultureInfo.CurrentCulture,
						Resources.AxisToLabelSpacing_OutOfRange,
						0, 10000);

					throw new PropertyValueOutOfRangeException("AxisToLabelSpacing", value,
						rangeString, Resources.AxisSettings_Title);
				}
				if (_axisToLabelSpacing != value)
				{
					GraphCommand command = StartChangeSettings(@"AxisToLabelSpacing");
					_axisToLabelSpacing = value;
					CompleteChangeGraphLayout(false, command);
				}
			}
		}
		#endregion public properties

		#region public methods

		/// <summary>
		/// Gets the Y axis width.
		/// This method is a function that returns the width of the specified axis.
		/// </summary>
		/// <param name="index">Identifies a Y axis (Axes.PrimaryYAxisIndex or Axes.SecondaryYAxisIndex).</param>
		/// <returns>The Y axis width for the specified axis.</returns>
		public int GetYAxisWidth(int index)
		{
			GraphAxes.CheckYAxisIndex(index);
			return _yAxisWidth[index];
		}

		/// <summary>
		/// Gets the Y axis width in real graph units.
		/// This is a function that returns the width of the specified axis.
		/// </summary>
		/// <param name="index">Identifies a Y axis (Axes.PrimaryYAxisIndex or Axes.SecondaryYAxisIndex).</param>
		/// <param name="boundingRect">the rectangle in which the image will be bound when drawn. In mainGraph this is the bounding rect. If in a page it's the page rect</param>
		/// <returns>The Y axis width for the specified axis, in real graph units.</returns>
		public int GetYAxisWidth(int index, RectangleF boundingRect)
		{
			GraphAxes.CheckYAxisIndex(index);
			// Stored widths are fractions of the bounding rect in ten-thousandths. For example,
			// 1200 on a 500-wide rect gives (int)(500*1200/10000.0) = 60, with the result
			// truncated toward zero.
			return (int)(boundingRect.Width * _yAxisWidth[index] / 10000.0);
		}

		/// <summary>
		/// Sets the Y axis width.
		/// This method is a procedure for sets the width of the specified axis.
		/// This is the value that will always be used if AutoSizeAxes is false.
		/// Changing YAxisWidth will start a change and cause a layout change.
		/// </summary>
		/// <param name="index">Identifies a Y axis (Axes.PrimaryYAxisIndex or Axes.SecondaryYAxisIndex).</param>
		/// <param name="width">The width to set.</param>
		public void SetYAxisWidth(int index, int width)
		{
			GraphAxes.CheckYAxisIndex(index);
			// 10000 means the full bounding dimension, so larger values are rejected.
			if (width < 0 || width > 10000)
			{
				string rangeString = String.Format(
					CultureInfo.CurrentCulture,
					Resources.AxisWidth_OutOfRange,
					0, 10000);

				throw new PropertyValueOutOfRangeException("width", width,
														   rangeString, Resources.AxisSettings_Title);
			}
			if (_yAxisWidth[index] != width)
			{
				GraphCommand command = StartChangeSettings(@"YWidth");
				_yAxisWidth[index] = width;
				CompleteChangeGraphLayout(false, command);
			}
		}

		/// <summary>
		/// Gets the X axis height.
		/// This method is a function that returns the height of the specified axis.
		/// This is the value that will always be used if AutoSizeAxes is false.
		/// </summary>
		/// <param name="index">Identifies an X axis
		/// (Axes.PrimaryXAxisIndex or Axes.SecondaryXAxisIndex).</param>
		/// <returns>The X axis height for the specified axis.</returns>
		public int GetXAxisHeight(int index)
		{
			GraphAxes.CheckXAxisIndex(index);
			return _xAxisHeight[index];
		}

		/// <summary>
		/// Gets the X axis height in real graph units.
		/// This method is a function that returns the height of the specified axis.
		/// </summary>
		/// <param name="index">Identifies an X axis
		/// (Axes.PrimaryXAxisIndex or Axes.SecondaryXAxisIndex).</param>
		/// <param name="boundingRect">The bounding rectangle.</param>
		/// <returns>
		/// The X axis height for the specified axis, in real graph units.
		/// </returns>
		public int GetXAxisHeight(int index, RectangleF boundingRect)
		{
			GraphAxes.CheckXAxisIndex(index);
			// Same ten-thousandths scale as the width, but taken from the rect height. For
			// example, 1200 on a 400-high rect gives 48.
			return (int)(boundingRect.Height * _xAxisHeight[index] / 10000.0);
		}

		/// <summary>
		/// Sets the X axis height.
		/// This method is a procedure for sets the height of the specified axis.
		/// Changing XAxisHeight will start a change and cause a layout change.
		/// </summary>
		/// <param name="index">Identifies an X axis
		/// (Axes.PrimaryXAxisIndex or Axes.SecondaryXAxisIndex).</param>
		/// <param name="height">The height to set.</param>
		public void SetXAxisHeight(int index, int height)
		{
			GraphAxes.CheckXAxisIndex(index);
			if (height < 0 || height > 10000)
			{
				string rangeString = String.Format(
					CultureInfo.CurrentCulture,
					Resources.AxisHeight_OutOfRange,
					0, 10000);

				throw new PropertyValueOutOfRangeException("height", height,
														   rangeString, Resources.AxisSettings_Title);
			}
			if (_xAxisHeight[index] != height)
			{
				GraphCommand command = StartChangeSettings(@"XHeight");
				_xAxisHeight[index] = height;
				CompleteChangeGraphLayout(false, command);
			}
		}

		/// <summary>
		/// Resets the widths and heights.
		/// </summary>
		public void ResetWidthsAndHeights()
		{
			// Loop bounds match the array sizes allocated in Initialize, which are 4 and 2.
			for (int i = 0; i < 4; i++)
			{
				_yAxisWidth[i] = DefaultYAxisWidth;
			}

			for (int i = 0; i < 2; i++)
			{
				_xAxisHeight[i] = DefaultXAxisHeight;
			}

			// The fields are written directly, so no undo command is recorded. Only
			// SettingsChanged is raised, with a null command.
			_axisToLabelSpacing = DefaultAxisToLabelSpacing;
			OnSettingsChanged(null);
		}

		/// <summary>
		/// Sets to defaults.
		/// Sets all variables to their default values.
		/// </summary>
		public void ResetToDefaults()
		{
			_autoSizeAxes = DefaultAutoSizeAxes;
			ResetWidthsAndHeights();

			// This goes through the property, so it records an undo command and raises
			// YAxesLayoutChanged when the layout differs. The other fields are assigned silently.
			YAxesLayout = DefaultYAxesLayout;
			_stackedAxes = false;

			_borderCurvesArea = CurvesBorderStyle.Line;
			_axisToLabelSpacing = DefaultAxisToLabelSpacing;

			_shadowWidth = DefaultShadowWidth;
			_shadowStyle = DefaultShadowStyle;
			_shadowColor = DefaultShadowColor;
			_shadowTransparency = DefaultShadowTransparency;
		}

		#endregion public methods

		#region events

		/// <summary>
		/// Raised after the YAxesLayout property has changed - you will
		/// need to ForceScreenRender the MainGraph after listening to this.
		/// </summary>
		public event EventHandler<GraphCommandEventArgs> YAxesLayoutChanged;

		/// <summary>
		/// Raised after the axis widths and heights have been reset.
		/// </summary>
		/// <remarks>You will need to ForceScreenRender the MainGraph after this.</remarks>
		public event EventHandler<GraphCommandEventArgs> SettingsChanged;

		#endregion events

		#region event handlers

		/// <summary>
		/// The OnYAxesLayoutChanged handler function is used to raise the YAxis
		/// settings changed event.
		/// </summary>
		/// <param name="command">The command.</param>
		protected void OnYAxesLayoutChanged(GraphCommand command)
		{
			if (YAxesLayoutChanged != null)
			{
				YAxesLayoutChanged(this, new GraphCommandEventArgs(command));
			}
			// The graph is notified even when no listener is attached to YAxesLayoutChanged.
			_mainGraph.OnGraphContentsChanged();
		}

		/// <summary>
		/// The OnSettingsChanged function is used to raise the settings
		/// changed event.
		/// </summary>
		/// <param name="command">The command.</param>
		private void OnSettingsChanged(GraphCommand command)
		{
			if (SettingsChanged != null)
			{
				SettingsChanged(this, new GraphCommandEventArgs(command));
			}
		}
		#endregion event handlers

		#region print methods

		/// <summary>
		/// Returns a string describing the auto sizing and the Y axes layout.
		/// </summary>
		/// <returns>
		/// A String representing this layout
		/// </returns>
		[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Convert.ToString(System.Boolean)", Justification = "The root cause is the default nature of Object.ToString -- as opposed to using a ToString specific to CalroVex.")]
		[Localizable(false)]
		public override string ToString()
		{

			StringBuilder sb = new StringBuilder();
			sb.Append("AutoSizeAxes=");
			sb.Append(_autoSizeAxes.ToString(CultureInfo.CurrentCulture));
			sb.Append("YAxesLayout=");
			sb.Append(_yAxesLayout.ToString());

			return sb.ToString();
		}

		#endregion print methods

		#region IVeryFastSerializable

		public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// The helper checks the type id and version header and yields the stored version,
			// which FastReadContent uses to branch. PostRead runs only when PreRead succeeded.
			FastSerializationReadHelper2 helper =
				new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);

			byte thisVersion;
			int bytesRead;
			bool success = helper.PreRead(out thisVersion, out bytesRead);
			if (success)
			{
				success = FastReadContent(reader, log, thisVersion, o);
				helper.PostRead();
			}

			return success;
		}

		public virtual void FastWrite(BinaryWriter writer, object o)
		{
			FastSerializationWriteHelper2 helper =
				new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);

			// The content must be wrapped by PreWrite/PostWrite so that FastRead's helper can
			// match the header.
			helper.PreWrite();
			FastWriteContent(writer, o);
			helper.PostWrite();
		}

		public short ObjectTypeId
		{
			// Type id checked by the read helper. Changing it makes previously saved data
			// unreadable.
			get { return 0x2200; }
		}

		#region private read/write methods

		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			bool readWrite = true;
			// The first fields are assigned through the property setters, so loading records undo
			// commands and raises change notifications. An out-of-range layout value throws here.
			YAxesLayout = (YAxesLayout)reader.ReadInt32();
			AutoSizeAxes = reader.ReadBoolean();
			StackedAxes = reader.ReadBoolean();
			var borderCurvesTemp = reader.ReadBoolean();
			// Formats before version 3 store only this bool. Version 3 overrides it further down
			// with the full enum.
			_borderCurvesArea = borderCurvesTemp ? CurvesBorderStyle.Line : CurvesBorderStyle.None;

			// Defaults are restored first, so slots the stream does not supply keep default
			// values. Surplus values are still read, which keeps the stream aligned.
			ResetWidthsAndHeights();
			int numYAxisWidths = reader.ReadInt32();
			int tmpWidth;
			for (int i = 0; i < numYAxisWidths; i++)
			{
				tmpWidth = reader.ReadInt32();

				if (i < _yAxisWidth.Length)
				{
					_yAxisWidth[i] = tmpWidth;
				}
			}

			int numXAxisHeights = reader.ReadInt32();
			for (int i = 0; i < numXAxisHeights; i++)
			{
				tmpWidth = reader.ReadInt32();
				if (i < _xAxisHeight.Length)
				{
					_xAxisHeight[i] = tmpWidth;
				}
			}

			// Goes through the setter, so a stored value outside 0..10000 throws.
			AxisToLabelSpacing = reader.ReadInt32();

			// Version 1 data has no shadow fields, so defaults are used for them.
			if (thisVersion > 1)
			{
				_shadowStyle = (ShadowStyle)reader.ReadInt32();
				_shadowWidth = reader.ReadInt32();
				TAColor shadowColor = new TAColor();
				readWrite = shadowColor.FastRead(reader, log, o);
				// If the color read fails, the transparency is not read either, and false is
				// returned to the caller.
				if (readWrite)
				{
					_shadowColor = shadowColor.Color;
					_shadowTransparency = reader.ReadInt32();
				}

				if (thisVersion > 2)
				{
					_borderCurvesArea = (CurvesBorderStyle)(reader.ReadInt32());
				}
			}
			else
			{
				_shadowStyle = DefaultShadowStyle;
				_shadowWidth = DefaultShadowWidth;
				_shadowColor = DefaultShadowColor;
				_shadowTransparency = DefaultShadowTransparency;
			}
			return readWrite;
		}

		private void FastWriteContent(BinaryWriter writer, object o)
		{
			// The field order must match FastReadContent exactly. The bool border and the enum
			// border are both written so that older readers still get a value.
			writer.Write((int)(_yAxesLayout));
			writer.Write(_autoSizeAxes);
			writer.Write(_stackedAxes);
			writer.Write(_borderCurvesArea != CurvesBorderStyle.None);
			writer.Write(_yAxisWidth.Length);
			foreach (int width in _yAxisWidth)
			{
				writer.Write(width);
			}

			writer.Write(_xAxisHeight.Length);
			foreach (int height in _xAxisHeight)
			{
				writer.Write(height);
			}

			writer.Write(_axisToLabelSpacing);
			writer.Write((int)_shadowStyle);
			writer.Write(_shadowWidth);
			TAColor shadowColor = new TAColor(_shadowColor);
			shadowColor.FastWrite(writer, o);
			writer.Write(_shadowTransparency);
			writer.Write((int)_borderCurvesArea);
		}

		/// <summary>
		/// Gets the version of the object, incremented whenever the
		/// format of the serialized data changes.
		/// </summary>
		/// <value></value>
		public byte Version
		{
			get { return SerializationVersion; }
		}
		#endregion private read/write methods
		#endregion IVeryFastSerialize

		#region Private

		#region IGraphObjectUndo

		public bool Undoing
		{
			get { return _mainGraph.Undoing; }
			set
			{
				_mainGraph.Undoing = value;
			}
		}

		public void LoadMemento(Stream stream)
		{
			GraphCommand.LoadMemento(stream, this, null);
		}

		public void OnPropertiesChanged()
		{
			if (_mainGraph != null)
			{
				_mainGraph.OnPropertiesChanged();
			}
		}

		public bool CanUndo
		{
			get
			{
				return _mainGraph != null && _mainGraph.CanUndo;
			}
		}

		#endregion IGraphObjectUndo

		/// <summary>
		/// StartChangeSettings function initiates a potential change to
		/// the graph settings.
		/// </summary>
		/// <remarks>
		/// <para>
		/// In order to ensure that the undo facility works, all member
		/// variables defining the graph settings must be changed by calling
		/// this method if they are changed to other than their default
		/// values. Failing to do this will result in the settings being
		/// unchanged after an undo operation has been performed.
		/// </para>
		/// </remarks>
		/// <param name="propertyName">The name of the property changing.</param>
		private GraphCommand StartChangeSettings([Localizable(false)] string  propertyName)
		{
			// The same action, TextSettingsChanged, is used for every layout property. Only the
			// undo text differs, and it is looked up by property name.
			return new GraphCommandAutoStore(
				this,
				GraphAction.TextSettingsChanged,
				GraphStringPool.Instance.GetUndoString(propertyName));
		}

		/// <summary>
		/// The CompleteChange function is used to store the state for the change,
		/// if necessary, then process the change.
		/// </summary>
		/// <param name="command">The command that was created in StartChangeSettings.</param>
		private void CompleteChangeSettings(GraphCommand command)
		{
			// The memento is stored after the field has changed, giving the "after" state that
			// pairs with the state captured when the command was created.
			command.StoreMementoNew(this, null);
			_mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
			_mainGraph.OnGraphContentsChanged();
		}


		/// <summary>
		/// Completes a change to the YAxesLayout
		/// </summary>
		/// <param name="command">The command.</param>
		private void CompleteChangeYAxesLayout(GraphCommand command)
		{
			command.StoreMementoNew(this, null);
			OnYAxesLayoutChanged(command);
		}


		private void CompleteChangeGraphLayout(bool rescaleRequired, GraphCommand command)
		{
			command.StoreMementoNew(this, null);
			// The layout change and rescale are handled by MainGraph, which also receives the
			// command.
			_mainGraph.OnGraphLayoutChanged(rescaleRequired, command);
		}	
		#endregion Private
	}

	#endregion GraphLayout class
}
