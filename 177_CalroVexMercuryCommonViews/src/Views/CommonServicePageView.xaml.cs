/*
 * Handles button and tab events on a service page, and each handler reaches into its view model's
 * services. It refreshes a tab's data when that tab control changes selection, pushes a chosen
 * number of timed debug messages to measure logging, and clears user calibration sets and the
 * procedure. It also exports every signal of the current instrument type to a CSV file. The
 * handlers share no state of their own; everything they read or change lives on ViewModel and its
 * Model.
 */
#region Using Directives
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

#endregion

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for CommonServicePageView.xaml
    /// </summary>
    public partial class CommonServicePageView
    {
        public CommonServicePageView()
        {
            InitializeComponent();
        }

        private void TabSelectionChangedEvent(object sender, RoutedEventArgs args)
        {
            // Will capture events from all child UIElements
            if (args.OriginalSource != GDMTab) return;
            
                // Only selection changes raised by GDMTab itself get past the check above, and the
                // refresh receives the currently selected tab index.
                ViewModel.RefreshGDM(ViewModel.SelectedTabIndex);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Empty or non-numeric text pushes nothing, and a zero or negative count pushes
            // no test messages at all.
            int count;
            if (!int.TryParse(LogMessagesNumberTextBox.Text, out count)) return;
            // The start time is taken before the opening message is logged, so the reported
            // elapsed time covers that message as well as the loop.
            var dt = DateTime.Now;
            ViewModel.Model.Log.Debug("About to push log messages for testing: " + DateTime.Now.ToString("HH:mm:ss.fff"));
            // For example, a count of 3 logs messages numbered 0, 1 and 2, each stamped with its
            // own time.
            for (int i = 0; i < count; i++)
                {
                   ViewModel.Model.Log.Debug("TESTING LOG MESSAGES:::NUMBER =  " + i + " Time: " + DateTime.Now.ToString("HH:mm:ss.fff"));
                }
            var elapsed = (DateTime.Now - dt);
            ViewModel.Model.Log.Debug("Done pushing log messages for testing: Elapsed Time = " + elapsed.TotalMilliseconds + " ms");
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Assigning a new empty list drops all user calibration sets held by the service; the
            // notice then shows whenever the list reads back as empty.
            ViewModel.CalibrationService.UserCalibrationSets = new List<ICalSet>();
            if (ViewModel.CalibrationService.UserCalibrationSets.Count == 0)
            {
                TAMessageBox.Show("User Cal Sets Cleared: Warning, if you save a new set the file will be cleared as well", "Cal Set", System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }

        private void ButtonBase_OnClick2(object sender, RoutedEventArgs e)
        {
            // Clears the procedure held by the model's Cortex; the handler asks for no
            // confirmation first.
            ViewModel.Model.Cortex.ClearProcedure();

        }





        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var sfd = new System.Windows.Forms.SaveFileDialog
            {
                Filter = "CSV|*.csv",
                Title = "Save Signals to CSV file"
            };

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Disposing the writer and then the stream closes the chosen file once every row
                // has been written.
                using (var fs = (FileStream)sfd.OpenFile())
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.WriteLine("Instrument Id, Instrument Name, TRIOS Variable Name, TRIOS Variable Display Text, TRIOS Variable ID, TRIOS Units Description, TRIOS Units Base Type, TRIOS Units Converters, TRIOS Units ID");
                    // One CSV row is written per signal key of the current instrument type,
                    // pairing the instrument signal with the variable found by its display id.
                    foreach (var id in ViewModel.SignalService.Keys(ViewModel.Model.GetInstrumentType))
                    {
                        var mercuryVariable = ViewModel.SignalService.Find(ViewModel.Model.GetInstrumentType, id);
                        var tomVariable =
                            VariablesManager.Instance.FindVariable(mercuryVariable.VariableDisplay.Id);

                        var Collec = tomVariable.UnitType.Converters;
                        var resultConverter = "";

                        // An exception while collecting converter names is swallowed, so the row
                        // is still written with whatever names were gathered before it.
                        try
                        {
                            foreach (var item in Collec)
                            {
                                if (item.Converter != null)
                                {
                                    foreach (var val in item.Converter.GetValueNames())
                                    {
                                        resultConverter += val + " | ";
                                    }
                                }
                            }

                            if (resultConverter.Contains("|"))
                            {
                                // This removes two characters starting three from the end,
                                // dropping " |" and keeping the final space. For example,
                                // "a | b | " becomes "a | b ". The trim runs once after all
                                // converters, so names from every converter stay separated.
                                resultConverter = resultConverter.Remove(resultConverter.Length - 3, 2);
                            }
                        }
                        catch (Exception)
                        {


                        }

                        // Values follow the column order of the header written above, with the
                        // joined converter names in the eighth column.
                        sw.WriteLine($"{id}, {ViewModel.Model.GetSignalEnumToString(id)}, {tomVariable.TypeId}, {tomVariable.Name}, {tomVariable.Id}, {tomVariable.ActualUnitType.Descriptor}, {tomVariable.ActualUnitType.BaseUnitToString}, {resultConverter}, {tomVariable.UnitType.Id}");
                    }
                    
                }

            }
        }
    }
}
