using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.RenmeDor.PyThunk;


namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// ElteVan.
	/// </summary>
	[ToolboxBitmap(typeof(ElteVan), "ElteVan.ico")]
	public class ElteVan : UserControl, ISupportInitialize, IWritable, ILegacyFormatReadable, ICmdConsumer
	{
		#region Enums

		private delegate void NoParametersDelegate();
		private delegate void PreferenceChangedDelegate(VariablePreferenceEventArgs e);
		private delegate void VariablesChangedDelegate(MultipleEventArgs e);

		#endregion

		#region Class Variables

		private bool _useLocalBuffering = true;
		private GraphObjectsEnabled _whatToDraw = new GraphObjectsEnabled();
		private readonly GraphObjectsEnabled _whatCanBeSelected = new GraphObjectsEnabled();
		private bool _sizeToFill = true;
		private Capabilities _capabilities = new Capabilities();
		private readonly NotificationExceptionHandler _mouseMoveExceptionHandler = new NotificationExceptionHandler()
		{
			NotificationNumber = (ushort) GraphNotifyEvents.MouseMoveException,
			Message = "Failed to process the mouse move on the graph",
		};
		private readonly NotificationExceptionHandler _mouseWheelExceptionHandler = new NotificationExceptionHandler()
		{
			NotificationNumber = (ushort) GraphNotifyEvents.MouseWheelException,
			Message = "Failed to process the mouse wheel on the graph",
		};
		private IContainer components = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ElteVan()
		{
			ThisObjectIndex = _objectCount++;

			InitializeComponent();
			_graphToolTip = new GraphToolTip
			{
				Control = this
			};

			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);

			_preferences = new VariablePreferences();
			_preferences.PreferenceChanged += PreferencesPreferenceChanged;

			InformationOnScreenDefault = GraphInformationDisplay.ConditionAndSummary;
			InformationOnPrinterDefault = GraphInformationDisplay.ConditionAndSummary;

			_graph = new MainGraph(this);
			_graphDisplay = _graph.DisplayObject as MainGraphDisplay;
			_graphDisplay.GraphBitmapChanged += OnBitmapGraphChanged;

			_whatToDraw.Changed += WhatToDrawChanged;

			ParentChanged += ElteVanParentChanged;
			ContextMenuStripChanged += ElteVanContextMenuStripChanged;
			VariablesManager.Instance.Events.OnChanged += VariablesChanged;
			_capabilities.Changed += CapabilitiesChanged;

			FontRatio = 1f;
			Resolution = new GraphResolution();
		}

		#endregion

		#region Public Methods

		public void SetPlotBackgroundStyle(BackgroundStyle backgroundStyle)
		{
			_graph.PlotBackgroundStyle = backgroundStyle;
		}

		public void SetPlotBackgroundColor1(Color plotColor1)
		{
			_graph.PlotBackgroundColor1 = plotColor1;
		}


		#endregion

		#region Event Handlers

		private void ElteVanContextMenuStripChanged(object sender, EventArgs e)
		{
			_graph.OnContextMenuStripChanged();
		}

		private void ElteVanParentChanged(object sender, EventArgs e)
		{
			_graph.OnParentChanged();
		}

		private void OnBitmapGraphChanged(object sender, EventArgs e)
		{
			var copy = ControlBitmapChanged;
			if (copy != null)
			{
				copy(sender, e);
			}
		}

		#endregion

		#region Properties - public

		private bool InvalidateAfterPaint { get; set; }

		private bool IsMovingDockableObjects { get; set; }

		private bool OldUseLocalBuffering { get; set; }

		private GraphObjectsEnabled OldWhatToDraw { get; set; }

		public Point MouseClickPoint { get; set; }

		/// <summary>
		/// Defines the preferences for variables displaed on the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IVariablePreferences Preferences
		{
			get
			{
				return _preferences;
			}
			set
			{
				CheckParameter.ForNull(value, "The preferences cannot be set to null.");
				// The old preferences are unhooked before the new ones are hooked, so changes from
				// the replaced object no longer reach this control.
				if (_preferences != null)
				{
					_preferences.PreferenceChanged -= PreferencesPreferenceChanged;
				}
				_preferences = value;
				_preferences.PreferenceChanged += PreferencesPreferenceChanged;

				// Every axis picks up the new preferences and rescales on the next layout.
				foreach (var axis in AllAxes)
				{
					var axisDefinition = (AxisDefinition) axis;
					axisDefinition.Preferences = Preferences;
					axisDefinition.RecalculateScaleRequired = true;
				}
				_graph.ForceReposition();
			}
		}

		/// <summary>
		/// Defines the user preferences used by the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPreferences UserPreferences
		{
			get
			{
				return _userPreferences;
			}
			set
			{
				CheckParameter.ForNull(value, "The user preferences cannot be set to null.");
				_userPreferences = value;
				_graph.OnUserPreferencesChanged();
			}
		}

		/// <summary>
		/// Defines the variables handler used by the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IVariablesHandler VariablesHandler
		{
			get
			{
				return _variablesHandler;
			}
			set
			{
				if (_variablesHandler != null)
				{
					var events = _variablesHandler as IVariablesHandlerEvents;
					CheckParameter.ForNull(events, null);
					if (events != null)
					{
						events.PreferencesChanged -= VariablesHandlerPreferencesChanged;
						events.OverridesChanged -= VariablesHandlerOverridesChanged;
					}
				}
				_variablesHandler = value;
				if (_variablesHandler != null)
				{
					var events = _variablesHandler as IVariablesHandlerEvents;
					CheckParameter.ForNull(events, null);
					if (events != null)
					{
						events.PreferencesChanged += VariablesHandlerPreferencesChanged;
						events.OverridesChanged += VariablesHandlerOverridesChanged;
					}
					foreach (var axis in AllAxes)
					{
						var axisDefinition = (AxisDefinition) axis;
						axisDefinition.Preferences = _variablesHandler.VariablePreferences;
						axisDefinition.UpdateDisplayedVariables();
						axisDefinition.RecalculateScaleRequired = true;
					}
					_graph.ForceReposition();
				}
			}
		}

		private void VariablesHandlerOverridesChanged(object sender, VariableOverrideEventArgs e)
		{
			try
			{
				if (!_alreadyDisposed)
				{
					ForceRecalculateScales();
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.VariablesOverridesChangedException, 
					"Failed to handle the variables overrides changed on the graph", ex);
			}
		}

		private void VariablesHandlerPreferencesChanged(object sender, VariablePreferenceEventArgs e)
		{
			try
			{
				if (!_alreadyDisposed)
				{
					ForceRecalculateScales();
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.VariablesPreferencesChangedException, 
					"Failed to handle the variables preferences changed on the graph", ex);
			}
		}

		/// <summary>
		/// Defines how the background of the graph is drawn.
		/// </summary>
		[Description("Defines how the background of the graph is drawn.")]
		[DefaultValue(BackgroundStyle.Solid)]
		public BackgroundStyle BackgroundStyle
		{
			get { return _graph.BackgroundStyle; }
			set
			{
				_graph.BackgroundStyle = value;
			}
		}

		/// <summary>
		/// Defines the part of the background area that is colored.
		/// </summary>
		[Description("Defines which part of the background area is colored.")]
		[DefaultValue(BackgroundArea.EntireControl)]
		public BackgroundArea BackgroundArea
		{
			get { return _graph.BackgroundArea; }
			set { _graph.BackgroundArea = value; }
		}

		/// <summary>
		/// Defines the first background color - used for the solid background and the start color for a gradient.
		/// </summary>
		[Description("The first background color - used for the solid background and the start color for a gradient.")]
		public Color BackgroundColor1
		{
			get { return _graph.BackgroundColor1; }
			set
			{
				_graph.BackgroundColor1 = value;
			}
		}

		/// <summary>
		/// Defines the second background color - used for end color for a gradient.
		/// </summary>
		[Description("The second background color - used for end color for a gradient.")]
		public Color BackgroundColor2
		{
			get { return _graph.BackgroundColor2; }
			set { _graph.BackgroundColor2 = value; }
		}

		/// <summary>
		/// Defines the background of the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphBackgroundSettings BackgroundSettings
		{
			get { return _graph.BackgroundSettings; }
		}

		/// <summary>
		/// Defines the settings for the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphSettings Settings
		{
			get { return _graph.Settings; }
		}

		/// <summary>
		/// Defines how the y axes are laid out relative to the graph curve area.
		/// </summary>
		[Description("Defines how the y axes are laid out relative to the graph curve area.")]
		public YAxesLayout YAxesLayout
		{
			get { return _graph.GraphLayout.YAxesLayout; }
			set { _graph.GraphLayout.YAxesLayout = value; }
		}

		/// <summary>
		/// Defines how the y axes are laid out relative to the graph curve area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AxesAllOutside
		{
			get { return _graph.GraphLayout.AxesAllOutside; }
		}

		/// <summary>
		/// Defines how the y axes are laid out relative to the graph curve area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AxesInsideAndOutside
		{
			get { return _graph.GraphLayout.AxesInsideAndOutside; }
		}

		/// <summary>
		/// Defines whether axes are auto-sized given the content or not. 
		/// </summary>
		[Description("Defines whether axes are auto-sized given the content or not.")]
		public bool AutoSizeAxes
		{
			get { return _graph.GraphLayout.AutoSizeAxes; }
			set { _graph.GraphLayout.AutoSizeAxes = value; }
		}

		/// <summary>
		/// Defines the distance between the axis and the top of the axis label in normalized coordinates (1 - 10000).
		/// </summary>
		[Description("Distance between the axis and the top of the axis label in normalised coordinates (1 - 10000).")]
		public int AxisToLabelSpacing
		{
			get { return _graph.GraphLayout.AxisToLabelSpacing; }
			set { _graph.GraphLayout.AxisToLabelSpacing = value; }
		}

		/// <summary>
		/// Defines how the graph curve area should be bordered (i.e. there is a line all around)
		/// </summary>
		[Description("Defines how the graph curve area should be bordered (i.e. there is a line all around)")]
		[DefaultValue(CurvesBorderStyle.Line)]
		public CurvesBorderStyle BorderCurvesArea
		{
			get { return _graph.GraphLayout.BorderCurvesArea; }
			set { _graph.GraphLayout.BorderCurvesArea = value; }
		}

		/// <summary>
		/// Defines whether the graph fills the control.
		/// </summary>
		[Description("Defines whether the graph fills the control.")]
		[DefaultValue(true)]
		public bool SizeToFill
		{
			get { return _sizeToFill; }
			set
			{
				var resized = SizeToFill != value;
				_sizeToFill = value;
				if (resized)
				{
					MakeGraphRectangle();
					_graph.ForceReposition();
				}
			}
		}

		/// <summary>
		/// Defines the graph layout.
		/// </summary>
		[Description("Defines the graph layout.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphLayout GraphLayout
		{
			get { return _graph.GraphLayout; }
		}

		/// <summary>
		/// Defines the rectangle where the graph is being displayed.
		/// </summary>
		[Description("Rectangle where the graph is being drawn.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle GraphRectangle
		{
			get { return _graphRectangle; }
		}

		/// <summary>
		/// Defines the resolution that the graph is being displayed.
		/// </summary>
		[Browsable(false)]
		public GraphResolution Resolution { get; private set; }

		/// <summary>
		/// Provides a ratio used for sizing fonts - based on the current resolution and display.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float FontRatio { get; private set; }

		/// <summary>
		/// Defines the ratio by which the graph is being displayed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public float DisplayRatio
		{
			get { return _displayRatio; }
			set
			{
				if (!_displayRatio.EqualishTo(value))
				{
					_displayRatio = value;
					ResetFontRatio();
					_graph.ForceResize();
				}
			}
		}

		/// <summary>
		/// Indicates whether the graph has anything to display.
		/// </summary>
		[Browsable(false)]
		public bool IsGraphDefined
		{
			get { return _graph.IsGraphDefined; }
		}

		/// <summary>
		/// Indicates whether load is complete.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsFullyLoaded
		{
			get;
			private set;
		}

		/// <summary>
		/// Defines the axes common settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxesCommonSettings AxesCommonSettings
		{
			get { return _graph.AxesCommonSettings; }
		}

		/// <summary>
		/// Gets the x1 axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis AxisX1
		{
			get { return _graph.AxisX1; }
		}

		/// <summary>
		/// Gets the y1 axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public IAxis AxisY1
		{
			get { return _graph.AxisY1; }
		}

		/// <summary>
		/// Gets the y2 axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis AxisY2
		{
			get { return _graph.AxisY2; }
		}

		/// <summary>
		/// Gets the y3 axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis AxisY3
		{
			get { return _graph.AxisY3; }
		}

		/// <summary>
		/// Gets the y4 axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis AxisY4
		{
			get { return _graph.AxisY4; }
		}

		/// <summary>
		/// Defines the active x axis - to be used for displaying x axis stuff.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis ActiveXAxis
		{
			get { return _graph.ActiveXAxis; }
			protected set { _graph.ActiveXAxis = value as AxisDefinition; }
		}

		/// <summary>
		/// Defines the active y axis - to be used for displaying y axis stuff.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxis ActiveYAxis
		{
			get { return _graph.ActiveYAxis; }
			protected set { _graph.ActiveYAxis = value as AxisDefinition; }
		}

		/// <summary>
		/// Gets an enumerator that can be used to iterate through the axis collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxisCollection AllAxes
		{
			get { return new AxisCollection(_graph); }
		}

		/// <summary>
		/// Gets an enumerator that can be used to iterate through the axis collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxisCollection XAxes
		{
			get { return new AxisCollection(_graph, AxisOrientation.Horizontal); }
		}

		/// <summary>
		/// Gets an enumerator that can be used to iterate through the axis collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAxisCollection YAxes
		{
			get { return new AxisCollection(_graph, AxisOrientation.Vertical); }
		}

		/// <summary>
		/// Defines the graph title.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITitle Title
		{
			get { return _graph.Title; }
		}

		/// <summary>
		/// Defines the graph header.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IHeader Header
		{
			get { return _graph.Header; }
		}

		/// <summary>
		/// Defines the graph's information text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IInformationText InformationText
		{
			get { return _graph.InformationText; }
		}

		/// <summary>
		/// Defines the graph annotations.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAnnotations Annotations
		{
			get { return _graph.Annotations; }
		}

		/// <summary>
		/// Defines the graph's default annotation.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAnnotation DefaultAnnotation
		{
			get { return _graph.DefaultAnnotation; }
		}

		/// <summary>
		/// Defines the graph's default annotation (line to point).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ILineToPoint DefaultAnalysisLineToPoint
		{
			get { return _graph.DefaultAnalysisLineToPoint; }
		}

		/// <summary>
		/// Defines the graph legend.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ILegend Legend
		{
			get { return _graph.Legend; }
		}

		/// <summary>
		/// Defines the graph's cursors.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphCursors Cursors
		{
			get { return _graph.Cursors; }
		}

		/// <summary>
		/// Defines the graph's curves.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphCurvesCollection Curves
		{
			get { return _graph.Curves; }
		}

		/// <summary>
		/// Defines the graph's curves' display settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICurvesDisplaySettings CurvesDisplaySettings
		{
			get { return _graph.CurvesSettings; }
		}

		/// <summary>
		/// Defines the graph's current selection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphSelectionCollection Selection
		{
			get { return _graph.Selection; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphCurveSelection CurveSelection
		{
			get { return _graph.CurveSelection; }
		}

		/// <summary>
		/// Defines which parts of the graph should be displayed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphObjectsEnabled WhatToDraw
		{
			get { return _whatToDraw; }
		}

		/// <summary>
		/// Defines which parts of the graph can be selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphObjectsEnabled WhatCanBeSelected
		{
			get { return _whatCanBeSelected; }
		}

		/// <summary>
		/// Defines what can be done to the graph.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Capabilities Capabilities
		{
			get { return _capabilities; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentYVariableCount
		{
			get { return _graph.CurrentYVariableCount; }
		}

		public bool DelayedUpdateEnabled
		{
			get { return _graph.DelayedUpdateEnabled; }
			set { _graph.DelayedUpdateEnabled = value; }
		}

		public bool UseLocalBuffering
		{
			get { return _useLocalBuffering; }
			set
			{
				if (_useLocalBuffering != value)
				{
					_useLocalBuffering = value;
					// Local buffering uses the control's own bitmaps, so WinForms double buffering
					// is turned off. Direct drawing uses WinForms double buffering instead, and
					// the local bitmaps are freed.
					if (_useLocalBuffering)
					{
						DoubleBuffered = false;
					}
					else
					{
						DoubleBuffered = true;
						DeleteBufferBitmap();
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Defines a provider for the axis defaults used when adding axis.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IGraphAxisDefaults AxisDefaultsProvider { get; set; }

		[Browsable(false)]
		public string GraphNotDefinedString
		{
			get
			{
				if (_graphNotDefinedString == null)
				{
					return Resources.GraphNotDefinedText;
				}
				return _graphNotDefinedString;
			}
			set { _graphNotDefinedString = value; }
		}

		public bool OverrideSuspendPaint { get; set; }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SuspendEvents
		{
			get { return _suspendEvents; }
			set
			{
				if (_suspendEvents != value)
				{
					_suspendEvents = value;
					// Resuming events raises one AvailableObjectsChanged and one PropertiesChanged
					// to cover whatever was suppressed meanwhile.
					if (!_suspendEvents)
					{
						OnAvailableObjectsChanged();
						OnPropertiesChanged();
					}
				}
			}
		}

		public GraphInformationDisplay InformationAllowed { get; set; }

		public GraphInformationDisplay InformationOnScreenDefault { get; set; }

		public GraphInformationDisplay InformationOnPrinterDefault { get; set; }

		public bool IsModalFormShown
		{
			get { return _graph.IsModalFormShown; }
		}

		public long MaxDrawTime { get; private set; }

		public bool IgnoreDataChangeIfWithinScaleRange { get; set; }

		/// <summary>
		/// Defines whether in a print state.
		/// </summary>
		[Browsable(false)]
		public bool IsPrinting { get; set; }

		/// <summary>
		/// Indicates whether drawing to an external bitmap.
		/// </summary>
		[Browsable(false)]
		public bool DrawingToExternalBitmap { get; private set; }

		[Browsable(false)]
		public Size VisibleScrollBarSizes
		{
			get
			{
				if (_graph != null)
				{
					var sizes = _graph.GetVisibleScrollBarSize();
					return new Size((int)Math.Round(sizes.Width),
							(int)Math.Round(sizes.Height));
				}

				return Size.Empty;
			}
		}

		public Bitmap ControlBitmap { get { return _graphDisplay.MainGraphBitmap; } }

		protected bool AddCommandToUndo
		{
			// The graph's flag is overridden while SuspendUndo calls are outstanding. Read
			// therefore saves and restores the graph's own flag rather than this effective value.
			get { return _graph.AddCommandToUndo && _suspendUndo == 0; }
			set { _graph.AddCommandToUndo = value; }
		}

		internal bool CanUndo
		{
			get { return _suspendUndo == 0; }
		}

		internal bool InErrorState
		{
			get { return _lastPaintErrorMessage != null; }
		}

		private Rectangle ScreenGraphRectangle { get; set; }

		private bool ScreenUseLocalBuffering { get; set; }

		private List<GraphObjectPosition> ScreenObjectPositons { get; set; }

		private float ScreenFontRatio { get; set; }

		#endregion

		#region Public Methods

		public void RaiseContentsChanged()
		{
			OnGraphContentsChanged();
		}

		/// <summary>
		/// Use these parameters to print the physical graph on some context other than the exact graphics context that the graph is currently presented within.
		/// The options available are:
		/// . Use a different Rectangle than the one that the graph currently appears within.
		/// . Specify that the drawing rectangle is measured in hundreths of an inch rather than pixels.
		/// . Print according to the resolution you specify
		/// </summary>
		/// <param name="graphics">Graphics device to draw on.</param>
		/// <param name="bounds">Area where the image will be drawn.</param>
		public void Print(Graphics graphics, Rectangle bounds)
		{
			CheckParameter.ForNull(graphics, null);

			try
			{
				// BeforePrint saves the screen rectangle, buffering, object positions and font
				// ratio. The finally block must always call AfterPrint to restore them, even if
				// drawing throws.
				BeforePrint(RectangleUnits.HundrethInch);

				var rect = bounds;
				//// Graphics is 1 pixel bigger than the graph draw area.
				//// So fudge to be one pixel smaller so that the border is visible
				rect.Width -= 1;
				rect.Height -= 1;
				_graphRectangle = rect;

				// This must come after BeforePrint has stored ScreenGraphRectangle. With an empty
				// screen rectangle the ratio falls back to 1.
				CalculateFontRatio(graphics, rect);

				var whatToDraw = GetPrintWhatToDraw();

				_graph.CacheTextFromUiThread(graphics, whatToDraw);
				_graph.Draw(graphics, bounds, bounds, whatToDraw, _graph, false);
			}
			finally
			{
				AfterPrint();
			}
		}

		/// <summary>
		/// Interactive and screen-only parts are turned off for printing. The background and
		/// shadows are kept only when the graph is set to include its background when printing. The
		/// copy leaves _whatToDraw itself untouched.
		/// </summary>
		private GraphObjectsEnabled GetPrintWhatToDraw()
		{
			var whatToDraw = new GraphObjectsEnabled(_whatToDraw);

			whatToDraw.Set(DrawingPart.AxisScrollBars, false);
			whatToDraw.Set(DrawingPart.SelectionHandles, false);
			whatToDraw.Set(DrawingPart.LegendCurveSelection, false);
			whatToDraw.Set(DrawingPart.ActiveAxes, false);
			if (!_graph.IncludeBackgroundWhenPrinting)
			{
				whatToDraw.Set(DrawingPart.Background, false);
				whatToDraw.Set(DrawingPart.Shadows, false);
			}
			whatToDraw.Set(DrawingPart.ItemsUsingBitmap, false);
			whatToDraw.Set(DrawingPart.SymbolsUsingBitmap, false);
			whatToDraw.Set(DrawingPart.ToScreen, false);
			whatToDraw.Set(DrawingPart.ObjectsMoving, false);

			whatToDraw.Set(DrawingPart.UseObjectsMoving, false);
			return whatToDraw;
		}

		private void BeforePrint(RectangleUnits rectangleUnits)
		{
			Resolution.GraphRectangleUnits = rectangleUnits;

			ScreenGraphRectangle = _graphRectangle;
			ScreenUseLocalBuffering = UseLocalBuffering;
			ScreenObjectPositons = _graph.GetObjectPositions();
			ScreenFontRatio = FontRatio;

			ResetFontRatio();
			_graphDisplay.BeforePrint(rectangleUnits);
			_graphDisplay.OnDisplaySettingsChanged();

			IsPrinting = true;

			// Any Abandon or Restart left over from a screen draw is cleared, otherwise the print
			// draw could stop straight away.
			_graph.StopDraw = StopDrawState.No;
		}

		/// <summary>
		/// Resets the fonts used in the graph to be based on the default resolution.
		/// </summary>
		public void ResetFontRatio()
		{
			// Zero means no display ratio has been set, so fonts use a ratio of 1.
			FontRatio = DisplayRatio.IsZeroish() ? 1 : DisplayRatio;
		}

		/// <summary>
		/// Sets the fonts used in the graph to be based on the control's dpi and the size of the given container.
		/// </summary>
		public void SetFontRatio(SizeF containerSize)
		{
			if (!containerSize.Height.IsZeroish())
			{
				// The ratio compares graph height to container height. For example, a 300 px graph
				// in a 600 px container gives 0.5. A container height of zero gives 1.
				FontRatio = _graphRectangle.Height / containerSize.Height;
			}
			else
			{
				FontRatio = 1;
			}
		}

		private void AfterPrint(bool doReinstatePositions = true)
		{
			// An empty ScreenGraphRectangle means nothing was saved, so the current rectangle is
			// kept.
			if (!ScreenGraphRectangle.IsEmpty)
			{
				_graphRectangle = ScreenGraphRectangle;
				ScreenGraphRectangle = Rectangle.Empty;
			}
			// Metafile export can skip restoring positions. The saved list is then kept and would
			// be reused by a later call.
			if (ScreenObjectPositons != null && doReinstatePositions)
			{
				_graph.ReinstatePositions(ScreenObjectPositons);
				ScreenObjectPositons = null;
			}
			// This goes through the property setter, so the DoubleBuffered state and buffers are
			// brought back in line and the control is invalidated.
			UseLocalBuffering = ScreenUseLocalBuffering;
			_graphDisplay.AfterPrint();
			_graphDisplay.OnDisplaySettingsChanged();
			Resolution.GraphRectangleUnits = RectangleUnits.Pixel;
			FontRatio = ScreenFontRatio;
			
			IsPrinting = false;
			// The layout is rebuilt for screen units after printing changed the rectangle and font
			// ratio.
			_graph.ForceReposition(ForceUpdate.Yes);
		}

		/// <summary>
		/// Use this method to direct the drawing of a graph to some context other than the exact graphics context that the graph is currently presented within but in response to the Print Page event.
		/// The options available are:
		/// . Use a different Rectangle than the one that the graph currently appears within.
		/// . Specify that the drawing rectangle is measured in hundreths of an inch rather than pixels.
		/// . Print according to the resolution you specify
		/// </summary>
		/// <param name="graphics">Graphics device to draw on.</param>
		/// <param name="bounds">Area where the image will be drawn.</param>
		/// <param name="e">If e HasMorePages is returned true, the Print Page event will be re-triggered</param>
		public void Print(Graphics graphics, Rectangle bounds, PrintPageEventArgs e)
		{
			CheckParameter.ForNull(graphics, null);

			try
			{
				BeforePrint(RectangleUnits.HundrethInch);

				var rect = bounds;
				//// Graphics is 1 pixel bigger than the graph draw area.
				//// So fudge to be one pixel smaller so that the border is visible
				rect.Width -= 1;
				rect.Height -= 1;
				_graphRectangle = rect;

				CalculateFontRatio(graphics, rect);

				var whatToDraw = GetPrintWhatToDraw();

				_graph.CacheTextFromUiThread(graphics, whatToDraw);
				_graph.Draw(graphics, bounds, bounds, whatToDraw, _graph, false);
			}
			finally
			{
				AfterPrint();
			}
		}

		/// <summary>
		///  Resets everything back to it's default. 
		/// </summary>
		public void ResetToDefaults()
		{
			_graph.ResetToDefaults();
		}

		public void ResetCurrentObjectToDefaults()
		{
			_graph.ResetCurrentObjectToDefaults();
		}

		/// <summary>
		/// Attempts to find the requested object within the graph.
		/// </summary>
		/// <param name="objectType">Type of object to look for.</param>
		/// <returns>Object found - Null if not found</returns>
		public IGraphBaseObject FindObject(GraphObjectType objectType)
		{
			return _graph.FindObject(objectType);
		}

		public VariableDisplayCollection GetAvailableVariables(IAxis axis, bool extendedList)
		{
			return _graph.GetAvailableVariables(axis, extendedList);
		}

		public void Copy(int imageSizeWidth = -1, int imageSizeHeight = -1)
		{
			_graph.Copy(imageSizeWidth, imageSizeHeight);
		}

		/// <summary>
		/// Indicates whether the currently selected object is cutable.
		/// </summary>
		public bool CanCut
		{
			get { return _graph.CanCutSelected; }
		}

		/// <summary>
		/// Cuts the current contents from the graph.
		/// </summary>
		public void Cut()
		{
			_graph.Cut();
		}

		/// <summary>
		/// Returns false only when no bitmap was produced. Failures are reported and then rethrown,
		/// so callers still see the exception.
		/// </summary>
		public bool SaveToImageFile(string fileName, ImageFormat format, int width = -1, int height = -1)
		{
			CheckParameter.ForNullOrEmpty(fileName, null);
			var saved = false;
			try
			{
				using (var bitmap = GraphToBitmap(width, height))
				{
					if (bitmap != null)
					{
						bitmap.Save(fileName, format);
						saved = true;
					}
				}
			}
			catch (Exception e)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, (ushort)GraphNotifyEvents.SaveImageFileFailed, Resources.SaveImageFileFailed, e);
				throw;
			}

			return saved;
		}

		/// <summary>
		/// Indicates whether there's something in the paste buffer.
		/// </summary>
		public bool CanPaste
		{
			get { return _graph.CanPaste; }
		}

		/// <summary>
		/// Adds anything currently on the paste buffer to the graph.
		/// </summary>
		public void Paste()
		{
			_graph.Paste();
		}

		/// <summary>
		/// Indicates whether the currently selected object can be deleted.
		/// </summary>
		public bool CanDelete
		{
			get { return _graph.CanDeleteSelected; }
		}

		/// <summary>
		/// Deletes the currently selected object. 
		/// </summary>
		public void Delete()
		{
			_graph.Delete();
		}

		/// <summary>
		/// Undoes the last graph settings change.
		/// </summary>
		public bool Undo(int recordCount)
		{
			// While undo is suspended, undo and redo do nothing and return false, whatever history
			// exists.
			return _suspendUndo == 0 && _graph.Undo(recordCount);
		}

		/// <summary>
		/// Redoes the last graph settings change.
		/// </summary>
		public bool Redo(int recordCount)
		{
			return _suspendUndo == 0 && _graph.Redo(recordCount);
		}

		/// <summary>
		/// Intended usage callback for when the graph delayed update may need to be performed.
		/// Will update any display options if the delayed update is enabled.
		/// </summary>
		public void OnDelayedUpdate()
		{
			_graph.OnDelayedUpdate();
		}

		/// <summary>
		/// Intended usage callback for when the graph delayed update may have been enabled/disabled.
		/// </summary>
		public void OnDelayedUpdateStateChanged()
		{
			_graph.OnDelayedUpdateStateChanged();		
		}

		/// <summary>
		/// Forces regeneration of the bitmap.
		/// </summary>
		public void ForceRegenerateBitmap(RequireRegenerateBitmap whatToRegenerate)
		{
			_regenerateBitmap = UpdateRegenerateBitmap(_regenerateBitmap, whatToRegenerate);
			// Restart is only signalled when a generator is running. Otherwise the next paint
			// picks up _regenerateBitmap in CheckBitmapAvailable.
			if (_bitmapGenerator != null && _regenerateBitmap == RequireRegenerateBitmap.Yes)
			{
				_graph.StopDraw = StopDrawState.Restart;
			}
		}

		/// <summary>
		/// Updates the 'regenerate required' state.
		/// </summary>
		public static RequireRegenerateBitmap UpdateRegenerateBitmap(RequireRegenerateBitmap currentState, RequireRegenerateBitmap updateState)
		{
			// RequireRegenerateBitmap is ordered No < Foreground < Yes, and this only ever raises
			// the state. For example, Foreground with a No update stays Foreground, and Foreground
			// with a Yes update becomes Yes. Any value not listed in the switch is returned
			// unchanged.
			var resultState = currentState;
			switch (currentState)
			{
				case RequireRegenerateBitmap.No:
					resultState = updateState;
					break;
				case RequireRegenerateBitmap.Yes:
					// No point moving from the highest!
					break;
				case RequireRegenerateBitmap.Foreground:
					if (updateState == RequireRegenerateBitmap.Yes)
					{
						resultState = updateState;
					}
					break;
			}
			return resultState;
		}

		/// <summary>
		/// Indicates whether to allow scale type changes to be made.
		/// Changing to false will use the graph's existing scale type.
		/// </summary>
		public void EnableScaleTypeChanges(bool doEnable)
		{
			// Enabling removes the scale type commands from the list. Disabling lists them and
			// switches the list to disallow mode.
			if (doEnable)
			{
				Capabilities.RemoveCommand("GraphAxisLog");
				Capabilities.RemoveCommand("GraphAxisAbsolute");
				Capabilities.RemoveCommand("GraphAxisNormalize");
			}
			else
			{
				Capabilities.AddCommand("GraphAxisLog");
				Capabilities.AddCommand("GraphAxisAbsolute");
				Capabilities.AddCommand("GraphAxisNormalize");
				Capabilities.AllowListedCommands = CalroVex.CommonComponents.Graph.Capabilities.ListedCommands.Disallow;
			}
		}

		/// <summary>
		/// Suspends any redrawing of the graph.
		/// </summary>
		public void SuspendRedraw()
		{
			// Calls must be balanced with ResumeRedraw. The bitmap is invalidated only when the
			// count returns to zero.
			_suspendRegenerateBitmap++;
			_graph.SuspendRedraw();
		}

		/// <summary>
		/// Resumes use of the graph.
		/// </summary>
		public void ResumeRedraw()
		{
			if (!_alreadyDisposed)
			{
				if (InvokeRequired)
				{
					// Resume can be requested from another thread. It is marshalled to the UI
					// thread because the redraw counters are not synchronised.
					BeginInvoke(new NoParametersDelegate(OnResumeRedraw));
				}
				else
				{
					OnResumeRedraw();
				}
			}
		}

		private void OnResumeRedraw()
		{
			_graph.ResumeRedraw();
			// An extra ResumeRedraw is ignored, so the count never goes below zero.
			if (_suspendRegenerateBitmap > 0)
			{
				_suspendRegenerateBitmap--;
				if (_suspendRegenerateBitmap == 0)
				{
					_graph.Invalidate( ForceUpdate.Yes, _regenerateBitmap );
				}
			}
		}

		/// <summary>
		/// Suspends any undo/redo history updates.
		/// </summary>
		public void SuspendUndo()
		{
			_suspendUndo++;
		}

		/// <summary>
		/// Resumes use of the undo/redo history.
		/// </summary>
		public void ResumeUndo()
		{
			// An unmatched ResumeUndo is ignored, so the counter never goes negative.
			if (_suspendUndo > 0)
			{
				_suspendUndo--;
			}
		}

		/// <summary>
		/// Displays all objects given the given owner's id.
		/// </summary>
		public void ShowAll(Guid id)
		{
			_graph.ShowOrHideAll(id, true);
		}

		/// <summary>
		/// Hides all objects given the given owner's id.
		/// </summary>
		public void HideAll(Guid id)
		{
			_graph.ShowOrHideAll(id, false);
		}

		/// <summary>
		/// Deletes all objects given the given owner's id.
		/// </summary>
		public void RemoveAll(Guid id)
		{
			_graph.RemoveAll(id);
		}

		/// <summary>
		/// Selects all objects given the given owner's id.
		/// </summary>
		public void SelectAll(Guid id)
		{
			_graph.SelectAll(id);
		}

		public void FinishLoad()
		{
			_graph.FinishLoad();
		}

		internal bool DrawBackground(Graphics graphics, RectangleF rect)
		{
			if (_displayBitmap != null)
			{
				var source = new RectangleF(rect.Location,new SizeF(rect.Width + 1, rect.Height + 1));
				graphics.DrawImage(_displayBitmap, source, source, GraphicsUnit.Pixel);
				return true;
			}
			return false;
		}


		/// <summary>
		/// Reset the point stamps and shading for curves that are performing TA Toggle calculations.
		/// </summary>
		public void ReinstatePointStampsAndShading()
		{
			_graph.ReinstatePointStampsAndShading(true);
		}

		/// <summary>
		/// Shows or hides the specified curve
		/// </summary>
		public void ShowOrHideCurve(Guid matrixId, bool visible)
		{
			_graphDisplay.ShowOrHideCurve(matrixId, visible);
		}

		/// <summary>
		/// Shows all the analysis
		/// </summary>
		public void ShowAllAnalyses()
		{
			foreach (var annotation in Annotations)
			{
				if (annotation.ShouldBeHidden)
					annotation.ShouldBeHidden = false;
			}
			foreach (var curve in Curves)
			{
				if (curve.IsSpecialCurve)
					ShowOrHideCurve(curve.MatrixId, true);
			}
		}

		/// <summary>
		/// Hides all the analysis
		/// </summary>
		public void HideAllAnalyses()
		{
			foreach (var annotation in Annotations)
			{
				if (annotation.Visible)
					annotation.ShouldBeHidden = true;
			}
			foreach (var curve in Curves)
			{
				if (curve.IsSpecialCurve)
					ShowOrHideCurve(curve.MatrixId, false);
			}
		}

		#endregion

		#region Events

		public event EventHandler<GraphCommandEventArgs> ActionOccurred;

		public event EventHandler ShowProperties;

		public event EventHandler PropertiesChanged;

		public event EventHandler<AxisVariablesEventArgs> DisplayedVariablesChanged;

		public event EventHandler<AxisSettingsEventArgs> AxisSettingsChanged;

		public event EventHandler AxisUnitsOverrideChanged;

		public event EventHandler AvailableObjectsChanged;

		public event EventHandler<GraphObjectsEventArgs> ObjectsMoving;

		public event EventHandler<GraphObjectsEventArgs> ObjectsMoved;

		public event EventHandler<GraphObjectsEventArgs> ObjectMoveAbandonned;

		public event EventHandler<GraphObjectsSizeEventArgs> ObjectsSizing;

		public event EventHandler<GraphObjectsSizeEventArgs> ObjectsSized;

		public event EventHandler<GraphObjectsEventArgs> ObjectSizeAbandonned;

		public event EventHandler<GraphDoubleClickEventArgs> GraphMouseDoubleClick;

		public event EventHandler<GraphInlineEditEventArgs> InlineEditStateChanged;

		public event EventHandler CurveSettingsContentChanged;

		public event EventHandler<CancelEventArgs> InitiateVariablesEdit;

		public event EventHandler GraphContentsChanged;

		public event EventHandler ControlBitmapChanged;

		#endregion

		#region Event Handling Methods

		internal void OnActionOccurred(GraphCommandEventArgs e)
		{
			if (_graph != null)
			{
				// Actions are forwarded only for real commands, outside undo or redo, and while
				// undo recording is on. Replays are therefore never recorded again.
				if (e.Command != null && !_graph.Undoing && AddCommandToUndo)
				{
					var copy = ActionOccurred;
					if (copy != null)
					{
						copy(this, e);
					}
				}
			}
		}

		internal void OnShowProperties()
		{
			var copy = ShowProperties;
			if (copy != null)
			{
				copy(this, EventArgs.Empty);
			}
		}

		internal void OnPropertiesChanged()
		{
			if (!_suspendEvents)
			{
				var copy = PropertiesChanged;
				if (copy != null)
				{
					copy(this, EventArgs.Empty);
				}
				OnGraphContentsChanged();
			}
		}

		internal void OnDisplayedVariablesChanged(AxisVariablesEventArgs e)
		{
			var copy = DisplayedVariablesChanged;
			if (copy != null)
			{
				copy(this, e);
			}
		}

		internal void OnAxisSettingsChanged(IAxis axis, GraphPartsToStore partsChanged)
		{
			var copy = AxisSettingsChanged;
			if (copy != null)
			{
				copy(this, new AxisSettingsEventArgs(axis, partsChanged));
			}
		}

		internal void OnAxisUnitsOverrideChanged()
		{
			var copy = AxisUnitsOverrideChanged;
			if (copy != null)
			{
				copy(this, EventArgs.Empty);
			}
		}

		internal void OnAvailableObjectsChanged()
		{
			if (!_suspendEvents)
			{
				var copy = AvailableObjectsChanged;
				if (copy != null)
				{
					copy(this, EventArgs.Empty);
				}
			}
		}

		internal void OnObjectsMoving(IGraphSelectionCollection selection)
		{
			var copy = ObjectsMoving;
			if (copy != null)
			{
				copy(this, new GraphObjectsEventArgs(selection));
			}
		}

		internal void OnObjectsMoved(IGraphSelectionCollection selection)
		{
			var copy = ObjectsMoved;
			if (copy != null)
			{
				copy(this, new GraphObjectsEventArgs(selection));
			}
		}

		internal void OnObjectMoveAbandonned(IGraphSelectionCollection selection)
		{
			var copy = ObjectMoveAbandonned;
			if (copy != null)
			{
				copy(this, new GraphObjectsEventArgs(selection));
			}
		}

		internal void OnObjectsSizing(IGraphSelectionCollection selection, SizingAction sizingAction)
		{
			var copy = ObjectsSizing;
			if (copy != null)
			{
				copy(this, new GraphObjectsSizeEventArgs(selection, sizingAction));
			}
		}

		internal void OnObjectsSized(IGraphSelectionCollection selection, SizingAction sizingAction)
		{
			var copy = ObjectsSized;
			if (copy != null)
			{
				copy(this, new GraphObjectsSizeEventArgs(selection, sizingAction));
			}
		}

		internal void OnObjectSizeAbandonned(IGraphSelectionCollection selection)
		{
			var copy = ObjectSizeAbandonned;
			if (copy != null)
			{
				copy(this, new GraphObjectsEventArgs(selection));
			}
		}

		/// <summary>
		/// Called when the graph text editing state has changed.
		/// </summary>
		/// <param name="richTextBox">Should only be used when entering edit state. </param>
		internal void OnInlineEditStateChanged(GraphBaseObject value, RichTextBoxWithRendering richTextBox)
		{
			var copy = InlineEditStateChanged;
			if (copy != null)
			{
				copy(this, new GraphInlineEditEventArgs(value, richTextBox, value.IsInlineEditing));
			}
		}

		/// <summary>
		/// Called when about to initiate variable editing programmatically - returns whether to continue or not.
		/// </summary>
		internal bool OnInitiateVariablesEdit()
		{
			var edit = false;
			var copy = InitiateVariablesEdit;
			if (copy != null)
			{
				var e = new CancelEventArgs();
				copy(this, e);
				edit = !e.Cancel;
			}
			return edit;
		}

		/// <summary>
		/// Places the graph into parse-old-style variables mode or not (intended for graph upload old style data).
		/// </summary>
		public bool VariablesSetupOldStyle()
		{
			return _graph.VariablesSetupOldStyle();
		}

		#endregion

		#region Drawing and Painting Methods

		/// <summary>
		/// Provides control over the drawing - if connected to some graphics device.
		/// </summary>
		/// <param name="graphics">Graphics device to draw on.</param>
		public void DrawDirect(Graphics graphics, bool forceDraw = false)
		{
			_graph.Draw(graphics, GraphRectangle, GraphRectangle, _whatToDraw, _graph, forceDraw);
		}

		#endregion

		#region Events

		/// <summary>
		/// Paint.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// A paint that re-enters, or one that arrives while painting is suspended, is dropped
			// but remembered. One Invalidate is issued after the current paint ends.
			if (_inPaint || OverrideSuspendPaint)
			{
				InvalidateAfterPaint = true;
				return;
			}

			_inPaint = true;
			try
			{
				try
				{
					var w = new Stopwatch();
					w.Start();

					// While drawing to an external bitmap, _graphRectangle holds the export size.
					// The screen position is taken from ScreenGraphRectangle, and the old buffer
					// is used only if it still covers that area.
					if (DrawingToExternalBitmap)
					{
						if (_displayBitmap != null && !ScreenGraphRectangle.IsEmpty && _displayBitmap.Width >= ScreenGraphRectangle.Width && _displayBitmap.Height >= ScreenGraphRectangle.Height)
						{
							DrawImage(e.Graphics, _displayBitmap, ScreenGraphRectangle.Location);
						}
						else
						{
							DrawInformationTextToScreen(e.Graphics, GraphRectangle, Resources.WaitingForGraphUpdate);
						}
					}
					else if (IsPrinting)
					{
						OnPaintWhilePrinting(e);
					}
					else if (_useLocalBuffering)
					{
						CheckBitmapAvailable(e);

						// Only some parts of the graph are painted directly (axis) so don't allow paints to happen before 
						// bitmap has been updated at least once.
						if (_displayBitmap != null)
						{
							var foreground = _graph.ForegroundDrawingRequired(_whatToDraw);
							if (foreground == ForegroundDrawing.None)
							{
								DrawImage(e.Graphics, _displayBitmap, GraphRectangle.Location);
								DisposeForegroundBitmap();
							}
							else if (foreground == ForegroundDrawing.Objects)
							{
								DrawWithForegroundObjects(e.Graphics);
							}
							else
							{
								DrawImage(e.Graphics, _displayBitmap, GraphRectangle.Location);
								// The foreground is drawn over the buffer only when no redraw is
								// suspended, no buffer is being built and no generation is queued.
								// Otherwise it could be drawn against content that is about to
								// change.
								if (_suspendRegenerateBitmap <= 0 && _updatingBitmap == null && !BitmapGenerator.IsBitmapGenerationPending(this))
								{
									var rect =
										new RectangleF(GraphRectangle.X, GraphRectangle.Y, GraphRectangle.Width,
											GraphRectangle.Height);
									DrawForeground(e.Graphics, rect);
								}
								DisposeForegroundBitmap();
							}
						}
						else
						{
							DrawInformationTextToScreen(e.Graphics, GraphRectangle, Resources.WaitingForGraphUpdate);
						}
					}
					else
					{
						// Draw directly
						DrawDirect(e.Graphics);
					}

					base.OnPaint(e);
					_lastPaintErrorMessage = null;
					var hProfile = w.ElapsedMilliseconds;
					MaxDrawTime = Math.Max(MaxDrawTime, hProfile);
				}
				catch (Exception ex)
				{
					var s = ex.ToString();
					// The same exception text is reported only once in a row, so a paint that
					// keeps failing does not flood the notification window. _lastPaintErrorMessage
					// also drives InErrorState.
					if (_lastPaintErrorMessage == null || string.Compare(_lastPaintErrorMessage, s, false, CultureInfo.CurrentCulture) != 0)
					{
						MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, (ushort)GraphNotifyEvents.GraphPaintException, 
							"Graph paint failed", ex);
					}
					_lastPaintErrorMessage = s;
					try
					{
						using (Brush b = new SolidBrush(BackColor))
						{
							e.Graphics.FillRectangle(b, ClientRectangle);

							e.Graphics.DrawString(Resources.ElteVan_OnPaint_Graph_paint_error___see_notification_window, Font, Brushes.Black, ClientRectangle.Location);
						}
					}
					catch (OutOfMemoryException)
					{
						// OutOfMemoryException is rethrown rather than reported, because drawing
						// the error text itself needs memory.
						throw;
					}
					catch (Exception exception)
					{
						s = exception.ToString();
						if (_lastPaintErrorMessage == null || string.Compare(_lastPaintErrorMessage, s, false, CultureInfo.CurrentCulture) != 0)
						{
							MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, (ushort)GraphNotifyEvents.GraphPaintException,
							"Graph Paint failed(2)", exception);
						}
					}
					// The scroll bars are hidden after a failed paint so the control does not show
					// controls whose layout could not be drawn.
					_graph.HideScrollBars();
				}
			}
			finally
			{
				_inPaint = false;
			}

			// The deferred Invalidate is issued outside the try/finally, after _inPaint is
			// cleared, so the repaint it triggers is not swallowed as re-entrant.
			if (InvalidateAfterPaint)
			{
				InvalidateAfterPaint = false;
				Invalidate();
			}
		}

		private static void DrawImage(Graphics graphics, Bitmap bitmap, Point location)
		{
			if (bitmap != null)
			{
				graphics.DrawImage(bitmap, location);
			}
		}

		private void OnPaintWhilePrinting(PaintEventArgs e)
		{
			if (ScreenUseLocalBuffering)
			{
				if (_displayBitmap != null)
				{
					var foreground = _graph.ForegroundDrawingRequired(_whatToDraw);
					if (foreground == ForegroundDrawing.None)
					{
						DrawImage(e.Graphics, _displayBitmap, ScreenGraphRectangle.Location);
						DisposeForegroundBitmap();
					}
					else if (foreground == ForegroundDrawing.Objects)
					{
						// While a new buffer is pending, the last composed foreground is shown, or
						// the plain buffer if no foreground exists. Nothing is drawn afresh.
						if (_suspendRegenerateBitmap > 0 || _updatingBitmap != null)
						{
							DrawImage(e.Graphics, _foregroundBitmap ?? _displayBitmap, ScreenGraphRectangle.Location);
						}
					}
					else
					{
						DrawImage(e.Graphics, _displayBitmap, ScreenGraphRectangle.Location);
						if (_suspendRegenerateBitmap <= 0 && _updatingBitmap == null && !BitmapGenerator.IsBitmapGenerationPending(this))
						{
							var rect =
								new RectangleF(ScreenGraphRectangle.X, ScreenGraphRectangle.Y, ScreenGraphRectangle.Width,
									ScreenGraphRectangle.Height);
							DrawForeground(e.Graphics, rect);
						}
						DisposeForegroundBitmap();
					}
				}
				else
				{
					DrawInformationTextToScreen(e.Graphics, ScreenGraphRectangle, Resources.WaitingForGraphUpdate);
				}
			}
		}

		private void DrawInformationTextToScreen(Graphics graphics, Rectangle rectangle, string text)
		{
			if (rectangle.Width > 0 && rectangle.Height > 0)
			{
				MainGraphDisplay.PaintSolidBackground(graphics, rectangle, SystemColors.Window);
				var size = graphics.MeasureString(text, Font, rectangle.Width);
				graphics.DrawString(text, Font, Brushes.DarkSlateGray,
					new Point(rectangle.Left + (int)((rectangle.Width - size.Width) / 2), rectangle.Top + (int)(rectangle.Height - size.Height) / 2));
			}
		}

		public ForegroundDrawing ForegroundDrawingRequired(IGraphObjectsEnabled foregroundWhatToDraw)
		{
			if (_bitmapGenerator == null)
			{
				return ForegroundDrawing.None;
			}

			return _graph.ForegroundDrawingRequired(foregroundWhatToDraw);
		}
		private void CheckBitmapAvailable(PaintEventArgs e)
		{
			// Check everything is OK - otherwise make it recreate a bitmap if we should be doing
			var recreate = false;
			// The buffer is recreated when no display bitmap exists and none is being built, or
			// when a finished update cannot be swapped in because its size no longer matches the
			// control.
			if (_displayBitmap == null)
			{
				if (_updatingBitmap == null)
				{
					recreate = true;
				}
				else
				{
					if (_updateBitmapComplete)
					{
						recreate = !BitmapUpdateCompleted();
					}
				}
			}
			else
			{
				if (_updateBitmapComplete && _updatingBitmap != null)
				{
					recreate = !BitmapUpdateCompleted();
				}
			}

			// If the current buffer is usable, only a pending full regeneration causes work. If a
			// generator is already running, it is told to restart instead of a second one being
			// started.
			if (!recreate)
			{
				// Redraw as required
				if (_regenerateBitmap != RequireRegenerateBitmap.No && _suspendRegenerateBitmap <= 0)
				{
					if (_regenerateBitmap == RequireRegenerateBitmap.Yes)
					{
						if (_updatingBitmap == null || _bitmapGenerator == null)
						{
							recreate = true;
						}
						else
						{
							_graph.StopDraw = StopDrawState.Restart;
						}
					}
				}
			}
			else
			{
				// A generator running on stale content is restarted rather than left to finish a
				// buffer that will be thrown away.
				if (_updatingBitmap != null && _bitmapGenerator != null)
				{
					_graph.StopDraw = StopDrawState.Restart;
				}
			}

			if (recreate)
			{
				BitmapGenerator.StartGenerator(this, e.Graphics);
			}
		}


		private void DrawWithForegroundObjects(Graphics graphics)
		{
			// While the buffer is suspended or being built, the cached composite is reused so
			// moving objects do not flicker against half-drawn content.
			if (_suspendRegenerateBitmap > 0 || _updatingBitmap != null)
			{
				DrawImage(graphics, _foregroundBitmap ?? _displayBitmap, GraphRectangle.Location);
			}
			else
			{
				var foregroundRequiresUpdate = _regenerateBitmap == RequireRegenerateBitmap.Foreground || _regenerateBitmap == RequireRegenerateBitmap.Yes;
				// A fresh foreground bitmap is always fully composed. If it still could not be
				// created (zero size or no memory), the plain buffer is drawn instead.
				if (_foregroundBitmap == null)
				{
					CreateForegroundBitmap(graphics);
					foregroundRequiresUpdate = true;
				}

				if (_foregroundBitmap != null)
				{
					if (foregroundRequiresUpdate)
					{
						using (var fbGraphics = Graphics.FromImage(_foregroundBitmap))
						{
							DrawImage(fbGraphics, _displayBitmap, GraphRectangle.Location);
							if (_suspendRegenerateBitmap <= 0 && _updatingBitmap == null && !BitmapGenerator.IsBitmapGenerationPending(this))
							{
								var rect = new RectangleF(GraphRectangle.X, GraphRectangle.Y, GraphRectangle.Width, GraphRectangle.Height);
								DrawForeground(fbGraphics, rect);
							}
						}
					}
					DrawImage(graphics, _foregroundBitmap, GraphRectangle.Location);
				}
				else
				{
					// Out of Memory...just draw the direct graph buffer
					DrawImage(graphics, _displayBitmap, GraphRectangle.Location);
				}

			}
		}

		private void DrawForeground(Graphics bitmapGraphics, RectangleF drawRectangle)
		{
			_graph.CacheTextFromUiThread(bitmapGraphics, _whatToDraw);
			// A false return means the cached markers could not be acquired yet. An idle retry
			// after about two seconds triggers another paint; ForceRepaint unregisters itself, so
			// the retry fires once.
			if (!_graph.DrawForeground(bitmapGraphics, drawRectangle, GraphRectangle, _whatToDraw))
			{
				// Means we couldn't acquire cached markers so retry shortly
				App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 2), ForceRepaint);
			}
		}

		private void ForceRepaint(object sender, EventArgs e)
		{
			App.IdleScheduler.RemoveClientForIdleProcessing(ForceRepaint);
			Invalidate();
		}

		private bool BitmapUpdateCompleted()
		{
			var result = false;

			// The control was resized while the buffer was being drawn. The stale buffer is
			// discarded and a full regeneration is requested instead of swapping it in.
			if (_updatingBitmap.Height != Height || _updatingBitmap.Width != Width)
			{
				DisposeUpdatingBitmap();

				ForceRegenerateBitmap(RequireRegenerateBitmap.Yes);
			}
			else
			{
				// Swap bitmaps
				_graph.UpdateScrollBars();

				// The old display bitmap is disposed before the reference is replaced, so exactly
				// one bitmap owns the display slot and the updating slot is left empty.
				DisposeDisplayBitmap();
				_displayBitmap = _updatingBitmap;
				_updatingBitmap = null;

				// Notify that new bitmap is available
				result = true;
			}
			// This runs on both paths so the graph always leaves its update state, even when the
			// buffer was rejected.
			_graph.CompleteUpdate();
			return result;
		}

		internal void OnGraphContentsChanged()
		{
			var copy = GraphContentsChanged;
			if (copy != null && !SuspendEvents)
			{
				// This raises the field itself, not the copied handler, so a subscriber removed
				// between the check and the call is still invoked.
				GraphContentsChanged(this, EventArgs.Empty);
			}
		}

		private void DisposeDisplayBitmap()
		{
			if (_displayBitmap != null)
			{
				var bitmap = _displayBitmap;
				_displayBitmap = null;
				bitmap.Dispose();
			}
		}

		private void DisposeForegroundBitmap()
		{
			if (_foregroundBitmap != null)
			{
				var bitmap = _foregroundBitmap;
				_foregroundBitmap = null;
				bitmap.Dispose();
			}
		}

		private void DisposeUpdatingBitmap()
		{
			if (_updatingBitmap != null)
			{
				var bitmap = _updatingBitmap;
				_updatingBitmap = null;
				bitmap.Dispose();
			}
		}

		internal void StartBitmapGenerator()
		{
			using (var g = CreateGraphics())
			{
				StartBitmapGenerator(g);
			}
		}

		internal void StartBitmapGenerator(Graphics graphics)
		{
			if (!_alreadyDisposed)
			{
				_graph.StopDraw = StopDrawState.No;
				_graph.CreateScrollBars();
				if (CreateUpdateBitmap(graphics))
				{
					// Any request that arrives while this generation runs moves _regenerateBitmap
					// from Foreground up to Yes (see UpdateRegenerateBitmap). A pending Yes is
					// stored as Foreground so it is not lost once this pass finishes. No becomes
					// No.
					_updateBitmapComplete = false;
					// Might mean regenerate is false, or regenerate is required - in which case we must add to queue - changing to foreground will upgrade to yes!
					_regenerateBitmap = _regenerateBitmap == RequireRegenerateBitmap.Yes ? RequireRegenerateBitmap.Foreground : RequireRegenerateBitmap.No;
					// The generator works on _updatingBitmap off the UI thread. Text is cached
					// here on the UI thread first because the worker needs it and cannot measure
					// it itself.
					_bitmapGenerator = new BitmapGenerator(this, _graph, _updatingBitmap, _whatToDraw);
					_graph.CacheTextFromUiThread(graphics, _whatToDraw);
					// _bitmapGenerator stays set until CompleteUpdateBitmap clears it.
					// StopBitmapGenerator polls that field, so it must be assigned before the work
					// item is queued.
					ThreadPool.QueueUserWorkItem(_bitmapGenerator.ThreadPoolCallback);
				}
				else
				{
					BitmapGenerator.CompleteGenerator(this, StopDrawState.No);
				}
			}
			else
			{
				BitmapGenerator.CompleteGenerator(this, StopDrawState.No);
			}
		}


		/// <summary>
		/// Make sure complete the update bitmap - internal use only - called when background processing is complete.
		/// </summary>
		public void CompleteUpdateBitmap(bool success, StopDrawState stopDraw)
		{
			// A failed generation, for example one that ran out of memory, forces a full
			// regeneration on a later paint.
			if (!success)
			{
				// Ran out of memory for the bitmap generation 
				_regenerateBitmap = RequireRegenerateBitmap.Yes;
			}
			_updateBitmapComplete = true;
			_bitmapGenerator = null;
			BitmapGenerator.CompleteGenerator(this, stopDraw);
			// No repaint is requested while StopBitmapGenerator is running, so stopping one
			// control does not start a new draw.
			if (!_stoppingBitmapGenerator)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Stop the bitmap generator - wait until complete notification.
		/// </summary>
		public void StopBitmapGenerator()
		{
			// Make sure that stopping this one doesn't cause anything anywhere else!
			try
			{
				_stoppingBitmapGenerator = true;
				_graph.StopDraw = StopDrawState.Abandon;
				BitmapGenerator.RemovePendingControl(this);
				if (_graph.ZoomControl != null)
				{
					BitmapGenerator.RemovePendingControl(_graph.ZoomControl.Control as ElteVan);
				}

				var firstCheck = true;
				// This loop spins until the worker calls CompleteUpdateBitmap. It reasserts
				// Abandon on each pass because a paint may have set Restart meanwhile. The first
				// check does not sleep, so an idle generator returns at once.
				while (_bitmapGenerator != null)
				{
					if (!firstCheck)
					{
						Thread.Sleep(200);
					}
					else
					{
						firstCheck = false;
					}
					_graph.StopDraw = StopDrawState.Abandon;
				}
			}
			finally
			{
				_stoppingBitmapGenerator = false;
			}
		}

		/// <summary>
		/// Paint just the background.
		/// </summary>
		/// <param name="pevent">Arguments.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			try
			{
				base.OnPaintBackground(pevent);
				_graph.PaintEntireBackground(pevent.Graphics, GraphRectangle);
			}
			catch (Exception e)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.PaintGraphBackgroundException, 
					"Failed to paint the graph background", e);
			}
		}

		/// <summary>
		/// Mouse down.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				if (Enabled)
				{
					MouseClickPoint = e.Location;
					_graphDisplay.OnMouseDown(e);
				}
				base.OnMouseDown(e);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.MouseDownException, 
					"Failed to process the mouse down on the graph", ex);
			}
		}

		/// <summary>
		/// Mouse up.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			try
			{
				if (Enabled)
				{
					_graphDisplay.OnMouseUp(e);
				}
				base.OnMouseUp(e);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.MouseUpException, 
					"Failed to process the mouse up on the graph", ex);
			}
		}

		/// <summary>
		/// Mouse move.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				if (Enabled)
				{
					_graphDisplay.OnMouseMove(e);
				}
				base.OnMouseMove(e);
			}
			catch (Exception ex)
			{
				_mouseMoveExceptionHandler.OnExceptionOccurred(ex);
			}
		}

		/// <summary>
		/// Mouse scroll wheel.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			try
			{
				if (Enabled && UIEnabled)
				{
					_graphDisplay.OnMouseWheel(e);
				}
				base.OnMouseWheel(e);
			}
			catch (Exception ex)
			{
				_mouseWheelExceptionHandler.OnExceptionOccurred(ex);
			}
		}

		/// <summary>
		/// Double click.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			try
			{
				if (Enabled && UIEnabled && !OnGraphMouseDoubleClick(e))
				{
					_graphDisplay.OnMouseDoubleClick(e);
				}
				base.OnMouseDoubleClick(e);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic,
					(ushort)GraphNotifyEvents.MouseDoubleClickException,
					"Failed to process the double click on the graph", ex);
			}
		}

		private bool OnGraphMouseDoubleClick(MouseEventArgs e)
		{
			var cancel = false;
			var copy = GraphMouseDoubleClick;
			if (copy != null)
			{
				var ce = new GraphDoubleClickEventArgs(e);
				copy(this, ce);
				cancel = ce.Cancel;
			}
			return cancel;
		}

		/// <summary>
		/// Key down.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			try
			{
				if (Enabled)
				{
					_graphDisplay.OnKeyDown(e);
				}
				base.OnKeyDown(e);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.KeyDownException,
					"Failed to process the key down on the graph", ex);
			}
		}

		/// <summary>
		/// Command key.
		/// </summary>
		/// <param name="msg">Arguments.</param>
		/// <param name="keyData">Arguments.</param>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			try
			{
				// The graph display gets the first chance at command keys. Unhandled keys fall
				// through to normal WinForms processing.
				var handled = _graphDisplay.OnKeyDown(new KeyEventArgs(keyData));
				if (!handled)
				{
					handled = base.ProcessCmdKey(ref msg, keyData);
				}
				return handled;
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic,
					(ushort)GraphNotifyEvents.ProcessCmdKeyException,
					"Failed to process the command key on the graph", ex);
			}
			return false;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The arrow keys and Tab are treated as input so they reach OnKeyDown and are not used
			// for focus navigation.
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Tab:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Handles ISupportInitialize.BeginInit.
		/// </summary>
		public void BeginInit()
		{
		}

		/// <summary>
		/// Handles ISupportInitialize.EndInit.
		/// </summary>
		public void EndInit()
		{
			if (DesignMode)
			{
				InitializeDesignTimeGraph();
			}
		}

		private void InitializeDesignTimeGraph()
		{
			// Just create something that can be displayed for the user
			var x1 = new Variable();
			x1.AddVariableText("X1");
			_graph.AxisX1.DisplayedVariables.Add(new VariableWithOverride(x1));

			var y1 = new Variable();
			y1.AddVariableText("Y1");
			_graph.AxisY1.DisplayedVariables.Add(new VariableWithOverride(y1));
			var y2 = new Variable();
			y2.AddVariableText("Y2");
			_graph.AxisY2.DisplayedVariables.Add(new VariableWithOverride(y2));
			var y3 = new Variable();
			y3.AddVariableText("Y3");
			_graph.AxisY3.DisplayedVariables.Add(new VariableWithOverride(y3));
			var y4 = new Variable();
			y4.AddVariableText("Y4");
			_graph.AxisY4.DisplayedVariables.Add(new VariableWithOverride(y4));

			IResultsZone zone = new ResultsZone();
			zone.Matrix.AddVariable(x1.Id);
			zone.Matrix.AddVariable(y1.Id);
			zone.Matrix.AddVariable(y2.Id);
			zone.Matrix.AddVariable(y3.Id);
			zone.Matrix.AddVariable(y4.Id);
			var startY = new[]
			{
				1, 10, 5, 17, 52
			};
			zone.Matrix.PointCount = 20;
			for (var i = 0; i < 20; i++)
			{
				zone.Matrix.SetValue(0, i, startY[0] + i, FromExperiment.Yes);
				zone.Matrix.SetValue(1, i, startY[1] - (i * 5), FromExperiment.Yes);
				zone.Matrix.SetValue(2, i, startY[2] + (i * 10), FromExperiment.Yes);
				// This curve is 17 × 2i, so it starts at 0 rather than at its start value.
				zone.Matrix.SetValue(3, i, startY[3] * (i * 2), FromExperiment.Yes);
				zone.Matrix.SetValue(4, i, startY[4] + i, FromExperiment.Yes);
			}
			_graph.Curves.Add(zone.Matrix, GraphCurveSelectionType.Points, GraphCurveMoveType.None);

			// Turn off lots of things that require other data
			_whatToDraw.Set(DrawingPart.Annotations, false);
			_whatToDraw.Set(DrawingPart.Cursors, false);
			_whatToDraw.Set(DrawingPart.DrawingObjects, false);
			_whatToDraw.Set(DrawingPart.Footer, false);
			_whatToDraw.Set(DrawingPart.Gridlines, false);
			_whatToDraw.Set(DrawingPart.Groups, false);
			_whatToDraw.Set(DrawingPart.Header, false);
			_whatToDraw.Set(DrawingPart.InsetGraphs, false);
			_whatToDraw.Set(DrawingPart.Legend, false);
			_whatToDraw.Set(DrawingPart.ObjectTooltips, false);
			_whatToDraw.Set(DrawingPart.PlotAreaTooltips, false);
			_whatToDraw.Set(DrawingPart.SelectionHandles, false);
			_whatToDraw.Set(DrawingPart.ActiveAxes, false);
			_whatToDraw.Set(DrawingPart.AxisScrollBars, false);
		}

		private void WhatToDrawChanged(object sender, EventArgs e)
		{
			try
			{
				_graph.ForceReposition();
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.WhatToDrawChangedException, 
					"Failed to handle the what to draw changed on the graph", ex);
			}
		}

		/// <summary>
		/// Size changed
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			try
			{
				MakeGraphRectangle();
				DeleteBufferBitmap();
				// This runs even when _graph is null, because OnSizeChanged can fire from the base
				// constructor before _graph is assigned.
				if (_graph != null)
				{
					// Redraw as required
					_graph.StopDraw = StopDrawState.Abandon;
					_graph.OnSizeChanged();
					Invalidate();
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.SizeChangedException, 
					"Failed to process the size changed on the graph", ex);
			}
			// The base handler runs outside the try, so the SizeChanged event is always raised
			// even if the graph work failed.
			base.OnSizeChanged(e);
		}

		private void MakeGraphRectangle()
		{
			if (_sizeToFill)
			{
				// Fill the entire area
				_graphRectangle = ClientRectangle;
			}
			else
			{
				// Make a golden rectangle
				using (var g = CreateGraphics())
				{
					if (ClientRectangle.Width > ClientRectangle.Height)
					{
						// Wider than tall: the width is height × 1.618, corrected for unequal
						// horizontal and vertical dpi, and the rectangle is centred horizontally.
						// For example, a height of 300 at equal dpi gives a width of about 485.
						var width = ClientRectangle.Height * g.DpiY * GoldenRatio / g.DpiX;
						_graphRectangle = new Rectangle((int)(ClientRectangle.Left + (ClientRectangle.Width - width) / 2), ClientRectangle.Top,
							(int)width, ClientRectangle.Height);
					}
					else
					{
						// Taller than wide: the height is width / 1.618, and the rectangle is
						// centred vertically.
						var height = ClientRectangle.Width * g.DpiX / g.DpiY / GoldenRatio;
						_graphRectangle = new Rectangle(ClientRectangle.Left, (int)(ClientRectangle.Top + (ClientRectangle.Height - height) / 2),
							ClientRectangle.Width, (int)height);
					}
				}
			}

			// Prevents flashing of last pixel when selecting annotations
			_graphRectangle.Width -= 1;
			_graphRectangle.Height -= 1;
		}


		#endregion

		#region Command handling

		public bool TweakMenuItem(MenuItemWrapper mi)
		{
			return _graph.TweakMenuItem(mi);
		}

		public bool HandleCmd(string command, string parameter)
		{
			return false;
		}

		public bool HandleCmd(MenuItemWrapper mi)
		{
			return _graph.HandleCommand(mi);
		}

		public bool SelectedItemChanged(MenuItemWrapper mi)
		{
			return _graph.SelectedItemChanged(mi);
		}

		public bool ValueEdited(MenuItemWrapper mi)
		{
			return false;
		}

		public bool BeforeDropDown(MenuItemWrapper mi)
		{
			return _graph.BeforeDropDown(mi);
		}

		public bool ColorPicked(MenuItemWrapper mi, Color color)
		{
			return _graph.ColorPicked(mi, color);
		}

		public Divelements.SandRibbon.LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
		{
			return _graph.StartLivePreview(mi);
		}

		public bool IsCommandSupported(string command)
		{
			return _graph.IsCommandSupported(command);
		}

		#endregion
		#region Read/Write

		public bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, Object o)
		{
			// Reading settings must not create undo entries. The graph's previous flag is
			// restored even if reading throws.
			var currentSetting = _graph.AddCommandToUndo;
			bool result;
			try
			{
				AddCommandToUndo = false;
				result = _graph.Read(reader, log, o);
			}
			finally
			{
				AddCommandToUndo = currentSetting;
			}
			return result;
		}

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			// elementKeyword is not passed on; null is always sent to the graph.
			return _graph.Write(writer, context, entityIdToUse, null);
		}


		#endregion

		#region Private methods


		void PreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
		{
			if (!_alreadyDisposed)
			{
				if (InvokeRequired)
				{
					// Preference changes can arrive on any thread. The handler is marshalled to
					// the UI thread before the axes are touched.
					BeginInvoke(new PreferenceChangedDelegate(OnPreferenceChanged), new object[] { e });
				}
				else
				{
					OnPreferenceChanged(e);
				}
			}
		}

		void OnPreferenceChanged(VariablePreferenceEventArgs e)
		{
			try
			{
				CheckParameter.ForNull(e, null);
				CheckParameter.ForNull(e.PreferenceName, null);

				if (!_alreadyDisposed)
				{
					try
					{
						// Redraw is suspended across all axis updates so the graph redraws once at
						// the end, not once per axis.
						_graph.SuspendRedraw();

						foreach (IAxis axis in AllAxes)
						{
							var axisDef = (AxisDefinition)axis;
							if (axisDef != null)
							{
								if (axisDef.UsingPreference(e.PreferenceKey))
								{
									// Axes with overridden units ignore preference changes to
									// units.
									if (!axisDef.IsUnitsOverridden)
									{
										axisDef.RecalculateScaleRequired = true;
										_graph.OnAxisUnitsOverrideChanged(axisDef);
									}
								}
							}
						}
						OnPropertiesChanged();
						_graph.OnLegendContentsChanged(true);
					}
					finally
					{
						_graph.ResumeRedraw();
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.PreferencesChangedException, 
					"Failed to handle the preference changed on the graph", ex);
			}
		}

		private void ForceRecalculateScales()
		{
			foreach (var axis in AllAxes)
			{
				var axisDefinition = (AxisDefinition)axis;
				axisDefinition.RecalculateScaleRequired = true;
			}
			_graph.ForceReposition();
		}

		public void AttachProperties(PropertyGrid propertyGrid)
		{
			CheckParameter.ForNull(propertyGrid, null);
			_graph.AttachProperties(propertyGrid);
		}

		public bool HasVariablesHandler { get { return _variablesHandler != null; } }

		/// <summary>
		/// Gets either the variable associated with the id or a dummy, unknown variable if none available.
		/// </summary>
		public IVariableDisplay GetVariable(Guid variableId)
		{
			return _variablesHandler != null ? _variablesHandler.GetVariable(variableId) : VariablesManager.Instance.FindVariable(variableId);
		}

		public void SetAxisVariables(GraphAxisDefaultsCollection defaults)
		{
			CheckParameter.ForNull(defaults, "The defaults collection cannot be null.");
			_graph.SetAxisVariables(defaults);
		}

		/// <summary>
		/// Get the axes' variables.
		/// </summary>
		public GraphAxisDefaultsCollection GetAxisVariables()
		{
			return _graph.GetAxisVariables();
		}

		/// <summary>
		/// Sets the axes in the graph to the specified settings.
		/// </summary>
		public  List<Guid> SetAxesToSettings( GraphAxisDefaultsCollection axisSettings )
		{
			return _graph.SetAxesToSettings(axisSettings);
		}

		protected void RemoveHighlightRectangle()
		{
			_graph.RemoveHighlightRectangle();
		}

		protected void SetHighlightRectangle(IAxis xAxis, double xMin, double xMax, IAxis yAxis, double yMin, double yMax)
		{
			_graph.SetHighlightRectangle(xAxis, xMin, xMax, yAxis, yMin, yMax);
		}

		public IHighlightRectangle GetHighlightRectangle()
		{
			return _graph.GetHighlightRectangle();
		}

		public IGraphCommandAllowedHandler AdditionalGraphAllowedHandler { get; set; }

		/// <summary>
		/// A command must be allowed both by the capabilities and by the additional handler, if one
		/// is set.
		/// </summary>
		public bool CommandAllowed(string command)
		{
			var allowed = _capabilities.GetCommandAllowed(command);
			if (AdditionalGraphAllowedHandler != null)
			{
				allowed &= AdditionalGraphAllowedHandler.CommandAllowed(command);
			}
			return allowed;
		}

		public void ForceUpdateCurves()
		{
			_graph.UpdateCurves();
		}

		public GraphCurve FindGraphCurve(IGraphResultsMatrix graphResultsMatrix, IAxis xAxis, IAxis yAxis, int yVariableIndex)
		{
			var actual = GraphCurve.Undefined;

			var matrix = graphResultsMatrix as GraphResultsMatrix;
			if (matrix != null && yVariableIndex >= 0)
			{
				actual = _graph.FindActualCurve(matrix, xAxis, yAxis, yVariableIndex);
			}
			return actual;
		}

		/// <summary>
		/// This is safe to call more than once. Only the first call with isDisposing true releases
		/// resources, but any call marks the control as disposed.
		/// </summary>
		protected void DisposeMain(bool isDisposing)
		{
			if (_alreadyDisposed)
			{
				return;
			}

			if (isDisposing)
			{
				
				App.IdleScheduler.RemoveClientForIdleProcessing(ForceRepaint);
				// The background generator is stopped before the graph and bitmaps it draws into
				// are disposed.
				StopBitmapGenerator();
				if (_graphToolTip != null)
				{
					_graphToolTip.Dispose();
					_graphToolTip = null;
				}
				if (_graph != null)
				{
					_graph.Dispose();
				}
				DeleteBufferBitmap();
				DisposeUpdatingBitmap();

				if (_preferences != null)
				{
					_preferences.PreferenceChanged -= PreferencesPreferenceChanged;
					_preferences = null;
				}

				if (_whatToDraw != null)
				{
					_whatToDraw.Changed -= WhatToDrawChanged;
				}

				if (_variablesHandler != null)
				{
					var events = _variablesHandler as IVariablesHandlerEvents;
					if (events != null)
					{
						events.PreferencesChanged -= VariablesHandlerPreferencesChanged;
						events.OverridesChanged -= VariablesHandlerOverridesChanged;
					}
					_variablesHandler = null;
				}
				VariablesManager.Instance.Events.OnChanged -= VariablesChanged;

				_capabilities.Changed -= CapabilitiesChanged;
				_capabilities = null;

				_userPreferences = null;

				if (toolTip1 != null)
				{
					toolTip1.Dispose();
					toolTip1 = null;
				}
			}

			_alreadyDisposed = true;
		}

		///<summary>
		/// Create the bitmap that will be used when updating.
		///</summary>
		///<param name="graphics"></param>
		/// returns whether created a new bitmap
		private bool CreateUpdateBitmap(Graphics graphics)
		{
			DisposeUpdatingBitmap(); 
			if (Width > 0 && Height > 0)
			{
				_updatingBitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
				_updatingBitmap.SetResolution(graphics.DpiX, graphics.DpiY);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Create the bitmap that will be used when updating foreground.
		/// </summary>
		private void CreateForegroundBitmap(Graphics graphics)
		{
			DisposeForegroundBitmap();
			if (Width > 0 && Height > 0)
			{
				_foregroundBitmap = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
				_foregroundBitmap.SetResolution(graphics.DpiX, graphics.DpiY);
			}
		}

		/// <summary>
		/// Delete either of the buffered bitmaps.
		/// </summary>
		private void DeleteBufferBitmap()
		{
			DisposeDisplayBitmap();
			DisposeForegroundBitmap();
		}

		internal void SetToolTipInformation(GraphDisplayObject displayObject, ISubSelection subSelection)
		{
			if (_whatToDraw.Enabled(DrawingPart.ObjectTooltips) || _whatToDraw.Enabled(DrawingPart.PlotAreaTooltips))
			{
				if (displayObject == null)
				{
					_graphToolTip.SetCurrentObject(null, subSelection);
				}
				else
				{
					if (displayObject is GraphCurveDisplay || displayObject is GraphCurvesDisplay)
					{
						if (_whatToDraw.Enabled(DrawingPart.PlotAreaTooltips))
						{
							_graphToolTip.SetCurrentObject(displayObject, subSelection);
						}
					}
					else
					{
						if (_whatToDraw.Enabled(DrawingPart.ObjectTooltips))
						{
							_graphToolTip.SetCurrentObject(displayObject, subSelection);
						}
					}
				}
			}
		}

		internal GraphCurveDisplaySettings GetCurveDisplaySettings(IAxis yAxis, int yVariableIndex, IGraphResultsMatrix graphResultsMatrix)
		{
			return _graph.GetCurveDisplaySettings(yAxis, yVariableIndex, graphResultsMatrix);
		}

		internal void SetActiveXAxis(int index)
		{
			// Only two x axes are addressable (index 0 or 1).
			CheckParameter.ForOutOfRange(index, 0, 1, null);
			ActiveXAxis = _graph.AxesX[index];
		}

		internal void SetActiveYAxis(int index)
		{
			// Only four y axes are addressable (index 0 to 3).
			CheckParameter.ForOutOfRange(index, 0, 3, null);
			ActiveYAxis = _graph.AxesY[index];
		}

		#endregion

		#region OnPaint and back to bitmap

		public Bitmap PrintToBitmap(int width = -1, int height = -1, GraphResolution resolution = null, bool mustIncludeBackground = false, bool itemsUsingBitmap = false)
		{
			return PrintToBitmap2(width, height, resolution, Color.White, mustIncludeBackground, itemsUsingBitmap);
		}

		public ValueTuple<bool, Bitmap> CopyExistingGraph()
		{
			if(_displayBitmap == null)
			{
				return new ValueTuple<bool, Bitmap>(false, null);
			}

			// The Bitmap copy is owned by the caller. A false flag means no buffered graph has
			// been produced yet.
			var bitmap = new Bitmap(_displayBitmap);
			return new ValueTuple<bool, Bitmap>(true, bitmap);
		}

		private Bitmap PrintToBitmap2(int width, int height, GraphResolution resolution, Color backgroundColor, bool mustIncludeBackground, bool itemsUsingBitmap = false)
		{
			// A width or height of -1 means the control size minus any visible scroll bars. The
			// result must be at least 1 in each direction.
			var size = GetBitmapSize(width, height);

			var rect = new Rectangle(Point.Empty, size);
			// _whatToDraw, buffering and object positions are captured before they are changed.
			// The finally block restores them after AfterPrint.
			var oldSettings = new OldSettings(this);

			_whatToDraw = GetWhatToDrawForBitmap(mustIncludeBackground);
			_whatToDraw.Set(DrawingPart.ItemsUsingBitmap, itemsUsingBitmap);
			_whatToDraw.Set(DrawingPart.SymbolsUsingBitmap, false);
			_whatToDraw.Set(DrawingPart.ToScreen, false);
			_whatToDraw.Set(DrawingPart.ObjectsMoving, false);
			_whatToDraw.Set(DrawingPart.AntiAlias, true);

			var oldResolution = Resolution;
			// BeforePrint runs before the resolution is replaced, so the screen settings are
			// stored in screen terms.
			BeforePrint(resolution != null ? resolution.GraphRectangleUnits : RectangleUnits.Pixel);

			if (resolution != null)
			{
				Resolution = resolution;
			}
			_graphRectangle = rect;
			
			var bitmap8pp = new Bitmap(size.Width, size.Height); 
			using (var graphics = CreateGraphics())
			{
				// A non-positive dpi in the resolution means "use the screen dpi".
				bitmap8pp.SetResolution(Resolution.DpiX > 0 ? Resolution.DpiX : graphics.DpiX, 
					Resolution.DpiY > 0 ? Resolution.DpiY : graphics.DpiY);
				
				if (Resolution.GraphRectangleUnits == RectangleUnits.HundrethInch)
				{
					// For hundredth-inch units the pixel size is converted. For example, 960 px at
					// 96 dpi gives 1000 hundredths (10 in).
					var target = new Rectangle(0,0, (int)(size.Width * 100f / bitmap8pp.HorizontalResolution), (int)(size.Height * 100f / bitmap8pp.VerticalResolution));
					CalculateFontRatio(graphics, target);
				}
				else
				{
					CalculateFontRatio(graphics, rect);
				}

				if (DisplayRatio > 0)
				{
					FontRatio *= DisplayRatio;
				}
			}

			var resizedForDpi = false;
			_graph.StopDraw = StopDrawState.No;
			try
			{
				DrawingToExternalBitmap = true;
				_graphRectangle = rect;
				// The backing field is set directly so DoubleBuffered and the screen buffers are
				// not touched. OldSettings restores the previous value afterwards.
				_useLocalBuffering = false;
				_graph.ForceReposition();

				// Now get to the forced resize - only way to get the draw to match and be smooth.
				if (Resolution.GraphRectangleUnits == RectangleUnits.Pixel && Resolution.DpiX != oldResolution.DpiX &&
						Resolution.DpiY != oldResolution.DpiY)
				{
					_graph.ForceResize();
					resizedForDpi = true;
				}


				using (var gfx = Graphics.FromImage(bitmap8pp))
				{
					_graph.CacheTextFromUiThread(gfx, _whatToDraw);

					using (Brush i = new SolidBrush(backgroundColor))
					{
						gfx.FillRectangle(i, rect);
					}
					DrawDirect(gfx, true);
				}
			}
			finally
			{
				// AfterPrint resets Resolution units and the font ratio. The old Resolution object
				// is restored after it because it was replaced above.
				AfterPrint();
				Resolution = oldResolution;
				oldSettings.ReinstateSettings(this);
				DrawingToExternalBitmap = false;
				if (resizedForDpi)
				{
					_graph.ForceResize();
				}

				Invalidate();
			}

			return bitmap8pp;
		}

		public Image PrintToMetafile(float width, float height, GraphResolution resolution, Color backgroundColor, bool mustIncludeBackground, bool itemsUsingBitmap = false)
		{
			return MetafileHelper.GraphToMetafile(this, width, height, mustIncludeBackground, itemsUsingBitmap);
		}

		#endregion

		#region DrawDirectToBitmap

		/// <summary>
		///generate bitmap for the graphs selected and the preview image 
		///only pixel rectangle calcuation is used here
		/// </summary>
		public Bitmap GraphToBitmap(int width = -1, int height = -1)
		{
			var size = GetBitmapSize(width, height);
			var bitmap = new Bitmap(size.Width, size.Height); 

			try
			{
				// A failure to read the screen dpi leaves the bitmap at its default resolution
				// instead of failing the export.
				using (var graphics = CreateGraphics())
				{
					bitmap.SetResolution(graphics.DpiX, graphics.DpiY);
				}
			}
			catch (Exception)
			{
			}

			var target = new Rectangle(Point.Empty, size);

			var oldSettings = new OldSettings(this);
			_whatToDraw = GetWhatToDrawForBitmap(false);
			_graph.StopDraw = StopDrawState.No;

			// ScreenGraphRectangle is reused to hold the on-screen rectangle. OnPaint reads it to
			// show the old buffer while this export is drawing.
			ScreenGraphRectangle = _graphRectangle;
			try
			{
				DrawingToExternalBitmap = true;
				_graphRectangle = target;
				_useLocalBuffering = false;
				_graph.ForceReposition();

				using (var graphics = Graphics.FromImage(bitmap))
				{
					graphics.FillRectangle(Brushes.White, target);
					DrawDirect(graphics, true);
				}
			}
			finally
			{
				AfterGraphToBitmap(oldSettings);
			}

			return bitmap;
		}

		private void AfterGraphToBitmap(OldSettings oldSettings)
		{
			_graphRectangle = ScreenGraphRectangle;
			ScreenGraphRectangle = Rectangle.Empty;

			oldSettings.ReinstateSettings(this);
			DrawingToExternalBitmap = false;
			Invalidate();
		}

		private Size GetBitmapSize(int width, int height)
		{
			// -1 is the only sentinel. Other values below 1 are rejected by the minimum checks.
			if (width == -1)
			{
				width = Width;
				width -= (int)Math.Round(_graph.GetVisibleScrollBarSize().Width);
			}
			if (height == -1)
			{
				height = Height;
				height -= (int)Math.Round(_graph.GetVisibleScrollBarSize().Height);
			}
			CheckParameter.ForMinimum(width, 1, "Graph width must be > 1");
			CheckParameter.ForMinimum(height, 1, "Graph height must be > 1");

			return new Size(width, height);
		}

		private GraphObjectsEnabled GetWhatToDrawForBitmap(bool mustIncludeBackground)
		{
			var whatToDraw = new GraphObjectsEnabled(_whatToDraw);

			whatToDraw.Set(DrawingPart.AxisScrollBars, false);
			whatToDraw.Set(DrawingPart.SelectionHandles, false);
			whatToDraw.Set(DrawingPart.LegendCurveSelection, false);
			whatToDraw.Set(DrawingPart.ActiveAxes, false);

			// mustIncludeBackground always wins. Otherwise the graph's copy setting decides
			// between no background and a plain white one.
			if (mustIncludeBackground)
			{
				whatToDraw.Set(DrawingPart.Background, true);
			}
			else
			{
				//do not include background image in many places such as image file save, publisher save (html),publisher zoom and press key
				//check box change of project gallery thumbnail background
				//check box change of analysis gallery websiteSetting
				if (!_graph.IncludeBackgroundWhenCopying)
				{
					whatToDraw.Set(DrawingPart.Background, false);
				}
				else
				{
					//draw rectangle
					whatToDraw.Set(DrawingPart.WhiteBackground, true);
				}
			}
			whatToDraw.Set(DrawingPart.AntiAlias, false);
			whatToDraw.Set(DrawingPart.Shadows, false);
			whatToDraw.Set(DrawingPart.UseObjectsMoving, false);
			return whatToDraw;
		}

		internal void GraphToMetafile(Graphics metafileGraphics, int imageSizeWidth = -1, int imageSizeHeight = -1, bool mustIncludeBackground = false, bool itemsUsingBitmap = false, bool shadows = false,
				bool doReinstatePositions = true, bool doSetFontRatio = true)
		{
			CheckParameter.ForNull(metafileGraphics, null);

			// GenerateMetafile 
			BeforePrint(RectangleUnits.Pixel);
			// _whatToDraw is replaced wholesale, so the previous instance is restored in the
			// finally block before AfterPrint repositions the objects.
			var oldWhatToDraw = _whatToDraw;
			SetWhatToDrawMetafile(mustIncludeBackground, itemsUsingBitmap, shadows);
			// BeforePrint already stored this. It is set again from GraphRectangle so the font
			// ratio below uses the current on-screen height.
			ScreenGraphRectangle = GraphRectangle;

			try
			{
				_useLocalBuffering = false;
				_graph.ForceReposition();

				Rectangle target;
				if (imageSizeWidth != -1 && imageSizeHeight != -1)
				{
					// Specific size required
					target = new Rectangle(0, 0, imageSizeWidth, imageSizeHeight);
				}
				else
				{
					// Use current graph size
					var sizes = _graph.GetVisibleScrollBarSize();
					target = GraphRectangle;
					target = new Rectangle(target.X, target.Y,
										   target.Width - (int)Math.Round(sizes.Width),
										   target.Height - (int)Math.Round(sizes.Height));
				}

				if (doSetFontRatio)
				{
					// The font ratio scales with the height change. For example, a 600 px target
					// from a 300 px screen graph doubles font sizes.
					FontRatio = (float)target.Height / ScreenGraphRectangle.Height;
				}

				_graphRectangle = target;
				_graph.CacheTextFromUiThread(metafileGraphics, _whatToDraw);
				_graph.Draw(metafileGraphics, target, target, _whatToDraw, _graph, false);
			}
			finally
			{
				_whatToDraw = oldWhatToDraw;
				AfterPrint(doReinstatePositions);
			}
		}

		private void SetWhatToDrawMetafile(bool mustIncludeBackground, bool itemsUsingBitmap, bool shadows)
		{
			var whatToDraw = new GraphObjectsEnabled(_whatToDraw);

			whatToDraw.Set(DrawingPart.AxisScrollBars, false);
			whatToDraw.Set(DrawingPart.SelectionHandles, false);
			whatToDraw.Set(DrawingPart.ActiveAxes, false);

			if (mustIncludeBackground)
			{
				whatToDraw.Set(DrawingPart.Background, true);
			}
			else
			{
				//do not include background image in many places such as image file save, publisher save (html),publisher zoom and press key
				//check box change of project gallery thumbnail background
				//check box change of analysis gallery websiteSetting
				if (!_graph.IncludeBackgroundWhenCopying)
				{
					whatToDraw.Set(DrawingPart.Background, false);
					whatToDraw.Set(DrawingPart.WhiteBackground, false);
				}
			}

			whatToDraw.Set(DrawingPart.Shadows, shadows);
			whatToDraw.Set(DrawingPart.ObjectsMoving, false);
			whatToDraw.Set(DrawingPart.ItemsUsingBitmap, itemsUsingBitmap);
			whatToDraw.Set(DrawingPart.SymbolsUsingBitmap, false);
			_whatToDraw = whatToDraw;
		}

		#endregion

		#region Preferences and Variables changes

		private void VariablesChanged(object sender, MultipleEventArgs e)
		{
			try
			{
				if (!_alreadyDisposed)
				{
					if (InvokeRequired)
					{
						BeginInvoke(new VariablesChangedDelegate(OnVariablesChanged), new object[] { e });
					}
					else
					{
						OnVariablesChanged(e);
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.VariablesChangedException, 
					"Failed to handle the variables changed on the graph", ex);
			}
		}

		private void OnVariablesChanged(MultipleEventArgs e)
		{
			// All changes in the batch are handled inside one VariablesManager transaction. Any
			// modified variable rescales every axis.
			using (var transaction = Transaction.On(VariablesManager.Instance))
			{
				for (var index = 0; index < e.Count; index++)
				{
					var variableChange = e[index] as VariableModifiedEventArgs;
					if (variableChange != null)
					{
						ForceRecalculateScales();
					}
				}
			}
			var collection = _graph.Curves as GraphCurvesCollection;
			if (collection != null)
			{
				// The cached list of available variables is cleared so it is rebuilt with the
				// changed variables.
				collection.ClearAvailableVariables();
			}
		}

		private void CapabilitiesChanged(object sender, CapabilitiesEventArgs e)
		{
			try
			{
				OnAvailableObjectsChanged();
				_graph.OnCapabilitiesChanged();
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Diagnostic, 
					(ushort)GraphNotifyEvents.CapabilitiesChangedException, 
					"Failed to handle the capabilities changed on the graph", ex);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// The container must have set Preferences before the control is loaded.
			CheckParameter.ForNull(Preferences, "The preferences must be set by the container");
			IsFullyLoaded = true;

			base.OnLoad(e);
		}

		public void RemoveSelectionRectangle()
		{
			_graph.RemoveSelectionRectangle();
		}

		public IGraphLock LockGraph(GraphSuspendRedraw doSuspendRedraw)
		{
			return _graph.LockResults(doSuspendRedraw);
		}

		public IGraphLock LockGraph()
		{
			return _graph.LockResults(GraphSuspendRedraw.Yes);
		}

		public void UnlockGraph(IGraphLock graphLock)
		{
			_graph.UnlockResults(graphLock);
		}

		/// <summary>
		/// Adjusts the references to file or zone ids within this graph using the list provided {old contains the actual old ids and the index in new provides their replacements}
		/// </summary>
		public void AdjustIds(List<Guid> oldIds, List<Guid> newIds)
		{
			// oldIds and newIds are parallel lists: the id at oldIds[i] is replaced by newIds[i].
			// newIds must be at least as long as oldIds.
			var adjusted = false;
			var settings = CurvesDisplaySettings as CurvesDisplaySettings;
			if (settings != null && settings.CurveOverrides != null)
			{
				for (var i = 0; i < settings.CurveOverrides.Count; i++)
				{
					var o = settings.CurveOverrides[i];
					var guid = o.FileOrZoneId;
					if (oldIds.Contains(guid))
					{
						var index = oldIds.IndexOf(guid);
						o.FileOrZoneId = newIds[index];
						adjusted = true;
					}
					if (o.CurveDefinition != null)
					{
						guid = o.CurveDefinition.ResultsMatrixId;
						if (oldIds.Contains(guid))
						{
							var index = oldIds.IndexOf(guid);
							o.CurveDefinition.ResultsMatrixId = newIds[index];
							adjusted = true;
						}
					}
				}
			}
			foreach (var annotation in Annotations)
			{
				var actual = annotation as Annotation;
				if (actual != null)
				{
					if (actual.UsesAxisCoordinates && actual.CurveDefinition != null)
					{
						if (actual.AdjustIds(oldIds, newIds))
						{
							adjusted = true;
						}
					}
				}
			}
			if (adjusted)
			{
				// A full bitmap regeneration happens only if some id actually changed.
				_graph.Invalidate( ForceUpdate.No, RequireRegenerateBitmap.Yes );
			}
		}

		public void CheckNormalizedVariables()
		{
			_graph.CheckNormalizedVariables();
		}

		#endregion

		#region Shading

		public IShading AddShading(IAxis xAxis, IAxis yAxis, double xPosition, double yPosition, Color fillColor)
		{
			return _graph.AddShading(xAxis, yAxis, xPosition, yPosition, fillColor);
		}

		public IShading AddShading(IAxis xAxis, IAxis yAxis, Point currentPosition, IGraphCurve[] curves, Color fillColor, bool forceUpdate)
		{
			return _graph.AddShading(xAxis, yAxis, currentPosition, curves, fillColor, forceUpdate);
		}

		public IShading AddShading(IAxis xAxis, IAxis yAxis, Point currentPosition, Color fillColor, bool forceUpdate)
		{
			return _graph.AddShading(xAxis, yAxis, currentPosition, fillColor, forceUpdate);
		}

		public void RemoveShading(IShading shading)
		{
			_graph.RemoveShading(shading);
		}

		#endregion

		[Localizable(false)]
		public override string ToString()
		{
			return "ElteVan";
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			// The generator is stopped before the handle goes, because it may invalidate or create
			// graphics for this control.
			StopBitmapGenerator();
			base.OnHandleDestroyed(e);
		}


		internal void OnCurveSettingsContentChanged()
		{
			var copy = CurveSettingsContentChanged;
			if (copy != null)
			{
				copy(this, EventArgs.Empty);
			}
		}

		# region Legacy conversion methods
		/// <summary>
		/// This method is used to convert legacy settings to enable converting into a file that we know the exact content of
		/// </summary>
		public string LoadAutoCurveSettingsList(string fileName, string loadMessageFormat)
		{
			return _graph.LoadAutoCurveSettingsList(fileName, loadMessageFormat);
		}

		/// <summary>
		/// This method is used to convert legacy settings to enable converting into a file that we know the exact content of
		/// </summary>
		public void SaveAutoCurveSettingsList(string fileName)
		{
			_graph.SaveAutoCurveSettingsList(fileName);
		}

		#endregion

		#region Move and Dockable Graphs

		internal void StartMovingDockableObjects()
		{
			// A second start call is ignored, so the saved screen state is not overwritten by the
			// moving state.
			if (!IsMovingDockableObjects)
			{
				OldUseLocalBuffering = UseLocalBuffering;
				OldWhatToDraw = new GraphObjectsEnabled(_whatToDraw);

				WhatToDraw.Set(DrawingPart.UseObjectsMoving, false);
				UseLocalBuffering = false;

				IsMovingDockableObjects = true;
			}
		}

		internal void StopMovingDockableObjects()
		{
			if (IsMovingDockableObjects)
			{
				// A copy is restored so later edits do not change the saved snapshot.
				_whatToDraw = new GraphObjectsEnabled(OldWhatToDraw);
				UseLocalBuffering = OldUseLocalBuffering;

				IsMovingDockableObjects = false;
			}
		}

		/// <summary>
		/// Copies the settings from one object to another
		/// </summary>
		public static void CopySettings(object sourceObject, object destinationObject, GraphPartsToStore partsAvailable, object o = null)
		{
			var source = sourceObject as IWritable;
			var destination = destinationObject as ILegacyFormatReadable;
			CopySettings(source, destination, partsAvailable, o);
		}

		/// <summary>
		/// Copies the settings from one object to another
		/// </summary>
		public static bool CopySettings(IWritable source, ILegacyFormatReadable destination, GraphPartsToStore partsAvailable, object o = null)
		{
			CheckParameter.ForNull(source, null);
			CheckParameter.ForNull(destination, null);
			if (source != null && destination != null)
			{
				bool success;
				// Settings are copied by serialising the source into memory and reading it back
				// into the destination. Only the requested parts are written.
				using (var s = new System.IO.MemoryStream())
				{
					var formatter = new FastBinaryFormatter();
					formatter.FastSerialize(s, source, partsAvailable);
					s.Seek(0, System.IO.SeekOrigin.Begin);
					success = formatter.FastDeserialize(s, destination, null, o);
				}
				return success;
			}

			return false;
		}

		private void CalculateFontRatio(Graphics graphics, RectangleF targetRectangle)
		{
			if (ScreenGraphRectangle.IsEmpty)
			{
				FontRatio = 1;
			}
			else
			{
				var screenSize = GetGraphScreenSizeInches();
				if (Resolution.GraphRectangleUnits == RectangleUnits.HundrethInch && !screenSize.Height.IsZeroish())
				{
					// The target height is in hundredths of an inch. For example, a target 400
					// high (4 in) against a 2 in screen graph gives a ratio of 2, so printed text
					// keeps its proportion to the graph.
					FontRatio = targetRectangle.Height / 100f / screenSize.Height;
				}
				else
				{
					FontRatio = 1;
				}
			}
		}

		private SizeF GetGraphScreenSizeInches()
		{
			float screenWidth;
			float screenHeight;
			using (var graphics = CreateGraphics())
			{
				// Pixels are divided by dpi to give the on-screen graph size in inches. For
				// example, 192 px at 96 dpi is 2 in.
				screenWidth = ScreenGraphRectangle.Width / graphics.DpiX;
				screenHeight = ScreenGraphRectangle.Height / graphics.DpiY;
			}
			return new SizeF(screenWidth, screenHeight);
		}

		#endregion

		protected override void OnClientSizeChanged( EventArgs e )
		{
			base.OnClientSizeChanged( e );
		}

		#region Data and properties

		///<summary>
		/// Uses the py thunk app helper's UIEnabled to determine if in NoThread mode (scripting)
		///</summary>
		protected bool UIEnabled => ((IHasPyThunkInterfaceFactory)App).PyThunkInterfaceFactory.AppHelper.UIEnabled;

		private static int _objectCount;
		internal readonly MainGraph _graph;
		private readonly MainGraphDisplay _graphDisplay;
		private RequireRegenerateBitmap _regenerateBitmap;
		private int _suspendRegenerateBitmap;
		private int _suspendUndo;
		private Bitmap _displayBitmap;
		private Bitmap _foregroundBitmap;
		private Bitmap _updatingBitmap;
		private bool _updateBitmapComplete;
		private BitmapGenerator _bitmapGenerator;
		private IVariablePreferences _preferences;
		private IPreferences _userPreferences;
		private IVariablesHandler _variablesHandler;
		private System.Drawing.Rectangle _graphRectangle;
		private string _lastPaintErrorMessage;
		private bool _alreadyDisposed;
		private GraphToolTip _graphToolTip;
		private string _graphNotDefinedString;
		private bool _suspendEvents;
		private bool _inPaint;
		private bool _stoppingBitmapGenerator;
		private float _displayRatio;
		private ToolTip toolTip1;

		/// <summary>
		/// Gets the object id associated with this instance.
		/// </summary>
		[Browsable(false)]
		public int ThisObjectIndex { get; private set; }

		private const double GoldenRatio = 1.618;

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			var resources = new ComponentResourceManager(typeof(ElteVan));
			toolTip1 = new ToolTip(components);
			SuspendLayout();
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "ElteVan";
			ResumeLayout(false);
		}

		#endregion

		#region Old settings

		private class OldSettings
		{
			private GraphObjectsEnabled WhatToDraw { get; set; }

			private bool UseLocalBuffering { get; set; }

			private List<GraphObjectPosition> Positions { get; set; }

			public OldSettings(ElteVan graph)
			{
				// This holds a reference, not a copy. Callers therefore replace _whatToDraw with a
				// new instance rather than editing it in place.
				WhatToDraw = graph._whatToDraw;
				UseLocalBuffering = graph._useLocalBuffering;
				Positions = graph._graph.GetObjectPositions();
			}

			public void ReinstateSettings(ElteVan graph)
			{
				graph._whatToDraw = WhatToDraw;
				graph._useLocalBuffering = UseLocalBuffering;
				graph._graph.ReinstatePositions(Positions);
			}

			public override string ToString()
			{
				return "UseLocal=" + UseLocalBuffering + "; Positions=" + Positions + "; WhatToDraw=" + WhatToDraw;
			}
		}

		#endregion
	}
}
