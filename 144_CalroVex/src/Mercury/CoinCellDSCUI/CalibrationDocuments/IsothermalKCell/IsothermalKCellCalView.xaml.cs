namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    using System;
    using System.Windows.Controls;
    using Utils;

    /// <summary>
    /// Interaction logic for IsothermalKCellCalView.xaml
    /// </summary>
    public partial class IsothermalKCellCalView : UserControl, IDisposable
    {

        // ReSharper disable once InconsistentNaming
        public IsothermalKCellCalViewModel ViewModel { get; private set; }
        public IsothermalKCellCalView(IAppDoc doc)
        {
            InitializeComponent();
            // create a view model object to interact with document
            this.ViewModel = new IsothermalKCellCalViewModel(doc);
            this.DataContext = this.ViewModel;
        }

        public void Dispose()
        {
            // Clearing both references drops the bindings to the view model; nothing else is
            // released.
            this.ViewModel = null;
            this.DataContext = null;
        }
    }
}
