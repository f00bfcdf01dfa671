using Microsoft.Win32;
using CalroVex.Common.General.ModalDialogSentinel.WPF;
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for TmaFormView.xaml
    /// </summary>
    internal partial class TmaFormView : View<ITmaFormViewModel>
    {
        /// <summary>
        /// Loaded can fire again when the view is re-added to the visual tree. This flag keeps the
        /// validation refresh to the first load only.
        /// </summary>
        private bool _seenOnce;

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaFormView"/> class.
        /// </summary>
        public TmaFormView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //This method forces the Down Probe radio button to display the correct value.
            //If this section is removed, then the Up Probe radio button will always display
            var context = DataContext;
            // Clearing and then restoring the same DataContext makes every binding re-evaluate,
            // which refreshes the probe radio buttons.
            DataContext = null;
            DataContext = context;
        }

        private void OnLoadButton(object sender, RoutedEventArgs e)
        {
            var dlgWrapper = WPFDialogWrapper.CreateFromFileDialog<OpenFileDialog>(new OpenFileDialog());
            (bool? result, string filename) = dlgWrapper.ShowDialog(dlg =>
            {
                dlg.DefaultExt = @".tprc";
                dlg.Filter = @"Procedure Files (.tprc)|*.tprc";
            }, (_, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViews_ModalDialogDefaultResultProvider>().TmaViews_Views_TmaFormView_PromptOpenFileDialogOnLoadButton());

            // The result is nullable. Only true loads the file, so false or null leaves the
            // current procedure untouched.
            if (result == true)
                ViewModel.Model.LoadProcedure(filename);
        }

        private void OnSaveButton(object sender, RoutedEventArgs e)
        {
            (bool? result, string filename) = WPFDialogWrapper.CreateFromFileDialog<SaveFileDialog>(new SaveFileDialog())
                .ShowDialog(dlg =>
                {
                    // This is the suggested name. The .tprc extension comes from DefaultExt when
                    // the user types no extension.
                    dlg.FileName = @"Procedure";
                    dlg.DefaultExt = @".tprc";
                    dlg.Filter = @"Procedure files (.tprc)|*.tprc";
                }, (_, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_Tma_TmaViews_ModalDialogDefaultResultProvider>().TmaViews_Views_TmaFormView_PromptSaveFileDialogOnSaveButton());

            // Only true saves, so a cancelled dialog writes nothing.
            if (result == true)
                ViewModel.Model.SaveProcedure(filename);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            //We want this performed only once after the view is loaded for the first time.
            if (_seenOnce) return;
            _seenOnce = true;

            //The Current may not be initialized at the time this form is constructed.
            if (ViewModel.Model.Current != null)
                ViewModel.Model.Current.RefreshValidationFlags();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // ViewModel can still be null if the selector raises a selection change before the
            // view model is attached.
            ViewModel?.Model.NotifyCurrent();
        }
    }
}
