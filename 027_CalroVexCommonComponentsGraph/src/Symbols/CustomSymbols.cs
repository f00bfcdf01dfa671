/*
 * Holds a fixed list of twenty non-negative symbol codes plus a font, and reads and writes them
 * for project and graph templates. A new instance starts from preset codes and a WingDings font at
 * size 11; the second constructor checks the length, each code and the font before taking them.
 * Write hands FastWriteContent to Functions.WriteObject, which emits each code as its own child
 * entity linked to the parent, then the font as another entity. Read goes through
 * FastSerializationReadHelper2: PreRead, then FastReadContent reading the count, the codes in
 * order and the font, then PostRead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.CommonComponents.Graph.Symbols
{
    /// <summary>
    /// This class adds methods for reading and writing to and from the project and 
    /// graph templates.
    /// </summary>
    public class CustomSymbols : IWritable, ILegacyFormatReadable, IVersionable
    {
        #region Public Constants

        /// <summary>
        /// The constructor rejects any symbol array whose length differs from this count.
        /// </summary>
        public const int CustomSymbolListLength = 20;

        #endregion

        #region Fields

        /// <summary>
        /// Exposed through Version and passed to both the write function and the read helper.
        /// </summary>
        private const int SerializationVersion = 1;

        /// <summary>
        /// Used as-is by the parameterless constructor; its length matches CustomSymbolListLength.
        /// </summary>
        private readonly Int32 [] _symbols = new Int32[20] {108, 112, 170, 163, 110, 178, 174, 172, 82, 117, 251, 176, 171, 122, 216,
            93, 215, 118, 175, 105
        };

        private FontSettings _font = new FontSettings("WingDings", 11f);

        #endregion Fields

        #region Constructor

        public CustomSymbols()
        {
        }

        public CustomSymbols(Int32[] symbols, FontSettings font)
        {
            // All checks run before any field is assigned, so a failing argument leaves the
            // defaults unset and no instance is returned.
            CheckParameter.ForNull(symbols);

            if (symbols.Length != CustomSymbolListLength)
            {
                throw new ArgumentOutOfRangeException("symbols", symbols.Length,
                    string.Format(Resources.SymbolFailure, "The symbols array must contain 20 entries."));
            }

            foreach( Int32 sym in symbols )
            {
                // Zero is accepted; only negative codes throw.
                CheckParameter.ForMinimum(sym, 0);
            }

            CheckParameter.ForNull(font);

            _symbols = symbols;
            // The font is taken through the FontSettings copy constructor.
            _font = new FontSettings(font);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the length of the symbol array
        /// </summary>
        public Int32 Length
        {
            get
            {
                return _symbols.Length;
            }
        }

        /// <summary>
        /// Gets and sets a custom symbol
        /// </summary>
        public Int32 this[int index]
        {
            get
            {
                // Valid indexes run from 0 to Length - 1, which is 0 to 19 for a full list.
                CheckParameter.ForOutOfRange(index, 0, _symbols.Length - 1);

                return _symbols[index];
            }
            set
            {
                CheckParameter.ForOutOfRange(index, 0, _symbols.Length - 1);
                // Same non-negative rule the constructor applies to each code.
                CheckParameter.ForMinimum(value, 0);
                
                _symbols[index] = value;
            }
        }

        /// <summary>
        /// Gets and sets the font for the custom symbols
        /// </summary>
        public FontSettings Font
        {
            get
            {
                return _font;
            }
            set
            {
                // Null is rejected; the given object is stored directly.
                CheckParameter.ForNull(value);
                _font = value;
            }
        }

        /// <summary>
        /// Gets a copy of the custom symbols array
        /// </summary>
        public Int32[] Symbols
        {
            get
            {
                // Callers get a separate array, so editing it leaves this instance unchanged; the
                // indexer is the way to change a stored code.
                var arryCopy = new Int32[_symbols.Length];
                _symbols.CopyTo(arryCopy, 0);
                return arryCopy;
            }
        }

        #endregion

        #region Methods

        #region ToString

        /// <summary>
        /// Creates and retrieves a string to represent the custom symbols.
        /// </summary>
        /// <returns>A string that can represent the custom symbols.</returns>
        [Localizable( false )]
        public override string ToString()
        {
            var builder = new StringBuilder();
            // With codes 1 and 2 the result would read "{Symbols={1;2;,Font=...}", with a
            // semicolon after every code including the last.
            builder.Append( "{Symbols={" );
            for(var i = 0; i < _symbols.Length; ++i)
            {
                builder.Append( _symbols[i].ToString( CultureInfo.CurrentCulture ) );
                builder.Append( ";" );
            }
            builder.Append( ",Font=" );
            builder.Append( _font );
            builder.Append( "}" );
            return builder.ToString();
        }

        #endregion

        public CustomSymbols Clone()
        {
            // Goes through the validating constructor, so the length, code and font checks run
            // again.
            return new CustomSymbols(_symbols, _font);
        }

        #region IFastSerializeable Members with legacy read

        #region Serialization Access Methods

        public short ObjectTypeId
        {
            // Identifies this record type to the write function and the read helper.
            get { return 8719; }
        }

        #region Read Content

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The count comes from the stream rather than being assumed: with 22 entries, indexes
            // 20 and 21 are read and dropped to keep the stream aligned, and with fewer than 20,
            // the remaining codes keep their current values.
            bool retVal = true;

            // Read the size
            Int32 size = reader.ReadInt32();

            // Create symbols
            for (int i = 0; i < size; i++)
            {
                Int32 symbol = reader.ReadInt32();
                if (i < _symbols.Length)
                {
                    _symbols[i] = symbol;
                }
            }

            // Read the font
            retVal = _font.Read(reader, log, o);

            return retVal;
        }

        #endregion

        #region Write Content

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var symbols = _symbols;

            // Write the size of the symbols array
            int size = symbols.Length;
            // The count goes only to the legacy format, where FastReadContent reads it back first.
            writer.WriteLegacyFormatOnly(size);

            for (var i = 0; i < size; ++i)
            {
                // Each symbol gets its own child entity holding its code and position.
                var childSymbol = writer.GetNextEntityId();

                writer.WriteField(childSymbol, Fields.SymbolId,
                    symbols[i], TargetFormatFlags.NonLegacyFormatOnly | TargetFormatFlags.LegacyFormatOnly);

                // The position is written only to the entity/attribute/value format; the legacy
                // format reads the symbols back by their order.
                writer.WriteField(childSymbol, Fields.PositionInParent,
                    i, TargetFormatFlags.NonLegacyOnly);

                // The parent records one link per child.
                writer.WriteField(entityId, Fields.SymbolValueEntityId,
                    childSymbol);
            }

            // The font entity's id is stored on the parent under the Font field.
            EntityId? fontEntityId = _font.Write(writer, context, null, null);
            writer.WriteField(entityId, Fields.Font, fontEntityId);
        }

        #endregion

        /// <summary>
        /// Read data from previous version of encapsulation format files
        /// Reads previous versions of CustomSymbols
        /// </summary>
        /// <param name="reader">The binary reader stream.</param>
        /// <param name="log"></param>
        /// <param name="o"></param>
        /// <returns>True if the read succeeds.</returns>
        public virtual bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            // Built with this type's id and version so the helper can check the record header.
            var srh = new FastSerializationReadHelper2( ObjectTypeId, Version, reader,
                log, this);

            byte version;
            int size;

            // If PreRead fails, neither the content nor PostRead runs and false is returned.
            var retVal = srh.PreRead(out version, out size);

            if (retVal)
            {
                retVal = FastReadContent(reader, log, o);

                srh.PostRead();
            }

            return retVal;
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // Returns the entity id produced by Functions.WriteObject, which calls
            // FastWriteContent for the body.
            return Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, FastWriteContent);
        }

        #endregion

        public byte Version
        {
            get { return SerializationVersion; }
        }

        #endregion IFastSerializeable Members with legacy read


        #endregion Methods
    }
}
