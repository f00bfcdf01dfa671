using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.General;
using CalroVex.Utils.PropertyHandling;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Text
{
  /// <summary>
  /// Pointer-line settings for an annotation. Property-grid setters validate the value and record
  /// an undo entry; the plain properties and the readers set fields directly.
  /// </summary>
  [TypeConverter(typeof(GraphPropertiesTypeConverter))]
  public class LineToPoint : GraphBaseObject, ILineToPoint, IWritable, ILegacyFormatReadable, IVersionable
  {
    private DrawArrowLine _doDrawArrow;
    private ArrowheadStyle _arrowhead;
    private int _lineWidth;
    private GraphLineStyle _lineStyle;
    private const int SerializationVersion = 1;

    public LineToPoint(MainGraph mainGraph)
      : base(mainGraph, GraphObjectActions.None)
    {
      SetDefaults();
    }

    #region only for serialization

    /// <summary>
    /// Has no validation and no undo or change notification, so a caller must supply valid values
    /// itself.
    /// </summary>
    [Browsable(false)]
    public DrawArrowLine DoDrawArrow
    {
      get
      {
        return _doDrawArrow;
      }
      set
      {
        _doDrawArrow = value;
      }
    }

    [Browsable(false)]
    public ArrowheadStyle Arrowhead
    {
      get
      {
        return _arrowhead;
      }
      set
      {
        _arrowhead = value;
      }
    }


    [Browsable(false)]
    public int LineWidth
    {
      get
      {
        return _lineWidth;
      }
      set
      {
        _lineWidth = value;
      }
    }


    [Browsable(false)]
    public GraphLineStyle LineStyle
    {
      get
      {
        return _lineStyle;
      }
      set
      {
        _lineStyle = value;
      }
    }

    #endregion only for serialization

    #region Property Grid Properties

    [PropertyOrder(0), DynamicAttributesProvider("ArrowAttributesProvider"), RefreshProperties(RefreshProperties.All)]
    public DrawArrowLine LineToPointDoDrawArrow
    {
      get
      {
        return _doDrawArrow;
      }
      set
      {
        // The range check relies on the enum values lying contiguously between No and
        // ArrowheadAndLeadingLine.
        CheckParameter.ForOutOfRange((int)value, (int)DrawArrowLine.No, (int)DrawArrowLine.ArrowheadOnly);
        if (_doDrawArrow != value)
        {
          GraphCommand commandUndo = StartChangeSettings("LineToPointDoDrawArrow");

          _doDrawArrow = value;


          CompleteChangeSettings(commandUndo, ObjectNeedsResizing.No);
        }
      }
    }

    [PropertyOrder(1), DynamicAttributesProvider("ArrowActiveAttributesProvider")]
    public ArrowheadStyle LineToPointArrowhead
    {
      get
      {
        return _arrowhead;
      }
      set
      {
        // Allowed range is None through VerticalLine, by numeric value.
        CheckParameter.ForOutOfRange((int)value, (int)ArrowheadStyle.None, (int)ArrowheadStyle.VerticalLine);
        if (_arrowhead != value)
        {
          GraphCommand commandUndo = StartChangeSettings("LineToPointArrowhead");

          _arrowhead = value;

          CompleteChangeSettings(commandUndo, ObjectNeedsResizing.No);
        }
      }
    }

    [PropertyOrder(2), DynamicAttributesProvider("ArrowActiveAttributesProvider"),
		Editor(typeof(LineWidthEditor), typeof(UITypeEditor))]
    public int LineToPointLineWidth
    {
      get
      {
			// A stored 0 is shown as 1, so the default width set in SetDefaults reads as 1 in the
			// grid.
			return (_lineWidth == 0) ? 1 : _lineWidth;
      }
      set
      {
        // Limited to 0–15 so the value fits in 4 bits.
        if ((value < 0) || (value > 15)) // & 4 bits
        {
          string errorMessage = string.Format(Properties.Resources.LineWidth_OutOfRange, 0,
            15);
          throw new PropertyValueOutOfRangeException("value", value, errorMessage,
            Properties.Resources.AxisSettings_Title);
        }

        if (_lineWidth != value)
        {
          GraphCommand commandUndo = StartChangeSettings("LineToPointLineWidth");

          _lineWidth = value;

          // A width change resizes the object; the other settings do not.
          CompleteChangeSettings(commandUndo, ObjectNeedsResizing.Yes);
        }
      }
    }
    [PropertyOrder(3), DynamicAttributesProvider("ArrowActiveAttributesProvider"),
		Editor(typeof(Graph.Curves.LineStyleEditor), typeof(UITypeEditor))]
    public GraphLineStyle LineToPointLineStyle
    {
      get
      {
        return _lineStyle;
      }
      set
      {
        // None is rejected here, even though other places may allow it.
        if (!GraphLineStyleConverter.IsValidLineStyle(value, AllowNoneLineStyle.No))
        {
          throw new ArgumentOutOfRangeException("value", value,
					string.Format(Properties.Resources.AxisFailure, "Invalid line style."));
        }
        if (_lineStyle != value)
        {
          GraphCommand commandUndo = StartChangeSettings("LineToPointLineStyle");

          _lineStyle = value;

          CompleteChangeSettings(commandUndo, ObjectNeedsResizing.No);
        }
      }
    }

		[Browsable(false)]
	  public override GraphObjectType ObjectType
	  {
		  get { return GraphObjectType.Annotation; }
	  }

		[Browsable(false)]
		public override DrawingPart ObjectDrawingPart 
		{ get { return DrawingPart.Annotations; } }

		public override String ToString()
		{
			return string.Empty;
		}

    #endregion Property Grid Properties

    #region IBinaryDataAccess members

    /// <summary>
    /// ObjectTypeId is used for Serialization/Deserialization of a Graph object.
    /// This value should be unieque for each class being serialized/deserialized.
    /// </summary>
    [Browsable(false)]
    public short ObjectTypeId
    {
      get
      {
        return 8759;
      }
    }
		
		private bool FastReadContent(BinaryReader reader)
		{
			// The field order has to match FastWriteContent: arrow mode, arrowhead, width, style.
			_doDrawArrow = (DrawArrowLine)reader.ReadInt32();
			_arrowhead = (ArrowheadStyle)reader.ReadInt32();
			_lineWidth = reader.ReadInt32();
			// All fields are assigned directly, with no validation and no undo.
			_lineStyle = (GraphLineStyle)reader.ReadInt32();
			return true;
		}
		
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
      
      writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.DrawArrowLine, typeof(DrawArrowLine), typeof(CalroVex.Common.LegacyTriFileFormat.DrawArrowLine), (int)_doDrawArrow, TargetFormatFlags.RawTri | TargetFormatFlags.FastTri);
			writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ArrowheadStyle, typeof(ArrowheadStyle), typeof(CalroVex.Common.LegacyTriFileFormat.ArrowheadStyle), (int)_arrowhead, TargetFormatFlags.RawTri | TargetFormatFlags.FastTri);
			writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.LineWidth, _lineWidth, TargetFormatFlags.RawTri | TargetFormatFlags.FastTri);
			writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.GraphLineStyle, typeof(GraphLineStyle), typeof(CalroVex.Common.LegacyTriFileFormat.GraphLineStyle), (int)_lineStyle, TargetFormatFlags.RawTri | TargetFormatFlags.FastTri);
		}
		
		/// <summary>
		/// Version will be used to serialize Tri File version if it is needs.
		/// </summary>
		[Browsable(false)]
		public byte Version
		{get { return SerializationVersion; }}
				
		/// <summary>
		/// Read the legacy object.
		/// </summary>
		public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			byte readVersion;
			int length;
			bool success = helper.PreRead(out readVersion, out length);

			if (success)
			{
				// PostRead runs only if PreRead succeeded.
				success = FastReadContent(reader);
				helper.PostRead();
			}

			return success;
		}
		
		/// <summary>
		/// Write the legacy object.
		/// </summary>
		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
      Immutable2.Keyword elementKeyword = null)
		{
      return Functions.WriteObject(writer, context, entityIdToUse, 
        ObjectTypeId, Version, FastWriteContent);
		}
		   
    /// <summary>
    /// Name is used for Serialization/Deserialization of a Graph object.
    /// This value should be unieque for each class being serialized/deserialized.
    /// </summary>
    public override string ObjectName
    {
      get
      {
        return string.Empty;
      }
    }

    #endregion IBinaryDataAccess members

    /// <summary>
    /// Prepares command before setting new value.
    /// </summary>
    /// <param name="propertyName">Name of settings which will be changing.</param>
    /// <returns></returns>
    private GraphCommand StartChangeSettings([Localizable(false)] String propertyName)
    {
      GraphCommand resultCommand = null;

      // Without a parent, or with undo recording off, the command is null and no undo entry is
      // made.
      if (Parent != null)
      {
        resultCommand = Parent.AddCommandToUndo ? new GraphCommandAutoStore(this, GraphAction.LineToPointChanged, GraphStringPool.Instance.GetUndoString(propertyName)) : null;
      }

      return resultCommand;
    }

    /// <summary>
    /// Handles change notifications for setting property of this object.
    /// </summary>
    /// <param name="command">The command associated with the change (if any).</param>
    /// <param name="needsResizing">Set to Yes if the graph has to be resized.</param>
    private void CompleteChangeSettings(GraphCommand command, ObjectNeedsResizing needsResizing)
    {

      if (command != null)
      {
        // Stores the state after the change so the undo step can restore either side.
        command.StoreMementoNew(this, null);
      }

      OnSettingsChanged(new ObjectSettingsEventArgs(needsResizing, command));
    }

    /// <summary>
    /// To set of Red Handler for LineToPoint arrow properties.
    /// </summary>
    /// <param name="attributes"></param>
    public void ArrowAttributesProvider(PropertyDescriptionAttributes attributes)
    {
      CheckParameter.ForNull(attributes);
      attributes.IsBrowsable = true;
    }

    /// <summary>
    /// To set other Red Handler for LineToPoint arrow properties.
    /// </summary>
    /// <param name="attributes"></param>
    public void ArrowActiveAttributesProvider(PropertyDescriptionAttributes attributes)
    {
      CheckParameter.ForNull(attributes);
      attributes.IsBrowsable = true;
      // Arrowhead, width and style are read-only while no arrow is drawn.
      attributes.IsReadOnly = (LineToPointDoDrawArrow == DrawArrowLine.No);
    }


    /// <summary>
    /// Copies settings from an existing object to this object.
    /// </summary>
    /// <param name="defaultObject">The existing object.</param>
    public void CopyDefaults(ILineToPoint defaultObject)
    {
      CheckParameter.ForNull(defaultObject);

      // Copies the fields directly, with no validation and no undo.
      _doDrawArrow = defaultObject.DoDrawArrow;
      _arrowhead = defaultObject.Arrowhead;
      _lineWidth = defaultObject.LineWidth;
      _lineStyle = defaultObject.LineStyle;

      base.CopyDefaults(defaultObject as GraphBaseObject);
    }

    /// <summary>
    /// Resetting all of the properties for this object.
    /// </summary>
    public override void ResetToDefaults()
    {
      base.ResetToDefaults();
      // Base defaults are reset first, then this object's own fields.
      SetDefaults();
    }

    /// <summary>
    /// A method for setting all of the fields to default values.
    /// </summary>
    private void SetDefaults()
    {
      // Width 0 is shown as 1 by LineToPointLineWidth.
      _lineWidth = 0;
      _lineStyle = GraphLineStyle.Solid;
      _doDrawArrow = DrawArrowLine.ArrowheadOnly;
      _arrowhead = ArrowheadStyle.VerticalLine;
    }

    /// <summary>
    /// Returns the required size of this object
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
    {
      return SizeF.Empty;
    }
  }

}
