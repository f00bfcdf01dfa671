/*
 * Contract with paired, argument-free Subscribe and Unsubscribe calls.
 */
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events
{
    public interface ILs1EventHubSubscriber
    {
        void Subscribe();
        void Unsubscribe();
    }
}
