using CalroVex.Utils;

namespace Trios.Bqr
{
    /// <summary>The BQR method app's view type.</summary>
    public static class BqrMethodApp
    {
        /// <summary>The one tab type the BQR method app shows.</summary>
        public const AppViewType BqrTabType = AppViewType.BqrMethod;
    }
}
