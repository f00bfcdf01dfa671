/*
 * Serves as the shared base for the HR models, fixing the firmware and touchscreen version
 * thresholds they report and turning an instrument id into a formatted serial number. Subclasses
 * supply DhrTypeNumber, which becomes the fourth digit of the serial prefix.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
   internal abstract class HrVariant : DhrVariant, CalroVex.Rheology.AR.InstrumentAR.ITouchscreenArVariant
   {
      protected const int InstrumentMinimumFirmwareVersion = 1139;
      protected const int InstrumentDesiredFirmwareVersion = 1139;
      /// <summary>
      /// System.Version cannot be a const, so the touchscreen thresholds are readonly instance
      /// fields.
      /// </summary>
      protected readonly System.Version InstrumentMinimumTouchscreenVersion = new System.Version(1, 0, 3, 1841);
      protected readonly System.Version InstrumentDesiredTouchscreenVersion = new System.Version(1, 0, 3, 1931);

      protected HrVariant(ArInstrument instrument, InstrumentType type)
          : base(instrument, type)
      {
      }

      public override int MinumumFirmwareVersion
      {
         get
         {
            return InstrumentMinimumFirmwareVersion;
         }
      }

      public override int DesiredFirmwareVersion
      {
         get
         {
            return InstrumentDesiredFirmwareVersion;
         }
      }

      public System.Version MinimumTouchscreenVersion
      {
         get
         {
            return InstrumentMinimumTouchscreenVersion;
         }
      }

      public System.Version DesiredTouchscreenVersion
      {
         get
         {
            return InstrumentDesiredTouchscreenVersion;
         }
      }

      public override string GetSerialNumberFromInstrumentId(string instrumentId)
      {
         int serialNumber;
         // Last() throws InvalidOperationException on an empty id and ArgumentNullException on a
         // null one.
         char productionSuffix = instrumentId.Last();
         string suffix = string.Empty;

         // If there is a production suffix on the instrument ID
         if (productionSuffix >= 'a' && productionSuffix <= 'x' || productionSuffix >= 'A' && productionSuffix <= 'X')
         {
            // Remove it so we can convert the last part to an integer
            instrumentId = instrumentId.Remove(instrumentId.Length - 1);
            suffix = productionSuffix.ToString();
         }
         
         // For an HR1, "12345a" loses "a", parses to 12345, keeps 2345 after the modulo and
         // returns "5341-2345a", while "42" returns "5341-0042".
         if (int.TryParse(instrumentId, out serialNumber))
         {
            serialNumber = serialNumber % 10000;
            return string.Format("534{0}-{1:D4}{2}", DhrTypeNumber, serialNumber, suffix);
         }
         else
         {
            // A non-numeric id is returned as given, except that any suffix letter has already
            // been removed, so "ABCx" returns "ABC".
            return instrumentId;
         }
      }
   }
}
