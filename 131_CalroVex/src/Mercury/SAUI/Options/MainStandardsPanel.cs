/*
 * Holds the edited copy of the humidity standards and saves it when asked. The grid panel sets
 * ModifiedList and Dirty, and SaveDataChanges gives the list to the instrument and then writes the
 * instrument's list to a binary file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.InstrumentTriosSa;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;

namespace CalroVex.Mercury.SAUI.Options
{
    public partial class MainStandardsPanel : Panel, IOptionsPanel
    {
        public bool Dirty;
        public TriosSaInstrument Instrument { get; set; }
        public List<MercuryHumidityStandard> ModifiedList;


        #region Panel header stuff

        public string PanelName
        {
            get { return panelName; }
        }

        [System.ComponentModel.Localizable(false)] public static string panelName = "OptionDSCStandards";

        #endregion

        #region IOptionsPanel Members

        public bool Validate()
        {
            // Nothing on this page needs checking before it is saved.
            return true;
        }

        /// <summary>
        /// Nothing is written unless Dirty is set. The method returns true whatever the file write
        /// returns.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (Dirty)
            {
                Instrument.HumidityVerStandardList = ModifiedList;
                SaveHumidityStandardTableToFile();
            }
            return true;
        }

        /// <summary>
        /// Creates the Misc folder under the all-users instrument path if needed, then replaces
        /// HumidityStandards.std with the standard count followed by each standard's binary form
        /// for the instrument's protocol version. Any exception is reported as a severe
        /// notification with no dialog, and the method returns false.
        /// </summary>
        private bool SaveHumidityStandardTableToFile()
        {
            var ret = true;
            try
            {
                System.IO.Directory.CreateDirectory(Instrument.TheApplicationService.AllUsersInstrumentPath + "\\Misc");
                using (System.IO.FileStream fs = System.IO.File.Create(Instrument.TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HumidityStandards.std"))
                {
                    System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fs);
                    writer.Write(Instrument.HumidityVerStandardList.Count);
                    foreach (var MercuryHumidityStandard in Instrument.HumidityVerStandardList)
                    {
                        MercuryHumidityStandard.WriteToBinary(writer, Instrument.TheMercuryInstrument.InstrumentProtocolVersion);
                    }
                    writer.Close();
                    fs.Close();
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Severe, (ushort)1174,
                    String.Format(ThermalResources.Properties.Resources.FailedToSaveTempStandards, Instrument.TheApplicationService.AllUsersInstrumentPath + "\\Misc\\HumidityStandards.std"), null, false);

                ret = false;
            }
            return ret;
        }

        #endregion
    }
}
