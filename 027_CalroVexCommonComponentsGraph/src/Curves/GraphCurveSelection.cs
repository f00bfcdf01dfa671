using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils;
using BCLUtils = CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Represents a selection of a curve on a Graph.
	/// </summary>
	[TypeConverter( typeof( GraphPropertiesTypeConverter ) )]
	public class GraphCurveSelection : IGraphObject, IGraphCurveSelection, IMouseHandling, IGraphObjectMenu, IKeyboardHandling, IPropertiesEdit, IGraphObjectDefaults, ICloneable
	{
		#region Internal Definitions

		private IGraphCurve _curve;
		private GraphCurveDisplay _curveDisplay;
		private CurveOverride _curveOverride;
		/// <summary>
		/// The index of the first point selected in the anchor operation.
		/// </summary>
		private int _anchorDisplayPointIndex = -1; // Initially not set.
		/// <summary>
		/// The index of the last point selected via user input or programmatically.
		/// </summary>
		private int _lastSelectedDisplayPointIndex = -1; // Initially not set.
		/// <summary>
		/// The index of the first point selected in the anchor operation in the original matrix.
		/// </summary>
		private int _anchorMatrixPointIndex = -1; // Initially not set.
		/// <summary>
		/// The index of the last point selected via user input or programmatically in the original matrix.
		/// </summary>
		private int _lastSelectedMatrixPointIndex = -1; // Initially not set.
		/// <summary>
		/// The index of all points that are selected.
		/// </summary>
		private PointSelectionCollection _selectedDisplayPoints = new PointSelectionCollection();
		/// <summary>
		/// Keep a copy of the original matrix indexes, just in case...
		/// </summary>
		private PointSelectionCollection _selectedMatrixPoints = new PointSelectionCollection();
		/// <summary>
		/// Indicates the indexes need updating from the matrix index because we removed points.
		/// </summary>
		private bool _displayPointsRequireUpdating;
		private GraphCurvesDisplay _graphCurvesDisplay;
		private bool _isSelectedCurve;
		#endregion

		#region Construction
		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public GraphCurveSelection( GraphCurvesDisplay graphCurvesDisplay )
		{
			_curve = GraphCurve.Undefined;
			_graphCurvesDisplay = graphCurvesDisplay;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the anchor point index.
		/// </summary>
		[Browsable( false )]
		public int AnchorDisplayPointIndex
		{
			get
			{
				return _anchorDisplayPointIndex;
			}
		}
		/// <summary>
		/// Returns true if any points are selected. 
		/// </summary>
		[Browsable( false )]
		public bool AnyPointsSelected
		{
			get
			{
				if ( IsSelected )
				{
					if ( _curve.GraphResultsMatrix.CanSelectAnyPoints )
					{
						return _selectedDisplayPoints.AnyPointsSelected || _selectedMatrixPoints.AnyPointsSelected;
					}
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Gets the curve info for this graph point selection.
		/// </summary>
		[Browsable( false )]
		public IGraphCurve Curve
		{
			get
			{
				return _curve;
			}
		}
		[Browsable( false )]
		public string SelectedPointText
		{
			get
			{
				string pointLocationText = string.Empty;
				if ( IsSelected )
				{
					if ( _curve.GraphResultsMatrix.CanSelectAnyPoints )
					{
						FixDisplayPoints();

						if ( _selectedDisplayPoints.AnyPointsSelected && _selectedDisplayPoints.Count == 1 )
						{
							PointSelection ptSel = _selectedDisplayPoints[0];

							if ( ptSel.Count == 1 )
							{
								int matrixIndex = ( (GraphCurve)Curve ).GetOriginalPointIndex( ptSel.Start );
								pointLocationText = ( (GraphCurve)_curve ).FormatPoint( matrixIndex, PointStampContents.XAndY );
							}
						}
					}
				}
				return pointLocationText;
			}
		}
		/// <summary>
		/// Tests if any point is selected on the results matrix.
		/// </summary>
		/// <param name="resultsMatrix"></param>
		public bool IsResultsMatrixSelected( IGraphResultsMatrix resultsMatrix )
		{
			if ( IsSelected )
			{
				return _curve.GraphResultsMatrix == resultsMatrix;
			}
			return false;
		}
		/// <summary>
		/// Tests if any point is selected for a given results matrix and Y vaiable.
		/// </summary>
		/// <param name="resultsMatrix"></param>
		/// <param name="yVariable"></param>
		public bool IsResultsMatrixSelected( IGraphResultsMatrix resultsMatrix, IVariableDisplay yVariable )
		{
			if ( IsSelected )
			{
				return _curve.GraphResultsMatrix == resultsMatrix && _curve.YAxis.Variable.Id == yVariable.Id;
			}
			return false;
		}
		/// <summary>
		/// Tests if any point is selected for a given results matrix and Y variable.
		/// </summary>
		/// <param name="resultsMatrix"></param>
		/// <param name="yVariableId"></param>
		public bool IsResultsMatrixSelected( IGraphResultsMatrix resultsMatrix, Guid yVariableId )
		{
			if ( IsSelected )
			{
				return _curve.GraphResultsMatrix == resultsMatrix && _curve.YAxis.Variable.Id == yVariableId;
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether a curve is selected; setting it to false resets the selection.
		/// </summary>
		[Browsable( false )]
		public bool IsSelected
		{
			get
			{
				return _curve.IsDefined;
			}
			set
			{
				if ( !value )
				{
					Reset();
				}
			}
		}
		/// <summary>
		/// Gets a value indicating this is being created (i.e., in a rubber banding operaion).
		/// </summary>
		[Browsable( false )]
		public bool IsBeingCreated
		{
			get { return false; }
		}
		/// <summary>
		/// Gets or sets the index of the last selected display point.
		/// </summary>
		[Browsable( false )]
		public int LastSelectedDisplayPointIndex
		{
			get
			{
				return _lastSelectedDisplayPointIndex;
			}
			set
			{
				_lastSelectedDisplayPointIndex = value;
			}
		}
		/// <summary>
		/// Gets the selected points. Normally this will contain a single range but could be more than one as there is no good way to combine selections.
		/// </summary>
		[Browsable( false )]
		public SelectedPointCollection SelectedPoints
		{
			get
			{
				// When the matrix does not allow point selection, the whole curve counts as
				// selected: one range 0..NumberOfPoints-1. With 50 points this is 0..49. With no
				// points it is 0..-1.
				if ( IsSelected && !_curve.GraphResultsMatrix.CanSelectAnyPoints )
				{
					// We can get here when we've selected valid points for a retained curve.
					// We always retained all the calculated points, so we can find the size that way.

					PointSelectionCollection selectedPoints = new PointSelectionCollection();
					selectedPoints.Add( new PointSelection(
						0,
						_curve.GraphResultsMatrix.NumberOfPoints - 1
						) );
					return new SelectedPointCollection( selectedPoints );
				}
				return new SelectedPointCollection( ConvertPointsToExternal() );
			}
		}
		/// <summary>
		/// Gets the selected points as ranges. Normally this will contain a single range but could be more than one as there is no good way to combine selections.
		/// </summary>
		[Browsable( false )]
		public SelectedPointRangeCollection SelectedPointRanges
		{
			get
			{
				if ( IsSelected && !_curve.GraphResultsMatrix.CanSelectAnyPoints )
				{
					// We can get here when we've selected valid points for a retained curve.
					// We always retained all the calculated points, so we can find the size that way.

					PointSelectionCollection selectedPoints = new PointSelectionCollection();
					selectedPoints.Add( new PointSelection(
						0,
						_curve.GraphResultsMatrix.NumberOfPoints - 1
						) );
					return new SelectedPointRangeCollection( selectedPoints );
				}
				return new SelectedPointRangeCollection( ConvertPointsToExternal() );
			}
		}
		public void StampSelectedPoints()
		{
		}
		/// <inheritdoc />
		[Browsable(false)]
		public bool DoShowProperties
		{
			get
			{
				return _curve.DoShowProperties;
			}
		}

		[Browsable(false)]
		public SelectedPointCollection SelectedPointsInternal
		{
			get
			{
				// Same whole-curve rule as SelectedPoints, but in display indices from the cached
				// point count, since the display may hold fewer points than the matrix. A matrix
				// that is not a GraphResultsMatrix yields the sentinel range -1..-1.
				if (IsSelected && !_curve.GraphResultsMatrix.CanSelectAnyPoints)
				{
					// We can get here when we've selected valid points for a retained curve.
					// We always retained all the calculated points, so we can find the size that way.

					GraphResultsMatrix graphResultsMatrix = _curve.GraphResultsMatrix as GraphResultsMatrix;
					PointSelectionCollection selectedPoints = new PointSelectionCollection();
					selectedPoints.Add(graphResultsMatrix != null ?
						new PointSelection(
							0, graphResultsMatrix.GetCachedPointCount((CurveAxis)_curve.XAxis, (CurveAxis)_curve.YAxis) - 1) :
						new PointSelection(-1, -1));
					return new SelectedPointCollection(selectedPoints);
				}
				FixDisplayPoints();
				return new SelectedPointCollection( _selectedDisplayPoints );
			}
		}

		[Browsable(false)]
		public SelectedPointRangeCollection SelectedPointRangesInternal
		{
			get
			{
				if (IsSelected && !_curve.GraphResultsMatrix.CanSelectAnyPoints)
				{
					// We can get here when we've selected valid points for a retained curve.
					// We always retained all the calculated points, so we can find the size that way.

					GraphResultsMatrix graphResultsMatrix = _curve.GraphResultsMatrix as GraphResultsMatrix;
					PointSelectionCollection selectedPoints = new PointSelectionCollection();
					selectedPoints.Add(graphResultsMatrix != null ?
						new PointSelection(
							0,
							graphResultsMatrix.GetCachedPointCount( (CurveAxis)_curve.XAxis, (CurveAxis)_curve.YAxis ) - 1
							) :
						new PointSelection(-1, -1)
						);
					return new SelectedPointRangeCollection( selectedPoints );
				}
				FixDisplayPoints();
				return new SelectedPointRangeCollection( _selectedDisplayPoints );
			}
		}

		internal GraphCurveDisplay CurveDisplay
		{
			get
			{
				return _curveDisplay;
			}
		} 
		#endregion

		internal bool IsSelectedCurve
		{
			get { return _isSelectedCurve; }
			set { _isSelectedCurve = value; }
		}
		internal LegendDisplay LegendDisplay
		{
			get;
			set;
		}
		#region IGraphObject Members

		/// <summary>
		/// Gets the display object in which this graph point exists.
		/// </summary>
		[Browsable( false )]
		public GraphDisplayObject DisplayObject
		{
			get { return _graphCurvesDisplay; }
		}
		/// <summary>
		/// Gets the number of selected points.
		/// </summary>
		[Browsable( false )]
		public int NumberOfSelectedPoints
		{
			get
			{
				int count = 0;
				FixDisplayPoints();
				for ( int i = 0; i < _selectedDisplayPoints.Count; i++ )
				{
					count += _selectedDisplayPoints[i].Count;
				}
				return count;
			}
		}
		[Browsable( false )]
		public bool AutoGenerateStyle
		{
			get { return _graphCurvesDisplay.MainGraph.CurvesSettings.AutoGenerateStyle; }
		}
		[Browsable( false )]
		public bool HasMultipleSteps
		{
			get { return _graphCurvesDisplay.MainGraph.CurvesSettings.HasMultipleSteps; }
		}
		[Browsable( false )]
		public Color CurveColor
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.Color;
					}
				}
				return Color.Empty;
			}
			set
			{
				if ( _curve.IsDefined )
				{
					int yVariableIndex = FindYVariableIndex();
					CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
					if ( settings != null )
					{
						int settingsIndex = settings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
						settings.SwitchToManualAndSetColor( settingsIndex, value );
					}
				}
			}
		}

		[Browsable( false )]
		public GraphSymbol CurveSymbol
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.Symbol;
					}
				}
				return GraphSymbol.None;
			}
		}
		[Browsable( false )]
		public int CurveSymbolId
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.SymbolId;
					}
				}
				return -1;
			}
		}

		[Browsable( false )]
		public GraphSymbol CurveExtraSymbol
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.ExtraSymbol;
					}
				}
				return GraphSymbol.None;
			}
		}
		[Browsable( false )]
		public int CurveExtraSymbolId
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.ExtraSymbolId;
					}
				}
				return -1;
			}
		}

		[Browsable( false )]
		public LineSettings CurveLineSettings
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.LineSettings;
					}
				}
				return LineSettings.ThinSolid;
			}
			set
			{
				if ( _curve.IsDefined )
				{
					int yVariableIndex = FindYVariableIndex();
					CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
					if ( settings != null )
					{
						// The manual path writes the line style for this curve only, while the
						// auto-style path edits a shared scheme entry that other curves using it
						// also pick up.
						if ( AutoGenerateStyle )
						{
							if ( HasMultipleSteps )
							{
								// If it has multiple steps, it is easy we just search for linestly taking precedence
								int settingsIndex = settings.GetSettingsIndex( CurveStyleSettings.LineStyle, _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
								if ( settingsIndex >= 0 )
								{
									settings.SetSchemeLineStyle( settingsIndex, value );
								}
							}
							else
							{
								// Only a single step, so see if LineStyle precedes color
								int settingsIndex = settings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
								CurveStyleSettings singleStyle = settings.SingleStepStyle;
								// In single-step schemes the line style cycles with the curve's
								// manual index. For example, with 3 active schemes, index 4 uses
								// scheme 1. When line style does not vary, every curve shares
								// scheme 0.
								if ( ( singleStyle & CurveStyleSettings.LineStyle ) != 0 )
								{
									// Yup! Linestyle changes first
									settings.SetSchemeLineStyle(
										settingsIndex % settings.LineStyleSchemes.GetActiveScheme().Count, value );
								}
								else
								{
									// They are all the same, so set any
									settings.SetSchemeLineStyle( 0, value );
								}
							}
						}
						else
						{
							int settingsIndex = settings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
							settings.SetManualLineStyle( settingsIndex, value );
						}
					}
				}
			}
		}

		[Browsable( false )]
		public CurveStyleSettings CurveManualUsingStyles
		{
			get
			{
				if ( _curve.IsDefined && _curveDisplay != null )
				{
					GraphCurveDisplaySettings settings = _curveDisplay.DisplaySettings;
					if ( settings != null )
					{
						return settings.ManualUsingStyles;
					}
				}
				return CurveStyleSettings.Color;
			}
			set
			{
				if ( _curve.IsDefined && !AutoGenerateStyle )
				{
					// Only applies in manual mode. _curveDisplay is not checked for null here.
					_curveDisplay.DisplaySettings.ManualUsingStyles = value;
				}
			}
		}
		[Browsable( false )]
		public bool CurveDisplayedInLegend
		{
			get
			{
				if ( _curve.IsDefined )
				{
					return _curveOverride != null ? _curveOverride.DisplayedInLegend : _curve.GraphResultsMatrix.DisplayedInLegend;
				}
				return false;
			}
			set
			{
				if ( _curve.IsDefined )
				{
					// A newly created override always counts as a change, so the legend refreshes
					// even if the value equals the old one. Otherwise only a real value change
					// triggers a refresh.
					bool changed = _curveOverride == null;
					CreateCurveOverrideIfRequired();
					if ( _curveOverride != null )
					{
						if ( !changed )
						{
							changed = _curveOverride.DisplayedInLegend != value;
						}
						_curveOverride.DisplayedInLegend = value;
						if ( changed )
						{
							_graphCurvesDisplay.MainGraph.OnLegendContentsChanged( true );
						}
					}
				}
			}
		}
		[Browsable( false )]
		public bool CurveUseOverriddenLegendText
		{
			get
			{
				if ( _curve.IsDefined )
				{
					// Having any override at all counts as using overridden legend text.
					return _curveOverride != null || _curve.GraphResultsMatrix.UseOverriddenLegendText;
				}
				return false;
			}
			set
			{
				if ( _curve.IsDefined )
				{
					// This only matters if the override condition changes.
					CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
					if ( settings != null )
					{
						// Wraps the add or remove in a single GraphCommand, so the change can be
						// handled as one step. The legend is refreshed even when the state did not
						// change.
						GraphCommand command = settings.CurveOverrides.StartChangeCurveOverride( "CurveUseOverriddenLegendText" );
						if ( value )
						{
							CreateCurveOverrideIfRequired();
						}
						else
						{
							// Remove the curve override
							settings.CurveOverrides.Remove( _curve );
							_curveOverride = null;
						}
						settings.CurveOverrides.CompleteChangeCurveOverride( command );
						_graphCurvesDisplay.MainGraph.OnLegendContentsChanged( true );
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the object can be deleted by the user.
		/// </summary>
		/// <value>True if the object can be deleted otherwise false.</value>
		[Browsable( false )]
		public bool CanDelete
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be docked.
		/// </summary>
		/// <value>True if the object can be docked otherwise false.</value>
		[Browsable( false )]
		public bool CanDock
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be edited.
		/// </summary>
		/// <value>true if edits can be performed, false otherwise.</value>
		[Browsable( false )]
		public bool CanEdit
		{
			get { return true; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be edited inline.
		/// </summary>
		/// <value>true if edits can be performed inline, false otherwise.</value>
		[Browsable( false )]
		public bool CanInlineEdit
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating if inline edit is in process.
		/// </summary>
		/// <value>true if inline edit is in process, false otherwise.</value>
		[Browsable( false )]
		public bool IsInlineEditing
		{
			get { return LegendDisplay != null && LegendDisplay.Definition.IsInlineEditing; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be copied.
		/// </summary>
		/// <value>True if the object can be copied otherwise false.</value>
		[Browsable( false )]
		public bool CanCopy
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be grouped.
		/// </summary>
		/// <value>True if the object can be grouped otherwise false.</value>
		[Browsable( false )]
		public bool CanGroup
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be moved.
		/// </summary>
		/// <value>True if the object can be moved otherwise false.</value>
		[Browsable( false )]
		public bool CanMove
		{
			get { return false; }
			set { }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be selected.
		/// </summary>
		/// <value>True if the object can be selected otherwise false.</value>
		[Browsable( false )]
		public bool CanSelect
		{
			get { return true; }
			set { }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be included in a multiple object selection.
		/// </summary>
		/// <value>True if the object can be included in a mulitple object selection otherwise false.</value>
		[Browsable( false )]
		public bool CanMultiSelect
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object can be sized.
		/// </summary>
		/// <value>True if the object can be sized otherwise false.</value>
		[Browsable( false )]
		public bool CanSize
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a value indicating whether the object has editable properties.
		/// </summary>
		/// <value>True if the object has editable properties otherwise false.</value>
		[Browsable( false )]
		public bool HasProperties
		{
			get { return false; }
		}
		/// <summary>
		/// Gets a string indicating what part of the graph this selection resides in.
		/// </summary>
		[Browsable( false )]
		public DrawingPart ObjectDrawingPart
		{
			[SuppressMessage( "Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands" )]
			get { return DrawingPart.Curves; }
		}
		/// <summary>
		/// Gets a string suitable as a localization key indicating the name of a context menu for objects of this type.
		/// </summary>
		[Browsable( false )]
		[Localizable( false )]
		public string MenuName
		{
			get { return "GraphTabCurve"; }
		}
		/// <summary>
		/// Gets this object's type.
		/// </summary>
		[Browsable( false )]
		public GraphObjectType ObjectType
		{
			get { return GraphObjectType.GraphCurveDisplay; }
		}

		/// <summary>
		/// Gets the location in the zoom factor = 1.0 graph of the inline edit rectangle
		/// </summary>
		public PointF InlineEditStartPosition
		{
			[SuppressMessage( "Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands" )]
			get
			{
				return PointF.Empty;
			}
		}
		/// <summary>
		/// Returns a description of the selection.
		/// </summary>
		[Localizable( false )]
		public override string ToString()
		{
			if ( IsSelected )
			{
				FixDisplayPoints();
				string selected = "{Curve=" +
					_curve.ToString() +
					",Anchor=" +
					_anchorDisplayPointIndex.ToString( CultureInfo.CurrentCulture ) +
					",LastSelectedPoint=" +
					_lastSelectedDisplayPointIndex.ToString( CultureInfo.CurrentCulture ) +
					",SelectedPoint=" +
					_selectedDisplayPoints +
					"}";
				return selected;
			}
			return "{Nothing selected}";
		}
		#region IGraphObject Members

		/// <summary>
		/// Call this to tell the main graph this object and the legend needs redrawing.
		/// </summary>
		public void Redraw()
		{
			Redraw( ForceUpdate.Yes );
		}
		/// <summary>
		/// Call this to tell the main graph this object and the legend needs redrawing.
		/// </summary>
		public void Redraw( ForceUpdate forceUpdate )
		{
			_graphCurvesDisplay.Redraw( forceUpdate, RequireRegenerateBitmap.Yes );
		}

		/// <summary>
		/// Call this to tell the main graph this object and the legend needs redrawing.
		/// </summary>
		public void Redraw( ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap )
		{
			_graphCurvesDisplay.Redraw( forceUpdate, regenerateBitmap );
		}

		#endregion
		/// <summary>
		/// This is called if something has changed that may have removed the selected point or curve.
		/// </summary>
		/// <param name="graphObject"></param>
		public bool SameGraphObject( IGraphObject graphObject )
		{
			if ( graphObject != null )
			{
				GraphCurveSelection selection = graphObject as GraphCurveSelection;
				if ( selection != null )
				{
					// Compares the two curves as GraphCurve references; both must cast to
					// GraphCurve or this throws.
					return ( (GraphCurve)_curve ) == ( (GraphCurve)selection.Curve );
				}
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating the graph selection should be painted over the data as opposed under it.
		/// </summary>
		[Browsable( false )]
		public virtual bool IsForegroundObject
		{
			get { return false; }
		}

		#endregion

		#region IMouseHandling Members

		/// <summary>
		/// Called when the mouse button is depressed over a displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <param name="hitTestResult">The result of the hit test.</param>
		/// <returns>True if the action performed could be construed as a request to select the underlying displayed object otherwise false.</returns>
		public bool OnMouseDown( MouseEventArgs e, MainGraphDisplay mainGraphDisplay, HitTestResult hitTestResult )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseDown( e, mainGraphDisplay, hitTestResult );
		}

		/// <summary>
		/// Called when the mouse button is double clicked over a displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <param name="actionRequired">An indication of any special action required due to the double click, e.g. the Tools | Options for a variable within the graph variants were requested.</param>
		public void OnMouseDoubleClick( MouseEventArgs e, MainGraphDisplay mainGraphDisplay, out object actionRequired )
		{
			actionRequired = null;
			if ( _curveDisplay != null )
			{
				_curveDisplay.OnMouseDoubleClick( e, mainGraphDisplay, out actionRequired );
			}
		}

		/// <summary>
		/// Called when the mouse pointer enters the boundaries of a displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <returns>True if the action performed could be construed as a request to hover over the displayed object otherwise false.</returns>
		public bool OnMouseEnter( EventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseEnter( e, mainGraphDisplay );
		}

		/// <summary>
		/// Called when the mouse pointer hovers over the boundaries of a displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <returns>True if the action performed could be construed as a request to hover over the displayed object otherwise false.</returns>
		public bool OnMouseHover( EventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseHover( e, mainGraphDisplay );
		}

		/// <summary>
		/// Called when the mouse pointer leaves the boundaries of a displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <returns>True if the action performed could be construed as a request to hover over the displayed object otherwise false.</returns>
		public bool OnMouseLeave( EventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseLeave( e, mainGraphDisplay );
		}

		/// <summary>
		/// Called when the user moves the displayed object.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="moveBy">The distance to move.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <param name="sizingAction">Enum describing action.</param>
		/// <returns>True if the action performed could be construed as a request to hover over the displayed object otherwise false.</returns>
		/// <remarks>The object manages state changes relating to moving.</remarks>
		public bool OnMouseMove( MouseEventArgs e, SizeF moveBy, MainGraphDisplay mainGraphDisplay, SizingAction sizingAction )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseMove( e, moveBy, mainGraphDisplay, sizingAction );
		}

		/// <summary>
		/// Called when the mouse button is released.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		public void OnMouseUp( MouseEventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			if ( _curveDisplay != null )
			{
				_curveDisplay.OnMouseUp( e, mainGraphDisplay );
			}
		}
	
		/// <summary>
		/// Called when the mouse wheel is rotated.
		/// </summary>
		/// <param name="e">The EventArgs describing the event.</param>
		/// <param name="mainGraphDisplay">The displayed object receiving the mouse.</param>
		/// <returns>true if the event was handled otherwise false.</returns>
		public bool OnMouseWheel( MouseEventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			return _curveDisplay != null && _curveDisplay.OnMouseWheel( e, mainGraphDisplay );
		}
		/// <summary>
		/// If in a move operation, this will cancel it.
		/// </summary>
		public void CancelMove()
		{
			if ( _curveDisplay != null )
			{
				_curveDisplay.CancelMove();
			}
		}

		/// <summary>
		/// Indicates a drag operation is in progress.
		/// </summary>
		[Browsable( false )]
		public bool IsMoving
		{
			get
			{
				return _curveDisplay != null && _curveDisplay.IsMoving;
			}
			set
			{
			}
		}
		#endregion

		#region IKeyboardHandling Members D6421

		/// <summary>
		/// Called when a key is pressed down by the user.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data. </param>
		/// <param name="mainGraphDisplay">The graph.</param>
		/// <returns>Whether the event was handled.</returns>
		public bool OnKeyDown( KeyEventArgs e, MainGraphDisplay mainGraphDisplay )
		{
			bool handled = false;
			// While the legend text is being edited inline, keys go to the editor and not to the
			// curve.
			if ( !IsInlineEditing )
			{
				if ( _curveDisplay != null )
				{
					handled = _curveDisplay.OnKeyDown( e, mainGraphDisplay );
				}
				// Delete removes points even if the curve display reported the key as handled, and
				// the return value ignores the deletion.
				if ( e.KeyCode == Keys.Delete && AnyPointsSelected )
				{
					mainGraphDisplay.DeletePoints();
				}
			}
			return handled;
		}

		#endregion

		#region IGraphObject Members

		/// <summary>
		/// Determines if the passed command is supported by this type of object.
		/// </summary>
		/// <param name="command">The menu command to test.</param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>Whether the menu command is supported.</returns>
		public bool IsCommandSupported( string command, IGraphSelectionCollection selection )
		{
			bool handled = false;
			if ( LegendDisplay != null )
			{
				handled = LegendDisplay.Definition.IsCommandSupported( command, selection );
			}
			if ( !handled )
			{
				switch ( command )
				{
					case "GraphStampMenu":
					case "GraphStampPoints":
					case "GraphStampPointZone":
					case "GraphStampPointLastStyle":
					case "GraphStampPointPrompt":
						// Stamp commands need the curve to be the selected one, the matrix to
						// allow point selection, and at least one point.
						handled = IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints && AnyPointsSelected;
						break;
					case "GraphAnnotateCurve":
					case "GraphCurveStatistics":
						handled = true;
						break;
				}
			}
			return handled;
		}

		/// <summary>
		/// Determines if the passed command is supported for preview by this type of object.
		/// </summary>
		/// <param name="command">The menu command to test.</param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>Whether the menu command can be previewed.</returns>
		public bool IsCommandPreviewable( string command, IGraphSelectionCollection selection )
		{
			return false;
		}

		/// <summary>
		/// Tests if the menu item should be enabled and modifies the menu item as required. Note you should call 
		/// the HandleCommand version of this call. This will just call back to it.
		/// </summary>
		/// <param name="mi">The MenuItem to test.</param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>Whether the menu item was recognized and tweaked.</returns>
		public bool TweakMenuItem( BCLUtils.MenuItemWrapper mi, IGraphSelectionCollection selection )
		{
			return TweakMenuItem( mi );
		}
		/// <summary>
		/// Tests if the menu item should be enabled and modifies the menu item as required. Note you should call 
		/// the HandleCommand version of this call. This will just call back to it.
		/// </summary>
		/// <param name="mi">The MenuItem to test.</param>
		/// <returns>Whether the menu item was recognized and tweaked.</returns>
		public bool TweakMenuItem( BCLUtils.MenuItemWrapper mi )
		{
			bool handled = false;
			if ( LegendDisplay != null )
			{
				handled = LegendDisplay.Definition.TweakMenuItem( mi, null );
			}
			if ( !handled )
			{
				switch ( mi.MenuCmd )
				{
					case "GraphStampPointZone":
					case "GraphStampPointLastStyle":
						TweakPointStampWithText( mi );
						handled = true;
						break;
					case "GraphStampPoints":
						mi.Enabled = IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints;
						handled = true;
						break;
					case "GraphStampMenu":
						mi.Enabled = IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints && AnyPointsSelected;
						handled = true;
						break;
					case "GraphStampPointPrompt":
						if ( IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints )
						{
							// Enabling also depends on the current user's annotation permission.
							mi.Enabled = AnyPointsSelected && BCLUtils.MainApp.App.Guardian.CurrentUser.IsEnabled( Common.PublicInterfaces.Guardian.SettingConstants.EditGraphAnnotationsSetting );
							mi.Visible = true;
						}
						else
						{
							mi.Enabled = false;
							mi.Visible = false;
						}
						handled = true;
						break;
					case "GraphAnnotateCurve":
					case "GraphCurveStatistics":
						if ( IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints )
						{
							mi.Enabled = BCLUtils.MainApp.App.Guardian.CurrentUser.IsEnabled( Common.PublicInterfaces.Guardian.SettingConstants.EditGraphAnnotationsSettingGuid );
							mi.Visible = true;
						}
						else
						{
							mi.Enabled = false;
							mi.Visible = false;
						}
						handled = true;
						break;
				}
			}
			return handled;
		}

		private void TweakPointStampWithText( BCLUtils.MenuItemWrapper mi )
		{
			FixDisplayPoints();
			if ( IsSelectedCurve && _curve.GraphResultsMatrix.CanSelectAnyPoints && Curve.GraphResultsMatrix.NumberOfPoints > 0 )
			{
				mi.Enabled = AnyPointsSelected && BCLUtils.MainApp.App.Guardian.CurrentUser.IsEnabled( Common.PublicInterfaces.Guardian.SettingConstants.EditGraphAnnotationsSetting );
				mi.Visible = true;
				IGraphCurveFormat format = Curve as IGraphCurveFormat;
				if ( format != null )
				{
					// The zone stamp is formatted from point 0 whatever is selected.
					if ( mi.MenuCmd == "GraphStampPointZone" )
					{
						mi.Text = string.Format( CultureInfo.CurrentCulture, Resources.StampSelectedPointMenuString,
							format.FormatPointStamp( 0, mi.MenuCmd ) );
					}
					else if ( _selectedDisplayPoints.PointsSelectedCount == 1 )
					{
						mi.Text = string.Format( CultureInfo.CurrentCulture, Resources.StampSelectedPointMenuString,
							format.FormatPointStamp( ( (GraphCurve)Curve ).GetOriginalPointIndex( _selectedDisplayPoints[0].Start ), mi.MenuCmd ) );
					}
					else
					{
						int firstPointIndex;
						int lastPointIndex;
						// For several points the menu shows the first and last matrix indices of
						// the selection.
						SelectedPointRanges.GetFirstAndLast( out firstPointIndex, out lastPointIndex );
						mi.Text = string.Format( CultureInfo.CurrentCulture, Resources.StampSelectedPointMultiMenuString,
							format.FormatPointStamp( firstPointIndex, mi.MenuCmd ), format.FormatPointStamp( lastPointIndex, mi.MenuCmd ) );
					}
				}
			}
			else
			{
				mi.Enabled = false;
				mi.Visible = false;
			}
		}
		/// <summary>
		/// Handles the passed command for this type of object.
		/// </summary>
		/// <param name="mi">The command to handle.</param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>Whether the command was handled by this function.</returns>
		public virtual bool HandleCommand( BCLUtils.MenuItemWrapper mi, IGraphSelectionCollection selection )
		{
			bool handled = false;
			if ( LegendDisplay != null )
			{
				handled = LegendDisplay.Definition.HandleCommand( mi, selection );
			}
			return handled;
		}
		/// <summary>
		/// Informs this type of object that a color was picked.
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="color"></param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>Whether the command was handled.</returns>
		public virtual bool ColorPicked( BCLUtils.MenuItemWrapper mi, Color color, IGraphSelectionCollection selection )
		{
			bool handled = false;
			if ( LegendDisplay != null )
			{
				handled = LegendDisplay.Definition.ColorPicked( mi, color, selection );
			}
			return handled;
		}
		/// <summary>
		/// Informs this type of object that a combo selection was picked.
		/// </summary>
		/// <param name="mi"></param>
		/// <param name="selection">The current graph selection.</param>
		/// <returns>True to handle the command otherwise false.</returns>
		public virtual bool SelectedItemChanged( BCLUtils.MenuItemWrapper mi, IGraphSelectionCollection selection )
		{
			bool handled = false;
			if ( LegendDisplay != null )
			{
				handled = LegendDisplay.Definition.SelectedItemChanged( mi, selection );
			}
			return handled;
		}
		#endregion

		#region Public Access
		/// <summary>
		/// Checks if the passed index is a selected point.
		/// </summary>
		/// <param name="pointIndex"></param>
		public bool IsPointSelected( int pointIndex )
		{
			FixDisplayPoints();
			return _selectedDisplayPoints.IsPointSelected( pointIndex );
		}
		/// <summary>
		/// Resets the selection so that no curve and no point is selected.
		/// </summary>
		public void Reset()
		{
			// Returning to the Undefined curve makes IsSelected false.
			_curve = GraphCurve.Undefined;
			_curveDisplay = null;
			_curveOverride = null;
			ResetSelectedPoints();
			IsSelectedCurve = false;
		}
		/// <summary>
		/// Resets the current selected points. This deselects everything.
		/// </summary>
		public void ResetSelectedPoints()
		{
			_anchorDisplayPointIndex = -1;
			_lastSelectedDisplayPointIndex = -1;
			_selectedDisplayPoints.Clear();
			_selectedMatrixPoints.Clear();
		}
		/// <summary>
		/// Resets the selection to the anchor point.
		/// </summary>
		public void ClearToAnchorPoint()
		{
			_lastSelectedDisplayPointIndex = _anchorDisplayPointIndex;
			_selectedDisplayPoints.Clear();
			if ( _anchorDisplayPointIndex >= 0 )
			{
				_selectedDisplayPoints.Add( new PointSelection( _anchorDisplayPointIndex, _anchorDisplayPointIndex ) );
			}
			DisplayObject.Redraw( ForceUpdate.Yes, RequireRegenerateBitmap.Yes );
		}
		/// <summary>
		/// Forces the display point indexes to update.
		/// </summary>
		public void ForceUpdateSelectedPoints()
		{
			_displayPointsRequireUpdating = true;
		}

		/// <summary>
		/// Gets a value indicating the same results and variable are selected as <paramref name="compare"/>.
		/// </summary>
		/// <param name="compare"></param>
		public bool SameResultsAndVariable( IGraphCurve compare )
		{
			CheckCurve( compare );
			if ( IsSelected && compare.IsDefined )
			{
				return _curve.Equals( compare );
			}
			return false;
		}
		/// <param name="pointToAdd"></param>
		public void AddSelectedPoint( DataPointDistance pointToAdd )
		{
			CheckDataPointDistance( pointToAdd );
			AddSelectedPoint( pointToAdd.GetCurve(), pointToAdd.PointIndex, -1 );
		}
		/// <param name="curveToSelect"></param>
		/// <param name="displayPointIndex"></param>
		/// <param name="matrixPointIndex"></param>
		public void AddSelectedPoint( IGraphCurve curveToSelect, int displayPointIndex, int matrixPointIndex )
		{
			CheckCurveIsDefined( curveToSelect );
			CheckPointIndex( curveToSelect, displayPointIndex );
			CheckSameResultsAndVariable( curveToSelect );

			GraphResultsMatrix grm = curveToSelect.GraphResultsMatrix as GraphResultsMatrix;
			if ( grm != null )
			{
				bool combinedRanges = false;
				VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition( (CurveAxis)curveToSelect.XAxis, (CurveAxis)curveToSelect.YAxis );
				FixDisplayPoints();
				// Ranges are assumed ordered by Start. The first range after the new point decides
				// whether the point joins its left neighbour, its right neighbour, or both. For
				// example, with ranges 2..4 and 6..8, adding 5 produces 2..8.
				for ( int i = 0; i < _selectedDisplayPoints.Count; i++ )
				{
					PointSelection range = _selectedDisplayPoints[i];
					if ( displayPointIndex < range.Start )
					{
						bool extendsToPrevious = false;
						bool extendsToNext = false;
						if ( i > 0 )
						{
							extendsToPrevious = CheckExtendToPreviousSelectionDisplay( displayPointIndex, positions, i - 1 );
						}
						if ( displayPointIndex == _selectedDisplayPoints[i].Start - 1 )
						{
							extendsToNext = true;
						}
						if ( extendsToNext )
						{
							if ( extendsToPrevious )
							{
								// It Combines both left and right, so just trash and
								// combine selections.
								PointSelection newRange = new PointSelection( _selectedDisplayPoints[i - 1].Start, _selectedDisplayPoints[i].End );
								// The bridging range is added without removing the two it spans;
								// it is assumed PointSelectionCollection.Add merges overlapping
								// ranges.
								_selectedDisplayPoints.Add( newRange );
							}
							else
							{
								// Extend to next.
								_selectedDisplayPoints.Add( new PointSelection( displayPointIndex, _selectedDisplayPoints[i].End ) );
							}
							combinedRanges = true;
							break;
						}
						if ( extendsToPrevious )
						{
							// Extend to previous.
							_selectedDisplayPoints.Add( new PointSelection( _selectedDisplayPoints[i - 1].Start, displayPointIndex ) );
							combinedRanges = true;
							break;
						}
					}
				}
				if ( !combinedRanges )
				{
					if ( _selectedDisplayPoints.Count > 0 )
					{
						// A point beyond the last range can only extend that range, since there is
						// no range after it. For example, adding 9 after 2..8 gives 2..9.
						if ( displayPointIndex > _selectedDisplayPoints[_selectedDisplayPoints.Count - 1].End )
						{
							// Check if this can extend the last one...there are no further ranges.
							if ( CheckExtendToPreviousSelectionDisplay( displayPointIndex, positions, _selectedDisplayPoints.Count - 1 ) )
							{
								// Extend to previous.
								_selectedDisplayPoints.Add( new PointSelection( _selectedDisplayPoints[_selectedDisplayPoints.Count - 1].Start, displayPointIndex ) );
								combinedRanges = true;
							}
						}
					}
					if ( !combinedRanges )
					{
						// They are in order and the point is either at the start, or somewhere in the middle - but not between ranges.
						_selectedDisplayPoints.SelectPoint( displayPointIndex );
					}
				}
				if ( matrixPointIndex >= 0 )
				{
					AddSelectedPointMatrix( displayPointIndex, matrixPointIndex, positions );
				}
			}
		}
		/// <summary>
		/// Keeps the matrix selection in step with the display selection using the same neighbour
		/// rules. If no neighbouring range is found, the point is added on its own.
		/// </summary>
		private void AddSelectedPointMatrix( int displayPointIndex, int matrixPointIndex, VariableDisplayPosition positions )
		{
			for ( int i = 0; i < _selectedMatrixPoints.Count; i++ )
			{
				PointSelection range = _selectedMatrixPoints[i];
				if ( matrixPointIndex < range.Start )
				{
					bool extendsToPrevious = false;
					bool extendsToNext = false;
					if ( i > 0 )
					{
						// This compares the matrix index against the previous matrix range.
						extendsToPrevious = CheckExtendToPreviousSelectionMatrix( matrixPointIndex, positions, i - 1 );
					}
					if ( matrixPointIndex == _selectedMatrixPoints[i].Start - 1 )
					{
						extendsToNext = true;
					}
					if ( extendsToNext )
					{
						if ( extendsToPrevious )
						{
							// It Combines both left and right, so just trash and
							// combine selections.
							PointSelection newRange = new PointSelection( _selectedMatrixPoints[i - 1].Start, _selectedMatrixPoints[i].End );
							_selectedMatrixPoints.Add( newRange );
						}
						else
						{
							// Extend to next.
							_selectedMatrixPoints.Add( new PointSelection( matrixPointIndex, _selectedMatrixPoints[i].End ) );
						}
						return;
					}
					if ( extendsToPrevious )
					{
						// Extend to previous.
						_selectedMatrixPoints.Add( new PointSelection( _selectedMatrixPoints[i - 1].Start, matrixPointIndex ) );
						return;
					}
				}
			}
			if ( _selectedMatrixPoints.Count > 0 )
			{
				if ( CheckExtendToPreviousSelectionMatrix( matrixPointIndex, positions, _selectedMatrixPoints.Count - 1 ) )
				{
					_selectedMatrixPoints.Add( new PointSelection( _selectedMatrixPoints[_selectedMatrixPoints.Count - 1].Start, matrixPointIndex ) );
				}
				else
				{
					_selectedMatrixPoints.SelectPoint( matrixPointIndex );
				}
			}
		}

		private bool CheckExtendToPreviousSelectionDisplay( int pointIndexToSelect, VariableDisplayPosition positions, int index )
		{
			bool extendsToPrevious = false;
			if ( pointIndexToSelect == _selectedDisplayPoints[index].End + 1 )
			{
				extendsToPrevious = true;
			}
			return extendsToPrevious;
		}
		private bool CheckExtendToPreviousSelectionMatrix( int pointIndexToSelect, VariableDisplayPosition positions, int index )
		{
			bool extendsToPrevious = false;
			if ( pointIndexToSelect == _selectedMatrixPoints[index].End + 1 )
			{
				extendsToPrevious = true;
			}
			return extendsToPrevious;
		}

		/// <summary>
		/// Selects all the points between starting and finishing points.
		/// </summary>
		/// <param name="finalPoint">First intersect is the anchor point, last is the last selected point.</param>
		public void SelectPointFromAnchor( DataPointDistance finalPoint )
		{
			// Range selection needs an anchor set by SelectPoint(curve, index, matrixIndex).
			// Without one this does nothing.
			if ( _anchorDisplayPointIndex < 0 )
			{
				return;
			}
			CheckDataPointDistance( finalPoint );
			CheckSameResultsAndVariable( finalPoint.GetCurve() );
			// If same point as anchor, and anchor already selected, don't bother.
			if ( _anchorDisplayPointIndex == finalPoint.PointIndex && IsPointSelected( _anchorDisplayPointIndex ) )
			{
				return;
			}
			// Replaces the whole selection with anchor..final; Start may be greater than End when
			// the user drags backwards. The matrix ranges are cleared so they are derived from it.
			_selectedDisplayPoints.Clear();
			_selectedDisplayPoints.Add( new PointSelection( _anchorDisplayPointIndex, finalPoint.PointIndex ) );
			_selectedMatrixPoints.Clear();
		}
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		public void SelectPoints( int startIndex, int endIndex )
		{
			CheckPointIndex( _curve, startIndex );
			CheckPointIndex( _curve, endIndex );
			// The matrix ranges are cleared so ConvertPointsToExternal derives them from these
			// display indices.
			_selectedDisplayPoints.Clear();
			_selectedDisplayPoints.Add( new PointSelection( startIndex, endIndex ) );
			_selectedMatrixPoints.Clear();
		}
		/// <summary>
		/// Adds the selected points to selection collection.
		/// </summary>
		/// <param name="curveToSelect"></param>
		/// <param name="startDisplayIndex"></param>
		/// <param name="endDisplayIndex"></param>
		/// <param name="startMatrixIndex"></param>
		/// <param name="endMatrixIndex"></param>
		public void SelectPoints( IGraphCurve curveToSelect, int startDisplayIndex, int endDisplayIndex, int startMatrixIndex, int endMatrixIndex )
		{
			CheckCurveIsDefined( curveToSelect );
			CheckPointIndex( curveToSelect, startDisplayIndex );
			CheckPointIndex( curveToSelect, endDisplayIndex );
			SetCurve( curveToSelect );
			_selectedDisplayPoints.Clear();
			_selectedDisplayPoints.Add( new PointSelection( startDisplayIndex, endDisplayIndex ) );

			// Explicit range selection has no anchor, so later shift-selection from an anchor is
			// disabled.
			_anchorDisplayPointIndex = -1;
			_lastSelectedDisplayPointIndex = -1;

			_selectedMatrixPoints.Clear();
			_selectedMatrixPoints.Add( new PointSelection( startMatrixIndex, endMatrixIndex ) );
		}

		private void SetCurve( IGraphCurve curveToSelect )
		{
			_curve = curveToSelect;
			_curveDisplay = _graphCurvesDisplay.FindCurveDisplay( (GraphCurve)_curve );
			CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
			if ( settings != null )
			{
				_curveOverride = settings.CurveOverrides.Find( curveToSelect );
			}
		}

		/// <param name="pointToSelect"></param>
		public void SelectPoint( DataPointDistance pointToSelect )
		{
			CheckDataPointDistance( pointToSelect );
			SelectPoint( pointToSelect.GetCurve(), pointToSelect.PointIndex, -1 );
		}
		/// <param name="curveToSelect"></param>
		/// <param name="displayPointIndex"></param>
		/// <param name="matrixPointIndex"></param>
		public void SelectPoint( IGraphCurve curveToSelect, int displayPointIndex, int matrixPointIndex )
		{
			CheckCurveIsDefined( curveToSelect );
			CheckPointIndex( curveToSelect, displayPointIndex );
			SetCurve( curveToSelect );
			_anchorDisplayPointIndex = displayPointIndex;
			_lastSelectedDisplayPointIndex = displayPointIndex;
			SelectPoint( displayPointIndex, matrixPointIndex );
		}
		/// <param name="pointIndex"></param>
		public void SelectPoint( int pointIndex )
		{
			if ( !_curve.IsDefined )
			{
				throw new InvalidOperationException( string.Format( Resources.CurveFailure,
					"The curve must be selected before SelectPoint(pointIndex) can be called." ) );
			}
			_selectedDisplayPoints.Clear();
			_selectedMatrixPoints.Clear();
			// Explicit selection supersedes any pending matrix-to-display rebuild, which would
			// otherwise overwrite it.
			_displayPointsRequireUpdating = false;

			if ( pointIndex >= 0 )
			{
				_selectedDisplayPoints.Add( new PointSelection( pointIndex ) );
				_lastSelectedDisplayPointIndex = pointIndex;
				int matrixIndex = ( (GraphCurve)_curve ).GetOriginalPointIndex( pointIndex );
				// A display point with no matrix counterpart leaves the matrix selection empty.
				_lastSelectedMatrixPointIndex = matrixIndex >= 0 ? matrixIndex : -1;
				if ( matrixIndex >= 0 )
				{
					_selectedMatrixPoints.Add( new PointSelection( matrixIndex, matrixIndex ) );
				}
			}
			else
			{
				_lastSelectedDisplayPointIndex = -1;
				_lastSelectedMatrixPointIndex = -1;
			}
		}
		/// <param name="displayPointIndex"></param>
		/// <param name="matrixPointIndex"></param>
		public void SelectPoint( int displayPointIndex, int matrixPointIndex )
		{
			if ( !_curve.IsDefined )
			{
				throw new InvalidOperationException( string.Format( Resources.CurveFailure,
					"The curve must be selected before SelectPoint(pointIndex) can be called." ) );
			}
			CheckPointIndex( _curve, displayPointIndex );
			_selectedDisplayPoints.Clear();
			_selectedDisplayPoints.Add( new PointSelection( displayPointIndex ) );
			if ( matrixPointIndex >= 0 )
			{
				_selectedMatrixPoints.Clear();
				_selectedMatrixPoints.Add( new PointSelection( matrixPointIndex ) );
			}
			else
			{
				_selectedMatrixPoints.Clear();
			}
			_lastSelectedDisplayPointIndex = displayPointIndex;
			_lastSelectedMatrixPointIndex = matrixPointIndex;
			_displayPointsRequireUpdating = false;
		}
		public int GetSelectedMatrixPointIndex()
		{
			FixDisplayPoints();
			// SelectedPointRanges already reports matrix indices. The last-selected matrix index
			// is used only when no range exists.
			SelectedPointRangeCollection points = SelectedPointRanges;
			if ( points != null && points.Count > 0 )
			{
				return points[0].Start;
			}
			if ( _lastSelectedMatrixPointIndex >= 0 )
			{
				return _lastSelectedMatrixPointIndex;
			}
			return -1;
		}
		/// <param name="curveToSelect"></param>
		/// <param name="doSelectEntireCurve"></param>
		public void SelectCurve( IGraphCurve curveToSelect, bool doSelectEntireCurve = false )
		{
			CheckCurveIsDefined( curveToSelect );
			IGraphCurve previousCurve = GraphCurve.Undefined;
			if ( _graphCurvesDisplay.MainGraph.Selection.Count > 0 )
			{
				// IsDefined tells us if it has a curve point selection.
				GraphCurveSelection sel = _graphCurvesDisplay.MainGraph.Selection[0] as GraphCurveSelection;
				if ( sel != null && sel.Curve.IsDefined )
				{
					previousCurve = sel.Curve;
				}
			}
			SetCurve( curveToSelect );
			bool selectTheSelectedPoint = true;
			// Reselecting the curve that is already first in the graph selection keeps its
			// existing points.
			if ( previousCurve.IsDefined )
			{
				if ( curveToSelect == previousCurve )
				{
					selectTheSelectedPoint = false;
				}
			}

			if ( selectTheSelectedPoint )
			{
				if ( doSelectEntireCurve )
				{
					SelectEntireCurve();
				}
				else
				{
					SelectFirstDisplayedPoint();
				}
			}
		}
		/// <summary>
		/// Selects the first displayed point - which may not be the first point in the curve.
		/// </summary>
		public void SelectFirstDisplayedPoint()
		{
			_anchorDisplayPointIndex = -1;
			_lastSelectedDisplayPointIndex = -1;

			GraphResultsMatrix grm = _curve.GraphResultsMatrix as GraphResultsMatrix;
			if ( grm != null )
			{
				VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition( (CurveAxis)_curve.XAxis, (CurveAxis)_curve.YAxis );
				// Always selects display index 0; positions is not consulted here.
				SelectPoint( 0 );
			}
		}
		/// <param name="newSelection"></param>
		public void SelectCurve( IGraphCurveSelection newSelection )
		{
			CheckCurveIsDefined( newSelection.Curve );

			SetCurve( newSelection.Curve );
			_anchorDisplayPointIndex = newSelection.AnchorDisplayPointIndex;
			_lastSelectedDisplayPointIndex = newSelection.LastSelectedDisplayPointIndex;

			bool firstSelect = true;
			FixDisplayPoints();
			// The first range resets both collections via SelectPoints, and later ranges are
			// appended. The incoming ranges are in matrix indices and are mapped to display
			// indices.
			foreach ( PointSelection range in newSelection.SelectedPointRanges )
			{
				int startIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( range.Start );
				int endIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( range.End );
				if ( startIndex < 0 || endIndex < 0 )
				{
					continue;
				}
				if ( firstSelect )
				{
					SelectPoints( startIndex, endIndex );
					firstSelect = false;
				}
				else
				{
					_selectedDisplayPoints.Add( new PointSelection( startIndex, endIndex ) );
				}
			}
		}
		public void SelectEntireCurve()
		{
			_anchorDisplayPointIndex = -1;
			_lastSelectedDisplayPointIndex = -1;

			GraphResultsMatrix grm = _curve.GraphResultsMatrix as GraphResultsMatrix;
			if ( grm != null )
			{
				VariableDisplayPosition positions = grm.Cache.GetVariableDisplayPosition( (CurveAxis)_curve.XAxis, (CurveAxis)_curve.YAxis );
				if ( positions.DisplayPointCount > 0 )
				{
					SelectPoints( 0, positions.DisplayPointCount - 1 );
				}
			}
		}
		/// <summary>
		/// Checks to see if this point is selected.
		/// </summary>
		/// <param name="nearestPoint"></param>
		public bool MatchingPoint( DataPointDistance nearestPoint )
		{
			if ( nearestPoint != null )
			{
				if ( IsSelected && SameResultsAndVariable( nearestPoint.GetCurve() ) )
				{
					FixDisplayPoints();
					return _selectedDisplayPoints.IsPointSelected( nearestPoint.PointIndex );
				}
			}
			return false;
		}
		/// <summary>
		/// Clones the selected points and returns the selected indexes.
		/// </summary>
		public PointSelectionCollection CloneSelectedPoints()
		{
			FixDisplayPoints();
			return _selectedDisplayPoints.Clone();
		}
		private void CheckDataPointDistance( DataPointDistance dataPointDistance )
		{
			CheckParameter.ForNull( dataPointDistance, "DataPointDistance" );
		}
		private static void CheckCurve( IGraphCurve curveToSelect )
		{
			CheckParameter.ForNull( curveToSelect, "CurveToSelect" );
		}
		private static void CheckCurveIsDefined( IGraphCurve curveToSelect )
		{
			CheckParameter.ForNull( curveToSelect, "CurveToSelect" );
			if ( !curveToSelect.IsDefined )
			{
				throw new ArgumentException( string.Format( Resources.CurveFailure, "The curve must be defined." ), "curveToSelect" );
			}
		}

		private static void CheckPointIndex( IGraphCurve curveToSelect, int pointIndex )
		{
			// Valid indices are 0..NumberOfPoints-1 of the matrix, even when called with display
			// indices.
			CheckParameter.ForOutOfRange( pointIndex, 0, curveToSelect.GraphResultsMatrix.NumberOfPoints - 1 );
		}

		private void CheckSameResultsAndVariable( IGraphCurve curveToSelect )
		{
			if ( !SameResultsAndVariable( curveToSelect ) )
			{
				throw new ArgumentException( string.Format( Resources.CurveFailure,
					"Cannot select a point for a curve which is not the same as the current curve in the selection." ),
					"curveToSelect" );
			}
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Called when graphResultsMatrix inserts points.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="e"></param>
		public void OnInsertedPoints( GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e )
		{
			if ( IsResultsMatrixSelected( graphResultsMatrix ) )
			{
				// Something has been inserted on the graph.
				// We need to move the selected points up by the number of points inserted before them.
				// We need to add the results onto the end of the new selection.
				bool changed = false;
				PointSelectionCollection selectedIndexes = new PointSelectionCollection();
				FixDisplayPoints();
				for ( int selectionIndex = 0; selectionIndex < _selectedDisplayPoints.Count; selectionIndex++ )
				{
					PointSelection selectionRange = _selectedDisplayPoints[selectionIndex];
					int numberOfPointsInserted = 0;
					for ( int rangeIndex = 0; rangeIndex < e.PointRanges.Count; rangeIndex++ )
					{
						if ( selectionRange.Start >= e.PointRanges[rangeIndex].Start )
						{
							numberOfPointsInserted = ( e.PointRanges[rangeIndex].End - e.PointRanges[rangeIndex].Start ) + 1;
							for ( int reCheck = rangeIndex + 1; reCheck < e.PointRanges.Count; reCheck++ )
							{
								numberOfPointsInserted += ( e.PointRanges[reCheck].End - e.PointRanges[reCheck].Start ) + 1;
							}
						}
					}
					if ( numberOfPointsInserted != 0 )
					{
						changed = true;
					}
					selectedIndexes.Add( new PointSelection( selectionRange.Start + numberOfPointsInserted, selectionRange.End + numberOfPointsInserted ) );
				}
				// Replaced even when nothing moved, so _selectedDisplayPoints is a new instance
				// afterwards. Only a real shift raises SelectedPointsChanged.
				_selectedDisplayPoints = selectedIndexes;
				if ( changed )
				{
					_graphCurvesDisplay.OnSelectionChanged( new GraphSelectionEventArgs( GraphSelectionChangeType.SelectedPointsChanged ) );
				}
			}
		}

		/// <summary>
		/// Called when GraphResultsMatrix removes points.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="e"></param>
		/// <param name="originalSelectedIndex">The original point selected in the results matrix.</param>
		public void OnRemovedPoints( GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex )
		{
			if ( IsResultsMatrixSelected( graphResultsMatrix ) )
			{
				PointSelectionCollection selectedIndexes = new PointSelectionCollection();
				int pointCount = graphResultsMatrix.OriginalResultsMatrix.PointCount;
				if ( pointCount > 0 )
				{
					// A negative original index leaves the selection empty.
					if ( originalSelectedIndex >= 0 )
					{
						if ( originalSelectedIndex < pointCount )
						{
							int newPointIndex = graphResultsMatrix.GetCachedPointIndex( originalSelectedIndex, Curve.XAxis, Curve.YAxis );
							if ( newPointIndex >= 0 )
							{
								selectedIndexes.Add( new PointSelection( newPointIndex ) );
							}
							else
							{
								// The original point is gone from the display, so selection falls
								// back to the first display point.
								selectedIndexes.Add( new PointSelection( 0 ) );
							}
						}
						else
						{
							selectedIndexes.Add( new PointSelection( 0 ) );
						}
					}
				}
				_selectedDisplayPoints = selectedIndexes;
			}
		}

		/// <summary>
		/// Called before GraphResultsMatrix removes points.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="e"></param>
		public int OnBeforeRemovePoints( GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e )
		{
			// Returns the smallest original matrix index among the starts of the selected ranges,
			// or -1 when none map. The caller passes it to OnRemovedPoints after the removal.
			int originalSelectedIndex = -1;
			if ( IsResultsMatrixSelected( graphResultsMatrix ) )
			{
				FixDisplayPoints();
				foreach ( PointSelection selection in _selectedDisplayPoints )
				{
					int pointIndex = graphResultsMatrix.GetOriginalPointIndex( selection.Start, Curve.XAxis, Curve.YAxis );
					if ( pointIndex >= 0 )
					{
						originalSelectedIndex = originalSelectedIndex < 0 ? pointIndex : Math.Min( originalSelectedIndex, pointIndex );
					}
				}
			}
			return originalSelectedIndex;
		}

		/// <summary>
		/// Called when GraphResultsMatrix inserts new variables.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="e"></param>
		public void OnInsertedVariables( GraphResultsMatrix graphResultsMatrix, InsertedVariablesEventArgs e )
		{
			_curve.OnVariablesChanged();
		}

		/// <summary>
		/// Called when GraphResultsMatrix removes variables.
		/// </summary>
		/// <param name="graphResultsMatrix"></param>
		/// <param name="e"></param>
		public void OnRemovedVariables( GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e )
		{
			_curve.OnVariablesChanged();
			foreach ( Guid id in e.Variables )
			{
				if ( IsResultsMatrixSelected( graphResultsMatrix, id ) )
				{
					Reset();
					_graphCurvesDisplay.OnSelectionChanged( new GraphSelectionEventArgs( GraphSelectionChangeType.ObjectRemoved ) );
					break;
				}
			}
		}

		#endregion
		/// <summary>
		/// Converts the display selection, anchor and last point into matrix indices, then clears
		/// the display selection and marks it stale. Pair this with FixDisplayPoints: call it
		/// before the display cache changes, and FixDisplayPoints maps back afterwards. Existing
		/// matrix ranges are kept when present, so a selection made with explicit matrix indices is
		/// not overwritten by a conversion from display indices.
		/// </summary>
		public void UpdateMatrixPointsFromDisplay()
		{
			if ( _selectedMatrixPoints.Count == 0 )
			{
				_selectedMatrixPoints = this.ConvertPointsToExternalFromDisplay();
			}
			if ( _anchorDisplayPointIndex != -1 )
			{
				_anchorMatrixPointIndex = ( (GraphCurve)_curve ).GetOriginalPointIndex( _anchorDisplayPointIndex );
			}
			else
			{
				_anchorMatrixPointIndex = -1;
			}
			if ( _lastSelectedDisplayPointIndex != -1 )
			{
				_lastSelectedMatrixPointIndex = ( (GraphCurve)_curve ).GetOriginalPointIndex( _lastSelectedDisplayPointIndex );
			}
			else
			{
				_lastSelectedMatrixPointIndex = -1;
			}
			_displayPointsRequireUpdating = true;
			// Clearing is safe only because the flag above forces a rebuild from
			// _selectedMatrixPoints on the next read.
			_selectedDisplayPoints.Clear();
		}
		/// <summary>
		/// Lazily rebuilds display indices from the matrix indices after
		/// UpdateMatrixPointsFromDisplay set the flag. The flag is cleared first, so this runs at
		/// most once per update. Every reader of _selectedDisplayPoints calls this first; a new
		/// reader that skips it would see the empty collection that UpdateMatrixPointsFromDisplay
		/// left behind.
		/// </summary>
		public void FixDisplayPoints()
		{
			if ( _displayPointsRequireUpdating )
			{
				_displayPointsRequireUpdating = false;
				if ( _anchorMatrixPointIndex != -1 )
				{
					_anchorDisplayPointIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( _anchorMatrixPointIndex );
				}
				else
				{
					_anchorDisplayPointIndex = -1;
				}
				if ( _lastSelectedMatrixPointIndex != -1 )
				{
					_lastSelectedDisplayPointIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( _lastSelectedMatrixPointIndex );
				}
				else
				{
					_lastSelectedDisplayPointIndex = -1;
				}
				// Ranges whose start or end no longer maps to a cached point are dropped, so the
				// selection can shrink or become empty.
				_selectedDisplayPoints = ConvertPointsToDisplayFromMatrix();
			}
		}

		/// <summary>
		/// Returns the position of the Y variable among the axis's displayed variables. If it is
		/// not found, this is DisplayedVariablesCount.
		/// </summary>
		private int FindYVariableIndex()
		{
			int cVariable = 0;
			for ( int index = 0; index < _curve.YAxis.Axis.DisplayedVariablesCount; index++ )
			{
				if ( _curve.YAxis.Axis.DisplayedVariables[index].Id == _curve.YAxis.Variable.Id )
				{
					break;
				}
				cVariable++;
			}
			return cVariable;
		}

		/// <summary>
		/// Prefers the stored matrix ranges and converts from display ranges only when none are
		/// held. The result is always a new collection, so callers never get the internal list.
		/// </summary>
		private PointSelectionCollection ConvertPointsToExternal()
		{
			PointSelectionCollection returnSelectedPoints = new PointSelectionCollection();
			if ( _selectedMatrixPoints.Count > 0 )
			{
				foreach ( PointSelection selection in _selectedMatrixPoints )
				{
					returnSelectedPoints.Add( selection );
				}
			}
			else
			{
				returnSelectedPoints = ConvertPointsToExternalFromDisplay();
			}
			return returnSelectedPoints;
		}

		/// <summary>
		/// The inverse of ConvertPointsToDisplayFromMatrix: display ranges map to original matrix
		/// indices, and any range with an unmapped end is skipped rather than clipped.
		/// </summary>
		private PointSelectionCollection ConvertPointsToExternalFromDisplay()
		{
			PointSelectionCollection returnSelectedPoints = new PointSelectionCollection();
			foreach ( PointSelection selection in _selectedDisplayPoints )
			{
				int startIndex = ( (GraphCurve)_curve ).GetOriginalPointIndex( selection.Start );
				if ( startIndex >= 0 )
				{
					if ( selection.Count == 1 )
					{
						returnSelectedPoints.Add( new PointSelection( startIndex, startIndex ) );
					}
					else
					{
						int endIndex = ( (GraphCurve)_curve ).GetOriginalPointIndex( selection.End );
						if ( endIndex >= 0 )
						{
							returnSelectedPoints.Add( new PointSelection( startIndex, endIndex ) );
						}
					}
				}
			}
			return returnSelectedPoints;
		}
		/// <summary>
		/// Maps matrix ranges to display ranges. A range is kept only when both ends map; a
		/// single-point range needs only its start. GetCachedPointIndex is taken to return a
		/// negative value for an unmapped point.
		/// </summary>
		private PointSelectionCollection ConvertPointsToDisplayFromMatrix()
		{
			PointSelectionCollection returnSelectedPoints = new PointSelectionCollection();
			foreach ( PointSelection selection in _selectedMatrixPoints )
			{
				int startIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( selection.Start );
				if ( startIndex >= 0 )
				{
					if ( selection.Count == 1 )
					{
						returnSelectedPoints.Add( new PointSelection( startIndex, startIndex ) );
					}
					else
					{
						int endIndex = ( (GraphCurve)_curve ).GetCachedPointIndex( selection.End );
						if ( endIndex >= 0 )
						{
							returnSelectedPoints.Add( new PointSelection( startIndex, endIndex ) );
						}
					}
				}
			}
			return returnSelectedPoints;
		}
		/// <summary>
		/// Switches to manual and sets symbol ID.
		/// </summary>
		/// <param name="symbolId">The id.</param>
		public void SetSymbolId( int symbolId )
		{
			if ( _curve.IsDefined )
			{
				int yVariableIndex = FindYVariableIndex();
				CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
				if ( settings != null )
				{
					int settingsIndex = settings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
					settings.SwitchToManualAndSetSymbolId( settingsIndex, symbolId );
				}
			}
		}
		/// <summary>
        /// Switches to manual and sets extra symbol ID.
        /// </summary>
        /// <param name="symbolId">The id.</param>
        public void SetExtraSymbolId( int symbolId )
        {
            if ( _curve.IsDefined )
            {
                int yVariableIndex = FindYVariableIndex();
                CurvesDisplaySettings settings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
                if ( settings != null )
                {
                    int settingsIndex = settings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
                    settings.SwitchToManualAndSetExtraSymbolId( settingsIndex, symbolId );
                }
            }
		}
        /// <summary>
        /// Switches to manual and sets the line style.
        /// </summary>
        /// <param name="settings">The line settings to use.</param>
        public void SetLineStyle( LineSettings settings )
        {
            if ( _curve.IsDefined )
            {
                int yVariableIndex = FindYVariableIndex();
                CurvesDisplaySettings curveSettings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
                if ( curveSettings != null )
                {
                    int settingsIndex = curveSettings.GetManualIndex( _curve.YAxis.Axis, yVariableIndex, _curve.GraphResultsMatrix );
                    curveSettings.SwitchToManualAndSetLineStyle( settingsIndex, settings );
                }
            }
        }

		#region IPropertiesEditExtensions Members
		
		/// <inheritdoc />
		public void OnContextMenuChanged()
		{
		}

		#endregion

		/// <summary>
		/// Drops every reference, including the owning display. Any later member that touches
		/// _graphCurvesDisplay will throw.
		/// </summary>
		internal void Disconnect()
		{
			_curve = GraphCurve.Undefined;
			_curveDisplay = null;
			_curveOverride = null;
			_graphCurvesDisplay = null;
		}
		
		/// <summary>
		/// Reuses an override already stored in the settings before adding one, so one curve never
		/// gets two entries.
		/// </summary>
		private void CreateCurveOverrideIfRequired()
		{
			if ( _curveOverride == null )
			{
				CurvesDisplaySettings curvesSettings = _graphCurvesDisplay.MainGraph.CurvesSettings as CurvesDisplaySettings;
				if ( curvesSettings != null )
				{
					_curveOverride = curvesSettings.CurveOverrides.Find( _curve );
					if ( _curveOverride == null )
					{
						_curveOverride = curvesSettings.CurveOverrides.Add( _curve );
					}
				}
			}
		}
		
		/// <summary>
		/// Gets an object name give this curve's results matrix.
		/// </summary>
		[Browsable(false)]
		public string ObjectName
		{
			get 
			{
				if ( _curve.IsDefined )
				{
					List<Guid> gNames = new List<Guid>() { ScalarIds.GraphLegendZoneName, ScalarIds.GraphLegendFileName };
					string[] args = new string[]
					{             
							( (CurveAxis)Curve.YAxis ).GetVariableName(), CultureInfo.CurrentCulture.TextInfo.ListSeparator, Curve.GraphResultsMatrix.GetLegendText( gNames ) 
					};

					return string.Concat( args );
				}

				return string.Empty;
			}
		}		

		#region IGraphObjectDefaults implementation

		public void ResetToDefaults()
		{
			CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs args = new CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs(this);
			this.OnBeforeResetToDefaults(args);
			this.OnAfterResetToDefaults(args);
		}

		/// <summary>
		/// Occurs before reset to defaults.
		/// </summary>
		public event EventHandler<CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs> BeforeResetToDefaults;

		/// <summary>
		/// Raises the <see cref="BeforeResetToDefaults"/> event.
		/// </summary>
		protected void OnBeforeResetToDefaults( CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs e )
		{
			EventHandler<CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs> handler = this.BeforeResetToDefaults;

			if ( handler != null )
			{
				handler( this, e );
			}
		}

		/// <summary>
		/// Occurs after reset to defaults.
		/// </summary>
		public event EventHandler<CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs> AfterResetToDefaults;

		/// <summary>
		/// Raises the <see cref="AfterResetToDefaults"/> event.
		/// </summary>
		protected void OnAfterResetToDefaults( CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs e )
		{
			EventHandler<CalroVex.CommonComponents.Graph.Interfaces.GraphObjectResetEventArgs> handler = this.AfterResetToDefaults;

			if ( handler != null )
			{
				handler( this, e );
			}
		}

		#endregion
		#region ICloneable Members

		/// <summary>
		/// _curveDisplay is not copied. The
		/// clone's curve display is null until SetCurve runs, so its mouse and keyboard forwarding
		/// does nothing.
		/// </summary>
		public object Clone()
		{
			GraphCurveSelection clone = new GraphCurveSelection( _graphCurvesDisplay );
			clone._curve = this._curve;
			clone._curveOverride = this._curveOverride;
			clone._isSelectedCurve = this._isSelectedCurve;
			clone._anchorDisplayPointIndex = this._anchorDisplayPointIndex;
			clone._lastSelectedDisplayPointIndex = this._lastSelectedDisplayPointIndex;
			clone._selectedDisplayPoints = this._selectedDisplayPoints.Clone();
			clone._selectedMatrixPoints = this._selectedMatrixPoints.Clone();
			clone._anchorMatrixPointIndex = this._anchorMatrixPointIndex;
			clone._lastSelectedMatrixPointIndex = this._lastSelectedMatrixPointIndex;
			clone._displayPointsRequireUpdating = this._displayPointsRequireUpdating;
			return clone;
		}

		#endregion
	}
}
