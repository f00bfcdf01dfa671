namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// The gap settings of the AR instrument options; Clone and the scalar accessors come from IArBaseOptions.
    /// </summary>
    public interface IArGapOptions : IArBaseOptions
    {
    }
}
