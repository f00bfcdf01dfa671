using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    /// <summary>
    /// Implementations take the whole block sequence and return the data gathered from it.
    /// </summary>
    public interface IEsgFileBuilder
    {
        /// <summary>
        /// Reads an ESG data stream format in its entirety and fills in the resulting
        /// <see cref="EsgData"/> object.
        /// </summary>
        /// <returns>Fully processed data from an ESG data file.</returns>
        EsgData ReadData(System.Collections.Generic.IEnumerable<EsgDataBlock> blocks);
    }
}
