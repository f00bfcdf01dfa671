using System.Windows;

namespace CalroVex.AppCommonViews {
    /// <summary>
    /// Interaction logic for AppCommonViews.xaml
    /// </summary>
    public partial class AppCommonViews : ResourceDictionary {
        public AppCommonViews() {
            InitializeComponent();
        }
    }
}
