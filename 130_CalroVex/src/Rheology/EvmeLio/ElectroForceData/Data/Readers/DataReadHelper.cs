/*
 * Shared guard checks that the block readers call before and during parsing. ValidateBlock runs
 * the block-type check first and the size check second, so a block of the wrong type reports its
 * type error even when it is also too short. Block-level failures raise ArgumentException naming
 * the block parameter, while stream-position and enum checks raise InvalidBlockException, so the
 * two kinds of failure surface as different exception types.
 */
using System;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class DataReadHelper
    {
        /// <summary>
        /// Shared by both type checks; {0} receives either a single type or the combined text "X or
        /// Y".
        /// </summary>
        private const string BlockErrorMessageFormat = "Invalid block type. Expected {0}, but found {1} instead.";

        /// <summary>
        /// Compares the bytes left after the current position, not the total length. Example: a
        /// 10-byte stream at position 6 with expectedBytes 8 leaves 4, so it throws and reports the
        /// position in hex as 0x6.
        /// </summary>
        public static void AssertMinimumBytes(int expectedBytes, string typeName, BinaryReader reader)
        {
            var stream = reader.BaseStream;
            var remainingBytes = stream.Length - stream.Position;
            if (remainingBytes < expectedBytes)
            {
                throw new InvalidBlockException(
                    $"Cannot read {typeName} at stream position 0x{stream.Position:X}. Expected at least {expectedBytes} bytes, found {remainingBytes} bytes.");
            }
        }

        /// <summary>
        /// Enum.IsDefined accepts only named values, so any unnamed integer fails here even though
        /// a plain cast to the enum would succeed.
        /// </summary>
        public static void AssertEnumDefined(Type enumType, int valueToCheck)
        {
            if (!Enum.IsDefined(enumType, valueToCheck))
            {
                throw new InvalidBlockException(
                    $"Cannot represent {valueToCheck} as a value of {enumType.Name}.");
            }
        }

        public static void ValidateBlock(EsgDataBlock block, EsgBlockType expectedBlockType, uint minimumSize)
        {
            AssertBlockType(block, expectedBlockType);
            AssertMinimumBlockSize(block, minimumSize);
        }

        /// <summary>
        /// Overload for block kinds that may arrive under either of two type codes; it passes if
        /// the block matches either one.
        /// </summary>
        public static void ValidateBlock(EsgDataBlock block, EsgBlockType expectedType1,
            EsgBlockType expectedType2, uint minimumSize)
        {
            AssertBlockTypes(block, expectedType1, expectedType2);
            AssertMinimumBlockSize(block, minimumSize);
        }

        public static void AssertBlockType(EsgDataBlock block, EsgBlockType expectedBlockType)
        {
            if (block.BlockType != expectedBlockType)
            {
                throw new ArgumentException(string.Format(BlockErrorMessageFormat, expectedBlockType,
                    block.BlockType), "block");
            }
        }

        public static void AssertBlockTypes(EsgDataBlock block, EsgBlockType expectedType1,
            EsgBlockType expectedType2)
        {
            if (block.BlockType != expectedType1 && block.BlockType != expectedType2)
            {
                var expectedType = $"{expectedType1} or {expectedType2}";
                throw new ArgumentException(string.Format(BlockErrorMessageFormat, expectedType,
                    block.BlockType), "block");
            }
        }

        /// <summary>
        /// Only a lower bound, so larger data passes. The int length and uint minimum are both
        /// promoted to long for the comparison, so no sign or overflow issue arises.
        /// </summary>
        public static void AssertMinimumBlockSize(EsgDataBlock block, uint minimumSize)
        {
            if (block.Data.Length < minimumSize)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Expected at least {0} bytes of data. Received {1} bytes.",
                        minimumSize, block.Data.Length));
            }
        }
    }
}
