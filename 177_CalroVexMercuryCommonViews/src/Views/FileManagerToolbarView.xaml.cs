/*
 * Code-behind for a toolbar whose load button lets the user pick a sequence file and hands it to
 * the model. The handler logs the press and shows an open-file dialog filtered to sequence and
 * scheduled-sequence files, starting in the shared instrument Sequences folder. On confirmation it
 * logs the file and starts loading it, with a status chosen from the current FilterType.
 */
using System.Windows;
using Microsoft.Win32;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    // ReSharper disable once UnusedType.Global
    internal partial class FileManagerToolbarView:View<IFileManagerToolbarViewModel>
    {
        public FileManagerToolbarView()
        {
            InitializeComponent();
        }

        private void OnLoadButton(object sender, RoutedEventArgs e)
        {
            this.ViewModel.NotificationService.LogDebugButtonPressMessage("Load Sequence pressed from file manager toolbar");

            var dialog = new OpenFileDialog();
            dialog.DefaultExt = ".tseq";
            dialog.Filter = $"{CalroVex.ThermalResources.Properties.Resources.SequenceFiles} (.tseq)|*.tseq|" +
                            $"{CalroVex.ThermalResources.Properties.Resources.ScheduledSequenceFiles} (.tsseq)|*{SchedulingService.SchedulingTestSequenceExtension}";
            // The folder is AllUsersInstrumentPath followed by "\Sequences".
            dialog.InitialDirectory = $"{this.ViewModel.ApplicationService.AllUsersInstrumentPath}\\Sequences";

            var result = dialog.ShowDialog();
            // ShowDialog returns bool?, so cancel (false) and null both skip the load.
            if (result.GetValueOrDefault())
            {
                 this.ViewModel.NotificationService.LogDebugMessage("Sequence loaded into " + this.ViewModel.Model.FilterType + " from the File manager. File: " + dialog.FileName);
                // The Schedule filter loads with status None, and every other filter loads with
                // Running. LoadSequenceAsync is started without being awaited.
                if (this.ViewModel.Model.FilterType == FilterType.Schedule)
                {
                    this.ViewModel.Model.LoadSequenceAsync(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.None, dialog.FileName);
                }
                else
                {
                    this.ViewModel.Model.LoadSequenceAsync(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Running, dialog.FileName);
                }
            }
        }
    }
}
