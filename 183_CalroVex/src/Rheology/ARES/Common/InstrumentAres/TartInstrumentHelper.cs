using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.ARES.Common.InstrumentAres
{
    /// <summary>
    /// Helper class for helper functions commonly used when dealing with tart (rheology) instruments.
    /// </summary>
    public static class TartInstrumentHelper
    {
        #region public Static functions
        /// <summary>
        /// Determines whether the specified instrument ID is within range.
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <returns><c>true</c> if the specified instrument ID is within range; otherwise, <c>false</c>.</returns>
        public static bool IsInstrumentIdInRange(INSTRUMENTID instrumentId)
        {
            // The range test relies on the enum's declared order, so every value declared between
            // AresG2 and AresRDA counts as in range, and any value added outside those two ends
            // does not.
            return (instrumentId >= INSTRUMENTID.AresG2 && instrumentId <= INSTRUMENTID.AresRDA);
        }


        /// <summary>
        /// Does the instrument id match the <see cref="InstrumentType"/>.
        /// .
        /// </summary>
        /// <param name="instrumentId">The instrument id.</param>
        /// <param name="expectedInstrumentType">Expected type of the instrument.</param>
        /// <returns><c>true</c> if the instrument id match the instrument type; otherwise, <c>false</c>.</returns>
        public static bool DoesInstrumentIdMatchInstrumentType(INSTRUMENTID instrumentId, InstrumentType expectedInstrumentType)
        {
            // Each ID matches only its own same-named type. Any ID or type not listed here,
            // including a valid ID paired with another type, returns false.
            if (
                ((instrumentId == INSTRUMENTID.AresG2) && (expectedInstrumentType == InstrumentType.AresG2)) ||
                ((instrumentId == INSTRUMENTID.RSAG2) && (expectedInstrumentType == InstrumentType.RSAG2)) ||
                ((instrumentId == INSTRUMENTID.DMA850) && (expectedInstrumentType == InstrumentType.DMA)) ||
                ((instrumentId == INSTRUMENTID.AresG3) && (expectedInstrumentType == InstrumentType.AresG3)) ||
                ((instrumentId == INSTRUMENTID.AresRDA) && (expectedInstrumentType == InstrumentType.AresRDA)) 
                )
            {
                return (true);
            }
            return (false);
        }

           /// <summary>
          /// Is the instrument type an ares type?
          /// </summary>
          /// <param name="instrumentType"> The instrument type. </param>
          /// <returns> True if the instrument is considered an ARES based instrument </returns>
          public static bool IsAresInstrumentType(InstrumentType instrumentType)
          {
              switch (instrumentType)
              {
                  // RSAG2 and DMA850 are deliberately absent, so those types pass the ID-to-type
                  // check but are not treated as ARES types.
                  case InstrumentType.AresG2:
                  case InstrumentType.AresG3:
                  case InstrumentType.AresRDA:
                      return true;
              }
              return false;
          }
        #endregion
    }
}
