/*
 * Module entry point whose Initialize override performs no setup.
 */
#region

using Prism.Modularity;

#endregion

namespace CalroVex.InstrumentJalraRix
{
    internal class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize()
        {
        }
    }
}
