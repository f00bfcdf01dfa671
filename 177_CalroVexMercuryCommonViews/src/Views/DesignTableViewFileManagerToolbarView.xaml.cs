/*
 * Lets the user pick a .tseq sequence file and hands it to the model for loading.
 */
#region Using Directives

using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
#endregion

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for DesignTableViewFileManagerToolbarView.xaml
    /// </summary>
    internal partial class DesignTableViewFileManagerToolbarView
    {
        public DesignTableViewFileManagerToolbarView()
        {
            this.InitializeComponent();
        }

        private void OnLoadButton(object sender, RoutedEventArgs e)
        {

            // DefaultExt adds .tseq to a typed file name that has no extension.
            var editFiles = new OpenFileDialog {DefaultExt = ".tseq", Filter = "Sequence Files (.tseq)|*.tseq" };

            if (editFiles.ShowDialog() == true)
            {

                    // The debug message is logged for any chosen file whatever the filter type,
                    // but loading only happens when the model's FilterType is Sequence, using
                    // MercuryTestStatus.Invalid and the chosen path; cancelling the dialog does
                    // nothing.
                    ViewModel.NotificationService.LogDebugMessage(
                        "Sequence loaded into " + ViewModel.Model.FilterType +
                        " from the File manager. File: " + editFiles.FileName);

                    if (ViewModel.Model.FilterType == FilterType.Sequence)
                        ViewModel.Model.LoadSequenceAsync(MercuryTestStatus.Invalid, editFiles.FileName);
            }
        }

    }
}
