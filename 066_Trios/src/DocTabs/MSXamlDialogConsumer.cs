using Trios.Analysis;

namespace Trios.DocTabs
{
    /// <summary>
    /// <para>MS Xaml dialog handling</para>
    /// </summary>
    ///
    internal class MSXamlDialogConsumer
    {

        //*************************************************************************
        /// <summary>
        /// <para>Initialize the MS Xaml Dialog handler</para>
        /// </summary>
        ///
        /// <remarks>
        /// Nothing to do!
        /// </remarks>
        ///
        public MSXamlDialogConsumer()
        {
        }




    }//MSXamlDialogConsumer
}//Trios.DocTabs
