/*
 * Keeps a list of zone ids pending deletion on a results file and removes those zones in one
 * batch. Each method casts to ResultsFileAresG3 and needs the file to be of that type. Marking and
 * flushing run inside a transaction on the file.
 */
using System;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    class ZoneDeleteMgr
    {
        internal static void MarkForDelete(IResultsFile file, IResultsZone zone)
        {
            using (CalroVex.CommonComponents.General.Transaction c = CalroVex.CommonComponents.General.Transaction.On(file))
            {
                ResultsFileAresG3 ares = file as ResultsFileAresG3;
                ares.ZoneDeleteList.Add(zone.Id);
            }
        }

        internal static void EOTFlushZones(IResultsFile file)
        {
            using (CalroVex.CommonComponents.General.Transaction c = CalroVex.CommonComponents.General.Transaction.On(file))
            {
                ResultsFileAresG3 ares = file as ResultsFileAresG3;

                // Every listed zone is removed, then the list is cleared, both within the same
                // transaction.
                foreach (Guid id in ares.ZoneDeleteList)
                {
                    IResultsZone zone = ares.GetZone(id);
                    ares.RemoveZone(id);
                }
                ares.ZoneDeleteList.Clear(); 
            }
        }

        /// <summary>
        /// Reads the list on the zone's own file without opening a transaction.
        /// </summary>
        internal static bool IsMarkedForDelete(IResultsZone zone)
        {
            ResultsFileAresG3 ares = zone.File as ResultsFileAresG3;
            return ares.ZoneDeleteList.Contains(zone.Id);
        }
    }
}
