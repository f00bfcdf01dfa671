/*
 * Holds the font settings shared by all axes of one MainGraph: the axis label font, the major tick
 * font and an optional minor tick size, where zero turns the separate minor size off. A property
 * change goes through StartChangeSettings, which stores a memento before the field changes, then
 * CompleteChangeSettings, which stores one after and raises SettingsChanged carrying the undo
 * command. FastWrite and FastRead wrap one fixed field order in the helpers' framing, while
 * reading and CopyTo set the fields directly and record no undo step. Tick label fonts are built
 * from these settings, scaled by the parent control's FontRatio.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
	internal class AxesCommonSettings : IAxesCommonSettings, IVersionable, IVeryFastSerializable, IGraphObjectUndo
	{
        #region Fields
        /// <summary>
        /// The serialization version.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Owning graph, used for undo state, change notification and FontRatio; the undo members
        /// allow it to be null, but GetTickLabelFont requires it to be set.
        /// </summary>
        private readonly MainGraph _mainGraph;
        private FontSettings _labelFont;
        private FontSettings _majorTickFont;
        /// <summary>
        /// Zero means minor tick labels use the major tick font; any other value is the size handed
        /// to the Font constructor for inner ticks.
        /// </summary>
        private int _minorTickFontSize;
        #endregion
        #region Constructor
        public AxesCommonSettings(MainGraph mainGraph)
        {
            this._mainGraph = mainGraph;
            // Defaults go through the property setters, so each one builds an undo command and
            // raises SettingsChanged; no handler can be attached yet at this point.
            this.ResetToDefaults();
        }

        #endregion
        #region Events
        /// <summary>
        /// Raised after each setter change with its undo command, and with a null command after
        /// FastRead or CopyTo.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;
        #endregion
        #region IVeryFastSerializable Members

        public short ObjectTypeId
        {
            // Fixed type id handed to the fast serialization read and write helpers together with
            // Version.
            get { return 8760; }
        }

        public byte Version
        {
            get { return AxesCommonSettings.SerializationVersion; }
        }
        #endregion

        #region SupportFunctions
        #region PublicProperties
        public FontSettings LabelFont
        {
            get { return this._labelFont; }

            set
            {
                // A change is recorded when no font is set yet or the new value differs by the !=
                // operator; assigning an equal value creates no undo command.
                if (this._labelFont == null || this._labelFont != value)
                {
                    GraphCommandAutoStore command = this.StartChangeSettings("AxisLabelFont");
                    this._labelFont = value;
                    this.CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.Presentation, command);
                }
            }
        }

        public FontSettings MajorTickFont
        {
            get { return this._majorTickFont; }

            set
            {
                // Unlike LabelFont, null is rejected here, so AllFontsSameSize and
                // GetTickLabelFont can read the major font's Size, name and style.
                CheckParameter.ForNull(value, "The major tick font cannot be null.");
                if (this._majorTickFont != value)
                {
                    GraphCommand command = this.StartChangeSettings("MajorTickFont");
                    this._majorTickFont = value;
                    this.CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.TickPresentation, command);
                }
            }
        }

        public int MinorTickFontSize
        {
            get { return this._minorTickFontSize; }

            set
            {
                int newValue = value;
                // Zero skips the check because it switches the minor size off; any other value
                // must pass IsValidFontSize, which takes newValue by ref and may adjust it, or
                // PropertyValueOutOfRangeException is thrown.
                if (value != 0)
                {
                    if (!FontHandler.IsValidFontSize(ref newValue))
                    {
                        throw new PropertyValueOutOfRangeException(
                            "value",
                            value,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                Resources.InvalidMinorTickFontSize,
                                8,
                                72),
                            Resources.AxisSettings_Title);
                    }
                }

                // The comparison uses the incoming value, while the field receives newValue, the
                // possibly adjusted size.
                if (this._minorTickFontSize != value)
                {
                    GraphCommand command = this.StartChangeSettings("MinorTickFontSize");
                    this._minorTickFontSize = newValue;
                    this.CompleteChangeSettings(AxisAction.Reposition, AxisPartChanged.TickPresentation, command);
                }
            }
        }

        /// <summary>
        /// True when the minor size is zero or below, or equals the major font size by
        /// FloatRange.AreValuesEqual; a minor size of 12 with a 12-point major font gives true, 10
        /// gives false.
        /// </summary>
        public bool AllFontsSameSize
        {
            get
            {
                // if (value == 0) then the feature is supposed to be turned off.
                return
                    (this._minorTickFontSize <= 0) ||
                    (FloatRange.AreValuesEqual((float)this._minorTickFontSize, this._majorTickFont.Size));
            }
        }

        /// <summary>
        /// Undo state lives on the MainGraph; without a graph Undoing and CanUndo read false and
        /// setting Undoing does nothing.
        /// </summary>
        public bool Undoing
        {
            get
            {
                return this._mainGraph != null && this._mainGraph.Undoing;
            }
            set
            {
                if (this._mainGraph != null)
                {
                    this._mainGraph.Undoing = value;
                }
            }
        }

        public bool CanUndo { get { return this._mainGraph != null && this._mainGraph.CanUndo; } }
        #endregion

        #region PublicFunctions
        /// <summary>
        /// Resets to defaults
        /// </summary>
        public void ResetToDefaults()
        {
            // Both fonts default to size 12 and the minor size to 0, which turns separate minor
            // tick sizing off.
            this.LabelFont = FontSettings.GetDefaultFontSettings(12f);
            this.MajorTickFont = FontSettings.GetDefaultFontSettings(12f);
            this.MinorTickFontSize = 0;
        }

		public Font GetTickLabelFont(bool isOuterTick)
		{
		    // Outer ticks, and every tick while the minor size is off, use the major font scaled
		    // by FontRatio; inner ticks otherwise get a new Font with the major font's name and
		    // style and the minor size times FontRatio, so size 10 with ratio 1.5 gives 15, and
		    // this branch constructs a new Font on every call.
		    return isOuterTick || (this.MinorTickFontSize <= 0)
		            ? this.MajorTickFont.GetFont(this._mainGraph.ParentControl.FontRatio)
		            : new Font(
		                this.MajorTickFont.FontName,
		                this._minorTickFontSize * this._mainGraph.ParentControl.FontRatio,
		                this.MajorTickFont.Style);
		}
		#endregion

        #region Object overrides
		/// <summary>
		/// Builds fixed-format text of the three settings, with the minor size formatted in the
		/// invariant culture.
		/// </summary>
		[Localizable(false)]
		public override string ToString()
		{
			// Don't localize this string
			return "LabelFont=" + this._labelFont +
			       ",MajorTickFont=" + this._majorTickFont +
			       ",MinorTickFontSize=" + this._minorTickFontSize.ToString(CultureInfo.InvariantCulture) + "}";
		}
        #endregion

        #region IVeryFastSerializable Members

        /// <summary>
        /// Reads what FastWriteContent writes, in the same order: the GraphPartsToStore flags, then
        /// a presence flag and the label font, a presence flag and the major font, and the minor
        /// size; a failed step skips the remaining reads and returns false.
        /// </summary>
        private bool FastReadContent(
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            bool readOK = true;

            GraphPartsToStore storeFlags = (GraphPartsToStore)reader.ReadInt32();
            // If the stored flags lack Presentation, nothing more is read, the fields stay as they
            // were and no event is raised.
            if ((storeFlags & GraphPartsToStore.Presentation) != 0)
            {
                // The label font is cleared first, so a false presence flag leaves it null.
                this._labelFont = null;
                if (reader.ReadBoolean())
                {
                    this._labelFont = new FontSettings();
                    readOK = this._labelFont.FastRead(reader, log, o);
                }

                if (readOK)
                {
                    // When this presence flag is false the current major font is kept, not
                    // cleared.
                    if (reader.ReadBoolean())
                    {
                        // Assigned to the field, so reading creates no undo command; SettingsChanged
                        // is raised once, with no command, after the minor size is read.
                        this._majorTickFont = new FontSettings();
                        readOK = this._majorTickFont.FastRead(reader, log, o);
                    }

                    if (readOK)
                    {
                        // Assigned to the field; a stored size outside the valid range fails the
                        // read.
                        int minorSize = reader.ReadInt32();
                        if (minorSize != 0 && !FontHandler.IsValidFontSize(ref minorSize))
                        {
                            readOK = false;
                        }
                        else
                        {
                            this._minorTickFontSize = minorSize;
                            this.OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.Presentation, null));
                        }
                    }
                }
            }

            return readOK;
        }

        private void FastWriteContent(
            BinaryWriter writer,
            object whatToStore)
        {
            // A null whatToStore means everything is written; otherwise it must be a
            // GraphPartsToStore value, and the same object is passed on to each
            // FontSettings.FastWrite call.
            GraphPartsToStore storeFlags = GraphPartsToStore.All;
            if (whatToStore != null)
            {
                storeFlags = (GraphPartsToStore)whatToStore;
            }

            writer.Write((int)storeFlags);

            if ((storeFlags & GraphPartsToStore.Presentation) != 0)
            {
                // Each font is preceded by a bool telling whether it follows, which
                // FastReadContent checks before reading it.
                writer.Write(this._labelFont != null);
                if (this._labelFont != null)
                {
                    this._labelFont.FastWrite(writer, whatToStore);
                }

                writer.Write(this._majorTickFont != null);
                if (this._majorTickFont != null)
                {
                    this._majorTickFont.FastWrite(writer, whatToStore);
                }

                writer.Write(this.MinorTickFontSize);
            }
        }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte readHowManyBytes;
            int readHowManyBytesCount;

            // When PreRead returns false the content is not read, PostRead is not called and false
            // is returned; PostRead still runs when the content read fails.
            bool finishSerializing = helper.PreRead(out readHowManyBytes, out readHowManyBytesCount);
            if (finishSerializing)
            {
                finishSerializing = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return finishSerializing;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);
            helper.PreWrite();
            this.FastWriteContent(writer, o);
            helper.PostWrite();
        }

        #endregion

        /// <summary>
        /// Restores state from an undo memento stream by handing this object to
        /// GraphCommand.LoadMemento.
        /// </summary>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this);
        }

        public void OnPropertiesChanged()
        {
            if (this._mainGraph != null)
            {
                this._mainGraph.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Intended to be used internally. Don't clone to public.
        /// </summary>
        internal void CopyTo(AxesCommonSettings destination)
        {
            // Copies the fonts so the two objects do not share FontSettings instances; the event
            // is raised on the destination, not the source.
            destination._labelFont = new FontSettings(this._labelFont);
            destination._majorTickFont = new FontSettings(this._majorTickFont);
            destination._minorTickFontSize = this._minorTickFontSize;
            destination.OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Reposition, AxisPartChanged.Presentation, null));
        }

        private void OnSettingsChanged(LocalAxisEventArgs e)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null to invoke.
            EventHandler<LocalAxisEventArgs> hasToBeCalled = this.SettingsChanged;
            if (hasToBeCalled != null)
            {
                hasToBeCalled(this, e);
            }
        }

        private GraphCommandAutoStore StartChangeSettings([Localizable(false)] string propertyName)
        {
            // The previous memento is taken here, before the caller assigns the field, so undo can
            // restore the old value; the property name selects the undo text.
            GraphCommandAutoStore command = new GraphCommandAutoStore(this, GraphAction.AxesCommonSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious(this);
            return command;
        }

        private void CompleteChangeSettings(AxisAction action, AxisPartChanged partsChanged, GraphCommand command)
        {
            CheckParameter.ForNull(command, "command");
            // The new memento is stored before SettingsChanged fires, so the command holds both
            // states by the time handlers see it; a null command throws.
            command.StoreMementoNew(this);
            OnSettingsChanged(new LocalAxisEventArgs(action, partsChanged, command));
        }
        #endregion
    }
}
