using CalroVex.Utils;

namespace Trios.DocumentManagers
{
    /// <summary>
    /// View types looked up in a document's views (AppDocBase.FindFirstView).
    /// </summary>
    internal static class ViewBlockType
    {
        public const int Graph = (int)AppViewType.Graph;
    }
}
