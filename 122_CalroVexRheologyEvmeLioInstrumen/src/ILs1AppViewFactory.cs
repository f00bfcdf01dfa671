using CalroVex.Utils;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Creates the LS1 document views and the tool windows the LS1 instrument provides.
    /// </summary>
    public interface ILs1AppViewFactory : IAppViewFactory, IToolWindowProvider
    {
    }
}
