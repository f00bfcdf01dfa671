using System.Linq;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    /// <summary>
    /// ObjectTypeId values to serialization elements for Electro Force.
    /// </summary>
    public enum ObjectTypeIds : short
    {
        /// <summary>
        /// A results file.
        /// </summary>
        ResultsFileELF = 11393,

        /// <summary>
        /// A details element on an Electro Force results file
        /// (a geometry object with its scalar pool).
        /// </summary>
        Geometry = 11394,

        /// <summary>
        /// A details element on an Electro Force results file
        /// (a sample object with its scalar pool).
        /// </summary>
        Sample = 11395,

        /// <summary>
        /// A results file that was imported from a .tri file (may be DMA/Electro Force).
        /// </summary>
        ResultsFileELFImport = 11396,

        /// <summary>
        /// A results file that was created by EsgImpl stuff
        /// </summary>
        ResultsFileEsg = 11397
    }
}
