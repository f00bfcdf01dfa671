/*
 * Enumerates the kinds of token the decoders report, stored as a byte.
 */
namespace Immutable2.Encoding.EDN
{

    public enum TokenType : byte
    {
        /// <summary>
        /// None is 0, the default(TokenType) value, so an unassigned TokenType reads as None.
        /// </summary>
        None = 0,
        Nil = 1,
        Char = 2,
        Boolean = 3,
        String = 4,
        Integer = 5,
        BigInteger = 6,
        BigDecimal = 7,
        FloatingPoint = 8,
        Symbol = 9,
        Keyword = 10,
        /// <summary>
        /// Each Begin value is immediately followed by its End value.
        /// </summary>
        DictionaryBegin = 11,
        DictionaryEnd = 12,
        ListBegin = 13,
        ListEnd = 14,
        SetBegin = 15,
        SetEnd = 16,
        LinkedListBegin = 17,
        LinkedListEnd = 18,
        TaggedElementTag = 19,
        Comment = 20,
        Discard = 21
    }

}
