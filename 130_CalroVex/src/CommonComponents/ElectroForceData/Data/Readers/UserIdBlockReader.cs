using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    public static class UserIdBlockReader
    {
        public static string Read(EsgDataBlock block)
        {
            DataReadHelper.AssertBlockType(block, EsgBlockType.UserId);

            var buffer = block.Data;

            // An empty payload gives an empty id without indexing the last byte.
            if (buffer.Length == 0)
            {
                return string.Empty;
            }

            // Only a single trailing zero byte is dropped; zero bytes elsewhere stay in the
            // string.
            var hasNullTerminator = buffer[buffer.Length - 1] == 0;
            // Each byte maps to the char with the same code (0 to 255); no text encoding is
            // applied.
            var chars = buffer.Select(x => (char)x);

            return new string(hasNullTerminator ? chars.Take(buffer.Length - 1).ToArray() : chars.ToArray());
        }
    }
}
