
namespace Trios.DocTabs
{
    /// <summary>
    /// <para>MS Batching Xaml dialog handling</para>
    /// </summary>
    ///
    internal class MSBatchingXamlDialogConsumer
    {
        //*************************************************************************
        /// <summary>
        /// <para>Initialize the MS Batching Xaml Dialog handler</para>
        /// </summary>
        ///
        /// <remarks>
        /// Nothing to do!
        /// </remarks>
        ///
        public MSBatchingXamlDialogConsumer()
        {
        }


    }//class MSBatchingXamlDialogConsumer
}//namespace Trios.DocTabs
