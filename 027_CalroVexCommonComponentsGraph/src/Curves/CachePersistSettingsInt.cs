/*
 * Adds the last int position to the shared snapshot. Its CopyToHelper is an overload, not an
 * override, so these two values come back only when it is called through this type with a
 * CacheHelperInt.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class CachePersistSettingsInt : CachePersistSettings
    {
        public CachePersistSettingsInt(CacheHelperInt cacheHelper) : base(cacheHelper)
        {
            this.LastXPositionInt = cacheHelper.LastXPositionInt;
            this.LastYPositionInt = cacheHelper.LastYPositionInt;
        }

        public int LastXPositionInt { get; set; }

        public int LastYPositionInt { get; set; }

        public void CopyToHelper(CacheHelperInt helper)
        {
            base.CopyToHelper(helper);

            helper.LastXPositionInt = this.LastXPositionInt;
            helper.LastYPositionInt = this.LastYPositionInt;
        }
    }
}
