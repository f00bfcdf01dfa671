/*
 * Names the command batching modes, in order: None, Batch, then BatchAndReduce.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    public enum AgilentBatchCommandType
    {
        None,
        Batch,
        BatchAndReduce
    }
}
