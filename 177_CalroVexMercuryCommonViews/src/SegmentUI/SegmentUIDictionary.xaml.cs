/*
 * Code-behind of a resource dictionary; its constructor only loads the dictionary's XAML.
 */
namespace CalroVex.MercuryCommonViews.SegmentUI
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for SegmentUIDictionary.xaml
    /// </summary>
    public partial class SegmentUIDictionary : ResourceDictionary
    {
        public SegmentUIDictionary()
        {
            InitializeComponent();
        }
    }
}
