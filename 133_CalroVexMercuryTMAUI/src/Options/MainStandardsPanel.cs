using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.TmaUI.Options
{
   public class MainStandardsPanel : Panel, IOptionsPanel
   {
      public TriosMercuryCommonInstrument Instrument { get; set; }

      /// <summary>
      /// Only when this is true does finishing the dialog replace the instrument's standards and
      /// rewrite the file.
      /// </summary>
      public bool Dirty;
      public List<MercuryTemperatureKCellStandard> ModifiedList;


      # region IOptionsPanel implementation

      [Localizable(false)]
      public static string panelName = "OptionDSCStandards";

      public string PanelName
      {
         get { return panelName; }
      }

      /// <summary>
      /// In Finish case if changes made then save the temperature standards list
      /// as well as the file with the new values.
      /// </summary>
      public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
      {
         if (Dirty)
         {
            // The list is assigned before the file is written, so the table saved to file reflects
            // the edited standards.
            Instrument.TemperatureStandardsList = ModifiedList;
            Instrument.SaveTempStandardTableToFile();
         }
         // Always reports success, even when nothing was saved, so later panels in the finish
         // sequence still proceed.
         return true;
      }

      public bool Validate()
      {
         return true;
      }

      public void Dump()
      {
      }

      # endregion
   }
}
