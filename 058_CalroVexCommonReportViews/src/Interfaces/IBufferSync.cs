/*
 * Syncs one text buffer from another; target comes before source.
 */
namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IBufferSync
    {
        void Sync(ICommonText target, ICommonText source);
    }
}
