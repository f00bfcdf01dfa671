/*
 * Holds a private set of graph parts that are created against one MainGraph and filled from a
 * binary stream, apart from the graph's live parts. FastReadContent reads a parts bitmask and then
 * each part in a fixed order, stopping at the first failed read. Which parts are read depends on
 * that bitmask and on the stream's version byte. Axes are kept in fixed slot arrays, and after a
 * fully successful read every filled slot is bound to one shared common-settings object. Dispose
 * releases the disposable parts once.
 */
using System;
using System.IO;
using System.Windows.Forms;

using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Graph settings.
	/// </summary>
	internal class MainGraphSettings : IDisposable
	{
		// Same parts for all the graphs.
		private readonly MainGraph _mainGraph;

		private readonly GraphLayout _localGraphLayout;
		private readonly GraphBackgroundSettings _localBackgroundSettings;
		private readonly CurvesDisplaySettings _localCurvesDisplaySettings;
		/// <summary>
		/// Two X slots and four Y slots; they stay null until FastReadAxes stores an axis, so
		/// GetXAxis and GetYAxis can return null.
		/// </summary>
		private readonly AxisDefinition[] _localXAxes = new AxisDefinition[2];
		private readonly AxisDefinition[] _localYAxes = new AxisDefinition[4];
		/// <summary>
		/// Not readonly because FastReadContent replaces this object when reading streams of
		/// version 7 or later.
		/// </summary>
		private AxesCommonSettings _localAxesCommonSettings; // Common settings for all axes.
		private readonly GraphCurvesCollection _localCurves;
		private readonly GraphBaseObjectCollection _localGraphObjects;
		private readonly Annotation _localDefaultAnnotation;
		private readonly LineToPoint _localDefaultAnalysisLineToPoint;
		private readonly DrawingObject _localDefaultDrawingObject;
		private readonly SpecialCurveSettingsCollection _localSpecialCurves;
		private readonly CurveOverrideCollection _localCurveOverrides;
		/// <summary>
		/// Stays at the enum's zero value until FastReadContent reads it as the first value of the
		/// stream.
		/// </summary>
		private GraphPartsToStore _partsAvailable;

		#region Life Cycle
		/// <summary>
		/// Make a new set of graph settings.
		/// </summary>
		public MainGraphSettings(MainGraph mainGraph)
		{
			// Every part except the axes is created up front so FastReadContent can fill it in
			// place; axes are created only while reading.
			_localGraphLayout = new GraphLayout(mainGraph);
			_localBackgroundSettings = new GraphBackgroundSettings(mainGraph);
			_localCurvesDisplaySettings = new CurvesDisplaySettings(mainGraph, null);
			_localCurves = new GraphCurvesCollection(mainGraph);
			_localGraphObjects = new GraphBaseObjectCollection(mainGraph);
			_localDefaultAnnotation = new Annotation(mainGraph);
			_localDefaultDrawingObject = new DrawingObject();
			_localSpecialCurves = new SpecialCurveSettingsCollection();
			_localCurveOverrides = new CurveOverrideCollection(mainGraph);
			_localDefaultAnalysisLineToPoint =  new LineToPoint(mainGraph);
			_localAxesCommonSettings = new AxesCommonSettings(mainGraph);
			// Kept so FastReadContent can build a fresh AxesCommonSettings for the same graph.
			_mainGraph = mainGraph;
		}
		#endregion

		#region Properties
		public GraphPartsToStore PartsAvailable
		{
			get { return _partsAvailable; }
		}

		public GraphLayout GraphLayout
		{
			get { return _localGraphLayout; }
		}

		public GraphBackgroundSettings BackgroundSettings
		{
			get { return _localBackgroundSettings; }
		}

		public CurvesDisplaySettings CurvesDisplaySettings
		{
			get { return _localCurvesDisplaySettings; }
		}

		public GraphCurvesCollection Curves
		{
			get { return _localCurves; }
		}

		public SpecialCurveSettingsCollection SpecialCurves
		{
			get { return _localSpecialCurves; }
		}

		public CurveOverrideCollection CurveOverrides
		{
			get { return _localCurveOverrides; }
		}

		public GraphBaseObjectCollection GraphObjects
		{
			get { return _localGraphObjects; }
		}

		public Annotation DefaultAnnotation
		{
			get { return _localDefaultAnnotation; }
		}

		public LineToPoint DefaultAnalysisLineToPoint
		{
			get { return _localDefaultAnalysisLineToPoint; }
		}

		public DrawingObject DefaultDrawingObject
		{
			get { return _localDefaultDrawingObject; }
		}

		public AxesCommonSettings AxesCommonSettings
		{
			get { return _localAxesCommonSettings; }
		}
		#endregion

		public AxisDefinition GetXAxis(int index)
		{
			// The index is passed to GraphAxes.CheckXAxisIndex before the array is indexed.
			GraphAxes.CheckXAxisIndex(index);
			return _localXAxes[index];
		}

		public AxisDefinition GetYAxis(int index)
		{
			GraphAxes.CheckYAxisIndex(index);
			return _localYAxes[index];
		}

		/// <summary>
		/// Read graph parts from the file.
		/// </summary>
		public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			// Each Read consumes its own bytes, so this order must match the stream exactly;
			// skipping or reordering one read would shift every later read.
			_partsAvailable = (GraphPartsToStore)reader.ReadInt32();
			bool result = _localGraphLayout.Read(reader, log, o);

			if(result)
			{
				result = _localBackgroundSettings.Read(reader, log, o);
			}
			if(result)
			{
				result = _localDefaultAnnotation.Read(reader, log, o);
			}
			if(result)
			{
				result = _localDefaultDrawingObject.Read(reader, log, o);
			}

			//Load Curves so curve variables will exist for axis.
			if(_partsAvailable != GraphPartsToStore.DefaultSettingsOnly)
			{
				// The Presentation flag gates only curve display settings and curves; axes and
				// graph objects are read whenever the mask is not DefaultSettingsOnly.
				if(result && ((_partsAvailable & GraphPartsToStore.Presentation) != 0))
				{
					result = _localCurvesDisplaySettings.Read(reader, log, o);
				}
				if(result)
				{
					result = FastReadAxes(reader, log, _localXAxes, o);
				}
				if(result)
				{
					result = FastReadAxes(reader, log, _localYAxes, o);
				}
				if(result && ((_partsAvailable & GraphPartsToStore.Presentation) != 0))
				{
					result = _localCurves.Read(reader, log, o);
				}
				if(result)
				{
					result = _localGraphObjects.Read(reader, log, o);
				}
				// Version gates: special curves need version 3 or later, overrides 4, the default
				// line-to-point 6, and common axis settings 7. For example, version 5 with both
				// flags set reads special curves and overrides but leaves the line-to-point as
				// constructed.
				if(result && ((thisVersion > 2) && ((_partsAvailable & GraphPartsToStore.SpecialCurves) != 0)))
				{
					result = _localSpecialCurves.Read(reader, log, o);
				}
				if(result && ((thisVersion > 3) && ((_partsAvailable & GraphPartsToStore.CurveOverrides) != 0)))
				{
					result = _localCurveOverrides.Read(reader, log, o);
				}
				if(result && (thisVersion > 5))
				{
					result = _localDefaultAnalysisLineToPoint.Read(reader, log, o);
				}
			}

			// This sits outside the DefaultSettingsOnly block, so it is read for that mask too.
			// The new object replaces the one from the constructor, so a reference taken earlier
			// from AxesCommonSettings still points at the old one.
			if(result && (thisVersion > 6))
			{
				_localAxesCommonSettings = new AxesCommonSettings(_mainGraph);
				result = _localAxesCommonSettings.Read(reader, log, o);
			}
			if(result)
			{
				// Runs only after a fully successful read, and gives every filled axis slot the
				// same common settings object.
				ConnectCommonSettingsToAxes();
			}
			return result;
		}

		/// <summary>
		/// The axis count comes from the stream, and every counted axis is read so that later parts
		/// stay aligned; axes past the array length are discarded. For example, a count of 5 into
		/// the X array reads five axes and keeps indices 0 and 1. A count of zero or less returns
		/// true without reading. Each axis is constructed as Horizontal with its loop index, for
		/// the Y array as well. A failed read ends the loop without storing that axis, but axes
		/// stored earlier remain.
		/// </summary>
		static bool FastReadAxes(BinaryReader reader, IFastSerializationLog log, AxisDefinition[] localAxes, object o)
		{
			bool result = true;
			int count = reader.ReadInt32();
			for(int i = 0; i < count && result; i++)
			{
				AxisDefinition axis = new AxisDefinition(AxisOrientation.Horizontal, i);
				result = axis.Read(reader, log, o);
				if(result && (i < localAxes.Length))
				{
					localAxes[i] = axis;
				}
			}
			return result;
		}

		/// <summary>
		/// Null slots are skipped, so axes absent from the stream get no settings.
		/// </summary>
		void ConnectCommonSettingsToAxes()
		{
			foreach(AxisDefinition axis in _localXAxes)
			{
				if(axis != null)
				{
					axis.AxesCommonSettings = _localAxesCommonSettings;
				}
			}
			foreach(AxisDefinition axis in _localYAxes)
			{
				if(axis != null)
				{
					axis.AxesCommonSettings = _localAxesCommonSettings;
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Makes a second Dispose call a no-op.
		/// </summary>
		private bool _alreadyDisposed = false;

		/// <summary>
		/// Dispose.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the owned settings objects.
		/// </summary>
		/// <param name="isDisposing">True when called from Dispose.</param>
		protected virtual void Dispose(bool isDisposing)
		{
			if(_alreadyDisposed)
			{
				return;
			}

			// Only the curves, background, default drawing object, default annotation and default
			// line-to-point are disposed here.
			if(isDisposing)
			{
				// Dispose managed resources.
				if(_localCurves != null)
				{
					_localCurves.Dispose();
				}
				if(_localBackgroundSettings != null)
				{
					_localBackgroundSettings.Dispose();
				}
				if(_localDefaultDrawingObject != null)
				{
					_localDefaultDrawingObject.Dispose();
				}
				if(_localDefaultAnnotation != null)
				{
					_localDefaultAnnotation.Dispose();
				}
				if(_localDefaultAnalysisLineToPoint != null)
				{
					_localDefaultAnalysisLineToPoint.Dispose();
				}
			}

			// The flag is set even when isDisposing is false, so a later call does nothing.
			_alreadyDisposed = true;
		}
		#endregion
	}
}
