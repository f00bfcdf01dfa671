/*
 * Holds the graph's background and axis-line appearance: a main background, a separate plot-area
 * background, and the axis line style, width and colour. Every public setter follows the same
 * sequence. It validates, returns early when nothing changes, opens an undo command through the
 * owning MainGraph, changes the value, raises BackgroundSettingChanged or AxisSettingChanged, then
 * stores the new memento and notifies MainGraph. The state is written field by field through an
 * IWriter and read back from a binary stream in the same order. Version 1 data rebuilds only the
 * main background, and disposal releases both BackgroundSettings objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using GradientStyle = CalroVex.CommonComponents.Graph.GradientStyle;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Undo history, the undo-recording switch and the Undoing flag all come from the owning
    /// MainGraph, so this object records nothing on its own.
    /// </summary>
    public class GraphBackgroundSettings : IGraphBackgroundSettings, IWritable, ILegacyFormatReadable, IVersionable,
        IGraphObjectUndo, IDisposable
    {
        /// <summary>
        /// Setters and FastReadContent call into this without a null check; only
        /// OnPropertiesChanged and CanUndo guard against null.
        /// </summary>
        private readonly MainGraph _mainGraph;
        private BackgroundArea _backgroundArea;
        /// <summary>
        /// Not readonly because a version 1 read disposes this instance and replaces it, so an
        /// object obtained through MainBackgroundSettings before such a read is no longer the one
        /// in use.
        /// </summary>
        private BackgroundSettings _mainBackground = new BackgroundSettings();
        /// <summary>
        /// Readonly, so the setters, Read and ResetPlotBackgroundToDefaults only ever change this
        /// instance in place.
        /// </summary>
        private readonly BackgroundSettings _plotBackground = new BackgroundSettings();
        private LineSettings _axisLineSettings;
        /// <summary>
        /// Kept as a TAColor so it can use its own Read and Write; the AxisLineColor setter
        /// replaces it with a new TAColor instead of mutating it.
        /// </summary>
        private TAColor _axisLineColor;
        /// <summary>
        /// Set by Dispose(bool) so that a second Dispose call returns at once.
        /// </summary>
        private bool _alreadyDisposed;

        public GraphBackgroundSettings(MainGraph mainGraph)
        {
            _mainGraph = mainGraph;
            // Field initializers have already created both BackgroundSettings objects, so
            // ResetToDefaults can reset them in place; this initial reset records no undo step and
            // raises no event.
            ResetToDefaults();
        }

        #region Public Properties

        public BackgroundArea BackgroundArea
        {
            get { return _backgroundArea; }
            set
            {
                // Only these two area values are accepted; any other value, including an undefined
                // integer cast to the enum, throws before any state or undo history changes.
                if (value != BackgroundArea.EntireControl && value != BackgroundArea.PlotAreaSeparate)
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(
                                                              Properties.Resources.BackgroundFailure,
                                                              "Invalid background area setting"));
                // An equal value returns before StartChangeSettings, so assigning the current
                // value creates no undo step and raises no event.
                if (_backgroundArea == value)
                    return;

                // The command is created while the old value is still in place, and
                // StoreMementoNew runs only after the change; it is null when MainGraph is not
                // recording undo.
                GraphCommand command = StartChangeSettings("BackgroundArea");
                _backgroundArea = value;
                OnBackgroundSettingChanged();
                // False means cached colours are kept; only AxisLineColor passes true here.
                CompleteChangeSettings(false, command);
            }
        }

        /// <summary>
        /// Returns the live field of a class type, so changes made through it bypass the
        /// validation, undo steps and events of the setters in this class.
        /// </summary>
        internal BackgroundSettings MainBackgroundSettings
        {
            get { return _mainBackground; }
        }

        internal BackgroundSettings PlotBackgroundSettings
        {
            get { return _plotBackground; }
        }

        public BackgroundStyle BackgroundStyle
        {
            get { return _mainBackground.BackgroundStyle; }
            set
            {
                // Which styles are accepted is decided by the BackgroundSettings instance, not
                // here.
                if (!_mainBackground.IsValidBackgroundStyle(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(
                                                              Properties.Resources.BackgroundFailure,
                                                              "Invalid background style"));
                if (_mainBackground.BackgroundStyle == value)
                    return;

                GraphCommand command = StartChangeSettings("BackgroundStyle");
                _mainBackground.BackgroundStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public GradientStyle BackgroundGradientStyle
        {
            get { return _mainBackground.GradientStyle; }
            set
            {
                if (!_mainBackground.IsValidGradientStyle(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(
                                                              Properties.Resources.BackgroundFailure,
                                                              "Invalid gradient style"));
                if (_mainBackground.GradientStyle == value)
                    return;

                GraphCommand command = StartChangeSettings("GradientStyle");
                _mainBackground.GradientStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        /// <summary>
        /// The direction is a plain int whose valid range is decided by IsValidGradientDirection.
        /// </summary>
        public int BackgroundGradientDirection
        {
            get { return _mainBackground.GradientDirection; }
            set
            {
                if (!_mainBackground.IsValidGradientDirection(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(
                                                              Properties.Resources.BackgroundFailure,
                                                              "Invalid gradient type"));
                if (_mainBackground.GradientDirection == value)
                    return;

                GraphCommand command = StartChangeSettings("GradientDirection");
                _mainBackground.GradientDirection = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public Color BackgroundColor1
        {
            get { return _mainBackground.Color1; }
            set
            {
                if (_mainBackground.Color1 == value)
                    return;
                GraphCommand command = StartChangeSettings("BackgroundColor1");
                _mainBackground.Color1 = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public Color BackgroundColor2
        {
            get { return _mainBackground.Color2; }
            set
            {
                if (_mainBackground.Color2 == value)
                    return;
                GraphCommand command = StartChangeSettings("BackgroundColor2");
                _mainBackground.Color2 = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        /// <summary>
        /// The angle has no range check; any int is stored as given.
        /// </summary>
        public int BackgroundGradientAngle
        {
            get { return _mainBackground.GradientAngle; }
            set
            {
                if (_mainBackground.GradientAngle == value)
                    return;
                GraphCommand command = StartChangeSettings("BackgroundGradientAngle");
                _mainBackground.GradientAngle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public int BackgroundTransparency
        {
            get { return _mainBackground.Transparency; }
            set
            {
                // The same TAColor check guards the plot transparency, so both backgrounds accept
                // the same range.
                if (!TAColor.IsValidTransparency(value))
                {
                    throw new PropertyValueOutOfRangeException("value", value,
                        Properties.Resources.Transparency_OutOfRange, Resources.OverallGraphObject_Title);
                }
                if (_mainBackground.Transparency == value)
                    return;

                GraphCommand command = StartChangeSettings("BackgroundTransparency");
                _mainBackground.Transparency = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        /// <summary>
        /// No file access or path check happens here; string == is ordinal, so a change only in
        /// letter case counts as a new value and creates an undo step.
        /// </summary>
        public string BackgroundImageFilename
        {
            get { return _mainBackground.ImageFilename; }
            set
            {
                if (_mainBackground.ImageFilename == value)
                    return;
                GraphCommand command = StartChangeSettings("BackgroundImageFilename");
                _mainBackground.ImageFilename = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public ImageFillStyle BackgroundImageFillStyle
        {
            get { return _mainBackground.ImageFillStyle; }
            set
            {
                if (_mainBackground.ImageFillStyle == value)
                    return;
                GraphCommand command = StartChangeSettings("BackgroundImageFillStyle");
                _mainBackground.ImageFillStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        /// <summary>
        /// The plot setters mirror the main ones but act on _plotBackground, with undo names that
        /// carry a Plot prefix.
        /// </summary>
        public BackgroundStyle PlotBackgroundStyle
        {
            get { return _plotBackground.BackgroundStyle; }
            set
            {
                if (!_plotBackground.IsValidBackgroundStyle(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(
                                                              Properties.Resources.BackgroundFailure,
                                                              "Invalid plot background style"));
                if (_plotBackground.BackgroundStyle == value)
                    return;

                GraphCommand command = StartChangeSettings("PlotBackgroundStyle");
                _plotBackground.BackgroundStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public GradientStyle PlotBackgroundGradientStyle
        {
            get { return _plotBackground.GradientStyle; }
            set
            {
                if (!_plotBackground.IsValidGradientStyle(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(Properties.Resources.BackgroundFailure,
                                                              "Invalid_gradient_style"));
                if (_plotBackground.GradientStyle == value)
                    return;

                GraphCommand command = StartChangeSettings("PlotGradientStyle");
                _plotBackground.GradientStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public int PlotBackgroundGradientDirection
        {
            get { return _plotBackground.GradientDirection; }
            set
            {
                if (!_plotBackground.IsValidGradientDirection(value))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(Properties.Resources.BackgroundFailure,
                                                              "Invalid gradient type"));
                if (_plotBackground.GradientDirection == value)
                    return;

                GraphCommand command = StartChangeSettings("PlotGradientDirection");
                _plotBackground.GradientDirection = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public Color PlotBackgroundColor1
        {
            get { return _plotBackground.Color1; }
            set
            {
                if (_plotBackground.Color1 == value)
                    return;
                GraphCommand command = StartChangeSettings("PlotBackgroundColor1");
                _plotBackground.Color1 = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public Color PlotBackgroundColor2
        {
            get { return _plotBackground.Color2; }
            set
            {
                if (_plotBackground.Color2 == value)
                    return;
                GraphCommand command = StartChangeSettings("PlotBackgroundColor2");
                _plotBackground.Color2 = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public int PlotBackgroundGradientAngle
        {
            get { return _plotBackground.GradientAngle; }
            set
            {
                if (_plotBackground.GradientAngle == value)
                    return;
                GraphCommand command = StartChangeSettings("PlotGradientAngle");
                _plotBackground.GradientAngle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public int PlotBackgroundTransparency
        {
            get { return _plotBackground.Transparency; }
            set
            {
                if(!TAColor.IsValidTransparency(value))
                    throw new PropertyValueOutOfRangeException("value", value,
                    Properties.Resources.Transparency_OutOfRange, Resources.OverallGraphObject_Title);

                if (_plotBackground.Transparency == value)
                    return;

                GraphCommand command = StartChangeSettings("PlotBackgroundTransparency");
                _plotBackground.Transparency = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public string PlotBackgroundImageFilename
        {
            get { return _plotBackground.ImageFilename; }
            set
            {
                if (_plotBackground.ImageFilename == value)
                    return;
                GraphCommand command = StartChangeSettings("PlotBackgroundImageFilename");
                _plotBackground.ImageFilename = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public ImageFillStyle PlotBackgroundImageFillStyle
        {
            get { return _plotBackground.ImageFillStyle; }
            set
            {
                if (_plotBackground.ImageFillStyle == value)
                    return;
                GraphCommand command = StartChangeSettings("PlotBackgroundImageFillStyle");
                _plotBackground.ImageFillStyle = value;
                OnBackgroundSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }

        public GraphLineStyle AxisLineStyle
        {
            get { return _axisLineSettings.LineStyle; }
            set
            {
                // AllowNoneLineStyle.No makes the validator reject the none line style, so that
                // value throws.
                if(!GraphLineStyleConverter.IsValidLineStyle(value, AllowNoneLineStyle.No))
                    throw new ArgumentOutOfRangeException("value", value,
                                                          String.Format(Properties.Resources.BackgroundFailure,
                                                              "Invalid axis line style."));

                if (_axisLineSettings.LineStyle == value)
                    return;

                GraphCommand command = StartChangeSettings("AxisLineStyle");
                _axisLineSettings.LineStyle = value;
                OnAxisSettingChanged();
                CompleteChangeSettings(false, command);
            }
        }
        public int AxisLineWidth
        {
            get { return _axisLineSettings.Width; }
            set
            {
                // The range is inclusive: 0 and 15 are accepted, while -1 or 16 throw with a
                // message formatted with the bounds 0 and 15.
                if (value < 0 || value > 15)
                {
                    string exceptionMsg = String.Format(Properties.Resources.LineWidth_OutOfRange,
                        0, 15);
                    throw new PropertyValueOutOfRangeException("value", value,
                        exceptionMsg, Resources.OverallGraphObject_Title);
                }

                if (_axisLineSettings.Width == value)
                    return;

                GraphCommand command = StartChangeSettings("AxisLineWidth");
                _axisLineSettings.Width = value;
                OnAxisSettingChanged();
                // A width change goes through OnGraphLayoutChanged instead of
                // OnBackgroundSettingsChanged, with rescaleRequired false.
                CompleteChangeSettingsWithReposition(false, command);
            }
        }

        public Color AxisLineColor
        {
            get { return _axisLineColor.Color; }
            set
            {
                // Only the Color part of the stored TAColor is compared, so setting the same Color
                // is a no-op.
                if (_axisLineColor.Color == value)
                    return;

                GraphCommand command = StartChangeSettings("AxisLineColor");
                _axisLineColor = new TAColor(value);
                OnAxisSettingChanged();
                // True asks MainGraph to clear cached colours; this is the only setter that does
                // so.
                CompleteChangeSettings(true, command);
            }
        }

        #endregion

        /// <summary>
        /// Raised synchronously after the value changes but before the memento is stored and
        /// MainGraph is notified, so handlers already see the new value.
        /// </summary>
        public event EventHandler BackgroundSettingChanged;
        public event EventHandler AxisSettingChanged;

        private void OnBackgroundSettingChanged()
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            EventHandler handler = BackgroundSettingChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnAxisSettingChanged()
        {
            EventHandler handler = AxisSettingChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #region Peristence

        /// <summary>
        /// Reads style, area, two colours, axis line settings and axis colour in the order
        /// FastWriteContent writes them, then both background objects for version 2 or later.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log,
            byte thisVersion, object o)
        {
            TAColor backgroundColor1 = new TAColor();
            TAColor backgroundColor2 = new TAColor();

            // The style is read for every version but used only in the version 1 branch; later
            // versions take it from _mainBackground.Read.
            BackgroundStyle backgroundStyle = (BackgroundStyle)reader.ReadInt32();
            // Written straight to the field, with no validation, no undo step and no event.
            _backgroundArea = (BackgroundArea)reader.ReadInt32();

            // Each read runs only if the previous one succeeded, so the first failure stops the
            // sequence; fields read before it stay changed.
            bool result = backgroundColor1.Read(reader, log, o);
            if (result)
                result = backgroundColor2.Read(reader, log, o);
            if (result)
                result = _axisLineSettings.Read(reader, log, o);
            if (result)
                result = _axisLineColor.Read(reader, log, o);

            if (result)
            {
                // Version 2 stores the full BackgroundSettings for both areas, while version 1
                // carries only a style and two colours.
                if (thisVersion > 1)
                {
                    result = _mainBackground.Read(reader, log, o);
                    if (result)
                        result = _plotBackground.Read(reader, log, o);
                }
                else
                {
                    // The old main instance is disposed before it is replaced; in this branch the
                    // plot background is left untouched and keeps its current values.
                    if (_mainBackground != null)
                        _mainBackground.Dispose();
                    _mainBackground = new BackgroundSettings(backgroundStyle, backgroundColor1.Color,
                        backgroundColor2.Color);
                }
            }

            if (result)
            {
                // Notifies with clearCachedColors true and a null command, so loading data creates
                // no undo step.
                _mainGraph.OnBackgroundSettingsChanged(true, null);
            }
            return result;
        }

        /// <summary>
        /// Stamped on every write through Version; raising it needs a matching branch in
        /// FastReadContent so that older data still reads.
        /// </summary>
        private const int SerializationVersion = 2;

        /// <summary>
        /// The order of fields matches FastReadContent. The two main colours are written as
        /// separate fields in addition to the full main background object.
        /// </summary>
        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Enum values are written as ints, with both the current and the legacy enum types
            // given so the field can go to both formats.
            writer.WriteEnumField(entityId, Fields.BackgroundStyle, typeof(BackgroundStyle),
                typeof(Common.LegacyTriFileFormat.BackgroundStyle), (int)BackgroundStyle,
                TargetFormatFlags.WriteToBothFormats);

            writer.WriteEnumField(entityId, Fields.BackgroundArea, typeof(BackgroundArea),
                typeof(Common.LegacyTriFileFormat.BackgroundArea), (int)BackgroundArea,
                TargetFormatFlags.WriteToBothFormats);

            // A fresh TAColor wraps each colour only for this write; the field holds the id the
            // child write returned.
            EntityId? idBackgroundColor1 = new TAColor(BackgroundColor1).Write(writer, context);
            writer.WriteField(entityId, Fields.BackgroundColor1, idBackgroundColor1);
            
            EntityId? idBackgroundColor2 = new TAColor(BackgroundColor2).Write(writer, context);
            writer.WriteField(entityId, Fields.BackgroundColor2, idBackgroundColor2);

            EntityId? idAxisLineSettings = _axisLineSettings.Write(writer, context);
            writer.WriteField(entityId, Fields.LineSettings, idAxisLineSettings);

            EntityId? idAxisLineColor = _axisLineColor.Write(writer, context);
            writer.WriteField(entityId, Fields.AxisLineColor, idAxisLineColor);

            EntityId? idMainBackground = _mainBackground.Write(writer, context);
            writer.WriteField(entityId, Fields.MainBackgroundSettings, idMainBackground);

            EntityId? idPlotBackground = _plotBackground.Write(writer, context);
            writer.WriteField(entityId, Fields.PlotBackgroundSettings, idPlotBackground);
        }

        public short ObjectTypeId
        {
            // This fixed type tag is used both by Read, through the read helper, and by Write, so
            // the two sides must agree.
            get { return 8726; }
        }

        /// <summary>
        /// Returns false without touching state if PreRead fails; otherwise the result is that of
        /// FastReadContent.
        /// </summary>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, 
                Version, reader, log, this);

            byte version; 
            int length;
            // PreRead supplies the stored version and length; the version decides which branch
            // FastReadContent takes.
            bool result = helper.PreRead(out version, out length);
            if (result)
            {
                result = FastReadContent(reader, log, version, o);
                // PostRead runs after any content read that started, even when that read failed.
                helper.PostRead();
            }
            return result;
        }

        public virtual EntityId? Write(IWriter writer, object context, 
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            // Passes FastWriteContent as the callback that writes the fields under the entity id
            // WriteObject creates.
            return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version,
                FastWriteContent);
        }

        public byte Version
        {
            get
            {
                return SerializationVersion;
            }
        }

        #endregion

        #region IGraphObjectUndo Members

        /// <summary>
        /// Reads and writes the flag on MainGraph, so it is shared with every object that uses the
        /// same graph.
        /// </summary>
        public bool Undoing
        {
            get { return _mainGraph.Undoing; }
            set { _mainGraph.Undoing = value; }
        }

        /// <summary>
        /// Restores state from a stored memento by handing this object to GraphCommand as the
        /// target.
        /// </summary>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this, null);
        }

        public void OnPropertiesChanged()
        {
            if (_mainGraph != null)
                _mainGraph.OnPropertiesChanged();
        }

        public bool CanUndo
        {
            get { return _mainGraph != null && _mainGraph.CanUndo; }
        }

        /// <summary>
        /// Returns null when MainGraph is not adding commands to undo; both Complete methods accept
        /// that null and skip the memento.
        /// </summary>
        private GraphCommand StartChangeSettings([Localizable(false)] string propertyName)
        {
            if (!_mainGraph.AddCommandToUndo)
                return null;

            // The property name is mapped through the string pool to the text shown for the undo
            // step.
            return new GraphCommandAutoStore(this, GraphAction.TextSettingsChanged, 
                GraphStringPool.Instance.GetUndoString(propertyName));
        }

        /// <summary>
        /// The memento is stored after the change, so it captures the new state before MainGraph is
        /// notified.
        /// </summary>
        private void CompleteChangeSettings(bool clearCachedColors, GraphCommand command)
        {
            if (command != null)
                command.StoreMementoNew(this, null);

            _mainGraph.OnBackgroundSettingsChanged(clearCachedColors, command);
        }
        /// <summary>
        /// Same as CompleteChangeSettings but notifies through the layout path, for changes such as
        /// line width.
        /// </summary>
        private void CompleteChangeSettingsWithReposition(bool rescaleRequired, GraphCommand command)
        {
            if (command != null)
                command.StoreMementoNew(this, null);

            _mainGraph.OnGraphLayoutChanged(rescaleRequired, command);
        }

        #endregion

        /// <summary>
        /// After the generic reset, the plot background is forced to a solid style, a linear
        /// gradient, white and LightSteelBlue, so its defaults differ from the main background.
        /// </summary>
        private void ResetPlotBackgroundToDefaults()
        {
            _plotBackground.ResetToDefaults();
            _plotBackground.BackgroundStyle = BackgroundStyle.Solid;
            _plotBackground.GradientStyle = GradientStyle.Linear;
            _plotBackground.Color1 = Color.White;
            _plotBackground.Color2 = Color.LightSteelBlue;
        }

        /// <summary>
        /// Sets fields directly, with no validation, no undo step and no events.
        /// </summary>
        public void ResetToDefaults()
        {
            _backgroundArea = BackgroundArea.PlotAreaSeparate;
            _mainBackground.ResetToDefaults();
            ResetPlotBackgroundToDefaults();

            // The axis starts with the ThinSolid line settings and a black colour.
            _axisLineSettings = LineSettings.ThinSolid;
            _axisLineColor = new TAColor(Color.Black);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With isDisposing false only the flag is set; both background objects are released only
        /// on the explicit path.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
                return;

            if (isDisposing)
            {
                // explicit release
                if (_mainBackground != null)
                    _mainBackground .Dispose();
                if (_plotBackground != null)
                    _plotBackground.Dispose();
            }
            // Set on both paths, so any later call returns at the first check.
            _alreadyDisposed = true;
        }
        #endregion
    }
}
