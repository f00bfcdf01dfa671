namespace CalroVex.CommonComponents.Graph.Legend
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using General;
	using General.FastSerialization;
	using Variables;


	#region --- class LegendContentDefinition ---

    /// <summary>
    /// Defines the content of a legend. Also defines the <see cref="LegendTextMeasurer">measurement
    /// policies</see> used when sizing the legend.
    /// </summary>
    public class LegendContentDefinition : IVersionable, IVeryFastSerializable
    {
        /// <summary>The default value indicating whether extra legend text matches the color of the curve
        /// rather than a fixed legend text color</summary>
        private const bool DefaultMatchTextToCurveColor = false;

		/// <summary>
		/// The colour is held as TAColor so it can be written and read with the rest of the
		/// fast-serialized content.
		/// </summary>
		private TAColor _textColor;
        /// <summary>
        /// This list is stored as passed in, without a copy; the public getter hands out copies.
        /// </summary>
        private List<Guid> _automaticTextIds = new List<Guid>();
		private LegendEntryType _legendEntryType;
		private bool _matchTextToCurveColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendContentDefinition"/> class.
        /// </summary>
        public LegendContentDefinition(Color textColor, bool matchTextToCurveColor, List<Guid> automaticTextIds, LegendEntryType legendEntryType)
        {
            // Check parameter.
			CheckParameter.ForNull(automaticTextIds, "The automatic text ids must be sepcified");

	        // A null list is rejected above; the list itself is kept by reference, so the caller
	        // must not keep changing it.
	        _textColor = new TAColor(textColor);
            _matchTextToCurveColor = matchTextToCurveColor;
            _automaticTextIds = automaticTextIds;
            _legendEntryType = legendEntryType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendContentDefinition"/> class.
        /// </summary>
        public LegendContentDefinition()
            : this(Color.Black, DefaultMatchTextToCurveColor, new List<Guid>() { ScalarIds.GraphLegendFileName, ScalarIds.GraphLegendVariableName }, LegendEntryType.EveryCurve)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegendContentDefinition"/> class.
        /// </summary>
        /// <param name="source">Source of values to copy/clone.</param>
        public LegendContentDefinition(LegendContentDefinition source)
            : this(source._textColor.Color, source._matchTextToCurveColor, new List<Guid>(source._automaticTextIds), source._legendEntryType)
        {
        }

		#region --- properties ---

        /// <summary>
        /// Gets or sets the color to use when drawing legend text.
        /// </summary>
		[Browsable(false)] // hide from property grid - changes are handled by the legend item text editor only
        public Color LegendTextColor
        {
            get
            {
	            return _textColor.Color;
            }
            set
            {
				_textColor = new TAColor(value);
            }
        }

        /// <summary>
        /// Gets or sets the identifiers of curve parameters that should be used in the legend.
        /// </summary>
        [Browsable(false)]
        public List<Guid> AutomaticTextIds
        {
            // Returns a copy, so changes to the result do not reach the stored list; assign the
            // property to apply changes.
            get { return _automaticTextIds.ToList(); }
            set
            {
                // The list is stored as given, without copying and without removing duplicates.
                CheckParameter.ForNull(value, null);
                _automaticTextIds = value;
            }
        }

		/// <summary>
		/// Gets or sets the type of legend entries to use (e.g. each curve, always use first curve, etc.)
		/// </summary>
		[Browsable(false)]
		public LegendEntryType LegendEntryType
		{
			get { return _legendEntryType; }
			set { _legendEntryType = value; }
		}


		/// <summary>
		/// Gets or sets whether extra legend text (e.g. file path, procedure) and the text color should match the color of the curve rather
		/// than a fixed color (ignored if <see cref="LegendTextColor"/> returns white since in that case only the titles are colored).
		/// </summary>
		[Browsable(false)]
		public bool MatchTextToCurveColor
		{
			get { return _matchTextToCurveColor; }
			set { _matchTextToCurveColor = value; }
		}

		/// <summary>
		/// Removes any duplicate legend variable or file ids from the provided list of ids - the first occurrence of an id is allowed to pass but any subsequent
		/// occurrences are discarded/omitted.
		/// </summary>
		/// <param name="textIds">Any dupicates are removed from this legend id list</param>
		/// <returns>A list of ids without any duplicate ids</returns>
		public static List<Guid> RemoveDuplicateLegendIds(List<Guid> textIds)
		{
			// Order is kept and only first occurrences survive, for example [A, B, A, C] becomes
			// [A, B, C]. The check is linear, so the cost is quadratic in list length, which is
			// fine for short id lists.
			List<Guid> newIdList = new List<Guid>();
			foreach (Guid id in textIds)
			{
				if (!newIdList.Contains(id))
				{
					newIdList.Add(id);
				}
			}

			return newIdList;
		}

		#endregion --- properties ---

		/// <summary>
		/// Retreieves a string containing debugging information about this object
		/// </summary>
		/// <returns>A debugging string.</returns>
		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			// Only the id count is printed, not the ids, which keeps the debug string short.
			return "TextColor=" + _textColor.ToString() + ",AutomaticTextIds=" + _automaticTextIds.Count.ToString(CultureInfo.InvariantCulture) +
				",EntryType=" + _legendEntryType.ToString();
		}

		#region --- IVersionable, IVeryFastSerializable Implementations ---

		#region +++ IVeryFastSerializable Implementations +++

		/// <summary>
		/// Value returned from ObjectTypeId.
		/// </summary>
		private const short ObjectTypeIdValue = 8761;

		/// <summary>
		/// Gets type of object as a Guid.
		/// </summary>
		/// <value>Value that uniquely identifies this type of object.</value>
		public short ObjectTypeId
		{
			get
			{
				return ObjectTypeIdValue;
			}
		}

		/// <summary>
		/// Reads contents from reader rather than using de-serialization constructor.
		/// </summary>
		/// <param name="reader">BinaryReader being used to read the object.</param>
		/// <param name="log">Stores any informative diagnostic/debugging messages that about the read sequence - no
		/// success or failure notification is provided as a return code, instead check
		/// this log, but note that this parameter may be null - callers should check.</param>
        /// <param name="o">The object being read.</param>
		/// <returns>True if operation succeeded, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">reader is null.</exception>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
            // The layout must mirror FastWriteContent exactly: colour, count, 16-byte ids, entry
            // type as int32, then bool.
            bool success = _textColor.FastRead(reader, log, o);
			if (success)
			{
				// re-create the AutomaticTextIds list
				int id = reader.ReadInt32();
				// The count read from the stream is also the list's starting capacity, so a
				// corrupt or negative value throws here.
				_automaticTextIds = new List<Guid>(id);
				for (int i = 0; i < id; i++)
				{
					// Each id is 16 bytes, matching Guid.ToByteArray on write. A short read yields
					// fewer bytes and makes the Guid constructor throw.
					Guid automaticTextId = new Guid(reader.ReadBytes(16));
					_automaticTextIds.Add(automaticTextId);
				}
                // Duplicates in stored data are removed on load, keeping the first occurrence of
                // each id.
                _automaticTextIds = RemoveDuplicateLegendIds(_automaticTextIds);
			}

            if (success)
            {
                // The enum is read back from its int32 value without checking it, so an unknown
                // value loads as it is.
                _legendEntryType = (LegendEntryType)reader.ReadInt32();
				_matchTextToCurveColor = reader.ReadBoolean();
            }
            else
            {
				// In serialization data which didn't contain these properties (e.g. previous legend serialization versions) initialize to default
                _legendEntryType = LegendEntryType.EveryCurve;
                // Defaults are applied only when the colour read fails; otherwise both fields are
                // always read from the stream.
                _matchTextToCurveColor = LegendContentDefinition.DefaultMatchTextToCurveColor;
            }

			// A false result is passed on to the caller, and details may go to the log, which can
			// be null.
			return success;
		}

		/// <summary>
		/// Writes contents to reader rather than using serialization.
		/// </summary>
		/// <param name="writer">BinaryWriter being used to write the object.</param>
        /// <param name="o">The object being written.</param>
		/// <exception cref="ArgumentNullException">writer is null.</exception>
        private void FastWriteContent(BinaryWriter writer, object o)
		{
            _textColor.FastWrite(writer, o);

			// serialize the AutomaticTextIds list
			writer.Write(_automaticTextIds.Count);
			
			foreach (Guid textId in _automaticTextIds)
			{
				writer.Write(textId.ToByteArray());
			}
			
			writer.Write((int)_legendEntryType);
			writer.Write(_matchTextToCurveColor);
		}

		#endregion +++ IVeryFastSerializable Implementations +++

		#region +++ IVersionable Implementations +++

		/// <summary>
		/// Gets the version.
		/// </summary>
        /// <remarks>
        /// Change Notes:
        /// Legend 3 added support for MatchTextToCurveColor. This feature is now directly stored in the legend content definition rather than in Visibility.
        /// </remarks>
		/// <value>The version.</value>
		[Browsable(false)]
		public byte Version
		{
			// The version written with the content; FastRead passes it to the helper that checks
			// the stored version.
			get
			{
				// version 1 Aug 15, 2006.
				return 1;
			}
		}

		/// <summary>
		/// Reads an object's persistent state from the given reader.
		/// </summary>
		/// <param name="reader">BinaryReader being used to read the object.</param>
        /// <param name="log">Stores any informative diagnostic/debugging messages that about the read sequence - no
        /// success or failure notification is provided as a return code, instead check
        /// this log, but note that this parameter may be null - callers should check.</param>
        /// <param name="o">The object being read.</param>
		/// <returns>True if operation succeeded, false otherwise.</returns>
		/// <exception cref="ArgumentNullException">reader is null.</exception>
		/// <exception cref="NotSupportedException">Serialized data is too new.</exception>
		/// <exception cref="NotSupportedException">Serialized data contains wrong type of object.</exception>
		/// <exception cref="EndOfStreamException">Error encountered reading data from the file system.</exception>
		/// <exception cref="IOException">Error encountered reading data from the file system.</exception>
        /// <exception cref="ObjectDisposedException">reader has been disposed.</exception>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Wrap read in exception handling.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(this.ObjectTypeId, Version, reader, log, this);
			byte runtimeVersion;
			int serializedBytes;
			// The helper checks the type id and version before any content is read; on failure the
			// content is left untouched.
			bool success = helper.PreRead(out runtimeVersion, out serializedBytes);
			
			if (success)
			{
				// Read object's data.
				success = FastReadContent(reader, log, o);

				// PostRead runs only after a successful PreRead and follows the content read.
				helper.PostRead();
			}

			return success;
		}

		/// <summary>
		/// Writes the object graph to the given writer using fast serialization techniques.
		/// </summary>
		/// <param name="writer">Object to write to.</param>
        /// <param name="o">The object being written.</param>
		/// <exception cref="ArgumentNullException">writer is null.</exception>
		/// <exception cref="IOException">Failed to write to disk.</exception>
		/// <exception cref="ArgumentException">Backstop for property that is too long.</exception>
        /// <exception cref="ObjectDisposedException">writer has been disposed.</exception>
        public void FastWrite(BinaryWriter writer, object o)
		{
			// The write helper frames the content with this type id and version; PreWrite and
			// PostWrite must surround FastWriteContent in this order.
			FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(this.ObjectTypeId, this.Version, writer);
			
			helper.PreWrite();
            FastWriteContent(writer, o);
			helper.PostWrite();
		}

		#endregion +++ IVersionable Implementations +++

		#endregion --- IVersionable, IVeryFastSerializable Implementations ---

    }
    #endregion --- class LegendContentDefinition ---
}
