using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using System.Text;
using System.Globalization;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Symbols
{
    /// <summary>
    /// Wrapper for array of twenty symbols (ints) and a font
    /// </summary>
    internal class CustomSymbols : IVeryFastSerializable, IVersionable
    {
        #region Class members

        public const int CustomSymbolListLength = 20;

        /// <summary>
        /// The array must always contain 20 ints
        /// </summary>
        private readonly int[] _symbols =
        {
             108, 112, 170, 163, 110, 178, 174, 172, 82, 117, 251, 176, 171, 122, 216, 93, 215, 118, 175, 105
        };

        #endregion

        #region Class constructors

        /// <summary>
        /// Default CTor
        /// </summary>
        public CustomSymbols()
        {
        }

        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="symbols"></param>
        /// <param name="font"></param>
        public CustomSymbols(int[] symbols, FontSettings font)
        {
            CheckParameter.ForNull(symbols, null);
            // Exactly twenty entries are required so indexing and serialization always see a
            // fixed-size list.
            if (symbols.Length != CustomSymbolListLength)
                throw new ArgumentOutOfRangeException(nameof(symbols), symbols.Length,
                                                      string.Format(Resources.SymbolFailure,
                                                                    "The symbols array must contain 20 entries."));

            // Every symbol must be zero or greater; the same rule is enforced by the indexer
            // setter.
            foreach (int s in symbols)
                CheckParameter.ForMinimum(s, 0, null);

            

            CheckParameter.ForNull(font, null);

            // The caller's array is kept by reference, not copied, so later changes to it by the
            // caller alter this instance.
            _symbols = symbols;
            // The font, unlike the array, is copied, so the caller's settings object is not
            // shared.
            _font    = new FontSettings(font);
        }

        #endregion

        #region Class Properties

        /// <summary>
        /// Get the length of the array of symbols
        /// </summary>
        public int Length { get { return _symbols.Length; } }

        /// <summary>
        /// Indexer of the symbol array.
        /// NOTE: Exception (ArgumentOutOfRange) thrown when index
        /// is out of range
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Symbol</returns>
        public int this[int index]
        {
            get
            {
                CheckParameter.ForOutOfRange(index, 0, _symbols.Length - 1, null);
                return _symbols[index];
            }

            set
            {
                CheckParameter.ForOutOfRange(index, 0, _symbols.Length - 1, null);

                CheckParameter.ForMinimum(value, 0, null);

                _symbols[index] = value;
            }
        }

        private FontSettings _font = new FontSettings("WingDings", 11);

        /// <summary>
        /// Font.
        /// </summary>
        public FontSettings Font
        {
            get { return _font; }
            set
            {
                CheckParameter.ForNull(value, null);

                // The value is stored by reference, unlike the constructor, which copies the font.
                _font = value;
            }
        }

        /// <summary>
        /// Returns a copy of the internal array
        /// </summary>
        public int[] Symbols
        {
            get
            {
                // A copy is returned so callers cannot bypass the range and minimum checks of the
                // indexer.
                int[] retval = new int[_symbols.Length];
                _symbols.CopyTo(retval, 0);
                return retval;
            }
        }

        #endregion

        #region Class Methods

        /// <summary>
        /// String representation of this instance
        /// </summary>
        /// <returns>A user-readable description of object state</returns>
        [Localizable(false)]
        public override string ToString()
        {
            StringBuilder bld = new StringBuilder();

            bld.Append("{Symbols={");
            // Each value is followed by a semicolon, so the list ends with one, e.g.
            // "{Symbols={108;112;...;105;,Font=...}".
            for (int n = 0; n < _symbols.Length; n++)
            {
                bld.Append(_symbols[n].ToString(CultureInfo.CurrentCulture));
                bld.Append(";");
            }
            bld.Append(",Font=");
            bld.Append(_font);
            bld.Append("}");

            return bld.ToString();
        }

        /// <summary>
        /// Deep copy
        /// </summary>
        /// <returns>A copy of this object</returns>
        public CustomSymbols Clone()
        {
            // Symbols already yields a fresh array, and the constructor copies the font, so the
            // clone shares no state with this instance.
            return new CustomSymbols(Symbols, _font);
        }

        /// <summary>
        /// See comments in FastSerializationHelpers.cs
        /// </summary>
        public short ObjectTypeId { get { return 0x220F; } }

        /// <summary>
        /// Helper - read class state from reading strategy object
        /// </summary>
        /// <param name="reader">Reader strategy</param>
        /// <param name="log">Logging strategy</param>
        /// <param name="o">IVersion object with the version indication</param>
        /// <returns>True if ok</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The stored count is trusted as written: entries past the twentieth are read and
            // discarded so the stream stays aligned for the font that follows, and a shorter list
            // leaves the remaining entries at their current values.
            int length = reader.ReadInt32();

            for (int i = 0; i < length; i++)
            {
                int symbol = reader.ReadInt32();
                if (i < _symbols.Length)
                    _symbols[i] = symbol;
            }

            // The font is read in place into the existing settings object, after the symbol list,
            // matching the order FastWriteContent writes.
            return _font.FastRead(reader, log, o);
        }

        /// <summary>
        /// Helper - write class state onto writing strategy
        /// </summary>
        /// <param name="writer">Writer strategy</param>
        /// <param name="o">IVersion object with the version indication</param>
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            // The count is written ahead of the values so a reader can consume exactly as many
            // entries as were saved, even if the list length ever differs.
            writer.Write(_symbols.Length);

            foreach (int symbol in _symbols)
                writer.Write(symbol);

            _font.FastWrite(writer, o);
        }

        /// <summary>
        /// See comments in IFastSerializable
        /// </summary>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper checks the type id and version header; content is only read when PreRead
            // succeeds, and PostRead then finishes the record framing.
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte version;
            int length;
            bool retVal = helper.PreRead(out version, out length);
            if (retVal)
            {
                retVal = FastReadContent(reader, log, o);
                helper.PostRead();
            }

            return retVal;
        }

        /// <summary>
        /// See comments in IFastSerializable
        /// </summary>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);

            // Header, content and trailer must be written in this order to match what FastRead
            // expects.
            helper.PreWrite();
            FastWriteContent(writer, o);
            helper.PostWrite();
        }

        /// <summary>
        /// See comments in IFastSerializable
        /// </summary>
        private const Int32 SerializationVersion = 1;

        /// <summary>
        /// See comments in IFastSerializable
        /// </summary>
        public byte Version { get { return SerializationVersion; } }

        #endregion
    }
}
