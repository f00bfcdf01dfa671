/*
 * Extends the shared snapshot with the last float position. CopyToHelper here overloads rather
 * than overrides the base method, so these two values are restored only when it is called on this
 * type with a CacheHelperFloat.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class CachePersistSettingsFloat : CachePersistSettings
    {
        public CachePersistSettingsFloat(CacheHelperFloat cacheHelper) : base(cacheHelper)
        {
            this.LastXPositionFloat = cacheHelper.LastXPositionFloat;
            this.LastYPositionFloat = cacheHelper.LastYPositionFloat;
        }

        public float LastXPositionFloat { get; set; }

        public float LastYPositionFloat { get; set; }

        public void CopyToHelper(CacheHelperFloat helper)
        {
            base.CopyToHelper(helper);

            helper.LastXPositionFloat = this.LastXPositionFloat;
            helper.LastYPositionFloat = this.LastYPositionFloat;
        }
    }
}
